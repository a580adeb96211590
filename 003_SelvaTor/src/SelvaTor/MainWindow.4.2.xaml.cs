/*
 * Handles the template, task-configuration, lookup and menu events of the main window. Template
 * edits go through the TemplateManager singleton, then the template combo box is rebuilt, and each
 * edit ends with PersistSetting.SaveSetting so that every change is written at once.
 * showOrHideItSystem rebuilds the environment tabs, task tabs and system check boxes from the
 * enabled IT systems and the cloud-only flag. Scheduling turns each listed user into a command
 * line that re-runs this executable with the selected template and the checked systems. Most other
 * handlers open an owned modal dialog centred on this window and copy its result back into a text
 * box when one is chosen.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using SelvaTor.AppCode;
using SelvaTor.AppCode.OAuth;
using System.Security.Cryptography;
using SelvaTor.Update;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Creates a new Termination-type template under a name the user enters; a cancelled dialog
        /// or a name that already exists leaves everything unchanged.
        /// </summary>
        private void buttonTemplateAdd_Click(object sender, RoutedEventArgs e)
        {
            SimpleIputbox inputBox = new SimpleIputbox();
            inputBox.setLabel("Enter name for the new template");
            inputBox.Owner = this;
            inputBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            inputBox.ShowDialog();
            if (!inputBox.Confirmed)
                return;
            TemplateManager manager = TemplateManager.getInstance();
            if (manager.getTemplate(inputBox.Text) != null)
            {
                MessageBox.Show("Template: " + inputBox.Text + " already exists");
                return;
            }
            Template newTemplate = new Template(TemplateType.Termination);
            newTemplate.Name = inputBox.Text;
            manager.addNewTemplate(newTemplate);
            // The combo box is rebuilt before the new template is selected, so that the selection
            // refers to an item the rebuilt list actually holds.
            Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
            this.comboBoxTemplateSelection.SelectedItem = newTemplate;
            PersistSetting.getInstance().SaveSetting();
        }

        /// <summary>
        /// Renames the selected template in place; the object is kept, so whatever refers to it
        /// sees the new name.
        /// </summary>
        private void buttonTemplateRename_Click(object sender, RoutedEventArgs e)
        {
            Template selectedTemplate = (Template)this.comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            SimpleIputbox inputBox = new SimpleIputbox();
            inputBox.setLabel("Enter new name for template: " + selectedTemplate.Name);
            inputBox.Owner = this;
            inputBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            inputBox.ShowDialog();
            if (!inputBox.Confirmed)
                return;
            Template existingTemplate = TemplateManager.getInstance().getTemplate(inputBox.Text);
            // A match that is the selected template itself is allowed, so confirming the dialog
            // with the template's current name is not rejected as a duplicate.
            if (existingTemplate != null && existingTemplate != selectedTemplate)
            {
                MessageBox.Show("Template: " + inputBox.Text + " already exists");
                return;
            }
            selectedTemplate.Name = inputBox.Text;
            Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
            this.comboBoxTemplateSelection.SelectedItem = selectedTemplate;
            PersistSetting.getInstance().SaveSetting();
        }

        /// <summary>
        /// Deletes the selected template by name after a Yes/No confirmation; after the rebuild no
        /// template is selected.
        /// </summary>
        private void buttonTemplateRemove_Click(object sender, RoutedEventArgs e)
        {
            Template selectedTemplate = (Template)this.comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            if (MessageBox.Show("Are you sure to delete template: " + selectedTemplate.Name + "?", "Confirm", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            TemplateManager manager = TemplateManager.getInstance();
            manager.deleteTemplate(selectedTemplate.Name);
            Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
            PersistSetting.getInstance().SaveSetting();

        }

        /// <summary>
        /// Copies the selected template into a new Termination template and gives it the first free
        /// name ending in "_copy" or "_copyN".
        /// </summary>
        private void buttonTemplateDuplicate_Click(object sender, RoutedEventArgs e)
        {
            Template selectedTemplate = (Template)this.comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            Template newTemplate = new Template(TemplateType.Termination);
            selectedTemplate.copyTo(newTemplate);
            TemplateManager manager = TemplateManager.getInstance();
            int i = 1;
            string initialSuggestion;
            // Any existing "_copy" suffix is stripped first, so copies of copies share one base.
            // For example, "Sales_copy2" gives the base "Sales". A name that starts with "_copy"
            // (index 0) is kept whole because of the > 0 test.
            if (selectedTemplate.Name.IndexOf("_copy") > 0)
                initialSuggestion = selectedTemplate.Name.Substring(0, selectedTemplate.Name.IndexOf("_copy"));
            else
                initialSuggestion = selectedTemplate.Name;
            string suggestion = initialSuggestion + "_copy";
            // Tries base_copy, then base_copy1, base_copy2 and so on. For example, with
            // "Sales_copy" and "Sales_copy1" taken, the first pass sets "Sales_copy1", which is
            // taken, and the second sets "Sales_copy2", which is free.
            while (manager.getTemplate(suggestion) != null)
            {
                suggestion = initialSuggestion + "_copy" + i.ToString();
                i++;
            }
            newTemplate.Name = suggestion;
            manager.addNewTemplate(newTemplate);
            Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
            this.comboBoxTemplateSelection.SelectedItem = newTemplate;
            PersistSetting.getInstance().SaveSetting();
        }

        /// <summary>
        /// Changes the current selection only when the search dialog returns a template; closing it
        /// without a choice keeps the old selection.
        /// </summary>
        private void buttonTemplateSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchTemplate searchTemplateForm = new SearchTemplate();
            searchTemplateForm.Owner = this;
            searchTemplateForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            searchTemplateForm.ShowDialog();
            if (searchTemplateForm.SelectedTemplate != null)
                this.comboBoxTemplateSelection.SelectedItem = searchTemplateForm.SelectedTemplate;
        }

        /// <summary>
        /// Rebuilds the two tab controls and the system check-box panel from scratch, so repeated
        /// calls do not add duplicates. The order of the blocks sets the order of the tabs and
        /// check boxes.
        /// </summary>
        private void showOrHideItSystem()
        {
            this.tabControlEnvironmentConfig.Items.Clear();
            this.tabControlTasks.Items.Clear();
            this.wrapPanel1.Children.Clear();
            PersistSetting settings = PersistSetting.getInstance();
            // The AD, EXCHANGE, UM, LYNC2010 and FILEOPERATION blocks all require
            // CloudOnlyEnvironment to be off, so a cloud-only setup hides them even when they are
            // enabled.
            if (settings.CommonSettings.isITSystemEnabled(ITSystem.AD) && !settings.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvActiveDirectory);
                this.tabControlTasks.Items.Add(this.tabItemTaskActiveDirectory);
                this.wrapPanel1.Children.Add(this.checkBoxADAccount);
            }
            if (settings.CommonSettings.isITSystemEnabled(ITSystem.EXCHANGE) && !settings.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvExchange);
                this.tabControlTasks.Items.Add(this.tabItemTaskExchange);
                this.wrapPanel1.Children.Add(this.checkBoxExchangeMailbox);
            }
            // UM only toggles the visibility of its own nested tab; it adds nothing to the tab
            // controls or the check-box panel.
            if (settings.CommonSettings.isITSystemEnabled(ITSystem.UM) && !settings.CommonSettings.CloudOnlyEnvironment)
            {
                tabItemExchangeUm.Visibility = Visibility.Visible;
            }
            else
            {
                tabItemExchangeUm.Visibility = Visibility.Collapsed;
            }

            if (settings.CommonSettings.isITSystemEnabled(ITSystem.LYNC2010) && !settings.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvLync);
                this.tabControlTasks.Items.Add(this.tabItemTaskLync);
                this.wrapPanel1.Children.Add(this.checkBoxLyncAccount);
            }
            if (settings.CommonSettings.isITSystemEnabled(ITSystem.FILEOPERATION) && !settings.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvFileOperation);
                this.tabControlTasks.Items.Add(this.tabItemTaskFileOPeration);
                this.wrapPanel1.Children.Add(this.checkBoxFileOperations);
            }
            // OFFICE365 is shown when it is enabled or when the environment is cloud-only, so
            // cloud-only mode always has at least this tab.
            if (settings.CommonSettings.isITSystemEnabled(ITSystem.OFFICE365) || settings.CommonSettings.CloudOnlyEnvironment)
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvOffice365);
                this.tabControlTasks.Items.Add(this.tabItemTaskOffice365);
                this.wrapPanel1.Children.Add(this.checkBoxOffice365);
            }
            // SALESFORCE depends only on its own enabled flag and ignores the cloud-only setting.
            if (settings.CommonSettings.isITSystemEnabled(ITSystem.SALESFORCE))
            {
                this.tabControlEnvironmentConfig.Items.Add(this.tabItemEnvSalesForce);
                this.tabControlTasks.Items.Add(this.tabItemTaskSalesForce);
                wrapPanel1.Children.Add(this.checkBoxSalesForce);
            }
            // When exactly one environment tab was added, a collapsed empty tab is appended, so
            // the control never holds a lone visible tab.
            if (this.tabControlEnvironmentConfig.Items.Count == 1)
            {
                TabItem invisibleTab = new TabItem();
                invisibleTab.Visibility = Visibility.Collapsed;
                this.tabControlEnvironmentConfig.Items.Add(invisibleTab);
            }
        }

        private void buttonSelectADGroups_Click(object sender, RoutedEventArgs e)
        {
            SelectADGroups selectADGroupsForm = new SelectADGroups();
            selectADGroupsForm.Owner = this;
            selectADGroupsForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            selectADGroupsForm.ShowDialog();
        }

        /// <summary>
        /// Refuses to open the mailbox database lookup until an Exchange server name is entered;
        /// the dialog's result is not read here.
        /// </summary>
        private void buttontextBoxMoveMailboxToLookup_Click(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigExchangeServer.Text == null || this.textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
                return;
            }
            Exchange2010MailboxDatabaseLookup exchangeMailboxLookup = new Exchange2010MailboxDatabaseLookup();
            exchangeMailboxLookup.Owner = this;
            exchangeMailboxLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            exchangeMailboxLookup.ShowDialog();
        }

        /// <summary>
        /// Unchecks the box again when no destination path is set. Setting IsChecked to false
        /// raises Unchecked rather than Checked, so this handler does not run again.
        /// </summary>
        private void checkBoxCopyProfilePathto_Checked(object sender, RoutedEventArgs e)
        {
            if (this.textBoxCopyProfilePathto.Text.Length < 1)
            {
                MessageBox.Show("Please configure profile destination path under Tasks > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxCopyProfilePathto.IsChecked = false;
            }
        }

        /// <summary>
        /// Builds a meeting-cancellation task for the first user in the list only and opens the
        /// review dialog on it, as a dry run.
        /// </summary>
        private void buttonExchangeCencelMeetingDryRun_Click(object sender, RoutedEventArgs e)
        {
            MeetingsReview MeetingReviewform = new MeetingsReview();
            if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem == null)
            {
                MessageBox.Show("Please select Exchagne server version first.");
                return;
            }
            string ExchangeVersionMapping = null;
            // The combo text is mapped to a version string that is passed to ExchangeMeetingTask.
            // Any value other than the three IdentConstants entries stops here with a message.
            if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == IdentConstants.Exchange_2010)
            {
                ExchangeVersionMapping = "Exchange2010";
            }
            else if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == IdentConstants.Exchange_2013)
            {
                ExchangeVersionMapping = "Exchange2013";
            }
            else if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == IdentConstants.Exchange_2016)
            {
                ExchangeVersionMapping = "Exchange2016";

            }
            else
            {
                MessageBox.Show("Invalid Exchange version. Only Exchange 2010,2013 and Exchange 2016 are supported");
                return;
            }

            if (string.IsNullOrWhiteSpace(this.textBoxEnvironmentConfigExchangeServer.Text))
            {
                MessageBox.Show("Missing value in Exchagne server name field");
                return;
            }

            if (this.listboxUsers.Items.IsEmpty)
            {
                MessageBox.Show("Please enter UserPrincipalName of the user you want to terminate first");
                return;
            }

            AdUser currentAdUser = (AdUser)this.listboxUsers.Items[0];
            // The first argument is passed as null; the principal name, a fixed subject text, the
            // mapped version and the server name fill the rest.
            ExchangeMeetingTask task = new ExchangeMeetingTask(null, currentAdUser.PrincipalName, "Bralafen ZTerm cancelling meeting", ExchangeVersionMapping, this.textBoxEnvironmentConfigExchangeServer.Text);
            MeetingReviewform.MeetingTask = task;
            // Meetings are loaded before ShowDialog, so the dialog already holds the list when it
            // first appears.
            MeetingReviewform.refreshMeetings();
            MeetingReviewform.Owner = this;
            MeetingReviewform.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            MeetingReviewform.ShowDialog();
        }

        /// <summary>
        /// Opens one modal schedule dialog per listed user, one after another, each with its own
        /// generated command line.
        /// </summary>
        private void buttonScheduleTermUser_Click(object sender, RoutedEventArgs e)
        {
            if (this.comboBoxTemplateSelection.SelectedItem == null)
            {
                MessageBox.Show("Please select a ZTermtemplate first");
                this.comboBoxTemplateSelection.Focus();
                return;
            }
            if (this.listboxUsers.Items.IsEmpty)
            {
                MessageBox.Show("Please enter UserPrincipalName of the user you want to terminate first");
                return;
            }
            foreach (AdUser adUser in this.listboxUsers.Items)
            {
                try
                {
                    ScheduleTerminationDialog scheduleTermDialog = new ScheduleTerminationDialog();
                    scheduleTermDialog.Owner = this;
                    scheduleTermDialog.RunCommandLine = this.constructZTermCommand(adUser);
                    scheduleTermDialog.TargetAccountName = adUser.PrincipalName;
                    scheduleTermDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    scheduleTermDialog.ShowDialog();
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message);
                }
            }

        }
        /// <summary>
        /// Builds the command line that re-runs this executable for one user. The flags follow a
        /// fixed order: AD, Exchange, Lync, office365, salesforce, file. The UM option adds no
        /// flag.
        /// </summary>
        private string constructZTermCommand(AdUser adUser)
        {
            // Element 0 of GetCommandLineArgs is the program path. A path with a space is wrapped
            // in backslash-quote pairs, which stay as literal characters in the string.
            string cliCommand = System.Environment.GetCommandLineArgs()[0];
            if (cliCommand.Contains(' '))
                cliCommand = "\\\"" + cliCommand + "\\\"";
            cliCommand = cliCommand + " -template \\\"" + this.comboBoxTemplateSelection.SelectedItem?.ToString() + "\\\"";
            cliCommand = cliCommand + " -userprincipalname " + adUser.PrincipalName;
            bool atLeastOneSystemIsSelected = false;
            if (this.checkBoxADAccount.IsChecked.GetValueOrDefault())
            {
                cliCommand = cliCommand + " -AD";
                atLeastOneSystemIsSelected = true;
            }
            if (this.checkBoxExchangeMailbox.IsChecked.GetValueOrDefault())
            {
                cliCommand = cliCommand + " -Exchange";
                atLeastOneSystemIsSelected = true;
            }
            if (this.checkBoxLyncAccount.IsChecked.GetValueOrDefault())
            {
                cliCommand = cliCommand + " -Lync";
                atLeastOneSystemIsSelected = true;
            }
            if (this.checkBoxOffice365.IsChecked.GetValueOrDefault())
            {
                cliCommand = cliCommand + " -office365";
                atLeastOneSystemIsSelected = true;
            }
            if (this.checkBoxSalesForce.IsChecked.GetValueOrDefault())
            {
                cliCommand = cliCommand + " -salesforce";
                atLeastOneSystemIsSelected = true;
            }
            if (this.checkBoxFileOperations.IsChecked.GetValueOrDefault())
            {
                cliCommand = cliCommand + " -file";
                atLeastOneSystemIsSelected = true;
            }
            // An exception, rather than a return value, reports the empty selection;
            // buttonScheduleTermUser_Click catches it and shows its message.
            if (!atLeastOneSystemIsSelected)
                throw new Exception("Please select at least on system");

            return cliCommand;

        }

        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
        }
        private void MenuItem_SMTP_Setting(object sender, RoutedEventArgs e)
        {
            SmtpSettingDialog smtpForm = new SmtpSettingDialog();
            smtpForm.Owner = this;
            smtpForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            smtpForm.ShowDialog();

        }

        private void MenuItem_Log_Setting(object sender, RoutedEventArgs e)
        {
            LogSetting logSettingDialog = new LogSetting();
            logSettingDialog.Owner = this;
            logSettingDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            logSettingDialog.ShowDialog();

        }

        private void MenuItem_Auto_Deprovisioning_Click(object sender, RoutedEventArgs e)
        {
            AutoDeprovisioning autoDeprovisioningDialog = new AutoDeprovisioning();
            autoDeprovisioningDialog.Owner = this;
            autoDeprovisioningDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            autoDeprovisioningDialog.ShowDialog();
        }

        private void checkBoxFileRemoveHomeFolder_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void buttonFormatHelp_Click(object sender, RoutedEventArgs e)
        {
            this.showAdMacroHelp();
        }

        /// <summary>
        /// Shows help on the %attribute% macro, which is replaced by the user's attribute at run
        /// time; the folder-format help button uses it.
        /// </summary>
        private void showAdMacroHelp()
        {
            Utility.showHelp("AD attribute macro suppoted", "You can use the user's AD attribute for this field.\r\nFor example, type in \\\\server1\\homehome\\%samAccountName%,\r\n%samAccountName% will be replaced with the user's samAccountName AD attribute at run time");

        }

        private void checkBoxFileRemoveProfilePath_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void checkBoxFileRemoveCustomFolder_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Checks both the source and the destination custom folder paths before allowing the
        /// option; either one empty unchecks checkBoxCopyCustomFolderPathto and shows a message
        /// naming the missing path.
        /// </summary>
        private void checkBoxCopyCustomFolderFrom_Checked(object sender, RoutedEventArgs e)
        {
            if (this.textBoxCopyCustomFolderFrom.Text.Length < 1)
            {
                MessageBox.Show("Please configure custom folder source path first under Tasks Config > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxCopyCustomFolderPathto.IsChecked = false;
                return;
            }
            if (this.textBoxCopyCustomFolderTo.Text.Length < 1)
            {
                MessageBox.Show("Please configure custom destination folder path first under Tasks Config > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxCopyCustomFolderPathto.IsChecked = false;
                return;
            }

        }

        /// <summary>
        /// Saves the current template through saveCurrentTemplate.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.saveCurrentTemplate();
        }

        private void buttonUPNFormatHelp_Click(object sender, RoutedEventArgs e)
        {
            Utility.showHelp("AD attribute macro suppoted", "You can use the user's AD attribute for this field.\r\nFor example, type in %firstname%.%lastname%,\r\n%firstname% and %lastname% will be replaced with the\r\n user's givenName and surname AD attributes at run time");
        }

        /// <summary>
        /// Checking "unhide" clears the "hide" box. This handler works in that one direction only.
        /// </summary>
        private void checkBoxExchangeUnhideFromGlobalAddressList_Checked(object sender, RoutedEventArgs e)
        {
            this.checkBoxExchangeHideFromGlobalAddressList.IsChecked = false;
        }

        /// <summary>
        /// The hybrid server box, its label and its test panel are shown only when the mode is
        /// "Hybrid"; any other mode, or no selection, collapses all three.
        /// </summary>
        private void comboBoxTemplate1Office365Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((string)this.comboBoxTemplate1Office365Mode.SelectedItem) == "Hybrid")
            {
                textBoxTemplate1Office365HybridExchangeServer.Visibility = Visibility.Visible;
                panelOffice365TestRemoteServer.Visibility = Visibility.Visible;
                textBlockOffice365HybridServer.Visibility = Visibility.Visible;
            }
            else
            {
                textBoxTemplate1Office365HybridExchangeServer.Visibility = Visibility.Collapsed;
                panelOffice365TestRemoteServer.Visibility = Visibility.Collapsed;
                textBlockOffice365HybridServer.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// The hybrid server text is overwritten only when the lookup returns a non-blank host
        /// name, so cancelling keeps what was typed.
        /// </summary>
        private void buttonTemplate1Office365ExchangeHybridLookup_Click(object sender, RoutedEventArgs e)
        {
            Exchange2010serverLookup Exchange2010Form = new Exchange2010serverLookup();
            Exchange2010Form.Owner = this;
            Exchange2010Form.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Exchange2010Form.ShowDialog();
            if (!string.IsNullOrWhiteSpace(Exchange2010Form.Exchange2010hostname))
                this.textBoxTemplate1Office365HybridExchangeServer.Text = Exchange2010Form.Exchange2010hostname;
        }

        /// <summary>
        /// Tests a remote runspace to the hybrid server and shows the resulting text. The status
        /// bar is reset to "Ready" before the message box appears.
        /// </summary>
        private void buttonTemplate1Office365HybridTest_Click(object sender, RoutedEventArgs e)
        {
            this.textBlockStatus.Text = "Checking remote Exchange server. please wait";
            if (string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365HybridExchangeServer.Text))
            {
                MessageBox.Show("Please enter a valid Exchange server name");
                this.textBoxTemplate1Office365HybridExchangeServer.Focus();
                return;
            }

            string result = Utility.checkOpenExchange2010Runspace(this.textBoxTemplate1Office365HybridExchangeServer.Text);
            this.textBlockStatus.Text = "Ready";
            MessageBox.Show(result);
        }

        private void buttonOffice365ChangeOwnerToLookup_Click(object sender, RoutedEventArgs e)
        {
            string mailbox = this.lookupOffice365Mailbox();
            if (mailbox != null)
            {
                this.textBoxTaskConfigOffice365ChangeDLOwnerto.Text = mailbox;
            }
        }

        /// <summary>
        /// Lookup shared by the owner, out-of-office and forwarding buttons. It returns the
        /// dialog's SelectedMailbox, and each caller writes it to its text box only when it is not
        /// null.
        /// </summary>
        private string lookupOffice365Mailbox()
        {
            Office365ExchangeManagerLookup exchangeManagerLookup = new Office365ExchangeManagerLookup();
            exchangeManagerLookup.Owner = this;
            exchangeManagerLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            exchangeManagerLookup.ShowDialog();
            return exchangeManagerLookup.SelectedMailbox;
        }
        private void buttonOffice365SetOutOOReplyToLookup_Click(object sender, RoutedEventArgs e)
        {
            string mailbox = this.lookupOffice365Mailbox();
            if (mailbox != null)
            {
                this.textBoxTaskConfigOffice365SetOOOto.Text = mailbox;
            }


        }

        private void buttonTaskConfigOffice365ForwardEmailToLookup_Click(object sender, RoutedEventArgs e)
        {
            string mailbox = this.lookupOffice365Mailbox();
            if (mailbox != null)
            {
                this.textBoxTaskConfigOffice365ForwardEmailTo.Text = mailbox;
            }
        }


        /// <summary>
        /// Without a recorded admin consent, this requests consent and returns without opening the
        /// lookup, so the button has to be clicked again once consent is granted.
        /// </summary>
        private void buttonTemplate1Office365UPNSuffixLookup_Click(object sender, RoutedEventArgs e)
        {
            if (!PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent)
            {
                OAuthHelper.getAdminConsent();
                return;
            }
            Office365UPNLookupLookup UPNLookupForm = new Office365UPNLookupLookup();
            UPNLookupForm.Owner = this;
            UPNLookupForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            UPNLookupForm.ShowDialog();
        }

        private void MenuItem_ClickRunAs(object sender, RoutedEventArgs e)
        {
            RunAsConfig runAsDialog = new RunAsConfig();
            runAsDialog.Owner = this;
            runAsDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            runAsDialog.ShowDialog();
        }

        private void comboBoxAdAttributeName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string action = (string)this.comboBoxAdAttributeAction.SelectedValue;

        }

        /// <summary>
        /// Builds a modification from the two combo boxes (parsed into the AdUserProperty and
        /// AdAttributeAction enums) and the value box. Only the Modify action requires a non-empty
        /// value.
        /// </summary>
        private void buttonAddItem_Click(object sender, RoutedEventArgs e)
        {
            AdAttributeModification modification = new AdAttributeModification();
            modification.adProperty = (AdUserProperty)(Enum.Parse(typeof(AdUserProperty), (string)this.comboBoxAdAttributeName.SelectedItem));
            modification.action = (AdAttributeAction)(Enum.Parse(typeof(AdAttributeAction), (string)this.comboBoxAdAttributeAction.SelectedItem));
            modification.newValue = this.textBoxAdAttributeValue.Text;
            if (modification.action == AdAttributeAction.Modify && string.IsNullOrEmpty(modification.newValue))
            {
                MessageBox.Show("Please enter Attribute value before adding.");
                return;
            }
            // actionList and listboxAttrItems are kept in step: an accepted modification is added
            // to both. Duplicates are found through actionList.Contains, that is, by the equality
            // AdAttributeModification defines.
            if (!this.actionList.Contains(modification))
            {
                this.actionList.Add(modification);
                this.listboxAttrItems.Items.Add(modification);
            }
            else
            {
                MessageBox.Show("AD Attribute \"" + modification.adProperty.ToString() + "\" has one modification operation already. Please edit or delete it");
            }
        }

        /// <summary>
        /// Copies the selected entry back into the combo boxes and the value box; the list entry
        /// itself stays unchanged until it is deleted.
        /// </summary>
        private void buttonEditItem_Click(object sender, RoutedEventArgs e)
        {
            AdAttributeModification modification = (AdAttributeModification)this.listboxAttrItems.SelectedItem;
            if (modification == null)
                return;
            this.comboBoxAdAttributeName.SelectedItem = modification.adProperty.ToString();
            this.comboBoxAdAttributeAction.SelectedItem = modification.action.ToString();
            this.textBoxAdAttributeValue.Text = modification.newValue;

        }

        /// <summary>
        /// Removes the entry from both the list box and actionList so that the two stay in step.
        /// </summary>
        private void buttonDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            AdAttributeModification modification = (AdAttributeModification)this.listboxAttrItems.SelectedItem;
            if (modification == null)
                return;
            this.listboxAttrItems.Items.Remove(modification);
            this.actionList.Remove(modification);

        }

        private void buttonActiveDirectoryDomainLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADDomainLookup domainLookup = new ActiveDirectoryADDomainLookup();
            domainLookup.Owner = this;
            domainLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            domainLookup.ShowDialog();
            if (domainLookup.Confirmed)
            {
                this.textBoxEnvironmentConfigADDomain.Text = domainLookup.SelectedValue;
            }
        }

        /// <summary>
        /// Runs on every keystroke and pushes the trimmed domain text to the AdDomainManager
        /// singleton as the working domain.
        /// </summary>
        private void textBoxEnvironmentConfigADDomain_TextChanged(object sender, TextChangedEventArgs e)
        {
            AdDomainManager.getInstance().WorkDomain = this.textBoxEnvironmentConfigADDomain.Text.Trim();
        }

        /// <summary>
        /// Appends every user the lookup returns; a null result, as on cancel, adds nothing.
        /// </summary>
        private void buttonAddUserItem_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorySamAccountNameLookup emailLookup = new ActiveDirectorySamAccountNameLookup();
            emailLookup.Owner = this;
            emailLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            emailLookup.ShowDialog();
            if (emailLookup.selectedUserPrincipleNames != null)
            {
                foreach (AdUser user in emailLookup.selectedUserPrincipleNames)
                    this.listboxUsers.Items.Add(user);
            }
        }

        private void buttonDeleteUserItem_Click(object sender, RoutedEventArgs e)
        {
            AdUser u = (AdUser)this.listboxUsers.SelectedItem;
            if (u == null)
                return;
            this.listboxUsers.Items.Remove(u);
        }

        private void CheckBoxFileTakeOwnershipHomeFolder_Checked(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Opens the UI customisation dialog on topParentPanel. The Closed handler runs before
        /// ShowDialog returns, so CleareValidation runs before showOrHideUIHideSystem.
        /// </summary>
        private void MenuItemUICustomizations_Click(Object sender, RoutedEventArgs e)
        {
            Window configureZhireForm = new UICustomizations(topParentPanel, "Z-Term UI Configuration");
            configureZhireForm.Owner = this;
            configureZhireForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            configureZhireForm.Closed += ConfigureZhire_Closed;
            configureZhireForm.ShowDialog();
            this.showOrHideUIHideSystem();
        }

        private void ConfigureZhire_Closed(object sender, EventArgs e)
        {
            this.CleareValidation();
        }

        public void CleareValidation()
        {
        }

        private void showOrHideUIHideSystem()
        {
            PersistSetting settings = PersistSetting.getInstance();
        }

        /// <summary>
        /// The relaunch notice is shown unless the sender is the string "adminConsent"; a real
        /// button click passes the button as sender, so a click always shows it.
        /// </summary>
        private void buttonTemplate1Office365OAuth_Click(object sender, RoutedEventArgs e)
        {
            if ("adminConsent" != sender as string)
            {
                MessageBox.Show("The app will be relaunched to run as administrator");

            }
            // The local HTTP server is started and HandleHttpServerEvent is subscribed before
            // consent is requested, so the handler is attached before the consent flow begins.
            DesktopHTTPServer.getInstance().CheckAndStartLocalHttpServer();
            DesktopHTTPServer.getInstance().RaiseHttpServerEvent += HandleHttpServerEvent;
            SelvaTor.AppCode.OAuth.OAuthHelper.getAdminConsent();
        }

        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// The flag is stored before the rebuild because showOrHideItSystem reads it. The Office
        /// 365 environment tab is then selected; the rebuild adds it whenever cloud-only is on.
        /// </summary>
        private void checkBoxCloudOnly_Checked(object sender, RoutedEventArgs e)
        {
            PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment = this.checkBoxCloudOnly.IsChecked.GetValueOrDefault();
            this.showOrHideItSystem();
            this.tabItemEnvOffice365.IsSelected = true;
        }

        private void menuitemLicense_Click(object sender, RoutedEventArgs e)
        {
            Window licenseForm = new LicenseKey();
            licenseForm.Owner = this;
            licenseForm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            licenseForm.ShowDialog();
        }

        private void checkBoxTaskConfigOffice365CovertToSharedMailbox_Checked(object sender, RoutedEventArgs e)
        {
            // Uses Hidden rather than Collapsed, so the text keeps its layout space while it is
            // not shown.
            this.textBlockExchangeOnlinePowerShell.Visibility = this.checkBoxTaskConfigOffice365CovertToSharedMailbox.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Waits for the update check without blocking the UI thread; the handler is async void, as
        /// WPF event handlers must return void.
        /// </summary>
        private async void updateMenu_Click(object sender, RoutedEventArgs e)
        {
            await DesktopUpdater.CheckForMsiUpdateAsync();
        }
    }

}
