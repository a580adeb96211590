/*
 * Gathers termination settings from the window's controls, either to start a termination run for
 * the listed users or to store the settings in the selected template. The termination handler
 * checks that users and at least one task group are chosen. It then makes one copy of the
 * UI-derived term data per listed user and shows a confirmation dialog listing each user's
 * details. On confirmation it hands the combined data to the background worker, under a run-as
 * identity when one is enabled. Saving writes each control's value into the selected Template as a
 * named item under a category, after a required-field check, and then persists the settings. The
 * remaining routines reset controls and refill the group list from a template's comma-separated
 * value.
 */
namespace SelvaTor
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Management.Automation;
    using System.Security.Principal;
    using System.Text;
    using System.Web.Services.Protocols;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Xml.Serialization;
    using System.Linq;
    using SelvaTor.WebServiceExtension;
    using SelvaTor.ZnGoogle.ServiceExtension;
    using SelvaTor.SalesForceSoap;
    using SelvaTor.DialogBoxes;
    using SelvaTor.JobScheduler;
    using SelvaTor.UICustomization;
    /// <summary>
    /// MainWindow  XAML Codebehind Class
    /// This is the main window that consolidates UI editing and all the action workers. It is in charge of launching
    /// different sets of tasks. EMS (Exchange Management Shell) tasks are handled by PowerShell's asynchronous
    /// scripting capabilities in the Exchange Management Library.
    /// </summary>
    partial class MainWindow
    {
        /// <summary>
        /// Copies the Exchange 2007 forward-email choice from the forward-to radio button.
        /// IsChecked is a nullable bool, so there are two separate tests. True sets the flag and
        /// false clears it. When the state is null (indeterminate) neither branch runs, and the
        /// flag keeps whatever value it already had.
        /// </summary>
        private void getUiDataExchange2007(NewTermDataExchange2007 termDataExchange2007) {
			if (radioExchangeForwardEmailTo.IsChecked == true)
                termDataExchange2007.TasksExchangeForwardEmailRadio = true;

            if (radioExchangeForwardEmailTo.IsChecked == false)
                termDataExchange2007.TasksExchangeForwardEmailRadio = false;
        }
		/// <summary>
        /// termination button event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonTermUser_Click(object sender, RoutedEventArgs e)
        {
            // The log entry comes before any validation, so every click is recorded, including
            // clicks rejected by the checks below.
            LoggerSimple.LogInfo("Terminating user buttons clicked.");
            // An empty user list ends the handler before any state changes. The button stays
            // enabled and the progress bar is left untouched.
            if (listboxUsers.Items.IsEmpty)
            {
                MessageBox.Show("Please select account first.");
                return;
            }
            //AD termination tasks are bundled here
            if (checkBoxADAccount.IsChecked == false && checkBoxExchangeMailbox.IsChecked == false
                && checkBoxLyncAccount.IsChecked == false && checkBoxFileOperations.IsChecked == false 
                && checkBoxOffice365.IsChecked == false && checkBoxSalesForce.IsChecked == false )
            {
                // Reached only when all six task-group checkboxes are explicitly unchecked. A
                // checkbox in the indeterminate (null) state fails the == false test, so it counts
                // as selected and lets the run continue.
                MessageBox.Show("Please select at least one account operation task.");
                return;
            }
            // Disabling the button blocks a second run while this one is being set up. Only the
            // cancel branch below enables it again; the confirmed branch leaves it disabled.
            buttonTermUser.IsEnabled = false;
            progressBar1.Value = 0;

            // set the ui database for each user obtained from the input
            List<NewTermData> allTermSelections = new List<NewTermData>();
            // getUiData reads the controls once. The first entry of its newTermDatas list is the
            // settings pattern that is copied for each user.
            MainWindow.ZTermData termData1 = getUiData();
            foreach (AdUser user in listboxUsers.Items)
            {
                // Each user gets a copy made by shllowCopy from that first entry, and the copy is
                // then given this user's directory data. For example, three listed users produce
                // three entries that hold the same task settings but different UserAdData.
                NewTermData ntd = termData1.newTermDatas[0].shllowCopy();
                // In a cloud-only environment the directory lookup is skipped. The AdUser is then
                // attached with only the fields it already carried from the list box.
                if(!PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
                    AdUtil.populateAdUserData(user);
                ntd.UserAdData = user;
                allTermSelections.Add(ntd);
            }
            // The per-user list replaces the single UI-derived entry. From here on, termData1
            // describes every user, and the confirmation dialog and the worker both use it.
            termData1.newTermDatas = allTermSelections;
            // Builds the summary text for the confirmation dialog. Each user gets a "Terminating
            // user:" header, tab-aligned name, email, manager, department, title and UPN lines,
            // and a blank separator line.
            StringBuilder bld = new StringBuilder();
            foreach (AdUser user in listboxUsers.Items)
            {
                bld.AppendLine("Terminating user:");
                bld.AppendLine("\tFirst Name:\t\t" + user.FirstName);
                bld.AppendLine("\tLast Name:\t\t" + user.LastName);
                bld.AppendLine("\tEmail:\t\t\t" + user.EMail);
                bld.AppendLine("\tManager:\t\t" + user.ManagerName);
                bld.AppendLine("\tDepartment:\t\t" + user.Department);
                bld.AppendLine("\tTitle:\t\t\t" + user.Title);
                bld.AppendLine("\tUPN:\t\t\t" + user.PrincipalName);
                bld.AppendLine("");

            }
            // The dialog gets the summary text, the per-user entries and the version-specific
            // Exchange and Salesforce data taken from termData1. Setting Owner together with
            // CenterOwner centers it over this window.
            ConfirmUser confirmAdfromGrid = new ConfirmUser() 
            { 
                ADData = bld.ToString(), 
                AllTermSelections = allTermSelections, 
                termDataExchange2007 = termData1.termDataExchange2007, 
                termDataExchange2010 = termData1.termDataExchange2010,
                saleForceTermData = termData1.saleForceTermData,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // ShowDialog blocks until the dialog closes. The dialog's isConfirmed flag then
            // decides between starting the run and cancelling it.
            confirmAdfromGrid.ShowDialog();
            if (confirmAdfromGrid.isConfirmed)
            {
                textBlockStatus.Text = "Running . . . ";
                // Run-as settings come from the persisted configuration. The stored password is
                // decrypted with Crypto.decrypt only at the point where the impersonation context
                // is created.
                RunAsConfiguration runAsConfiguration = PersistSetting.getInstance().RunAsConfig;
                WrapperImpersonationContext impersonationContext = null;
                // Impersonation is entered only when a run-as configuration exists and its
                // EnableRunAs flag is set. Otherwise the remaining steps run under the current
                // Windows identity.
                if (runAsConfiguration != null && runAsConfiguration.EnableRunAs)
                {
                    LoggerSimple.LogInfo("Terminate user by run-as user: "+runAsConfiguration.UserName);
                    impersonationContext = new WrapperImpersonationContext(runAsConfiguration.DomainName, runAsConfiguration.UserName, Crypto.decrypt(runAsConfiguration.Password));
                    impersonationContext.Enter();
                }
                LoggerSimple.LogInfo("Terminating user confirmed.");
                // The progress bar is set to 100 and the user list is cleared before the worker
                // starts. termData1 already holds the AdUser references in its entries, so
                // clearing the list box does not remove the users from the job.
                progressBar1.Value = 100;
                listboxUsers.Items.Clear();
                // RunWorkerAsync returns at once. The termination work is carried out by the
                // background worker, which receives termData1 as its argument.
                backgroundWorker.RunWorkerAsync(termData1);
                if (impersonationContext != null)
                {
                    impersonationContext.Leave();
                }
            }
            else {
                // On cancel the button is enabled again and the status line reports the
                // cancellation. The user list and the collected data are left as they were, so the
                // user can adjust the settings and click again.
                buttonTermUser.IsEnabled = true;
                textBlockStatus.Text = " Job canceled by user";
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Menu command for saving the configuration; all of the work is done in
        /// saveCurrentTemplate.
        /// </summary>
        private void MenuItem_ClickSaveConfiguration(object sender, RoutedEventArgs e)
        {
            saveCurrentTemplate();
        }

        private void saveCurrentTemplate()
        {
            // Nothing is written to the template when a required text box is empty.
            // checkRequiredValues shows the message to the user itself.
            if (!checkRequiredValues())
                return;
            // The selected combo box item is cast to Template. Every addTemplateItem call below
            // writes into this object, and SaveSetting at the end persists the result.
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;

            // Each custom attribute mapping is stored under its key with the "CustomAttribute_"
            // prefix added. For example, a map key "title" is saved as "CustomAttribute_title"
            // with its mapped value.
            foreach (KeyValuePair<string, string> entry in CustomAttributeMap)
            {
                template.addTemplateItem("CustomAttribute_" + entry.Key, "Active Directory", entry.Value);
            }

                template.addTemplateItem("EnvConfigADTermOU", "Active Directory", textBoxEnvironmentConfigADOU.Text);
                template.addTemplateItem("EnvironmentConfig_AD_Domain", "Active Directory", textBoxEnvironmentConfigADDomain.Text);
                // The AD reset password is stored only in encrypted form produced by
                // Crypto.encrypt. The Office 365 reset password and the Salesforce admin password
                // are handled the same way further down.
                string encryptedString = Crypto.encrypt(textBoxEnvironmentConfigADPassword.Password.ToString());
                template.addTemplateItem("EnvConfigADResetPassword", "Active Directory", encryptedString);
                // Checkbox states are nullable, and ?? false turns an indeterminate state into
                // false. Each saved task flag is therefore a plain true or false.
                template.addTemplateItem("TasksADDisableADAccount", "Active Directory", checkBoxDisableADaccount.IsChecked ?? false);
                template.addTemplateItem("TasksADResetADPassword", "Active Directory", checkBoxResetActiveDirectoryPassword.IsChecked ?? false);
                template.addTemplateItem("TasksADMoveToTermedOU", "Active Directory", checkBoxMoveUserstoTermedUsersOU.IsChecked ?? false);
                template.addTemplateItem("TasksADRemoveGroups", "Active Directory", checkBoxRemoveADGroupMembership.IsChecked ?? false);
                template.addTemplateItem("TasksADClearManager", "Active Directory", checkBoxClearADManagerField.IsChecked ?? false);
                // actionList is passed as it is, while most neighbouring values are text or
                // booleans read from a single control.
                template.addTemplateItem("TasksADAttributeMOdifications", "Active Directory", actionList); 
                template.addTemplateItem("TasksADDescription", "Active Directory", textBoxDescription.Text);
                template.addTemplateItem("TasksADNotes", "Active Directory", textBoxNotes.Text);
                // Both operation combo boxes need a selection at this point, because ToString is
                // called directly on SelectedItem.
                template.addTemplateItem("TasksADNotesOperation", "Active Directory", comboBoxTemplate1NotesOperation.SelectedItem.ToString());
                template.addTemplateItem("TasksADDescriptionOperation", "Active Directory", comboBoxTemplate1DescriptionOperation.SelectedItem.ToString());
                template.addTemplateItem("TasksADRemoveAccount", "Active Directory", checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.EnvConfigExchangeServerVersion, "Active Directory", (string)comboBoxEnvironmentConfigExchangeVersion.SelectedItem);
                template.addTemplateItem("Exchange2010_Server", "Active Directory", textBoxEnvironmentConfigExchangeServer.Text);

                // When groups are present, the item count and a comma-joined list are saved. Blank
                // entries are left out of the list but still counted. For example, items "A", "B"
                // and "" give a count of "3" and the value "A,B,", since each kept name is
                // followed by a comma.
                if (listBoxADgroups.Items.Count != 0)// in case one remove all items
                {
                    String count = listBoxADgroups.Items.Count.ToString();
                    template.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", count);
                    String itemsToSave = "";
                    String itemText = "";

                    for (int i = 0; i <= listBoxADgroups.Items.Count - 1; i++)
                    {
                        itemText = listBoxADgroups.Items[i].ToString();
                        if (!String.IsNullOrWhiteSpace(itemText))
                        {
                            itemsToSave = itemsToSave + itemText + ",";
                        }
                    }
                    template.addTemplateItem("UserConfig_ADGroup", "Active Directory", itemsToSave);
                }
                else
                {
                    // An empty list box saves an empty string for the groups. The count item is
                    // not written in this branch.
                    template.addTemplateItem("UserConfig_ADGroup", "Active Directory", "");

                }

                template.addTemplateItem(IdentConstants.TasksExchange2010MeetingCancelationMessage, "Active Directory", textBoxMeetingCancelationMessage.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010MoveMailboxTo, "Active Directory", textBoxMoveMailboxTo.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010DisableOutlookWebApp, "Active Directory" , checkBoxDisableOutlookWebApp.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TasksExchange2010DisableExchangeActiveSync, "Active Directory" , checkBoxDisableExchangeActiveSync.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TasksExchange2010DisableMAPI, "Active Directory" , checkBoxDisableMAPI.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TasksExchange2010DisablePOP3, "Active Directory" , checkBoxDisablePOP3.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TasksExchange2010DisableIMAP4, "Active Directory" , checkBoxDisableIMAP4.IsChecked ?? false);
                // The fifteen Exchange custom attribute boxes are saved under the base key with
                // the number 1 to 15 appended, one item per box.
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 1, "Active Directory", textBoxTemplate1ExchangeCustomAttribute1.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 2, "Active Directory", textBoxTemplate1ExchangeCustomAttribute2.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 3, "Active Directory", textBoxTemplate1ExchangeCustomAttribute3.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 4, "Active Directory", textBoxTemplate1ExchangeCustomAttribute4.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 5, "Active Directory", textBoxTemplate1ExchangeCustomAttribute5.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 6, "Active Directory" , 
                    textBoxTemplate1ExchangeCustomAttribute6.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 7, "Active Directory" , textBoxTemplate1ExchangeCustomAttribute7.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 8, "Active Directory" , textBoxTemplate1ExchangeCustomAttribute8.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 9, "Active Directory" , textBoxTemplate1ExchangeCustomAttribute9.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 10, "Active Directory",textBoxTemplate1ExchangeCustomAttribute10.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 11, "Active Directory" , textBoxTemplate1ExchangeCustomAttribute11.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 12, "Active Directory",
                    textBoxTemplate1ExchangeCustomAttribute12.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 13, "Active Directory" , textBoxTemplate1ExchangeCustomAttribute13.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 14, "Active Directory" , textBoxTemplate1ExchangeCustomAttribute14.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 15, "Active Directory" , textBoxTemplate1ExchangeCustomAttribute15.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeUMPIN, "Active Directory", TextBoxExchangeUMPIN.Text);
                template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeUMPINExpired, "Active Directory", CheckBoxExchangeUMPINExpired.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskstextBoxCopyProfilePathto, "Active Directory", textBoxCopyProfilePathto.Text);
                template.addTemplateItem(IdentConstants.TaskscheckBoxCopyProfilePathto, "Active Directory" , checkBoxCopyProfilePathto.IsChecked ?? false);
           
                // save zterm scripts
                if (comboBoxTemplate1CustomScriptRunAt.SelectedItem != null)
                    template.addTemplateItem("EnvironmentConfig_CustomScripts_Sequence", "Active Directory", (string)comboBoxTemplate1CustomScriptRunAt.SelectedItem);

                // Each resource mailbox is saved under ResourceMailboxes plus its zero-based
                // index, and the total count follows as a separate item. Two mailboxes give keys
                // ending in 0 and 1 and a count of "2". Here encryptedString only serves as a
                // temporary holding the item's text as it is.
                for (int i = 0; i <= comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count - 1; i++)
                {
                    encryptedString = comboBoxEnvironmentConfigExchangeResourceMailboxes.Items[i].ToString();
                    template.addTemplateItem(IdentConstants.ResourceMailboxes + i.ToString(), "Active Directory", encryptedString);
                }
                template.addTemplateItem(IdentConstants.ResourceMailboxesCount, "Active Directory", comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count.ToString());
                
                template.addTemplateItem("TasksExchangeChangeDLOwner", "Active Directory", textBoxDistributionListOwnership.Text);
                template.addTemplateItem("TasksExchange2010SetOOO", "Active Directory", textBoxExchangeSetOutofOfficeTo.Text);
                template.addTemplateItem("TasksExchange2010ClearOOO", "Active Directory", checkBoxExchangeClearOutofOfficeMessage.IsChecked ?? false);
                template.addTemplateItem("TasksExchange2010RemoveCalItems", "Active Directory", checkBoxRemoveCalendarItems.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TasksExchange2010CancelMeetings, "Active Directory", checkBoxCancelMeetings.IsChecked ?? false);
                template.addTemplateItem("TasksExchange2010RemoveCalItems", "Active Directory", checkBoxRemoveCalendarItems.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeForwardEmailtoADmanager", "Active Directory", radioForwardEmailToManager.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeGrantFullAccessto", "Active Directory", textBoxuserconfiggrantfullaccesspermissionto.Text);
                template.addTemplateItem("TasksExchangeGrantFullAccesstoADManager", "Active Directory", checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeDisableMailbox", "Active Directory", checkBoxExchangeDisableMailbox.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeAutoMapping", "Active Directory", checkBoxTemplate1ExchangeAutoMapping.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TasksExchangeRemoveMobiblePhonePartership, "Active Directory", checkBoxExchangeRemoveMobiblePhonePartership.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TasksExchangePerformaRemoteWipe, "Active Directory" , checkBoxExchangePerformaRemoteWipe.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeExportToPST", "Active Directory", checkBoxExchangeExportMailboxToPST.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeExportArchiveToPST", "Active Directory", checkBoxExchangeExportArchiveMailboxToPST.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeClearAllUsersFromSendOnBehalfPermissions", "Active Directory", checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeHideFromGAL", "Active Directory", checkBoxExchangeHideFromGlobalAddressList.IsChecked ?? false);
                template.addTemplateItem("TasksExchangeUnHideFromGAL", "Active Directory", checkBoxExchangeUnHideFromGlobalAddressList.IsChecked ?? false);
                template.addTemplateItem("EnvConfigFileHomeFolerDestPath", "Active Directory", textBoxMoveHomeFolderTo.Text);
                template.addTemplateItem("EnvConfigCustomFolerDestPath", "Active Directory", textBoxCopyCustomFolderTo.Text);
                template.addTemplateItem("EnvConfigCustomFolerSrcPath", "Active Directory", textBoxCopyCustomFolderFrom.Text);
                template.addTemplateItem("EnvConfigLyncLyncServer", "Active Directory", textBoxEnvironmentConfigLyncServer.Text);
                template.addTemplateItem("TasksLyncDisableLync", "Active Directory", checkBoxLyncDisableLyncAccount.IsChecked ?? false);
                template.addTemplateItem("EnvConfigFilePSTDestPath", "Active Directory", textBoxEnvironmentConfigExchangePSTExportPath.Text);
                template.addTemplateItem("EnvConfigFileExporttoxml", "Active Directory", checkBoxFileExportUserSettingsToXML.IsChecked ?? false);
                template.addTemplateItem("TasksFileMoveHomeFolder", "Active Directory", checkBoxFileMoveHomeFolder.IsChecked ?? false);
                template.addTemplateItem("TasksFileRemoveHomeFolder", "Active Directory", checkBoxFileRemoveHomeFolder.IsChecked ?? false);
                template.addTemplateItem("TasksFileRemoveProfilePath", "Active Directory", checkBoxFileRemoveProfilePath.IsChecked ?? false);
                template.addTemplateItem("TasksFileTakeOwnershipProfileFolder", "Active Directory", checkBoxFileTakeOwnershipProfileFolder.IsChecked ?? false);
                template.addTemplateItem("TasksFileTakeOwnershipHomeFolder", "Active Directory", checkBoxFileTakeOwnershipHomeFolder.IsChecked ?? false);
                template.addTemplateItem("TasksFileTakeOwnershipCustomFolder", "Active Directory", checkBoxFileTakeOwnershipCustomFolder.IsChecked ?? false);
                template.addTemplateItem("TasksFileRunCustomScript", "Active Directory", checkBoxFileRunCustomScripts.IsChecked ?? false);
                template.addTemplateItem("TasksFileCustomScriptPath", "Active Directory", textBoxTasksFileScriptPath.Text);
                template.addTemplateItem("TasksFileScriptArgument", "Active Directory", textBoxFileScriptArgument.Text);
                // SelectedValue is passed as it is, with no null check. The custom-script sequence
                // above, by contrast, is written only when an item is selected.
                template.addTemplateItem(IdentConstants.TasksCustomScriptRunAt, "Active Directory", comboBoxTemplate1CustomScriptRunAt.SelectedValue);
                template.addTemplateItem(IdentConstants.TasksScriptArgumentSAMACcount, "Active Directory", radioButtonFileSamAccountName.IsChecked ?? false);

                template.addTemplateItem(IdentConstants.EnvConfigOffice365UPNsuffix, "Active Directory", this.textBoxEnvConfigOffice365UPNsuffix.Text);
                template.addTemplateItem(IdentConstants.EnvConfigOffice365UPNMacro, "Active Directory", this.textBoxEnvConfigOffice365UPNMacro.Text);
                // Casting a null SelectedValue to string yields null, so having no
                // provisioning-mode selection stores a null value.
                template.addTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode", "Active Directory", (string)comboBoxTemplate1Office365Mode.SelectedValue);
                template.addTemplateItem("Office365_hybrid_server", "Active Directory", textBoxTemplate1Office365HybridExchangeServer.Text);
                // The Azure environment is the only item here filed under the "Office365" category
                // rather than "Active Directory". It is written only when an item is selected.
                if (comboBoxTemplate1Office365AzureEnvironment.SelectedItem != null)
                    template.addTemplateItem("EnvironmentConfig_Office365_Azure_Env", "Office365", (string)comboBoxTemplate1Office365AzureEnvironment.SelectedItem);
                encryptedString = Crypto.encrypt(this.textBoxTaskConfigOffice365ResetPassword.Password.ToString());
                template.addTemplateItem(IdentConstants.TaskConfigOffice365ResetPassword, "Active Directory", encryptedString);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveLicense, "Active Directory", this.checkBoxTaskConfigOffice365RemoveLicense.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveUser, "Active Directory", this.checkBoxTaskConfigOffice365RemoveUser.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL, "Active Directory", this.checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365ConvertToSharedMailbox, "Active Directory", this.checkBoxTaskConfigOffice365CovertToSharedMailbox.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365ForwardEmailToManagerRadio, "Active Directory", this.radioOfficeForwardEmailToManager.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365ForwardEmailToRadio, "Active Directory", this.radioOfficeForwardEmailTo.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365ChangeDLOwnerto, "Active Directory", this.textBoxTaskConfigOffice365ChangeDLOwnerto.Text);
                // The Office 365 custom attribute boxes are located by name inside
                // office365CustomAttributesContainer, from ...Attribute1 to ...Attribute15. Each
                // one must be found there, because its Text is read without a null check.
                for (int i = 1; i <= 15; i++)
                {
                    TextBox txtBox = Utility.FindChild<TextBox>(this.office365CustomAttributesContainer, "textBoxTemplate1Office365CustomAttribute" + i);
                    template.addTemplateItem(IdentConstants.TaskConfigOffice365SetCustomAttribute + i, "Active Directory", txtBox.Text);
                }
                template.addTemplateItem(IdentConstants.TaskConfigOffice365SetOOOto, "Active Directory", this.textBoxTaskConfigOffice365SetOOOto.Text);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365ForwardEmailTo, "Active Directory", this.textBoxTaskConfigOffice365ForwardEmailTo.Text);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365ClearOOO, "Active Directory", this.checkBoxTaskConfigOffice365ClearOOO.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveCalendarItems, "Active Directory", this.checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.TaskRemoveUserFromAllDLs, "Active Directory", this.checkBoxTaskConfigOffice365RemoveFromAllDLs.IsChecked ?? false);
                template.addTemplateItem(IdentConstants.EnvConfigSalesForceAdminUser, "Active Directory", this.textBoxSalesForce_AdminUserName.Text);
                encryptedString = Crypto.encrypt(this.PasswordBoxSalesForce_AdminPassword.Password.ToString());
                template.addTemplateItem(IdentConstants.EnvConfigSalesForceAdminPassword, "Active Directory", encryptedString);
                template.addTemplateItem(IdentConstants.EnvConfigSalesForceSecurityToken, "Active Directory", this.textBoxSalesForce_AdminSecurityToken.Text);
                template.addTemplateItem(IdentConstants.TaskConfigSalesForceUsername, "Active Directory", this.textBoxSalesForce_Username.Text);
                template.addTemplateItem(IdentConstants.TaskConfigSalesForceDisableUser, "Active Directory", this.checkBoxSalesForceDisableUser.IsChecked ?? false);
                // All items are persisted in one call after every addTemplateItem has run. The
                // message box that follows names the template that received them.
                PersistSetting.getInstance().SaveSetting();
            MessageBox.Show("Configuration saved to " + template.Name + ".", "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Check if template's required items are filled. This implementation check TextBox only.
        /// </summary>
        /// <returns></returns>
        private Boolean checkRequiredValues()
        {
            // Goes through every name in RequitedItems and looks up its UI configuration.
            // findItemByName must return an item for each name, because the result is used without
            // a null check.
            UIConfigManger uiManager = UIConfigManger.getInstance();
            foreach (string itemName in PersistSetting.getInstance().RequitedItems)
            {
                UIItemConfig item = uiManager.findItemByName(itemName);
                if (item.ValueFieldName != null)
                {
                    // Only TextBox controls take part in the check; a control that is not found,
                    // or any other control type, passes. The first empty text box ends the loop
                    // with a message naming its label and returns false.
                    FrameworkElement uiItem = Utility.FindItemByName(this,item.ValueFieldName);
                    if (uiItem != null && uiItem is TextBox && String.IsNullOrEmpty(((TextBox)uiItem).Text))
                    {
                        MessageBox.Show(item.TargetLabel + " is required. If it is not, please go to Options | UI Customizations to clear 'Required' flag'");
                        return false;
                    }
                }
            }
            // Also reached when RequitedItems is empty, and in that case the template saves
            // without any check.
            return true;
        }

        private void radioButtonFileCustom_Checked(object sender, RoutedEventArgs e)
        {
            // Choosing the custom-argument option clears any argument text left in the box, so the
            // user starts from an empty field.
            textBoxFileScriptArgument.Text = "";
        }

        #region UI Codebehind Routines
        /// <summary>
        /// Clearing UI elements of the UI
        /// </summary>
        public void Clear_UI_Fields()
        {
                    // environment configuration
            textBoxEnvironmentConfigADOU.Clear();
            // Resets the AD, Exchange, Lync and file-operation controls to empty or unchecked.
            // Office 365 and Salesforce controls are not touched. Of the Exchange custom attribute
            // boxes, only number 5 is cleared.
            textBoxEnvironmentConfigADDomain.Clear();
            textBoxEnvironmentConfigADPassword.Password = "";

            // user account tasks

            checkBoxDisableADaccount.IsChecked = false;
            checkBoxResetActiveDirectoryPassword.IsChecked = false;
            checkBoxMoveUserstoTermedUsersOU.IsChecked = false;
            checkBoxRemoveADGroupMembership.IsChecked = false;
            checkBoxClearADManagerField.IsChecked = false;

            textBoxDescription.Text = "";
            textBoxNotes.Text = "";
            checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked = false;
            
            // Exchange 2010
            comboBoxEnvironmentConfigExchangeVersion.SelectedIndex = -1;
            // The Exchange version combo box is left with no selection (index -1) alongside these
            // server fields.
            textBoxEnvironmentConfigResourceMailboxesAdd.Text = "";
            textBoxEnvironmentConfigExchangeServer.Text = "";
            // Removing the resource mailboxes means a save made right after this stores a mailbox
            // count of "0".
            comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Clear();

            textBoxDistributionListOwnership.Text = "";
            textBoxTemplate1ExchangeCustomAttribute5.Text = "";
            textBoxExchangeSetOutofOfficeTo.Text = "";
            radioExchangeForwardEmailTo.IsChecked = false;
            textBoxExchangeForwardEmailto.Text = "";
            textBoxuserconfiggrantfullaccesspermissionto.Text = "";
            checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked = false;
            checkBoxExchangeHideFromGlobalAddressList.IsChecked = false;
            checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = false;
            checkBoxExchangeRemoveMobiblePhonePartership.IsChecked = false;
            checkBoxExchangePerformaRemoteWipe.IsChecked = false;
            checkBoxExchangeClearOutofOfficeMessage.IsChecked = false;
            checkBoxRemoveCalendarItems.IsChecked = false;
            checkBoxCancelMeetings.IsChecked = false;
            checkBoxExchangeDisableMailbox.IsChecked = false;
            checkBoxTemplate1ExchangeAutoMapping.IsChecked = false;
            radioForwardEmailToManager.IsChecked = false ;
            checkBoxExchangeExportMailboxToPST.IsChecked = false ;
            checkBoxExchangeExportArchiveMailboxToPST.IsChecked = false ;
            checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked = false ;
                       
            // Lync 2010
            textBoxEnvironmentConfigLyncServer.Text = "";
            checkBoxLyncDisableLyncAccount.IsChecked = false;

            // File Operations
            textBoxMoveHomeFolderTo.Text = "";
            textBoxCopyCustomFolderTo.Text = "";
            textBoxCopyCustomFolderFrom.Text = "";
            checkBoxFileExportUserSettingsToXML.IsChecked = false;
            textBoxEnvironmentConfigExchangePSTExportPath.Text = "";
            checkBoxFileMoveHomeFolder.IsChecked = false;
            checkBoxFileRemoveHomeFolder.IsChecked = false;
            checkBoxFileRunCustomScripts.IsChecked = false;
            textBoxTasksFileScriptPath.Text = "";
            radioButtonFileSamAccountName.IsChecked = false; 
            textBoxFileScriptArgument.Text = "";
        }

        /// <summary>
        /// populate groups using template in xml file
        /// </summary>
        /// <param name="template"></param>
        private void populateGroups(Template template)
        {
            // clear listBox
            listBoxADgroups.Items.Clear();
            //populate listbox with content
            string returnedstring = "";
            // A missing template item is treated as an empty string. Split always returns at least
            // one element, so an empty value adds a single blank entry. The trailing comma written
            // by saveCurrentTemplate also adds a blank last entry, so "A,B," yields A, B and a
            // blank.
            TemplateItem item = template.getTemplateItem("UserConfig_ADGroup");
            returnedstring = (item == null) ? "" : item.Value.ToString();
            string[] splitItems = returnedstring.Split(',');

            // Every split piece is added, blanks included. The next save leaves the blanks out of
            // the joined text through its whitespace check but still counts them.
            foreach (string value in splitItems)
                listBoxADgroups.Items.Add(value);
        }
        #endregion 
    }
}
