/*
 * Handles the main window's UI events: buttons, menu items, checkboxes and tab switches. Most
 * handlers open a modal child dialog owned by this window and copy its result back into a text
 * box. Several checkbox handlers check related fields and uncheck themselves when a required value
 * is missing. Template buttons work through the TemplateManager singleton, then refill
 * comboBoxTemplateSelection and save through PersistSetting, in that order. showOrHideItSystem
 * rebuilds the two tab controls and the system checkbox panel from the enabled systems, the two
 * SelectionChanged handlers keep those tab controls on matching headers, and constructZTermCommand
 * turns the template, a user and the checked systems into a command line for scheduling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZTerm;
using FenroNex.DialogBoxes;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Tests the connection with the form's current values, not the saved ones. The key source
        /// is picked in this order: a typed key file path, then the encrypted key stored in the
        /// selected template, then the one in the persisted settings. Any exception is caught and
        /// its message shown in textBlockEnvConfigGoogleTestResult instead of "Connection OK.".
        /// That includes a failed connection, an unreadable key file, or a SelectedItem that is not
        /// a Template.
        /// </summary>
        private void buttonEnvConfigGoogleTestConnection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A fresh settings object is built, so a test never changes the persisted
                // settings. Email and domain are copied as typed, even when empty.
                GoogleIdentitySettings settings = new GoogleIdentitySettings();
                settings.DelegatedAdminEmail = this.textBoxEnvConfigGoogleDelegatedAdminEmail.Text;
                settings.Domain = this.textBoxEnvConfigGoogleDomain.Text;

                // A whitespace-only path counts as empty, so it falls through to the stored
                // encrypted key rather than trying to read a file.
                if (!string.IsNullOrWhiteSpace(this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text))
                {
                    settings.SetServiceAccountKeyFile(this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text);
                }
                else
                {
                    // Pull the encrypted blob from the currently displayed template first.
                    Template currentTemplate = (Template)this.comboBoxTemplateSelection.SelectedItem;
                    if (currentTemplate != null)
                    {
                        TemplateItem item = currentTemplate.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                        // Both checks are needed: a template may lack the item, and an item may
                        // exist with a null Value.
                        if (item != null && item.Value != null)
                        {
                            settings.ServiceAccountKeyEncrypted = item.Value.ToString();
                        }
                    }
                    // Reached when no template is selected or its stored value is missing or
                    // blank. TestConnection is still called if the persisted settings hold no key
                    // either.
                    if (string.IsNullOrWhiteSpace(settings.ServiceAccountKeyEncrypted))
                    {
                        // Fall back to the persisted settings blob.
                        GoogleIdentitySettings persistedSettings = PersistSetting.getInstance().CommonSettings.GoogleSettings;
                        if (persistedSettings != null)
                        {
                            settings.ServiceAccountKeyEncrypted = persistedSettings.ServiceAccountKeyEncrypted;
                        }
                    }
                }

                // The result text is set to "Connection OK." only if TestConnection returns
                // without throwing. Any earlier message is replaced either way.
                GoogleServiceManager.TestConnection(settings);
                this.textBlockEnvConfigGoogleTestResult.Text = "Connection OK.";
            }
            catch (Exception ex)
            {
                this.textBlockEnvConfigGoogleTestResult.Text = ex.Message;
            }
        }

        /// <summary>
        /// Launch the Google setup wizard. On success the chosen key path,
        /// delegated admin email and domain are written into this form's
        /// controls and persisted.
        /// </summary>
        private void buttonEnvConfigGoogleSetupWizard_Click(object sender, RoutedEventArgs e)
        {
            // Seed the wizard with whatever is already typed in the form.
            GoogleSetupWizard wizard = new GoogleSetupWizard(
                this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text,
                this.textBoxEnvConfigGoogleDelegatedAdminEmail.Text,
                this.textBoxEnvConfigGoogleDomain.Text);
            // Setting Owner keeps the wizard above this window, and ShowDialog blocks this handler
            // until the wizard closes.
            wizard.Owner = this;
            bool? result = wizard.ShowDialog();
            // ShowDialog returns a nullable bool. Only an explicit true counts, so cancelling or
            // closing the wizard leaves the form and the settings untouched.
            if (result == true)
            {
                // The three form fields are overwritten with the wizard's values even when some
                // are empty, while the persisted copy below only takes non-empty ones. The two can
                // therefore differ afterwards. The old test result is cleared because it may no
                // longer apply.
                this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text = wizard.KeyFilePath;
                this.textBoxEnvConfigGoogleDelegatedAdminEmail.Text = wizard.DelegatedAdminEmail;
                this.textBoxEnvConfigGoogleDomain.Text = wizard.Domain;
                this.textBlockEnvConfigGoogleTestResult.Text = string.Empty;

                // Persist the values right away so a reopened window picks them up.
                GoogleIdentitySettings settings = PersistSetting.getInstance().CommonSettings.GoogleSettings;
                // The key file is read into the persisted settings only when the path exists on
                // disk at this moment. A missing file keeps the previously stored key.
                if (!string.IsNullOrWhiteSpace(wizard.KeyFilePath) && File.Exists(wizard.KeyFilePath))
                {
                    settings.SetServiceAccountKeyFile(wizard.KeyFilePath);
                }
                if (!string.IsNullOrWhiteSpace(wizard.DelegatedAdminEmail))
                {
                    settings.DelegatedAdminEmail = wizard.DelegatedAdminEmail;
                }
                if (!string.IsNullOrWhiteSpace(wizard.Domain))
                {
                    settings.Domain = wizard.Domain;
                }

                // Saved once, after all three fields have been updated.
                PersistSetting.getInstance().SaveSetting();
            }
        }

        /// <summary>
        /// Returns 0 when the template has no item with key p. Otherwise the value's text must
        /// parse as an Int32: "42" gives 42, while "abc" throws FormatException. A null Value
        /// throws before parsing, so callers get an exception rather than a default.
        /// </summary>
        private int getTemplateItemIntValue(Template template, string p)
        {
            TemplateItem item = template.getTemplateItem(p);
            if (item == null)
            {
                return 0;
            }
            return Int32.Parse(item.Value.ToString());
        }

        /// <summary>
        /// Falls back to defvalue only when the item is absent. Boolean.Parse accepts "True" or
        /// "false" in any letter case and throws on anything else. The nullable return is never
        /// null in this method.
        /// </summary>
        private bool? getTemplateItemBooleanValue(Template template, string p, bool defvalue)
        {          
            TemplateItem item = template.getTemplateItem(p);
            return item == null ? defvalue : Boolean.Parse(item.Value.ToString());
        }


        /// <summary>
        /// Reads the stored text through getTemplateItemStringValue, so a missing item or a null
        /// value yields "". Only strings longer than one character go to Crypto.decrypt; "" and
        /// one-character values return "" without decrypting.
        /// </summary>
        private string getTemplateItemPasswordValue(Template template, string p)
        {
            string encrypted = getTemplateItemStringValue(template, p);
            if (encrypted.Length > 1)
            {
                return Crypto.decrypt(encrypted);
            }
            return "";
        }


        /// <summary>
        /// Treats a missing item and a null value alike and returns "" for both. This lets callers
        /// such as getTemplateItemPasswordValue test Length without a null check.
        /// </summary>
        private string getTemplateItemStringValue(Template template, string p)
        {   
            TemplateItem item = template.getTemplateItem(p);
            if (item == null || item.Value == null)
            {
                return "";
            }
            return item.Value.ToString();
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItem_ClickExit(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the whole application, not just this window, so any other open windows
            // close too.
            System.Windows.Application.Current.Shutdown();
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Shows fixed text in an information message box with a single OK button; nothing is read
        /// from settings.
        /// </summary>
        private void MenuItem_ClickAbout(object sender, RoutedEventArgs e)
        {
            string message = "Visit us at www.vendor.example \n Support Bralafen Inc, like us on Facebook.\n \n " + 
                "THIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS AND CONTRIBUTORS ; AND "+
                "ANY EXPRESS OR IMPLIED WARRANTIES, INCLUDING, BUT NOT LIMITED TO, THE IMPLIED "+
                "WARRANTIES OF MERCHANTABILITY AND FITNESS FOR A PARTICULAR PURPOSE ARE DISCLAIMED."+
                " IN NO EVENT SHALL THE COPYRIGHT OWNER OR CONTRIBUTORS BE LIABLE FOR ANY DIRECT, "+
                "INDIRECT, INCIDENTAL, SPECIAL, EXEMPLARY, OR CONSEQUENTIAL DAMAGES (INCLUDING, BUT "+
                "NOT LIMITED TO, PROCUREMENT OF SUBSTITUTE GOODS OR SERVICES; LOSS OF USE, DATA, OR "+
                "PROFITS; OR BUSINESS INTERRUPTION) HOWEVER CAUSED AND ON ANY THEORY OF LIABILITY, WHETHER "+
                "IN CONTRACT, STRICT LIABILITY, OR TORT (INCLUDING NEGLIGENCE OR OTHERWISE) ARISING IN ANY "+
                "WAY OUT OF THE USE OF THIS SOFTWARE, EVEN IF ADVISED OF THE POSSIBILITY OF SUCH DAMAGE.";
            System.Windows.MessageBox.Show(message, "About Bralafen Inc", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItem_Click_Support(object sender, RoutedEventArgs e)
        {
            // Fixed text in an information box, like the About handler.
            string message = "Please email support@vendor.example for bugs and feature requests";
            System.Windows.MessageBox.Show(message, "Bralafen Support", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void checkBoxADAccount_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Runs when the box becomes checked. The server name only needs to contain a dot to pass:
        /// "FE01.corp.example" passes, while "FE01" shows the warning. ToUpper does not affect
        /// whether a dot is found. Unchecking the box here reverses the user's click, so the box
        /// stays checked only once a name with a dot is entered.
        /// </summary>
        private void checkBoxLyncDisableLyncAccount_Checked(object sender, RoutedEventArgs e)
        {
            if (!textBoxEnvironmentConfigLyncServer.Text.ToUpper().Contains("."))
            {
                System.Windows.MessageBox.Show("Lync server must be in FQDN format. Example: LyncFE01.corp.example", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxLyncDisableLyncAccount.IsChecked = false;
            }
            
        }

        private void MenuItemShowHideSystems_Click(object sender, RoutedEventArgs e)
        {
            ShowHideSystems window = new ShowHideSystems();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
            // Runs after the dialog closes, whether or not anything was changed, so choices made
            // in the dialog show up at once in the tabs and checkboxes.
            showOrHideItSystem();
        }

        // This function makes sure for every change in environment config, there is a corresponding update to
        // to the tasks checkboxes.
        private void tabControlEnvironmentConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the tab control's SelectedItem rather than the event arguments. A
            // SelectionChanged that bubbles up from a nested selector inside a tab therefore just
            // repeats the same sync.
            TabItem tabItem = this.tabControlEnvironmentConfig.SelectedItem as TabItem;
            if (tabItem != null)
            {
                foreach (object obj in this.tabControlTasks.Items)
                {
                    TabItem tt = obj as TabItem;
                    if (tt != null)
                    {
                        // Tabs are paired by header text only. An environment tab with no
                        // same-named tab in tabControlTasks leaves the task tab unchanged. Setting
                        // SelectedItem here raises tabControlTasks_SelectionChanged, which assigns
                        // the already selected environment tab and so raises nothing further.
                        if (tt.Header.ToString() == tabItem.Header.ToString())
                        {
                            tabControlTasks.SelectedItem = tt;

                            // The tab headed "Office 365" moves the window to the top of the
                            // screen; every other header re-centres the window in the work area.
                            if (((TabItem)tabControlTasks.SelectedItem).Header.ToString() == "Office 365")
                            {
                                this.Top = 0;
                            }
                            else
                            {
                                // Get the height of the screen
                                double yScreenHeight = System.Windows.SystemParameters.WorkArea.Height;
                                // Get the width of the screen
                                double xScreenWidth = System.Windows.SystemParameters.WorkArea.Width;

                                // Calculate the necessary Top margin
                                double yWindowTop = (yScreenHeight - this.Height) / 2;
                                // Example: a work area 1040 high and a window 800 high give Top =
                                // (1040 - 800) / 2 = 120. The work area excludes the taskbar. A
                                // window larger than the work area gets a negative Top or Left.
                                this.Top = yWindowTop;

                                // Calculate the necessary Left margin
                                double xWindowLeft = (xScreenWidth - this.Width) / 2;
                                this.Left = xWindowLeft;
                            }
                            // Stops at the first header match, so only one tab is selected and the
                            // window is moved once.
                            return;
                        }
                    }
                }
            }
        }

        // This function makes sure for every change in task, there is a corresponding update to
        // to the environment config tabs.
        private void tabControlTasks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors the handler above: selecting a task tab selects the environment tab with the
            // same header, and that handler then does the window positioning. Assigning an item
            // that is already selected raises no new SelectionChanged, which ends the
            // back-and-forth between the two handlers.
            TabItem tabItem = this.tabControlTasks.SelectedItem as TabItem;
            if (tabItem != null)
            {
                foreach (object obj in this.tabControlEnvironmentConfig.Items)
                {
                    TabItem tt = obj as TabItem;
                    if (tt != null)
                    {
                        if (tt.Header.ToString() == tabItem.Header.ToString())
                        {
                            tabControlEnvironmentConfig.SelectedItem = tt;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The OU text box changes only when the lookup returns a non-blank SelectedOu, so closing
        /// it without a choice keeps the current value.
        /// </summary>
        private void buttonActiveDirectoryOULookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADOULookup ouLookupPanel = new ActiveDirectoryADOULookup();
            ouLookupPanel.Owner = this;
            ouLookupPanel.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ouLookupPanel.ShowDialog();
            if (!String.IsNullOrWhiteSpace(ouLookupPanel.SelectedOu))
            {
                // Assign the selected OU to the text box field.
                this.textBoxEnvironmentConfigADOU.Text = ouLookupPanel.SelectedOu;
            }
        }

        /// <summary>
        /// Same pattern for the server name: a blank Exchange2010hostname from the lookup leaves
        /// textBoxEnvironmentConfigExchangeServer as it was.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            Exchange2010serverLookup exchange2010serverLookup = new Exchange2010serverLookup();
            exchange2010serverLookup.Owner = this;
            exchange2010serverLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            exchange2010serverLookup.ShowDialog();
            if (!String.IsNullOrWhiteSpace(exchange2010serverLookup.Exchange2010hostname))
            {
                // Assign the Exchange hostname to the text box field.
                this.textBoxEnvironmentConfigExchangeServer.Text = exchange2010serverLookup.Exchange2010hostname;
            }
        }

        /// <summary>
        /// Only shows the lookup; nothing from it is copied into this form.
        /// </summary>
        private void buttonLync2010ServerLookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010FEServerLookup lync2010feserverlookup = new Lync2010FEServerLookup();
            lync2010feserverlookup.Owner = this;
            lync2010feserverlookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lync2010feserverlookup.ShowDialog();
        }

        private void buttonResourceMailboxLookup_Click(object sender, RoutedEventArgs e)
        {
            // Only null or exactly "" blocks the lookup, so a name made of spaces passes. The same
            // test guards the other lookup handlers below.
            if (this.textBoxEnvironmentConfigExchangeServer.Text == null || this.textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                Exchange2010ResourceMailboxesLookup exchange2010ResourceMailboxesLookup =
                    new Exchange2010ResourceMailboxesLookup();
                exchange2010ResourceMailboxesLookup.Owner = this;
                exchange2010ResourceMailboxesLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                exchange2010ResourceMailboxesLookup.ShowDialog();
            }
        }

        private void buttonExchange2010ListOwnershipLookup_Click(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigExchangeServer.Text == null || this.textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                // The typed server name is passed into the lookup. A null SelectedMailbox, as when
                // nothing is chosen, leaves the text box unchanged.
                Exchange2010MailboxLookup mailboxLookup = new Exchange2010MailboxLookup("Exchange Change Distribution List To Lookup", this.textBoxEnvironmentConfigExchangeServer.Text);
                mailboxLookup.Owner = this;
                mailboxLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                mailboxLookup.ShowDialog();
                if (mailboxLookup.SelectedMailbox != null)
                {
                    this.textBoxDistributionListOwnership.Text = mailboxLookup.SelectedMailbox;
                }
            }
        }

        private void buttonExchange2010ForwardEmailToLookup_Click(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigExchangeServer.Text == null || this.textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                // IdentConstants.Sender is shared static state, set before the lookup is built. It
                // keeps this value after the dialog closes until another handler sets it.
                IdentConstants.Sender = "ForwardEmailTo";
                Exchange2010MailboxLookup mailboxLookup = new Exchange2010MailboxLookup("Exchange Forward EMail To Lookup", this.textBoxEnvironmentConfigExchangeServer.Text);
                mailboxLookup.Owner = this;
                mailboxLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                mailboxLookup.ShowDialog();
                if (mailboxLookup.SelectedMailbox != null)
                {
                    this.textBoxExchangeForwardEmailto.Text = mailboxLookup.SelectedMailbox;
                }
            }
        }

        private void buttonExchange2010AcceptOnlyFromLookup_Click(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigExchangeServer.Text == null || this.textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                // Sets the shared IdentConstants.Sender to a different value than the
                // forward-email lookup before opening the same lookup type. The full-access and
                // list-ownership lookups leave it as it was.
                IdentConstants.Sender = "AcceptMessageOnlyFrom";
                Exchange2010MailboxLookup mailboxLookup = new Exchange2010MailboxLookup("Accept Message Only From Lookup", this.textBoxEnvironmentConfigExchangeServer.Text);
                mailboxLookup.Owner = this;
                mailboxLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                mailboxLookup.ShowDialog();
                if (mailboxLookup.SelectedMailbox != null)
                {
                    this.textBoxExchangeAcceptMessageOnlyFrom.Text = mailboxLookup.SelectedMailbox;
                }
            }
        }

        private void buttonExchange2010GrantFullAccessPermissionToLookup_Click(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigExchangeServer.Text == null || this.textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                Exchange2010MailboxLookup mailboxLookup = new Exchange2010MailboxLookup("Exchange Grant Full Access Permission To Lookup", this.textBoxEnvironmentConfigExchangeServer.Text);
                mailboxLookup.Owner = this;
                mailboxLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                mailboxLookup.ShowDialog();
                if (mailboxLookup.SelectedMailbox != null)
                {
                    this.textBoxuserconfiggrantfullaccesspermissionto.Text = mailboxLookup.SelectedMailbox;
                }
            }
        }

        /// <summary>
        /// Collects every missing admin field into one message instead of stopping at the first.
        /// Example: with username and token empty but a password set, the message lists two lines
        /// and the box is unchecked. Because of the null checks, only empty strings are reported
        /// and a null value is not.
        /// </summary>
        private void checkBoxSalesForce_Checked(object sender, RoutedEventArgs e)
        {
            bool valid = true;
            String message = "Required fields for SalesForce User creation: \n \n ";

            if (this.textBoxSalesForce_AdminUserName.Text != null && this.textBoxSalesForce_AdminUserName.Text.Length < 1)
            {
                valid = false;
                message += "\n - Environment Config > SalesForce > Admin Username";
            }

            if (this.PasswordBoxSalesForce_AdminPassword.Password != null && this.PasswordBoxSalesForce_AdminPassword.Password.Length < 1)
            {
                valid = false;
                message += "\n - Environment Config > SalesForce > Admin Password";
            }

            if (this.textBoxSalesForce_AdminSecurityToken.Text != null && this.textBoxSalesForce_AdminSecurityToken.Text.Length < 1)
            {
                valid = false;
                message += "\n - Environment Config > SalesForce > Security Token";
            }

            // Unchecking inside the Checked handler undoes the user's tick whenever any field is
            // missing.
            if (!valid)
            {
                System.Windows.MessageBox.Show(message, "Bralafen Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxSalesForce.IsChecked = false;
            }
        }




        /// <summary>
        /// Nothing is created unless the input box reports Confirmed, so closing it does nothing.
        /// </summary>
        private void buttonTemplateAdd_Click(object sender, RoutedEventArgs e)
        {
            SimpleIputbox entryWindow = new SimpleIputbox("");
            entryWindow.setLabel("Enter name for the new template");
            entryWindow.Owner = this;
            entryWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            entryWindow.ShowDialog();

            if (!entryWindow.Confirmed)
            {
                return;
            }

            TemplateManager tm = TemplateManager.getInstance();
            // An existing template with the same name rejects the entry with a message and leaves
            // everything unchanged.
            if (tm.getTemplate(entryWindow.Text) != null)
            {
                System.Windows.MessageBox.Show("Template: " + entryWindow.Text + " already exists");
                return;
            }

            Template newTemplate = new Template(TemplateType.TERM);

            newTemplate.Name = entryWindow.Text;
            // The template is added to TemplateManager first, then the combobox is refilled and
            // newTemplate selected, and the settings are saved last so they include the new
            // template.
            tm.addNewTemplate(newTemplate);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = newTemplate;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateRename_Click(object sender, RoutedEventArgs e)
        {
            // A direct cast: a null selection is handled below, but a non-Template item would
            // throw here.
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate == null)
            {
                System.Windows.MessageBox.Show("Please select a template first");
                return;                
            }

            SimpleIputbox entryWindow = new SimpleIputbox("");
            entryWindow.setLabel("Enter new name for template: " + selectedTemplate.Name);
            entryWindow.Owner = this;
            entryWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            entryWindow.ShowDialog();

            if (!entryWindow.Confirmed)
            {
                return;
            }
            Template existingTemplate = TemplateManager.getInstance().getTemplate(entryWindow.Text);
            // The comparison is by reference, so renaming to the template's own current name is
            // allowed, while a name held by a different template is refused.
            if (existingTemplate != null && existingTemplate != selectedTemplate)
            {
                System.Windows.MessageBox.Show("Template: " + entryWindow.Text + " already exists");
                return;
            }


            TemplateManager.getInstance().renameTemplate(selectedTemplate, entryWindow.Text);
            
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            // The same object is selected again after the refill, so the renamed template stays
            // current.
            comboBoxTemplateSelection.SelectedItem = selectedTemplate;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateRemove_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
            {
                System.Windows.MessageBox.Show("Please select a template first");
                return;                
            }

            // Only an explicit Yes continues; No or closing the box returns without deleting.
            if (System.Windows.MessageBox.Show("Are you sure to delete template: " + template.Name + "?", "Confirm", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    return;
                }

            TemplateManager tm = TemplateManager.getInstance();
            // Deleted by name, not by object. Nothing is selected again after the refill.
            tm.deleteTemplate(template.Name);

            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateDuplicate_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
            {
                System.Windows.MessageBox.Show("Please select a template first");
                return;                
            }

            // The copy starts as a new TERM template filled by copyTo. Its name is then replaced
            // so it never clashes with an existing template.
            Template copyTemplate = new Template(TemplateType.TERM);
            template.copyTo(copyTemplate);

            //generate a name
            TemplateManager tm = TemplateManager.getInstance();
            int count = 1;
            string original;
            // Cuts the name at "_copy" so copying a copy stays short: "Sales_copy2" gives the base
            // "Sales". Because the test is IndexOf > 0, a name that starts with "_copy" keeps its
            // full name as the base.
            if (template.Name.IndexOf("_copy") > 0)
            {
                original = template.Name.Substring(0, template.Name.IndexOf("_copy"));
            }
            else
            {
                original = template.Name;
            }

            string newName = original + "_copy";
            // Tries base + "_copy" first, then "_copy1", "_copy2" and so on. Example: copying
            // "Sales" while "Sales_copy" and "Sales_copy1" exist. The first try is taken, the loop
            // then makes "Sales_copy1" (count becomes 2), which is also taken, then "Sales_copy2",
            // which is free.
            while (tm.getTemplate(newName) != null)
            {
                newName = original+"_copy" + count.ToString();
                count++;
            }
            copyTemplate.Name = newName;

            // Same add, refill, select and save order as buttonTemplateAdd_Click, so the copy
            // becomes the current template.
            tm.addNewTemplate(copyTemplate);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = copyTemplate;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchTemplate templateForm = new SearchTemplate();
            templateForm.Owner = this;
            templateForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            templateForm.ShowDialog();
            
            // A null SelectedTemplate means no choice was made, and the current selection is kept.
            if (templateForm.SelectedTemplate != null)
            {
                comboBoxTemplateSelection.SelectedItem = templateForm.SelectedTemplate;
            }
        }

        /// <summary>
        /// Rebuilds both tab controls and wrapPanel1 from scratch, re-adding the existing tab and
        /// checkbox controls in a fixed order for each enabled system. Clearing first means
        /// repeated calls never duplicate entries. CloudOnlyEnvironment removes the
        /// Active_Directory, Exchange2010, ExchangeUM, Lync2010 and File_Access items, and forces
        /// the Office_365 group in even when that system is disabled. Google and SalesForce depend
        /// only on their own flags.
        /// </summary>
        private void showOrHideItSystem()
        {
            this.tabControlEnvironmentConfig.Items.Clear();
            this.tabControlTasks.Items.Clear();
            this.wrapPanel1.Children.Clear(); 
            PersistSetting persist = PersistSetting.getInstance();
                
            if (persist.CommonSettings.isITSystemEnabled(ITSystem.Active_Directory) && !persist.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvActiveDirectory); 
                this.tabControlTasks.Items.Add(this.tabItemTaskActiveDirectory); 
                this.wrapPanel1.Children.Add(this.checkBoxADAccount); 
            }
            if (persist.CommonSettings.isITSystemEnabled(ITSystem.Exchange2010) && !persist.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvExchange); 
                this.tabControlTasks.Items.Add(this.tabItemTaskExchange); 
                this.wrapPanel1.Children.Add(this.checkBoxExchangeMailbox); 
            }
            if (persist.CommonSettings.isITSystemEnabled(ITSystem.ExchangeUM) && !persist.CommonSettings.CloudOnlyEnvironment)
            {
                // ExchangeUM only toggles the visibility of tabItemExchangeUm; that tab is never
                // added or removed here. Hidden still keeps its layout space, unlike Collapsed.
                this.tabItemExchangeUm.Visibility = Visibility.Visible; 
            }
            else
            {
                this.tabItemExchangeUm.Visibility = Visibility.Hidden; 
            }
            if (persist.CommonSettings.isITSystemEnabled(ITSystem.Lync2010) && !persist.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvLync);
                this.tabControlTasks.Items.Add(this.tabItemTaskLync);
                this.wrapPanel1.Children.Add(this.checkBoxLyncAccount); 
            }
            if (persist.CommonSettings.isITSystemEnabled(ITSystem.File_Access) && !persist.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvFileOperation); 
                this.tabControlTasks.Items.Add(this.tabItemTaskFileOPeration); 
                this.wrapPanel1.Children.Add(this.checkBoxFileOperations); 
            }
            if (persist.CommonSettings.isITSystemEnabled(ITSystem.Office_365) || persist.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvOffice365);
                this.tabControlTasks.Items.Add(this.tabItemTaskOffice365);
                this.wrapPanel1.Children.Add(this.checkBoxOffice365); 
            }
            if (persist.CommonSettings.isITSystemEnabled(ITSystem.Google))
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvGoogle);
                this.tabControlTasks.Items.Add(this.tabItemTaskGoogle);
                this.wrapPanel1.Children.Add(this.checkBoxGoogle);
            }
            if (persist.CommonSettings.isITSystemEnabled(ITSystem.SalesForce))
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvSalesForce);
                this.tabControlTasks.Items.Add(this.tabItemTaskSalesForce);
                this.wrapPanel1.Children.Add(this.checkBoxSalesForce);
            }
            // Only exactly one environment tab triggers the extra hidden, empty TabItem. Zero tabs
            // get none.
            if (this.tabControlEnvironmentConfig.Items.Count == 1)
            {
                //This is to workaround a tab control rendering issue when there is only one tab left - add a hidden tab
                TabItem item = new TabItem();
                item.Visibility = Visibility.Hidden;
                this.tabControlEnvironmentConfig.Items.Add(item);
            }
        }

        private void buttonSelectADGroups_Click(object sender, RoutedEventArgs e)
        {
            SelectADGroups adgroups = new SelectADGroups();
            adgroups.Owner = this;
            adgroups.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The dialog's outcome is not read here.
            adgroups.ShowDialog();
        }

        private void buttontextBoxMoveMailboxToLookup_Click(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigExchangeServer.Text == null || this.textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                // Only null or "" is refused. The database lookup receives no server name from
                // this handler.
                System.Windows.MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
            }
            else
            {
                Exchange2010MailboxDatabaseLookup exchange2010MailboxDatabaseLookup = new Exchange2010MailboxDatabaseLookup();
                exchange2010MailboxDatabaseLookup.Owner = this;
                exchange2010MailboxDatabaseLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                exchange2010MailboxDatabaseLookup.ShowDialog();
            }
        }

        private void checkBoxCopyProfilePathto_Checked(object sender, RoutedEventArgs e)
        {
            // A destination path must be set before the copy option can stay checked; an empty
            // path shows the warning and unchecks the box.
            if (this.textBoxCopyProfilePathto.Text.Length < 1)
            {
                System.Windows.MessageBox.Show("Please configure profile destination path under Tasks > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxCopyProfilePathto.IsChecked = false;
            }
        }




        /// <summary>
        /// Opens a review of the target user's meetings without running a termination. The checks
        /// run in this order: version, server name, then users. The first one that fails shows its
        /// message and returns. The MeetingsReview is created before the checks, so it is built
        /// even when one fails.
        /// </summary>
        private void buttonExchangeCencelMeetingDryRun_Click(object sender, RoutedEventArgs e)
        {
            MeetingsReview meetingReview = new MeetingsReview();
            if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select Exchagne server version first.");
                return;
            }
            string version = null;
            // Maps the combobox text to one of three version strings by comparing it with the
            // IdentConstants values. Any other selection is refused.
            if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == IdentConstants.Exchange_2010)
            {
                version = "Exchange2010";
            }
            else if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == IdentConstants.Exchange_2013)
            {
                version = "Exchange2013";
            }
            else if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == IdentConstants.Exchange_2016)
            {
                version = "Exchange2016";
            }
            else
            {
                System.Windows.MessageBox.Show("Invalid Exchange version. Only Exchange 2010,2013 and Exchange 2016 are supported");
                return;
            }

            // Uses IsNullOrWhiteSpace, unlike the lookup handlers, so a server name made of spaces
            // is refused here.
            if (string.IsNullOrWhiteSpace(textBoxEnvironmentConfigExchangeServer.Text))
            {
                System.Windows.MessageBox.Show("Missing value in Exchagne server name field");
                return;
            }

            if (listboxUsers.Items.IsEmpty)
            {
                System.Windows.MessageBox.Show("Please enter UserPrincipalName of the user first");
                return;
            }

            // Only the first entry in listboxUsers is reviewed, and the cast throws if that item
            // is not an AdUser.
            AdUser targetUser = (AdUser)listboxUsers.Items[0];

            ExchangeMeetingTask meetingTask = new ExchangeMeetingTask(null,
                targetUser.PrincipalName, "Bralafen ZTerm cancelling meeting", version, textBoxEnvironmentConfigExchangeServer.Text);


            // MeetingTask is assigned before refreshMeetings, and refreshMeetings runs before
            // ShowDialog, so it has finished before the window is shown.
            meetingReview.MeetingTask = meetingTask;
            meetingReview.refreshMeetings();
            meetingReview.Owner = this;
            meetingReview.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            meetingReview.ShowDialog();
        }

        private void buttonScheduleTermUser_Click(object sender, RoutedEventArgs e)
        {
            if (comboBoxTemplateSelection.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select a ZTermtemplate first");
                comboBoxTemplateSelection.Focus();
                return;
            }

            if (listboxUsers.Items.IsEmpty )
            {
                System.Windows.MessageBox.Show("Please enter UserPrincipalName of the user you want to terminate first");
                return;
            }

            // Opens one scheduling dialog per user, one after another. An exception for one user,
            // such as no system checked, is shown and the loop moves on, so three users with no
            // system checked produce three messages. The foreach cast sits outside the try, so a
            // non-AdUser item throws out of the handler.
            foreach (AdUser user in listboxUsers.Items)
            {
                try
                {
                    ScheduleTerminationDialog form = new ScheduleTerminationDialog();
                    form.Owner = this;
                    // The command line is built before the dialog is shown, so a missing system
                    // throws before any window opens for that user.
                    form.RunCommandLine = constructZTermCommand(user);
                    form.TargetAccountName = user.PrincipalName;
                    form.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    form.ShowDialog();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }
        private void buttonScheduledZTermTasks_Click(object sender, RoutedEventArgs e)
        {
            ScheduledZTermTasks scheduledForm = new ScheduledZTermTasks();
            scheduledForm.Owner = this;
            scheduledForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            scheduledForm.ShowDialog();
        }

        private string constructZTermCommand(AdUser adUser)
        {
            // Element 0 of GetCommandLineArgs is the running program's path.
            string result = System.Environment.GetCommandLineArgs()[0];

            // Ensuring Var Input is surrounded by quotation marks (" ")
            // will avoid an anomalous parsing and encapsulation of args.
            if (result.Contains(' '))
            {
                // The path is wrapped only when it contains a space, using the same
                // backslash-quote form as the values.
                result = "\\\"" + result + "\\\"";
            }
            // The ?. operators turn a null selection or a null name into an empty value between
            // the quotes rather than an exception.
            result = result+ " -template \\\"" + comboBoxTemplateSelection.SelectedItem?.ToString()?.Replace("\"", "") + "\\\"";
            result = result + " -userprincipalname \\\"" + adUser.PrincipalName?.Replace("\"", "") + "\\\"";
            // foundSystem becomes true on any checked box. A null IsChecked counts as unchecked
            // through GetValueOrDefault.
            bool foundSystem = false;
            if (checkBoxADAccount.IsChecked.GetValueOrDefault())
            {
                result += " -AD";
                foundSystem = true;
            }
            if (checkBoxExchangeMailbox.IsChecked.GetValueOrDefault())
            {
                result += " -Exchange";
                foundSystem = true;
            }
            if (checkBoxLyncAccount.IsChecked.GetValueOrDefault())
            {
                result += " -Lync";
                foundSystem = true;
            }
            if (checkBoxOffice365.IsChecked.GetValueOrDefault())
            {
                result += " -office365";
                foundSystem = true;
            }
            if (checkBoxGoogle.IsChecked.GetValueOrDefault())
            {
                result += " -google";
                foundSystem = true;
            }
            if (checkBoxSalesForce.IsChecked.GetValueOrDefault())
            {
                result += " -salesforce";
                foundSystem = true;
            }
            if (checkBoxFileOperations.IsChecked.GetValueOrDefault())
            {
                result += " -file";
                foundSystem = true;
            }
            // With no system checked the method throws instead of returning;
            // buttonScheduleTermUser_Click catches it and shows the message.
            if (!foundSystem)
            {
                throw new Exception("Please select at least on system");
            }

            return result;
        }



        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItem_SMTP_Setting(object sender, RoutedEventArgs e)
        {
            // Each settings dialog here is modal and centred on this window, and its outcome is
            // not read by the handler.
            SmtpSettingDialog settingDialog = new SmtpSettingDialog();
            settingDialog.Owner = this;
            settingDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            settingDialog.ShowDialog();
        }

        private void MenuItem_Log_Setting(object sender, RoutedEventArgs e)
        {
            LogSetting dialog = new LogSetting();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }


        private void MenuItem_Auto_Deprovisioning_Click(object sender, RoutedEventArgs e)
        {
            AutoDeprovisioning dialog = new AutoDeprovisioning();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

        }

        private void checkBoxFileRemoveHomeFolder_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void buttonFormatHelp_Click(object sender, RoutedEventArgs e)
        {
            showAdMacroHelp();
        }

        private void showAdMacroHelp()
        {
            // Only shows help text. The %samAccountName% example is displayed as written, and
            // nothing is replaced here.
            Utility.showHelp("AD attribute macro suppoted", "You can use the user's AD attribute for this field.\r\nFor example, type in \\\\server1\\homehome\\%samAccountName%,\r\n%samAccountName% will be replaced with the user's samAccountName AD attribute at run time");
        }

        private void checkBoxFileRemoveProfilePath_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBoxFileRemoveCustomFolder_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Checks the source path first, then the destination, and returns after the first failure
        /// so only one warning appears. On either failure it sets checkBoxCopyCustomFolderPathto to
        /// unchecked.
        /// </summary>
        private void checkBoxCopyCustomFolderFrom_Checked(object sender, RoutedEventArgs e)
        {
            if (this.textBoxCopyCustomFolderFrom.Text.Length < 1)
            {
                System.Windows.MessageBox.Show("Please configure custom folder source path first under Tasks Config > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxCopyCustomFolderPathto.IsChecked = false;
                return;
            }

            if (this.textBoxCopyCustomFolderTo.Text.Length < 1)
            {
                System.Windows.MessageBox.Show("Please configure custom destination folder path first under Tasks Config > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxCopyCustomFolderPathto.IsChecked = false;
                return;
            }            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The whole save is done by saveCurrentTemplate; this handler adds no checks of its
            // own.
            saveCurrentTemplate();
        }

        private void buttonUPNFormatHelp_Click(object sender, RoutedEventArgs e)
        {
            // Same help box as showAdMacroHelp, with a UPN example built from two attributes.
            Utility.showHelp("AD attribute macro suppoted", "You can use the user's AD attribute for this field.\r\nFor example, type in %firstname%.%lastname%,\r\n%firstname% and %lastname% will be replaced with the\r\n user's givenName and surname AD attributes at run time");
        }
    }
}
