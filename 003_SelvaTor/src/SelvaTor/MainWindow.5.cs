/*
 * Collects the current state of the window's check boxes, radio buttons, text boxes, password
 * boxes, combo boxes and list boxes into a ZTermData object. That object bundles one NewTermData,
 * a SaleforceTermData and two Exchange-specific objects. getUiData creates all four objects and
 * attaches them to the ZTermData before filling any field, then fills them section by section:
 * user configs, Active Directory, Exchange, Lync, file operations, Office 365 and Salesforce. It
 * calls getUiDataExchange2010 and getUiDataExchange2007 partway through, passing the same Exchange
 * objects it writes more fields into afterwards, so some Exchange settings come from more than one
 * place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Utility_Functions;
using ZNUtility;
namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {



        #region *** Node_1.1 - Loads UI Data and return MainWindow.ZTermData data type on dbNodeId 1.1 <LoadUiData> ***
        /// <summary>
        /// Builds the ZTermData that describes the whole form and returns it. It reads only
        /// controls and the window's actionList and CustomAttributeMap. Apart from the two Exchange
        /// helper calls, it changes nothing else on the window.
        /// </summary>
        private ZTermData getUiData()
        {

            // These four objects are the only containers filled below. Every later assignment in
            // this method and in getUiDataExchange2010 writes into one of them.
            NewTermData data = new NewTermData();
            SaleforceTermData saleForceData = new SaleforceTermData();
            NewTermDataExchange2007 data2007 = new NewTermDataExchange2007();
            NewTermDataExchange2010 data2010 = new NewTermDataExchange2010();



            // actionList is attached to the NewTermData as the AD attribute modifications before
            // any control is read.
            data.adAttribModifications = actionList;
            // The aggregate is wired up right after the parts are created. The rest of the method
            // then sets fields on the objects held by data, saleForceData, data2007 and data2010.
            ZTermData valuesArray = new ZTermData();
            // The list holds exactly one NewTermData, the one built from this form.
            valuesArray.newTermDatas = new List<NewTermData>();
            valuesArray.newTermDatas.Add(data);
            valuesArray.saleForceTermData = saleForceData;
            valuesArray.termDataExchange2007 = data2007;
            valuesArray.termDataExchange2010 = data2010;

            // Each getUiData call starts from a new ArrayList. The custom attributes are therefore
            // a snapshot of CustomAttributeMap at the time of the call, not an accumulation across
            // calls.
            data.CustomAttrbutes = new ArrayList();
            // Walks CustomAttributeMap with an explicit enumerator. Each key/value pair is stored
            // as a KeyValuePair<string,string> element in the untyped ArrayList, in enumeration
            // order.
            for (IEnumerator<KeyValuePair<string, string>> enumeratorKeyValue = CustomAttributeMap.GetEnumerator(); enumeratorKeyValue.MoveNext();)
            {
                KeyValuePair<string, string> current = enumeratorKeyValue.Current;

                data.CustomAttrbutes.Add(current);

            }
            #region *** Node_5.1 - Get All Config and Tasks Check boxes on dbNodeId 5.1 <LoadUiData> ***

            // User Selectable Configs
            data.UserConfigADAccount = this.checkBoxADAccount.IsChecked.GetValueOrDefault();
            // These two configs use GetValueOrDefault directly, so an indeterminate (null) check
            // box is stored as false.
            data.UserConfigExchangeMailbox = this.checkBoxExchangeMailbox.IsChecked.GetValueOrDefault();


            // Paired-test pattern used for many check boxes in this method: checked sets true and
            // unchecked sets false. An indeterminate (null) state matches neither test and leaves
            // the field at whatever value the new object already holds.
            if (this.checkBoxLyncAccount.IsChecked.GetValueOrDefault())
            {
                data.UserConfigLyncAccount = true;
            }
            if (this.checkBoxLyncAccount.IsChecked == false)
            {
                data.UserConfigLyncAccount = false;
            }
            // Same paired pattern: a null IsChecked leaves UserConfigFileOperations unset by this
            // method.
            if (this.checkBoxFileOperations.IsChecked.GetValueOrDefault())
            {
                data.UserConfigFileOperations = true;
            }
            if (this.checkBoxFileOperations.IsChecked == false)
            {
                data.UserConfigFileOperations = false;
            }
            // Office 365 and Salesforce configs follow the same three-way rule: true, false, or
            // left untouched when indeterminate.
            if (this.checkBoxOffice365.IsChecked.GetValueOrDefault())
            {
                data.UserConfigOffice365 = true;
            }
            if (this.checkBoxOffice365.IsChecked == false)
            {
                data.UserConfigOffice365 = false;
            }
            if (this.checkBoxSalesForce.IsChecked.GetValueOrDefault())
            {
                data.UserConfigSalesForce = true;
            }
            if (this.checkBoxSalesForce.IsChecked == false)
            {
                data.UserConfigSalesForce = false;
            }
            #endregion


            #region *** Node_5.2 - Get All Config and Task inputs on dbNodeId 5.2 <LoadUiData> ***
            // AD Environment Config
            if (this.textBoxEnvironmentConfigADOU.Text.Length > 1)
            {
                // The text is copied only when it is longer than one character. For example, "X"
                // (length 1) is ignored and the field keeps its prior value, while "OU" (length 2)
                // is copied as typed.
                data.EnvConfigADTermOU = this.textBoxEnvironmentConfigADOU.Text;
            }

            if (this.textBoxEnvironmentConfigADDomain.Text.Length > 1)
            {
                // Same length rule: an empty or one-character domain leaves EnvConfigADTermDomain
                // as it was.
                data.EnvConfigADTermDomain = this.textBoxEnvironmentConfigADDomain.Text;
            }

            if (this.textBoxEnvironmentConfigADPassword.Password.Length > 1)
            {
                // The reset password is read from the PasswordBox's Password property as a plain
                // string. It is stored only when it has at least two characters.
                data.EnvConfigADResetPassword = this.textBoxEnvironmentConfigADPassword.Password;
            }
            // AD Tab Tasks

            if (this.checkBoxDisableADaccount.IsChecked.GetValueOrDefault())
            {
                // The AD task flags below each follow the paired pattern, so an indeterminate
                // check box leaves its task flag untouched.
                data.TasksADDisableADAccount = true;

            }
            if (this.checkBoxDisableADaccount.IsChecked == false)
            {
                data.TasksADDisableADAccount = false;
            }

            if (this.checkBoxResetActiveDirectoryPassword.IsChecked.GetValueOrDefault())
            {
                data.TasksADResetADPassword = true;

            }
            if (this.checkBoxResetActiveDirectoryPassword.IsChecked == false)
            {
                data.TasksADResetADPassword = false;
            }
            if (this.checkBoxMoveUserstoTermedUsersOU.IsChecked.GetValueOrDefault())
            {
                // Moving to the termed OU is recorded only as a flag here. The target OU itself
                // comes from the environment config text box read above.
                data.TasksADMoveToTermedOU = true;


            }
            if (this.checkBoxMoveUserstoTermedUsersOU.IsChecked == false)
            {
                data.TasksADMoveToTermedOU = false;

            }
            if (this.checkBoxRemoveADGroupMembership.IsChecked.GetValueOrDefault())
            {
                // Group removal is a flag. The specific groups are gathered from listBoxADgroups
                // further down.
                data.TasksADRemoveGroups = true;

            }
            if (this.checkBoxRemoveADGroupMembership.IsChecked == false)
            {
                data.TasksADRemoveGroups = false;
            }
            if (this.checkBoxClearADManagerField.IsChecked.GetValueOrDefault())
            {
                // Clearing the manager field follows the same true / false / untouched rule.
                data.TasksADClearManager = true;

            }
            if (this.checkBoxClearADManagerField.IsChecked == false)
            {
                data.TasksADClearManager = false;
            }

            // Description text needs at least two characters. Shorter text skips both the text and
            // the operation lookup.
            if (this.textBoxDescription.Text.Length > 1)
            {
                data.TasksADDescription = this.textBoxDescription.Text;
                // When description text is given, the operation is taken only if the operation
                // combo has a selection.
                if (this.comboBoxTemplate1DescriptionOperation.SelectedItem != null)
                {
                    // The selected item is turned into a string with ToString, so the stored
                    // operation is that item's string form.
                    data.TasksADDescriptionOperation = this.comboBoxTemplate1DescriptionOperation.SelectedItem.ToString();
                }
            }

            // Notes use the same two-character threshold as the description.
            if (this.textBoxNotes.Text.Length > 1)
            {
                data.TasksADNotes = this.textBoxNotes.Text;
                // Notes text needs a selected notes operation, or SelectedItem.ToString() throws.
                data.TasksADNotesOperation = this.comboBoxTemplate1NotesOperation.SelectedItem.ToString();
            }
            if (this.checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked.GetValueOrDefault())
            {
                // Account removal is captured as a flag like the other AD tasks.
                data.TasksADRemoveAccount = true;

            }
            if (this.checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked == false)
            {
                data.TasksADRemoveAccount = false;
            }

            // A new list of group names is built on every call.
            ArrayList adGroups = new ArrayList();
            if (this.listBoxADgroups.Items != null)
            {
                foreach (object item in this.listBoxADgroups.Items)
                {
                    // Each list item is stored as its ToString() value. Blank or whitespace-only
                    // strings are dropped, so an item that shows as "  " never reaches
                    // TaskADGroups.
                    string value = item.ToString();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        adGroups.Add(value);
                    }
                }
            }

            // TaskADGroups gets the filtered list, which may be empty when the list box has no
            // items or only blank ones.
            data.TaskADGroups = adGroups;

            #endregion


            #region *** Node_5.3 - Get File Config and Task inputs on dbNodeId 5.3 <LoadUiData> ***

            // Get Exchange Data
            getUiDataExchange2010(data2010);

            // Get Legacy Exchange Data

            getUiDataExchange2007(data2007);




            // Get File Operations Data


            data.TaskscheckBoxCopyProfilePathto = this.checkBoxCopyProfilePathto.IsChecked.GetValueOrDefault();
            // checkBoxFileRemoveProfilePath feeds this field and also TasksFileRemoveProfilePath
            // further down, so both always carry the same value.
            data.TaskscheckBoxRemoveProfilePath = this.checkBoxFileRemoveProfilePath.IsChecked.GetValueOrDefault();
            // The three take-ownership flags map one to one to their check boxes. Null is read as
            // false.
            data.TaskscheckboxTakeOwnershipProfileFolder = this.checkBoxFileTakeOwnershipProfileFolder.IsChecked.GetValueOrDefault();
            data.TaskscheckboxTakeOwnershipHomeFolder = this.checkBoxFileTakeOwnershipHomeFolder.IsChecked.GetValueOrDefault();
            data.TaskscheckboxTakeOwnershipCustomFolder = this.checkBoxFileTakeOwnershipCustomFolder.IsChecked.GetValueOrDefault();
            // The copy destination is stored only when it has at least two characters.
            if (this.textBoxCopyProfilePathto.Text.Length > 1)
            {
                data.TaskstextBoxCopyProfilePathto = this.textBoxCopyProfilePathto.Text;
            }
            if (this.textBoxEnvConfigOffice365UPNMacro.Text.Length > 1)
            {
                // The UPN macro text is copied under the same length rule.
                data.EnvConfigOffice365UPNMacro = this.textBoxEnvConfigOffice365UPNMacro.Text;
            }

            // The selected item is cast to string. With no selection, SelectedItem is null and the
            // cast stores null.
            data.EnvConfigOffice365AzureEnv = (string)this.comboBoxTemplate1Office365AzureEnvironment.SelectedItem;


            if (this.textBoxEnvironmentConfigExchangeServer.Text.Length > 1)
            {
                // The same server text box is also read by getUiDataExchange2010 into
                // EnvConfigExchange2010Server, so one entry fills both fields.
                data.EnvConfigExchangeServer = this.textBoxEnvironmentConfigExchangeServer.Text;
            }

            // Get the custom job script - run at value
            if (this.comboBoxTemplate1CustomScriptRunAt.SelectedItem != null)
            {
                // The value is taken only when the combo box has a selection.
                data.TasksCustomScriptRunAt = this.comboBoxTemplate1CustomScriptRunAt.SelectedItem.ToString();
            }




            #endregion


            #region *** Node_5.7 - Get Exchange Environment Config and Task inputs on dbNodeId 5.7 <LoadUiData> ***
            // Exchange Environment Config
            if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem != null)
            {
                // The Exchange version is stored as the selected item's string form. With no
                // selection the field is left as it was.
                data.EnvConfigExchangeVersion = this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString();
            }
            // The resource mailbox list is replaced only when the combo box has items. With zero
            // items, EnvConfigResourceMailboxList keeps whatever data2010 already held.
            if (this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count > 0)
            {
                ArrayList resourceMailboxesListItems = new ArrayList();
                // Unlike the AD group list, these items are not filtered, so blank entries are
                // kept.
                foreach (object item in this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items)
                {
                    // Adding email address from list of items.
                    string value = item.ToString();
                    resourceMailboxesListItems.Add(value);
                }
                data2010.EnvConfigResourceMailboxList = resourceMailboxesListItems;
            }

            // Get Exchange Text Fields ----------------------------------------------

            if (this.textBoxExchangeForwardEmailto.Text.Length > 1)
            {
                // The chained assignment gives the 2007 and 2010 objects the same forward-to
                // address in one step.
                data2007.TasksExchangeForwardEmailto = data2010.TasksExchangeForwardEmailto = this.textBoxExchangeForwardEmailto.Text;
            }

            if (this.radioForwardEmailToManager.IsChecked.GetValueOrDefault())
            {
                // The manager-forward radio sets the 2007 flag here through the paired pattern.
                // getUiDataExchange2010 has already set the 2010 counterpart from the same radio.
                data2007.TasksExchangeForwardEmailtoADmanager = true;

            }
            if (this.radioForwardEmailToManager.IsChecked == false)
            {
                data2007.TasksExchangeForwardEmailtoADmanager = false;
            }
            if (this.textBoxuserconfiggrantfullaccesspermissionto.Text.Length > 1)
            {
                // For 2007 the full-access recipient text is taken whenever it is long enough,
                // whatever the manager check box says.
                data2007.TasksExchangeGrantFullAccessto = this.textBoxuserconfiggrantfullaccesspermissionto.Text;
            }


            if (this.checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked.GetValueOrDefault())
            {
                // The 2007 grant-to-manager flag follows the paired pattern, so an indeterminate
                // check box leaves it untouched.
                data2007.TasksExchangeGrantFullAccesstoADManager = true;
            }
            if (this.checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked == false)
            {

                data2007.TasksExchangeGrantFullAccesstoADManager = false;
            }
            // For 2010 the same check box is read with IsChecked.Value. This relies on it being in
            // a definite checked or unchecked state.
            data2010.TasksExchangeGrantFullAccesstoADManager = (this.checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked.Value);

            // For 2010 the recipient text is stored only when grant-to-manager is off. For
            // example, with the check box on and the text "jsmith", TasksExchangeGrantFullAccessto
            // is not set here.
            if (!data2010.TasksExchangeGrantFullAccesstoADManager && this.textBoxuserconfiggrantfullaccesspermissionto.Text.Length > 1)
            {
                data2010.TasksExchangeGrantFullAccessto = this.textBoxuserconfiggrantfullaccesspermissionto.Text;
            }
            if (this.checkBoxExchangeDisableMailbox.IsChecked.GetValueOrDefault())
            {
                // Disabling the mailbox sets the flag on both Exchange objects at once, so they
                // agree.
                data2007.TasksExchangeDisableMailbox = true;

                data2010.TasksExchangeDisableMailbox = true;

            }
            if (this.checkBoxExchangeDisableMailbox.IsChecked == false)
            {
                // The unchecked branch clears both objects together. An indeterminate state leaves
                // both as they were.
                data2007.TasksExchangeDisableMailbox = false;

                data2010.TasksExchangeDisableMailbox = false;
            }

            // Auto-mapping is stored on the NewTermData, not on either Exchange object.
            bool valueExchangeMailboxAutoMapping = this.checkBoxTemplate1ExchangeAutoMapping.IsChecked.GetValueOrDefault();
            data.TasksExchangeAutoMapping = valueExchangeMailboxAutoMapping;


            if (this.checkBoxExchangeExportArchiveMailboxToPST.IsChecked.GetValueOrDefault())
            {
                // This sets the archive-to-PST export for 2007. getUiDataExchange2010 has already
                // set the 2010 flag from the same check box.
                data2007.TasksExchangeExportArchiveToPST = true;

            }
            if (this.checkBoxExchangeExportArchiveMailboxToPST.IsChecked == false)
            {
                data2007.TasksExchangeExportArchiveToPST = false;
            }
            // This is read with IsChecked.Value, so it depends on the check box being checked or
            // unchecked rather than indeterminate. getUiDataExchange2010 reads the same check box
            // into the 2010 object.
            data2007.TasksExchangeClearAllUsersFromSendOnBehalfPermissions = this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked.Value;


            if (this.checkBoxExchangeRemoveMobiblePhonePartership.IsChecked.GetValueOrDefault())
            {
                // The mobile partnership removal flag is recorded only on the 2010 object.
                data2010.TasksExchangeRemoveMobiblePhonePartership = true;

            }
            if (this.checkBoxExchangeRemoveMobiblePhonePartership.IsChecked == false)
            {
                data2010.TasksExchangeRemoveMobiblePhonePartership = false;
            }

            #endregion
            #region *** Node_5.7 - Get Lync Environment Config and Task inputs on dbNodeId 5.7 <LoadUiData> ***




            // Lync Environment Config
            if (this.textBoxEnvironmentConfigLyncServer.Text.Length > 1)
            {
                // The Lync server name is copied only when it has at least two characters.
                data.EnvConfigLyncLyncServer = this.textBoxEnvironmentConfigLyncServer.Text;
            }

            // Lync Tasks

            if (this.checkBoxLyncDisableLyncAccount.IsChecked.GetValueOrDefault())
            {
                // The Lync disable flag follows the paired pattern.
                data.TasksLyncDisableLync = true;

            }
            if (this.checkBoxLyncDisableLyncAccount.IsChecked == false)
            {
                data.TasksLyncDisableLync = false;
            }
            #endregion


            #region *** Node_5.7 - Get File Operations Environment Config and Task inputs on dbNodeId 5.7 <LoadUiData> ***

            // File Operations Environment Config

            if (this.textBoxMoveHomeFolderTo.Text.Length > 1)
            {
                // Each file-operation path below is copied only when it is longer than one
                // character. Otherwise the field keeps its earlier value.
                data.EnvConfigFileHomeFolerDestPath = this.textBoxMoveHomeFolderTo.Text;
            }

            if (this.textBoxCopyCustomFolderFrom.Text.Length > 1)
            {
                // The custom-folder source path is stored separately from the destination path
                // read next.
                data.EnvConfigCustomFolderFolerSrctPath = this.textBoxCopyCustomFolderFrom.Text;
            }
            if (this.textBoxCopyCustomFolderTo.Text.Length > 1)
            {
                data.EnvConfigCustomFolderFolerDstPath = this.textBoxCopyCustomFolderTo.Text;
            }
            if (this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Length > 1)
            {
                // The PST export path is taken from a text box on the Exchange environment config
                // but stored on the NewTermData.
                data.EnvConfigFilePSTDestPath = this.textBoxEnvironmentConfigExchangePSTExportPath.Text;
            }
            // From here on, the file flags use GetValueOrDefault, so null is stored as false
            // rather than left untouched.
            data.EnvConfigFileExporttoxml = this.checkBoxFileExportUserSettingsToXML.IsChecked.GetValueOrDefault();

            data.TasksFileMoveHomeFolder = this.checkBoxFileMoveHomeFolder.IsChecked.GetValueOrDefault();
            data.TasksFileRemoveHomeFolder = this.checkBoxFileRemoveHomeFolder.IsChecked.GetValueOrDefault();
            data.TasksFileRemoveProfilePath = this.checkBoxFileRemoveProfilePath.IsChecked.GetValueOrDefault();
            // The copy and remove custom-folder flags are independent, and both can be true at
            // once.
            data.TasksFileCopyCustomFolder = this.checkBoxCopyCustomFolderPathto.IsChecked.GetValueOrDefault();
            data.TasksFileRemoveCustomFolder = this.checkBoxFileRemoveCustomerFolderSource.IsChecked.GetValueOrDefault();
            data.TasksFileRunCustomScript = this.checkBoxFileRunCustomScripts.IsChecked.GetValueOrDefault();
            if (this.textBoxTasksFileScriptPath.Text.Length > 1)
            {
                // The script path and argument each need at least two characters to be stored.
                data.TasksFileCustomScriptPath = this.textBoxTasksFileScriptPath.Text;
            }
            if (this.textBoxFileScriptArgument.Text.Length > 1)
            {
                data.TasksFileScriptArgumentCustom = this.textBoxFileScriptArgument.Text;
            }
            // A single radio button decides this flag. Unchecked or null both give false.
            data.TasksFileScriptUseSamAccountNameArgument = this.radioButtonFileSamAccountName.IsChecked.GetValueOrDefault();


            #endregion


            #region *** Node_5.12 - Get Office 365 Environment Config and Task inputs on dbNodeId 5.12 <LoadUiData> ***

            if (this.textBoxEnvConfigOffice365UPNsuffix.Text.Length > 1)
            {
                // The UPN suffix follows the two-character rule.
                data.EnvConfigOffice365UPNsuffix = this.textBoxEnvConfigOffice365UPNsuffix.Text;
            }
            if (this.comboBoxTemplate1Office365Mode.SelectedItem != null)
            {
                // The test checks SelectedItem, but the stored value is SelectedValue cast to
                // string. A non-string SelectedValue would make the cast throw.
                data.EnvConfigOffice365Mode = (string)this.comboBoxTemplate1Office365Mode.SelectedValue;
            }

            // The hybrid server text is copied with no length check, so an empty box stores an
            // empty string.
            data.EnvConfigOffice365HybridExchangeServer = this.textBoxTemplate1Office365HybridExchangeServer.Text;

            if (this.textBoxTaskConfigOffice365ResetPassword.Password.Length > 1)
            {
                // The Office 365 reset password, like the AD one, is taken from a PasswordBox only
                // when it has at least two characters.
                data.TaskConfigOffice365ResetPassword = this.textBoxTaskConfigOffice365ResetPassword.Password;
            }

            // These four Office 365 flags are plain GetValueOrDefault reads, so null becomes
            // false.
            data.TaskConfigOffice365RemoveLicense = this.checkBoxTaskConfigOffice365RemoveLicense.IsChecked.GetValueOrDefault();
            data.TaskConfigOffice365RemoveUser = this.checkBoxTaskConfigOffice365RemoveUser.IsChecked.GetValueOrDefault();
            data.TaskConfigOffice365HideUserFromGAL = this.checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked.GetValueOrDefault();
            data.TaskConfigOffice365ConvertToSharedMailbox = this.checkBoxTaskConfigOffice365CovertToSharedMailbox.IsChecked.GetValueOrDefault();

            // The forward-to-manager radio is read with IsChecked.Value, which requires a non-null
            // state.
            data.TaskConfigOffice365ForwardEmailToManager = (this.radioOfficeForwardEmailToManager.IsChecked.Value);

            if (this.textBoxTaskConfigOffice365ChangeDLOwnerto.Text.Length > 1)
            {
                // The distribution list owner is stored only when the text has at least two
                // characters.
                data.TaskConfigOffice365ChangeDLOwnerto = this.textBoxTaskConfigOffice365ChangeDLOwnerto.Text;
            }

            // Fills up to fifteen Office 365 custom attributes by name. For i = 1 the control name
            // is "textBoxTemplate1Office365CustomAttribute1" and its value goes to index 0; i = 15
            // maps to index 14.
            for (int i = 1; i <= 15; i++)
            {
                // The text box is looked up by name inside office365CustomAttributesContainer. The
                // result is used without a null test, so all fifteen named text boxes must exist
                // there.
                TextBox txtBoxContainer = Utility.FindChild<TextBox>(office365CustomAttributesContainer, "textBoxTemplate1Office365CustomAttribute" + i.ToString());
                if (txtBoxContainer.Text.Length > 1)
                {
                    // This writes into an existing array, which must already have room for fifteen
                    // entries. Slots whose text is shorter than two characters keep their prior
                    // value.
                    data.TaskConfigOffice365SetCustomAttributes[i - 1] = txtBoxContainer.Text;
                }
            }

            if (this.textBoxTaskConfigOffice365SetOOOto.Text.Length > 1)
            {
                // The out-of-office text and the forward address each follow the two-character
                // rule.
                data.TaskConfigOffice365SetOOOto = this.textBoxTaskConfigOffice365SetOOOto.Text;
            }
            if (this.textBoxTaskConfigOffice365ForwardEmailTo.Text.Length > 1)
            {
                data.TaskConfigOffice365ForwardEmailTo = this.textBoxTaskConfigOffice365ForwardEmailTo.Text;
            }
            data.TaskConfigOffice365ClearOOO = this.checkBoxTaskConfigOffice365RemoveLicense.IsChecked.GetValueOrDefault();

            // The calendar-item removal and DL removal flags close the Office 365 section. The DL
            // flag uses IsChecked.Value, so its check box must not be indeterminate.
            data.TaskConfigOffice365RemoveCalendarItems = this.checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked.GetValueOrDefault();
            data.TaskRemoveUserFromAllDLs = this.checkBoxTaskConfigOffice365RemoveFromAllDLs.IsChecked.Value;

            #endregion



            #region *** Node_5.13 - Get Salesforce Environment Config and Task inputs on dbNodeId 5.13 <LoadUiData> ***
            // Salesforce Data
            if (this.textBoxSalesForce_AdminUserName.Text.Length > 1)
            {
                // Salesforce admin credentials go into the SaleforceTermData, not the NewTermData,
                // and each needs at least two characters.
                saleForceData.EnvConfigSalesForceAdminUser = this.textBoxSalesForce_AdminUserName.Text;
            }

            if (this.PasswordBoxSalesForce_AdminPassword.Password.Length > 1)
            {
                // The admin password is read from a PasswordBox as a plain string.
                saleForceData.EnvConfigSalesForceAdminPassword = this.PasswordBoxSalesForce_AdminPassword.Password;
            }
            if (this.textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
            {
                // The security token is stored next to the admin credentials.
                saleForceData.EnvConfigSalesForceSecurityToken = this.textBoxSalesForce_AdminSecurityToken.Text;
            }

            // Tasks
            if (this.textBoxSalesForce_Username.Text.Length > 1)
            {
                // The target Salesforce username is a task input, kept apart from the admin
                // environment config.
                saleForceData.TaskConfigSalesForceUsername = this.textBoxSalesForce_Username.Text;
            }

            if (this.checkBoxSalesForceDisableUser.IsChecked.GetValueOrDefault())
            {
                // The Salesforce disable flag uses the paired pattern, so an indeterminate check
                // box leaves it unset.
                saleForceData.TaskConfigSalesForceDisableUser = true;

            }
            if (this.checkBoxSalesForceDisableUser.IsChecked == false)
            {
                saleForceData.TaskConfigSalesForceDisableUser = false;
            }
            #endregion

            // The returned aggregate holds the four objects created at the start, with their
            // fields set as above.
            return valuesArray;
        }

        #endregion



        #region *** Node_1.1.1 - Loads UI Data from Exchange tabs and return modified NewTermDataExchange2010 data on dbNodeId 1.1.1 <LoadUiData> ***

        /// <summary>
        /// Fills Exchange 2010 fields on the object passed in and returns nothing. getUiData calls
        /// it with its own data2010 and then sets more fields on that object.
        /// </summary>
        private void getUiDataExchange2010(NewTermDataExchange2010 termDataExchange2010)
        {
            if (this.textBoxEnvironmentConfigExchangeServer.Text.Length > 1)
            {
                // This is the same server text box that getUiData copies into
                // EnvConfigExchangeServer.
                termDataExchange2010.EnvConfigExchange2010Server = this.textBoxEnvironmentConfigExchangeServer.Text;
            }

            // The archive export flag is read with IsChecked.Value. The 2007 counterpart is set
            // separately in getUiData from the same check box.
            termDataExchange2010.TasksExchangeExportArchiveToPST = this.checkBoxExchangeExportArchiveMailboxToPST.IsChecked.Value;

            // Mailbox-to-PST export uses the paired pattern, so an indeterminate check box leaves
            // the flag untouched.
            if (this.checkBoxExchangeExportMailboxToPST.IsChecked.GetValueOrDefault())
            {
                termDataExchange2010.TasksExchangeExportToPST = true;

            }

            if (this.checkBoxExchangeExportMailboxToPST.IsChecked == false)
            {
                termDataExchange2010.TasksExchangeExportToPST = false;

            }
            // Send-on-behalf clearing for 2010 is read the same way as the 2007 value in
            // getUiData.
            termDataExchange2010.TasksExchangeClearAllUsersFromSendOnBehalfPermissions = this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked.Value;

            // The accept-only-from flag decides whether the name is read. Its text has no length
            // threshold, so an empty box stores an empty string when the flag is on.
            termDataExchange2010.TasksExchangeAcceptMessagesOnlyFrom = this.checkBoxExchangeAcceptMessageOnlyFrom.IsChecked.Value;
            if (termDataExchange2010.TasksExchangeAcceptMessagesOnlyFrom)
            {
                termDataExchange2010.TasksExchangeAcceptMessagesOnlyFromName = this.textBoxExchangeAcceptMessageOnlyFrom.Text;
            }

            if (this.checkBoxExchangePerformaRemoteWipe.IsChecked.GetValueOrDefault())
            {
                // The remote wipe flag follows the paired pattern.
                termDataExchange2010.TasksExchangePerformaRemoteWipe = true;

            }
            if (this.checkBoxExchangePerformaRemoteWipe.IsChecked == false)
            {
                termDataExchange2010.TasksExchangePerformaRemoteWipe = false;
            }
            // Both forward-email radio states are stored directly. Null is read as false.
            termDataExchange2010.TasksExchangeForwardEmailRadio = this.radioExchangeForwardEmailTo.IsChecked.GetValueOrDefault();

            termDataExchange2010.TasksExchangeForwardEmailtoADmanager = this.radioForwardEmailToManager.IsChecked.GetValueOrDefault();

            if (this.checkBoxExchangeHideFromGlobalAddressList.IsChecked.GetValueOrDefault())
            {
                // Hide-from-GAL follows the paired pattern. Unhide is read separately next, so
                // both flags can be true at once.
                termDataExchange2010.TasksExchangeHideFromGAL = true;

            }
            if (this.checkBoxExchangeHideFromGlobalAddressList.IsChecked == false)
            {
                termDataExchange2010.TasksExchangeHideFromGAL = false;
            }

            termDataExchange2010.TasksExchangeUnHideFromGAL = this.checkBoxExchangeUnHideFromGlobalAddressList.IsChecked.Value;

            if (this.textBoxMeetingCancelationMessage.Text.Length > 1)
            {
                // The cancellation message and the move target each need at least two characters.
                termDataExchange2010.TasksExchange2010MeetingCancelationMessage = this.textBoxMeetingCancelationMessage.Text;
            }
            if (this.textBoxMoveMailboxTo.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010MoveMailboxTo = this.textBoxMoveMailboxTo.Text;
            }


            if (this.checkBoxDisableOutlookWebApp.IsChecked.GetValueOrDefault())
            {
                // The protocol disable flags below (OWA, ActiveSync, MAPI, POP3, IMAP4) each
                // follow the paired true / false / untouched pattern.
                termDataExchange2010.TasksExchange2010DisableOutlookWebApp = true;

            }
            if (this.checkBoxDisableOutlookWebApp.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010DisableOutlookWebApp = false;

            }
            if (this.checkBoxDisableExchangeActiveSync.IsChecked.GetValueOrDefault())
            {
                termDataExchange2010.TasksExchange2010DisableExchangeActiveSync = true;

            }
            if (this.checkBoxDisableExchangeActiveSync.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010DisableExchangeActiveSync = false;

            }
            if (this.checkBoxDisableMAPI.IsChecked.GetValueOrDefault())
            {
                termDataExchange2010.TasksExchange2010DisableMAPI = true;

            }
            if (this.checkBoxDisableMAPI.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010DisableMAPI = false;

            }

            if (this.checkBoxDisablePOP3.IsChecked.GetValueOrDefault())
            {
                termDataExchange2010.TasksExchange2010DisablePOP3 = true;

            }
            if (this.checkBoxDisablePOP3.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010DisablePOP3 = false;

            }
            if (this.checkBoxDisableIMAP4.IsChecked.GetValueOrDefault())
            {
                termDataExchange2010.TasksExchange2010DisableIMAP4 = true;

            }
            if (this.checkBoxDisableIMAP4.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010DisableIMAP4 = false;

            }
            // Exchange custom attributes 1 to 15 are mapped by hand to indices 0 to 14. For
            // example, textBoxTemplate1ExchangeCustomAttribute3 fills index 2, and slots with
            // short text keep their prior value.
            if (this.textBoxTemplate1ExchangeCustomAttribute1.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[0] = this.textBoxTemplate1ExchangeCustomAttribute1.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute2.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[1] = this.textBoxTemplate1ExchangeCustomAttribute2.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute3.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[2] = this.textBoxTemplate1ExchangeCustomAttribute3.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute4.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[3] = this.textBoxTemplate1ExchangeCustomAttribute4.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute5.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[4] = this.textBoxTemplate1ExchangeCustomAttribute5.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute6.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[5] = this.textBoxTemplate1ExchangeCustomAttribute6.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute7.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[6] = this.textBoxTemplate1ExchangeCustomAttribute7.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute8.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[7] = this.textBoxTemplate1ExchangeCustomAttribute8.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute9.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[8] = this.textBoxTemplate1ExchangeCustomAttribute9.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute10.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[9] = this.textBoxTemplate1ExchangeCustomAttribute10.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute11.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[10] = this.textBoxTemplate1ExchangeCustomAttribute11.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute12.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[11] = this.textBoxTemplate1ExchangeCustomAttribute12.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute13.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[12] = this.textBoxTemplate1ExchangeCustomAttribute13.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute14.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[13] = this.textBoxTemplate1ExchangeCustomAttribute14.Text;
            }
            if (this.textBoxTemplate1ExchangeCustomAttribute15.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[14] = this.textBoxTemplate1ExchangeCustomAttribute15.Text;
            }
            if (this.TextBoxExchangeUMPIN.Text.Length > 1)
            {
                // The UM PIN is stored as entered text when it has at least two characters.
                termDataExchange2010.TasksExchange2010ExchangeUMPIN = this.TextBoxExchangeUMPIN.Text;
            }

            if (this.CheckBoxExchangeUMPINExpired.IsChecked.GetValueOrDefault())
            {
                // The PIN-expired flag uses the paired pattern.
                termDataExchange2010.TasksExchange2010ExchangeUMPINExpired = true;

            }
            if (this.CheckBoxExchangeUMPINExpired.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010ExchangeUMPINExpired = false;

            }

            if (this.textBoxDistributionListOwnership.Text.Length > 1)
            {
                // The DL owner and the out-of-office text follow the two-character rule.
                termDataExchange2010.TasksExchangeChangeDLOwner = this.textBoxDistributionListOwnership.Text;
            }

            if (this.textBoxExchangeSetOutofOfficeTo.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010SetOOO = this.textBoxExchangeSetOutofOfficeTo.Text;
            }

            if (this.checkBoxExchangeClearOutofOfficeMessage.IsChecked.GetValueOrDefault())
            {
                // The clear-OOO, remove-calendar-items and cancel-meetings flags each follow the
                // paired pattern and end the 2010 collection.
                termDataExchange2010.TasksExchange2010ClearOOO = true;

            }
            if (this.checkBoxExchangeClearOutofOfficeMessage.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010ClearOOO = false;

            }
            if (this.checkBoxRemoveCalendarItems.IsChecked.GetValueOrDefault())
            {
                termDataExchange2010.TasksExchange2010RemoveCalItems = true;

            }
            if (this.checkBoxRemoveCalendarItems.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010RemoveCalItems = false;

            }
            if (this.checkBoxCancelMeetings.IsChecked.GetValueOrDefault())
            {
                termDataExchange2010.TasksExchange2010CancelMeetings = true;

            }
            if (this.checkBoxCancelMeetings.IsChecked == false)
            {
                termDataExchange2010.TasksExchange2010CancelMeetings = false;

            }
        }
        #endregion
    }
}
