/*
 * Handlers on the main window that manage hire templates and check form input before an option is
 * switched on. Add, rename, duplicate and remove all change the shared TemplateManager instance
 * first. They then rebuild the template combo box, select the affected template and save through
 * the shared PersistSetting instance. Checkbox handlers build a warning from each required field
 * that is empty and clear the checkbox again when any is missing. Help buttons and the hyperlink
 * only show text or open the link's URI, and two menu items reuse the button handlers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;

using SelvaTor;

namespace FenroNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Collects every missing SalesForce field into one warning instead of stopping at the
        /// first. When any is missing, it shows the warning and unchecks the box. A field whose
        /// Text is null is skipped, not counted as missing. Unchecking raises Unchecked rather than
        /// Checked, so this handler does not run again.
        /// </summary>
        private void checkBoxTemplate1CreateSalesForceAccount_Checked(object sender, RoutedEventArgs e)
        {
            bool mark = true;
            // Only the first missing item is appended without a leading newline. Every later one
            // starts with a newline, so the list lines up.
            String alertText = "Required fields for SalesForce User creation: \n \n ";

            if(textBoxTemplate1LastName.Text != null)
            {
                if (textBoxTemplate1LastName.Text.Length < 1)
                {
                    mark = false;
                    alertText = alertText + "- User Information > Last Name";
                }
            }

            if (textBoxSalesForce_AdminUserName.Text != null)
            {
                if (textBoxSalesForce_AdminUserName.Text.Length < 1)
                {
                    mark = false;
                    alertText = alertText + "\n - Environment Config > SalesForce > Admin Username";
                }
            }

            if (PasswordBoxSalesForce_AdminPassword.Password != null)
            {
                if (PasswordBoxSalesForce_AdminPassword.Password.Length < 1)
                {
                    mark = false;
                    alertText = alertText +  "\n - Environment Config > SalesForce > Admin Password";
                }
            }

            if (textBoxSalesForce_AdminSecurityToken.Text != null)
            {
                if (textBoxSalesForce_AdminSecurityToken.Text.Length < 1)
                {
                    mark = false;
                    alertText = alertText + "\n - Environment Config > SalesForce > Security Token";
                }
            }

            if (textBoxSalesForce_Profile.Text != null)
            {
                if (textBoxSalesForce_Profile.Text.Length < 1)
                {
                    mark = false;
                    alertText = alertText + "\n - User Config > SalesForce > SalesForce Tab2 > Profile";
                }
            }

            if (textBoxSalesForce_Email.Text != null)
            {
                if (textBoxSalesForce_Email.Text.Length < 1)
                {
                    mark = false;
                    alertText = alertText + "\n - User Config > SalesForce > SalesForce Tab1 > Email";
                }
            }

            if (textBoxSalesForce_Username.Text != null)
            {
                if (textBoxSalesForce_Username.Text.Length < 1)
                {
                    mark = false;
                    alertText = alertText + "\n - User Config > SalesForce > SalesForce Tab1 > Username";
                }
            }

            // Community nickname is required only when the nickname format is Custom. The check
            // compares the selected item's ToString text, which for a ComboBoxItem has the form
            // "type name: content".
            if (comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                if (comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString() == "System.Windows.Controls.ComboBoxItem: Custom")
                {
                    if(textBoxSalesForce_CommunityNickname.Text!=null)
                    {
                        if (textBoxSalesForce_CommunityNickname.Text.Length < 1)
                        {
                            mark = false;
                            alertText = alertText + "\n - User Config > SalesForce > SalesForce Tab1 > Community Nickname";
                        }
                    }
                }
            }

            // Alias is required only when the alias format is Custom. Casting to object makes this
            // a reference comparison, so it matches only when the selected item is that same
            // object.
            if (comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                if (comboBoxSalesForce_AliasFormat.SelectedItem == (object)SelvaTor.IdentConstants.SalesForce_AliasFormat_Custom)
                {
                    if (textBoxSalesForce_Alias.Text != null)
                    {
                        if (textBoxSalesForce_Alias.Text.Length < 1)
                        {
                            mark = false;
                            alertText = alertText + "\n - User Config > SalesForce > SalesForce Tab1 > Alias";
                        }
                    }
                }
            }            
            // For example, with an empty Last Name and an empty Email, the message lists those two
            // lines and the checkbox ends up unchecked.
            if (mark == false)
            {
                System.Windows.MessageBox.Show(alertText, "Bralafen Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1CreateSalesForceAccount.IsChecked = false;                
            }
            
            
        }




        /// <summary>
        /// Creates a HIRE template from whatever is typed in the combo box. It falls back to a name
        /// from TemplateManager when a template already has the typed name, so two templates never
        /// share a name here.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            TemplateManager tempMgr = TemplateManager.getInstance();

            Template newTemplate = new Template(TemplateType.HIRE);
            if (tempMgr.getTemplate(comboBoxTemplateSelection.Text) == null)
            {
                newTemplate.Name = comboBoxTemplateSelection.Text;
            }
            else
            {
                newTemplate.Name = tempMgr.getNewTemplateName();
            }


            tempMgr.addNewTemplate(newTemplate);
            // The combo box must be refilled before selecting the new template, or the new object
            // would not be among its items.
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = newTemplate;
            // Settings are written after every change, so nothing waits for the window to close.
            PersistSetting.getInstance().SaveSetting();
        }


        /// <summary>
        /// Prompts for a name in a modal dialog centred on this window. Nothing happens unless the
        /// dialog reports Confirmed.
        /// </summary>
        private void buttonTemplateAdd_Click(object sender, RoutedEventArgs e)
        {
            var textBox = new FenroNex.DialogBoxes.SimpleIputbox();
            textBox.setLabel("Enter name for the new template");
            textBox.Owner = this;
            textBox.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            textBox.ShowDialog();
            if (textBox.Confirmed)
            {
                TemplateManager tempMgr = TemplateManager.getInstance();
                // A name already in use is rejected with a message, and no template is created.
                if (tempMgr.getTemplate(textBox.Text) != null)
                {
                    System.Windows.MessageBox.Show("Template: " + textBox.Text + " already exists");
                }
                else
                {
                    Template newTemplate = new Template(TemplateType.HIRE);
                    newTemplate.Name = textBox.Text;
                    tempMgr.addNewTemplate(newTemplate);
                    Utility.populateTemplateCombobox(comboBoxTemplateSelection);
                    comboBoxTemplateSelection.SelectedItem = newTemplate;
                    PersistSetting.getInstance().SaveSetting();
                }
            }
        }


        /// <summary>
        /// Renames the selected template in place, keeping the same object. That lets the combo box
        /// reselect it after refilling.
        /// </summary>
        private void buttonTemplateRename_Click(object sender, RoutedEventArgs e)
        {
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate == null)
            {
                System.Windows.MessageBox.Show("Please select a template first");
            }
            else
            {
                var textBox = new FenroNex.DialogBoxes.SimpleIputbox();
                textBox.setLabel("Enter new name for template: " + selectedTemplate.Name);
                textBox.Owner = this;
                textBox.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                textBox.ShowDialog();
                // The lookup runs even when the dialog was cancelled, but its result is only used
                // when Confirmed is true.
                Template existing = TemplateManager.getInstance().getTemplate(textBox.Text);
                // The existing template being the selected one is allowed, so keeping the same
                // name is not reported as a clash.
                if (textBox.Confirmed && existing != null && existing != selectedTemplate)
                {
                    System.Windows.MessageBox.Show("Template: " + textBox.Text + " already exists");
                }
                else if (textBox.Confirmed)
                {
                    // As the add path, rename refuses a name another template already has.
                    TemplateManager.getInstance().renameTemplate(selectedTemplate, textBox.Text);
                    Utility.populateTemplateCombobox(comboBoxTemplateSelection);
                    comboBoxTemplateSelection.SelectedItem = selectedTemplate;
                    PersistSetting.getInstance().SaveSetting();
                }
            }
        }


        /// <summary>
        /// Deletes by name after a Yes/No confirmation. The combo box is refilled, but no
        /// replacement selection is set here.
        /// </summary>
        private void buttonTemplateRemove_Click(object sender, RoutedEventArgs e)
        {
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate == null)
            {
                System.Windows.MessageBox.Show("Please select a template first");
            }
            else
            {
                MessageBoxResult dialogResult = System.Windows.MessageBox.Show("Are you sure to delete template: " + selectedTemplate.Name + "?", "Confirm", MessageBoxButton.YesNo);
                if (dialogResult == MessageBoxResult.Yes)
                {
                    TemplateManager.getInstance().deleteTemplate(selectedTemplate.Name);
                    Utility.populateTemplateCombobox(comboBoxTemplateSelection);
                    PersistSetting.getInstance().SaveSetting();
                }
            }
        }

        /// <summary>
        /// Clones the selected template under a unique "_copy" name.
        /// </summary>
        private void buttonTemplateDuplicate_Click(object sender, RoutedEventArgs e)
        {
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate == null)
            {
                System.Windows.MessageBox.Show("Please select a template first");
            }
            else
            {
                Template newTemplate = new Template(TemplateType.HIRE);
                // The name is assigned after copyTo, so the copy always gets its own generated
                // name.
                selectedTemplate.copyTo(newTemplate);
                TemplateManager tempMgr = TemplateManager.getInstance();
                int i = 1;
                
                string basename = selectedTemplate.Name;
                // A "_copy" suffix is stripped to find the base name. The check is "> 0", so a
                // name that starts with "_copy" keeps its whole text as the base.
                if( selectedTemplate.Name.IndexOf("_copy")>0)
                {
                    basename = selectedTemplate.Name.Substring(0, selectedTemplate.Name.IndexOf("_copy"));
                }
                else
                {
                    basename = selectedTemplate.Name;
                }

                string dupNewName = basename + "_copy";

                // Starts from base + "_copy" and then tries _copy1, _copy2 and so on until a free
                // name is found. For example, duplicating "Sales_copy" when "Sales_copy" and
                // "Sales_copy1" exist gives base "Sales". Then "Sales_copy" is taken,
                // "Sales_copy1" is taken (i becomes 2), and "Sales_copy2" is free.
                while (tempMgr.getTemplate(dupNewName) != null)
                {
                    dupNewName = basename + "_copy" + i;
                    i++;
                }

                newTemplate.Name = dupNewName;

                tempMgr.addNewTemplate(newTemplate);
                Utility.populateTemplateCombobox(comboBoxTemplateSelection);
                comboBoxTemplateSelection.SelectedItem = newTemplate;
                PersistSetting.getInstance().SaveSetting();
            }
        }

        /// <summary>
        /// Opens the search dialog modally and selects its chosen template, if any. Closing the
        /// dialog without a choice leaves the current selection unchanged.
        /// </summary>
        private void buttonTemplateSearch_Click(object sender, RoutedEventArgs e)
        {
            var searchTemplateDialog = new SelvaTor.SearchTemplate();
            searchTemplateDialog.Owner = this;
            searchTemplateDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            searchTemplateDialog.ShowDialog();

            if (searchTemplateDialog.SelectedTemplate != null)
            {
                comboBoxTemplateSelection.SelectedItem = searchTemplateDialog.SelectedTemplate;
            }
        }

        /// <summary>
        /// Shows the placeholder syntax accepted in username formats, including the n-character
        /// slices and the upper, lower and title case modifiers.
        /// </summary>
        private void buttonFormatHelp_Click(object sender, RoutedEventArgs e)
        {
            SelvaTor.Utility.showHelp("Username Format Variables", "First Name => %firstname%\r\nLast Name => %lastname% \r\nMiddle Initials => %initials%\r\nFirst Initial => %firstinitial% \r\nLast Initial => %lastinitial%\r\n \r\nSamAccountName => %samaccountname%\r\nDisplay Name => %displayname%\r\n \r\nFirst n characters of first name =>%firstname[n]% \r\nLast n characters of first name =>%firstname[-n]% \r\nFirst n characters of last name =>%lastname[n]% \r\nLast n characters of last name =>%lastname[-n]% \r\n \r\nFor all UPPERCASE =>%lastname(upper)% \r\nFor all lowercase =>%lastname(lower)% \r\nFor Titlecase =>%lastname(title)% \r\n");
        }



        private void buttonEx2k7Help_Click(object sender, RoutedEventArgs e)
        {
            SelvaTor.Utility.showHelp("Exchange 2007", "Ensure Exchange 2007 Management Shell is Installed on this computer");
        }

        private void buttonEx2k7ExampleHelp_Click(object sender, RoutedEventArgs e)
        {
            SelvaTor.Utility.showHelp("Exchange 2007 mailbox database", "example: EX01\\SG1\\DB1");
        }

        /// <summary>
        /// Reuses the button handler with null sender and args, which works because that handler
        /// reads neither.
        /// </summary>
        private void MenuItem_ClickAddTemplate(object sender, RoutedEventArgs e)
        {
            buttonTemplateAdd_Click(null, null);
        }

        /// <summary>
        /// The same null-argument reuse as the add menu item, so the same Yes/No confirmation
        /// appears.
        /// </summary>
        private void MenuItem_ClickDeleteTemplate(object sender, RoutedEventArgs e)
        {
            buttonTemplateRemove_Click(null, null);
        }


        /// <summary>
        /// Records which template is selected so it can be restored later, then saves. With no
        /// selection, nothing is written here.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate != null)
            {
                PersistSetting.getInstance().CurrentTemplateName = selectedTemplate.Name;
                PersistSetting.getInstance().SaveSetting();
            }
        }


        /// <summary>
        /// Refuses to enable Exchange UM without a mailbox policy. Only an exactly empty string
        /// fails this check, so whitespace passes.
        /// </summary>
        private void CheckBoxExchangeUMEnabled_Checked(object sender, RoutedEventArgs e)
        {
            if (TextBoxUMMailboxPolicy.Text == "")
            {
                System.Windows.MessageBox.Show("Exchange UM Mailbox Policy missing. This is required for Exchange UM.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                CheckBoxExchangeUMEnabled.IsChecked = false;
            }
        }

        //link to email 
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI through a new process.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops any further handling of the navigation request.
            e.Handled = true;
        }
    }
}
