/*
 * Gathers new-hire provisioning settings from the main window's controls and fills macro-driven
 * text boxes. computeAllMacroFields walks the defined macros, has macroProcessor compute each one
 * against a map of input controls keyed by control name, and writes macroManager's source value
 * into the macro's target TextBox. The get*FromUI methods copy control values into a hire object
 * passed in by the caller. Most of those copies are guarded by a minimum text length or a non-null
 * combo selection, so a skipped field keeps the object's earlier value. WebEx and Lync fields also
 * read macro results through macroManager.getMacroSourceValue, the same store
 * computeAllMacroFields reads from.
 */
using System;
using System.Management.Automation;
using ActiveDir;
using TorbeTro;
using TorbeTro.Controllers;
using TorbeTro.Iam;
using TorbeTro.Models;
using TorbeTro.ThirdParty;
using TorbeTro.Utils;
using Z_Hire.Logger.Impl;
using System.Windows;
using Z_Hire.ViewModels;
using Z_Hire.Logger.Utils;
using Z_Hire.ServiceNow;
using System.Security.Principal;
using System.Diagnostics;
using TorbeTro.Office365;
using System.Collections;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Refreshes every macro-bound text box in one pass over all defined macros. Macros with a
        /// blank UIFieldForValueName are still computed but not displayed, and target elements that
        /// are not TextBoxes are left untouched.
        /// </summary>
        private void computeAllMacroFields()
        {
            ICollection<MacroDefinition> macros = macroManager.getAllDefinedMacros();
            // A fresh name-to-control map is built on each call, so macros see the controls
            // FindAllInputFields finds under gridAllFields at this moment, looked up by control
            // name.
            IDictionary<string, FrameworkElement> nameToElementMap = new SortedList<string, FrameworkElement>();
            Utility.FindAllInputFields(gridAllFields, nameToElementMap);


            LoggerMacro.getLogger().Debug("Computing Macro values");

            foreach (MacroDefinition macro in macros)
            {
                // The try covers one macro at a time, so a failure is logged and the loop goes on
                // to the next macro instead of abandoning the rest.
                try
                {
                    LoggerMacro.getLogger().Debug("Computing Macro value for: " + macro.Name);

                    // compute the macro value.
                    macroProcessor.computeMacroValues(macro, nameToElementMap);

                    if (!string.IsNullOrWhiteSpace(macro.UIFieldForValueName))
                    {
                        LoggerMacro.getLogger().Debug("Setting Macro value filed: " + macro.UIFieldForValueName);

                        // The IDictionary indexer throws KeyNotFoundException when no collected
                        // control has this name. The catch below logs that as a failure for this
                        // macro, while a key stored with a null value is skipped by the next line.
                        FrameworkElement elem = nameToElementMap[macro.UIFieldForValueName];
                        if (elem == null) continue;

                        if (elem is TextBox)
                        {
                            // A hidden TextBox is emptied rather than filled, so it carries an
                            // empty string instead of a computed value.
                            if (elem.Visibility == Visibility.Hidden)
                            {
                                ((TextBox)elem).Text = "";
                            }
                            else
                            {
                                // The value is read back from macroManager after
                                // computeMacroValues has run for this macro. It may be null, and
                                // every branch below except the UPN one maps null to an empty
                                // string.
                                string value = macroManager.getMacroSourceValue(macro.Name);
                                if (textBoxTemplate1UPN.Name == macro.UIFieldForValueName)
                                {
                                    ((TextBox)elem).Text = Util.removeSpaces(value + "@" + textBoxTemplate1ADUPNSuffix.Text.Trim());
                                }
                                else if (textBoxTemplate1SamAccountName.Name == macro.UIFieldForValueName)
                                {
                                    ((TextBox)elem).Text = Util.removeSpaces(value == null ? "" : value);
                                }
                                else if (textBoxTemplate1EMail.Name == macro.UIFieldForValueName)
                                {
                                    ((TextBox)elem).Text = Util.removeSpaces(value == null ? "" : value);
                                }
                                else if (textBoxTemplate1Office365EMail.Name == macro.UIFieldForValueName)
                                {
                                    ((TextBox)elem).Text = Util.removeSpaces(value == null ? "" : value);
                                }
                                else if (textBoxTemplate1Office365LicenseUPN.Name == macro.UIFieldForValueName)
                                {
                                    ((TextBox)elem).Text = Util.removeSpaces(value == null ? "" : value);
                                }
                                else if (textBoxTemplate1Proxy.Name == macro.UIFieldForValueName)
                                {
                                    ((TextBox)elem).Text = Util.removeSpaces(value == null ? "" : value);
                                }
                                else if (textBoxTemplate1Office365RemoteRoutingAddress.Name == macro.UIFieldForValueName)
                                {
                                    ((TextBox)elem).Text = Util.removeSpaces(value == null ? "" : value);
                                }
                                else
                                {
                                    ((TextBox)elem).Text = value == null ? "" : value;
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // After this logged failure, the target box keeps whatever text it had before
                    // this pass.
                    LoggerMacro.getLogger().Error("Failed to compute macro: " + macro.Name, ex);
                }
            }


        }

        /// <summary>
        /// Fills a WebEx hire record from macro results, the name boxes, an AD lookup and the WebEx
        /// connection controls. setWebExConfig runs before any field is copied.
        /// </summary>
        private void getWebExHireDataFromUI(WebEx.HireDataWebEx hireDataWebEx)
        {
            setWebExConfig();

            // Each macro-backed field resolves in two steps. getMacroDefinitionByFieldName maps
            // the format box's control name to its macro definition, and that definition's Name
            // keys getMacroSourceValue. Address2, FirstName and LastName are instead read straight
            // from their boxes.
            hireDataWebEx.Address1 = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtAddress1Format.Name).Name);
            hireDataWebEx.Address2 = txtAddress2Format.Text;
            hireDataWebEx.City = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtCityFormat.Name).Name);
            hireDataWebEx.ZipCode = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtZipCodeFormat.Name).Name);
            hireDataWebEx.State = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtStateFormat.Name).Name);
            hireDataWebEx.Country = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtCountryFormat.Name).Name);
            // MobilePhone is read from txtCountyNumberFormat and Phone from
            // txtCountryNumberFormat; the two control names differ by a single letter.
            hireDataWebEx.MobilePhone = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtCountyNumberFormat.Name).Name);
            hireDataWebEx.Phone = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtCountryNumberFormat.Name).Name);
            hireDataWebEx.FirstName = textBoxTemplate1FirstName.Text.Trim();
            hireDataWebEx.LastName = textBoxTemplate1LastName.Text.Trim();
            hireDataWebEx.UserName = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtWebExUserNameFormat.Name).Name);
            hireDataWebEx.UserPassword = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtWebExPasswordFormat.Name).Name);

            // try to locate the email address from EE by querying the new hire samaccountname first.
            hireDataWebEx.EMailAddress = AdUtil.getUserAttrFromSamAccountName("mail", textBoxTemplate1SamAccountName.Text, null);
            // IsNullOrWhiteSpace treats null, empty and whitespace-only results of the AD "mail"
            // lookup alike, so any of them triggers the computed fallback.
            if (string.IsNullOrWhiteSpace(hireDataWebEx.EMailAddress))
            {   // if not found in EE, compute the macro given the hire data.
                IDictionary<string, FrameworkElement> nameToElementMap = new SortedList<string, FrameworkElement>();
                Utility.FindAllInputFields(gridAllFields, nameToElementMap);
                hireDataWebEx.EMailAddress = macroProcessor.computeMacro("%firstname%.%lastname%@", nameToElementMap) + hireDataWebEx.WebExConfig.DomainName + ".com";
            }

            // With no time zone selected the record gets an empty string rather than null.
            hireDataWebEx.TimeZone = comboBoxWebExe_TimeZone.SelectedItem == null ? "" : comboBoxWebExe_TimeZone.SelectedItem.ToString();

            hireDataWebEx.WebExConfig.WebExId = txtWebExId.Text;
            // Only the admin password is passed through Crypto.encrypt; the other WebExConfig
            // values are stored as typed.
            hireDataWebEx.WebExConfig.AdminAccountPasswordEncrypted = Crypto.encrypt(txtPassword.Password);
            hireDataWebEx.WebExConfig.DomainName = txtDomainName.Text;
            hireDataWebEx.WebExConfig.SiteId = txtSiteId.Text;

            // only add selected item to the SessionType list.
            if (!string.IsNullOrWhiteSpace(cmbSessionType.Text))
            {
                // Only items of type WebEx.SessionType contribute, and each adds its Index as a
                // string. Entries are appended, so calling this twice on the same record lists
                // each index twice.
                foreach (object item in cmbSessionType.SelectedItems.Values)
                {
                    if (item is WebEx.SessionType)
                    {
                        hireDataWebEx.SessionTypes.Add(((WebEx.SessionType)item).Index.ToString());
                    }
                }
            }


        }

        /// <summary>
        /// Copies Salesforce admin credentials and user settings into CurrentNewHire. Text is
        /// copied only when longer than one character, so empty or one-character boxes leave the
        /// property as it was. Combo values are copied only when something is selected and are
        /// stored through the item's ToString.
        /// </summary>
        private void getSalesForceHireDataFromUI(ZSalesForceProcessor.SalesForceData CurrentNewHire)
        {
            // Environment Config
            // Admin
            if (textBoxSalesForce_AdminUserName.Text.Length > 1)
            {
                // Admin user name, password and security token are copied only when more than one
                // character long, so a blank box never clears a value set earlier.
                CurrentNewHire.EnvironmentConfig_SalesForce_AdminUserName = textBoxSalesForce_AdminUserName.Text;
            }

            if (PasswordBoxSalesForce_AdminPassword.Password.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_SalesForce_AdminPassword = PasswordBoxSalesForce_AdminPassword.Password;
            }

            if (textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_SalesForce_AdminSecurityToken = textBoxSalesForce_AdminSecurityToken.Text;
            }

            // User Config
            // Format
            if (comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_AliasFormat = comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_EmailFormat = comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
            }


            if (comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_UsernameFormat = comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_CommunityNicknameFormat = comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
            }


            if (comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_PasswordSetting = comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
            }


            // Name
            if (textBoxSalesForce_Alias.Text.Length > 1 && textBoxSalesForce_Alias.IsEnabled)
            {
                CurrentNewHire.UserConfig_SalesForce_Alias = textBoxSalesForce_Alias.Text;
            }

            // Email
            if (textBoxSalesForce_Email.Text.Length > 1 && textBoxSalesForce_Email.IsEnabled)
            {
                CurrentNewHire.UserConfig_SalesForce_Email = textBoxSalesForce_Email.Text;
            }

            // UserName
            if (textBoxSalesForce_Username.Text.Length > 1 && textBoxSalesForce_Username.IsEnabled)
            {
                CurrentNewHire.UserConfig_SalesForce_Username = textBoxSalesForce_Username.Text;
            }

            // Nickname
            if (textBoxSalesForce_CommunityNickname.Text.Length > 1 && textBoxSalesForce_CommunityNickname.IsEnabled)
            {
                CurrentNewHire.UserConfig_SalesForce_CommunityNickname = textBoxSalesForce_CommunityNickname.Text;
            }

            // Password
            if (PasswordBoxSalesForce_Password.Password.Length > 1 && PasswordBoxSalesForce_Password.IsEnabled)
            {
                CurrentNewHire.UserConfig_SalesForce_Password = PasswordBoxSalesForce_Password.Password;
            }

            // SFDC Aditional Information
            if (textBoxSalesForce_EmployeeNumber.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_EmployeeNumber = textBoxSalesForce_EmployeeNumber.Text;
            }

            if (textBoxSalesForce_PhoneExtension.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_PhoneExtension = textBoxSalesForce_PhoneExtension.Text;
            }

            if (textBoxSalesForce_Company.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Company = textBoxSalesForce_Company.Text;
            }

            if (textBoxSalesForce_Department.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Department = textBoxSalesForce_Department.Text;
            }

            if (textBoxSalesForce_Division.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Division = textBoxSalesForce_Division.Text;
            }

            if (textBoxSalesForce_Role.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Role = textBoxSalesForce_Role.Text;
            }

            if (textBoxSalesForce_Profile.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Profile = textBoxSalesForce_Profile.Text;
            }

            if (comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_EmailEncoding = comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
            }

            if (textBoxSalesForce_Fax.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Fax = textBoxSalesForce_Fax.Text;
            }

            // Active User
            if (checkBoxSalesForce_ActiveUser.IsChecked == true)
            {
                CurrentNewHire.UserConfig_SalesForce_ActiveUser = true;
            }
            if (checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                CurrentNewHire.UserConfig_SalesForce_ActiveUser = false;
            }

            // Billing Address
            if (textBoxSalesForce_Street.Text.Length > 1)
            {
                // Billing address parts are copied one by one, each under its own length check, so
                // a partly filled address updates only the parts that are filled in.
                CurrentNewHire.UserConfig_SalesForce_Street = textBoxSalesForce_Street.Text;
            }

            if (textBoxSalesForce_City.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_City = textBoxSalesForce_City.Text;
            }

            if (textBoxSalesForce_State.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_State = textBoxSalesForce_State.Text;
            }

            if (textBoxSalesForce_Zip.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Zip = textBoxSalesForce_Zip.Text;
            }

            if (textBoxSalesForce_Country.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Country = textBoxSalesForce_Country.Text;
            }

            // Federation ID
            if (textBoxSalesForce_FederationID.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_FederationID = textBoxSalesForce_FederationID.Text;
            }

            // Time Zone, locale, Language
            if (comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_TimeZone = comboBoxSalesForce_TimeZone.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_Locale.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_Locale = comboBoxSalesForce_Locale.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_Language.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_Language = comboBoxSalesForce_Language.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Copies Office 365 settings into CurrentNewHire when account creation is ticked, and
        /// validates the servers each provisioning mode needs. The validation exceptions propagate
        /// to the caller.
        /// </summary>
        private void getOffice365HireDataFromUI(HireDataAd CurrentNewHire)
        {
            // `!` on a null bool? yields null, and the cast to bool then throws
            // InvalidOperationException. An indeterminate checkbox therefore throws here instead
            // of returning early.
            if ((bool)!checkBoxTemplate1CreateOffice365Account.IsChecked) return;

            //office 365 azure config.
            CurrentNewHire.EnvironmentConfig_Office365_AzureEnv = (string)comboBoxTemplate1Office365AzureEnvironment.SelectedItem;
            // Office365 Hire Data
            CurrentNewHire.UserConfig_Office365_Provisioning_Mode = (string)comboBoxTemplate1Office365Mode.SelectedItem;

            //dirsync
            CurrentNewHire.UserConfig_Office365_Sync_Server = textBoxTemplate1Office365DC.Text;
            // The DirSync version comes from the office365DirSyncVersion field rather than from a
            // control in this method.
            CurrentNewHire.UserConfig_Office365_Sync_Version = office365DirSyncVersion;

            // hybrid
            CurrentNewHire.UserConfig_Office365_Hybrid_Server = textBoxTemplate1Office365HybridExchangeServer.Text;
            CurrentNewHire.UserConfig_Office365_Hybrid_DomainController = textBoxTemplate1Office365HybridDomainController.Text;

            // The checks run after the server fields are assigned, so a throw leaves
            // CurrentNewHire partly filled. Mode names are compared exactly, case included.
            // "License Only" needs a DirSync server, "Hybrid" needs DirSync first and then the
            // Exchange hybrid server, and any other mode is not checked.
            if (CurrentNewHire.UserConfig_Office365_Provisioning_Mode == "License Only" && string.IsNullOrWhiteSpace(textBoxTemplate1Office365DC.Text))
            {
                throw new System.Exception("DirSync is required for Office 365 license only mode");
            }
            if (CurrentNewHire.UserConfig_Office365_Provisioning_Mode == "Hybrid")
            {
                if (string.IsNullOrWhiteSpace(textBoxTemplate1Office365DC.Text))
                {
                    throw new System.Exception("DirSync is required for Office 365 hybrid mode");
                }
                else if (string.IsNullOrWhiteSpace(textBoxTemplate1Office365HybridExchangeServer.Text))
                {
                    throw new System.Exception("Exchange Hybrid Server is required for Office 365 hybrid mode");
                }
            }

            // license only
            if (textBoxTemplate1Office365LicenseModeAccountServicePlan.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_LicenseMode_AccountServiePaln = textBoxTemplate1Office365LicenseModeAccountServicePlan.Text;
            }
            if (textBoxTemplate1Office365License.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_LiceneMode_License = textBoxTemplate1Office365License.Text;
                // Setting the license also resolves AccountSkuUser through the Office365Manager
                // instance, so both change together. When the license text is skipped,
                // AccountSkuUser is left as it was.
                CurrentNewHire.UserConfig_Office365_AccountSkuUser = Office365Manager.getInstance().getSkuUser(CurrentNewHire.UserConfig_Office365_LiceneMode_License);
            }
            // license only and hybrid
            if (CurrentNewHire.UserConfig_Office365_Provisioning_Mode == "License Only" || CurrentNewHire.UserConfig_Office365_Provisioning_Mode == "Hybrid")
            {
                // The remote routing address is copied only for "License Only" and "Hybrid", so
                // any other mode ignores the box.
                if (textBoxTemplate1Office365RemoteRoutingAddress.Text.Length > 1)
                {
                    CurrentNewHire.UserConfig_Office365_RemoteRoutingAddress = textBoxTemplate1Office365RemoteRoutingAddress.Text;
                }
            }

            // General
            if (textBoxTemplate1Office365LicenseUPN.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_AccountUPN = textBoxTemplate1Office365LicenseUPN.Text;
            }
            if (textBoxTemplate1Office365UPNSuffix.Text.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_Office365_UPN_Suffix = textBoxTemplate1Office365UPNSuffix.Text;
            }
            // From Department through State the guard is Length > 0, so one-character values are
            // accepted, unlike the > 1 fields around them.
            if (textBoxTemplate1Office365Department.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Department = textBoxTemplate1Office365Department.Text;
            }
            if (textBoxTemplate1Office365Company.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Company = textBoxTemplate1Office365Company.Text;
            }
            if (textBoxtextBoxTemplate1Office365Office.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Office = textBoxtextBoxTemplate1Office365Office.Text;
            }
            if (textBoxTemplate1Office365Fax.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Fax = textBoxTemplate1Office365Fax.Text;
            }
            if (textBoxTemplate1Office365Street.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Street = textBoxTemplate1Office365Street.Text;
            }
            if (textBoxTemplate1Office365City.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_City = textBoxTemplate1Office365City.Text;
            }
            if (textBoxTemplate1Office365Zip.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Zip = textBoxTemplate1Office365Zip.Text;
            }
            if (textBoxTemplate1Office365State.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_State = textBoxTemplate1Office365State.Text;
            }
            // This assignment is unconditional and needs a usage location to be selected, because
            // SelectedItem is dereferenced without a null check.
            CurrentNewHire.UserConfig_Office365_UsageLocation = comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem.ToString();

            if (textBoxTemplate1Office365AlternateEmail.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_AlternateEmailAddress = textBoxTemplate1Office365AlternateEmail.Text;
            }
            // GetValueOrDefault maps an indeterminate checkbox to false. These flags always
            // overwrite, unlike the guarded text fields.
            CurrentNewHire.UserConfig_Office365_ForceChangePassword = checkBoxTemplate1Office36ForceChangePassword.IsChecked.GetValueOrDefault();
            CurrentNewHire.UserConfig_Office365_PasswordNeverExpires = checkBoxTemplate1Office365PasswordNeverExpires.IsChecked.GetValueOrDefault();

            if (textBoxTemplate1Office365ManagerUPN.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_ManagerUPN = textBoxTemplate1Office365ManagerUPN.Text;
            }
            if (textBoxTemplate1Office365AdditionalSMTPAddress.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_AdditionalSMTPAddress = textBoxTemplate1Office365AdditionalSMTPAddress.Text;
            }
            if (textBoxTemplate1Office365Forwardto.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_ForwardTo = textBoxTemplate1Office365Forwardto.Text;
            }

            // Additional Options
            CurrentNewHire.UserConfig_Office365_HideFromGal = checkBoxHideFromGlobalAddressList.IsChecked.GetValueOrDefault();
            CurrentNewHire.UserConfig_Office365_SharedMailbox = checkBoxSharedMailbox.IsChecked.GetValueOrDefault();
            // The default password is copied only when longer than one character.
            if (PasswordBoxTemplate1Office365DefaultPassword.Password.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_DefaultPassword = PasswordBoxTemplate1Office365DefaultPassword.Password.ToString();
            }
        }

        /// <summary>
        /// Copies Lync policy, server and telephony settings into CurrentNewHire. LineURI,
        /// LineServerURI and PrivateLine are normalised to tel: or sip: form, and LineURI can be
        /// replaced by a macro result.
        /// </summary>
        private void getLyncHireDataFromUI(HireDataAd CurrentNewHire)
        {
            // Lync 2010
            if (textBoxTemplate1Lync2010FEServer.Text.Length > 1)
            {
                CurrentNewHire.LyncFEserver = textBoxTemplate1Lync2010FEServer.Text;
            }

            if (textBox1Template1Lync2010ConferencingPolicy.Text.Length > 1)
            {
                CurrentNewHire.ConferencingPolicy = textBox1Template1Lync2010ConferencingPolicy.Text;
            }

            if (textBoxTemplate1Lync2010ExternalAccessPolicy.Text.Length > 1)
            {
                CurrentNewHire.ExternalAccessPolicy = textBoxTemplate1Lync2010ExternalAccessPolicy.Text;
            }

            if (textBoxTemplate1Lync2010RegistrarPool.Text.Length > 1)
            {
                CurrentNewHire.RegistrarPool = textBoxTemplate1Lync2010RegistrarPool.Text;
            }

            if (textBoxTemplate1Lync2010SipDomain.Text.Length > 1)
            {
                CurrentNewHire.SipDomain = textBoxTemplate1Lync2010SipDomain.Text;
            }

            if (textBoxTemplate1Lync2010ArchivingPolicy.Text.Length > 1)
            {
                CurrentNewHire.ArchivingPolicy = textBoxTemplate1Lync2010ArchivingPolicy.Text;
            }

            // AutoPin
            if (comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                // The SIP address type and telephony combos store their selection through a string
                // cast, so selected items must be strings.
                CurrentNewHire.SipAddressType = (string)comboBoxTemplate1LyncSipAddressType.SelectedItem;
            }

            // Telephony
            if (comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                CurrentNewHire.LyncTelephony = (string)comboBoxTemplate1LyncTelephony.SelectedItem;
            }

            if (textBoxTemplate1ClientVersionPolicy.Text.Length > 1)
            {
                CurrentNewHire.ClientVersionPolicy = textBoxTemplate1ClientVersionPolicy.Text;
            }

            if (textBoxTemplate1PINPolicy.Text.Length > 1)
            {
                CurrentNewHire.PINPolicy = textBoxTemplate1PINPolicy.Text;
            }

            if (textBoxTemplate1LocationPolicy.Text.Length > 1)
            {
                CurrentNewHire.LocationPolicy = textBoxTemplate1LocationPolicy.Text;
            }

            if (textBoxTemplate1ClientPolicy.Text.Length > 1)
            {
                CurrentNewHire.ClientPolicy = textBoxTemplate1ClientPolicy.Text;
            }

            if (textBoxTemplate1DialPlan.Text.Length > 1)
            {
                CurrentNewHire.DialPlan = textBoxTemplate1DialPlan.Text;
            }

            if (textBoxTemplate1VoicePolicy.Text.Length > 1)
            {
                CurrentNewHire.VoicePolicy = textBoxTemplate1VoicePolicy.Text;
            }

            // Phone URIs need more than four characters. The text is lowercased and "TEL:" is
            // prefixed when "tel:" is absent. "+15551234567" becomes "TEL:+15551234567", while a
            // typed "TEL:+1555..." is lowercased to "tel:+1555..." and kept as is.
            if (textBoxTemplate1LineURI.Text.Length > 4)
            {
                CurrentNewHire.LineURI = textBoxTemplate1LineURI.Text.ToLower();
                if (!CurrentNewHire.LineURI.Contains("tel:"))
                {
                    CurrentNewHire.LineURI = "TEL:" + CurrentNewHire.LineURI;
                }

                // only handle macro file for line uri since the first version only needs to handle line uri macro.
                if (CurrentNewHire.hasAdProperty(AdUserProperty.OfficePhone))
                {
                    // When the hire has the OfficePhone AD property, the normalised text is
                    // replaced by the macro source value of the LineURI box, which is neither
                    // lowercased nor prefixed.
                    CurrentNewHire.LineURI = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(textBoxTemplate1LineURI.Name).Name);
                }

                // When OfficePhone is not enabled and linked, drop the unresolved macro.
                if (!CurrentNewHire.hasAdProperty(AdUserProperty.OfficePhone) && CurrentNewHire.LineURI.Contains("%deskphone%"))
                {
                    CurrentNewHire.LineURI = null;
                }
            }

            if (textBoxTemplate1LineServerURI.Text.Length > 4)
            {
                // The server URI is normalised like LineURI but with a lowercase "sip:" prefix, so
                // "pool.example.com" becomes "sip:pool.example.com".
                CurrentNewHire.LineServerURI = textBoxTemplate1LineServerURI.Text.ToLower();
                if (!CurrentNewHire.LineServerURI.Contains("sip:"))
                {
                    CurrentNewHire.LineServerURI = "sip:" + CurrentNewHire.LineServerURI;
                }
            }

            if (textBoxTemplate1PrivateLine.Text.Length > 4)
            {
                // PrivateLine gets the same lowercase-then-"TEL:" treatment as LineURI, but
                // without the macro override or the %deskphone% check.
                CurrentNewHire.PrivateLine = textBoxTemplate1PrivateLine.Text.ToLower();
                if (!CurrentNewHire.PrivateLine.Contains("tel:"))
                {
                    CurrentNewHire.PrivateLine = "TEL:" + CurrentNewHire.PrivateLine;
                }
            }

            // Optional settings
            if (textBoxTemplate1SIPAddress.Text.Length > 1)
            {
                CurrentNewHire.CustomSIPAddress = textBoxTemplate1SIPAddress.Text;
            }
        }

        /// <summary>
        /// Appends the ToString of each custom script in the list view to
        /// CurrentNewHire.ListViewCustomScripts. Existing entries are kept, so repeated calls add
        /// duplicates.
        /// </summary>
        private void getCustomScriptDataFromUI(HireDataAd CurrentNewHire)
        {
            if (ListViewCustomScripts.Items.Count > 0)
            {
                // The foreach casts every item to CustomScript, so an item of any other type
                // throws InvalidCastException and stops the copy partway.
                foreach (CustomScript script in ListViewCustomScripts.Items)
                {
                    CurrentNewHire.ListViewCustomScripts.Add(script.ToString());
                }
            }
        }
    }
}
