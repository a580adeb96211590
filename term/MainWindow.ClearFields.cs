/*
 * Resets the termination settings screen to a blank state and refills the Active Directory group
 * list from a template. Clear_UI_Fields empties the text and password boxes and unchecks the check
 * boxes and radio buttons in the Active Directory, Exchange, Lync and file areas. It also removes
 * any Exchange version selection and every resource mailbox entry. It leaves the AD group list box
 * alone; populateGroups clears that list itself before it splits the template's comma-joined group
 * value back into entries.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;


using Microsoft.Win32;
using System.Xml.Serialization;


namespace SelvaTor
{
    public partial class MainWindow : Window
    {


        /// <summary>
        /// clear out all the fields
        /// </summary>
        public void Clear_UI_Fields()
        {
            //Active Directory            
            this.textBoxEnvironmentConfigADOU.Clear();
            this.textBoxEnvironmentConfigADDomain.Clear();
            this.textBoxEnvironmentConfigADPassword.Password = "";
            checkBoxDisableADaccount.IsChecked = false;
            checkBoxResetActiveDirectoryPassword.IsChecked = false;
            checkBoxMoveUserstoTermedUsersOU.IsChecked = false;
            checkBoxRemoveADGroupMembership.IsChecked = false;
            checkBoxClearADManagerField.IsChecked = false;
            textBoxDescription.Text = "";
            textBoxNotes.Text = "";
            checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked = false;

            // Exchnage
            comboBoxEnvironmentConfigExchangeVersion.SelectedIndex = -1;
            textBoxEnvironmentConfigResourceMailboxesAdd.Text = "";
            textBoxEnvironmentConfigExchangeServer.Text = "";
            // With the list emptied, saveCurrentTemplate writes no numbered resource mailbox items
            // and stores the count as "0".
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
            radioForwardEmailToManager.IsChecked = false;
            checkBoxExchangeExportMailboxToPST.IsChecked = false;
            checkBoxExchangeExportArchiveMailboxToPST.IsChecked = false;
            checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked = false;

            // Lync
            this.textBoxEnvironmentConfigLyncServer.Text = "";
            checkBoxLyncDisableLyncAccount.IsChecked = false;






            // Files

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
        /// Rebuilds the AD group list box from the template's "UserConfig_ADGroup" value, which
        /// saveCurrentTemplate writes as names each followed by a comma.
        /// </summary>
        private void populateGroups(Template template)
        {
            // Clearing first keeps groups from an earlier template from mixing with the new ones.
            listBoxADgroups.Items.Clear();
            TemplateItem item = template.getTemplateItem("UserConfig_ADGroup");
            // A missing item becomes "", and splitting "" gives one empty string, so the list gets
            // one blank entry. A saved value such as "A,B," splits into "A", "B" and "", which
            // adds a trailing blank entry; saveCurrentTemplate skips whitespace entries, so blanks
            // are not written back.
            string[] groups = ((item == null) ? "" : item.Value.ToString()).Split(',');
            foreach (string group in groups)
            {
                listBoxADgroups.Items.Add(group);
            }
        }

     
    }
}
