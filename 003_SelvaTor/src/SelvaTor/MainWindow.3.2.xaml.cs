/*
 * Part of the main window: handlers that load a chosen template into the window's controls, open
 * lookup dialogs, answer menu commands and keep two tab controls in step. Template loading clears
 * the fields, rebuilds groups and refills CustomAttributeMap. It then reads each setting through
 * the getTemplateItem*Value helpers, which turn a missing item into an empty string, a default
 * flag or 0, and parse stored text. Lookup buttons open a modal child window owned by this window
 * and centred on it, then copy the chosen value back only if one came back. The environment and
 * task tab controls mirror each other by matching header text, and the window is repositioned
 * whenever the environment tab changes.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Management.Automation;
using System.DirectoryServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Management.Automation.Runspaces;
using System.Collections;
using System.Text;
using UTF8EncodingNoPreamble = System.Text.UTF8Encoding;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary> 
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Rebuilds the whole form from the newly selected template. It resets the title, clears
        /// the fields and groups, and refills CustomAttributeMap. It then copies each stored
        /// setting into its control, section by section: AD, Exchange, Lync, paths, Office 365 and
        /// SalesForce. Last come the AD attribute modification list and system visibility. Settings
        /// the template lacks come back as empty text or unchecked boxes, not errors.
        /// </summary>
        private void comboBoxTemplateSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can be raised while the XAML is still being loaded, before the
            // named controls this method fills are ready, so events before initialization are
            // ignored.
            if (!IsInitialized)
            {
                return;
            }

            var ps = PersistSetting.getInstance();

            // Clear UI Fields.
            var template = (Template)comboBoxTemplateSelection.SelectedItem;
            // No selected item means there is nothing to load, so the current field contents are
            // left as they are.
            if (template == null)
            {
                return;
            }

            var version = Assembly.GetExecutingAssembly().GetName();
            Title = version.Name + " " + version.Version + " |  " + template.Name;
            // Runs before any value is loaded, because later steps such as the resource mailbox
            // loop only add items and never clear first.
            Clear_UI_Fields();

            //reset groups
            populateGroups(template);

            // populate the custom items for each button in the template.
            CustomAttributeMap.Clear();
            // Custom item keys carry the "CustomAttribute_" prefix, which is 16 characters long.
            // Substring(16) strips it, so a key "CustomAttribute_Dept" is stored in the map as
            // "Dept". Each value is cast to string, so a non-string value throws
            // InvalidCastException here.
            IDictionary<string, TemplateItem> customItems = template.getCustomItems();
            int textLen = "CustomAttribute_".Length;
            string keyname;
            string keyvalue;

            // CustomAttributeMap was cleared just above, so choosing the same template twice does
            // not duplicate its pairs.
            foreach (var key in customItems.Keys)
            {
                keyname = key.Substring(textLen);
                keyvalue = (string)customItems[key].Value;
                this.CustomAttributeMap.Add(new KeyValuePair<string, string>(keyname, keyvalue));
            }

            //populate all the controls from the selecte template
            textBoxEnvironmentConfigADOU.Text = getTemplateItemStringValue(template, "EnvConfigADTermOU");
            textBoxEnvironmentConfigADDomain.Text = getTemplateItemStringValue(template, "EnvironmentConfig_AD_Domain");
            // Passwords are stored encrypted and decrypted by getTemplateItemPasswordValue; a
            // missing or very short stored value leaves the box empty.
            textBoxEnvironmentConfigADPassword.Password = getTemplateItemPasswordValue(template, "EnvConfigADResetPassword");
            checkBoxDisableADaccount.IsChecked = getTemplateItemBooleanValue(template, "TasksADDisableADAccount", false);
            checkBoxResetActiveDirectoryPassword.IsChecked = getTemplateItemBooleanValue(template, "TasksADResetADPassword", false);
            checkBoxMoveUserstoTermedUsersOU.IsChecked = getTemplateItemBooleanValue(template, "TasksADMoveToTermedOU", false);
            checkBoxRemoveADGroupMembership.IsChecked = getTemplateItemBooleanValue(template, "TasksADRemoveGroups", false);
            checkBoxClearADManagerField.IsChecked = getTemplateItemBooleanValue(template, "TasksADClearManager", false);
            textBoxDescription.Text = getTemplateItemStringValue(template, "TasksADDescription");
            textBoxNotes.Text = getTemplateItemStringValue(template, "TasksADNotes");
            var notesOperation = getTemplateItemStringValue(template, "TasksADNotesOperation");
            // The combo box is given the stored string itself as its selection; a missing setting
            // supplies an empty string.
            comboBoxTemplate1NotesOperation.SelectedItem = notesOperation;
            var descriptionsOperation = getTemplateItemStringValue(template, "TasksADDescriptionOperation");
            comboBoxTemplate1DescriptionOperation.SelectedItem = descriptionsOperation;
            checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked = getTemplateItemBooleanValue(template, "TasksADRemoveAccount", false);
            comboBoxEnvironmentConfigExchangeVersion.SelectedItem = getTemplateItemStringValue(template, IdentConstants.EnvConfigExchangeServerVersion);
            textBoxEnvironmentConfigExchangeServer.Text = getTemplateItemStringValue(template, "Exchange2010_Server");
            // The mailbox count is stored as text and parsed. A missing count gives 0 and skips
            // the loop, while non-numeric text throws FormatException from int.Parse.
            int count = getTemplateItemIntValue(template, IdentConstants.ResourceMailboxesCount);
            if (count > 0)
            {
                // Keys are the ResourceMailboxes constant plus a zero-based index: a count of 3
                // reads suffixes "0", "1" and "2". A missing entry still adds an empty string to
                // the list.
                for (int index = 0; index <= count - 1; index++)
                {
                    var indexStr = index.ToString();
                    string mailBox = getTemplateItemStringValue(template,
                        IdentConstants.ResourceMailboxes + indexStr);
                    comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(mailBox);
                }
            }
            textBoxDistributionListOwnership.Text = getTemplateItemStringValue(template, "TasksExchangeChangeDLOwner");
            textBoxMeetingCancelationMessage.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010MeetingCancelationMessage);
            textBoxMoveMailboxTo.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010MoveMailboxTo);
            checkBoxDisableOutlookWebApp.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableOutlookWebApp, false);
            checkBoxDisableExchangeActiveSync.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableExchangeActiveSync, false);
            checkBoxDisableMAPI.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableMAPI, false);
            checkBoxDisablePOP3.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisablePOP3, false);
            checkBoxDisableIMAP4.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableIMAP4, false);
            // The fifteen Exchange custom attribute boxes use keys made of one constant plus the
            // number 1 to 15, with no separator.
            textBoxTemplate1ExchangeCustomAttribute1.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 1.ToString());
            textBoxTemplate1ExchangeCustomAttribute2.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 2.ToString());
            textBoxTemplate1ExchangeCustomAttribute3.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 3.ToString());
            textBoxTemplate1ExchangeCustomAttribute4.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 4.ToString());
            textBoxTemplate1ExchangeCustomAttribute5.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 5.ToString());
            textBoxTemplate1ExchangeCustomAttribute6.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 6.ToString());
            textBoxTemplate1ExchangeCustomAttribute7.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 7.ToString());
            textBoxTemplate1ExchangeCustomAttribute8.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 8.ToString());
            textBoxTemplate1ExchangeCustomAttribute9.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 9.ToString());
            textBoxTemplate1ExchangeCustomAttribute10.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 10.ToString());
            textBoxTemplate1ExchangeCustomAttribute11.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 11.ToString());
            textBoxTemplate1ExchangeCustomAttribute12.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 12.ToString());
            textBoxTemplate1ExchangeCustomAttribute13.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 13.ToString());
            textBoxTemplate1ExchangeCustomAttribute14.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 14.ToString());
            textBoxTemplate1ExchangeCustomAttribute15.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute + 15.ToString());
            TextBoxExchangeUMPIN.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeUMPIN);
            CheckBoxExchangeUMPINExpired.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010ExchangeUMPINExpired, false);
            checkBoxCopyProfilePathto.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskscheckBoxCopyProfilePathto, false);
            textBoxCopyProfilePathto.Text = getTemplateItemStringValue(template, IdentConstants.TaskstextBoxCopyProfilePathto);
            comboBoxTemplate1CustomScriptRunAt.SelectedItem = getTemplateItemStringValue(template, IdentConstants.TasksCustomScriptRunAt);

            //Task Config
            textBoxExchangeSetOutofOfficeTo.Text = getTemplateItemStringValue(template, "TasksExchange2010SetOOO");
            checkBoxExchangeClearOutofOfficeMessage.IsChecked = getTemplateItemBooleanValue(template, "TasksExchange2010ClearOOO", false);
            checkBoxRemoveCalendarItems.IsChecked = getTemplateItemBooleanValue(template, "TasksExchange2010RemoveCalItems", false);
            checkBoxCancelMeetings.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010CancelMeetings, false);
            // The two forwarding radio buttons are saved as separate flags, and each is restored
            // on its own.
            radioExchangeForwardEmailTo.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeForwardEmailcheckbox", false);
            textBoxExchangeForwardEmailto.Text = getTemplateItemStringValue(template, "TasksExchangeForwardEmailto");
            radioForwardEmailToManager.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeForwardEmailtoADmanager", false);
            textBoxuserconfiggrantfullaccesspermissionto.Text = getTemplateItemStringValue(template, "TasksExchangeGrantFullAccessto");
            checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeGrantFullAccesstoADManager", false);
            checkBoxExchangeDisableMailbox.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeDisableMailbox", false);
            checkBoxTemplate1ExchangeAutoMapping.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeAutoMapping", false);
            checkBoxExchangeExportMailboxToPST.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeExportToPST", false);
            checkBoxExchangeExportArchiveMailboxToPST.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeExportArchiveToPST", false);
            checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeClearAllUsersFromSendOnBehalfPermissions", false);
            checkBoxExchangeHideFromGlobalAddressList.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeHideFromGAL", false);
            checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeUnHideFromGAL", false);
            checkBoxExchangeRemoveMobiblePhonePartership.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchangeRemoveMobiblePhonePartership, false);
            checkBoxExchangePerformaRemoteWipe.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchangePerformaRemoteWipe, false);

            // Lync settings
            textBoxEnvironmentConfigLyncServer.Text = getTemplateItemStringValue(template, "EnvConfigLyncLyncServer");
            checkBoxLyncDisableLyncAccount.IsChecked = getTemplateItemBooleanValue(template, "TasksLyncDisableLync", false);

            // Path settings
            textBoxMoveHomeFolderTo.Text = getTemplateItemStringValue(template, "EnvConfigFileHomeFolerDestPath");
            textBoxCopyCustomFolderFrom.Text = getTemplateItemStringValue(template, "EnvConfigCustomFolerSrcPath");
            textBoxCopyCustomFolderTo.Text = getTemplateItemStringValue(template, "EnvConfigCustomFolerDestPath");
            textBoxEnvironmentConfigExchangePSTExportPath.Text = getTemplateItemStringValue(template, "EnvConfigFilePSTDestPath");
            checkBoxFileExportUserSettingsToXML.IsChecked = getTemplateItemBooleanValue(template, "EnvConfigFileExporttoxml", false);
            checkBoxFileTakeOwnershipProfileFolder.IsChecked = getTemplateItemBooleanValue(template, "TasksFileTakeOwnershipProfileFolder", false);
            checkBoxFileTakeOwnershipHomeFolder.IsChecked = getTemplateItemBooleanValue(template, "TasksFileTakeOwnershipHomeFolder", false);
            checkBoxFileTakeOwnershipCustomFolder.IsChecked = getTemplateItemBooleanValue(template, "TasksFileTakeOwnershipCustomFolder", false);
            checkBoxFileMoveHomeFolder.IsChecked = getTemplateItemBooleanValue(template, "TasksFileMoveHomeFolder", false);
            checkBoxFileRunCustomScripts.IsChecked = getTemplateItemBooleanValue(template, "TasksFileRunCustomScript", false);
            checkBoxFileRemoveHomeFolder.IsChecked = getTemplateItemBooleanValue(template, "TasksFileRemoveHomeFolder", false);
            checkBoxFileRemoveProfilePath.IsChecked = getTemplateItemBooleanValue(template, "TasksFileRemoveProfilePath", false);
            textBoxTasksFileScriptPath.Text = getTemplateItemStringValue(template, "TasksFileCustomScriptPath");
            textBoxFileScriptArgument.Text = getTemplateItemStringValue(template, "TasksFileScriptArgument");
            radioButtonFileSamAccountName.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksScriptArgumentSAMACcount, false);


            // Office365 Provisioning Mode and Settings.
            var mode = getTemplateItemStringValue(template, "EnvironmentConfig_Office365_Provisioning_Mode");
            // A blank mode is not applied, so the combo box keeps whatever selection it had after
            // the fields were cleared.
            if (!String.IsNullOrWhiteSpace(mode))
            {
                this.comboBoxTemplate1Office365Mode.SelectedItem = mode;
            }

            textBoxEnvConfigOffice365UPNsuffix.Text = getTemplateItemStringValue(template, IdentConstants.EnvConfigOffice365UPNsuffix);
            textBoxEnvConfigOffice365UPNMacro.Text = getTemplateItemStringValue(template, IdentConstants.EnvConfigOffice365UPNMacro);
            // The item is read directly rather than through the string helper, so a missing
            // setting can fall back to "AzureCloud". The cast to object gives both branches of the
            // conditional a common type. A present item with a null value selects null.
            var azEnv = template.getTemplateItem("EnvironmentConfig_Office365_Azure_Env");
            this.comboBoxTemplate1Office365AzureEnvironment.SelectedItem =
                (azEnv == null) ? "AzureCloud" : (object)azEnv.Value;

            // Office365 Hybrid Mode Environment Settings.
            textBoxTemplate1Office365HybridExchangeServer.Text = getTemplateItemStringValue(template, "Office365_hybrid_server");

            // Office365 Task Settings.
            textBoxTaskConfigOffice365ResetPassword.Password = getTemplateItemPasswordValue(template, IdentConstants.TaskConfigOffice365ResetPassword);
            checkBoxTaskConfigOffice365RemoveLicense.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365RemoveLicense, false);
            checkBoxTaskConfigOffice365RemoveUser.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365RemoveUser, false);
            checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365HideUserFromGAL, false);
            checkBoxTaskConfigOffice365CovertToSharedMailbox.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365ConvertToSharedMailbox, false);
            radioOfficeForwardEmailToManager.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365ForwardEmailToManagerRadio, false);
            radioOfficeForwardEmailTo.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365ForwardEmailToRadio, false);
            textBoxTaskConfigOffice365ChangeDLOwnerto.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365ChangeDLOwnerto);
            // These fifteen boxes are not referenced by field. Each one is found by name inside
            // office365CustomAttributesContainer: for i = 7 the name is
            // "textBoxTemplate1Office365CustomAttribute7" and the key is the constant followed by
            // "7". A null search result would throw NullReferenceException when Text is set.
            for (int i = 1; i <= 15; i++)
            {
                var field = i.ToString();
                var tmplCustomAttributeField =
                  Utility.FindChild<TextBox>(office365CustomAttributesContainer,
                  "textBoxTemplate1Office365CustomAttribute" + field);
                tmplCustomAttributeField.Text =
                  getTemplateItemStringValue(template,
                  IdentConstants.TaskConfigOffice365SetCustomAttribute + field);
            }
            textBoxTaskConfigOffice365SetOOOto.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365SetOOOto);
            textBoxTaskConfigOffice365ForwardEmailTo.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365ForwardEmailTo);
            checkBoxTaskConfigOffice365ClearOOO.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365ClearOOO, false);
            checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365RemoveCalendarItems, false);
            checkBoxTaskConfigOffice365RemoveFromAllDLs.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskRemoveUserFromAllDLs, false);

            // SalesForce
            textBoxSalesForce_AdminUserName.Text = getTemplateItemStringValue(template, IdentConstants.EnvConfigSalesForceAdminUser);
            PasswordBoxSalesForce_AdminPassword.Password = getTemplateItemPasswordValue(template, IdentConstants.EnvConfigSalesForceAdminPassword);
            // The security token goes through the password helper, so it is decrypted like the
            // admin password, yet it is shown in a plain TextBox.
            textBoxSalesForce_AdminSecurityToken.Text = getTemplateItemPasswordValue(template, IdentConstants.EnvConfigSalesForceSecurityToken);
            textBoxSalesForce_Username.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigSalesForceUsername);
            checkBoxSalesForceDisableUser.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigSalesForceDisableUser, false);

            // The list box is emptied every time, but actionList is reassigned only when the
            // template has this item. If the template lacks it, actionList still holds the
            // previous set.
            TemplateItem itm = template.getTemplateItem("TasksADAttributeMOdifications");
            listboxAttrItems.Items.Clear();

            if (itm != null)
            {
                // The cast does not copy. actionList becomes the very HashSet stored in the
                // template item, so changes made through actionList also change that template's
                // data. A value of any other type throws InvalidCastException.
                actionList = (HashSet<AdAttributeModification>)itm.Value;

                foreach (var item in actionList)
                {
                    listboxAttrItems.Items.Add(item);
                }
            }
            // Visibility of the system sections is applied last, after every control has been
            // filled.
            showOrHideItSystem();
        }

        /// <summary>
        /// Opens the macro editor for the Office 365 UPN format and writes back the chosen format.
        /// </summary>
        private void buttonTemplate1Office365UPNLookup_Click(object sender, RoutedEventArgs e)
        {
            string macroFormat = textBoxEnvConfigOffice365UPNMacro.Text;
            // if macro contains @ suffix, strip it out.
            if (macroFormat.Contains('@'))
            {
                macroFormat = macroFormat.Substring(0, macroFormat.IndexOf('@'));
            }
            // The macro definition is looked up by the target text box's control name, not by its
            // content.
            MacroFormatWindow mfw = new MacroFormatWindow(
                 MacroManager.getInstance().getMacroDefinitionByFieldName(textBoxEnvConfigOffice365UPNMacro.Name),
                 macroFormat,
                 textBoxEnvConfigOffice365UPNsuffix.Text);
            mfw.Owner = this;
            mfw.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            mfw.ShowDialog();
            // A blank result leaves the existing macro text unchanged.
            if (!string.IsNullOrWhiteSpace(mfw.SelectedFormat))
            {
                this.textBoxEnvConfigOffice365UPNMacro.Text = mfw.SelectedFormat;
            }
        }

        /// <summary>
        /// Returns 0 for a missing item; otherwise it parses the value's text, so "3" gives 3.
        /// Non-numeric text throws FormatException, and a present item with a null Value throws
        /// NullReferenceException.
        /// </summary>
        private int getTemplateItemIntValue(Template template, string p)
        {
            TemplateItem itm = template.getTemplateItem(p);
            if (itm == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(itm.Value.ToString());
            }
        }

        /// <summary>
        /// Returns a nullable bool so the result can be assigned straight to IsChecked. A missing
        /// item gives defvalue. A present one is parsed with bool.Parse, which accepts "True" or
        /// "false" in any letter case and throws FormatException on anything else.
        /// </summary>
        private bool? getTemplateItemBooleanValue(Template template, string p, bool defvalue)
        {
            TemplateItem itm = template.getTemplateItem(p);
            if (itm == null) return defvalue;
            return bool.Parse(itm.Value.ToString());
        }

        /// <summary>
        /// Empty or one-character stored values return "" without calling Crypto.decrypt. Only
        /// longer strings are decrypted.
        /// </summary>
        private string getTemplateItemPasswordValue(Template template, string p)
        {
            String pvalue = getTemplateItemStringValue(template, p);

            if (pvalue.Length > 1)
                return Crypto.decrypt(pvalue);

            return "";
        }

        /// <summary>
        /// Never returns null: a missing item or a null value both give "", so callers can assign
        /// the result to Text or compare its length directly.
        /// </summary>
        private string getTemplateItemStringValue(Template template, string p)
        {
            TemplateItem itm = template.getTemplateItem(p);
            if (itm == null || itm.Value == null) return "";
            return itm.Value.ToString();
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shutting down the current application closes every window, not only this one.
        /// </summary>
        private void MenuItem_ClickExit(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
        }

        private void MenuItem_ClickAbout(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Visit us at www.bralafen.example \n Support Bralafen Inc, like us on Facebook.\n \n THIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS AND CONTRIBUTORS ; AND ANY EXPRESS OR IMPLIED WARRANTIES, INCLUDING, BUT NOT LIMITED TO, THE IMPLIED WARRANTIES OF MERCHANTABILITY AND FITNESS FOR A PARTICULAR PURPOSE ARE DISCLAIMED. IN NO EVENT SHALL THE COPYRIGHT OWNER OR CONTRIBUTORS BE LIABLE FOR ANY DIRECT, INDIRECT, INCIDENTAL, SPECIAL, EXEMPLARY, OR CONSEQUENTIAL DAMAGES (INCLUDING, BUT NOT LIMITED TO, PROCUREMENT OF SUBSTITUTE GOODS OR SERVICES; LOSS OF USE, DATA, OR PROFITS; OR BUSINESS INTERRUPTION) HOWEVER CAUSED AND ON ANY THEORY OF LIABILITY, WHETHER IN CONTRACT, STRICT LIABILITY, OR TORT (INCLUDING NEGLIGENCE OR OTHERWISE) ARISING IN ANY WAY OUT OF THE USE OF THIS SOFTWARE, EVEN IF ADVISED OF THE POSSIBILITY OF SUCH DAMAGE.", "About Bralafen Inc", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
        }

        private void MenuItem_Click_Support(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Please email support@bralafen.example for bugs and feature requests", "Bralafen Support", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void checkBoxADAccount_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Rejects a Lync server name with no dot, such as "LYNC01", while "fe01.corp.local"
        /// passes. The box is then unchecked so the task cannot stay selected. Unchecking raises
        /// Unchecked rather than Checked, so this handler does not run again.
        /// </summary>
        private void checkBoxLyncDisableLyncAccount_Checked(object sender, RoutedEventArgs e)
        {
            if (!textBoxEnvironmentConfigLyncServer.Text.ToUpper().Contains("."))
            {
                MessageBox.Show("Lync server must be in FQDN format. Example: LyncFE01.zohnolabs.example", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxLyncDisableLyncAccount.IsChecked = false;
                return;
            }
            return;
        }

        /// <summary>
        /// Displays UI for user to show or hide systems
        /// </summary>
        private void MenuItemShowHideSystems_Click(object sender, RoutedEventArgs e)
        {
            // Once the dialog closes, showOrHideItSystem reapplies visibility so any changed
            // choices take effect at once.
            var win = new ShowHideSystems();
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
            showOrHideItSystem();
        }

        /// <summary>
        /// Selects the task tab whose header text equals the chosen environment tab's header, then
        /// repositions the window. Selection is read from the control, not from the event args, so
        /// a SelectionChanged event bubbling up from a nested list or combo box just reapplies the
        /// current tab.
        /// </summary>
        private void tabControlEnvironmentConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item1 = tabControlEnvironmentConfig.SelectedItem as TabItem;

            if (item1 != null)
            {
                foreach (var obj in this.tabControlTasks.Items)
                {
                    var item2 = obj as TabItem;
                    if (item2 != null && item2.Header.ToString() == item1.Header.ToString())
                    {
                        // This raises tabControlTasks_SelectionChanged, which selects the
                        // environment tab with the same header. That tab is already selected, so
                        // no further event fires and the two handlers do not loop.
                        tabControlTasks.SelectedItem = item2;
                        // The Office 365 tab moves the window to the top edge of the screen. Every
                        // other tab centres it in the work area: a 1040-pixel-high work area and
                        // an 800-pixel-high window give Top = 120.
                        if (((TabItem)tabControlTasks.SelectedItem).Header.ToString() == "Office 365")
                            Top = 0;
                        else
                        {
                            var workingArea = System.Windows.SystemParameters.WorkArea;
                            double tlHeight = workingArea.Height;
                            double tlWidth = workingArea.Width;
                            Top = (tlHeight - Height) / 2;
                            Left = (tlWidth - Width) / 2;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors a task tab choice onto the environment tabs. That change fires the environment
        /// handler, so the window is also repositioned when the selection starts here.
        /// </summary>
        private void tabControlTasks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item1 = tabControlTasks.SelectedItem as TabItem;
            if (item1 != null)
            {
                foreach (var obj in this.tabControlEnvironmentConfig.Items)
                {
                    var item2 = obj as TabItem;
                    if (item2 != null && item2.Header.ToString() == item1.Header.ToString())
                    {
                        tabControlEnvironmentConfig.SelectedItem = item2;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A blank OU from the dialog leaves the current OU text as it is.
        /// </summary>
        private void buttonActiveDirectoryOULookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADOULookup win = new ActiveDirectoryADOULookup();
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
            if (!string.IsNullOrWhiteSpace(win.SelectedOu))
            {
                textBoxEnvironmentConfigADOU.Text = win.SelectedOu;
            }
        }

        /// <summary>
        /// Fills the Exchange server box only when the lookup returns a non-blank host name.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            Exchange2010serverLookup win = new Exchange2010serverLookup();
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
            if (!string.IsNullOrWhiteSpace(win.Exchange2010hostname))
            {
                textBoxEnvironmentConfigExchangeServer.Text = win.Exchange2010hostname;
            }
        }

        private void buttonLync2010ServerLookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010FEServerLookup win = new Lync2010FEServerLookup();
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
        }

        private void buttonResourceMailboxLookup_Click(object sender, RoutedEventArgs e)
        {
            // Only a completely empty server name is refused; a name made of spaces passes this
            // check.
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            Exchange2010ResourceMailboxesLookup downloadWindow = new Exchange2010ResourceMailboxesLookup();
            downloadWindow.Owner = this;
            downloadWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            downloadWindow.ShowDialog();
        }

        private void buttonExchange2010ListOwnershipLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // The dialog receives its caption and the server to query. A null SelectedMailbox
            // keeps the existing text; any other value is cast to String.
            Exchange2010MailboxLookup win = new Exchange2010MailboxLookup("Exchange Change Distribution List To Lookup", textBoxEnvironmentConfigExchangeServer.Text);
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
            if (win.SelectedMailbox != null)
            {
                textBoxDistributionListOwnership.Text = (String)win.SelectedMailbox;
            }
        }

        private void buttonExchange2010ForwardEmailToLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // Stores in the static IdentConstants.Sender which lookup is opening, before the
            // window is built. The grant-full-access and distribution-list lookups do not set it,
            // so they leave whatever value was last stored.
            IdentConstants.Sender = "ForwardEmailTo";

            Exchange2010MailboxLookup win = new Exchange2010MailboxLookup("Exchange Forward EMail To Lookup", textBoxEnvironmentConfigExchangeServer.Text);
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
            if (win.SelectedMailbox != null)
            {
                textBoxExchangeForwardEmailto.Text = (String)win.SelectedMailbox;
            }

        }

        private void buttonExchange2010AcceptOnlyFromLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // Same static marker as the forwarding lookup, with a different value; the result goes
            // to the accept-only-from box.
            IdentConstants.Sender = "AcceptMessageOnlyFrom";

            Exchange2010MailboxLookup win = new Exchange2010MailboxLookup("Accept Message Only From Lookup", textBoxEnvironmentConfigExchangeServer.Text);
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
            if (win.SelectedMailbox != null)
            {
                textBoxExchangeAcceptMessageOnlyFrom.Text = (String)win.SelectedMailbox;
            }
        }

        private void buttonExchange2010GrantFullAccessPermissionToLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }
            Exchange2010MailboxLookup win = new Exchange2010MailboxLookup("Exchange Grant Full Access Permission To Lookup", textBoxEnvironmentConfigExchangeServer.Text);
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
            if (win.SelectedMailbox != null)
            {
                textBoxuserconfiggrantfullaccesspermissionto.Text = (String)win.SelectedMailbox;
            }
        }

        /// <summary>
        /// Lists every empty SalesForce admin setting in one warning and unchecks the box if any
        /// are missing. A field counts as missing only when it is non-null and has zero length, so
        /// whitespace passes. If only the token is blank, the message names just the Security Token
        /// path.
        /// </summary>
        private void checkBoxSalesForce_Checked(object sender, RoutedEventArgs e)
        {
            bool fieldsMissing = false;
            string msg = "Required fields for SalesForce User creation: \n \n ";

            if (textBoxSalesForce_AdminUserName.Text != null && textBoxSalesForce_AdminUserName.Text.Length < 1)
            {
                fieldsMissing = true;
                msg += "\n - Environment Config > SalesForce > Admin Username";
            }

            if (PasswordBoxSalesForce_AdminPassword.Password != null && PasswordBoxSalesForce_AdminPassword.Password.Length < 1)
            {
                fieldsMissing = true;
                msg += "\n - Environment Config > SalesForce > Admin Password";
            }

            if (textBoxSalesForce_AdminSecurityToken.Text != null && textBoxSalesForce_AdminSecurityToken.Text.Length < 1)
            {
                fieldsMissing = true;
                msg += "\n - Environment Config > SalesForce > Security Token";
            }

            if (fieldsMissing)
            {
                MessageBox.Show(msg, "Bralafen Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxSalesForce.IsChecked = false;
            }

        }

    }
}
