using Microsoft.Exchange.WebServices.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using System.Collections;
using System.Linq;
using System.DirectoryServices;
using System.Windows.Media.Animation;
using System.Management.Automation;

using ZTermAccountManager;

namespace ZTerm
{
    /// <summary>
    /// The interface for the Z-Term application. Requires the ZTermAccountManager DLL to run the job.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Collects variables from dialog task checklist and tasks, organizes the ZTermAccountManager and starts the termination job
        /// </summary>
        private void buttonTermUser_Click(object sender, RoutedEventArgs e)
        {
            // The whole job is gated on the account name having at least two characters. Shorter
            // input does nothing: no status change, no lookup and no dialog.
            if (textBoxSamAccountName.Text.Length > 1) {
                // The button is disabled before the confirmation dialog. Only the No branch below
                // re-enables it, so on Yes it stays disabled on this path.
                this.buttonTermUser.IsEnabled = false;
                this.textBlockStatus.Text = "Running . . . ";
                this.progressBar1.Value = 0;
                // Every setting on the form is copied into this one object, and it is later passed
                // as the worker argument. Any property not set below keeps whatever default
                // NewTerm gives it.
                ZTermAccountManager.NewTerm dothis = new ZTermAccountManager.NewTerm();

                if (textBoxSamAccountName.Text.Length > 1)
                {
                    dothis.UserConfigSamAccountName = textBoxSamAccountName.Text;
                }
                // IsChecked is a nullable bool. If a box is in the indeterminate (null) state,
                // neither branch runs and the property keeps its default. The same holds for every
                // true/false pair below.
                if (checkBoxADAccount.IsChecked == true)
                {
                    dothis.UserConfigADAccount = true;
                }
                if (checkBoxADAccount.IsChecked == false)
                {
                    dothis.UserConfigADAccount = false;
                }
                if (checkBoxExchangeMailbox.IsChecked == true)
                {
                    dothis.UserConfigExchangeMailbox = true;
                }
                if (checkBoxExchangeMailbox.IsChecked == false)
                {
                    dothis.UserConfigExchangeMailbox = false;
                }
                if (checkBoxLyncAccount.IsChecked == true)
                {
                    dothis.UserConfigLyncAccount = true;
                }
                if (checkBoxLyncAccount.IsChecked == false)
                {
                    dothis.UserConfigLyncAccount = false;
                }
                if (checkBoxFileOperations.IsChecked == true)
                {
                    dothis.UserConfigFileOperations = true;
                }
                if (checkBoxFileOperations.IsChecked == false)
                {
                    dothis.UserConfigFileOperations = false;
                }
                if (checkBoxOffice365.IsChecked == true)
                {
                    dothis.UserConfigOffice365 = true;
                }
                if (checkBoxOffice365.IsChecked == false)
                {
                    dothis.UserConfigOffice365 = false;
                }
                if (checkBoxSalesForce.IsChecked == true)
                {
                    dothis.UserConfigSalesForce = true;
                }
                if (checkBoxSalesForce.IsChecked == false)
                {
                    dothis.UserConfigSalesForce = false;
                }
                // Text and password fields are copied only when they hold two or more characters.
                // Empty or one-character input leaves the property at its default. The same rule
                // applies to every Length > 1 check below.
                if (textBoxEnvironmentConfigADOU.Text.Length > 1)
                {
                    dothis.EnvConfigADTermOU = textBoxEnvironmentConfigADOU.Text;
                }
                if (textBoxEnvironmentConfigADPassword.Password.Length > 1)
                {
                    dothis.EnvConfigADResetPassword = textBoxEnvironmentConfigADPassword.Password;
                }
                if (checkBoxDisableADaccount.IsChecked == true)
                {
                    dothis.TasksADDisableADAccount = true;
                }
                if (checkBoxDisableADaccount.IsChecked == false)
                {
                    dothis.TasksADDisableADAccount = false;
                }
                
                if (checkBoxResetActiveDirectoryPassword.IsChecked == true)
                {
                    dothis.TasksADResetADPassword = true;
                }
                if (checkBoxResetActiveDirectoryPassword.IsChecked == false)
                {
                    dothis.TasksADResetADPassword = false;
                }
                
                if (checkBoxMoveUserstoTermedUsersOU.IsChecked == true)
                {
                    dothis.TasksADMoveToTermedOU = true;
                }
                if (checkBoxMoveUserstoTermedUsersOU.IsChecked == false)
                {
                    dothis.TasksADMoveToTermedOU = false;
                }
                
                if (checkBoxRemoveADGroupMembership.IsChecked == true)
                {
                    dothis.TasksADRemoveGroups = true;
                }
                if (checkBoxRemoveADGroupMembership.IsChecked == false)
                {
                    dothis.TasksADRemoveGroups = false;
                }
                
                if (checkBoxClearADManagerField.IsChecked == true)
                {
                    dothis.TasksADClearManager = true;
                }
                if (checkBoxClearADManagerField.IsChecked == false)
                {
                    dothis.TasksADClearManager = false;
                }
                if (textBoxDescription.Text.Length > 1)
                {
                    dothis.TasksADDescription = textBoxDescription.Text;
                }
                if (textBoxNotes.Text.Length > 1)
                {
                    dothis.TasksADNotes = textBoxNotes.Text;
                }
                if (checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked == true)
                {
                    dothis.TasksADRemoveAccount = true;
                }
                if (checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked == false)
                {
                    dothis.TasksADRemoveAccount = false;
                }
                
                // The group list is always assigned, even when empty, so the job never sees an
                // unset group list from this path. Blank or whitespace-only entries are dropped,
                // so "  " is not sent as a group name.
                ArrayList ADgroups = new ArrayList();
                if (listBoxADgroups.Items!= null)
                {
                    foreach (object AD_List_Text in listBoxADgroups.Items)
                    {
                        string AD_List = AD_List_Text.ToString();
                        if (string.IsNullOrWhiteSpace(AD_List)) { }
                        else
                            ADgroups.Add(AD_List);
                    }
                }
                dothis.TaskADGroups = ADgroups;
                
                if (textBoxMeetingCancelationMessage.Text.Length > 1)
                {
                    dothis.TasksExchange2010MeetingCancelationMessage = textBoxMeetingCancelationMessage.Text;
                }
                if (textBoxMoveMailboxTo.Text.Length > 1)
                {
                    dothis.TasksExchange2010MoveMailboxTo = textBoxMoveMailboxTo.Text;
                }
                if (checkBoxDisableOutlookWebApp.IsChecked == true)
                {
                    dothis.TasksExchange2010DisableOutlookWebApp = true;
                }
                if (checkBoxDisableOutlookWebApp.IsChecked == false)
                {
                    dothis.TasksExchange2010DisableOutlookWebApp = false;
                }
                
                if (checkBoxDisableExchangeActiveSync.IsChecked == true)
                {
                    dothis.TasksExchange2010DisableExchangeActiveSync = true;
                }
                if (checkBoxDisableExchangeActiveSync.IsChecked == false)
                {
                    dothis.TasksExchange2010DisableExchangeActiveSync = false;
                }
                
                if (checkBoxDisableMAPI.IsChecked == true)
                {
                    dothis.TasksExchange2010DisableMAPI = true;
                }
                if (checkBoxDisableMAPI.IsChecked == false)
                {
                    dothis.TasksExchange2010DisableMAPI = false;
                }
                
                if (checkBoxDisablePOP3.IsChecked == true)
                {
                    dothis.TasksExchange2010DisablePOP3 = true;
                }
                if (checkBoxDisablePOP3.IsChecked == false)
                {
                    dothis.TasksExchange2010DisablePOP3 = false;
                }
                
                if (checkBoxDisableIMAP4.IsChecked == true)
                {
                    dothis.TasksExchange2010DisableIMAP4 = true;
                }
                if (checkBoxDisableIMAP4.IsChecked == false)
                {
                    dothis.TasksExchange2010DisableIMAP4 = false;
                }
                
                if (textBoxTemplate1ExchangeCustomAttribute1.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute1 = textBoxTemplate1ExchangeCustomAttribute1.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute2.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute2 = textBoxTemplate1ExchangeCustomAttribute2.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute3.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute3 = textBoxTemplate1ExchangeCustomAttribute3.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute4.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute4 = textBoxTemplate1ExchangeCustomAttribute4.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute5.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute5 = textBoxTemplate1ExchangeCustomAttribute5.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute6.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute6 = textBoxTemplate1ExchangeCustomAttribute6.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute7.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute7 = textBoxTemplate1ExchangeCustomAttribute7.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute8.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute8 = textBoxTemplate1ExchangeCustomAttribute8.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute9.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute9 = textBoxTemplate1ExchangeCustomAttribute9.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute10.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute10 = textBoxTemplate1ExchangeCustomAttribute10.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute11.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute11 = textBoxTemplate1ExchangeCustomAttribute11.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute12.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute12 = textBoxTemplate1ExchangeCustomAttribute12.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute13.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute13 = textBoxTemplate1ExchangeCustomAttribute13.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute14.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute14 = textBoxTemplate1ExchangeCustomAttribute14.Text;
                }
                if (textBoxTemplate1ExchangeCustomAttribute15.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeCustomAttribute15 = textBoxTemplate1ExchangeCustomAttribute15.Text;
                }
                if (TextBoxExchangeUMPIN.Text.Length > 1)
                {
                    dothis.TasksExchange2010ExchangeUMPIN = TextBoxExchangeUMPIN.Text;
                }
                if (CheckBoxExchangeUMPINExpired.IsChecked == true)
                {
                    dothis.TasksExchange2010ExchangeUMPINExpired = true;
                }
                if (CheckBoxExchangeUMPINExpired.IsChecked == false)
                {
                    dothis.TasksExchange2010ExchangeUMPINExpired = false;
                }

                if (checkBoxCopyProfilePathto.IsChecked == true)
                {
                    dothis.TaskscheckBoxCopyProfilePathto = true;
                }
                if (checkBoxCopyProfilePathto.IsChecked == false)
                {
                    dothis.TaskscheckBoxCopyProfilePathto = false;
                }
                if (textBoxCopyProfilePathto.Text.Length > 1)
                {
                    dothis.TaskstextBoxCopyProfilePathto = textBoxCopyProfilePathto.Text;
                }
                // The property is set only when an item is selected. Otherwise it keeps its
                // default. The stored value is the ToString() of the selected item, not
                // necessarily its displayed text.
                if (comboBoxTemplate1CustomScriptRunAt != null && comboBoxTemplate1CustomScriptRunAt.SelectedItem != null)
                {
                    dothis.TasksCustomScriptRunAt = comboBoxTemplate1CustomScriptRunAt.SelectedItem.ToString();
                }
                
                if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem != null)
                {
                    dothis.EnvConfigExchangeVersion = comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString();
                }
                if (textBoxEnvironmentConfigExchangeServer.Text.Length > 1)
                {
                    dothis.EnvConfigExchange2010Server = textBoxEnvironmentConfigExchangeServer.Text;
                }
                // The resource mailbox list is assigned only when the combo box has items, so with
                // no items the property keeps its default. Unlike the group list, entries are not
                // filtered for blanks.
                if (comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count > 0)
                {
                    ArrayList EnvConfigResourceMailboxList = new ArrayList();
                    foreach (object Exchange_Resource_Mailbox_text in comboBoxEnvironmentConfigExchangeResourceMailboxes.Items)
                    {
                        string Exchange_Resource_Mailbox = Exchange_Resource_Mailbox_text.ToString();
                        EnvConfigResourceMailboxList.Add(Exchange_Resource_Mailbox);
                    }
                    dothis.EnvConfigResourceMailboxList = EnvConfigResourceMailboxList;
                }
                
                if (textBoxDistributionListOwnership.Text.Length > 1)
                {
                    dothis.TasksExchangeChangeDLOwner = textBoxDistributionListOwnership.Text;
                }
                if (textBoxExchangeSetOutofOfficeTo.Text.Length > 1)
                {
                    dothis.TasksExchange2010SetOOO = textBoxExchangeSetOutofOfficeTo.Text;
                }
                if (checkBoxExchangeClearOutofOfficeMessage.IsChecked == true)
                {
                    dothis.TasksExchange2010ClearOOO = true;
                }
                if (checkBoxExchangeClearOutofOfficeMessage.IsChecked == false)
                {
                    dothis.TasksExchange2010ClearOOO = false;
                }
                if (checkBoxRemoveCalendarItems.IsChecked == true)
                {
                    dothis.TasksExchange2010RemoveCalItems = true;
                }
                if (checkBoxRemoveCalendarItems.IsChecked == false)
                {
                    dothis.TasksExchange2010RemoveCalItems = false;
                }
                if (checkBoxCancelMeetings.IsChecked == true)
                {
                    dothis.TasksExchange2010CancelMeetings = true;
                }
                if (checkBoxCancelMeetings.IsChecked == false)
                {
                    dothis.TasksExchange2010CancelMeetings = false;
                }
                if (checkBoxExchangeForwardEmailTo.IsChecked == true)
                {
                    dothis.TasksExchangeForwardEmailcheckbox = true;
                }
                if (checkBoxExchangeForwardEmailTo.IsChecked == false)
                {
                    dothis.TasksExchangeForwardEmailcheckbox = false;
                }
                if (textBoxExchangeForwardEmailto.Text.Length > 1)
                {
                    dothis.TasksExchangeForwardEmailto = textBoxExchangeForwardEmailto.Text;
                }
                if (checkBoxForwardEmailToManager.IsChecked == true)
                {
                    dothis.TasksExchangeForwardEmailtoADmanager = true;
                }
                if (checkBoxForwardEmailToManager.IsChecked == false)
                {
                    dothis.TasksExchangeForwardEmailtoADmanager = false;
                }
                if (textBoxuserconfiggrantfullaccesspermissionto.Text.Length > 1)
                {
                    dothis.TasksExchangeGrantFullAccessto = textBoxuserconfiggrantfullaccesspermissionto.Text;
                }
                if (checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked == true)
                {
                    dothis.TasksExchangeGrantFullAccesstoADManager = true;
                }
                if (checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked == false)
                {
                    dothis.TasksExchangeGrantFullAccesstoADManager = false;
                }
                if (checkBoxExchangeDisableMailbox.IsChecked == true)
                {
                    dothis.TasksExchangeDisableMailbox = true;
                }
                if (checkBoxExchangeDisableMailbox.IsChecked == false)
                {
                    dothis.TasksExchangeDisableMailbox = false;
                }
                if (checkBoxExchangeExportMailboxToPST.IsChecked == true)
                {
                    dothis.TasksExchangeExportToPST = true;
                }
                if (checkBoxExchangeExportMailboxToPST.IsChecked == false)
                {
                    dothis.TasksExchangeExportToPST = false;
                }
                if (checkBoxExchangeHideFromGlobalAddressList.IsChecked == true)
                {
                    dothis.TasksExchangeHideFromGAL = true;
                }
                if (checkBoxExchangeHideFromGlobalAddressList.IsChecked == false)
                {
                    dothis.TasksExchangeHideFromGAL = false;
                }
                if (checkBoxExchangeRemoveMobiblePhonePartership.IsChecked == true)
                {
                    dothis.TasksExchangeRemoveMobiblePhonePartership = true;
                }
                if (checkBoxExchangeRemoveMobiblePhonePartership.IsChecked == false)
                {
                    dothis.TasksExchangeRemoveMobiblePhonePartership = false;
                }
                if (checkBoxExchangePerformaRemoteWipe.IsChecked == true)
                {
                    dothis.TasksExchangePerformaRemoteWipe = true;
                }
                if (checkBoxExchangePerformaRemoteWipe.IsChecked == false)
                {
                    dothis.TasksExchangePerformaRemoteWipe = false;
                }
                // lync
                if (textBoxEnvironmentConfigLyncServer.Text.Length > 1)
                {
                    dothis.EnvConfigLyncLyncServer = textBoxEnvironmentConfigLyncServer.Text;
                }
                if (checkBoxLyncDisableLyncAccount.IsChecked == true)
                {
                    dothis.TasksLyncDisableLync = true;
                }
                if (checkBoxLyncDisableLyncAccount.IsChecked == false)
                {
                    dothis.TasksLyncDisableLync = false;
                }
                // Files
                if (textBoxMoveHomeFolderTo.Text.Length > 1)
                {
                    dothis.EnvConfigFileHomeFolerDestPath = textBoxMoveHomeFolderTo.Text;
                }
                if (textBoxEnvironmentConfigExchangePSTExportPath.Text.Length > 1)
                {
                    dothis.EnvConfigFilePSTDestPath = textBoxEnvironmentConfigExchangePSTExportPath.Text;
                }
                if (checkBoxFileExportUserSettingsToXML.IsChecked == true)
                {
                    dothis.EnvConfigFileExporttoxml = true;
                }
                if (checkBoxFileExportUserSettingsToXML.IsChecked == false)
                {
                    dothis.EnvConfigFileExporttoxml = false;
                }
                if (checkBoxFileMoveHomeFolder.IsChecked == true)
                {
                    dothis.TasksFileMoveHomeFolder = true;
                }
                if (checkBoxFileMoveHomeFolder.IsChecked == false)
                {
                    dothis.TasksFileMoveHomeFolder = false;
                }
                if (checkBoxFileRunCustomScripts.IsChecked == true)
                {
                    dothis.TasksFileRunCustomScript = true;
                }
                if (checkBoxFileRunCustomScripts.IsChecked == false)
                {
                    dothis.TasksFileRunCustomScript = false;
                }
                if (textBoxTasksFileScriptPath.Text.Length > 1)
                {
                    dothis.TasksFileCustomScriptPath = textBoxTasksFileScriptPath.Text;
                }
                if (textBoxFileScriptArgument.Text.Length > 1)
                {
                    dothis.TasksFileScriptArgument = textBoxFileScriptArgument.Text;
                }
                // office 365
                if (textBoxEnvConfigOffice365UserID.Text.Length > 1)
                {
                    dothis.EnvConfigOffice365UserID = textBoxEnvConfigOffice365UserID.Text;
                }
                if (textBoxEnvConfigOffice365Password.Password.Length > 1)
                {
                    dothis.EnvConfigOffice365Password = textBoxEnvConfigOffice365Password.Password;
                }
                if (textBoxEnvConfigOffice365UPNsuffix.Text.Length > 1)
                {
                    dothis.EnvConfigOffice365UPNsuffix = textBoxEnvConfigOffice365UPNsuffix.Text;
                }
                if (textBoxEnvConfigOffice365AccountSkuId.Text.Length > 1)
                {
                    dothis.EnvConfigOffice365AccountSkuId = textBoxEnvConfigOffice365AccountSkuId.Text;
                }
                if (textBoxTaskConfigOffice365ResetPassword.Password.Length > 1)
                {
                    dothis.TaskConfigOffice365ResetPassword = textBoxTaskConfigOffice365ResetPassword.Password;
                }
                if (checkBoxTaskConfigOffice365RemoveLicense.IsChecked == true)
                {
                    dothis.TaskConfigOffice365RemoveLicense = true;
                }
                if (checkBoxTaskConfigOffice365RemoveLicense.IsChecked == false)
                {
                    dothis.TaskConfigOffice365RemoveLicense = false;
                }
                if (checkBoxTaskConfigOffice365RemoveUser.IsChecked == true)
                {
                    dothis.TaskConfigOffice365RemoveUser = true;
                }
                if (checkBoxTaskConfigOffice365RemoveUser.IsChecked == false)
                {
                    dothis.TaskConfigOffice365RemoveUser = false;
                }
                if (checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked == true)
                {
                    dothis.TaskConfigOffice365HideUserFromGAL = true;
                }
                if (checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked == false)
                {
                    dothis.TaskConfigOffice365HideUserFromGAL = false;
                }
                if (textBoxTaskConfigOffice365ChangeDLOwnerto.Text.Length > 1)
                {
                    dothis.TaskConfigOffice365ChangeDLOwnerto = textBoxTaskConfigOffice365ChangeDLOwnerto.Text;
                }
                if (textBoxTaskConfigOffice365SetCustomAttribute5to.Text.Length > 1)
                {
                    dothis.TaskConfigOffice365SetCustomAttribute5to = textBoxTaskConfigOffice365SetCustomAttribute5to.Text;
                }
                if (textBoxTaskConfigOffice365SetOOOto.Text.Length > 1)
                {
                    dothis.TaskConfigOffice365SetOOOto = textBoxTaskConfigOffice365SetOOOto.Text;
                }
                if (textBoxTaskConfigOffice365ForwardEmailTo.Text.Length > 1)
                {
                    dothis.TaskConfigOffice365ForwardEmailTo = textBoxTaskConfigOffice365ForwardEmailTo.Text;
                }
                if (checkBoxTaskConfigOffice365ClearOOO.IsChecked == true)
                {
                    dothis.TaskConfigOffice365ClearOOO = true;
                }
                if (checkBoxTaskConfigOffice365ClearOOO.IsChecked == false)
                {
                    dothis.TaskConfigOffice365ClearOOO = false;
                }
                if (checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked == true)
                {
                    dothis.TaskConfigOffice365RemoveCalendarItems = true;
                }
                if (checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked == false)
                {
                    dothis.TaskConfigOffice365RemoveCalendarItems = false;
                }
                if (textBoxTaskConfigOffice365GrantFullAccessPermissionTo.Text.Length > 1)
                {
                    dothis.TaskConfigOffice365GrantFullAccessPermissionTo = textBoxTaskConfigOffice365GrantFullAccessPermissionTo.Text;
                }
                // sales force
                if (textBoxSalesForce_AdminUserName.Text.Length > 1)
                {
                    dothis.EnvConfigSalesForceAdminUser = textBoxSalesForce_AdminUserName.Text;
                }
                if (PasswordBoxSalesForce_AdminPassword.Password.Length > 1)
                {
                    dothis.EnvConfigSalesForceAdminPassword = PasswordBoxSalesForce_AdminPassword.Password;
                }
                if (textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
                {
                    dothis.EnvConfigSalesForceSecurityToken = textBoxSalesForce_AdminSecurityToken.Text;
                }
                if (textBoxSalesForce_Username.Text.Length > 1)
                {
                    dothis.TaskConfigSalesForceUsername = textBoxSalesForce_Username.Text;
                }
                if (checkBoxSalesForceDisableUser.IsChecked == true)
                {
                    dothis.TaskConfigSalesForceDisableUser = true;
                }
                if (checkBoxSalesForceDisableUser.IsChecked == false)
                {
                    dothis.TaskConfigSalesForceDisableUser = false;
                }

                // These fields default to empty strings so the confirmation text can be built even
                // when an attribute is missing or the lookup fails.
                string displayName = "";
                string firstName = "";
                string lastName = "";
                string mail = "";
                string manager = "";
                string department = "";
                string title = "";
                // RootDSE's defaultNamingContext gives the distinguished name of the domain this
                // process is bound to. The search therefore covers only that domain.
                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                string userDomain = rootDSE.Properties["defaultNamingContext"].Value.ToString();
                DirectoryEntry searchRoot = new DirectoryEntry("LDAP://" + userDomain);
                DirectorySearcher searcher = new DirectorySearcher(searchRoot);
                SearchResult result = null;
                // The typed name is escaped so that characters such as *, ( and ) match literally
                // instead of changing the filter. For example, "a*" would otherwise match every
                // account starting with "a".
                searcher.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(textBoxSamAccountName.Text) + "))";
                searcher.PageSize = 999999;
                searcher.CacheResults = false;
                // FindOne returns only the first match. If the filter matched several objects, the
                // rest would not be shown for confirmation.
                result = searcher.FindOne();
                if (result != null)
                {
                    DirectoryEntry de = result.GetDirectoryEntry();
                    // Value is null when the attribute is not set on the object. The check avoids
                    // indexing an empty collection, and [0] takes the first value of a possibly
                    // multi-valued attribute.
                    if (de.Properties["displayName"].Value != null)
                        displayName = de.Properties["displayName"][0].ToString();
                    if (de.Properties["givenName"].Value != null)
                        firstName = de.Properties["givenName"][0].ToString();
                    if (de.Properties["sn"].Value != null)
                        lastName = de.Properties["sn"][0].ToString();
                    if (de.Properties["mail"].Value != null)
                        mail = de.Properties["mail"][0].ToString();
                    // The manager attribute holds a distinguished name, so the dialog shows the
                    // full DN rather than a display name.
                    if (de.Properties["manager"].Value != null)
                        manager = de.Properties["manager"][0].ToString();
                    if (de.Properties["department"].Value != null)
                        department = de.Properties["department"][0].ToString();
                    if (de.Properties["title"].Value != null)
                        title = de.Properties["title"][0].ToString();
                }
                // When the account is not found, the placeholder text is shown, but the dialog
                // still offers Yes. Choosing Yes still starts the job with the same settings.
                if (result == null)
                {
                    displayName = "Cannot find SamAccountName in Active Directory";
                    firstName = "Cannot find SamAccountName in Active Directory";
                    lastName = "Cannot find SamAccountName in Active Directory";
                }

                string messageBoxText2 = "Below is the user you are about to terminate. Do you want to continue ?" +
                    "\n\nDisplay Name: " + displayName +
                    "\nFirst Name: " + firstName +
                    "\nLast Name: " + lastName +
                    "\nEmail: " + mail +
                    "\nManager: " + manager +
                    "\nDepartment: " + department +
                    "\nTitle: " + title;
                string caption2 = "Please Confirm User";
                MessageBoxButton button2 = MessageBoxButton.YesNo;
                MessageBoxImage icon2 = MessageBoxImage.Warning;

                // Only Yes and No are handled. With YesNo buttons these are the results the dialog
                // is expected to return, so any other result leaves the button disabled and starts
                // nothing.
                switch (MessageBox.Show(messageBoxText2, caption2, button2, icon2))
                {
                    case MessageBoxResult.Yes:
                        // RunWorkerAsync starts the job off the UI thread with the configured
                        // object as its argument. The form is not read again after this point.
                        backgroundWorker.RunWorkerAsync(dothis);
                        break;
                    case MessageBoxResult.No:
                        this.buttonTermUser.IsEnabled = true;
                        this.textBlockStatus.Text = " Job canceled by user";
                        break;
                }


            }
        }

#if ZTERM_SECOND_ESCAPE_COPY // EscapeLdapFilterValue is built once, from MainWindow.TermJobSteps.cs
        /// <summary>
        /// Escapes the characters that have meaning inside an LDAP search filter value. Each
        /// character is handled exactly once, so a backslash is never escaped twice. For example,
        /// "j(s)*" becomes "j\28s\29\2a".
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }
#endif

        /// <summary>
        /// While the account-name option is selected for the script argument, the argument box
        /// follows every edit of the account name.
        /// </summary>
        private void textBoxSamAccountName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (radioButtonFileSamAccountName.IsChecked == true)
            {
                textBoxFileScriptArgument.Text = textBoxSamAccountName.Text;
            }
        }

        /// <summary>
        /// Copies the current account name when the option is chosen, because the TextChanged
        /// handler only syncs later edits.
        /// </summary>
        private void radioButtonFileSamAccountName_Checked(object sender, RoutedEventArgs e)
        {
            textBoxFileScriptArgument.Text = textBoxSamAccountName.Text;
        }


        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
