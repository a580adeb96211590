/*
 * Loads a saved Template into the WPF controls of the main window, and turns the current form into
 * a HireData that is handed to a background worker. switchSalsForceTempalteData,
 * switchOffice365TemplateData and the two group populators read TemplateItem values by key. When a
 * key is missing they fall back to empty text or a fixed default; they also decrypt stored secrets
 * and map saved text back to combo box indexes. The create-accounts click handler snapshots the
 * template and validates the form. It then builds a HireData through getNewHireDataFromUI and its
 * per-system helpers, optionally asks for confirmation, and passes the HireData to
 * backgroundWorker. expandMacroProperties rewrites macro values in the AD property map on the path
 * without preview.
 */
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ZAD;
using ZNCommon;
using SelvaTor.CommonLibrary.Lync;
using SelvaTor.DialogBoxes;
using SelvaTor.ExchangePowershell;
using SelvaTor.UICustomization;
using ZEWSManaged.Exchange;
using ZLicense;
using z.HelperClasses;
using ZLicense.PowerShell;
using ZSalesForceProcessor;
using ZOFFICE365;
using SelvaTor.WebEx;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Copies SalesForce settings, and the WebEx time zone, from a template into the window's
        /// controls. Text boxes get empty text when a key is missing. Most combo boxes, check boxes
        /// and password boxes change only when the stored text matches an expected value, so an
        /// unmatched or missing key leaves them as they were before the call.
        /// </summary>
        private void switchSalsForceTempalteData(Template template)
        {
            // One local is reused for every lookup, and each block overwrites it before reading,
            // so no value carries over from one key to the next.
            TemplateItem templateItem;
            templateItem = template.getTemplateItem("EnvironmentConfig_SalesForce_AdminUserName");
            textBoxSalesForce_AdminUserName.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("EnvironmentConfig_SalesForce_AdminPassword");
            string str_PasswordBoxSalesForce_AdminPassword = templateItem == null ? "" : templateItem.Value.ToString();
            // Stored secrets are decrypted only when the stored text is longer than one character.
            // An empty or missing value leaves the password box holding whatever it showed before,
            // rather than clearing it.
            if (str_PasswordBoxSalesForce_AdminPassword.Length > 1)
            {
                var unencryptedString = Crypto.decrypt(str_PasswordBoxSalesForce_AdminPassword);
                PasswordBoxSalesForce_AdminPassword.Password = unencryptedString;
            }

            templateItem = template.getTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken");
            string str_textBoxSalesForce_AdminSecurityToken = templateItem == null ? "" : templateItem.Value.ToString();
            // The security token follows the same rule as the admin password: the text box is
            // overwritten only when two or more characters are stored.
            if (str_textBoxSalesForce_AdminSecurityToken.Length > 1)
            {
                var unencryptedString = Crypto.decrypt(str_textBoxSalesForce_AdminSecurityToken);
                textBoxSalesForce_AdminSecurityToken.Text = unencryptedString;
            }

            templateItem = template.getTemplateItem("UserConfig_SalesForce_AliasFormat");
            // A missing alias format falls back to IdentConstants.SalesForce_AliasFormat_Custom.
            // Otherwise the raw stored object is assigned, so the selection depends on that object
            // equaling one of the combo's items.
            comboBoxSalesForce_AliasFormat.SelectedItem = templateItem == null ? IdentConstants.SalesForce_AliasFormat_Custom : templateItem.Value;

            templateItem = template.getTemplateItem("UserConfig_SalesForce_EmailFormat");
            string str_comboBoxSalesForce_EmailFormat = templateItem == null ? "" : templateItem.Value.ToString();
            // Combo choices are stored as the ToString text of the selected ComboBoxItem, which
            // WPF renders as the type name, a colon and the content, so matching compares against
            // that full text. Comparisons are exact and case-sensitive, and each index must stay
            // in step with the item order in the combo; for example "Use Exchange Email Address"
            // selects index 1.
            if (str_comboBoxSalesForce_EmailFormat == "System.Windows.Controls.ComboBoxItem: Custom")
            {
                comboBoxSalesForce_EmailFormat.SelectedIndex = 0;
            }

            if (str_comboBoxSalesForce_EmailFormat == "System.Windows.Controls.ComboBoxItem: Use Exchange Email Address")
            {
                comboBoxSalesForce_EmailFormat.SelectedIndex = 1;
            }

            if (str_comboBoxSalesForce_EmailFormat == "System.Windows.Controls.ComboBoxItem: Use Office 365 Email Address")
            {
                comboBoxSalesForce_EmailFormat.SelectedIndex = 2;
            }

            templateItem = template.getTemplateItem("UserConfig_SalesForce_UsernameFormat");
            string str_comboBoxSalesForce_UsernameFormat = templateItem == null ? "" : templateItem.Value.ToString();
            // The username format uses the same three texts and the same indexes 0 to 2 as the
            // email format above.
            if (str_comboBoxSalesForce_UsernameFormat == "System.Windows.Controls.ComboBoxItem: Custom")
            {
                comboBoxSalesForce_UsernameFormat.SelectedIndex = 0;
            }

            if (str_comboBoxSalesForce_UsernameFormat == "System.Windows.Controls.ComboBoxItem: Use Exchange Email Address")
            {
                comboBoxSalesForce_UsernameFormat.SelectedIndex = 1;
            }

            if (str_comboBoxSalesForce_UsernameFormat == "System.Windows.Controls.ComboBoxItem: Use Office 365 Email Address")
            {
                comboBoxSalesForce_UsernameFormat.SelectedIndex = 2;
            }

            templateItem = template.getTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat");
            string str_comboBoxSalesForce_CommunityNicknameFormat = templateItem == null ? "" : templateItem.Value.ToString();
            // The community nickname has five recognized texts, mapped to indexes 0 to 4; any
            // other stored text keeps the current selection.
            if (str_comboBoxSalesForce_CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Custom")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 0;
            }

            if (str_comboBoxSalesForce_CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use SamAccountName/unique username_CompanyName")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 1;
            }

            if (str_comboBoxSalesForce_CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use FirstName.LastName_CompanyName")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 2;
            }

            if (str_comboBoxSalesForce_CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use FirstInitialLastName_CompanyName")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 3;
            }

            if (str_comboBoxSalesForce_CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use FirstNameLastName_CompanyName")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 4;
            }

            templateItem = template.getTemplateItem("UserConfig_SalesForce_PasswordSetting");
            string str_PasswordSetting = templateItem == null ? "" : templateItem.Value.ToString();
            // Only two stored texts are recognized here, mapping to index 0 and index 1; anything
            // else leaves the combo unchanged.
            if (str_PasswordSetting == "System.Windows.Controls.ComboBoxItem: Generate new password and notify user")
            {
                comboBoxSalesForce_PasswordSetting.SelectedIndex = 0;
            }

            if (str_PasswordSetting == "System.Windows.Controls.ComboBoxItem: Set Default Password")
            {
                comboBoxSalesForce_PasswordSetting.SelectedIndex = 1;
            }

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Alias");
            textBoxSalesForce_Alias.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Email");
            textBoxSalesForce_Email.Text = templateItem == null ? "" : templateItem.Value.ToString();
            templateItem = template.getTemplateItem("UserConfig_SalesForce_Username");
            textBoxSalesForce_Username.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_CommunityNickname");
            textBoxSalesForce_CommunityNickname.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Password");
            string str_PasswordBoxSalesForce_Password = templateItem == null ? "" : templateItem.Value.ToString();
            // The per-user password follows the same decrypt-when-longer-than-one-character rule
            // as the admin secrets.
            if (str_PasswordBoxSalesForce_Password.Length > 1)
            {
                var unencryptedString = Crypto.decrypt(str_PasswordBoxSalesForce_Password);
                PasswordBoxSalesForce_Password.Password = unencryptedString;
            }

            templateItem = template.getTemplateItem("UserConfig_SalesForce_EmployeeNumber");
            textBoxSalesForce_EmployeeNumber.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_PhoneExtension");
            textBoxSalesForce_PhoneExtension.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Company");
            textBoxSalesForce_Company.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Department");
            textBoxSalesForce_Department.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Division");
            textBoxSalesForce_Division.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Role");
            textBoxSalesForce_Role.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Profile");
            textBoxSalesForce_Profile.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Fax");
            textBoxSalesForce_Fax.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_ActiveUser");
            string str_SalesForce_ActiveUser = templateItem == null ? "" : templateItem.Value.ToString();
            // Booleans are stored as the text "True" or "False", the form bool.ToString produces.
            // Any other text, including a missing key, leaves the check box state unchanged.
            if (str_SalesForce_ActiveUser == "True")
            {
                checkBoxSalesForce_ActiveUser.IsChecked = true;
            }

            if (str_SalesForce_ActiveUser == "False")
            {
                checkBoxSalesForce_ActiveUser.IsChecked = false;
            }

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Street");
            textBoxSalesForce_Street.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_City");
            textBoxSalesForce_City.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_State");
            textBoxSalesForce_State.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Zip");
            textBoxSalesForce_Zip.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Country");
            textBoxSalesForce_Country.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_FederationID");
            textBoxSalesForce_FederationID.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_EmailEncoding");
            string str_EmailEncoding = templateItem == null ? "" : templateItem.Value.ToString();
            // Ten encodings map to indexes 0 through 9 in the order they are tested here; an
            // unmatched value keeps the previous selection.
            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Unicode (UTF-8)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 0;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: General US & Western Europe (ISO-8859-1, ISO-LATIN-1)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 1;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (Shift-JIS)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 2;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (JIS)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 3;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (EUC)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 4;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Korean (ks_c_5601-1987)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 5;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Traditional Chinese (Big5)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 6;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Simplified Chinese (GB2312)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 7;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Traditional Chinese Hong Kong (Big5-HKSCS)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 8;
            }

            if (str_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (Shift-JIS_2004)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 9;
            }

            templateItem = template.getTemplateItem("UserConfig_SalesForce_TimeZone");
            string str_comboBoxSalesForce_TimeZone = templateItem == null ? "" : templateItem.Value.ToString();

            // Time zone and locale are selected by item rather than by index, so the stored string
            // must equal a combo item exactly; a missing key assigns an empty string to
            // SelectedItem.
            comboBoxSalesForce_TimeZone.SelectedItem = str_comboBoxSalesForce_TimeZone;

            templateItem = template.getTemplateItem("UserConfig_WebEx_TimeZone");
            // The WebEx time zone combo is also filled by this method, from the
            // UserConfig_WebEx_TimeZone key, with the same select-by-item rule.
            comboBoxWebExe_TimeZone.SelectedItem = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Locale");
            string str_comboBoxSalesForce_Locale = templateItem == null ? "" : templateItem.Value.ToString();
            comboBoxSalesForce_Locale.SelectedItem = str_comboBoxSalesForce_Locale;

            templateItem = template.getTemplateItem("UserConfig_SalesForce_Language");
            string str_comboBoxSalesForce_Language = templateItem == null ? "" : templateItem.Value.ToString();
            // Language values are compared as bare names, not in ComboBoxItem text form, and map
            // to indexes 0 through 14; for example "Danish" selects index 11.
            if (str_comboBoxSalesForce_Language == "English")
            {
                comboBoxSalesForce_Language.SelectedIndex = 0;
            }

            if (str_comboBoxSalesForce_Language == "German")
            {
                comboBoxSalesForce_Language.SelectedIndex = 1;
            }

            if (str_comboBoxSalesForce_Language == "Spanish")
            {
                comboBoxSalesForce_Language.SelectedIndex = 2;
            }

            if (str_comboBoxSalesForce_Language == "French")
            {
                comboBoxSalesForce_Language.SelectedIndex = 3;
            }

            if (str_comboBoxSalesForce_Language == "Italian")
            {
                comboBoxSalesForce_Language.SelectedIndex = 4;
            }

            if (str_comboBoxSalesForce_Language == "Japanese")
            {
                comboBoxSalesForce_Language.SelectedIndex = 5;
            }
            if (str_comboBoxSalesForce_Language == "Swedish")
            {
                comboBoxSalesForce_Language.SelectedIndex = 6;
            }
            if (str_comboBoxSalesForce_Language == "Korean")
            {
                comboBoxSalesForce_Language.SelectedIndex = 7;
            }
            if (str_comboBoxSalesForce_Language == "Chinese (Traditional)")
            {
                comboBoxSalesForce_Language.SelectedIndex = 8;
            }
            if (str_comboBoxSalesForce_Language == "Chinese (Simplified)")
            {
                comboBoxSalesForce_Language.SelectedIndex = 9;
            }
            if (str_comboBoxSalesForce_Language == "Portuguese (Brazilian)")
            {
                comboBoxSalesForce_Language.SelectedIndex = 10;
            }
            if (str_comboBoxSalesForce_Language == "Danish")
            {
                comboBoxSalesForce_Language.SelectedIndex = 11;
            }
            if (str_comboBoxSalesForce_Language == "Thai")
            {
                comboBoxSalesForce_Language.SelectedIndex = 12;
            }

            if (str_comboBoxSalesForce_Language == "Finnish")
            {
                comboBoxSalesForce_Language.SelectedIndex = 13;
            }

            if (str_comboBoxSalesForce_Language == "Russian")
            {
                comboBoxSalesForce_Language.SelectedIndex = 14;
            }
        }

        /// <summary>
        /// Fills the Office 365 tab from a template. The selected-groups list is rebuilt first,
        /// then each setting is read by key with a default when it is missing: empty text, "Full
        /// Provisioning" for the mode, "AzureCloud" for the environment and the US constant for the
        /// usage location.
        /// </summary>
        private void switchOffice365TemplateData(Template template)
        {
            populateOffice365Groups(template);

            TemplateItem templateItem;
            templateItem = template.getTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode");
            // SelectedItem receives the stored object itself, so the mode and environment show
            // only when that object equals one of the combo's items.
            comboBoxTemplate1Office365Mode.SelectedItem = templateItem == null ? "Full Provisioning" : templateItem.Value;

            templateItem = template.getTemplateItem("EnvironmentConfig_Office365_Azure_Env");
            comboBoxTemplate1Office365AzureEnvironment.SelectedItem = templateItem == null ? "AzureCloud" : templateItem.Value;

            templateItem = template.getTemplateItem("Office365_sync_server");
            textBoxTemplate1Office365DC.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("Office365_sync_version");
            // office365DirSyncVersion is assigned only when the key exists and its text parses as
            // an integer; otherwise it keeps its earlier value.
            if (templateItem != null)
            {
                try
                {
                    office365DirSyncVersion = int.Parse(templateItem.Value.ToString());
                }
                catch (Exception)
                {
                    // A non-numeric version is logged with the template name instead of aborting
                    // the load, so the remaining fields are still filled.
                    LoggerSimple.LogError("Invalid DirSync version value in template: " + template.Name);
                }
            }

            templateItem = template.getTemplateItem("Office365_hybrid_server");
            textBoxTemplate1Office365HybridExchangeServer.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("Office365_hybrid_DomainController");
            textBoxTemplate1Office365HybridDomainController.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("Office365_LicenseMode_License");
            textBoxTemplate1Office365License.Text = templateItem == null ? "" : templateItem.Value.ToString();
            textBoxTemplate1Office365License.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan");
            textBoxTemplate1Office365LicenseModeAccountServicePlan.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("EnvironmentConfig_Office365_UPN_Suffix");
            textBoxTemplate1Office365UPNSuffix.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_Department");
            textBoxTemplate1Office365Department.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_Company");
            textBoxTemplate1Office365Company.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_Office");
            textBoxtextBoxTemplate1Office365Office.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_Fax");
            textBoxTemplate1Office365Fax.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_Street");
            textBoxTemplate1Office365Street.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_City");
            textBoxTemplate1Office365City.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_Zip");
            textBoxTemplate1Office365Zip.Text = templateItem == null ? "" : templateItem.Value.ToString();
            
            templateItem = template.getTemplateItem("UserConfig_Office365_State");
            textBoxTemplate1Office365State.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_UsageLocation");
            // A missing usage location defaults to IdentConstants.Office365_Usage_Location_US.
            comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem = templateItem == null ? IdentConstants.Office365_Usage_Location_US : templateItem.Value;

            templateItem = template.getTemplateItem("UserConfig_Office365_AlternateEmailAddress");
            textBoxTemplate1Office365AlternateEmail.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_ForceChangePassword");
            string str_checkBoxTemplate1Office36PasswordPolicy = templateItem == null ? "" : templateItem.Value.ToString();
            // Force-change-password and password-never-expires follow the exact "True"/"False"
            // text rule; any other value leaves the boxes untouched.
            if (str_checkBoxTemplate1Office36PasswordPolicy == "True")
            {
                checkBoxTemplate1Office36ForceChangePassword.IsChecked = true;
            }
            if (str_checkBoxTemplate1Office36PasswordPolicy == "False")
            {
                checkBoxTemplate1Office36ForceChangePassword.IsChecked = false;
            }

            templateItem = template.getTemplateItem("UserConfig_Office365_PasswordNeverExpires");
            string str_checkBoxTemplate1Office365PasswordNeverExpires = templateItem == null ? "" : templateItem.Value.ToString();
            if (str_checkBoxTemplate1Office365PasswordNeverExpires == "True")
            {
                checkBoxTemplate1Office365PasswordNeverExpires.IsChecked = true;
            }
            if (str_checkBoxTemplate1Office365PasswordNeverExpires == "False")
            {
                checkBoxTemplate1Office365PasswordNeverExpires.IsChecked = false;
            }

            templateItem = template.getTemplateItem("UserConfig_Office365_ManagerUPN");
            textBoxTemplate1Office365ManagerUPN.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_AdditionalSMTPAddress");
            textBoxTemplate1Office365AdditionalSMTPAddress.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem("UserConfig_Office365_ForwardTo");
            textBoxTemplate1Office365Forwardto.Text = templateItem == null ? "" : templateItem.Value.ToString();

            templateItem = template.getTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL);
            // Unlike the text-matched check boxes, these two use bool.Parse. It accepts "True" or
            // "False" in any case but throws FormatException for other text, and with no catch
            // here that exception ends this method and reaches the caller.
            checkBoxHideFromGlobalAddressList.IsChecked = templateItem == null ? false : bool.Parse(templateItem.Value.ToString());

            templateItem = template.getTemplateItem(IdentConstants.TaskConfigOffice365SharedMailbox);
            checkBoxSharedMailbox.IsChecked = templateItem == null ? false : bool.Parse(templateItem.Value.ToString());

            templateItem = template.getTemplateItem("UserConfig_Office365_DefaultPassword");
            string str_checkBoxTemplate1Office365DefaultPassword = templateItem == null ? "" : templateItem.Value.ToString();
            // The default password is decrypted only when more than one character is stored.
            if (str_checkBoxTemplate1Office365DefaultPassword.Length > 1)
            {
                var unencryptedString = Crypto.decrypt(str_checkBoxTemplate1Office365DefaultPassword);
                PasswordBoxTemplate1Office365DefaultPassword.Password = unencryptedString;
            }
        }

        /// <summary>
        /// Rebuilds the selected AD groups list from the comma-separated UserConfig_ADGroup value.
        /// Entries are neither trimmed nor filtered: "A, B" yields "A" and " B". A missing or empty
        /// value still adds one empty-string entry, because splitting an empty string returns a
        /// one-element array.
        /// </summary>
        private void populateADGroups(Template template)
        {
            listBoxTemplate1AdSelectedGroups.Items.Clear();
            TemplateItem templateItem = template.getTemplateItem("UserConfig_ADGroup");
            string str = templateItem == null ? "" : templateItem.Value.ToString();
            string[] templateGroups = str.Split(',');
            foreach (string group in templateGroups)
            {
                listBoxTemplate1AdSelectedGroups.Items.Add(group);
            }
        }

        /// <summary>
        /// Applies the same comma-splitting rule as populateADGroups to the Office 365
        /// selected-groups list; switchOffice365TemplateData calls it before filling its other
        /// fields.
        /// </summary>
        private void populateOffice365Groups(Template template)
        {
            listBoxTemplate1Office365SelectedGroups.Items.Clear();
            TemplateItem templateItem = template.getTemplateItem("UserConfig_Office365Group");
            string str = templateItem == null ? "" : templateItem.Value.ToString();
            string[] templateGroups = str.Split(new char[] { ',' });
            foreach (string group in templateGroups)
            {
                listBoxTemplate1Office365SelectedGroups.Items.Add(group);
            }
        }

        /// <summary>
        /// Handles the create-accounts button. It snapshots the template, validates the form,
        /// builds a HireData and starts backgroundWorker with it. Every validation failure returns
        /// before the worker starts and before the button is disabled.
        /// </summary>
        private void buttonTemplate1CreateAccounts_Click(object sender, RoutedEventArgs e)
        {
           
            buttonCopyResults.Visibility = Visibility.Hidden;

            // In a cloud-only environment every on-premises AD check below is skipped, both
            // duplicate detection and the samAccountName requirement.
            bool isCloud = PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment;


            if (CurrentTemplate != null)
            {
                // IsDataChange runs only when a template is already loaded, and before
                // CurrentTemplate is replaced by the new snapshot.
                IsDataChange();
            }


            try
            {
                // CurrentTemplate becomes a deep copy of the template built from the UI. If
                // copying throws, the exception is discarded and CurrentTemplate keeps its
                // previous value.
                CurrentTemplate = DeepCopy.ObjectDeepCopy<Template>(GetCurrentTemplate());
            }
            catch (Exception)
            {

            }


            // UIValidation returning true means required AD or Exchange fields are missing. The
            // handler then always returns, showing the collected messages only when there are
            // some.
            if (UIValidation(new SelvaTor.UICustomization.SectionUsage[] { UICustomization.SectionUsage.ADHire, UICustomization.SectionUsage.ExchangeHire }) == true)
            {
                if (RequiredFieldMessages != null && RequiredFieldMessages.Count > 0)
                {
                    RequiredFieldMessages.Add("\r\n Please enter required values, or clear 'Required' flag' at Options | UI Customizations");
                    ErrorMessageView emv = new ErrorMessageView(RequiredFieldMessages);
                    emv.ShowDialog();
                }
                return;
            }
            if (isCloud == false)
            {
                // Duplicate checking applies only when the environment is not cloud-only, reuse of
                // samAccountName is disabled and an AD account is requested; checkDuplicateUser
                // returning true stops the run.
                if (PersistSetting.getInstance().AllowReuseSamAccountName == false)
                {
                    if (checkBoxTemplate1ADaccount.IsChecked == true)
                    {
                        if (checkDuplicateUser(false))
                        {
                            return;
                        }
                    }
                }
            }

            // The status text is set before the remaining checks, so an early return below leaves
            // it showing this text.
            StatusBarItem1.Content = "Running . . . ";
            if (isCloud == false)
            {
                if (checkBoxTemplate1ADaccount.IsChecked == true)
                {
                    if (String.IsNullOrWhiteSpace(textBoxTemplate1SamAccountName.Text))
                    {
                        MessageBox.Show("Missing samAccountName");
                        textBoxTemplate1SamAccountName.Focus();
                        return;
                    }
                }
            }
            if (checkBoxTemplate1CreateOffice365Account.IsChecked == true)
            {
                // The UPN and the remote routing address are validated only when filled in; blank
                // values pass on to getNewHireDataFromUI.
                if (!String.IsNullOrWhiteSpace(textBoxTemplate1Office365LicenseUPN.Text))
                {
                    if (AdUtil.isValidEmailAddress(textBoxTemplate1Office365LicenseUPN.Text) == false)
                    {
                        textBoxTemplate1Office365License.Focus();
                        MessageBox.Show("Invalid Office 365 UPN");
                        return;
                    }

                }
                if (!String.IsNullOrWhiteSpace(textBoxTemplate1Office365RemoteRoutingAddress.Text))
                {
                    if (AdUtil.isValidEmailAddress(textBoxTemplate1Office365RemoteRoutingAddress.Text) == false)
                    {
                        textBoxTemplate1Office365RemoteRoutingAddress.Focus();
                        MessageBox.Show("Invalid Office 365 Remote Routing Address");
                        return;
                    }

                }

            }


            StringBuilder StrBuilderConfirmation;
            HireData CurrentNewHire = new HireData();
            try
            {
                // Any exception while reading the form, including one from the per-system helpers,
                // is shown in a message box and stops the run before anything starts.
                getNewHireDataFromUI(out StrBuilderConfirmation, CurrentNewHire);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            // The confirmation text gets a prompt prepended here, while the dialog below receives
            // the unprefixed StrBuilderConfirmation.
            StringBuilder StrBuilderConfirmationNew = new StringBuilder();
            StrBuilderConfirmationNew.Append("Do you want to continue ?").AppendLine();
            StrBuilderConfirmationNew.AppendLine();
            StrBuilderConfirmationNew.Append(StrBuilderConfirmation);


            var pstn = PersistSetting.getInstance();

            // With preview enabled, at least one system check box must be ticked and the user must
            // confirm in ConfirmUser before the worker starts. Cancelling re-enables the button
            // and shows a cancel message.
            if (pstn.isPreviewUserSummary())
            {
                if (checkBoxTemplate1ADaccount.IsChecked == true
                        ||
                   checkBoxTemplate1ExchangeMailbox.IsChecked == true
                        ||
                   checkBoxTemplate1LyncAccount.IsChecked == true
                        ||
                   checkBoxRunCustomScript.IsChecked == true
                        ||
                   checkBoxTemplate1CreateOffice365Account.IsChecked == true
                        ||
                   checkBoxTemplate1CreateSalesForceAccount.IsChecked == true
                        ||
                  checkBoxTemplate1CreateWebExeAccount.IsChecked == true
                   )
                {
                    string x = StrBuilderConfirmationNew.ToString();

                    // ConfirmUser receives both the summary text and the HireData, and only its
                    // isConfirmed flag decides whether the worker is started.
                    ConfirmUser dlg = new ConfirmUser();
                    dlg.ADData = StrBuilderConfirmation.ToString();
                    dlg.HireData = CurrentNewHire;
                    dlg.Owner = this;
                    dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dlg.ShowDialog();
                    if (dlg.isConfirmed)
                    {
                        progressBar1.Value = 100;
                        // The button is disabled before RunWorkerAsync so it can't be clicked
                        // again while this run is in progress; CurrentNewHire is passed as the
                        // worker's argument.
                        buttonTemplate1CreateAccounts.IsEnabled = false;
                        backgroundWorker.RunWorkerAsync(CurrentNewHire);
                    }
                    else
                    {
                        buttonTemplate1CreateAccounts.IsEnabled = true;
                        StatusBarItem1.Content = " Job canceled by user";
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Please select atleast one system to continue.", "No System Selected", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                // Without preview, macros in the AD property map are expanded here before the
                // worker starts; the preview path above does not call expandMacroProperties in
                // this handler.
                buttonTemplate1CreateAccounts.IsEnabled = false;
                expandMacroProperties(CurrentNewHire);
                backgroundWorker.RunWorkerAsync(CurrentNewHire);

            }
        }

        /// <summary>
        /// Replaces AD property values that contain '%' with the result of
        /// MacroManager.computeMacro. For the mail property it also derives mailNickname from the
        /// part before '@', unless a custom mailNickname attribute exists. Results are gathered in
        /// holder and written back after the loop, so the map is not modified while its keys are
        /// being enumerated.
        /// </summary>
        private void expandMacroProperties(HireData hireData)
        {
            IDictionary<AdUserProperty, string> holder = new SortedList<AdUserProperty, string>();
            foreach (AdUserProperty key in hireData.AdHireData.AdPropertyMap.Keys)
            {
                string adname = key.ToString();
                // The key name is turned into attribute form by swapping underscores for hyphens;
                // here it is used only to recognize "mail".
                adname = adname.Replace('_', '-');
                string value = AdUtil.getDataAsString(hireData.AdHireData.AdPropertyMap, key);
                // Blank values are skipped, so they are neither expanded nor used to derive a
                // nickname.
                if (String.IsNullOrWhiteSpace(value) == false)
                {
                    if (value.Contains("%"))
                    {
                        // Only values with at least one '%' are expanded and stored in holder; all
                        // others stay unchanged in the map.
                        value = MacroManager.getInstance().computeMacro(value);
                        holder[key] = value;
                    }

                    // The nickname is taken from the value after macro expansion, because value
                    // was reassigned above.
                    if (adname == "mail")
                    {
                        bool mailNicknameDefined = false;
                        foreach (var item in hireData.AdHireData.CustomAttrbutes)
                        {
                            if (item.Key == "mailNickname")
                            {
                                mailNicknameDefined = true;
                                break;
                            }
                        }
                        if (mailNicknameDefined == false)
                        {
                            // pos must be above zero: no '@' gives -1 and a leading '@' gives 0,
                            // and both skip the nickname. If the '@' is at index 4, the first four
                            // characters become mailNickname.
                            int pos = value.IndexOf("@");
                            if (pos > 0)
                            {
                                string nickname = value.Substring(0, pos);
                                holder[AdUserProperty.mailNickname] = nickname;

                            }
                        }
                    }
                }
            }

            // Applying holder writes expanded values over their originals and may add a
            // mailNickname key that the map did not have before.
            foreach (AdUserProperty key in holder.Keys)
            {
                hireData.AdHireData.AdPropertyMap[key] = holder[key];
            }
        }

        /// <summary>
        /// Copies the check box choices into CurrentNewHire, then fills its AD, SalesForce and
        /// WebEx parts through the per-system helpers. StrBuilderConfirmation is a new builder
        /// handed only to getAdHireDataFromUI, so its text is whatever that helper appends.
        /// </summary>
        private void getNewHireDataFromUI(out StringBuilder StrBuilderConfirmation, HireData CurrentNewHire)
        {
            PersistSetting pstn = PersistSetting.getInstance();
            StrBuilderConfirmation = new StringBuilder();

            // IsChecked is a nullable bool. These paired checks leave a flag untouched when the
            // box is indeterminate, while the one-line assignments below treat that state as
            // false.
            if (checkBoxTemplate1ADaccount.IsChecked == true)
            {
                CurrentNewHire.ADaccountChecked = true;
            }
            if (checkBoxTemplate1ADaccount.IsChecked == false)
            {
                CurrentNewHire.ADaccountChecked = false;
            }
            CurrentNewHire.SalesForceAccountChecked = checkBoxTemplate1CreateSalesForceAccount.IsChecked == true;
            CurrentNewHire.WebExChecked = checkBoxTemplate1CreateWebExeAccount.IsChecked == true;
            CurrentNewHire.GenerateUserSummaryChecked = pstn.isGenerateUserSummary();

            if (checkBoxTemplate1ExchangeMailbox.IsChecked == true)
            {
                CurrentNewHire.ExchangeMailboxChecked = true;
            }
            if (checkBoxTemplate1ExchangeMailbox.IsChecked == false)
            {
                CurrentNewHire.ExchangeMailboxChecked = false;
            }
            if (checkBoxTemplate1LyncAccount.IsChecked == true)
            {
                CurrentNewHire.LyncAccountChecked = true;
            }
            if (checkBoxTemplate1LyncAccount.IsChecked == false)
            {
                CurrentNewHire.LyncAccountChecked = false;
            }
            if (checkBoxTemplate1CreateOffice365Account.IsChecked == true)
            {
                CurrentNewHire.Office365AccountChecked = true;
            }
            if (checkBoxTemplate1CreateOffice365Account.IsChecked == false)
            {
                CurrentNewHire.Office365AccountChecked = false;
            }
            if (checkBoxRunCustomScript.IsChecked == true)
            {
                CurrentNewHire.RunCustomScriptChecked = true;
            }
            if (checkBoxRunCustomScript.IsChecked == false)
            {
                CurrentNewHire.RunCustomScriptChecked = false;
            }


            // AdHireData must exist before getAdHireDataFromUI fills it, and the Exchange, Lync,
            // custom-script and Office 365 helpers below all write into this same object.
            CurrentNewHire.AdHireData = new HireDataAd();
            CurrentNewHire.salesForceData = new SalesForceData();
            getAdHireDataFromUI(StrBuilderConfirmation, pstn, CurrentNewHire, CurrentNewHire.AdHireData);
            // DomainConfig is created after getAdHireDataFromUI, so its ConfiguredName takes
            // WorkDomain as it stands after that call.
            CurrentNewHire.AdHireData.DomainConfig = new AdDomainConfig();
            CurrentNewHire.AdHireData.DomainConfig.ConfiguredName = CurrentNewHire.AdHireData.WorkDomain;
            LoggerSimple.LogInfo("Creating user in domain: " + CurrentNewHire.AdHireData.WorkDomain);
            // Domain data is looked up only for on-premises runs that create an AD account;
            // otherwise DomainConfig carries just the configured name.
            if (PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment == false)
            {
                if (checkBoxTemplate1ADaccount.IsChecked == true)
                {
                    AdDomainManager.getInstance().populateDomainData(CurrentNewHire.AdHireData.DomainConfig);
                }
            }

            getExchangeHireDataFromUI(CurrentNewHire.AdHireData);

            getLyncHireDataFromUI(CurrentNewHire.AdHireData);

            getCustomScriptDataFromUI(CurrentNewHire.AdHireData);

            getOffice365HireDataFromUI(CurrentNewHire.AdHireData);

            getSalesForceHireDataFromUI(CurrentNewHire.salesForceData);
            // WebExData is created just before its helper fills it, whereas salesForceData was
            // created earlier, alongside AdHireData.
            CurrentNewHire.WebExData = new WebEx.HireDataWebEx();
            getWebExHireDataFromUI(CurrentNewHire.WebExData);
        }
    }
}
