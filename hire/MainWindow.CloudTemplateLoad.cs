/*
 * Copies the values saved in a Template into this window's SalesForce, Office 365 and Google
 * controls and fills the selected-group list boxes from comma-separated values. Each value is
 * found by its key through getTemplateItem and is then shown as text, picked in a combo box,
 * checked or unchecked in a check box, or passed to Crypto.decrypt before it goes into a password
 * box. The create-accounts click handler runs a set of checks, builds a HireData from the UI and
 * either asks for confirmation or expands macros first, then hands the data to backgroundWorker.
 * expandMacroProperties rewrites the AD property map in two passes, first collecting new values
 * and then writing them back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace SelvaTor
{
    public partial class MainWindow
    {
        #region SalesForce
        /// <summary>
        /// Fills the SalesForce controls from the template, and the WebEx time zone as well. A
        /// missing key gives "" for text boxes. Combo boxes, check boxes and password boxes are
        /// changed only when the stored text matches a known form, so unmatched or missing values
        /// leave whatever those controls showed before. The method ends with no return value, and
        /// the only thing it changes is the controls.
        /// </summary>
        private void switchSalsForceTempalteData(Template template)
        {
            // One variable is reused for every lookup, and each getTemplateItem call replaces the
            // value it held.
            TemplateItem item = null;

            #region EnvironmentConfig
            item = template.getTemplateItem("EnvironmentConfig_SalesForce_AdminUserName");
            // A missing item sets the text box to the empty string, so the value from a previously
            // loaded template does not stay behind.
            textBoxSalesForce_AdminUserName.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_SalesForce_AdminPassword");
            var adminPassword = item == null ? "" : item.Value.ToString();
            // A length of 0 or 1 skips decryption and leaves the password box as it was. For
            // example, a stored value of one character is ignored and not decrypted.
            if (adminPassword.Length > 1)
            {
                string decrypted = Crypto.decrypt(adminPassword);
                PasswordBoxSalesForce_AdminPassword.Password = decrypted;
            }

            item = template.getTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken");
            var AdminSecurityToken = item == null ? "" : item.Value.ToString();
            // This uses the same length-over-one rule as the admin password, but the decrypted
            // token goes into a plain TextBox, not a PasswordBox.
            if (AdminSecurityToken.Length > 1)
            {
                string decrypted = Crypto.decrypt(AdminSecurityToken);
                textBoxSalesForce_AdminSecurityToken.Text = decrypted;
            }
            #endregion

            #region Users
            item = template.getTemplateItem("UserConfig_SalesForce_AliasFormat");
            // With no item, the alias format falls back to the Custom constant. Otherwise the raw
            // Value object is given to SelectedItem, not its string form, so the selection depends
            // on that object matching an item in the combo box.
            comboBoxSalesForce_AliasFormat.SelectedItem = (item == null) ? IdentConstants.SalesForce_AliasFormat_Custom : item.Value;

            item = template.getTemplateItem("UserConfig_SalesForce_EmailFormat");
            var emailFormat = item == null ? "" : item.Value.ToString();
            // The stored text has the form of a ComboBoxItem turned into a string: the type name,
            // a colon and then its content. Each known content maps to a fixed index. If no line
            // matches, including for a missing item, SelectedIndex is left unchanged.
            if (emailFormat == "System.Windows.Controls.ComboBoxItem: Custom") comboBoxSalesForce_EmailFormat.SelectedIndex = 0;
            if (emailFormat == "System.Windows.Controls.ComboBoxItem: Use Exchange Email Address") comboBoxSalesForce_EmailFormat.SelectedIndex = 1;
            if (emailFormat == "System.Windows.Controls.ComboBoxItem: Use Office 365 Email Address") comboBoxSalesForce_EmailFormat.SelectedIndex = 2;

            item = template.getTemplateItem("UserConfig_SalesForce_UsernameFormat");
            var usernameFormat = item == null ? "" : item.Value.ToString();
            // The username format uses the same three choices and the same index order as the
            // email format just above.
            if (usernameFormat == "System.Windows.Controls.ComboBoxItem: Custom") comboBoxSalesForce_UsernameFormat.SelectedIndex = 0;
            if (usernameFormat == "System.Windows.Controls.ComboBoxItem: Use Exchange Email Address") comboBoxSalesForce_UsernameFormat.SelectedIndex = 1;
            if (usernameFormat == "System.Windows.Controls.ComboBoxItem: Use Office 365 Email Address") comboBoxSalesForce_UsernameFormat.SelectedIndex = 2;

            item = template.getTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat");
            var CommunityNicknameFormat = item == null ? "" : item.Value.ToString();
            // Five nickname choices map to indexes 0 to 4. These indexes must stay in step with
            // the order of the combo box items, because the match is made by position and not by
            // value.
            if (CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Custom") comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 0;
            if (CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use SamAccountName/unique username_CompanyName") comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 1;
            if (CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use FirstName.LastName_CompanyName") comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 2;
            if (CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use FirstInitialLastName_CompanyName") comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 3;
            if (CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use FirstNameLastName_CompanyName") comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 4;

            item = template.getTemplateItem("UserConfig_SalesForce_PasswordSetting");
            var PasswordSetting = item == null ? "" : item.Value.ToString();
            // Only two password choices are recognised. Any other text leaves the current
            // selection in place.
            if (PasswordSetting == "System.Windows.Controls.ComboBoxItem: Generate new password and notify user") comboBoxSalesForce_PasswordSetting.SelectedIndex = 0;
            if (PasswordSetting == "System.Windows.Controls.ComboBoxItem: Set Default Password") comboBoxSalesForce_PasswordSetting.SelectedIndex = 1;

            item = template.getTemplateItem("UserConfig_SalesForce_Alias");
            textBoxSalesForce_Alias.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Email");
            textBoxSalesForce_Email.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Username");
            textBoxSalesForce_Username.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_CommunityNickname");
            textBoxSalesForce_CommunityNickname.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Password");
            var password = item == null ? "" : item.Value.ToString();
            // The user's default password follows the same rule: it is decrypted only when the
            // stored value has more than one character, and otherwise the password box keeps its
            // earlier content.
            if (password.Length > 1)
            {
                string decrypted = Crypto.decrypt(password);
                PasswordBoxSalesForce_Password.Password = decrypted;
            }

            item = template.getTemplateItem("UserConfig_SalesForce_EmployeeNumber");
            textBoxSalesForce_EmployeeNumber.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_PhoneExtension");
            textBoxSalesForce_PhoneExtension.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Company");
            textBoxSalesForce_Company.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Department");
            textBoxSalesForce_Department.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Division");
            textBoxSalesForce_Division.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Role");
            textBoxSalesForce_Role.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Profile");
            textBoxSalesForce_Profile.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Fax");
            textBoxSalesForce_Fax.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_ActiveUser");
            var activeUser = item == null ? "" : item.Value.ToString();
            // Only the exact strings "True" and "False" change the check box. Other casings, an
            // empty string or a missing item leave its state as it was.
            if (activeUser == "True") checkBoxSalesForce_ActiveUser.IsChecked = true;
            if (activeUser == "False") checkBoxSalesForce_ActiveUser.IsChecked = false;

            item = template.getTemplateItem("UserConfig_SalesForce_Street");
            textBoxSalesForce_Street.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_City");
            textBoxSalesForce_City.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_State");
            textBoxSalesForce_State.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Zip");
            textBoxSalesForce_Zip.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Country");
            textBoxSalesForce_Country.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_FederationID");
            textBoxSalesForce_FederationID.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_EmailEncoding");
            var emailEncoding = item == null ? "" : item.Value.ToString();
            // Ten encodings map to indexes 0 to 9 by exact match on the ComboBoxItem string form.
            // The whole label has to match, including the text in brackets.
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Unicode (UTF-8)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 0;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: General US & Western Europe (ISO-8859-1, ISO-LATIN-1)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 1;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (Shift-JIS)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 2;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (JIS)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 3;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (EUC)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 4;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Korean (ks_c_5601-1987)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 5;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Traditional Chinese (Big5)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 6;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Simplified Chinese (GB2312)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 7;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Traditional Chinese Hong Kong (Big5-HKSCS)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 8;
            if (emailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (Shift-JIS_2004)") comboBoxSalesForce_EmailEncoding.SelectedIndex = 9;

            item = template.getTemplateItem("UserConfig_SalesForce_TimeZone");
            var timeZone = item == null ? "" : item.Value.ToString();
            // The stored string is given straight to SelectedItem, unlike the index-mapped combo
            // boxes above, so no translation step takes place.
            comboBoxSalesForce_TimeZone.SelectedItem = timeZone;

            item = template.getTemplateItem("UserConfig_WebEx_TimeZone");
            // The WebEx time zone key is read here as well, and a missing item passes the empty
            // string to SelectedItem.
            comboBoxWebExe_TimeZone.SelectedItem = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_SalesForce_Locale");
            var locale = item == null ? "" : item.Value.ToString();
            comboBoxSalesForce_Locale.SelectedItem = locale;

            item = template.getTemplateItem("UserConfig_SalesForce_Language");
            var Language = item == null ? "" : item.Value.ToString();
            // Fifteen plain language names map to indexes 0 to 14. These values have no
            // ComboBoxItem prefix, unlike the format fields, and a name that is not listed leaves
            // the selection unchanged.
            if (Language == "English") comboBoxSalesForce_Language.SelectedIndex = 0;
            if (Language == "German") comboBoxSalesForce_Language.SelectedIndex = 1;
            if (Language == "Spanish") comboBoxSalesForce_Language.SelectedIndex = 2;
            if (Language == "French") comboBoxSalesForce_Language.SelectedIndex = 3;
            if (Language == "Italian") comboBoxSalesForce_Language.SelectedIndex = 4;
            if (Language == "Japanese") comboBoxSalesForce_Language.SelectedIndex = 5;
            if (Language == "Swedish") comboBoxSalesForce_Language.SelectedIndex = 6;
            if (Language == "Korean") comboBoxSalesForce_Language.SelectedIndex = 7;
            if (Language == "Chinese (Traditional)") comboBoxSalesForce_Language.SelectedIndex = 8;
            if (Language == "Chinese (Simplified)") comboBoxSalesForce_Language.SelectedIndex = 9;
            if (Language == "Portuguese (Brazilian)") comboBoxSalesForce_Language.SelectedIndex = 10;
            if (Language == "Danish") comboBoxSalesForce_Language.SelectedIndex = 11;
            if (Language == "Thai") comboBoxSalesForce_Language.SelectedIndex = 12;
            if (Language == "Finnish") comboBoxSalesForce_Language.SelectedIndex = 13;
            if (Language == "Russian") comboBoxSalesForce_Language.SelectedIndex = 14;

            #endregion
        }
        #endregion SalesForce

        #region Office365
        /// <summary>
        /// Fills the Office 365 and Google controls from the template. The Office 365 group list is
        /// refilled before anything else. Google domain, key file path and delegated admin email
        /// fall back to the shared Google settings when the template gives only blank text.
        /// Exceptions from the two bool.Parse lines are not caught here, so they leave the method
        /// before the remaining controls are filled.
        /// </summary>
        private void switchOffice365TemplateData(Template template)
        {
            TemplateItem item = null;
            // The selected-group list box is cleared and refilled first, so it always shows this
            // template's groups and never a mix with earlier ones.
            populateOffice365Groups(template);
            #region EnvironmentConfig

            item = template.getTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode");
            // With no item, the mode defaults to "Full Provisioning" and the Azure environment
            // below defaults to "AzureCloud". Otherwise the raw Value is selected.
            comboBoxTemplate1Office365Mode.SelectedItem = (item == null) ? "Full Provisioning" : item.Value;

            item = template.getTemplateItem("EnvironmentConfig_Office365_Azure_Env");
            comboBoxTemplate1Office365AzureEnvironment.SelectedItem = (item == null) ? "AzureCloud" : item.Value;

            item = template.getTemplateItem("Office365_sync_server");
            textBoxTemplate1Office365DC.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("Office365_sync_version");
            // The field is assigned only when the key exists and parses as an int. A missing key
            // or text that will not parse keeps the previous office365DirSyncVersion, and a parse
            // failure is only logged with the template's name.
            if (item != null)
            {
                try
                {
                    office365DirSyncVersion = int.Parse(item.Value.ToString());
                }
                catch (Exception)
                {
                    LoggerSimple.LogError("Invalid DirSync version value in template: " + template.Name);
                }
            }

            item = template.getTemplateItem("Office365_hybrid_server");
            textBoxTemplate1Office365HybridExchangeServer.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("Office365_hybrid_DomainController");
            textBoxTemplate1Office365HybridDomainController.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("Office365_LicenseMode_License");
            textBoxTemplate1Office365License.Text = (item == null) ? "" : item.Value.ToString();
            textBoxTemplate1Office365License.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan");
            textBoxTemplate1Office365LicenseModeAccountServicePlan.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Office365_UPN_Suffix");
            textBoxTemplate1Office365UPNSuffix.Text = (item == null) ? "" : item.Value.ToString();

            // The shared Google settings are read once and used as fallbacks. If they are null,
            // blank template values stay blank.
            var googleSettings = PersistSetting.getInstance().CommonSettings.GoogleSettings;

            item = template.getTemplateItem("EnvironmentConfig_Google_Domain");
            textBoxTemplate1GoogleDomain.Text = (item == null) ? "" : item.Value.ToString();
            // The fallback is used only when the template value is null, empty or whitespace. A
            // value from the template always wins over the shared setting, and a null Domain gives
            // "".
            if (string.IsNullOrWhiteSpace(textBoxTemplate1GoogleDomain.Text) && googleSettings != null)
            {
                textBoxTemplate1GoogleDomain.Text = googleSettings.Domain ?? "";
            }

            item = template.getTemplateItem("EnvironmentConfig_Google_PrimaryEmailFormat");
            textBoxTemplate1GooglePrimaryEmailFormat.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyFilePath");
            textBoxTemplate1GoogleServiceAccountKeyFilePath.Text = (item == null) ? "" : item.Value.ToString();
            if (string.IsNullOrWhiteSpace(textBoxTemplate1GoogleServiceAccountKeyFilePath.Text) && googleSettings != null)
            {
                textBoxTemplate1GoogleServiceAccountKeyFilePath.Text = googleSettings.ServiceAccountKeyFilePath ?? "";
            }

            item = template.getTemplateItem("EnvironmentConfig_Google_DelegatedAdminEmail");
            textBoxTemplate1GoogleDelegatedAdminEmail.Text = (item == null) ? "" : item.Value.ToString();
            if (string.IsNullOrWhiteSpace(textBoxTemplate1GoogleDelegatedAdminEmail.Text) && googleSettings != null)
            {
                textBoxTemplate1GoogleDelegatedAdminEmail.Text = googleSettings.DelegatedAdminEmail ?? "";
            }

            #endregion

            #region Users
            item = template.getTemplateItem("UserConfig_Google_PrimaryEmail");
            textBoxTemplate1GooglePrimaryEmail.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_DefaultPassword");
            var defaultPassword = item == null ? "" : item.Value.ToString();
            // This follows the password rule used for SalesForce: decrypt only when the stored
            // value has more than one character, otherwise leave the password box alone.
            if (defaultPassword.Length > 1)
            {
                string decrypted = Crypto.decrypt(defaultPassword);
                PasswordBoxTemplate1GoogleDefaultPassword.Password = decrypted;
            }

            item = template.getTemplateItem("UserConfig_Google_RequireUserChangePassword");
            var requireUserPasswordChange = item == null ? "" : item.Value.ToString();
            // The "True"/"False" matching works as in the SalesForce active-user box, so any other
            // text keeps the current check state.
            if (requireUserPasswordChange == "True") checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked = true;
            if (requireUserPasswordChange == "False") checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked = false;

            item = template.getTemplateItem("UserConfig_Google_ContactSharing");
            var googleContactSharing = item == null ? "" : item.Value.ToString();
            if (googleContactSharing == "True") checkBoxTemplate1GoogleContactSharing.IsChecked = true;
            if (googleContactSharing == "False") checkBoxTemplate1GoogleContactSharing.IsChecked = false;

            item = template.getTemplateItem("UserConfig_Google_Department");
            textBoxTemplate1GoogleDepartment.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_Title");
            textBoxTemplate1GoogleTitle.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_CostCenter");
            textBoxTemplate1GoogleCostCenter.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_EmployeeType");
            textBoxTemplate1GoogleEmployeeType.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_EmployeeId");
            textBoxTemplate1GoogleEmployeeId.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_ManagerEmail");
            textBoxTemplate1GoogleManagerEmail.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_OrgUnitPath");
            textBoxTemplate1GoogleOrgUnitPath.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_WorkAddress");
            textBoxTemplate1GoogleWorkAddress.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_HomeAddress");
            textBoxTemplate1GoogleHomeAddress.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_Groups");
            textBoxTemplate1GoogleGroups.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_Roles");
            textBoxTemplate1GoogleRoles.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_EmailAlias");
            textBoxTemplate1GoogleEmailAlias.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Google_CustomAttributes");
            textBoxTemplate1GoogleCustomAttributes.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_Department");
            textBoxTemplate1Office365Department.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_Company");
            textBoxTemplate1Office365Company.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_Office");
            textBoxtextBoxTemplate1Office365Office.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_Fax");
            textBoxTemplate1Office365Fax.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_Street");
            textBoxTemplate1Office365Street.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_City");
            textBoxTemplate1Office365City.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_Zip");
            textBoxTemplate1Office365Zip.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_State");
            textBoxTemplate1Office365State.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_UsageLocation");
            // With no item, usage location defaults to the US constant. Otherwise the raw Value is
            // selected.
            comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem = (item == null) ? IdentConstants.Office365_Usage_Location_US : item.Value;

            item = template.getTemplateItem("UserConfig_Office365_AlternateEmailAddress");
            textBoxTemplate1Office365AlternateEmail.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_ForceChangePassword");
            var ForceChangePassword = item == null ? "" : item.Value.ToString();
            if (ForceChangePassword == "True") checkBoxTemplate1Office36ForceChangePassword.IsChecked = true;
            if (ForceChangePassword == "False") checkBoxTemplate1Office36ForceChangePassword.IsChecked = false;

            item = template.getTemplateItem("UserConfig_Office365_PasswordNeverExpires");
            var UserConfig_Office365_PasswordNeverExpires = item == null ? "" : item.Value.ToString();
            if (UserConfig_Office365_PasswordNeverExpires == "True") checkBoxTemplate1Office365PasswordNeverExpires.IsChecked = true;
            if (UserConfig_Office365_PasswordNeverExpires == "False") checkBoxTemplate1Office365PasswordNeverExpires.IsChecked = false;

            item = template.getTemplateItem("UserConfig_Office365_ManagerUPN");
            textBoxTemplate1Office365ManagerUPN.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_AdditionalSMTPAddress");
            textBoxTemplate1Office365AdditionalSMTPAddress.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Office365_ForwardTo");
            textBoxTemplate1Office365Forwardto.Text = (item == null) ? "" : item.Value.ToString();

            item = template.getTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL);
            // A missing item unchecks the box. A present item must parse with bool.Parse, which
            // accepts only "True" or "False" without regard to case and throws a FormatException
            // for any other text.
            checkBoxHideFromGlobalAddressList.IsChecked = item != null && bool.Parse(item.Value.ToString());

            item = template.getTemplateItem(IdentConstants.TaskConfigOffice365SharedMailbox);
            checkBoxSharedMailbox.IsChecked = item != null && bool.Parse(item.Value.ToString());

            item = template.getTemplateItem("UserConfig_Office365_DefaultPassword");
            var Office365DefaultPassword = item == null ? "" : item.Value.ToString();
            // The Office 365 default password is filled last and uses the same length-over-one
            // rule before decryption.
            if (Office365DefaultPassword.Length > 1)
            {
                string decrypted = Crypto.decrypt(Office365DefaultPassword);
                PasswordBoxTemplate1Office365DefaultPassword.Password = decrypted;
            }

            #endregion
        }
        #endregion Office365

        #region AD
        /// <summary>
        /// Rebuilds the AD selected-group list from one comma-separated template value. It splits
        /// on commas with no trimming, so "a, b" gives "a" and " b". A missing or empty value still
        /// adds one empty entry, because splitting "" gives a single empty string.
        /// </summary>
        private void populateADGroups(Template template)
        {
            listBoxTemplate1AdSelectedGroups.Items.Clear();

            var item = template.getTemplateItem("UserConfig_ADGroup");
            var menmberOf = item == null ? "" : item.Value.ToString();
            string[] SId = menmberOf.Split(',');
            foreach (var s in SId)
            {
                listBoxTemplate1AdSelectedGroups.Items.Add(s);
            }
        }

        /// <summary>
        /// Works the same way as populateADGroups but uses the Office 365 group key and list box.
        /// switchOffice365TemplateData calls it before filling the other Office 365 controls.
        /// </summary>
        private void populateOffice365Groups(Template template)
        {
            listBoxTemplate1Office365SelectedGroups.Items.Clear();

            var item = template.getTemplateItem("UserConfig_Office365Group");
            var menmberOf = item == null ? "" : item.Value.ToString();
            string[] SId = menmberOf.Split(',');
            foreach (var s in SId)
            {
                listBoxTemplate1Office365SelectedGroups.Items.Add(s);
            }
        }
        #endregion AD

        #region Create User

        /// <summary>
        /// Checks the form, builds HireData from the UI and starts backgroundWorker with it. The
        /// checks run in this order: template validation, duplicate user, samAccountName, Office
        /// 365 addresses, then building the data. Each check that fails returns before the worker
        /// starts. When user-summary preview is on, a confirmation dialog decides whether the
        /// worker runs; when it is off, macros are expanded here and the worker starts straight
        /// away.
        /// </summary>
        private void buttonTemplate1CreateAccounts_Click(object sender, RoutedEventArgs e)
        {
            // The copy-results button is hidden at the start of each run, including runs that stop
            // at a later check.
            buttonCopyResults.Visibility = System.Windows.Visibility.Hidden;

            bool isCloudOnly = PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment;

            // IsDataChange runs only when a template is already loaded, and it runs before
            // CurrentTemplate is replaced on the next step.
            if (CurrentTemplate != null) IsDataChange();

            try
            {
                // If getting or copying the current template throws, the exception is swallowed
                // and CurrentTemplate keeps its previous value.
                CurrentTemplate = DeepCopy.ObjectDeepCopy<Template>(GetCurrentTemplate());
            }
            catch (Exception) { }

            // A true result from UIValidation stops the run. The message dialog appears only when
            // RequiredFieldMessages has entries, and the method returns either way.
            if (UIValidation(new UICustomization.SectionUsage[] { UICustomization.SectionUsage.Editing, UICustomization.SectionUsage.Template }))
            {
                if (RequiredFieldMessages != null && RequiredFieldMessages.Count > 0)
                {
                    // The leading line break puts this hint on its own line below the list of
                    // required-field messages.
                    RequiredFieldMessages.Add("\r\n Please enter required values, or clear 'Required' flag' at Options | UI Customizations");
                    ErrorMessageView error = new ErrorMessageView(RequiredFieldMessages);
                    error.ShowDialog();
                }

                return;
            }

            //run inside local AD environment
            if (!isCloudOnly && !PersistSetting.getInstance().AllowReuseSamAccountName)
            {
                // The duplicate check runs only for a non-cloud-only setup where reuse of
                // samAccountName is not allowed and the AD box is checked. An indeterminate check
                // box (null) counts as unchecked. checkDuplicateUser(false) returning true stops
                // the run.
                if (checkBoxTemplate1ADaccount.IsChecked ?? false)
                {
                    if (checkDuplicateUser(false))
                        return;
                }
            }

            StatusBarItem1.Content = "Running . . . ";

            //run inside local AD environment
            if (!isCloudOnly)
            {
                // A missing samAccountName blocks the run only when an AD account is requested
                // outside a cloud-only setup. Focus moves to the field so it can be filled in.
                if ((checkBoxTemplate1ADaccount.IsChecked ?? false) && String.IsNullOrWhiteSpace(textBoxTemplate1SamAccountName.Text))
                {
                    MessageBox.Show("Missing samAccountName");
                    textBoxTemplate1SamAccountName.Focus();
                    return;
                }
            }

            if (checkBoxTemplate1CreateOffice365Account.IsChecked ?? false)
            {
                // An empty UPN passes this check. Only non-blank text that
                // AdUtil.isValidEmailAddress rejects stops the run, and the same rule applies to
                // the remote routing address below.
                if (!String.IsNullOrWhiteSpace(textBoxTemplate1Office365LicenseUPN.Text) && !AdUtil.isValidEmailAddress(textBoxTemplate1Office365LicenseUPN.Text))
                {
                    textBoxTemplate1Office365LicenseUPN.Focus();
                    MessageBox.Show("Invalid Office 365 UPN");
                    return;
                }

                if (!String.IsNullOrWhiteSpace(textBoxTemplate1Office365RemoteRoutingAddress.Text) && !AdUtil.isValidEmailAddress(textBoxTemplate1Office365RemoteRoutingAddress.Text))
                {
                    textBoxTemplate1Office365RemoteRoutingAddress.Focus();
                    MessageBox.Show("Invalid Office 365 Remote Routing Address");
                    return;
                }
            }


            HireData hireData = new HireData();
            StringBuilder adRows;

            try
            {
                // getNewHireDataFromUI fills hireData and sets adRows through its out parameter.
                // Any exception is shown by its message and stops the run, so adRows is used below
                // only after this call returns normally.
                getNewHireDataFromUI(out adRows, hireData);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }


            StringBuilder sb = new StringBuilder();
            sb.Append("Do you want to continue ?").AppendLine();
            sb.AppendLine();
            sb.Append(adRows.ToString());


            var persistSetting = PersistSetting.getInstance();
            // In preview mode at least one system box must be checked. If none is, a warning is
            // shown and nothing starts.
            if (persistSetting.isPreviewUserSummary())
            {
                if ((checkBoxTemplate1ADaccount.IsChecked ?? false)
                    || (checkBoxTemplate1ExchangeMailbox.IsChecked ?? false)
                    || (checkBoxTemplate1LyncAccount.IsChecked ?? false)
                    || (checkBoxRunCustomScript.IsChecked ?? false)
                    || (checkBoxTemplate1CreateOffice365Account.IsChecked ?? false)
                    || (checkBoxTemplate1CreateGoogleAccount.IsChecked ?? false)
                    || (checkBoxTemplate1CreateSalesForceAccount.IsChecked ?? false)
                    || (checkBoxTemplate1CreateWebExeAccount.IsChecked ?? false))
                {
                    var inputMessage = sb.ToString();
                    // The confirmation dialog gets the AD summary text and the same hireData
                    // object that the worker will receive. It is owned by this window and centred
                    // on it.
                    SelvaTor.DialogBoxes.ConfirmUser cu = new DialogBoxes.ConfirmUser { ADData = adRows.ToString(), HireData = hireData, Owner = this, WindowStartupLocation = WindowStartupLocation = WindowStartupLocation.CenterOwner };
                    cu.ShowDialog();

                    // When the user confirms, the progress bar is set to 100, the button is
                    // disabled and the worker starts. When the user cancels, the button is enabled
                    // again and the status shows the job as canceled.
                    if (cu.isConfirmed)
                    {
                        progressBar1.Value = 100;
                        buttonTemplate1CreateAccounts.IsEnabled = false;
                        backgroundWorker.RunWorkerAsync(hireData);
                    }
                    else
                    {
                        buttonTemplate1CreateAccounts.IsEnabled = true;
                        StatusBarItem1.Content = " Job canceled by user";
                    }
                }
                else
                {
                    MessageBox.Show("Please select atleast one system to continue.", "No System Selected", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            else
            {
                buttonTemplate1CreateAccounts.IsEnabled = false;
                // On this branch macros are expanded before the worker starts. The preview branch
                // above does not call expandMacroProperties in this method.
                expandMacroProperties(hireData);
                backgroundWorker.RunWorkerAsync(hireData);
            }
        }
        #endregion Create User

        #region MacroExpansion

        /// <summary>
        /// Expands %-macros in the AD property values and may add a mail nickname taken from the
        /// mail value. Changes are collected first and written to AdPropertyMap only after the loop
        /// over its keys ends, so the map is not changed while its keys are being enumerated. Blank
        /// values are skipped entirely.
        /// </summary>
        private void expandMacroProperties(HireData hireData)
        {
            // The SortedList keeps pending changes ordered by AdUserProperty, and a later
            // assignment for the same key replaces an earlier one.
            IDictionary<AdUserProperty, string> propertyToBeExpanded = new SortedList<AdUserProperty, string>();
            foreach (var hireProperty in hireData.AdHireData.AdPropertyMap.Keys)
            {
                var key = hireProperty.ToString();
                // The enum name has underscores turned into hyphens before it is compared. A
                // property named mail becomes "mail" and matches the check below.
                key = key.Replace('_', '-');
                string hireValue = AdUtil.getDataAsString(hireData.AdHireData.AdPropertyMap, hireProperty);
                if (!string.IsNullOrWhiteSpace(hireValue))
                {
                    // Only values that contain "%" are passed to computeMacro and stored for
                    // write-back. Values without "%" are not rewritten, but they still reach the
                    // mail check below.
                    if (hireValue.Contains("%"))
                    {
                        hireValue = MacroManager.getInstance().computeMacro(hireValue);
                        propertyToBeExpanded[hireProperty] = hireValue;
                    }

                    // For the mail property, a nickname is taken from the value that exists after
                    // any macro expansion, unless the custom attributes already hold a key exactly
                    // equal to "mailNickname".
                    if (key == "mail")
                    {
                        bool mailNicknameExist = false;
                        foreach (var pair in hireData.AdHireData.CustomAttrbutes)
                        {
                            if (pair.Key == "mailNickname")
                            {
                                mailNicknameExist = true;
                                break;
                            }
                        }

                        if (!mailNicknameExist)
                        {
                            //set Mail Nickname with the same valye as mail alias
                            int index = hireValue.IndexOf("@");
                            // The nickname is the text before the first "@". For "abc@d" the index
                            // is 3, giving "abc". No "@" (index -1) or a leading "@" (index 0)
                            // sets no nickname.
                            if (index > 0)
                            {
                                string aliasValue = hireValue.Substring(0, index);
                                propertyToBeExpanded[AdUserProperty.mailNickName] = aliasValue;
                            }
                        }
                    }
                }
            }

            // The second pass writes every collected value back through the map's indexer, which
            // replaces expanded values and sets mailNickName when it was derived above.
            foreach (var key in propertyToBeExpanded.Keys)
            {
                hireData.AdHireData.AdPropertyMap[key] = propertyToBeExpanded[key];
            }

        }
        #endregion MacroExpansion
    }
}
