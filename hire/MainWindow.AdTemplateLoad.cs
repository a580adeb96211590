/*
 * Loads a saved Template into the AD, Lync and common user fields of the window, one item at a
 * time by key. A missing item usually yields an empty string or a fixed default. Most values go
 * straight into controls. Some values update shared state instead: the AdDomainManager singleton's
 * WorkDomain, the FormatString of macro definitions found through macroManager, and
 * CustomAttributeMap. Radio buttons and some check boxes are left untouched when the stored string
 * does not match, so their earlier state from a previously shown template can remain.
 */
using System.Net.NetworkInformation;

namespace SelvaTor
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Management.Automation;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills the template editor from the given template. A missing item is replaced rather
        /// than kept, so values from the previously shown template are cleared. The exceptions are
        /// a few check boxes, radios and the password box, noted below. Only the expiry days and
        /// password decryption are guarded by try/catch.
        /// </summary>
        private void switchADTemplateData(Template template)
        {
            // AD
            TemplateItem item = template.getTemplateItem("EnvironmentConfig_AD_NewUserADOU");
            // Each field follows the same pattern: look up the key, and use "" when the template
            // has no such item.
            this.textBoxTemplate1EnvironmentConfigADOU.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_AD_UPNSuffix");
            this.textBoxTemplate1ADUPNSuffix.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_AD_Domain");
            this.textBoxTemplate1ADDomain.Text = item == null ? "" : item.Value.ToString();
            // Works in both directions and must follow the assignment above. If the template has
            // no domain, the box shows the manager's current WorkDomain. Otherwise the template's
            // domain becomes the manager's WorkDomain for later use.
            if (string.IsNullOrWhiteSpace(textBoxTemplate1ADDomain.Text))
                this.textBoxTemplate1ADDomain.Text = AdDomainManager.getInstance().WorkDomain;
            else
                AdDomainManager.getInstance().WorkDomain = textBoxTemplate1ADDomain.Text;

            item = template.getTemplateItem("UserConfig_AD_AccountExpireAfterIsSet");
            // bool.Parse accepts "True" or "false" in any letter case, so a stored "true" turns
            // the expiry on. No item means the expiry is off.
            var expire = item != null ? bool.Parse(item.Value.ToString()) : false;

            // When the flag is off, the expiry text box is cleared and the after-days radio is
            // unchecked.
            if (expire)
            {
                item = template.getTemplateItem("UserConfig_AD_AccountExpireAfterDays");
                try
                {
                    // If the days item is missing or not an integer, the exception is caught and
                    // logged. The text box and radio then keep whatever they showed before.
                    int days = int.Parse(item.Value.ToString());
                    // Parsing and re-printing normalises the text. For example, a stored " 030 "
                    // becomes 30 and is shown as "30".
                    this.textBoxTemplate1ExpirationInDays.Text = days.ToString() ?? "";
                    this.radioTemplate1ExpiraionAfterDays.IsChecked = true;
                }
                catch (Exception)
                {
                    LoggerSimple.LogError("invalid account expiration value in template: " + template.Name);
                }
            }
            else
            {
                // Clearing here prevents a previous template's expiry from showing when this
                // template has none.
                this.textBoxTemplate1ExpirationInDays.Text = "";
                this.radioTemplate1ExpiraionAfterDays.IsChecked = false;
            }

            item = template.getTemplateItem("EnvironmentConfig_AD_UserAccountFormat");
            // The naming formats are not written into their text boxes. They are stored on macro
            // definitions, found by each text box's Name. This line casts Value to string, where
            // the others call ToString. A stored null therefore becomes null here, not "".
            macroManager.getMacroDefinitionByFieldName(this.textBoxTemplate1UserAccountFormat.Name).FormatString = item == null ? "" : (string)item.Value;
            item = template.getTemplateItem("EnvironmentConfig_AD_DisplayNameFormat");
            macroManager.getMacroDefinitionByFieldName(this.textBoxTemplate1DisplayNameFormat.Name).FormatString = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Office365_DisplayNameFormat");
            macroManager.getMacroDefinitionByFieldName(this.textBoxTemplate1Office365DisplayNameFormat.Name).FormatString = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_AD_UPNformat");
            macroManager.getMacroDefinitionByFieldName(this.textBoxTemplate1UserUPNformat.Name).FormatString = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_AD_Proxyformat");
            macroManager.getMacroDefinitionByFieldName(this.textBoxTemplate1UserProxyformat.Name).FormatString = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_AD_CNformat");
            macroManager.getMacroDefinitionByFieldName(this.textBoxTemplate1UserCNformat.Name).FormatString = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_AD_HomeFolderFormat");
            // This format alone also checks for a null Value, giving "" in that case.
            macroManager.getMacroDefinitionByFieldName(this.textBoxTemplate1HomeFolderPath.Name).FormatString = item == null || item.Value == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_AD_DefaultPassword");
            string encryptedPassword = item == null ? "" : item.Value.ToString();
            // A decrypt is attempted only for a stored value of two or more characters. An empty
            // or one-character value clears the password box.
            if (encryptedPassword.Length > 1)
            {
                try
                {
                    this.textBoxTemplate1DefaultPassword.Password = Crypto.decrypt(encryptedPassword);
                }
                catch (Exception)
                {
                    // On a decrypt failure the error is logged and the password box is not
                    // cleared. It keeps its previous content.
                    LoggerSimple.LogError("Cannot decrypt saved password for template: " + template.Name);
                }
            }
            else
            {
                this.textBoxTemplate1DefaultPassword.Clear();
            }

            // Clearing first keeps custom attributes from an earlier template out of the map.
            CustomAttributeMap.Clear();
            IDictionary<string, TemplateItem> items = template.getCustomItems();
            // The prefix is 16 characters long, and that many characters are cut from every key
            // without checking the key's actual start. For example,
            // "CustomAttribute_employeeNumber" gives "employeeNumber". A key shorter than 16
            // characters makes Substring throw.
            int customKeyStartIndex = "CustomAttribute_".Length;
            foreach (string key in items.Keys)
            {
                string adAttributeName = key.Substring(customKeyStartIndex);
                // The value is cast to string, so a non-string value would throw an
                // InvalidCastException here.
                string value = (string)items[key].Value;
                CustomAttributeMap.Add(new KeyValuePair<string, string>(adAttributeName, value));
            }

            item = template.getTemplateItem("EnvironmentConfig_AD_MustChangePassword");
            // The && skips getBooleanValue when the item is missing, so no item means the box is
            // unchecked.
            var mustChange = item != null && item.getBooleanValue();
            this.checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked = mustChange;

            item = template.getTemplateItem("EnvironmentConfig_AD_DCselection");
            string DCselection = item == null ? "" : item.Value.ToString();
            // Only the exact string "SpecifyDC" selects a fixed DC. Any other value, including a
            // missing one, selects autodiscovery.
            if (DCselection == "SpecifyDC")
            {
                radioButtonActiveDirectorySpecifyDC.IsChecked = true;
            }
            else
            {
                radioButtonActiveDirectoryDCAutodiscover.IsChecked = true;
            }

            item = template.getTemplateItem("EnvironmentConfig_AD_DC");
            // The DC name is loaded whichever radio was chosen, so it is kept even while
            // autodiscovery is on.
            this.textBoxActiveDirectorySpecifyDC.Text = item == null ? "" : item.Value.ToString();


            // LYNC
            item = template.getTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool");
            // The Lync fields follow the same missing-means-empty rule as the AD fields.
            this.textBoxTemplate1Lync2010RegistrarPool.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Lync2010_SipDomain");
            this.textBoxTemplate1Lync2010SipDomain.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy");
            this.textBoxTemplate1Lync2010ArchivingPolicy.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Lync2010_SipAddressType");
            // SelectedItem gets the stored object itself, not its string form. A missing item
            // falls back to the first-and-last-name SIP type.
            this.comboBoxTemplate1LyncSipAddressType.SelectedItem = item == null ? IdentConstants.Lync_SIP_Address_type_FirstLastName : item.Value;

            item = template.getTemplateItem("EnvironmentConfig_Lync2010_Telephony");
            // The telephony selection falls back to the constant for disabled audio/video when the
            // item is missing.
            this.comboBoxTemplate1LyncTelephony.SelectedItem = item == null ? IdentConstants.Lync_Telephony_AudioVideo_DIsabled : item.Value;



            // common fields:


            item = template.getTemplateItem("UserConfig_AD_Office");
            this.textBoxTemplate1Office.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Street");
            this.textBoxTemplate1Street.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_City");
            this.textBoxTemplate1City.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_State");
            this.textBoxTemplate1State.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Zip");
            this.textBoxTemplate1ZipCode.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Country");
            // Country also guards against a null Value and then selects "".
            this.comboBoxTemplate1Country.SelectedItem = item == null || item.Value == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_AccountDisabled");
            var accountDisabled = item == null ? "" : item.Value.ToString();
            // Only the exact, case-sensitive strings "True" and "False" change the box. A missing
            // item or any other text leaves it as it was.
            if (accountDisabled == "True")
                this.checkBoxTemplate1AccountDisabled.IsChecked = true;
            if (accountDisabled == "False")
                this.checkBoxTemplate1AccountDisabled.IsChecked = false;

            item = template.getTemplateItem("UserConfig_AD_PasswordNeverExpires");
            var passwordValue = item == null ? "" : item.Value.ToString();
            // This uses the same two-exact-strings rule as the account-disabled box, so other
            // values keep the previous state.
            if (passwordValue == "True")
                this.checkBoxTemplate1ADPasswordneverexpires.IsChecked = true;
            if (passwordValue == "False")
                this.checkBoxTemplate1ADPasswordneverexpires.IsChecked = false;

            item = template.getTemplateItem("UserConfig_AD_UserCannotChangePassword");
            var userCannotChangePasswordValue = item == null ? "" : item.Value.ToString();
            // Unlike the two boxes above, anything other than "True", including a missing item,
            // unchecks this box.
            this.checkBoxTemplate1ADPasswordUserCannotChange.IsChecked = userCannotChangePasswordValue == "True";


            item = template.getTemplateItem("UserConfig_AD_Company");
            this.textBoxTemplate1Company.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Department");
            this.textBoxTemplate1Department.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Manager");
            this.textBoxTemplate1Manager.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Notes");
            this.textBoxTemplate1Notes.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Description");
            this.textBoxTemplate1Description.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Fax");
            this.textBoxTemplate1Fax.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_IPPhone");
            this.textBoxTemplate1IPphone.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_EMail");
            this.textBoxTemplate1EMail.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_UserProfilePath");
            this.textBoxTemplate1ADUserProfilePath.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Profile_Permission");
            // The profile permission defaults to modify access when the template has no value.
            this.comboBoxTemplate1ProfilePermission.SelectedItem = item == null ? IdentConstants.Permission_Modify_Access : item.Value;

            item = template.getTemplateItem("UserConfig_AD_UserProfileLogonScript");
            this.textBoxTemplate1ADUserProfileLogonScript.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_RAS_Radio");
            var radioValue = item == null ? "" : item.Value.ToString();
            // Exactly one of three stored words checks its matching radio. Any other value, or
            // none, changes no RAS radio.
            if (radioValue == "AllowAccess")
            {
                radioButtonTemplate1ADRASAllowAccess.IsChecked = true;
            }

            if (radioValue == "DenyAccess")
            {
                radioTemplate1ADRASDenyAccess.IsChecked = true;
            }

            if (radioValue == "ThroughPolicy")
            {
                radioButtonTemplate1ADRASThroughPolicy.IsChecked = true;
            }

            item = template.getTemplateItem("UserConfig_AD_departmentNumber");
            this.textBoxTemplate1ADdepartmentNumber.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_division");
            this.textBoxTemplate1ADdivision.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_employeeType");
            this.textBoxTemplate1ADemployeeType.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_Webpage");
            this.textBoxTemplate1ADWebpage.Text = item == null ? "" : item.Value.ToString();



            item = template.getTemplateItem("UserConfig_AD_HomeFolder_Drive");
            // The two drive combos use different defaults: "D:" for the home folder and "H:" for
            // the RDP home folder.
            this.comboBoxTemplate1HomeFolderDrive.SelectedItem = item == null ? "D:" : item.Value;

            item = template.getTemplateItem("UserConfig_Exchange_Additional_SMTP");
            this.textBoxTemplate1ExchangeAdditonalSMTP.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_HomeFolder_Path");
            // This fills the home-folder text box itself from UserConfig_AD_HomeFolder_Path. The
            // macro definition found through the same control's Name got its FormatString earlier,
            // from EnvironmentConfig_AD_HomeFolderFormat.
            this.textBoxTemplate1HomeFolderPath.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_RDPHomeFolder_Drive");
            this.comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem = item == null ? "H:" : item.Value;

            item = template.getTemplateItem("UserConfig_AD_RDPHomeFolder_Path");
            this.textBoxTemplate1AdUserRdpHomeFolderPath.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_RDPProfile_Path");
            this.textBoxTemplate1ADUserRdpProfilePath.Text = item == null ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_AD_HomeFolder_Permission");
            // The home folder permission falls back to modify access, the same as the profile
            // permission.
            this.comboBoxTemplate1HomeFolderPermission.SelectedItem = item == null ? IdentConstants.Permission_Modify_Access : item.Value;

            // Extension attributes 1 to 15 each map to the text box with the same number.
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute1");
            this.textBoxTemplate1ADExtensionAttribute1.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute2");
            this.textBoxTemplate1ADExtensionAttribute2.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute3");
            this.textBoxTemplate1ADExtensionAttribute3.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute4");
            this.textBoxTemplate1ADExtensionAttribute4.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute5");
            this.textBoxTemplate1ADExtensionAttribute5.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute6");
            this.textBoxTemplate1ADExtensionAttribute6.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute7");
            this.textBoxTemplate1ADExtensionAttribute7.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute8");
            this.textBoxTemplate1ADExtensionAttribute8.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute9");
            this.textBoxTemplate1ADExtensionAttribute9.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute10");
            this.textBoxTemplate1ADExtensionAttribute10.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute11");
            this.textBoxTemplate1ADExtensionAttribute11.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute12");
            this.textBoxTemplate1ADExtensionAttribute12.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute13");
            this.textBoxTemplate1ADExtensionAttribute13.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute14");
            this.textBoxTemplate1ADExtensionAttribute14.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_ExtensionAttribute15");
            this.textBoxTemplate1ADExtensionAttribute15.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_AD_employeeID");
            // employeeID is the last field loaded. It follows the same missing-means-empty rule.
            this.textBoxTemplate1ADemployeeID.Text = item == null ? "" : item.Value.ToString();
        }
    }
}
