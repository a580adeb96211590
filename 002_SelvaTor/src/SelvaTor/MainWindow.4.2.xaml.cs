/*
 * Copies the template editor's Exchange and Active Directory control values into a Template object
 * as keyed items, each tagged with a category string. saveExchangeTempalteData records Exchange
 * version, database and policy names, forwarding, permission and quota settings. It also hands the
 * same template to three helpers for extension, custom and UM attributes. saveAdTemplateData
 * records environment settings, address and account options, profile and home folder paths, NIS
 * values and the selected group list. Both methods read control state and call addTemplateItem;
 * beyond that, only a failed expiration-days parse shows a message and moves focus. Check boxes
 * become "True"/"False" strings, format fields come from macroManager definitions, and the default
 * password is stored encrypted.
 */
using System;
using System.DirectoryServices;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {


        /// <summary>
        /// Save Exchange Template Data
        /// </summary>
        /// <param name="tp">Template</param>
        private void saveExchangeTempalteData(Template tp)
        {
            // The selected item is cast, not converted, so the version combo must hold plain
            // strings. A non-string item throws InvalidCastException, while no selection stores
            // null.
            tp.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Exchange 2007", (string)comboBoxTemplate1ExchangeVersion.SelectedItem);
            // A WPF TextBox returns an empty string rather than null when cleared, so this guard
            // and the matching ones below still let blank fields through. Those fields are stored
            // as "" instead of being left out.
            if (textBoxTemplate1Exchange2007MailboxDatabase.Text != null)
            {
                var value = textBoxTemplate1Exchange2007MailboxDatabase.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase", "Exchange 2007", value);

            }
            if (textBoxTemplate1Exchange2007ManagedFolderPolicy.Text != null)
            {
                var value = textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy", "Exchange 2007", value);

            }
            if (textBoxTemplate1Exchange2007ActiveSyncPolicy.Text != null)
            {
                var value = textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy", "Exchange 2007", value);

            }
            // The key has no EnvironmentConfig_ prefix, unlike its neighbours, so anything reading
            // the template back must use exactly "Exchange2010_Server".
            if (textBoxTemplate1Exchange2010server.Text != null)
            {
                var value = textBoxTemplate1Exchange2010server.Text.ToString();
                tp.addTemplateItem("Exchange2010_Server", "Exchange 2010", value);

            }

            if (textBoxTemplate1Exchange2010MailboxDatabase.Text != null)
            {
                var value = textBoxTemplate1Exchange2010MailboxDatabase.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase", "Exchange 2010", value);

            }
            if (textBoxTemplate1Exchange2010ArchiveDatabase.Text != null)
            {
                var value = textBoxTemplate1Exchange2010ArchiveDatabase.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase", "Exchange 2010", value);

            }
            if (textBoxTemplate1Exchange2010RetentionPolicy.Text != null)
            {
                var value = textBoxTemplate1Exchange2010RetentionPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy", "Exchange 2010", value);

            }
            if (textBoxTemplate1Exchange2010AddressBookPolicy.Text != null)
            {
                var value = textBoxTemplate1Exchange2010AddressBookPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_AddressBookPolicy", "Exchange 2010", value);

            }
            if (textBoxTemplate1Exchange2010ActiveSyncPolicy.Text != null)
            {
                var value = textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy", "Exchange 2010", value);

            }
            if (textBoxTemplate1Exchange2010OwaPolicy.Text != null)
            {
                var value = textBoxTemplate1Exchange2010OwaPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_OWAPolicy", "Exchange 2010", value);

            }
            if (textBoxTemplate1Exchange2010ManagedFolderPolicy.Text != null)
            {
                var value = textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy", "Exchange 2010", value);

            }
            // The additional SMTP setting is filed under the "Active Directory" category, not an
            // Exchange one, even though it is an Exchange option.
            if (textBoxTemplate1ExchangeAdditonalSMTP.Text != null)
            {
                var value = textBoxTemplate1ExchangeAdditonalSMTP.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_Additional_SMTP", "Active Directory", value);

            }
            // IsChecked is a nullable bool, so the true and false tests are separate. For an
            // indeterminate (null) check box neither branch runs, and no HiddenFromGAL item is
            // written at all.
            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == true)
            {

                string value = "True";
                tp.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", value);

            }
            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {

                string value = "False";
                tp.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", value);

            }
            // Unlike the paired if-blocks around it, this ternary writes "False" for both
            // unchecked and indeterminate states, so an AutoMapping item is always present.
            tp.addTemplateItem("UserConfig_Exchange_AutoMapping", "Active Directory", (checkBoxTemplate1ExchangeAutoMapping.IsChecked == true) ? "True" : "False");
            if (textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text != null)
            {
                var value = textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto", "Active Directory", value);

            }
            if (textBoxTemplate1GrantThispermission.Text != null)
            {
                var value = textBoxTemplate1GrantThispermission.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_GrantSendasPermissionto", "Active Directory", value);

            }
            if (textBoxTemplate1Forwardto.Text != null)
            {
                var value = textBoxTemplate1Forwardto.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_Forwardto", "Active Directory", value);

            }
            // The same true/false pair as HiddenFromGAL: an indeterminate check box leaves the
            // deliver-to-both item unwritten.
            if (checkBoxTemplate1delivermessagetoboth.IsChecked == true)
            {
                string value = "True";
                tp.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", value);

            }
            if (checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                string value = "False";
                tp.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", value);

            }
            if (textBoxTemplate1ADemployeeID.Text != null)
            {
                var value = textBoxTemplate1ADemployeeID.Text.ToString();
                // Only an employee ID containing a percent sign is kept. Any other text is
                // blanked, so "12345" is saved as "" while "A%B" is saved unchanged; a fixed ID
                // typed here never reaches the template.
                if (!value.Contains("%"))
                {
                    value = "";
                }
                tp.addTemplateItem("UserConfig_AD_employeeID", "Active Directory", value);

            }
            // The three helpers receive the same template and run after the employee ID and before
            // the quota items. The order of items in the template therefore interleaves their
            // output with this method's own items.
            saveADExtensionAttributes(tp);
            saveExchangeCustomAttributes(tp);
            saveExchangeUmAttributes(tp);
            // Quota and retention values are stored as the raw text typed, with no numeric check
            // or unit handling here. Blank boxes produce empty strings.
            if (textBoxTemplate1ExchangeIssueWarningAt.Text != null)
            {
                var value = textBoxTemplate1ExchangeIssueWarningAt.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_IssueWarningAt", "Active Directory", value);

            }
            if (textBoxTemplate1ExchangeArchiveQuota.Text != null)
            {
                var value = textBoxTemplate1ExchangeArchiveQuota.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_ArchiveQuota", "Active Directory", value);

            }
            if (textBoxTemplate1ExchangeArchiveWarningQuota.Text != null)
            {
                var value = textBoxTemplate1ExchangeArchiveWarningQuota.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_ArchiveWarningQuota", "Active Directory", value);

            }
            if (textBoxTemplate1ExchangeProhibitSendAt.Text != null)
            {
                var value = textBoxTemplate1ExchangeProhibitSendAt.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_ProhibitSendAt", "Active Directory", value);

            }
            if (textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text != null)
            {
                var value = textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt", "Active Directory", value);

            }
            if (textBoxTemplate1ExchangeKeepDeletedItemsfor.Text != null)
            {
                var value = textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor", "Active Directory", value);

            }
        }


        /// <summary>
        /// Save various AD Template Data
        /// </summary>
        /// <param name="tp">template data to modify</param>
        private void saveAdTemplateData(Template tp)
        {
            // Save Environment Config
            tp.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);
            // The UPN suffix and domain are copied straight from their text boxes without a null
            // or blank check.
            tp.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", "Active Directory", textBoxTemplate1ADUPNSuffix.Text);
            tp.addTemplateItem("EnvironmentConfig_AD_Domain", "Active Directory", textBoxTemplate1ADDomain.Text);
            // Format strings are taken from macroManager by the text box's field name rather than
            // from the box's Text. The returned definition is dereferenced directly, so every
            // field name used in these lines needs a registered definition.
            tp.addTemplateItem("EnvironmentConfig_AD_UserAccountFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserAccountFormat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_DisplayNameFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1DisplayNameFormat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_Office365_DisplayNameFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1Office365DisplayNameFormat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_UPNformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserUPNformat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_Proxyformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserProxyformat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_CNformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserCNformat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_HomeFolderFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1HomeFolderPath").FormatString);
            // A blank or whitespace-only password writes no item at all. An existing stored
            // password is therefore not replaced with an empty value here.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1DefaultPassword.Password))
            {
                // The password goes into the template only in the form returned by Crypto.encrypt,
                // never as plain text.
                tp.addTemplateItem("EnvironmentConfig_AD_DefaultPassword", "Active Directory", Crypto.encrypt(textBoxTemplate1DefaultPassword.Password));
            }
            tp.addTemplateItem("EnvironmentConfig_AD_MustChangePassword", "Active Directory", checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == true);
            // Only one of the two DC-selection modes is recorded. If neither radio button is
            // checked, no DCselection item is written, yet the DC name below is stored in every
            // case.
            if (radioButtonActiveDirectoryDCAutodiscover.IsChecked == true)
            {
                tp.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "AutoDiscover");
            }
            else if (radioButtonActiveDirectorySpecifyDC.IsChecked == true)
            {
                tp.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "SpecifyDC");
            }
            tp.addTemplateItem("EnvironmentConfig_AD_DC", "Active Directory", textBoxActiveDirectorySpecifyDC.Text);
            // The Exchange version is also written by saveExchangeTempalteData under "Exchange
            // 2007". Here it is written again with the same key but filed under "Active
            // Directory".
            tp.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Active Directory", (string)comboBoxTemplate1ExchangeVersion.SelectedItem);
            // The new-user OU key and value were already written at the start of this method; this
            // line adds the same item a second time.
            tp.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);
            if (textBoxTemplate1Office.Text != null)
            {
                var value = textBoxTemplate1Office.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Office", "Active Directory", value);

            }
            if (textBoxTemplate1Street.Text != null)
            {
                var value = textBoxTemplate1Street.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Street", "Active Directory", value);
            }
            if (textBoxTemplate1City.Text != null)
            {
                var value = textBoxTemplate1City.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_City", "Active Directory", value);
            }
            if (textBoxTemplate1State.Text != null)
            {
                var value = textBoxTemplate1State.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_State", "Active Directory", value);
            }
            if (textBoxTemplate1ZipCode.Text != null)
            {
                var value = textBoxTemplate1ZipCode.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Zip", "Active Directory", value);
            }
            // SelectedItem is null when no country is chosen. The check skips the item then, and
            // ToString is used only on an actual selection.
            if (comboBoxTemplate1Country.SelectedItem != null)
            {
                var value = comboBoxTemplate1Country.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_Country", "Active Directory", value);
            }
            // Same true/false pattern as the Exchange check boxes: an indeterminate
            // AccountDisabled box writes no item. The password-never-expires pair below behaves
            // the same way.
            if (checkBoxTemplate1AccountDisabled.IsChecked == true)
            {
                string value = "True";
                tp.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", value);
            }
            if (checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                string value = "False";
                tp.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", value);
            }
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == true)
            {
                string value = "True";
                tp.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", value);
            }
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                string value = "False";
                tp.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", value);
            }
            // Written as a ternary, so UserCannotChangePassword is always stored, with null
            // treated as "False".
            tp.addTemplateItem("UserConfig_AD_UserCannotChangePassword", "Active Directory", (checkBoxTemplate1ADPasswordUserCannotChange.IsChecked == true) ? "True" : "False");
            // Expiration days are recorded only when the after-days radio is checked and the box
            // holds non-blank text. In every other case only AccountExpireAfterIsSet = "false" is
            // written.
            if (radioTemplate1ExpiraionAfterDays.IsChecked == true && !String.IsNullOrWhiteSpace(textBoxTemplate1ExpirationInDays.Text))
            {
                try
                {
                    // Int32.Parse rejects non-numeric text and values outside the int range. For
                    // example, "30" stores 30 and sets the flag, while "abc" or "99999999999"
                    // throws and lands in the catch.
                    int value = Int32.Parse(textBoxTemplate1ExpirationInDays.Text);
                    tp.addTemplateItem("UserConfig_AD_AccountExpireAfterDays", "Active Directory", value);
                    // This flag uses lowercase "true"/"false" strings, unlike the capitalised
                    // "True"/"False" used by the check box items.
                    tp.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "true");
                }
                catch (Exception)
                {
                    // On a parse failure, neither the days nor the IsSet flag is written, because
                    // the else branch is not reached. The method then carries on saving the
                    // remaining fields rather than stopping.
                    MessageBox.Show("Invalid expiration days");
                    textBoxTemplate1ExpirationInDays.Focus();
                }
            }
            else
            {
                tp.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "false");
            }


            if (textBoxTemplate1Company.Text != null)
            {
                var value = textBoxTemplate1Company.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Company", "Active Directory", value);
            }
            if (textBoxTemplate1Department.Text != null)
            {
                var value = textBoxTemplate1Department.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Department", "Active Directory", value);
            }
            if (textBoxTemplate1Manager.Text != null)
            {
                var value = textBoxTemplate1Manager.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Manager", "Active Directory", value);
            }
            if (textBoxTemplate1Fax.Text != null)
            {
                var value = textBoxTemplate1Fax.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Fax", "Active Directory", value);
            }
            if (textBoxTemplate1IPphone.Text != null)
            {
                var value = textBoxTemplate1IPphone.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_IPPhone", "Active Directory", value);

            }
            // E-mail uses IsNullOrWhiteSpace, so a blank address adds no item, unlike most fields
            // here which store "".
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1EMail.Text))
            {
                var value = textBoxTemplate1EMail.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_EMail", "Active Directory", value);

            }
            if (textBoxTemplate1ADUserProfilePath.Text != null)
            {
                var value = textBoxTemplate1ADUserProfilePath.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_UserProfilePath", "Active Directory", value);

            }

            tp.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", textBoxTemplate1ADUserProfileLogonScript.Text);
            if (comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                var value = comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_Profile_Permission", "Active Directory", value);

            }
            if (textBoxTemplate1ADUserProfileLogonScript.Text != null)
            {
                var value = textBoxTemplate1ADUserProfileLogonScript.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", value);

            }
            // Each RAS radio that is checked writes its own value under the same key. With none
            // checked, no RAS item is stored.
            if (radioButtonTemplate1ADRASAllowAccess.IsChecked == true)
            {
                string value = "AllowAccess";
                tp.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", value);
            }
            if (radioTemplate1ADRASDenyAccess.IsChecked == true)
            {
                string value = "DenyAccess";
                tp.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", value);
            }
            if (radioButtonTemplate1ADRASThroughPolicy.IsChecked == true)
            {
                string value = "ThroughPolicy";
                tp.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", value);
            }
            if (textBoxTemplate1ADdepartmentNumber.Text != null)
            {

                var value = textBoxTemplate1ADdepartmentNumber.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_departmentNumber", "Active Directory", value);

            }
            // Employee type is skipped when blank, instead of being stored as an empty string like
            // department number and division.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1ADemployeeType.Text))
            {
                tp.addTemplateItem("UserConfig_AD_employeeType", "Active Directory", textBoxTemplate1ADemployeeType.Text);
            }
            if (textBoxTemplate1ADdivision.Text != null)
            {
                var value = textBoxTemplate1ADdivision.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_division", "Active Directory", value);

            }
            // Drive letters come from combo selections. An empty selection skips the item, while
            // the path text boxes alongside always store their text.
            if (comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                var value = comboBoxTemplate1HomeFolderDrive.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_HomeFolder_Drive", "Active Directory", value);
            }
            if (textBoxTemplate1HomeFolderPath.Text != null)
            {

                var value = textBoxTemplate1HomeFolderPath.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_HomeFolder_Path", "Active Directory", value);

            }
            if (comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem != null)
            {
                var value = comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_RDPHomeFolder_Drive", "Active Directory", value);
            }
            if (textBoxTemplate1AdUserRdpHomeFolderPath.Text != null)
            {

                var value = textBoxTemplate1AdUserRdpHomeFolderPath.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_RDPHomeFolder_Path", "Active Directory", value);

            }
            if (textBoxTemplate1ADUserRdpProfilePath.Text != null)
            {

                var value = textBoxTemplate1ADUserRdpProfilePath.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_RDPProfile_Path", "Active Directory", value);

            }
            if (textBoxTemplate1ADWebpage.Text != null)
            {

                var value = textBoxTemplate1ADWebpage.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Webpage", "Active Directory", value);

            }
            if (comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                var value = comboBoxTemplate1HomeFolderPermission.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_HomeFolder_Permission", "Active Directory", value);
            }
            if (textBoxTemplate1Notes.Text != null)
            {
                var value = textBoxTemplate1Notes.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Notes", "Active Directory", value);
            }
            if (textBoxTemplate1Description.Text != null)
            {
                var value = textBoxTemplate1Description.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Description", "Active Directory", value);
            }
            // NIS domain and group are cast from the selected items, so they store null when
            // nothing is selected and need string items to avoid InvalidCastException.
            tp.addTemplateItem("UserConfig_AD_NIS_Domain", "Active Directory", (string)comboBoxTemplate1NisDomain.SelectedItem);
            tp.addTemplateItem("UserConfig_AD_NIS_Group", "Active Directory", (string)comboBoxTemplate1NisGroup.SelectedItem);
            tp.addTemplateItem("UserConfig_AD_NIS_LoginShell", "Active Directory", textBoxTemplate1NisLoginShell.Text);
            tp.addTemplateItem("UserConfig_AD_NIS_HomeDirectory", "Active Directory", textBoxTemplate1NisHomeFolder.Text);
            // An empty group list stores UserConfig_ADGroup as "" and writes no
            // UserConfig_ADGroupCount item.
            if (listBoxTemplate1AdSelectedGroups.Items.Count != 0)
            {
                // The count is taken from all list items, including blank ones that the loop below
                // drops. The stored count can therefore exceed the number of names in the group
                // string.
                var listItemsCount = listBoxTemplate1AdSelectedGroups.Items.Count.ToString();
                tp.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", listItemsCount);

                string groupsString = "";
                string groupName = "";
                // The loop visits indexes 0 through Count - 1, appending each non-blank name
                // followed by a comma. Items "Sales", "", "IT" give the count "3" and the string
                // "Sales,IT," with its trailing comma kept.
                for (int k = 0; k <= listBoxTemplate1AdSelectedGroups.Items.Count - 1; k++)
                {
                    groupName = listBoxTemplate1AdSelectedGroups.Items[k].ToString();
                    if (!String.IsNullOrWhiteSpace(groupName))
                    {
                        groupsString = groupsString + groupName + ",";
                    }
                }
                // The whole selection is stored as one comma-separated string rather than one item
                // per group, so a group name containing a comma cannot be told apart when the
                // string is split.
                tp.addTemplateItem("UserConfig_ADGroup", "Active Directory", groupsString);

            }
            else
            {
                tp.addTemplateItem("UserConfig_ADGroup", "Active Directory", "");
            }
        }


    }
}
