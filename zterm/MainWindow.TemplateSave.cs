/*
 * Copies the settings shown in the main window into the template picked in the template combo box,
 * then saves them through the settings singleton. It also resets the window's fields and rebuilds
 * the AD group list from a saved template. The save handler reads each control in turn and stores
 * it as a named template item: text as strings, check states as bools, and passwords as the output
 * of PasswordEncoder. Lists are stored in one of two ways: AD groups as a single comma-joined
 * string, and resource mailboxes as numbered keys plus a count. That comma-joined group string is
 * the format populateGroups later splits apart, so the two methods must agree on it.
 * Clear_UI_Fields sets many of the same controls back to empty, unchecked or unselected.
 */
using System;
using SelvaTor;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;

namespace ZTerm
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds one template item per control and only then persists, so the settings store is
        /// written once per click rather than once per item. Keys are a mix of string literals and
        /// IdentConstants members; a key that is renamed here must match whatever reads it back.
        /// </summary>
        private void MenuItem_ClickSaveConfiguration(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null when no template is selected. In that case the handler returns
            // at once: nothing is stored, nothing is saved, and no message box appears.
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
                return;

            /****************************************************************************
             *Environment Configration
             ****************************************************************************/
            template.addTemplateItem("EnvConfigADTermOU", textBoxEnvironmentConfigADOU.Text);


            // The password box's contents are never stored directly; only the string returned by
            // EncryptWithByteArray goes into the template.
            PasswordEncoder.PasswordEncoder pe = new PasswordEncoder.PasswordEncoder();
            string encrypted = pe.EncryptWithByteArray(textBoxEnvironmentConfigADPassword.Password.ToString());
            template.addTemplateItem("EnvConfigADResetPassword", encrypted);

            // IsChecked is a nullable bool, so a check box in the indeterminate (null) state is
            // saved as false. The same `?? false` pattern is used for every check box and radio
            // button below.
            template.addTemplateItem("TasksADDisableADAccount", checkBoxDisableADaccount.IsChecked ?? false);

            template.addTemplateItem("TasksADResetADPassword", checkBoxResetActiveDirectoryPassword.IsChecked ?? false);

            template.addTemplateItem("TasksADMoveToTermedOU", checkBoxMoveUserstoTermedUsersOU.IsChecked ?? false);

            template.addTemplateItem("TasksADRemoveGroups", checkBoxRemoveADGroupMembership.IsChecked ?? false);

            template.addTemplateItem("TasksADClearManager", checkBoxClearADManagerField.IsChecked ?? false);

            template.addTemplateItem("TasksADDescription", textBoxDescription.Text);

            template.addTemplateItem("TasksADNotes", textBoxNotes.Text);

            template.addTemplateItem("TasksADRemoveAccount", checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked ?? false);

            // The selected version is cast to string. When nothing is selected the cast yields
            // null, and that null is what gets passed to addTemplateItem.
            template.addTemplateItem(SelvaTor.IdentConstants.EnvConfigExchangeServerVersion, (string)comboBoxEnvironmentConfigExchangeVersion.SelectedItem);
            template.addTemplateItem("EnvConfigExchange2010Server", textBoxEnvironmentConfigExchangeServer.Text);

            // The group count key is written only when the list has entries. An empty list writes
            // just an empty group string.
            if (listBoxADgroups.Items.Count != 0)
            {
                // The count is the number of list box rows, including any blank rows that the loop
                // below skips. It can therefore be larger than the number of names in the joined
                // string.
                string g_count = listBoxADgroups.Items.Count.ToString();

                template.addTemplateItem("UserConfig_ADGroupCount", g_count);

                // Each kept name is followed by a comma, so the string ends with one. For example,
                // rows "Sales", " " and "HR" give "Sales,HR,".
                String list = "";
                String item = "";

                for (int i = 0; i <= listBoxADgroups.Items.Count - 1; i++)
                {
                    item = listBoxADgroups.Items[i].ToString();

                    // Rows that are empty or whitespace-only fall into the empty branch and are
                    // left out of the joined string.
                    if (String.IsNullOrWhiteSpace(item))
                    { }
                    else
                        list = list + item + ",";
                }

                // The trailing comma is harmless on reload, because populateGroups splits with
                // RemoveEmptyEntries and so the final empty piece is dropped.
                template.addTemplateItem("UserConfig_ADGroup", list);
            }
            else
            {
                // An empty string here makes populateGroups produce an empty list box.
                template.addTemplateItem("UserConfig_ADGroup", "");
            }
            template.addTemplateItem(IdentConstants.TasksExchange2010MeetingCancelationMessage, textBoxMeetingCancelationMessage.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010MoveMailboxTo, textBoxMoveMailboxTo.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010DisableOutlookWebApp, checkBoxDisableOutlookWebApp.IsChecked ?? false);


            template.addTemplateItem(IdentConstants.TasksExchange2010DisableExchangeActiveSync, checkBoxDisableExchangeActiveSync.IsChecked ?? false);


            template.addTemplateItem(IdentConstants.TasksExchange2010DisableMAPI, checkBoxDisableMAPI.IsChecked ?? false);


            template.addTemplateItem(IdentConstants.TasksExchange2010DisablePOP3, checkBoxDisablePOP3.IsChecked ?? false);


            template.addTemplateItem(IdentConstants.TasksExchange2010DisableIMAP4, checkBoxDisableIMAP4.IsChecked ?? false);

            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute1, textBoxTemplate1ExchangeCustomAttribute1.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute2, textBoxTemplate1ExchangeCustomAttribute2.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute3, textBoxTemplate1ExchangeCustomAttribute3.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute4, textBoxTemplate1ExchangeCustomAttribute4.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute5, textBoxTemplate1ExchangeCustomAttribute5.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute6, textBoxTemplate1ExchangeCustomAttribute6.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute7, textBoxTemplate1ExchangeCustomAttribute7.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute8, textBoxTemplate1ExchangeCustomAttribute8.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute9, textBoxTemplate1ExchangeCustomAttribute9.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute10, textBoxTemplate1ExchangeCustomAttribute10.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute11, textBoxTemplate1ExchangeCustomAttribute11.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute12, textBoxTemplate1ExchangeCustomAttribute12.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute13, textBoxTemplate1ExchangeCustomAttribute13.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute14, textBoxTemplate1ExchangeCustomAttribute14.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeCustomAttribute15, textBoxTemplate1ExchangeCustomAttribute15.Text);


            // The PIN text is stored as plain text, unlike the password fields, which go through
            // PasswordEncoder.
            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeUMPIN, TextBoxExchangeUMPIN.Text);


            template.addTemplateItem(IdentConstants.TasksExchange2010ExchangeUMPINExpired, CheckBoxExchangeUMPINExpired.IsChecked ?? false);


            template.addTemplateItem(IdentConstants.TaskstextBoxCopyProfilePathto, textBoxCopyProfilePathto.Text);


            template.addTemplateItem(IdentConstants.TaskscheckBoxCopyProfilePathto, checkBoxCopyProfilePathto.IsChecked ?? false);

            // The run-at value is written only when something is selected. With no selection this
            // key is not touched during this save.
            if (comboBoxTemplate1CustomScriptRunAt.SelectedItem != null)
            {
                template.addTemplateItem(IdentConstants.TasksCustomScriptRunAt, (String)comboBoxTemplate1CustomScriptRunAt.SelectedItem);
            }

            // Resource mailboxes
            String o = "";
            // Each mailbox gets its own key made of the ResourceMailboxes prefix with the row
            // index appended. Three rows give keys ending in 0, 1 and 2.
            for (int i = 0; i <= comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count - 1; i++)
            {
                o = comboBoxEnvironmentConfigExchangeResourceMailboxes.Items[i].ToString();
                var ea = o;
                template.addTemplateItem(IdentConstants.ResourceMailboxes + i, ea);
            }

            // The count is written after the numbered keys and tells a reader how many indexed
            // keys this save produced. Zero rows give "0" and no numbered keys.
            template.addTemplateItem(IdentConstants.ResourceMailboxesCount,
                comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count.ToString());

            /****************************************************************************
             *User Configration - > Excahnge
             ****************************************************************************/
            template.addTemplateItem("TasksExchangeChangeDLOwner", textBoxDistributionListOwnership.Text);

            template.addTemplateItem("TasksExchange2010SetOOO", textBoxExchangeSetOutofOfficeTo.Text);

            template.addTemplateItem("TasksExchange2010ClearOOO", checkBoxExchangeClearOutofOfficeMessage.IsChecked ?? false);

            template.addTemplateItem("TasksExchange2010RemoveCalItems", checkBoxRemoveCalendarItems.IsChecked ?? false);

            template.addTemplateItem(IdentConstants.TasksExchange2010CancelMeetings, checkBoxCancelMeetings.IsChecked ?? false);

            // This writes the same key with the same check box value as the RemoveCalItems line a
            // few lines above.
            template.addTemplateItem("TasksExchange2010RemoveCalItems", checkBoxRemoveCalendarItems.IsChecked ?? false);

            template.addTemplateItem("TasksExchangeForwardEmailcheckbox", checkBoxExchangeForwardEmailTo.IsChecked ?? false);

            template.addTemplateItem("TasksExchangeForwardEmailto", textBoxExchangeForwardEmailto.Text);

            template.addTemplateItem("TasksExchangeForwardEmailtoADmanager", checkBoxForwardEmailToManager.IsChecked ?? false);

            template.addTemplateItem("TasksExchangeGrantFullAccessto", textBoxuserconfiggrantfullaccesspermissionto.Text);

            template.addTemplateItem("TasksExchangeGrantFullAccesstoADManager", checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked ?? false);

            template.addTemplateItem("TasksExchangeDisableMailbox", checkBoxExchangeDisableMailbox.IsChecked ?? false);

            template.addTemplateItem(IdentConstants.TasksExchangeRemoveMobiblePhonePartership, checkBoxExchangeRemoveMobiblePhonePartership.IsChecked ?? false);

            template.addTemplateItem(IdentConstants.TasksExchangePerformaRemoteWipe, checkBoxExchangePerformaRemoteWipe.IsChecked ?? false);

            template.addTemplateItem("TasksExchangeExportToPST", checkBoxExchangeExportMailboxToPST.IsChecked ?? false);

            template.addTemplateItem("TasksExchangeHideFromGAL", checkBoxExchangeHideFromGlobalAddressList.IsChecked ?? false);

            /****************************************************************************
             *User Configration -> File Sever
             ****************************************************************************/
            template.addTemplateItem("EnvConfigFileHomeFolerDestPath", textBoxMoveHomeFolderTo.Text);

            /****************************************************************************
             *User Configration -> Lync
             ****************************************************************************/
            template.addTemplateItem("EnvConfigLyncLyncServer", textBoxEnvironmentConfigLyncServer.Text);

            template.addTemplateItem("TasksLyncDisableLync", checkBoxLyncDisableLyncAccount.IsChecked ?? false);
            /****************************************************************************
             *File Configration
             ****************************************************************************/
            template.addTemplateItem("EnvConfigFilePSTDestPath", textBoxEnvironmentConfigExchangePSTExportPath.Text);

            template.addTemplateItem("EnvConfigFileExporttoxml", checkBoxFileExportUserSettingsToXML.IsChecked ?? false);

            template.addTemplateItem("TasksFileMoveHomeFolder", checkBoxFileMoveHomeFolder.IsChecked ?? false);

            template.addTemplateItem("TasksFileRunCustomScript", checkBoxFileRunCustomScripts.IsChecked ?? false);

            template.addTemplateItem("TasksFileCustomScriptPath", textBoxTasksFileScriptPath.Text);

            template.addTemplateItem("TasksFileScriptArgument", textBoxFileScriptArgument.Text);

            // The two script-argument radio buttons are saved as separate bools, so a template
            // records which of the two was chosen. If neither is checked, both are saved as false.
            template.addTemplateItem(IdentConstants.TasksScriptArgumentSAMACcount, radioButtonFileSamAccountName.IsChecked ?? false);

            template.addTemplateItem(IdentConstants.TasksScriptArgumentCustom, radioButtonFileCustom.IsChecked ?? false);

            /****************************************************************************
             * Office 365Configration
             ****************************************************************************/
            template.addTemplateItem(IdentConstants.EnvConfigOffice365UserID, textBoxEnvConfigOffice365UserID.Text);
            // A fresh encoder is created for each password field. The Office 365 admin password,
            // the Office 365 reset password and the SalesForce password are each stored only in
            // encoded form.
            pe = new PasswordEncoder.PasswordEncoder();
            encrypted = pe.EncryptWithByteArray(textBoxEnvConfigOffice365Password.Password.ToString());
            template.addTemplateItem(IdentConstants.EnvConfigOffice365Password, encrypted);
            template.addTemplateItem(IdentConstants.EnvConfigOffice365UPNsuffix, textBoxEnvConfigOffice365UPNsuffix.Text);
            template.addTemplateItem(IdentConstants.EnvConfigOffice365AccountSkuId, textBoxEnvConfigOffice365AccountSkuId.Text);

            pe = new PasswordEncoder.PasswordEncoder();
            encrypted = pe.EncryptWithByteArray(textBoxTaskConfigOffice365ResetPassword.Password.ToString());
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ResetPassword, encrypted);

            template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveLicense,
                checkBoxTaskConfigOffice365RemoveLicense.IsChecked ?? false);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveUser,
                checkBoxTaskConfigOffice365RemoveUser.IsChecked ?? false);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL,
                checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked ?? false);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ChangeDLOwnerto,
                textBoxTaskConfigOffice365ChangeDLOwnerto.Text);
            // This key is filled from textBoxTaskConfigOffice365SetCustomAttribute5to.
            template.addTemplateItem(IdentConstants.TaskConfigOffice365SetCustomAttribute,
                textBoxTaskConfigOffice365SetCustomAttribute5to.Text);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365SetOOOto,
                textBoxTaskConfigOffice365SetOOOto.Text);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ForwardEmailTo,
                textBoxTaskConfigOffice365ForwardEmailTo.Text);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365ClearOOO,
                checkBoxTaskConfigOffice365ClearOOO.IsChecked ?? false);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365RemoveCalendarItems,
                checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked ?? false);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365GrantFullAccessPermissionTo,
                textBoxTaskConfigOffice365GrantFullAccessPermissionTo.Text);
            /****************************************************************************
             * SalesForce
            ****************************************************************************/
            template.addTemplateItem(IdentConstants.EnvConfigSalesForceAdminUser, textBoxSalesForce_AdminUserName.Text);

            pe = new PasswordEncoder.PasswordEncoder();
            encrypted = pe.EncryptWithByteArray(PasswordBoxSalesForce_AdminPassword.Password.ToString());
            template.addTemplateItem(IdentConstants.EnvConfigSalesForceAdminPassword, encrypted);

            // The security token is stored as typed, without going through PasswordEncoder.
            template.addTemplateItem(IdentConstants.EnvConfigSalesForceSecurityToken, textBoxSalesForce_AdminSecurityToken.Text);

            template.addTemplateItem(IdentConstants.TaskConfigSalesForceDisableUser, checkBoxSalesForceDisableUser.IsChecked ?? false);

            /*****************************************************************************/
            PersistSetting.getInstance().SaveSetting();

            // The confirmation shows the template's Name. It is reached only after the persist
            // call above returns, so an exception during saving prevents this message.
            System.Windows.MessageBox.Show("Configuration saved to " + template.Name + ".",
                "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        /// <summary>
        /// Choosing the custom-argument option empties the argument box, so the user starts the
        /// custom argument from blank.
        /// </summary>
        private void radioButtonFileCustom_Checked(object sender, RoutedEventArgs e)
        {
            textBoxFileScriptArgument.Text = "";
        }

        /// <summary>
        /// Puts the listed controls back to a blank state: text and password boxes become empty,
        /// check and radio boxes become unchecked, and the Exchange version combo loses its
        /// selection. It does not touch every control that the save handler reads; for example, the
        /// AD group list box is not cleared here.
        /// </summary>
        public void Clear_UI_Fields()
        {
            textBoxEnvironmentConfigADOU.Clear();
            textBoxEnvironmentConfigADPassword.Password = "";
            checkBoxDisableADaccount.IsChecked = false;
            checkBoxResetActiveDirectoryPassword.IsChecked = false;
            checkBoxMoveUserstoTermedUsersOU.IsChecked = false;
            checkBoxRemoveADGroupMembership.IsChecked = false;
            checkBoxClearADManagerField.IsChecked = false;
            textBoxDescription.Text = "";
            textBoxNotes.Text = "";
            checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked = false;

            // An index of -1 leaves the combo box with no selected item. A save made right
            // afterwards would store null for the Exchange version.
            comboBoxEnvironmentConfigExchangeVersion.SelectedIndex = -1;
            textBoxEnvironmentConfigResourceMailboxesAdd.Text = "";
            textBoxEnvironmentConfigExchangeServer.Text = "";
            // Removes every resource mailbox row. A save made right afterwards would write no
            // numbered mailbox keys and a count of "0".
            comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Clear();
            textBoxDistributionListOwnership.Text = "";
            textBoxTemplate1ExchangeCustomAttribute5.Text = "";
            textBoxExchangeSetOutofOfficeTo.Text = "";
            checkBoxExchangeForwardEmailTo.IsChecked = false;
            textBoxExchangeForwardEmailto.Text = "";
            textBoxuserconfiggrantfullaccesspermissionto.Text = "";
            checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked = false;
            checkBoxExchangeHideFromGlobalAddressList.IsChecked = false;
            checkBoxExchangeRemoveMobiblePhonePartership.IsChecked = false;
            checkBoxExchangePerformaRemoteWipe.IsChecked = false;
            checkBoxExchangeClearOutofOfficeMessage.IsChecked = false;
            checkBoxRemoveCalendarItems.IsChecked = false;
            checkBoxCancelMeetings.IsChecked = false;
            checkBoxExchangeDisableMailbox.IsChecked = false;
            checkBoxForwardEmailToManager.IsChecked = false;
            checkBoxExchangeExportMailboxToPST.IsChecked = false;
            textBoxEnvironmentConfigLyncServer.Text = "";
            checkBoxLyncDisableLyncAccount.IsChecked = false;
            textBoxMoveHomeFolderTo.Text = "";
            checkBoxFileExportUserSettingsToXML.IsChecked = false;
            textBoxEnvironmentConfigExchangePSTExportPath.Text = "";
            checkBoxFileMoveHomeFolder.IsChecked = false;
            checkBoxFileRunCustomScripts.IsChecked = false;
            textBoxTasksFileScriptPath.Text = "";
            // Both radio buttons are unchecked, so neither argument mode is chosen until the user
            // picks one.
            radioButtonFileSamAccountName.IsChecked = false;
            radioButtonFileCustom.IsChecked = false;
            textBoxFileScriptArgument.Text = "";

        }

        /// <summary>
        /// Rebuilds the AD group list box from the template's comma-joined group string, which is
        /// the format written by the save handler. Clearing the list first means groups from a
        /// previously shown template do not remain.
        /// </summary>
        private void populateGroups(Template template)
        {
            listBoxADgroups.Items.Clear();

            // Reads the joined group string, not the count key. The count key is not used when
            // rebuilding the list.
            TemplateItem g_count = template.getTemplateItem("UserConfig_ADGroup");

            // If the template has no group item, an empty string is used, which produces no
            // groups. Otherwise the stored value is cast to string, matching how the save handler
            // stored it.
            String temp_Groups = (g_count == null) ? "" : (String)g_count.Value;

            // RemoveEmptyEntries drops the piece after the trailing comma and any piece between
            // two adjacent commas. For example, "Sales,HR," gives two rows, Sales and HR, and ""
            // gives none.
            string[] groups = temp_Groups.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            String temp;
            foreach (String group in groups)
            {
                temp = group;

                // Every non-empty piece produced by the split is added exactly as it is, with no
                // trimming.
                listBoxADgroups.Items.Add(temp);
            }
        }
    }
}
