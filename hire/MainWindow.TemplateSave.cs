/*
 * Gathers every setting from the main window's template editor into a Template and saves the
 * shared settings. saveTemplate first checks the on-premises AD UPN suffix. It then calls the
 * per-system helpers, which read controls and record each value with tp.addTemplateItem under a
 * key and a category string such as "Office365" or "Lync". After that it adds macro fields, WebEx,
 * custom attributes and custom scripts, then calls SaveSetting and shows a confirmation.
 * Passwords, tokens and keys pass through Crypto.encrypt before they are stored.
 * saveOffice365TemplateData also writes the Office 365 UPN suffix into the PersistSetting
 * singleton, which must happen before SaveSetting runs.
 */
using Google.Apis.Admin.Directory.directory_v1.Data;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ZNLogManager;

namespace SelvaTor {
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window {
    /// <summary>
    /// Fills tp from the current state of the window's controls and then persists the settings. The
    /// only validation is the AD UPN suffix check. After it passes, every helper runs in sequence
    /// and nothing is rolled back, so an exception thrown by a helper leaves tp partly filled and
    /// skips SaveSetting and the confirmation box.
    /// </summary>
    private void saveTemplate(Template tp) {
      // The UPN suffix is required only when the environment is not cloud-only and Active
      // Directory is an enabled IT system. In a cloud-only setup, or with AD disabled, a blank
      // suffix is accepted.
      if (false==PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment && true==PersistSetting.getInstance().CommonSettings.isITSystemEnabled(ITSystem.ActiveDirectory)) {
        // A blank or whitespace-only suffix stops the save before anything is added to tp. Focus
        // moves to the empty box so the user can fill it in and save again.
        if (string.IsNullOrWhiteSpace(this.textBoxTemplate1ADUPNSuffix.Text)) {
          MessageBox.Show("Missing UPN suffix in AD Environment configuration");
          this.textBoxTemplate1ADUPNSuffix.Focus();
          return;
        }
      }

      // The helpers run in a fixed order: AD, Exchange, Lync, Office 365 (which also writes the
      // Google Apps items), then Salesforce (which also writes the WebEx time zone). Each one only
      // appends items to tp.
      this.saveAdTemplateData(tp);

      this.saveExchangeTempalteData(tp);

      this.saveLyncTempalteData(tp);

      this.saveOffice365TemplateData(tp);

      this.saveSalesForceTempalteData(tp);

      // Collects the named input controls under gridAllFields so each defined macro can be matched
      // to its UI field by name. The SortedList keeps them ordered by key.
      IDictionary<string, FrameworkElement> allControls = new SortedList<string, FrameworkElement>();
      Utility.FindAllInputFields(this.gridAllFields, allControls);
      foreach (MacroDefinition thisMacro in this.macroManager.getAllDefinedMacros()) {
        // A macro is skipped when its UIFieldName matches no control under gridAllFields or when
        // its TemplateItemName is blank. Only macros with both a field and a template item name
        // produce an entry.
        if (allControls.ContainsKey(thisMacro.UIFieldName)) {
          FrameworkElement thisField = allControls[thisMacro.UIFieldName];
          if (!string.IsNullOrWhiteSpace(thisMacro.TemplateItemName)) {
            // Every macro value is filed under the "Active Directory" category, whatever the macro
            // is used for. Utility.getInputFieldValue reads the value from whatever kind of
            // control was found.
            tp.addTemplateItem(thisMacro.TemplateItemName, "Active Directory", Utility.getInputFieldValue(thisField));
          }
        }
      }

      #region "Save Webex"
      // Builds a comma-separated list of the selected session type indexes. For example, types
      // with Index 3 and 7 give "3,7," and the Substring call drops the final comma to store
      // "3,7".
      if (this.cmbSessionType.SelectedItems!=null) {
        string selectedSessioType = "";
        foreach (WebEx.SessionType item in this.cmbSessionType.SelectedItems.Values) {
          selectedSessioType += item.Index.ToString() + ",";
        }
        // With no session types selected the string stays empty and no session-type item is
        // written at all. Substring is therefore never called with a negative length.
        if (!string.IsNullOrWhiteSpace(selectedSessioType)) {
          tp.addTemplateItem("EnvironmentConfig_WebEx_SessionType", "WebEx", selectedSessioType.Substring(0, selectedSessioType.Length - 1));
        }
      }
      // The site and its admin account, read back by switchTemplate and by the command-line hire;
      // the admin password is kept encrypted.
      tp.addTemplateItem(IdentConstants.EnvironmentConfig_WebEx_DomainName, "WebEx", this.txtDomainName.Text);
      tp.addTemplateItem(IdentConstants.EnvironmentConfig_WebEx_Site_ID, "WebEx", this.txtSiteId.Text);
      tp.addTemplateItem(IdentConstants.EnvironmentConfig_WebEx_AdminUser, "WebEx", this.txtWebExId.Text);
      tp.addTemplateItem(IdentConstants.EnvironmentConfig_WebEx_AdminPassword, "WebEx", Crypto.encrypt(this.txtPassword.Password));
      #endregion

      #region "Save Custom Attribute"
      // Each custom attribute is stored under its key with a "CustomAttribute_" prefix and filed
      // under "Active Directory". For example, the key "Badge" becomes "CustomAttribute_Badge".
      foreach (KeyValuePair<string, string> item in this.CustomAttributeMap) {
        tp.addTemplateItem("CustomAttribute_" + item.Key, "Active Directory", item.Value);
      }
      #endregion

      #region "Save Custom Script"
      // Creates an empty element named by the TasksCustomScripts constant. The CustomScriptManager
      // singleton then writes its scripts into it.
      XElement scriptConfig = new XElement(IdentConstants.TasksCustomScripts);
      CustomScriptManager.getInstance().saveCustomScipts(scriptConfig);
      // The XElement itself is passed as the value, not a string, and the item key is the same
      // constant used as the element name.
      tp.addTemplateItem(IdentConstants.TasksCustomScripts, "CustomScripts", scriptConfig);
      #endregion

      // The level and DEBUG are compared by their string forms, so both messages are logged only
      // when the logger is set to exactly DEBUG. They are logged after the data has been gathered
      // into tp.
      if (LoggerSimple.getLevel().ToString().Equals(ZNLogManager.LogLevel.DEBUG.ToString())) {
        LoggerSimple.LogDebug("Validated all data successfully.");
        LoggerSimple.LogDebug("Started Saving template");
      }

      // Runs after every item is in tp and after saveOffice365TemplateData has set
      // Office365GlobalUpnSuffix, so both reach SaveSetting. If this call throws, the confirmation
      // below is not shown.
      PersistSetting.getInstance().SaveSetting();
      // The confirmation names the template by tp.Name.
      MessageBox.Show("Configuration saved to " + tp.Name + ".", "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Asterisk);
    }

    /// <summary>
    /// Copies the Salesforce admin credentials and user defaults into tp under the "Sales Force"
    /// category. The admin password, the security token and the default user password are stored
    /// encrypted, and every other value is stored as plain text.
    /// </summary>
    private void saveSalesForceTempalteData(Template tp) {
      // The null checks only skip a control whose Text is null. An empty box is not null, so it
      // still writes an item with an empty string, which replaces nothing in the control but
      // records an empty default.
      if (this.textBoxSalesForce_AdminUserName.Text != null) {
        string admin = this.textBoxSalesForce_AdminUserName.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_SalesForce_AdminUserName", "Sales Force", admin);
      }
      if (this.PasswordBoxSalesForce_AdminPassword.Password != null) {
        // The password is encrypted whatever it contains, including an empty password. It is
        // stored under its own key, separate from the admin user name.
        string admin = Crypto.encrypt(PasswordBoxSalesForce_AdminPassword.Password.ToString());
        tp.addTemplateItem("EnvironmentConfig_SalesForce_AdminPassword", "Sales Force", admin);
      }
      if (this.textBoxSalesForce_AdminSecurityToken.Text != null) {
        string admin = Crypto.encrypt(this.textBoxSalesForce_AdminSecurityToken.Text.ToString());
        tp.addTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken", "Sales Force", admin);
      }
      // Each format combo box stores SelectedItem.ToString(). A combo with nothing selected writes
      // no item, so no value is recorded for it.
      if (this.comboBoxSalesForce_AliasFormat.SelectedItem != null) {
        string salesforce_AliasFormat = this.comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_AliasFormat", "Sales Force", salesforce_AliasFormat);
      }
      if (this.comboBoxSalesForce_EmailFormat.SelectedItem != null) {
        string salesforce_EmailFormat = this.comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_EmailFormat", "Sales Force", salesforce_EmailFormat);
      }
      if (this.comboBoxSalesForce_UsernameFormat.SelectedItem != null) {
        string salesforce_UsernameFormat = this.comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_UsernameFormat", "Sales Force", salesforce_UsernameFormat);
      }
      if (this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null) {
        string salesforce_CommunityNicknameFormat = this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat", "Sales Force", salesforce_CommunityNicknameFormat);
      }
      if (this.comboBoxSalesForce_PasswordSetting.SelectedItem != null) {
        string salesforce_PasswordSetting = this.comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_PasswordSetting", "Sales Force", salesforce_PasswordSetting);
      }
      if (this.textBoxSalesForce_Alias.Text != null) {
        string salesforce_Alias = this.textBoxSalesForce_Alias.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Alias", "Sales Force", salesforce_Alias);
      }
      if (this.textBoxSalesForce_Email.Text != null) {
        string salesforce_Email = this.textBoxSalesForce_Email.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Email", "Sales Force", salesforce_Email);
      }
      if (this.textBoxSalesForce_Username.Text != null) {
        string salesforce_Username = this.textBoxSalesForce_Username.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Username", "Sales Force", salesforce_Username);
      }
      if (this.textBoxSalesForce_CommunityNickname.Text != null) {
        string salesforce_CommunityNickname = this.textBoxSalesForce_CommunityNickname.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_CommunityNickname", "Sales Force", salesforce_CommunityNickname);
      }
      if (this.PasswordBoxSalesForce_Password.Password != null) {
        string salesforce_password = Crypto.encrypt(PasswordBoxSalesForce_Password.Password.ToString());
        tp.addTemplateItem("UserConfig_SalesForce_Password", "Sales Force", salesforce_password);
      }
      if (this.textBoxSalesForce_EmployeeNumber.Text != null) {
        string salesforce_EmployeeNumber = this.textBoxSalesForce_EmployeeNumber.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_EmployeeNumber", "Sales Force", salesforce_EmployeeNumber);
      }
      if (this.textBoxSalesForce_PhoneExtension.Text != null) {
        string salesforce_PhoneExtension = this.textBoxSalesForce_PhoneExtension.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_PhoneExtension", "Sales Force", salesforce_PhoneExtension);
      }
      if (this.textBoxSalesForce_Company.Text != null) {
        string salesforce_Company = this.textBoxSalesForce_Company.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Company", "Sales Force", salesforce_Company);
      }
      if (this.textBoxSalesForce_Department.Text != null) {
        string salesforce_Department = this.textBoxSalesForce_Department.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Department", "Sales Force", salesforce_Department);
      }
      if (this.textBoxSalesForce_Division.Text != null) {
        string salesforce_Division = this.textBoxSalesForce_Division.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Division", "Sales Force", salesforce_Division);
      }
      if (this.textBoxSalesForce_Role.Text != null) {
        string salesforce_Role = this.textBoxSalesForce_Role.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Role", "Sales Force", salesforce_Role);
      }
      if (this.textBoxSalesForce_Profile.Text != null) {
        string salesforce_Profile = this.textBoxSalesForce_Profile.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Profile", "Sales Force", salesforce_Profile);
      }
      if (this.textBoxSalesForce_Fax.Text != null) {
        string salesforce_Fax = this.textBoxSalesForce_Fax.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Fax", "Sales Force", salesforce_Fax);
      }
      if (this.textBoxSalesForce_Street.Text != null) {
        string salesforce_Street = this.textBoxSalesForce_Street.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Street", "Sales Force", salesforce_Street);
      }
      if (this.textBoxSalesForce_City.Text != null) {
        string salesforce_City = this.textBoxSalesForce_City.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_City", "Sales Force", salesforce_City);
      }
      if (this.textBoxSalesForce_State.Text != null) {
        string salesforce_State = this.textBoxSalesForce_State.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_State", "Sales Force", salesforce_State);
      }
      if (this.textBoxSalesForce_Zip.Text != null) {
        string salesforce_Zip = this.textBoxSalesForce_Zip.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Zip", "Sales Force", salesforce_Zip);
      }
      if (this.textBoxSalesForce_Country.Text != null) {
        string salesforce_Country = this.textBoxSalesForce_Country.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Country", "Sales Force", salesforce_Country);
      }
      if (this.textBoxSalesForce_FederationID.Text != null) {
        string salesforce_FederationID = this.textBoxSalesForce_FederationID.Text.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_FederationID", "Sales Force", salesforce_FederationID);
      }
      if (this.comboBoxSalesForce_EmailEncoding.SelectedItem != null) {
        string salesforce_EmailEncoding = this.comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_EmailEncoding", "Sales Force", salesforce_EmailEncoding);
      }
      // IsChecked is a nullable bool. true writes "True" and false writes "False", while an
      // indeterminate (null) state writes nothing for ActiveUser.
      if (this.checkBoxSalesForce_ActiveUser.IsChecked == true) {
        string salesforce_ActiveUser = "True";
        tp.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", salesforce_ActiveUser);
      }
      else if (this.checkBoxSalesForce_ActiveUser.IsChecked == false) {
        string salesforce_ActiveUser = "False";
        tp.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", salesforce_ActiveUser);
      }
      if (this.comboBoxSalesForce_TimeZone.SelectedItem != null) {
        string salesforce_TimeZone = this.comboBoxSalesForce_TimeZone.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_TimeZone", "Sales Force", salesforce_TimeZone);
      }
      // The WebEx time zone is saved in this Salesforce helper but filed under the "WebEx"
      // category. It is skipped when nothing is selected.
      if (this.comboBoxWebExe_TimeZone.SelectedItem != null) {
        string webex_TimeZone = this.comboBoxWebExe_TimeZone.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_WebEx_TimeZone", "WebEx", webex_TimeZone);
      }
      if (this.comboBoxSalesForce_Locale.SelectedItem != null) {
        string salesforce_Locale = this.comboBoxSalesForce_Locale.SelectedItem.ToString();
        tp.addTemplateItem("UserConfig_SalesForce_Locale", "Sales Force", salesforce_Locale);
      }
      // When the selected item is a ComboBoxItem, its ToString() starts with the type name
      // followed by ": ". Replace strips that prefix, so "System.Windows.Controls.ComboBoxItem:
      // English" is stored as "English".
      if (this.comboBoxSalesForce_Language.SelectedItem != null) {
        string salesforce_Language = this.comboBoxSalesForce_Language.SelectedItem.ToString()
        .Replace("System.Windows.Controls.ComboBoxItem: ", "");
        tp.addTemplateItem("UserConfig_SalesForce_Language", "Sales Force", salesforce_Language);
      }
    }
    /// <summary>
    /// Writes the Office 365 settings and, in the middle of the method, the Google Apps settings.
    /// It also copies the Office 365 UPN suffix into the shared PersistSetting.CommonSettings,
    /// which saveTemplate then saves. Most text boxes are written even when empty, because only
    /// null Text is skipped.
    /// </summary>
    private void saveOffice365TemplateData(Template tp) {
      // Stores both the number of selected groups and the group names joined with commas. For
      // example, the items "Sales" and "HR" give the count "2" and the value "Sales,HR,", with the
      // trailing comma kept. Whitespace-only entries are left out of the list but still counted,
      // so "Sales" and " " give "2" and "Sales,".
      if (listBoxTemplate1Office365SelectedGroups.Items.Count != 0) {
        int groupCount = listBoxTemplate1Office365SelectedGroups.Items.Count;
        string count = groupCount.ToString();
        tp.addTemplateItem("UserConfig_Office365GroupCount", "Active Directory", count);
        string all = "";
        string oneGroup = "";
        for (int i = 0; i <= listBoxTemplate1Office365SelectedGroups.Items.Count - 1; i++) {
          oneGroup = listBoxTemplate1Office365SelectedGroups.Items[i].ToString();
          if (!string.IsNullOrWhiteSpace(oneGroup))
            all = all + oneGroup + ",";
        }
        tp.addTemplateItem("UserConfig_Office365Group", "Active Directory", all);
      }
      else {
        // With no groups selected, only an empty group list is written and the group-count item is
        // left out.
        tp.addTemplateItem("UserConfig_Office365Group", "Active Directory", "");
      }
      if (comboBoxTemplate1Office365Mode.SelectedItem != null) {
        // The casts assume the combo boxes hold plain strings; a non-string item throws
        // InvalidCastException. With nothing selected, the item is skipped.
        tp.addTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode", "Office365", (string)this.comboBoxTemplate1Office365Mode.SelectedItem);
      }

      if (comboBoxTemplate1Office365AzureEnvironment.SelectedItem != null) {
        tp.addTemplateItem("EnvironmentConfig_Office365_Azure_Env", "Office365", (string)this.comboBoxTemplate1Office365AzureEnvironment.SelectedItem);
      }

      // The sync server and office365DirSyncVersion are written together, and only when the server
      // box is non-blank. A blank box leaves out both items.
      if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365DC.Text)) {
        tp.addTemplateItem("Office365_sync_server", "Office365", this.textBoxTemplate1Office365DC.Text);
        tp.addTemplateItem("Office365_sync_version", "Office365", this.office365DirSyncVersion);
      }
      // Unlike the sync server, the hybrid server, hybrid domain controller and license boxes are
      // written even when blank.
      if (this.textBoxTemplate1Office365HybridExchangeServer.Text != null)
        tp.addTemplateItem("Office365_hybrid_server", "Office365", this.textBoxTemplate1Office365HybridExchangeServer.Text);

      if (this.textBoxTemplate1Office365HybridDomainController.Text != null)
        tp.addTemplateItem("Office365_hybrid_DomainController", "Office365", this.textBoxTemplate1Office365HybridDomainController.Text);

      if (this.textBoxTemplate1Office365License.Text != null)
        tp.addTemplateItem("Office365_LicenseMode_License", "Office365", this.textBoxTemplate1Office365License.Text);

      if (this.textBoxTemplate1Office365LicenseModeAccountServicePlan.Text != null) {
        string office365_LicenseMode_AccountServicePlan = this.textBoxTemplate1Office365LicenseModeAccountServicePlan.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan", "Office365", office365_LicenseMode_AccountServicePlan);
      }

      if (textBoxTemplate1Office365UPNSuffix.Text != null) {
        string office365_UPN_Suffix = this.textBoxTemplate1Office365UPNSuffix.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Office365_UPN_Suffix", "Office365", office365_UPN_Suffix);
      }


      // The Google Apps settings are gathered here under the "Google Apps" category and follow the
      // same null-only check as the Office 365 fields.
      if (textBoxTemplate1GoogleDomain.Text != null) {
        string google_Domain = this.textBoxTemplate1GoogleDomain.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Google_Domain", "Google Apps", google_Domain);
      }

      if (textBoxTemplate1GooglePrimaryEmailFormat.Text != null) {
        string google_PrimaryEmailFormat = this.textBoxTemplate1GooglePrimaryEmailFormat.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Google_PrimaryEmailFormat", "Google Apps", google_PrimaryEmailFormat);
      }

      // The path is always stored when Text is not null. The encrypted key depends on the path: a
      // non-blank path is loaded into a GoogleIdentitySettings, and that object's
      // ServiceAccountKeyEncrypted value is stored alongside the path.
      if (textBoxTemplate1GoogleServiceAccountKeyFilePath.Text != null) {
        var google_ServiceAccountKeyFilePath = this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyFilePath", "Google Apps", google_ServiceAccountKeyFilePath);
        if (!string.IsNullOrWhiteSpace(google_ServiceAccountKeyFilePath)) {
          // Any exception while loading the key file or reading the encrypted key is caught and
          // ignored. In that case the path item is saved but no encrypted-key item is added by
          // this call.
          try {
            GoogleIdentitySettings gSettings = new GoogleIdentitySettings();
            gSettings.SetServiceAccountKeyFile(google_ServiceAccountKeyFilePath);
            tp.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted", "Google Apps", gSettings.ServiceAccountKeyEncrypted);
          } catch (Exception) { }
        } else {
          // A blank path stores an empty encrypted key alongside the empty path.
          tp.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted", "Google Apps", string.Empty);
        }
      }
      if (textBoxTemplate1GoogleDelegatedAdminEmail.Text != null) {
        var google_DelegatedAdminEmail = this.textBoxTemplate1GoogleDelegatedAdminEmail.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Google_DelegatedAdminEmail", "Google Apps", google_DelegatedAdminEmail);
      }

      if (textBoxTemplate1GooglePrimaryEmail.Text != null) {
        var google_PrimaryEmail = this.textBoxTemplate1GooglePrimaryEmail.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_PrimaryEmail", "Google Apps", google_PrimaryEmail);
      }

      // The Google default password is stored encrypted, like the other passwords in this file.
      if (PasswordBoxTemplate1GoogleDefaultPassword.Password != null) {
        var google_DefaultPassword = Crypto.encrypt(this.PasswordBoxTemplate1GoogleDefaultPassword.Password.ToString());
        tp.addTemplateItem("UserConfig_Google_DefaultPassword", "Google Apps", google_DefaultPassword);
      }

      // Same tri-state rule as the other check boxes: only true or false write "True" or "False",
      // and an indeterminate box writes nothing.
      if (checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked == true) {
        string google_RequireUserChangePassword = "True";
        tp.addTemplateItem("UserConfig_Google_RequireUserChangePassword", "Google Apps", google_RequireUserChangePassword);
      } else if (checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked == false) {
        string office365_ForceChangePassword = "False";
        tp.addTemplateItem("UserConfig_Google_RequireUserChangePassword", "Google Apps", office365_ForceChangePassword);
      }

      if (checkBoxTemplate1GoogleContactSharing.IsChecked == true) {
        string google_ContactSharing = "True";
        tp.addTemplateItem("UserConfig_Google_ContactSharing", "Google Apps", google_ContactSharing);
      } else if (checkBoxTemplate1GoogleContactSharing.IsChecked == false) {
        string google_ContactSharing = "False";
        tp.addTemplateItem("UserConfig_Google_ContactSharing", "Google Apps", google_ContactSharing);
      }


      if (textBoxTemplate1GoogleDepartment.Text != null) {
        var google_Department = this.textBoxTemplate1GoogleDepartment.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_Department", "Google Apps", google_Department);
      }
      if (textBoxTemplate1GoogleTitle.Text != null) {
        var google_Title = this.textBoxTemplate1GoogleTitle.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_Title", "Google Apps", google_Title);
      }
      if (textBoxTemplate1GoogleCostCenter.Text != null) {
        var google_CostCenter = this.textBoxTemplate1GoogleCostCenter.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_CostCenter", "Google Apps", google_CostCenter);
      }
      if (textBoxTemplate1GoogleEmployeeType.Text != null) {
        var google_EmployeeType = this.textBoxTemplate1GoogleEmployeeType.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_EmployeeType", "Google Apps", google_EmployeeType);
      }
      if (textBoxTemplate1GoogleEmployeeId.Text != null) {
        var google_EmployeeId = this.textBoxTemplate1GoogleEmployeeId.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_EmployeeId", "Google Apps", google_EmployeeId);
      }

      if (textBoxTemplate1GoogleManagerEmail.Text != null) {
        var google_ManagerEmail = this.textBoxTemplate1GoogleManagerEmail.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_ManagerEmail", "Google Apps", google_ManagerEmail);
      }
      if (textBoxTemplate1GoogleOrgUnitPath.Text != null) {
        var google_OrgUnitPath = this.textBoxTemplate1GoogleOrgUnitPath.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_OrgUnitPath", "Google Apps", google_OrgUnitPath);
      }
      if (textBoxTemplate1GoogleWorkAddress.Text != null) {
        var google_WorkAddress = this.textBoxTemplate1GoogleWorkAddress.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_WorkAddress", "Google Apps", google_WorkAddress);
      }
      if (textBoxTemplate1GoogleHomeAddress.Text != null) {
        var google_HomeAddress = this.textBoxTemplate1GoogleHomeAddress.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_HomeAddress", "Google Apps", google_HomeAddress);
      }
      if (textBoxTemplate1GoogleGroups.Text != null) {
        var google_Groups = this.textBoxTemplate1GoogleGroups.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_Groups", "Google Apps", google_Groups);
      }

      if (textBoxTemplate1GoogleRoles.Text != null) {
        var google_Roles = this.textBoxTemplate1GoogleRoles.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_Roles", "Google Apps", google_Roles);
      }
      if (textBoxTemplate1GoogleEmailAlias.Text != null) {
        var google_EmailAlias = this.textBoxTemplate1GoogleEmailAlias.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_EmailAlias", "Google Apps", google_EmailAlias);
      }
      if (textBoxTemplate1GoogleCustomAttributes.Text != null) {
        var google_CustomAttributes = this.textBoxTemplate1GoogleCustomAttributes.Text.ToString();
        tp.addTemplateItem("UserConfig_Google_CustomAttributes", "Google Apps", google_CustomAttributes);
      }



      if (textBoxTemplate1Office365Department.Text != null) {
        string office365_Department = this.textBoxTemplate1Office365Department.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_Department", "Office365", office365_Department);
      }
      if (textBoxTemplate1Office365Company.Text != null) {
        string office365_Company = this.textBoxTemplate1Office365Company.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_Company", "Office365", office365_Company);
      }
      if (textBoxtextBoxTemplate1Office365Office.Text != null) {
        string office365_Office = this.textBoxtextBoxTemplate1Office365Office.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_Office", "Office365", office365_Office);
      }
      if (textBoxTemplate1Office365Fax.Text != null) {
        string office365_Fax = this.textBoxTemplate1Office365Fax.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_Fax", "Office365", office365_Fax);
      }
      if (textBoxTemplate1Office365Street.Text != null) {
        string office365_Street = this.textBoxTemplate1Office365Street.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_Street", "Office365", office365_Street);
      }
      if (textBoxTemplate1Office365City.Text != null) {
        string office365_City = this.textBoxTemplate1Office365City.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_City", "Office365", office365_City);
      }
      if (textBoxTemplate1Office365Zip.Text != null) {
        string office365_Zip = this.textBoxTemplate1Office365Zip.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_Zip", "Office365", office365_Zip);
      }
      if (textBoxTemplate1Office365State.Text != null) {
        string office365_State = this.textBoxTemplate1Office365State.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_State", "Office365", office365_State);
      }

      // This is the only value in the method taken without a guard. With nothing selected, the
      // cast of null yields null and a null value is passed to addTemplateItem. A non-string item
      // throws InvalidCastException.
      tp.addTemplateItem("UserConfig_Office365_UsageLocation", "Office365", (string)this.comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem);



      if (textBoxTemplate1Office365AlternateEmail.Text != null) {
        string office365_AlternateEmailAddress = this.textBoxTemplate1Office365AlternateEmail.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_AlternateEmailAddress", "Office365", office365_AlternateEmailAddress);
      }
      if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == true) {
        string office365_ForceChangePassword = "True";
        tp.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", office365_ForceChangePassword);
      }
      else if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == false) {
        string office365_ForceChangePassword = "False";
        tp.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", office365_ForceChangePassword);
      }
      if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == true) {
        string office365_PasswordNeverExpires = "True";
        tp.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", office365_PasswordNeverExpires);
      }
      else if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == false) {
        string office365_PasswordNeverExpires = "False";
        tp.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", office365_PasswordNeverExpires);
      }
      if (textBoxTemplate1Office365ManagerUPN.Text != null) {
        string office365_ManagerUPN = this.textBoxTemplate1Office365ManagerUPN.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_ManagerUPN", "Office365", office365_ManagerUPN);
      }


      if (textBoxTemplate1Office365AdditionalSMTPAddress.Text != null) {
        string office365_AdditionalSMTPAddress = this.textBoxTemplate1Office365AdditionalSMTPAddress.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_AdditionalSMTPAddress", "Office365", office365_AdditionalSMTPAddress);
      }

      if (textBoxTemplate1Office365Forwardto.Text != null) {
        string office365_ForwardTo = this.textBoxTemplate1Office365Forwardto.Text.ToString();
        tp.addTemplateItem("UserConfig_Office365_ForwardTo", "Office365", office365_ForwardTo);
      }

      // These two pass IsChecked, a nullable bool, straight through, instead of the "True"/"False"
      // strings used by the other check boxes. An indeterminate box passes null.
      tp.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL, "Office365", this.checkBoxHideFromGlobalAddressList.IsChecked);
      tp.addTemplateItem(IdentConstants.TaskConfigOffice365SharedMailbox, "Office365", this.checkBoxSharedMailbox.IsChecked);

      if (PasswordBoxTemplate1Office365DefaultPassword.Password != null) {
        var office365_DefaultPassword = Crypto.encrypt(this.PasswordBoxTemplate1Office365DefaultPassword.Password.ToString());
        tp.addTemplateItem("UserConfig_Office365_DefaultPassword", "Office365", office365_DefaultPassword);
      }
      PersistSetting persistSetting = PersistSetting.getInstance();

      // The global-credential flag is always written, and true.ToString() yields "True".
      tp.addTemplateItem("EnvironmentConfig_Office365_Global_Credential", "Office365", true.ToString());
      // This copies the UPN suffix into the shared settings object, not into tp. It takes effect
      // when saveTemplate calls SaveSetting afterwards.
      persistSetting.CommonSettings.Office365GlobalUpnSuffix = this.textBoxTemplate1Office365UPNSuffix.Text;
    }

    /// <summary>
    /// Copies the Lync server, policy and per-user line settings into tp. Most items use the "Lync"
    /// category, and each text box is skipped only when its Text is null.
    /// </summary>
    private void saveLyncTempalteData(Template tp) {
      if (this.textBoxTemplate1Lync2010FEServer.Text != null) {
        string lync2010_FEserver = this.textBoxTemplate1Lync2010FEServer.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Lync2010_FEserver", "Lync", lync2010_FEserver);
      }
      if (this.textBox1Template1Lync2010ConferencingPolicy.Text != null) {
        string lync2010_ConferencingPolicy = this.textBox1Template1Lync2010ConferencingPolicy.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy", "Lync", lync2010_ConferencingPolicy);
      }
      if (this.textBoxTemplate1Lync2010ExternalAccessPolicy.Text != null) {
        string lync2010_ExternalAccessPolicy = this.textBoxTemplate1Lync2010ExternalAccessPolicy.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy", "Lync", lync2010_ExternalAccessPolicy);
      }
      if (this.textBoxTemplate1Lync2010RegistrarPool.Text != null) {
        string lync2010_RegistrarPool = this.textBoxTemplate1Lync2010RegistrarPool.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool", "Lync", lync2010_RegistrarPool);
      }
      if (this.textBoxTemplate1Lync2010SipDomain.Text != null) {
        string lync2010_SipDomain = this.textBoxTemplate1Lync2010SipDomain.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Lync2010_SipDomain", "Lync", lync2010_SipDomain);
      }
      if (this.textBoxTemplate1Lync2010ArchivingPolicy.Text != null) {
        string lync2010_ArchivingPolicy = this.textBoxTemplate1Lync2010ArchivingPolicy.Text.ToString();
        tp.addTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy", "Lync", lync2010_ArchivingPolicy);
      }

      // The SIP address type and telephony combos are cast to string, so they must hold plain
      // string items. With nothing selected, the item is skipped.
      if (this.comboBoxTemplate1LyncSipAddressType.SelectedItem != null) {
        tp.addTemplateItem("EnvironmentConfig_Lync2010_SipAddressType", "Lync", (string)this.comboBoxTemplate1LyncSipAddressType.SelectedItem);
      }
      if (this.comboBoxTemplate1LyncTelephony.SelectedItem != null) {
        tp.addTemplateItem("EnvironmentConfig_Lync2010_Telephony", "Lync", (string)this.comboBoxTemplate1LyncTelephony.SelectedItem);
      }

      // This one Lync value is filed under "Active Directory" rather than "Lync", so code that
      // reads it back by category must look there.
      if (this.textBoxTemplate1ClientVersionPolicy.Text != null) {
        string lync2010_Clientversionpolicy = this.textBoxTemplate1ClientVersionPolicy.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_Clientversionpolicy", "Active Directory", lync2010_Clientversionpolicy);
      }
      if (this.textBoxTemplate1PINPolicy.Text != null) {
        string lync2010_PINPolicy = this.textBoxTemplate1PINPolicy.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_PINPolicy", "Lync", lync2010_PINPolicy);
      }
      if (this.textBoxTemplate1LocationPolicy.Text != null) {
        string lync2010_LocationPolicy = this.textBoxTemplate1LocationPolicy.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_LocationPolicy", "Lync", lync2010_LocationPolicy);
      }
      if (this.textBoxTemplate1ClientPolicy.Text != null) {
        string lync2010_ClientPolicy = this.textBoxTemplate1ClientPolicy.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_ClientPolicy", "Lync", lync2010_ClientPolicy);
      }
      if (this.textBoxTemplate1DialPlan.Text != null) {
        string lync2010_DialPlan = this.textBoxTemplate1DialPlan.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_DialPlan", "Lync", lync2010_DialPlan);
      }
      if (this.textBoxTemplate1VoicePolicy.Text != null) {
        string lync2010_VoicePolicy = this.textBoxTemplate1VoicePolicy.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_VoicePolicy", "Lync", lync2010_VoicePolicy);
      }
      if (this.textBoxTemplate1LineURI.Text != null) {
        string lync2010_LineURI = this.textBoxTemplate1LineURI.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_LineURI", "Lync", lync2010_LineURI);
      }
      if (this.textBoxTemplate1LineServerURI.Text != null) {
        string lync2010_LineServerURI = this.textBoxTemplate1LineServerURI.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_LineServerURI", "Lync", lync2010_LineServerURI);
      }
      if (this.textBoxTemplate1PrivateLine.Text != null) {
        string lync2010_PrivateLine = this.textBoxTemplate1PrivateLine.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_PrivateLine", "Lync", lync2010_PrivateLine);
      }
      // The custom SIP address is stored as typed, including an empty string when the box is
      // blank.
      if (this.textBoxTemplate1SIPAddress.Text != null) {
        string lync2010_CustomSIPAddress = this.textBoxTemplate1SIPAddress.Text.ToString();
        tp.addTemplateItem("UserConfig_Lync2010_CustomSIPAddress", "Lync", lync2010_CustomSIPAddress);
      }
    }

  }
}
