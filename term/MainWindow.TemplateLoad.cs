/*
 * Loads the template chosen in the template combo box into every configuration field of the main
 * window, and supplies the picker dialogs used on the Office 365 and Google Workspace tabs. On a
 * selection change, the handler resets the form and then copies each template item into its
 * control by key: strings go to text boxes and combo selections, booleans to check boxes and radio
 * buttons, and passwords to password boxes. Google fields left blank by the template fall back to
 * the shared common settings. The Google buttons all build their connection settings the same way:
 * from the key path, admin email and domain text boxes, plus the template's stored encrypted key.
 * They open a modal picker only when those settings report themselves configured.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Window = System.Windows.Window;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Web.Services.Protocols;
using Microsoft.VisualBasic.Logging;
using System.Diagnostics.Tracing;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Security;
using Task = System.Threading.Tasks.Task;
using Path = System.IO.Path;

namespace SelvaTor
{
    /// <summary>
    /// Signature for a callback that takes no arguments and returns nothing.
    /// </summary>
    public delegate void BackgroundRunCompletedHandler();
    /// <summary>
    /// Signature for a callback that receives the UserIdentity that was deleted.
    /// </summary>
    public delegate void IndividualUserIdentityDeleteHandler(UserIdentity deletedIdentity);

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Rebuilds the whole form from the newly selected template. The order matters: the form is
        /// cleared first, then filled tab by tab, and the item-system visibility is refreshed last
        /// so it sees the final check box states.
        /// </summary>
        private void comboBoxTemplateSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // return if the window hasn't loaded
            if (!this.IsInitialized)
                return;

            PersistSetting foo = PersistSetting.getInstance();

            // SelectedItem is null when the selection is cleared, so that case returns early. The
            // cast throws if the combo ever holds an item that is not a Template.
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate == null)
                return;

            // Reads the running assembly's name and version so the window title shows which build
            // is loaded together with the template name.
            System.Reflection.AssemblyName assemInfo = System.Reflection.Assembly.GetExecutingAssembly().GetName();

            // The title takes the form "<assembly name> <version> |  <template name>", with two
            // spaces after the bar. If the version is null, the null-conditional yields null and
            // Append adds nothing, leaving a double space after the name.
            this.Title = new StringBuilder().Append(assemInfo.Name).Append(" ").Append(assemInfo.Version?.ToString()).Append(" |  ").Append(selectedTemplate.Name).ToString();

            // Runs before any field is set. The resource mailbox list further down is filled with
            // Items.Add, which appends, so entries from an earlier template would pile up unless
            // this reset removes them first.
            Clear_UI_Fields();

            // Passes the selected template on before the field-by-field copy below begins.
            this.populateGroups(selectedTemplate);

            // clear the custom attribute list
            CustomAttributeMap.Clear();

            // Only the template's custom items are walked here. Each key carries a fixed prefix,
            // and the remainder after that prefix becomes the attribute name shown in
            // CustomAttributeMap.
            IDictionary<string, TemplateItem> CustomItems = selectedTemplate.getCustomItems();

            // The prefix is 16 characters long. For example, a key "CustomAttribute_Department"
            // becomes "Department" after Substring(16).
            int k = "CustomAttribute_".Length;
            foreach (string key in CustomItems.Keys)
            {
                // The prefix is not checked, only skipped by length. Every key must therefore be
                // at least 16 characters or Substring throws ArgumentOutOfRangeException, and a
                // key of exactly 16 characters gives an empty name.
                string caValueKey = key.Substring(k);

                // Each custom item's Value must be a string or null. Any other type makes this
                // cast throw InvalidCastException and stops the load partway, leaving the form
                // half filled.
                string caValue = (string)CustomItems[key].Value;

                // add custom item back into collection
                CustomAttributeMap.Add(new KeyValuePair<string, string>(caValueKey, caValue));
            }

            //User Config - ADConfig
            this.textBoxEnvironmentConfigADOU.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvConfigADTermOU");
            // Every string field goes through getTemplateItemStringValue with a fixed key, so
            // renaming a key here without renaming it where templates are saved will silently load
            // an empty or default value.
            this.textBoxEnvironmentConfigADDomain.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvironmentConfig_AD_Domain");
            // Passwords are written to the PasswordBox's Password property instead of Text,
            // through a separate getter.
            this.textBoxEnvironmentConfigADPassword.Password = this.getTemplateItemPasswordValue(selectedTemplate, "EnvConfigADResetPassword");
            // Boolean items pass false as the fallback, so a template that lacks the key leaves
            // the box unchecked rather than indeterminate.
            this.checkBoxDisableADaccount.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksADDisableADAccount", false);
            this.checkBoxResetActiveDirectoryPassword.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksADResetADPassword", false);
            this.checkBoxMoveUserstoTermedUsersOU.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksADMoveToTermedOU", false);
            this.checkBoxRemoveADGroupMembership.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksADRemoveGroups", false);
            this.checkBoxClearADManagerField.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksADClearManager", false);
            this.textBoxDescription.Text = this.getTemplateItemStringValue(selectedTemplate, "TasksADDescription");
            this.textBoxNotes.Text = this.getTemplateItemStringValue(selectedTemplate, "TasksADNotes");

            // The stored operation string becomes the combo's selected item. ComboBox matches it
            // against its items by equality, so the combo's items must be strings with the same
            // spelling, or nothing ends up selected.
            string notesOp = (string)this.getTemplateItemStringValue(selectedTemplate, "TasksADNotesOperation");
            ((ComboBox)comboBoxTemplate1NotesOperation).SelectedItem = notesOp;

            // Same matching rule as the notes operation: the saved text must equal one of the
            // combo's string items.
            string descriptionOp = (string)this.getTemplateItemStringValue(selectedTemplate, "TasksADDescriptionOperation");
            ((ComboBox)comboBoxTemplate1DescriptionOperation).SelectedItem = descriptionOp;

            // UserConfigActiveDirectoryDeleteAccounttabitem
            this.checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksADRemoveAccount", false);

            //User Config - Exchange
            comboBoxEnvironmentConfigExchangeVersion.SelectedItem = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.EnvConfigExchangeServerVersion);
            // The server name is read from a fixed key that is separate from the version key used
            // for the combo above.
            textBoxEnvironmentConfigExchangeServer.Text = this.getTemplateItemStringValue(selectedTemplate, "Exchange2010_Server");

            // The count item says how many numbered resource mailbox entries follow. A count of
            // zero or less adds nothing.
            int resourceMailboxCount = this.getTemplateItemIntValue(selectedTemplate, IdentConstants.ResourceMailboxesCount);
            if (resourceMailboxCount > 0)
            {
                // Resource mailbox keys are numbered from 0. For a count of 3, the keys are the
                // ResourceMailboxes constant followed by "0", "1" and "2", and each value is
                // appended to the combo in that order.
                for (int i = 0; i <= (resourceMailboxCount - 1); i++)
                {
                    int j = i;

                    string key = (j).ToString();

                    // Each numbered value is read as a string and added as it is, so a missing
                    // entry inside the range still adds whatever the string getter returns for an
                    // absent key.
                    string value = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.ResourceMailboxes + key);

                    this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(value);
                }
            }

            // From here the Exchange task fields are copied, mostly through IdentConstants keys
            // and partly through literal keys.
            this.textBoxDistributionListOwnership.Text = this.getTemplateItemStringValue(selectedTemplate, "TasksExchangeChangeDLOwner");
            this.textBoxMeetingCancelationMessage.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010MeetingCancelationMessage);
            this.textBoxMoveMailboxTo.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010MoveMailboxTo);
            this.checkBoxDisableOutlookWebApp.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchange2010DisableOutlookWebApp, false);
            this.checkBoxDisableExchangeActiveSync.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchange2010DisableExchangeActiveSync, false);
            this.checkBoxDisableMAPI.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchange2010DisableMAPI, false);
            this.checkBoxDisablePOP3.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchange2010DisablePOP3, false);
            this.checkBoxDisableIMAP4.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchange2010DisableIMAP4, false);

            // The fifteen Exchange custom attribute keys are numbered from 1, unlike the resource
            // mailbox keys. Attribute 1 reads the constant followed by "1", and attribute 15 reads
            // the constant followed by "15".
            this.textBoxTemplate1ExchangeCustomAttribute1.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 1.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute2.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 2.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute3.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 3.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute4.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 4.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute5.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 5.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute6.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 6.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute7.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 7.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute8.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 8.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute9.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 9.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute10.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 10.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute11.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 11.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute12.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 12.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute13.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 13.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute14.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 14.ToString());
            this.textBoxTemplate1ExchangeCustomAttribute15.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 15.ToString());
            // The UM PIN is loaded as plain text into a TextBox, while its expiry flag is a
            // separate boolean item.
            this.TextBoxExchangeUMPIN.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeUMPIN);
            this.CheckBoxExchangeUMPINExpired.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchange2010ExchangeUMPINExpired, false);

            // UserConfigexchangeCopyProfilePathto
            this.checkBoxCopyProfilePathto.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskscheckBoxCopyProfilePathto, false);
            // The profile path check box and its destination text are separate items, so a
            // template can store a path with the box left unchecked.
            this.textBoxCopyProfilePathto.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TaskstextBoxCopyProfilePathto);

            //  User Config - Custom Scripts
            comboBoxTemplate1CustomScriptRunAt.SelectedItem = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TasksCustomScriptRunAt);

            // load end-user-config items
            textBoxExchangeSetOutofOfficeTo.Text = this.getTemplateItemStringValue(selectedTemplate, "TasksExchange2010SetOOO");
            // These end-user Exchange options are read with literal keys that must match the names
            // used when the template was stored.
            this.checkBoxExchangeClearOutofOfficeMessage.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchange2010ClearOOO", false);
            this.checkBoxRemoveCalendarItems.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchange2010RemoveCalItems", false);
            this.checkBoxCancelMeetings.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchange2010CancelMeetings, false);
            // The two forwarding radio buttons are loaded from two independent booleans, one for a
            // fixed address and one for the AD manager. They are assigned in this order, the fixed
            // address first and the manager second.
            this.radioExchangeForwardEmailTo.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeForwardEmailcheckbox", false);
            textBoxExchangeForwardEmailto.Text = this.getTemplateItemStringValue(selectedTemplate, "TasksExchangeForwardEmailto");
            this.radioForwardEmailToManager.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeForwardEmailtoADmanager", false);
            // The full-access grantee text and the grant-to-manager check box are separate items,
            // loaded independently of each other.
            textBoxuserconfiggrantfullaccesspermissionto.Text = this.getTemplateItemStringValue(selectedTemplate, "TasksExchangeGrantFullAccessto");
            this.checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeGrantFullAccesstoADManager", false);
            this.checkBoxExchangeDisableMailbox.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeDisableMailbox", false);
            this.checkBoxTemplate1ExchangeAutoMapping.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeAutoMapping", false);
            this.checkBoxExchangeExportMailboxToPST.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeExportToPST", false);
            this.checkBoxExchangeExportArchiveMailboxToPST.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeExportArchiveToPST", false);
            this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeClearAllUsersFromSendOnBehalfPermissions", false);
            this.checkBoxExchangeHideFromGlobalAddressList.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeHideFromGAL", false);
            this.checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksExchangeUnHideFromGAL", false);
            this.checkBoxExchangeRemoveMobiblePhonePartership.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchangeRemoveMobiblePhonePartership, false);
            this.checkBoxExchangePerformaRemoteWipe.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksExchangePerformaRemoteWipe, false);


            //Lync Tabs fields
            textBoxEnvironmentConfigLyncServer.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvConfigLyncLyncServer");
            // The Lync server and the disable-account flag are the only Lync items restored here.
            checkBoxLyncDisableLyncAccount.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksLyncDisableLync", false);

            //File Tabs fileds

            textBoxMoveHomeFolderTo.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvConfigFileHomeFolerDestPath");
            // The custom folder source and destination paths are plain strings. The copy and
            // remove actions on that folder are separate boolean items read just below.
            textBoxCopyCustomFolderFrom.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvConfigCustomFolerSrcPath");
            textBoxCopyCustomFolderTo.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvConfigCustomFolerDestPath");
            checkBoxCopyCustomFolderPathto.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksFileCopyCustomFolder, false);
            checkBoxFileRemoveCustomerFolderSource.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksFileRemoveCustomFolder, false);

            // The PST export destination is read from a File key but written into the Exchange
            // environment text box.
            textBoxEnvironmentConfigExchangePSTExportPath.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvConfigFilePSTDestPath");
            checkBoxFileExportUserSettingsToXML.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "EnvConfigFileExporttoxml", false);

            // The ownership, move, script and removal options are separate booleans, each with a
            // false fallback.
            checkBoxFileTakeOwnershipProfileFolder.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksFileTakeOwnershipProfileFolder", false);
            checkBoxFileTakeOwnershipHomeFolder.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksFileTakeOwnershipHomeFolder", false);
            checkBoxFileTakeOwnershipCustomFolder.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksFileTakeOwnershipCustomFolder", false);
            checkBoxFileMoveHomeFolder.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksFileMoveHomeFolder", false);
            checkBoxFileRunCustomScripts.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksFileRunCustomScript", false);
            checkBoxFileRemoveHomeFolder.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksFileRemoveHomeFolder", false);
            checkBoxFileRemoveProfilePath.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TasksFileRemoveProfilePath", false);
            textBoxTasksFileScriptPath.Text = this.getTemplateItemStringValue(selectedTemplate, "TasksFileCustomScriptPath");
            textBoxFileScriptArgument.Text = this.getTemplateItemStringValue(selectedTemplate, "TasksFileScriptArgument");
            // Only the SAM account name radio button is restored from the template.
            radioButtonFileSamAccountName.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TasksScriptArgumentSAMACcount, false);

            //Office365 Tab items
            string provisioningMode = this.getTemplateItemStringValue(selectedTemplate, "EnvironmentConfig_Office365_Provisioning_Mode");
            // The provisioning mode is applied only when the template holds non-blank text.
            // Otherwise the combo keeps whatever selection it already had.
            if (!string.IsNullOrWhiteSpace(provisioningMode)) {
                comboBoxTemplate1Office365Mode.SelectedItem = provisioningMode; }
            // The UPN suffix and UPN macro are stored separately. The lookup button combines them
            // when it opens the format dialog.
            textBoxEnvConfigOffice365UPNsuffix.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.EnvConfigOffice365UPNsuffix);
            textBoxEnvConfigOffice365UPNMacro.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.EnvConfigOffice365UPNMacro);
            // The Azure environment is read as a raw TemplateItem so that a missing item can be
            // told apart from an empty one.
            TemplateItem azEnvItem = selectedTemplate.getTemplateItem("EnvironmentConfig_Office365_Azure_Env");
            // A template without the item selects "AzureCloud". An item that exists but holds a
            // null Value selects nothing, and a non-string value selects nothing unless the combo
            // holds an equal object.
            comboBoxTemplate1Office365AzureEnvironment.SelectedItem = azEnvItem == null ? "AzureCloud" : azEnvItem.Value;
            textBoxTemplate1Office365HybridExchangeServer.Text = this.getTemplateItemStringValue(selectedTemplate, "Office365_hybrid_server");


            // The Office 365 reset password goes into a PasswordBox, like the AD reset password
            // above.
            this.textBoxTaskConfigOffice365ResetPassword.Password = this.getTemplateItemPasswordValue(selectedTemplate, IdentConstants.TaskConfigOffice365ResetPassword);
            this.checkBoxTaskConfigOffice365RemoveLicense.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigOffice365RemoveLicense, false);
            this.checkBoxTaskConfigOffice365RemoveUser.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigOffice365RemoveUser, false);
            this.checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigOffice365HideUserFromGAL, false);
            this.checkBoxTaskConfigOffice365CovertToSharedMailbox.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigOffice365ConvertToSharedMailbox, false);
            // The two Office 365 forwarding radio buttons are also loaded as two independent
            // booleans: the manager first, then the fixed address.
            this.radioOfficeForwardEmailToManager.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigOffice365ForwardEmailToManagerRadio, false);
            this.radioOfficeForwardEmailTo.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigOffice365ForwardEmailToRadio, false);
            this.textBoxTaskConfigOffice365ChangeDLOwnerto.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TaskConfigOffice365ChangeDLOwnerto);

            // The fifteen Office 365 custom attribute boxes are looked up by name inside their
            // container instead of being referenced directly. Keys are numbered 1 to 15, as on the
            // Exchange side.
            for (int i = 1; i <= 15; i++)
            {
                // The name built here must match the control names in the container exactly, for
                // example "textBoxTemplate1Office365CustomAttribute7". If a box is missing or
                // renamed, FindChild's result is used without a null check, and setting Text on
                // null throws NullReferenceException.
                TextBox tb = Utility.FindChild<TextBox>(this.office365CustomAttributesContainer, "textBoxTemplate1Office365CustomAttribute" + i.ToString());
                tb.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TaskConfigOffice365SetCustomAttribute + i.ToString());
            }

            // The out-of-office text and the forwarding address are plain strings. Clearing
            // out-of-office and removing calendar items are booleans.
            this.textBoxTaskConfigOffice365SetOOOto.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TaskConfigOffice365SetOOOto);
            this.textBoxTaskConfigOffice365ForwardEmailTo.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TaskConfigOffice365ForwardEmailTo);
            this.checkBoxTaskConfigOffice365ClearOOO.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigOffice365ClearOOO, false);
            this.checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigOffice365RemoveCalendarItems, false);
            // This check box is read with a key constant whose name is not Office 365 specific.
            this.checkBoxTaskConfigOffice365RemoveFromAllDLs.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskRemoveUserFromAllDLs, false);

            //Google Tab items - a saved template value takes priority, falling back to the common settings defaults
            GoogleIdentitySettings googleDefaults = PersistSetting.getInstance().CommonSettings.GoogleSettings;
            // The domain is read from the template first and replaced by the common default only
            // when the result is blank or whitespace. A template value always wins over the
            // default.
            textBoxEnvConfigGoogleDomain.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvironmentConfig_Google_Domain");
            if (string.IsNullOrWhiteSpace(textBoxEnvConfigGoogleDomain.Text) && googleDefaults != null) {
                // googleDefaults is fetched once above and may be null, in which case the blank
                // template value stays. A null domain in the defaults becomes an empty string.
                textBoxEnvConfigGoogleDomain.Text = googleDefaults.Domain ?? ""; }
            // The primary email format has no common-settings fallback, unlike the domain, key
            // path and admin email.
            textBoxTemplate1GooglePrimaryEmailFormat.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvironmentConfig_Google_PrimaryEmailFormat");
            textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvironmentConfig_Google_ServiceAccountKeyFilePath");
            // The same fallback applies to the key file path. An empty template path picks up the
            // path kept in the common Google settings.
            if (string.IsNullOrWhiteSpace(textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text) && googleDefaults != null) {
                textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text = googleDefaults.ServiceAccountKeyFilePath ?? ""; }
            textBoxEnvConfigGoogleDelegatedAdminEmail.Text = this.getTemplateItemStringValue(selectedTemplate, "EnvironmentConfig_Google_DelegatedAdminEmail");
            if (string.IsNullOrWhiteSpace(textBoxEnvConfigGoogleDelegatedAdminEmail.Text) && googleDefaults != null) {
                // The delegated admin email follows the same fallback. These three fields are what
                // the Google buttons below read to build their connection settings.
                textBoxEnvConfigGoogleDelegatedAdminEmail.Text = googleDefaults.DelegatedAdminEmail ?? ""; }

            //Google Tab actions
            checkBoxTaskConfigGoogleSuspendUser.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TaskConfigGoogleSuspendUser", false);
            // The move-to-OU flag and the OU path are separate items. The path is normally filled
            // by the org unit picker below.
            checkBoxTaskConfigGoogleIsMoveUserToOU.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TaskConfigGoogleIsMoveUserToOU", false);
            textBoxTaskConfigGoogleMoveUserToOU.Text = this.getTemplateItemStringValue(selectedTemplate, "TaskConfigGoogleMoveUserToOU");
            checkBoxTaskConfigGoogleDisableContactSharing.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TaskConfigGoogleDisableContactSharing", false);
            checkBoxTaskConfigGoogleRemoveFromAllGroups.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TaskConfigGoogleRemoveFromAllGroups", false);
            checkBoxTaskConfigGoogleMdmRemoteWipe.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TaskConfigGoogleMdmRemoteWipe", false);
            checkBoxTaskConfigGoogleMdmWipeAccount.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TaskConfigGoogleMdmWipeAccount", false);
            // The forwarding, delegate, Drive transfer, group ownership, calendar delegate and
            // alias targets are all user email fields. Each one has a picker button that goes
            // through SelectGoogleUser.
            textBoxTaskConfigGoogleForwardEmailTo.Text = this.getTemplateItemStringValue(selectedTemplate, "TaskConfigGoogleForwardEmailTo");
            textBoxTaskConfigGoogleOutOfOfficeReply.Text = this.getTemplateItemStringValue(selectedTemplate, "TaskConfigGoogleOutOfOfficeReply");
            textBoxTaskConfigGoogleDelegateEmail.Text = this.getTemplateItemStringValue(selectedTemplate, "TaskConfigGoogleDelegateEmail");
            textBoxTaskConfigGoogleTransferDriveDocsTo.Text = this.getTemplateItemStringValue(selectedTemplate, "TaskConfigGoogleTransferDriveDocsTo");
            textBoxTaskConfigGoogleGroupOwnershipTo.Text = this.getTemplateItemStringValue(selectedTemplate, "TaskConfigGoogleGroupOwnershipTo");
            textBoxTaskConfigGoogleDelegateCalendarTo.Text = this.getTemplateItemStringValue(selectedTemplate, "TaskConfigGoogleDelegateCalendarTo");
            checkBoxTaskConfigGoogleCancelFutureMeetings.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TaskConfigGoogleCancelFutureMeetings", false);
            textBoxTaskConfigGoogleMoveAliasTo.Text = this.getTemplateItemStringValue(selectedTemplate, "TaskConfigGoogleMoveAliasTo");
            checkBoxTaskConfigGoogleDeleteUser.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, "TaskConfigGoogleDeleteUser", false);

            // template salesforce items
            this.textBoxSalesForce_AdminUserName.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.EnvConfigSalesForceAdminUser);
            // The Salesforce admin password goes into a PasswordBox. The security token is loaded
            // as plain text.
            this.PasswordBoxSalesForce_AdminPassword.Password = this.getTemplateItemPasswordValue(selectedTemplate, IdentConstants.EnvConfigSalesForceAdminPassword);
            this.textBoxSalesForce_AdminSecurityToken.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.EnvConfigSalesForceSecurityToken);
            this.textBoxSalesForce_Username.Text = this.getTemplateItemStringValue(selectedTemplate, IdentConstants.TaskConfigSalesForceUsername);
            // Salesforce restores only the target username and the disable-user flag as task
            // settings.
            this.checkBoxSalesForceDisableUser.IsChecked = this.getTemplateItemBooleanValue(selectedTemplate, IdentConstants.TaskConfigSalesForceDisableUser, false);

            // template attribute modification collection items
            TemplateItem tiSet = selectedTemplate.getTemplateItem("TasksADAttributeMOdifications");

            // The attribute list is emptied on every load, so a template with no modification item
            // shows an empty list.
            this.listboxAttrItems.Items.Clear();

            // When the template has no modification item, actionList is left unchanged and keeps
            // whatever it held before.
            if (tiSet != null)
            {
                // The Value must be a HashSet<AdAttributeModification>, or the cast throws. The
                // cast does not copy the set, so actionList and the template item then share one
                // set, and changes made through actionList change the template's data.
                actionList = (HashSet<AdAttributeModification>)tiSet.Value;

                // Each modification object is added to the list box as it is, in the set's
                // enumeration order.
                foreach (AdAttributeModification adam in actionList)
                {
                    this.listboxAttrItems.Items.Add(adam);
                }
            }

            // Runs after every check box has been set, so any visibility that depends on them
            // reflects the loaded template.
            showOrHideItSystem();
        }

        /// <summary>
        /// Opens the macro format dialog for the UPN field and writes the chosen format back.
        /// Cancelling or choosing nothing leaves the field unchanged.
        /// </summary>
        private void buttonTemplate1Office365UPNLookup_Click(object sender, RoutedEventArgs e) {
            string text = textBoxEnvConfigOffice365UPNMacro.Text;
            // Everything from the first '@' onward is dropped, so only the part before the '@' is
            // passed to the dialog. The suffix is sent separately from its own text box.
            if (text.Contains('@')) {
                text = text.Substring(0, text.IndexOf('@')); }

            // The macro definition is looked up by the text box's control Name. Renaming that
            // control in XAML changes which definition the dialog receives.
            MacroFormatWindow formatWindow = new MacroFormatWindow(MacroManager.getInstance().getMacroDefinitionByFieldName(this.textBoxEnvConfigOffice365UPNMacro.Name), text, textBoxEnvConfigOffice365UPNsuffix.Text);
            formatWindow.Owner = this;
            formatWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks until the dialog closes, so SelectedFormat is read only after the
            // user has finished.
            formatWindow.ShowDialog();

            // A blank result counts as no choice. A non-blank result replaces the whole field
            // text, including any part after an '@' that was there before.
            if (!string.IsNullOrWhiteSpace(formatWindow.SelectedFormat)) {
                textBoxEnvConfigOffice365UPNMacro.Text = formatWindow.SelectedFormat; } }

        /// <summary>
        /// Works the same way as the UPN lookup, but for the Google primary email format, and uses
        /// the Google domain text as the suffix.
        /// </summary>
        private void buttonTemplate1GooglePrimaryEmailFormatLookup_Click(object sender, RoutedEventArgs e) {
            string text = textBoxTemplate1GooglePrimaryEmailFormat.Text;
            if (text.Contains('@')) {
                text = text.Substring(0, text.IndexOf('@')); }

            // The definition is keyed by this text box's Name, and the text sent is the part
            // before any '@'.
            MacroFormatWindow formatWindow = new MacroFormatWindow(MacroManager.getInstance().getMacroDefinitionByFieldName(this.textBoxTemplate1GooglePrimaryEmailFormat.Name), text, textBoxEnvConfigGoogleDomain.Text);
            formatWindow.Owner = this;
            formatWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            formatWindow.ShowDialog();

            if (!string.IsNullOrWhiteSpace(formatWindow.SelectedFormat)) {
                textBoxTemplate1GooglePrimaryEmailFormat.Text = formatWindow.SelectedFormat; } }

        /// <summary>
        /// Lets the user pick the service-account key file, with JSON files offered first and all
        /// files as the second filter.
        /// </summary>
        private void buttonEnvConfigGoogleBrowseKeyFile_Click(object sender, RoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();
            openFileDlg.Filter = "Service account key (*.json)|*.json|All files (*.*)|*.*";
            openFileDlg.Title = "Choose the Google service-account JSON key file";

            // ShowDialog returns a nullable bool that is true only when a file was confirmed.
            // False or null leaves the path and the test result untouched.
            Nullable<bool> result = openFileDlg.ShowDialog();
            if (result == true)
            {
                this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text = openFileDlg.FileName;
                // a new key path invalidates any previous successful test
                this.textBlockEnvConfigGoogleTestResult.Text = string.Empty;
            }
        }

        /// <summary>
        /// Runs when the Google check box is ticked and immediately unticks it again when Google
        /// Workspace is not configured for the current form values.
        /// </summary>
        private void checkBoxGoogle_Checked(object sender, RoutedEventArgs e) {
            // Returns unless the box is actually checked. A null IsChecked counts as unchecked.
            if (!this.checkBoxGoogle.IsChecked.GetValueOrDefault()) {
                return; }

            // The encrypted key stays null when no template is selected or the template lacks the
            // item. GetSettings then works from the key file path alone.
            string encryptedKey = null;
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate != null) {
                TemplateItem ti = selectedTemplate.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (ti != null && ti.Value != null) {
                    encryptedKey = ti.Value.ToString(); } }

            // The settings are built from what is currently on screen: key path, admin email and
            // domain. They are not built from the saved template, so unsaved edits take effect
            // here.
            GoogleIdentitySettings settings = GoogleServiceManager.GetSettings(
                this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text,
                encryptedKey,
                this.textBoxEnvConfigGoogleDelegatedAdminEmail.Text,
                this.textBoxEnvConfigGoogleDomain.Text);
            // When IsConfigured returns false, the user gets a warning and the box is reset.
            // Setting it to false raises Unchecked rather than Checked, so this handler does not
            // run again.
            if (!settings.IsConfigured()) {
                MessageBox.Show("Google Workspace is not configured. " +
                    "\n \n " +
                    "Open Environment Config > Google Workspace on this template, pick a service-account key file, enter the delegated admin email and the domain, then use Test Connection before terminating Google Workspace accounts.",
                    "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxGoogle.IsChecked = false; } }

        /// <summary>
        /// Opens the Google org unit picker, but only after the same configuration check used for
        /// the Google check box.
        /// </summary>
        private void buttonTaskConfigGoogleMoveUserToOU_Click(object sender, RoutedEventArgs e) {
            // The key lookup and settings build are the same as in checkBoxGoogle_Checked. Changes
            // to how Google settings are assembled must be made in each of these places.
            string encryptedKey = null;
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate != null) {
                TemplateItem ti = selectedTemplate.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (ti != null && ti.Value != null) {
                    encryptedKey = ti.Value.ToString(); } }

            GoogleIdentitySettings settings = GoogleServiceManager.GetSettings(
                this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text,
                encryptedKey,
                this.textBoxEnvConfigGoogleDelegatedAdminEmail.Text,
                this.textBoxEnvConfigGoogleDomain.Text);
            if (!settings.IsConfigured()) {
                MessageBox.Show("Google Workspace is not configured. " +
                    "\n \n " +
                    "Open Environment Config > Google Workspace on this template, pick a service-account key file, enter the delegated admin email and the domain, then use Test Connection before selecting a Google org unit.",
                    "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Unlike the check box handler, this one only warns and returns, because there is
                // nothing to untick.
                return; }

            // The current OU text is passed in so the picker can start from the existing path.
            SelectGoogleOrgUnit orgWindow = new SelectGoogleOrgUnit(settings, this.textBoxTaskConfigGoogleMoveUserToOU.Text);
            orgWindow.Owner = this;
            orgWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            orgWindow.ShowDialog();

            // A blank selection, for example after closing the picker without choosing, leaves the
            // OU text as it was.
            if (!string.IsNullOrWhiteSpace(orgWindow.SelectedOrgUnitPath)) {
                this.textBoxTaskConfigGoogleMoveUserToOU.Text = orgWindow.SelectedOrgUnitPath; } }

        /// <summary>
        /// Shared by the six Google user buttons. It checks the configuration, opens the user
        /// picker seeded with the target box's current text, and writes the chosen email back into
        /// that same box.
        /// </summary>
        private void SelectGoogleUser(TextBox targetTextBox) {
            string encryptedKey = null;
            Template selectedTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (selectedTemplate != null) {
                TemplateItem ti = selectedTemplate.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (ti != null && ti.Value != null) {
                    encryptedKey = ti.Value.ToString(); } }

            GoogleIdentitySettings settings = GoogleServiceManager.GetSettings(
                this.textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text,
                encryptedKey,
                this.textBoxEnvConfigGoogleDelegatedAdminEmail.Text,
                this.textBoxEnvConfigGoogleDomain.Text);
            // When settings are not configured, the user is warned and no picker opens, so the
            // target box is left unchanged.
            if (!settings.IsConfigured()) {
                MessageBox.Show("Google Workspace is not configured. " +
                    "\n \n " +
                    "Open Environment Config > Google Workspace on this template, pick a service-account key file, enter the delegated admin email and the domain, then use Test Connection before selecting a Google user.",
                    "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return; }

            // Each caller passes its own text box, so one picker window type serves every Google
            // email target field.
            SelectGoogleManager userWindow = new SelectGoogleManager(settings, targetTextBox.Text);
            userWindow.Owner = this;
            userWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            userWindow.ShowDialog();

            // Only a non-blank chosen email overwrites the target text box.
            if (!string.IsNullOrWhiteSpace(userWindow.SelectedUserEmail)) {
                targetTextBox.Text = userWindow.SelectedUserEmail; } }

        /// <summary>
        /// Picks the forwarding address from the Google directory.
        /// </summary>
        private void buttonTaskConfigGoogleForwardEmailTo_Click(object sender, RoutedEventArgs e) {
            SelectGoogleUser(this.textBoxTaskConfigGoogleForwardEmailTo); }

        /// <summary>
        /// Picks the mail delegate from the Google directory.
        /// </summary>
        private void buttonTaskConfigGoogleDelegateEmail_Click(object sender, RoutedEventArgs e) {
            SelectGoogleUser(this.textBoxTaskConfigGoogleDelegateEmail); }

        /// <summary>
        /// Picks the user who receives the Drive documents.
        /// </summary>
        private void buttonTaskConfigGoogleTransferDriveDocsTo_Click(object sender, RoutedEventArgs e) {
            SelectGoogleUser(this.textBoxTaskConfigGoogleTransferDriveDocsTo); }

        /// <summary>
        /// Picks the user who becomes group owner.
        /// </summary>
        private void buttonTaskConfigGoogleGroupOwnershipTo_Click(object sender, RoutedEventArgs e) {
            SelectGoogleUser(this.textBoxTaskConfigGoogleGroupOwnershipTo); }

        /// <summary>
        /// Picks the calendar delegate.
        /// </summary>
        private void buttonTaskConfigGoogleDelegateCalendarTo_Click(object sender, RoutedEventArgs e) {
            SelectGoogleUser(this.textBoxTaskConfigGoogleDelegateCalendarTo); }

        /// <summary>
        /// Picks the user who receives the alias.
        /// </summary>
        private void buttonTaskConfigGoogleMoveAliasTo_Click(object sender, RoutedEventArgs e) {
            SelectGoogleUser(this.textBoxTaskConfigGoogleMoveAliasTo); }

    }
}
