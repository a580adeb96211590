/*
 * Copies the settings shown on the template screen into the template picked in the selection combo
 * box, then persists them and confirms to the user. A required-field check runs first, and if any
 * configured required text box is empty, nothing is written. Each setting is stored as a named
 * item with a category label: check boxes become true or false, text boxes their text, and the
 * password boxes their Crypto.encrypt output. The list controls are flattened: AD groups into one
 * comma-joined string plus a count, and resource mailboxes into numbered items plus a count. The
 * Google service account key file is read and saved in encrypted form next to its path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Xml.Serialization;
using SelvaTor.UICustomization;

namespace SelvaTor
{
    public partial class MainWindow : Window
    {

        #region Save template item

        /// <summary>
        /// Save Current Template
        /// </summary>
        void saveCurrentTemplate()
        {
            // The check runs before any addTemplateItem call, so a failed check leaves the
            // selected template untouched and shows only the message from checkRequiredValues.
            if (!checkRequiredValues())
            {
                return;
            }

            // A template must be selected before saving, because every following call writes into
            // this object.
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            foreach (var atrKey in CustomAttributeMap.Keys)
            {
                // Each custom attribute mapping is stored under "CustomAttribute_" plus its key,
                // so a key X becomes "CustomAttribute_X", with the mapped value from
                // CustomAttributeMap.
                template.addTemplateItem("CustomAttribute_" + atrKey, "Active Directory", CustomAttributeMap[atrKey]);
            }

            // Active Directory Attributes

            template.addTemplateItem("EnvConfigADTermOU", "Active Directory", this.textBoxEnvironmentConfigADOU.Text);
            template.addTemplateItem("EnvironmentConfig_AD_Domain", "Active Directory", this.textBoxEnvironmentConfigADDomain.Text);
            // save the password encrypted template.
            string encrypedString = Crypto.encrypt(this.textBoxEnvironmentConfigADPassword.Password.ToString());
            // The template receives only the encrypted form of the AD password, never the text
            // typed in the box.
            template.addTemplateItem("EnvConfigADResetPassword", "Active Directory", encrypedString);
            // GetValueOrDefault turns an indeterminate (null) check state into false, so each flag
            // stored this way is a plain true or false.
            template.addTemplateItem("TasksADDisableADAccount", "Active Directory", checkBoxDisableADaccount.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksADResetADPassword", "Active Directory", checkBoxResetActiveDirectoryPassword.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksADMoveToTermedOU", "Active Directory", checkBoxMoveUserstoTermedUsersOU.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksADRemoveGroups", "Active Directory", checkBoxRemoveADGroupMembership.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksADClearManager", "Active Directory", checkBoxClearADManagerField.IsChecked.GetValueOrDefault());
            // actionList is stored as the object itself rather than as text, unlike most
            // neighbouring items.
            template.addTemplateItem("TasksADAttributeMOdifications", "Active Directory", actionList);
            template.addTemplateItem("TasksADDescription", "Active Directory", textBoxDescription.Text);
            template.addTemplateItem("TasksADNotes", "Active Directory", textBoxNotes.Text);
            // ToString is called on SelectedItem directly, so both operation combo boxes need a
            // selection when this runs.
            template.addTemplateItem("TasksADNotesOperation", "Active Directory", comboBoxTemplate1NotesOperation.SelectedItem.ToString());
            template.addTemplateItem("TasksADDescriptionOperation", "Active Directory", comboBoxTemplate1DescriptionOperation.SelectedItem.ToString());
            template.addTemplateItem("TasksADRemoveAccount", "Active Directory", checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked.GetValueOrDefault());
            // The cast gives null when no version is selected, for example after Clear_UI_Fields
            // sets SelectedIndex to -1, and that null is what gets stored.
            template.addTemplateItem(IdentConstants.EnvConfigExchangeServerVersion, "Active Directory", (string)comboBoxEnvironmentConfigExchangeVersion.SelectedItem);

            // save Exchange Server name
            template.addTemplateItem("Exchange2010_Server", "Active Directory", this.textBoxEnvironmentConfigExchangeServer.Text);


            // With an empty group list, only an empty "UserConfig_ADGroup" value is written and no
            // count item is added.
            string itemCount;
            //// save box item count for AD Group
            if (listBoxADgroups.Items.Count != 0)
            {
                // The count includes blank entries, while the joined string below drops them. For
                // example, items "A", "" and "B" give a count of "3" but a value of "A,B,".
                itemCount = listBoxADgroups.Items.Count.ToString();
                template.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", itemCount);
                string myGroups = "";
                string FinalString = "";
                // Walks every index from 0 to Count - 1 and appends each non-blank name followed
                // by a comma.
                for (int x = 0; x <= listBoxADgroups.Items.Count - 1; x++)
                {
                    FinalString = listBoxADgroups.Items[x].ToString();

                    // This skips whitespace-only entries, such as the trailing blank that
                    // populateGroups adds when it splits a comma-terminated value.
                    if (!string.IsNullOrWhiteSpace(FinalString))
                        myGroups = myGroups + FinalString + ",";
                }
                // The stored string always ends with a comma when it has any names. Splitting it
                // again in populateGroups yields one trailing empty entry.
                template.addTemplateItem("UserConfig_ADGroup", "Active Directory", myGroups);
            }
            else
                template.addTemplateItem("UserConfig_ADGroup", "Active Directory", "");


            // save Exchange meeting cancel items
            template.addTemplateItem(IdentConstants.TasksExchange2010MeetingCancelationMessage, "Active Directory", this.textBoxMeetingCancelationMessage.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010MoveMailboxTo, "Active Directory", this.textBoxMoveMailboxTo.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010DisableOutlookWebApp, "Active Directory", this.checkBoxDisableOutlookWebApp.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TasksExchange2010DisableExchangeActiveSync, "Active Directory", this.checkBoxDisableExchangeActiveSync.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TasksExchange2010DisableMAPI, "Active Directory", this.checkBoxDisableMAPI.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TasksExchange2010DisablePOP3, "Active Directory", this.checkBoxDisablePOP3.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TasksExchange2010DisableIMAP4, "Active Directory", this.checkBoxDisableIMAP4.IsChecked.GetValueOrDefault());


            // Save cutom attributes
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 1.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute1.Text);
            // The fifteen Exchange custom attribute boxes are stored under the same prefix with
            // the number appended. For example, box 3 goes under the prefix followed by "3".
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 2.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute2.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 3.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute3.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 4.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute4.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 5.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute5.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 6.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute6.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 7.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute7.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 8.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute8.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 9.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute9.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 10.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute10.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 11.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute11.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 12.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute12.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 13.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute13.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 14.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute14.Text);
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute + 15.ToString(), "Active Directory", this.textBoxTemplate1ExchangeCustomAttribute15.Text);

            // Save Exchange 2010 UMPIN settings
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeUMPIN, "Active Directory", this.TextBoxExchangeUMPIN.Text);
            // The UM PIN is stored as plain text from its box, and its expired flag as a boolean.
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeUMPINExpired, "Active Directory", this.CheckBoxExchangeUMPINExpired.IsChecked.GetValueOrDefault());
            // save the profile path the user
            // has selection the user should be moved too if the profile path is blank
            template.addTemplateItem(IdentConstants.TaskstextBoxCopyProfilePathto, "Active Directory", this.textBoxCopyProfilePathto.Text);
            // The profile path destination text and its check box are saved as separate items, so
            // both are kept even when the box is unchecked.
            template.addTemplateItem(IdentConstants.TaskscheckBoxCopyProfilePathto, "Active Directory", this.checkBoxCopyProfilePathto.IsChecked.GetValueOrDefault());


            // CUSTOM Scripts
            if (comboBoxTemplate1CustomScriptRunAt.SelectedItem != null)
                template.addTemplateItem("EnvironmentConfig_CustomScripts_Sequence", "Active Directory", (string)comboBoxTemplate1CustomScriptRunAt.SelectedItem);
            
            // This variable is reused as a scratch string. For resource mailboxes it holds the
            // plain list text, and later it holds the encrypted Office 365 and SalesForce
            // passwords.
            string encrypedItem;

            // save box items for Exchange resource mailboxes
            for (int x = 0; x <= comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count - 1; x++)
            {
                // Each resource mailbox is stored under the ResourceMailboxes prefix plus its
                // zero-based index. Three entries give keys ending in 0, 1 and 2, and the count
                // item below is then "3", which tells a reader how many indexed keys to expect.
                encrypedItem = comboBoxEnvironmentConfigExchangeResourceMailboxes.Items[x].ToString();
                template.addTemplateItem(IdentConstants.ResourceMailboxes + x.ToString(), "Active Directory", encrypedItem);
            }
            // save box items for Exchange resource mailboxes count
            template.addTemplateItem(IdentConstants.ResourceMailboxesCount, "Active Directory", comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count.ToString());

            //// save the exchange 2010 items
            template.addTemplateItem("TasksExchangeChangeDLOwner", "Active Directory", textBoxDistributionListOwnership.Text);
            // The Exchange task items below mix literal key strings with IdentConstants names, so
            // any code that reads them back must use the same spelling for each.
            template.addTemplateItem("TasksExchange2010SetOOO", "Active Directory", textBoxExchangeSetOutofOfficeTo.Text);
            template.addTemplateItem("TasksExchange2010ClearOOO", "Active Directory", checkBoxExchangeClearOutofOfficeMessage.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchange2010RemoveCalItems", "Active Directory", checkBoxRemoveCalendarItems.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TasksExchange2010CancelMeetings, "Active Directory", checkBoxCancelMeetings.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchange2010RemoveCalItems", "Active Directory", checkBoxRemoveCalendarItems.IsChecked.GetValueOrDefault());
            // Both forwarding radio states are stored, so a reload can tell forwarding to the
            // manager from forwarding to a typed address. If neither is checked, both are saved as
            // false.
            template.addTemplateItem("TasksExchangeForwardEmailtoADmanager", "Active Directory", radioForwardEmailToManager.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeForwardEmailcheckbox", "Active Directory", radioExchangeForwardEmailTo.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeForwardEmailto", "Active Directory", textBoxExchangeForwardEmailto.Text);
            template.addTemplateItem("TasksExchangeGrantFullAccessto", "Active Directory", textBoxuserconfiggrantfullaccesspermissionto.Text);
            template.addTemplateItem("TasksExchangeGrantFullAccesstoADManager", "Active Directory", checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeDisableMailbox", "Active Directory", checkBoxExchangeDisableMailbox.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeAutoMapping", "Active Directory", checkBoxTemplate1ExchangeAutoMapping.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TasksExchangeRemoveMobiblePhonePartership, "Active Directory", checkBoxExchangeRemoveMobiblePhonePartership.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TasksExchangePerformaRemoteWipe, "Active Directory", checkBoxExchangePerformaRemoteWipe.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeExportToPST", "Active Directory", checkBoxExchangeExportMailboxToPST.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeExportArchiveToPST", "Active Directory", checkBoxExchangeExportArchiveMailboxToPST.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeClearAllUsersFromSendOnBehalfPermissions", "Active Directory", checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeHideFromGAL", "Active Directory", checkBoxExchangeHideFromGlobalAddressList.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksExchangeUnHideFromGAL", "Active Directory", checkBoxExchangeUnHideFromGlobalAddressList.IsChecked.GetValueOrDefault());
            //// save the file items
            template.addTemplateItem("EnvConfigFileHomeFolerDestPath", "Active Directory", textBoxMoveHomeFolderTo.Text);
            template.addTemplateItem("EnvConfigCustomFolerDestPath", "Active Directory", textBoxCopyCustomFolderTo.Text);
            template.addTemplateItem("EnvConfigCustomFolerSrcPath", "Active Directory", textBoxCopyCustomFolderFrom.Text);
            // The custom folder copy and remove flags use IdentConstants keys, while the source
            // and destination paths above use literal keys.
            template.addTemplateItem(IdentConstants.TasksFileCopyCustomFolder, "Active Directory", checkBoxCopyCustomFolderPathto.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TasksFileRemoveCustomFolder, "Active Directory", checkBoxFileRemoveCustomerFolderSource.IsChecked.GetValueOrDefault());
            //// save the Lync configuration
            template.addTemplateItem("EnvConfigLyncLyncServer", "Active Directory", textBoxEnvironmentConfigLyncServer.Text);

            // The Lync disable flag is stored next to the Lync server name, which is saved above.
            template.addTemplateItem("TasksLyncDisableLync", "Active Directory", checkBoxLyncDisableLyncAccount.IsChecked.GetValueOrDefault());

            // The PST export path is saved in the file section even though its box sits with the
            // Exchange environment settings.
            template.addTemplateItem("EnvConfigFilePSTDestPath", "Active Directory", textBoxEnvironmentConfigExchangePSTExportPath.Text);

            template.addTemplateItem("EnvConfigFileExporttoxml", "Active Directory", checkBoxFileExportUserSettingsToXML.IsChecked.GetValueOrDefault());

            template.addTemplateItem("TasksFileMoveHomeFolder", "Active Directory", checkBoxFileMoveHomeFolder.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksFileRemoveHomeFolder", "Active Directory", checkBoxFileRemoveHomeFolder.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksFileRemoveProfilePath", "Active Directory", checkBoxFileRemoveProfilePath.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksFileTakeOwnershipProfileFolder", "Active Directory", checkBoxFileTakeOwnershipProfileFolder.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksFileTakeOwnershipHomeFolder", "Active Directory", checkBoxFileTakeOwnershipHomeFolder.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksFileTakeOwnershipCustomFolder", "Active Directory", checkBoxFileTakeOwnershipCustomFolder.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksFileRunCustomScript", "Active Directory", checkBoxFileRunCustomScripts.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TasksFileCustomScriptPath", "Active Directory", textBoxTasksFileScriptPath.Text);
            template.addTemplateItem("TasksFileScriptArgument", "Active Directory", textBoxFileScriptArgument.Text);
            // SelectedValue is stored here as an object, while the
            // "EnvironmentConfig_CustomScripts_Sequence" item above stores SelectedItem cast to
            // string and is written only when something is selected.
            template.addTemplateItem(IdentConstants.TasksCustomScriptRunAt, "Active Directory", comboBoxTemplate1CustomScriptRunAt.SelectedValue);
            // The SAM account name radio state records which script argument option is chosen.
            template.addTemplateItem(IdentConstants.TasksScriptArgumentSAMACcount, "Active Directory", radioButtonFileSamAccountName.IsChecked.GetValueOrDefault());

            // Save Office365 settings

            template.addTemplateItem(IdentConstants.EnvConfigOffice365UPNsuffix, "Active Directory", this.textBoxEnvConfigOffice365UPNsuffix.Text);
            template.addTemplateItem(IdentConstants.EnvConfigOffice365UPNMacro, "Active Directory", this.textBoxEnvConfigOffice365UPNMacro.Text);
            // When no mode is selected, the cast gives null and null is stored.
            template.addTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode", "Active Directory", (string)comboBoxTemplate1Office365Mode.SelectedValue);
            template.addTemplateItem("Office365_hybrid_server", "Active Directory", this.textBoxTemplate1Office365HybridExchangeServer.Text);
            // The Azure environment is written only when one is selected, and unlike its
            // neighbours it carries the "Office365" category label.
            if (comboBoxTemplate1Office365AzureEnvironment.SelectedItem != null)
                template.addTemplateItem("EnvironmentConfig_Office365_Azure_Env", "Office365", (string)comboBoxTemplate1Office365AzureEnvironment.SelectedItem);

            // The Office 365 reset password is encrypted the same way as the AD password before it
            // is stored.
            encrypedItem = Crypto.encrypt(textBoxTaskConfigOffice365ResetPassword.Password.ToString());
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ResetPassword, "Active Directory", encrypedItem);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveLicense, "Active Directory", checkBoxTaskConfigOffice365RemoveLicense.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveUser, "Active Directory", checkBoxTaskConfigOffice365RemoveUser.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL, "Active Directory", checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ConvertToSharedMailbox, "Active Directory", checkBoxTaskConfigOffice365CovertToSharedMailbox.IsChecked.GetValueOrDefault());
            // Both Office 365 forwarding radio states are saved, so a reload can restore which
            // forwarding option was picked.
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ForwardEmailToManagerRadio, "Active Directory", radioOfficeForwardEmailToManager.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ForwardEmailToRadio, "Active Directory", radioOfficeForwardEmailTo.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ChangeDLOwnerto, "Active Directory", textBoxTaskConfigOffice365ChangeDLOwnerto.Text);

            // Save the 15 custom attribute values
            for (int i = 1; i <= 15; i++)
            {
                // The boxes are looked up by name inside office365CustomAttributesContainer. For
                // example, i = 7 finds "textBoxTemplate1Office365CustomAttribute7", and its text
                // is stored under the Office 365 custom attribute key plus "7". All fifteen boxes
                // must exist there, because attrObject.Text is read without a check.
                var attrObject = Utility.FindChild<TextBox>(office365CustomAttributesContainer, "textBoxTemplate1Office365CustomAttribute" + i.ToString());
                template.addTemplateItem(IdentConstants.TaskConfigOffice365SetCustomAttribute + i.ToString(), "Active Directory", attrObject.Text);
            }
            // The remaining Office 365 text and flag items are stored straight from their controls
            // with no validation.
            template.addTemplateItem(IdentConstants.TaskConfigOffice365SetOOOto, "Active Directory", textBoxTaskConfigOffice365SetOOOto.Text);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ForwardEmailTo, "Active Directory", textBoxTaskConfigOffice365ForwardEmailTo.Text);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ClearOOO, "Active Directory", checkBoxTaskConfigOffice365ClearOOO.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveCalendarItems, "Active Directory", checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked.GetValueOrDefault());
            template.addTemplateItem(IdentConstants.TaskRemoveUserFromAllDLs, "Active Directory", checkBoxTaskConfigOffice365RemoveFromAllDLs.IsChecked.GetValueOrDefault());

            // Save Google Settings

            template.addTemplateItem("EnvironmentConfig_Google_Domain", "Google Apps", textBoxEnvConfigGoogleDomain.Text);
            template.addTemplateItem("EnvironmentConfig_Google_PrimaryEmailFormat", "Google Apps", textBoxTemplate1GooglePrimaryEmailFormat.Text);

            // The key file path is always saved as typed. The encrypted key is handled separately
            // below, depending on whether the path is blank.
            string keyFilePath = textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text;
            template.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyFilePath", "Google Apps", keyFilePath);
            if (!string.IsNullOrWhiteSpace(keyFilePath))
            {
                // Any exception while reading or encrypting the key file skips only the encrypted
                // key item. The path is already stored and the rest of the save continues.
                try
                {
                    // The key file is loaded through GoogleIdentitySettings, and the template
                    // receives its ServiceAccountKeyEncrypted value rather than the file contents.
                    GoogleIdentitySettings googleSettings = new GoogleIdentitySettings();
                    googleSettings.SetServiceAccountKeyFile(keyFilePath);
                    template.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted", "Google Apps", googleSettings.ServiceAccountKeyEncrypted);
                }
                catch (Exception)
                {
                    // Do nothing, just don't save it to template
                }
            }
            else
            {
                // A blank path stores an empty encrypted key.
                template.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted", "Google Apps", string.Empty);
            }
            template.addTemplateItem("EnvironmentConfig_Google_DelegatedAdminEmail", "Google Apps", textBoxEnvConfigGoogleDelegatedAdminEmail.Text);


            // The Google task settings are labelled "Google Apps", as the Google environment items
            // above are, while most other items use "Active Directory".
            template.addTemplateItem("TaskConfigGoogleSuspendUser", "Google Apps", checkBoxTaskConfigGoogleSuspendUser.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TaskConfigGoogleIsMoveUserToOU", "Google Apps", checkBoxTaskConfigGoogleIsMoveUserToOU.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TaskConfigGoogleMoveUserToOU", "Google Apps", textBoxTaskConfigGoogleMoveUserToOU.Text);
            template.addTemplateItem("TaskConfigGoogleDisableContactSharing", "Google Apps", checkBoxTaskConfigGoogleDisableContactSharing.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TaskConfigGoogleRemoveFromAllGroups", "Google Apps", checkBoxTaskConfigGoogleRemoveFromAllGroups.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TaskConfigGoogleMdmRemoteWipe", "Google Apps", checkBoxTaskConfigGoogleMdmRemoteWipe.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TaskConfigGoogleMdmWipeAccount", "Google Apps", checkBoxTaskConfigGoogleMdmWipeAccount.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TaskConfigGoogleForwardEmailTo", "Google Apps", textBoxTaskConfigGoogleForwardEmailTo.Text);
            template.addTemplateItem("TaskConfigGoogleOutOfOfficeReply", "Google Apps", textBoxTaskConfigGoogleOutOfOfficeReply.Text);
            template.addTemplateItem("TaskConfigGoogleDelegateEmail", "Google Apps", textBoxTaskConfigGoogleDelegateEmail.Text);
            template.addTemplateItem("TaskConfigGoogleTransferDriveDocsTo", "Google Apps", textBoxTaskConfigGoogleTransferDriveDocsTo.Text);
            template.addTemplateItem("TaskConfigGoogleGroupOwnershipTo", "Google Apps", textBoxTaskConfigGoogleGroupOwnershipTo.Text);
            template.addTemplateItem("TaskConfigGoogleDelegateCalendarTo", "Google Apps", textBoxTaskConfigGoogleDelegateCalendarTo.Text);
            template.addTemplateItem("TaskConfigGoogleCancelFutureMeetings", "Google Apps", checkBoxTaskConfigGoogleCancelFutureMeetings.IsChecked.GetValueOrDefault());
            template.addTemplateItem("TaskConfigGoogleMoveAliasTo", "Google Apps", textBoxTaskConfigGoogleMoveAliasTo.Text);
            template.addTemplateItem("TaskConfigGoogleDeleteUser", "Google Apps", checkBoxTaskConfigGoogleDeleteUser.IsChecked.GetValueOrDefault());




            // Only the SalesForce admin password goes through Crypto.encrypt. The user name and
            // security token are stored straight from their text boxes.
            template.addTemplateItem(IdentConstants.EnvConfigSalesForceAdminUser, "Active Directory", this.textBoxSalesForce_AdminUserName.Text);
            // save the password encrypted template.
            encrypedItem = Crypto.encrypt(this.PasswordBoxSalesForce_AdminPassword.Password.ToString());
            template.addTemplateItem(IdentConstants.EnvConfigSalesForceAdminPassword, "Active Directory", encrypedItem);
            template.addTemplateItem(IdentConstants.EnvConfigSalesForceSecurityToken, "Active Directory", this.textBoxSalesForce_AdminSecurityToken.Text);

            // The SalesForce target user name and disable flag are the last items added before the
            // settings are persisted.
            template.addTemplateItem(IdentConstants.TaskConfigSalesForceUsername, "Active Directory", textBoxSalesForce_Username.Text);
            template.addTemplateItem(IdentConstants.TaskConfigSalesForceDisableUser, "Active Directory", checkBoxSalesForceDisableUser.IsChecked.GetValueOrDefault());

            // Persisting happens once, after every item has been added. The confirmation message
            // that follows names the template that was written.
            PersistSetting.getInstance().SaveSetting();
            MessageBox.Show("Configuration saved to " + template.Name + ".", "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Information);




        }


        //*************************
        //** Check  items are required
        //*************
        private bool checkRequiredValues()
        {
            // load customization config
            UIConfigManger uIConfigManger = UIConfigManger.getInstance();

            // Each name in RequitedItems is looked up in the UI customization config to find the
            // control that holds its value.
            foreach (string item in PersistSetting.getInstance().RequitedItems)
            {
                // uii is used without a null check, so every required name must exist in the UI
                // config.
                UIItemConfig uii = uIConfigManger.findItemByName(item);
                // Config entries without a ValueFieldName have no control to check and are passed
                // over.
                if (uii.ValueFieldName != null)
                {
                    // Only TextBox controls are checked. A required item backed by another control
                    // type, or one not found by name, never blocks the save.
                    FrameworkElement fe = Utility.FindItemByName(this, uii.ValueFieldName);

                    if (fe != null && fe is TextBox)
                    {
                        // IsNullOrEmpty treats text made only of spaces as filled in.
                        if (string.IsNullOrEmpty(((TextBox)fe).Text))
                        {
                            // The first empty required box stops the check and shows its
                            // TargetLabel with a hint on how to clear the flag. Returning false
                            // makes saveCurrentTemplate exit before writing anything.
                            MessageBox.Show(uii.TargetLabel +
                                " is required. If it is not, please go to Options | UI Customizations to clear 'Required' flag'");
                            return false;
                        }
                    }
                }
            }
            // True when every required text box has text, and also when RequitedItems is empty.
            return true;
            
        }

        #endregion


    }
}
