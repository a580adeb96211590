/*
 * Reports progress from a background worker by showing a status text and progress bar value, lets
 * the user pick a PowerShell script file, and reads the whole form into a new ZTermData. getUiData
 * creates a NewTermData, a SaleforceTermData and Exchange 2007 and 2010 data objects, attaches
 * them to the ZTermData, then fills them from check boxes, radio buttons, text boxes, password
 * boxes, combo boxes and list boxes. The path picked in buttonFileBrowse_Click is written into
 * textBoxTasksFileScriptPath, which getUiData later copies into TasksFileCustomScriptPath.
 * getUiData reads controls and writes nothing back to them, so it can be called at any time to
 * take a fresh snapshot of the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Services;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3.Data;
using System.Windows.Media.TextFormatting;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Upload;
using Google.Apis.Drive.v3;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {


        #region Backgound worker code

        /// <summary>
        /// Maps each progress value reported by the worker to a status message and sets the
        /// progress bar to that value. Only the exact values 5, 10, 15 and so on up to 95, plus 99,
        /// are recognised. Any other value, such as 7 or 100, leaves the status text and bar
        /// unchanged. Each branch is a separate if, so every value is tested against all twenty
        /// cases, and at most one matches.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            if (e.ProgressPercentage == 5)
            {
                // Each status text starts with a space, which pads it inside textBlockStatus.
                textBlockStatus.Text = " Exporting settings to XML …";
                progressBar1.Value = 5;
            }

            if (e.ProgressPercentage == 10)
            {
                textBlockStatus.Text = " Running custom script …";
                progressBar1.Value = 10;
            }

            if (e.ProgressPercentage == 15)
            {
                textBlockStatus.Text = " Moving home folder …";
                progressBar1.Value = 15;
            }

            if (e.ProgressPercentage == 20)
            {
                textBlockStatus.Text = " Exporting mailbox to PST …";
                progressBar1.Value = 20;
            }

            if (e.ProgressPercentage == 25)
            {
                textBlockStatus.Text = " Running Disabe-CSUser …";
                progressBar1.Value = 25;
            }

            if (e.ProgressPercentage == 30)
            {
                textBlockStatus.Text = " Removing calendar items from resource mailboxes …";
                progressBar1.Value = 30;
            }

            if (e.ProgressPercentage == 35)
            {
                textBlockStatus.Text = " Granting full access …";
                progressBar1.Value = 35;
            }

            if (e.ProgressPercentage == 40)
            {
                textBlockStatus.Text = " Setting out of office reply …";
                progressBar1.Value = 40;
            }

            if (e.ProgressPercentage == 45)
            {
                textBlockStatus.Text = " Clearing out of office reply …";
                progressBar1.Value = 45;
            }

            if (e.ProgressPercentage == 50)
            {
                // The bar value always equals the reported percentage, so the bar's position
                // follows the worker's step order.
                textBlockStatus.Text = " Setting email forward …";
                progressBar1.Value = 50;
            }

            if (e.ProgressPercentage == 55)
            {
                textBlockStatus.Text = " Setting custom attribute5 …";
                progressBar1.Value = 55;
            }

            if (e.ProgressPercentage == 60)
            {
                textBlockStatus.Text = " Changing distribution list ownership …";
                progressBar1.Value = 60;
            }

            if (e.ProgressPercentage == 65)
            {
                textBlockStatus.Text = " Hiding user from GAL …";
                progressBar1.Value = 65;
            }

            if (e.ProgressPercentage == 70)
            {
                textBlockStatus.Text = " Running Disable-Mailbox …";
                progressBar1.Value = 70;
            }

            if (e.ProgressPercentage == 75)
            {
                textBlockStatus.Text = " Setting AD description field …";
                progressBar1.Value = 75;
            }

            if (e.ProgressPercentage == 80)
            {
                textBlockStatus.Text = " Setting AD Notes field …";
                progressBar1.Value = 80;
            }

            if (e.ProgressPercentage == 85)
            {
                textBlockStatus.Text = " Removing AD groups …";
                progressBar1.Value = 85;
            }

            if (e.ProgressPercentage == 90)
            {
                textBlockStatus.Text = " Moving user to termed OU …";
                progressBar1.Value = 90;
            }

            if (e.ProgressPercentage == 95)
            {
                textBlockStatus.Text = " Disable AD account …";
                progressBar1.Value = 95;
            }

            // The last step reports 99, not 100; a report of 100 matches no branch and leaves this
            // message in place.
            if (e.ProgressPercentage == 99)
            {
                textBlockStatus.Text = " Removing AD account …";
                progressBar1.Value = 99;
            }

        }

        #endregion Backgound worker code
        #region Button handlers

        /// <summary>
        /// Opens the Microsoft.Win32 file dialog filtered to .ps1 files and copies the chosen path
        /// into the custom script path text box.
        /// </summary>
        private void buttonFileBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "PowerShellScript"; // Default file name
            openFileDialog.DefaultExt = ".ps1"; // Default file extension
            // The filter string is "description|pattern", so the dialog lists only files ending in
            // .PS1.
            openFileDialog.Filter = "PowerShell Script File (.PS1)|*.PS1"; // Filter files by extension

            // Show open file dialog box
            Nullable<bool> result = openFileDialog.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // ShowDialog returns a nullable bool. Only true, meaning the user confirmed a
                // file, reaches this line; cancelling leaves the text box as it was.
                string filename = openFileDialog.FileName;

                // getUiData copies this path into TasksFileCustomScriptPath only if the text is
                // longer than one character.
                this.textBoxTasksFileScriptPath.Text = filename;


            }
        }

        #endregion Button handlers
        #region Fill the ZnewUserData structure
        /// <summary>
        /// Builds a new ZTermData from the current form state on every call. Most text fields are
        /// copied only when their length is greater than one. An empty or one-character entry, such
        /// as a domain of "x", leaves the target property at its default rather than setting it to
        /// that text. Check boxes are read in two ways. "IsChecked == true" always gives a bool,
        /// with an indeterminate state counting as false. The paired true/false tests leave the
        /// property untouched when the state is null.
        /// </summary>
        private ZTermData getUiData()
        {

            // NewTermData holds most settings. The SalesForce and the two Exchange objects hold
            // settings for those systems.
            NewTermData newUserData = new NewTermData();
            SaleforceTermData salesForce = new SaleforceTermData();
            NewTermDataExchange2007 newExchange2007Data = new NewTermDataExchange2007();
            NewTermDataExchange2010 newExchange2010Data = new NewTermDataExchange2010();

            // The window's actionList field is attached before any other field of the user data is
            // set.
            newUserData.adAttribModifications = actionList;

            // The container is built and linked to the four data objects first; those objects are
            // filled further down.
            ZTermData ztd = new ZTermData();
            ztd.newTermDatas = new List<NewTermData>();
            // newTermDatas always holds exactly one entry here: the user data built from this
            // form.
            ztd.newTermDatas.Add(newUserData);
            ztd.saleForceTermData = salesForce;
            ztd.termDataExchange2007 = newExchange2007Data;
            ztd.termDataExchange2010 = newExchange2010Data;

            // Every item yielded by CustomAttributeMap's enumerator is added as-is. An empty map
            // gives an empty list, not null.
            IEnumerator enumerator = CustomAttributeMap.GetEnumerator();
            newUserData.CustomAttrbutes = new ArrayList(); //empty
            while (enumerator.MoveNext())
            {
                newUserData.CustomAttrbutes.Add(enumerator.Current);
            }

            // Comparing with true turns the nullable IsChecked into a plain bool; an indeterminate
            // check box counts as unchecked.
            newUserData.UserConfigADAccount = this.checkBoxADAccount.IsChecked == true;
            newUserData.UserConfigExchangeMailbox = this.checkBoxExchangeMailbox.IsChecked == true;

            // The true and false tests are separate, so an indeterminate (null) state matches
            // neither and UserConfigLyncAccount keeps its default. The same pattern is used for
            // the other paired check box reads below.
            if (checkBoxLyncAccount.IsChecked == true)
                newUserData.UserConfigLyncAccount = true;
            if (checkBoxLyncAccount.IsChecked == false)
                newUserData.UserConfigLyncAccount = false;

            if (checkBoxFileOperations.IsChecked == true)
                newUserData.UserConfigFileOperations = true;
            if (checkBoxFileOperations.IsChecked == false)
                newUserData.UserConfigFileOperations = false;

            if (checkBoxOffice365.IsChecked == true)
                newUserData.UserConfigOffice365 = true;
            if (checkBoxOffice365.IsChecked == false)
                newUserData.UserConfigOffice365 = false;

            if (checkBoxGoogle.IsChecked == true)
                newUserData.UserConfigGoogle = true;
            if (checkBoxGoogle.IsChecked == false)
                newUserData.UserConfigGoogle = false;


            if (checkBoxSalesForce.IsChecked == true)
                newUserData.UserConfigSalesForce = true;
            if (checkBoxSalesForce.IsChecked == false)
                newUserData.UserConfigSalesForce = false;


            /////////////////////////
            // Environment Config

            if (this.textBoxEnvironmentConfigADOU.Text.Length > 1)
                newUserData.EnvConfigADTermOU =
                    this.textBoxEnvironmentConfigADOU.Text;

            // The domain is copied only when longer than one character; otherwise
            // EnvConfigADTermDomain keeps its default.
            if (this.textBoxEnvironmentConfigADDomain.Text.Length > 1)
                newUserData.EnvConfigADTermDomain =
                    this.textBoxEnvironmentConfigADDomain.Text;

            // The reset password comes from PasswordBox.Password and follows the same
            // longer-than-one-character rule as the text boxes.
            if (this.textBoxEnvironmentConfigADPassword.Password.Length > 1)
                newUserData.EnvConfigADResetPassword =
                    this.textBoxEnvironmentConfigADPassword.Password;


            // Disable, reset password, move to termed OU, remove groups and clear manager are read
            // the same way, one pair of tests per flag.
            if (checkBoxDisableADaccount.IsChecked == true)
                newUserData.TasksADDisableADAccount = true;
            if (checkBoxDisableADaccount.IsChecked == false)
                newUserData.TasksADDisableADAccount = false;


            if (checkBoxResetActiveDirectoryPassword.IsChecked == true)
                newUserData.TasksADResetADPassword = true;
            if (checkBoxResetActiveDirectoryPassword.IsChecked == false)
                newUserData.TasksADResetADPassword = false;


            if (checkBoxMoveUserstoTermedUsersOU.IsChecked == true)
                newUserData.TasksADMoveToTermedOU = true;
            if (checkBoxMoveUserstoTermedUsersOU.IsChecked == false)
                newUserData.TasksADMoveToTermedOU = false;


            if (checkBoxRemoveADGroupMembership.IsChecked == true)
                newUserData.TasksADRemoveGroups = true;
            if (checkBoxRemoveADGroupMembership.IsChecked == false)
                newUserData.TasksADRemoveGroups = false;

            if (checkBoxClearADManagerField.IsChecked == true)
                newUserData.TasksADClearManager = true;
            if (checkBoxClearADManagerField.IsChecked == false)
                newUserData.TasksADClearManager = false;

            // The operation combo is read only when description text is present, and only if it
            // has a selection.
            if (this.textBoxDescription.Text.Length > 1)
            {
                // The description is stored even when no operation is selected. In that case
                // TasksADDescriptionOperation keeps its default.
                newUserData.TasksADDescription =
                    this.textBoxDescription.Text;
                if (this.comboBoxTemplate1DescriptionOperation.SelectedItem != null)
                    newUserData.TasksADDescriptionOperation =
                         this.comboBoxTemplate1DescriptionOperation.SelectedItem.ToString();
            }

            // Notes text needs a selected notes operation, or SelectedItem.ToString() throws.
            if (this.textBoxNotes.Text.Length > 1)
            {
                newUserData.TasksADNotes =
                    this.textBoxNotes.Text;
                newUserData.TasksADNotesOperation =
                     this.comboBoxTemplate1NotesOperation.SelectedItem.ToString();
            }


            // The account removal flag uses the paired true/false form, so a null state leaves
            // TasksADRemoveAccount unchanged.
            if (checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked == true)
                newUserData.TasksADRemoveAccount = true;
            if (checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked == false)
                newUserData.TasksADRemoveAccount = false;

            // Copies the group list box entries as strings and skips any that are empty or
            // whitespace. With no items, TaskADGroups becomes an empty list, not null.
            ArrayList arrList = new ArrayList();
            if (null != listBoxADgroups.Items)
            {
                foreach (object obj in listBoxADgroups.Items)
                {
                    string str = obj.ToString();
                    if (!String.IsNullOrWhiteSpace(str))
                        arrList.Add(str);
                }
            }
            newUserData.TaskADGroups = arrList;

            // The Exchange helpers run before the Exchange fields below are assigned. Any field
            // they set that is also assigned later in this method ends up with the later value.
            this.getUiDataExchange2010(newExchange2010Data);
            this.getUiDataExchange2007(newExchange2007Data);


            // These file-task flags are plain "== true" reads, so they are always set, to false
            // when unchecked or indeterminate.
            newUserData.TaskscheckBoxCopyProfilePathto =
                this.checkBoxCopyProfilePathto.IsChecked == true;

            newUserData.TaskscheckBoxRemoveProfilePath =
                this.checkBoxFileRemoveProfilePath.IsChecked == true;

            newUserData.TaskscheckboxTakeOwnershipProfileFolder =
                this.checkBoxFileTakeOwnershipProfileFolder.IsChecked == true;

            newUserData.TaskscheckboxTakeOwnershipHomeFolder =
                this.checkBoxFileTakeOwnershipHomeFolder.IsChecked == true;

            newUserData.TaskscheckboxTakeOwnershipCustomFolder =
                this.checkBoxFileTakeOwnershipCustomFolder.IsChecked == true;

            if (this.textBoxCopyProfilePathto.Text.Length > 1)
                newUserData.TaskstextBoxCopyProfilePathto =
                    this.textBoxCopyProfilePathto.Text;

            if (this.textBoxEnvConfigOffice365UPNMacro.Text.Length > 1)
                newUserData.EnvConfigOffice365UPNMacro =
                    this.textBoxEnvConfigOffice365UPNMacro.Text;

            // SelectedItem is cast directly to string. With nothing selected the value is null.
            // The combo's items must be strings for the cast to succeed.
            newUserData.EnvConfigOffice365AzureEnv =
                    (string)this.comboBoxTemplate1Office365AzureEnvironment.SelectedItem;

            if (this.textBoxEnvironmentConfigExchangeServer.Text.Length > 1)
                newUserData.EnvConfigExchangeServer =
                    this.textBoxEnvironmentConfigExchangeServer.Text;

            // The run-at choice is stored only when an item is selected, using the item's ToString
            // text.
            if (null != this.comboBoxTemplate1CustomScriptRunAt.SelectedItem)
            {
                newUserData.TasksCustomScriptRunAt =
                    this.comboBoxTemplate1CustomScriptRunAt.SelectedItem.ToString();
            }

            if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem != null)
            {
                newUserData.EnvConfigExchangeVersion =
                    this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString();
            }

            // Resource mailboxes are taken from the combo's item list, not its selection, and are
            // stored only on the Exchange 2010 object. Unlike AD groups, blank entries are not
            // filtered out. With no items, the list property keeps its default.
            if (this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count > 0)
            {
                ArrayList arrListResourceMBox = new ArrayList();
                foreach (object obj in this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items)
                {
                    string str = obj.ToString();
                    arrListResourceMBox.Add(str);
                }
                newExchange2010Data.EnvConfigResourceMailboxList = arrListResourceMBox;
            }

            // The chained assignment gives both Exchange objects the same forward address when the
            // text is longer than one character.
            if (this.textBoxExchangeForwardEmailto.Text.Length > 1)
                newExchange2007Data.TasksExchangeForwardEmailto =
                    newExchange2010Data.TasksExchangeForwardEmailto =
                    this.textBoxExchangeForwardEmailto.Text;

            // This radio button only sets the Exchange 2007 flag; the 2010 object gets no
            // forward-to-manager value here.
            if (radioForwardEmailToManager.IsChecked == true)
                newExchange2007Data.TasksExchangeForwardEmailtoADmanager = true;
            if (radioForwardEmailToManager.IsChecked == false)
                newExchange2007Data.TasksExchangeForwardEmailtoADmanager = false;

            // The Exchange 2007 object takes the full-access recipient text whatever the manager
            // box says.
            if (this.textBoxuserconfiggrantfullaccesspermissionto.Text.Length > 1)
                newExchange2007Data.TasksExchangeGrantFullAccessto =
                    this.textBoxuserconfiggrantfullaccesspermissionto.Text;

            if (checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked == true)
                newExchange2007Data.TasksExchangeGrantFullAccesstoADManager = true;
            if (checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked == false)
                newExchange2007Data.TasksExchangeGrantFullAccesstoADManager = false;

            // Casting IsChecked to bool requires a definite state; a null (indeterminate) value
            // would throw InvalidOperationException.
            newExchange2010Data.TasksExchangeGrantFullAccesstoADManager =
                (bool)this.checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked;

            // For Exchange 2010, an explicit recipient is stored only when the manager option is
            // off. For example, with the manager box checked and "helpdesk" typed, the 2007 object
            // gets both the flag and "helpdesk", but the 2010 object gets only the flag.
            if (!newExchange2010Data.TasksExchangeGrantFullAccesstoADManager &&
                this.textBoxuserconfiggrantfullaccesspermissionto.Text.Length > 1)
                newExchange2010Data.TasksExchangeGrantFullAccessto =
                    this.textBoxuserconfiggrantfullaccesspermissionto.Text;

            // The disable-mailbox choice is written to both Exchange objects; an indeterminate
            // state leaves both unchanged.
            if (checkBoxExchangeDisableMailbox.IsChecked == true)
            {
                newExchange2007Data.TasksExchangeDisableMailbox = true;
                newExchange2010Data.TasksExchangeDisableMailbox = true;
            }
            if (checkBoxExchangeDisableMailbox.IsChecked == false)
            {
                newExchange2007Data.TasksExchangeDisableMailbox = false;
                newExchange2010Data.TasksExchangeDisableMailbox = false;
            }

            // Auto-mapping is stored on the shared user data, not on either Exchange object.
            bool isChecked = checkBoxTemplate1ExchangeAutoMapping.IsChecked == true;
            newUserData.TasksExchangeAutoMapping = isChecked;

            // PST export of the archive is recorded only on the Exchange 2007 object.
            if (checkBoxExchangeExportArchiveMailboxToPST.IsChecked == true)
                newExchange2007Data.TasksExchangeExportArchiveToPST = true;
            if (checkBoxExchangeExportArchiveMailboxToPST.IsChecked == false)
                newExchange2007Data.TasksExchangeExportArchiveToPST = false;

            // A direct bool cast, so this check box must not be in the indeterminate state.
            newExchange2007Data.TasksExchangeClearAllUsersFromSendOnBehalfPermissions =
                    (bool)checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked;

            // Removing mobile phone partnerships is recorded only on the Exchange 2010 object.
            if (checkBoxExchangeRemoveMobiblePhonePartership.IsChecked == true)
                newExchange2010Data.TasksExchangeRemoveMobiblePhonePartership = true;
            if (checkBoxExchangeRemoveMobiblePhonePartership.IsChecked == false)
                newExchange2010Data.TasksExchangeRemoveMobiblePhonePartership = false;

            // The Lync server name and the disable-Lync flag below go onto the user data.
            if (this.textBoxEnvironmentConfigLyncServer.Text.Length > 1)
                newUserData.EnvConfigLyncLyncServer =
                    this.textBoxEnvironmentConfigLyncServer.Text;

            if (checkBoxLyncDisableLyncAccount.IsChecked == true)
                newUserData.TasksLyncDisableLync = true;
            if (checkBoxLyncDisableLyncAccount.IsChecked == false)
                newUserData.TasksLyncDisableLync = false;

            // Home folder destination, custom folder source and destination, and PST export path
            // all follow the longer-than-one-character rule.
            if (this.textBoxMoveHomeFolderTo.Text.Length > 1)
                newUserData.EnvConfigFileHomeFolerDestPath =
                    this.textBoxMoveHomeFolderTo.Text;

            if (this.textBoxCopyCustomFolderFrom.Text.Length > 1)
                newUserData.EnvConfigCustomFolderFolerSrctPath =
                    this.textBoxCopyCustomFolderFrom.Text;

            if (this.textBoxCopyCustomFolderTo.Text.Length > 1)
                newUserData.EnvConfigCustomFolderFolerDstPath =
                    this.textBoxCopyCustomFolderTo.Text;

            if (this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Length > 1)
                newUserData.EnvConfigFilePSTDestPath =
                    this.textBoxEnvironmentConfigExchangePSTExportPath.Text;

            // These file flags are always assigned, with false for unchecked or indeterminate
            // boxes.
            newUserData.EnvConfigFileExporttoxml =
                this.checkBoxFileExportUserSettingsToXML.IsChecked == true;
            newUserData.TasksFileMoveHomeFolder =
                this.checkBoxFileMoveHomeFolder.IsChecked == true;
            newUserData.TasksFileRemoveHomeFolder =
                this.checkBoxFileRemoveHomeFolder.IsChecked == true;
            // TaskscheckBoxRemoveProfilePath above and TasksFileRemoveProfilePath here are read
            // from the same check box, so they always agree.
            newUserData.TasksFileRemoveProfilePath =
                checkBoxFileRemoveProfilePath.IsChecked == true;
            newUserData.TasksFileCopyCustomFolder =
                this.checkBoxCopyCustomFolderPathto.IsChecked == true;
            newUserData.TasksFileRemoveCustomFolder =
                this.checkBoxFileRemoveCustomerFolderSource.IsChecked == true;
            newUserData.TasksFileRunCustomScript =
                this.checkBoxFileRunCustomScripts.IsChecked == true;


            if (this.textBoxTasksFileScriptPath.Text.Length > 1)
                newUserData.TasksFileCustomScriptPath =
                    this.textBoxTasksFileScriptPath.Text;

            if (this.textBoxFileScriptArgument.Text.Length > 1)
                newUserData.TasksFileScriptArgumentCustom =
                    this.textBoxFileScriptArgument.Text;

            // True only when the SamAccountName radio button is checked; choosing the other option
            // gives false.
            newUserData.TasksFileScriptUseSamAccountNameArgument =
                this.radioButtonFileSamAccountName.IsChecked == true;


            if (this.textBoxEnvConfigOffice365UPNsuffix.Text.Length > 1)
                newUserData.EnvConfigOffice365UPNsuffix =
                    this.textBoxEnvConfigOffice365UPNsuffix.Text;

            // The test is on SelectedItem, but the stored value is SelectedValue cast to string.
            // The value must therefore be a string, or null.
            if (this.comboBoxTemplate1Office365Mode.SelectedItem != null)
                newUserData.EnvConfigOffice365Mode = (string)this.comboBoxTemplate1Office365Mode.SelectedValue;

            // Copied with no length check, so an empty text box stores an empty string rather than
            // leaving the default.
            newUserData.EnvConfigOffice365HybridExchangeServer = this.textBoxTemplate1Office365HybridExchangeServer.Text;

            // The Office 365 reset password uses the same longer-than-one-character rule as the AD
            // reset password.
            if (this.textBoxTaskConfigOffice365ResetPassword.Password.Length > 1)
                newUserData.TaskConfigOffice365ResetPassword =
                    this.textBoxTaskConfigOffice365ResetPassword.Password;

            // These Office 365 flags are plain "== true" reads and are always assigned.
            newUserData.TaskConfigOffice365RemoveLicense =
                this.checkBoxTaskConfigOffice365RemoveLicense.IsChecked == true;
            newUserData.TaskConfigOffice365RemoveUser =
                this.checkBoxTaskConfigOffice365RemoveUser.IsChecked == true;
            newUserData.TaskConfigOffice365HideUserFromGAL =
                this.checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked == true;
            newUserData.TaskConfigOffice365ConvertToSharedMailbox =
                this.checkBoxTaskConfigOffice365CovertToSharedMailbox.IsChecked == true;
            // Radio button read by direct cast; a null IsChecked would throw
            // InvalidOperationException.
            newUserData.TaskConfigOffice365ForwardEmailToManager =
                (bool)this.radioOfficeForwardEmailToManager.IsChecked;

            if (this.textBoxTaskConfigOffice365ChangeDLOwnerto.Text.Length > 1)
                newUserData.TaskConfigOffice365ChangeDLOwnerto =
                    this.textBoxTaskConfigOffice365ChangeDLOwnerto.Text;

            // Finds the fifteen custom attribute text boxes by name under
            // office365CustomAttributesContainer. Box i fills array slot i - 1; for example, i = 3
            // finds textBoxTemplate1Office365CustomAttribute3 and writes slot 2. The array must
            // have at least fifteen slots, and every named box must exist for box.Text to be read.
            // Entries with one character or fewer leave their slot unchanged.
            for (int i = 1; i <= 15; ++i)
            {
                TextBox box =
                    Utility.FindChild<TextBox>(this.office365CustomAttributesContainer,
                    "textBoxTemplate1Office365CustomAttribute" + i.ToString());

                if (box.Text.Length > 1)
                    newUserData.TaskConfigOffice365SetCustomAttributes[i - 1] =
                                        box.Text;
            }

            // Out-of-office and forward-to addresses are stored only when longer than one
            // character.
            if(this.textBoxTaskConfigOffice365SetOOOto.Text.Length > 1)
                newUserData.TaskConfigOffice365SetOOOto =
                    this.textBoxTaskConfigOffice365SetOOOto.Text;

             if(this.textBoxTaskConfigOffice365ForwardEmailTo.Text.Length > 1)
                newUserData.TaskConfigOffice365ForwardEmailTo =
                    this.textBoxTaskConfigOffice365ForwardEmailTo.Text;


        // Clearing the out-of-office reply and removing calendar items are read as plain "== true"
        // bools.
        newUserData.TaskConfigOffice365ClearOOO =
                  this.checkBoxTaskConfigOffice365ClearOOO.IsChecked == true;
         newUserData.TaskConfigOffice365RemoveCalendarItems=
                    this.checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked == true;


            // Direct bool cast, so the remove-from-all-DLs check box must have a definite state.
            // The value goes into TaskRemoveUserFromAllDLs.
            newUserData.TaskRemoveUserFromAllDLs =
                    (bool)this.checkBoxTaskConfigOffice365RemoveFromAllDLs.IsChecked;


            ///////////////////////////////////////////////////////////
            // Google Shit
            if (this.textBoxEnvConfigGoogleDomain.Text.Length > 1)
                newUserData.EnvConfigGoogleDomain =
                    this.textBoxEnvConfigGoogleDomain.Text;

            // The primary email format text is stored as EnvConfigGooglePrimaryEmailMacro.
            if (this.textBoxTemplate1GooglePrimaryEmailFormat.Text.Length > 1)
                newUserData.EnvConfigGooglePrimaryEmailMacro =
                    this.textBoxTemplate1GooglePrimaryEmailFormat.Text;


            // The delegated admin email and the key file path go into the Google environment
            // settings when longer than one character.
            if (this.textBoxEnvConfigGoogleDelegatedAdminEmail.Text.Length > 1)
                newUserData.EnvConfigGoogleDelegatedAdminEmail =
                    this.textBoxEnvConfigGoogleDelegatedAdminEmail.Text;

            if (this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text.Length > 1)
                newUserData.EnvConfigGoogleServiceAccountKeyFilePath =
                    this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text;

            // The encrypted service account key is read from the selected template, not from a
            // control. The selected item is cast to Template, and with no selection the key is
            // skipped.
            Template thisTemplate = (Template) this.comboBoxTemplateSelection.SelectedItem;
            if (thisTemplate != null)
            {
                // Looks up the template item by this exact key. A missing item or a null value
                // leaves EnvConfigGoogleServiceAccountKeyEncrypted at its default; otherwise the
                // value's ToString text is stored.
                TemplateItem ti = thisTemplate.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (ti!= null && ti.Value != null)
                    newUserData.EnvConfigGoogleServiceAccountKeyEncrypted = ti.Value.ToString();
            }

            // Suspend and the move-to-OU flag are always assigned as plain bools.
            newUserData.TaskConfigGoogleSuspendUser =
                this.checkBoxTaskConfigGoogleSuspendUser.IsChecked == true;

            newUserData.TaskConfigGoogleIsMoveUserToOU =
                this.checkBoxTaskConfigGoogleIsMoveUserToOU.IsChecked == true;

            // The OU path is copied regardless of the move-to-OU flag, so the path can be set
            // while the flag is false.
            if (this.textBoxTaskConfigGoogleMoveUserToOU.Text.Length > 1)
                newUserData.TaskConfigGoogleMoveUserToOU =
                    this.textBoxTaskConfigGoogleMoveUserToOU.Text;

            // Contact sharing, group removal and the two MDM wipe options are independent flags,
            // each false unless its box is checked.
            newUserData.TaskConfigGoogleDisableContactSharing =
               this.checkBoxTaskConfigGoogleDisableContactSharing.IsChecked == true;

            newUserData.TaskConfigGoogleRemoveFromAllGroups =
               this.checkBoxTaskConfigGoogleRemoveFromAllGroups.IsChecked == true;

            newUserData.TaskConfigGoogleMdmRemoteWipe =
                this.checkBoxTaskConfigGoogleMdmRemoteWipe.IsChecked == true;

            newUserData.TaskConfigGoogleMdmWipeAccount =
               this.checkBoxTaskConfigGoogleMdmWipeAccount.IsChecked == true;

            // The forward address, out-of-office reply and delegate email are each copied only
            // when longer than one character.
            if (this.textBoxTaskConfigGoogleForwardEmailTo.Text.Length > 1)
                newUserData.TaskConfigGoogleForwardEmailTo =
                    this.textBoxTaskConfigGoogleForwardEmailTo.Text;

            if (this.textBoxTaskConfigGoogleOutOfOfficeReply.Text.Length > 1)
                newUserData.TaskConfigGoogleOutOfOfficeReply =
                    this.textBoxTaskConfigGoogleOutOfOfficeReply.Text;

            if (this.textBoxTaskConfigGoogleDelegateEmail.Text.Length > 1)
                newUserData.TaskConfigGoogleDelegateEmail =
                    this.textBoxTaskConfigGoogleDelegateEmail.Text;

            // The transfer targets for Drive documents, group ownership and calendar delegation
            // follow the same length rule.
            if (this.textBoxTaskConfigGoogleTransferDriveDocsTo.Text.Length > 1)
                newUserData.TaskConfigGoogleTransferDriveDocsTo =
                    this.textBoxTaskConfigGoogleTransferDriveDocsTo.Text;

            if (this.textBoxTaskConfigGoogleGroupOwnershipTo.Text.Length > 1)
                newUserData.TaskConfigGoogleGroupOwnershipTo =
                    this.textBoxTaskConfigGoogleGroupOwnershipTo.Text;

            if (this.textBoxTaskConfigGoogleDelegateCalendarTo.Text.Length > 1)
                newUserData.TaskConfigGoogleDelegateCalendarTo =
                    this.textBoxTaskConfigGoogleDelegateCalendarTo.Text;

            // Cancelling future meetings is a plain bool, false unless checked.
            newUserData.TaskConfigGoogleCancelFutureMeetings =
            this.checkBoxTaskConfigGoogleCancelFutureMeetings.IsChecked == true;

            // The alias target is stored only when longer than one character. Deleting the user is
            // then read as a plain bool.
            if (this.textBoxTaskConfigGoogleMoveAliasTo.Text.Length > 1)
                newUserData.TaskConfigGoogleMoveAliasTo =
                    this.textBoxTaskConfigGoogleMoveAliasTo.Text;

            newUserData.TaskConfigGoogleDeleteUser =
           this.checkBoxTaskConfigGoogleDeleteUser.IsChecked == true;
            ///////////////////////////////////////////////////////////
            // SaleForce Shit

            if (this.textBoxSalesForce_AdminUserName.Text.Length > 1)
                salesForce.EnvConfigSalesForceAdminUser =
                    this.textBoxSalesForce_AdminUserName.Text;

            // The SalesForce settings go onto the separate SalesForce object, not the user data.
            // The admin password comes from a PasswordBox and follows the same length rule.
            if (this.PasswordBoxSalesForce_AdminPassword.Password.Length > 1)
                salesForce.EnvConfigSalesForceAdminPassword =
                    this.PasswordBoxSalesForce_AdminPassword.Password;

            // The security token and the target username are each stored only when longer than one
            // character.
            if (this.textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
                salesForce.EnvConfigSalesForceSecurityToken =
                    this.textBoxSalesForce_AdminSecurityToken.Text;

            if (this.textBoxSalesForce_Username.Text.Length > 1)
                salesForce.TaskConfigSalesForceUsername =
                    this.textBoxSalesForce_Username.Text;


            // The paired tests mean an indeterminate state leaves TaskConfigSalesForceDisableUser
            // unchanged.
            if (this.checkBoxSalesForceDisableUser.IsChecked == true)
                salesForce.TaskConfigSalesForceDisableUser = true;
            if (this.checkBoxSalesForceDisableUser.IsChecked == false)
                salesForce.TaskConfigSalesForceDisableUser = false;

            /////////////////////////
            // return data.
            return ztd;

        }
        #endregion Fill the ZnewUserData structure

    }
}
