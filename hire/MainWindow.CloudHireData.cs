/*
 * Gathers what the operator entered in the main window into a HireData record that describes one
 * new user across several services. getNewHireDataFromUI is the entry point. It copies the
 * per-service checkbox flags, creates fresh AD, Salesforce and WebEx sub-objects, and then passes
 * each sub-object to a reader that copies that service's fields from the form. Most readers copy a
 * field only when its box holds enough text or its combo has a selection, so an unset field keeps
 * whatever default the new sub-object starts with. computeAllMacroFields is separate: it writes
 * computed macro values back into form text boxes, including several that the readers later copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Packaging;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Text;
using ZSalesForceProcessor;
using System.Security.AccessControl;
using System.DirectoryServices;
using System.Management.Automation;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills CurrentNewHire in place. The out builder is created fresh on every call and is
        /// handed only to getAdHireDataFromUI, so the caller gets back whatever confirmation text
        /// that reader appends. The order below matters: the flags come first, then the new
        /// sub-objects, then the AD reader, then the domain config built from the AD reader's
        /// result, and finally the per-service readers.
        /// </summary>
        private void getNewHireDataFromUI(out StringBuilder StrBuilderConfirmation, HireData CurrentNewHire)
        {
            // The settings singleton supplies the user-summary flag and is also passed to the AD
            // reader.
            PersistSetting persit = PersistSetting.getInstance();

            StrBuilderConfirmation = new StringBuilder();

            // Two separate tests are used instead of an else. When IsChecked is null, as a
            // three-state box can be, neither branch runs and ADaccountChecked keeps its previous
            // value. The Exchange, Lync, Office 365, Google and custom-script boxes below follow
            // the same pattern.
            if (checkBoxTemplate1ADaccount.IsChecked == true)
            {
                CurrentNewHire.ADaccountChecked = true;
            }

            if (checkBoxTemplate1ADaccount.IsChecked == false)
            {
                CurrentNewHire.ADaccountChecked = false;
            }

            // Unlike the paired tests above, GetValueOrDefault turns a null state into false, so
            // these two flags are always overwritten.
            CurrentNewHire.SalesForceAccountChecked = checkBoxTemplate1CreateSalesForceAccount.IsChecked.GetValueOrDefault();
            CurrentNewHire.WebExChecked = checkBoxTemplate1CreateWebExeAccount.IsChecked.GetValueOrDefault();

            // This flag comes from persisted settings, not from any control on the form.
            CurrentNewHire.GenerateUserSummaryChecked = persit.isGenerateUserSummary();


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


            if (checkBoxTemplate1CreateGoogleAccount.IsChecked == true)
            {
                CurrentNewHire.GoogleAccountChecked = true;
            }
            if (checkBoxTemplate1CreateGoogleAccount.IsChecked == false)
            {
                CurrentNewHire.GoogleAccountChecked = false;
            }


            if (checkBoxRunCustomScript.IsChecked == true)
            {
                CurrentNewHire.RunCustomScriptChecked = true;
            }
            if (checkBoxRunCustomScript.IsChecked == false)
            {
                CurrentNewHire.RunCustomScriptChecked = false;
            }

            // AD Data
            CurrentNewHire.AdHireData = new HireDataAd();
            // SalesForce Data
            CurrentNewHire.salesForceData = new SalesForceData();
            // Runs after both new sub-objects exist. Any AD data from an earlier call was
            // discarded when AdHireData was replaced above.
            getAdHireDataFromUI(StrBuilderConfirmation, persit, CurrentNewHire, CurrentNewHire.AdHireData);

            // for dynamic domain creation
            CurrentNewHire.AdHireData.DomainConfig = new AdDomainConfig();
            // Copied only after the AD reader has run, so ConfiguredName takes the WorkDomain that
            // call left behind. Moving this above the reader would copy the default of the freshly
            // created HireDataAd.
            CurrentNewHire.AdHireData.DomainConfig.ConfiguredName = CurrentNewHire.AdHireData.WorkDomain;

            LoggerSimple.LogInfo("Creating user in domain: " + CurrentNewHire.AdHireData.WorkDomain);

            // Skip populate if in cloud only environment
            if (!PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {         
                // Domain data is populated only when the environment is not cloud-only and the AD
                // box is checked. In every other case DomainConfig carries only ConfiguredName.
                if (this.checkBoxTemplate1ADaccount.IsChecked == true)
                {
                    AdDomainManager.getInstance().populateDomainData(CurrentNewHire.AdHireData.DomainConfig);
                }
            }

            // The Exchange, Lync, custom-script, Office 365 and Google readers all write into the
            // same AdHireData. The Office 365 reader can throw on missing servers. That exception
            // leaves this method with every earlier field already written and the Google,
            // Salesforce and WebEx readers not yet run.
            getExchangeHireDataFromUI(CurrentNewHire.AdHireData);
            getLyncHireDataFromUI(CurrentNewHire.AdHireData);
            getCustomScriptDataFromUI(CurrentNewHire.AdHireData);
            getOffice365HireDataFromUI(CurrentNewHire.AdHireData);
            getGoogleHireDataFromUI(CurrentNewHire.AdHireData);
            // The Salesforce reader runs whether or not SalesForceAccountChecked is set.
            getSalesForceHireDataFromUI(CurrentNewHire.salesForceData);

            // WebEx
            CurrentNewHire.WebExData = new WebEx.HireDataWebEx();
            // A new WebEx object is created on each call, so the session types its reader appends
            // do not pile up across calls.
            getWebExHireDataFromUI(CurrentNewHire.WebExData);

        }

        /// <summary>
        /// Recomputes every defined macro and writes each result into the text box that the macro
        /// names, if any. All input fields under gridAllFields are collected once and shared by
        /// every macro in the loop.
        /// </summary>
        private void computeAllMacroFields()
        {

            var macroDefinitions = this.macroManager.getAllDefinedMacros();

            // Keyed by string. The indexer lookup further down throws KeyNotFoundException for a
            // name that is not in the list, and the catch below handles it.
            IDictionary<string, FrameworkElement> allUiElements = new SortedList<string, FrameworkElement>();
            Utility.FindAllInputFields(gridAllFields, allUiElements);

            LoggerMacro.getLogger().Debug("Computing Macro values");
            foreach (var macroDefinition in macroDefinitions)
            {
                // Each macro gets its own try. A failure, including a target field name that is
                // not found, is logged and the loop moves on to the next macro.
                try
                {
                    LoggerMacro.getLogger().Debug("Computing Macro value for: " + macroDefinition.Name);
                    // The value written below is read back from the macro manager by macro name
                    // after this computation has run.
                    this.macroProcessor.computeMacroValues(macroDefinition, allUiElements);

                    // A macro with no target field is computed, but nothing on the form is
                    // changed.
                    if (!string.IsNullOrWhiteSpace(macroDefinition.UIFieldForValueName))
                    {
                        LoggerMacro.getLogger().Debug("Setting Macro value filed: " + macroDefinition.UIFieldForValueName);


                        FrameworkElement element = allUiElements[macroDefinition.UIFieldForValueName];

                        // Covers a key that is stored with a null element. A key that is missing
                        // never reaches this point, because the lookup throws first.
                        if (element == null)
                        {
                            continue;
                        }

                        // Any element that is not a TextBox is left untouched.
                        if (element is TextBox)
                        {
                            // A hidden box is cleared so it does not keep a stale value. Only
                            // Visibility.Hidden is tested, so a Collapsed box still receives the
                            // value.
                            if (element.Visibility == Visibility.Hidden)
                            {
                                ((TextBox)element).Text = "";
                                continue;
                            }

                            var macroValue = this.macroManager.getMacroSourceValue(macroDefinition.Name);

                            // These fields are special, they don't allow spaces
                            if (this.textBoxTemplate1UPN.Name == macroDefinition.UIFieldForValueName)
                            {
                                // UPN may not have UPNSuffix configured
                                ((TextBox)element).Text = Util.removeSpaces($"{macroValue}@{textBoxTemplate1ADUPNSuffix.Text.Trim()}");
                                // Each special-field branch ends with continue, so the plain
                                // assignment at the bottom of the loop body is skipped.
                                continue;
                            }

                            // SAM account name, e-mail, Office 365 e-mail, license UPN, Google
                            // primary e-mail, proxy and remote routing address all map null to ""
                            // and then pass through Util.removeSpaces. Every other TextBox gets
                            // the raw value, with null mapped to "".
                            if (this.textBoxTemplate1SamAccountName.Name == macroDefinition.UIFieldForValueName)
                            {
                                ((TextBox)element).Text = Util.removeSpaces(macroValue == null ? "" : macroValue);
                                continue;
                            }
                            else if (this.textBoxTemplate1EMail.Name == macroDefinition.UIFieldForValueName)
                            {
                                ((TextBox)element).Text = Util.removeSpaces(macroValue == null ? "" : macroValue);
                                continue;
                            }
                            else if (this.textBoxTemplate1Office365EMail.Name == macroDefinition.UIFieldForValueName)
                            {
                                ((TextBox)element).Text = Util.removeSpaces(macroValue == null ? "" : macroValue);
                                continue;
                            }
                            else if (this.textBoxTemplate1Office365LicenseUPN.Name == macroDefinition.UIFieldForValueName)
                            {
                                ((TextBox)element).Text = Util.removeSpaces(macroValue == null ? "" : macroValue);
                                continue;
                            }
                            else if (this.textBoxTemplate1GooglePrimaryEmail.Name == macroDefinition.UIFieldForValueName)
                            {
                                ((TextBox)element).Text = Util.removeSpaces(macroValue == null ? "" : macroValue);
                                continue;
                            }
                            else if (this.textBoxTemplate1Proxy.Name == macroDefinition.UIFieldForValueName)
                            {
                                ((TextBox)element).Text = Util.removeSpaces(macroValue == null ? "" : macroValue);
                                continue;
                            }
                            else if (this.textBoxTemplate1Office365RemoteRoutingAddress.Name == macroDefinition.UIFieldForValueName)
                            {
                                ((TextBox)element).Text = Util.removeSpaces(macroValue == null ? "" : macroValue);
                                continue;
                            }

                            ((TextBox)element).Text = macroValue == null ? "" : macroValue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Carry on
                    LoggerMacro.getLogger().Error("Failed to compute macro: " + macroDefinition.Name, ex);
                }
            }
        }

        /// <summary>
        /// Fills the WebEx sub-object from macro values, direct form text and a directory lookup.
        /// setWebExConfig runs first, and the WebExConfig fields are written after it.
        /// </summary>
        private void getWebExHireDataFromUI(WebEx.HireDataWebEx hireDataWebEx)
        {
            //get the configr url data
            setWebExConfig();

            //Get the data from the UI
            hireDataWebEx.Address1 = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtAddress1Format.Name).Name);
            // Address2 is the raw text of its box. Address1, city, zip, state, country, both
            // phones, user name and password each resolve in two steps: the format box's Name
            // finds a macro definition, and that definition's Name finds the macro source value.
            hireDataWebEx.Address2 = txtAddress2Format.Text;
            hireDataWebEx.City = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtCityFormat.Name).Name);
            hireDataWebEx.ZipCode = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtZipCodeFormat.Name).Name);
            hireDataWebEx.State = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtStateFormat.Name).Name);
            hireDataWebEx.Country = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtCountryFormat.Name).Name);
            hireDataWebEx.MobilePhone = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtCountyNumberFormat.Name).Name);
            hireDataWebEx.Phone = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtCountryNumberFormat.Name).Name);
            // The first and last names are trimmed. The other text values here are stored as
            // given.
            hireDataWebEx.FirstName = this.textBoxTemplate1FirstName.Text.Trim();  
            hireDataWebEx.LastName = this.textBoxTemplate1LastName.Text.Trim();
            hireDataWebEx.UserName = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtWebExUserNameFormat.Name).Name);
            hireDataWebEx.UserPassword = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(txtWebExPasswordFormat.Name).Name);

            // Looks up the "mail" attribute of the account named in the SAM account name box,
            // which is passed untrimmed.
            hireDataWebEx.EMailAddress = AdUtil.getUserAttrFromSamAccountName("mail", this.textBoxTemplate1SamAccountName.Text, null);

            if (String.IsNullOrWhiteSpace(hireDataWebEx.EMailAddress))
            {

                // Compute E-Mail address
                IDictionary<string, FrameworkElement> allUiElements = new SortedList<string, FrameworkElement>();
                Utility.FindAllInputFields(gridAllFields, allUiElements);
                // Uses a freshly collected set of form fields, so current box contents feed the
                // macro.
                string addr = macroProcessor.computeMacro("%firstname%.%lastname%@", allUiElements);

                // ".com" is always appended, so the domain box is expected to hold the name
                // without its top-level part.
                hireDataWebEx.EMailAddress = addr + txtDomainName.Text + ".com";
            }

            // With no time zone selected, an empty string is stored.
            hireDataWebEx.TimeZone = comboBoxWebExe_TimeZone.SelectedItem == null ? "" : comboBoxWebExe_TimeZone.SelectedItem.ToString();
            // These settings are written onto the WebExConfig object reached through hireDataWebEx
            // after setWebExConfig has run.
            hireDataWebEx.WebExConfig.WebExId = txtWebExId.Text;
            // Only the encrypted form of the admin password is stored on this object.
            hireDataWebEx.WebExConfig.AdminAccountPasswordEncrypted = Crypto.encrypt(txtPassword.Password);
            hireDataWebEx.WebExConfig.DomainName = txtDomainName.Text;
            hireDataWebEx.WebExConfig.SiteId = txtSiteId.Text;

            //add the selected session type
            if (!string.IsNullOrWhiteSpace(cmbSessionType.Text))
            {
                // Session types are read only when the combo's text is not blank. Each selected
                // value that is a WebEx.SessionType adds its Index as a string, and any other
                // value is skipped.
                foreach (var sessionType in this.cmbSessionType.SelectedItems.Values)
                {
                    if (sessionType is WebEx.SessionType)
                    {
                        hireDataWebEx.SessionTypes.Add(((WebEx.SessionType)sessionType).Index.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Copies Salesforce credentials and user settings into the Salesforce data. Text fields
        /// are copied only when longer than one character, so "J" is ignored while "JS" is kept. A
        /// skipped field keeps its current value, which in getNewHireDataFromUI is the default of
        /// the new object. Text is not trimmed, and the admin credentials are read regardless of
        /// the Salesforce checkbox.
        /// </summary>
        private void getSalesForceHireDataFromUI(SalesForceData CurrentNewHire)
        {
            if (this.textBoxSalesForce_AdminUserName.Text.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_SalesForce_AdminUserName = this.textBoxSalesForce_AdminUserName.Text;
            }
             
            if (this.PasswordBoxSalesForce_AdminPassword.Password.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_SalesForce_AdminPassword = this.PasswordBoxSalesForce_AdminPassword.Password;
            }

            if (this.textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_SalesForce_AdminSecurityToken = this.textBoxSalesForce_AdminSecurityToken.Text;
            }

            // Format combos store SelectedItem.ToString(). With no selection, the property is left
            // unchanged.
            if (this.comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_AliasFormat = this.comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
            }

            if (this.comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_EmailFormat = this.comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
            }

            if (this.comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_UsernameFormat = this.comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
            }

            if (this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_CommunityNicknameFormat = this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
            }

            if (this.comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_PasswordSetting = this.comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
            }

            // Alias, e-mail, user name, nickname and password additionally require the box to be
            // enabled. A disabled box is ignored even when it holds text.
            if (this.textBoxSalesForce_Alias.Text.Length > 1 && this.textBoxSalesForce_Alias.IsEnabled == true)
            {
                CurrentNewHire.UserConfig_SalesForce_Alias = this.textBoxSalesForce_Alias.Text;
            }

            if (this.textBoxSalesForce_Email.Text.Length > 1 && this.textBoxSalesForce_Email.IsEnabled == true)
            {
                CurrentNewHire.UserConfig_SalesForce_Email = this.textBoxSalesForce_Email.Text;
            }

            if (this.textBoxSalesForce_Username.Text.Length > 1 && this.textBoxSalesForce_Username.IsEnabled == true)
            {
                CurrentNewHire.UserConfig_SalesForce_Username = this.textBoxSalesForce_Username.Text;
            }

            if (this.textBoxSalesForce_CommunityNickname.Text.Length > 1 && this.textBoxSalesForce_CommunityNickname.IsEnabled == true)
            {
                CurrentNewHire.UserConfig_SalesForce_CommunityNickname = this.textBoxSalesForce_CommunityNickname.Text;
            }

            if (this.PasswordBoxSalesForce_Password.Password.Length > 1 && this.PasswordBoxSalesForce_Password.IsEnabled == true)
            {
                CurrentNewHire.UserConfig_SalesForce_Password = this.PasswordBoxSalesForce_Password.Password;
            }
            // The remaining text fields depend only on length, not on whether the box is enabled.
            if (this.textBoxSalesForce_EmployeeNumber.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_EmployeeNumber = this.textBoxSalesForce_EmployeeNumber.Text;
            }

            if (this.textBoxSalesForce_PhoneExtension.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_PhoneExtension = this.textBoxSalesForce_PhoneExtension.Text;
            }

            if (this.textBoxSalesForce_Company.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Company = this.textBoxSalesForce_Company.Text;
            }

            if (this.textBoxSalesForce_Department.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Department = this.textBoxSalesForce_Department.Text;
            }

            if (this.textBoxSalesForce_Division.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Division = this.textBoxSalesForce_Division.Text;
            }

            if (this.textBoxSalesForce_Role.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Role = this.textBoxSalesForce_Role.Text;
            }

            if (this.textBoxSalesForce_Profile.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Profile = this.textBoxSalesForce_Profile.Text;
            }

            if (this.comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_EmailEncoding = this.comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
            }
            
            if (this.textBoxSalesForce_Fax.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Fax = this.textBoxSalesForce_Fax.Text;
            }

            // Tri-state handling as in getNewHireDataFromUI: a null state leaves
            // UserConfig_SalesForce_ActiveUser unchanged.
            if (this.checkBoxSalesForce_ActiveUser.IsChecked == true)
            {
                CurrentNewHire.UserConfig_SalesForce_ActiveUser = true;
            }
            if (this.checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                CurrentNewHire.UserConfig_SalesForce_ActiveUser = false;
            }
        

            // The address fields use the same rule and require more than one character.
            if (this.textBoxSalesForce_Street.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Street = this.textBoxSalesForce_Street.Text;
            }

            if (this.textBoxSalesForce_City.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_City = this.textBoxSalesForce_City.Text;
            }

            if (this.textBoxSalesForce_State.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_State = this.textBoxSalesForce_State.Text;
            }
          
            if (this.textBoxSalesForce_Zip.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Zip = this.textBoxSalesForce_Zip.Text;
            }
          
            if (this.textBoxSalesForce_Country.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_Country = this.textBoxSalesForce_Country.Text;
            }
        
            
            if (this.textBoxSalesForce_FederationID.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_SalesForce_FederationID = this.textBoxSalesForce_FederationID.Text;
            }

            // Time zone, locale and language store the selected item's ToString(). With no
            // selection, the property keeps its prior value.
            if (this.comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_TimeZone = this.comboBoxSalesForce_TimeZone.SelectedItem.ToString();
            }

            if (this.comboBoxSalesForce_Locale.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_Locale = this.comboBoxSalesForce_Locale.SelectedItem.ToString();
            }

            if (this.comboBoxSalesForce_Language.SelectedItem != null)
            {
                CurrentNewHire.UserConfig_SalesForce_Language = this.comboBoxSalesForce_Language.SelectedItem.ToString();
            }          
        }

        /// <summary>
        /// Copies Google Workspace settings into the AD sub-object, but only when the Google box is
        /// checked. Unlike the Salesforce reader, any non-empty text is copied, including a single
        /// character.
        /// </summary>
        private void getGoogleHireDataFromUI(HireDataAd CurrentNewHire)
        {
            // Nullable.Value requires the box to hold true or false, and a null state raises
            // InvalidOperationException. Only false returns early.
            if (!checkBoxTemplate1CreateGoogleAccount.IsChecked.Value)
            {
                return;
            }

            // Domain, key file path and delegated admin address configure the Google environment.
            // The fields below describe the user.
            if (this.textBoxTemplate1GoogleDomain.Text.Length > 0)
            {
                CurrentNewHire.EnvironmentConfig_Google_Domain = this.textBoxTemplate1GoogleDomain.Text;
            }

            if (this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text.Length > 0)
            {
                CurrentNewHire.EnvironmentConfig_Google_ServiceAccountKeyFilePath = this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text;
            }

            // The encrypted service account key comes from the selected template, not from the
            // form. The cast throws if the selected item is not a Template, and with no selection
            // the property is left unchanged.
            Template template = (Template) this.comboBoxTemplateSelection.SelectedItem;
            if ((null != template))
            {
                // A template item that is missing or has a null Value leaves the encrypted key
                // unset.
                TemplateItem templateItem = template.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if ((templateItem != null) && (templateItem.Value != null))
                {
                    CurrentNewHire.EnvironmentConfig_Google_ServiceAccountKeyEncrypted = templateItem.Value.ToString();
                }
            }

            if (this.textBoxTemplate1GoogleDelegatedAdminEmail.Text.Length > 0)
            {
                CurrentNewHire.EnvironmentConfig_Google_DelegatedAdminEmail = this.textBoxTemplate1GoogleDelegatedAdminEmail.Text;
            }

            if (this.textBoxTemplate1GooglePrimaryEmail.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_PrimaryEmail = this.textBoxTemplate1GooglePrimaryEmail.Text;
            }

            if (this.PasswordBoxTemplate1GoogleDefaultPassword.Password.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_DefaultPassword = this.PasswordBoxTemplate1GoogleDefaultPassword.Password;
            }

            // Both flags are always written, with a null checkbox state mapped to false.
            CurrentNewHire.UserConfig_Google_RequireUserChangePassword = this.checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked.GetValueOrDefault();
            CurrentNewHire.UserConfig_Google_ContactSharing = this.checkBoxTemplate1GoogleContactSharing.IsChecked.GetValueOrDefault();

            if (this.textBoxTemplate1GoogleDepartment.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_Department = this.textBoxTemplate1GoogleDepartment.Text;
            }

            if (this.textBoxTemplate1GoogleTitle.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_Title = this.textBoxTemplate1GoogleTitle.Text;
            }

            if (this.textBoxTemplate1GoogleCostCenter.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_CostCenter = this.textBoxTemplate1GoogleCostCenter.Text;
            }

            if (this.textBoxTemplate1GoogleEmployeeType.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_EmployeeType = this.textBoxTemplate1GoogleEmployeeType.Text;
            }

            if (this.textBoxTemplate1GoogleEmployeeId.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_EmployeeId = this.textBoxTemplate1GoogleEmployeeId.Text;
            }

            if (this.textBoxTemplate1GoogleManagerEmail.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_ManagerEmail = this.textBoxTemplate1GoogleManagerEmail.Text;
            }

            if (this.textBoxTemplate1GoogleOrgUnitPath.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_OrgUnitPath = this.textBoxTemplate1GoogleOrgUnitPath.Text;
            }

            if (this.textBoxTemplate1GoogleWorkAddress.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_WorkAddress = this.textBoxTemplate1GoogleWorkAddress.Text;
            }

            if (this.textBoxTemplate1GoogleHomeAddress.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_HomeAddress = this.textBoxTemplate1GoogleHomeAddress.Text;
            }

            // The work and mobile phones come from the shared desk and mobile phone boxes, not
            // from Google-specific boxes.
            if (this.textBoxTemplate1DeskPhone.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_WorkPhone = this.textBoxTemplate1DeskPhone.Text;
            }

            if (this.textBoxTemplate1MobilePhone.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_MobilePhone = this.textBoxTemplate1MobilePhone.Text;
            }

            // Groups, roles, e-mail alias and custom attributes are each stored as one raw string.
            // Nothing here splits or checks them.
            if (this.textBoxTemplate1GoogleGroups.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_Groups = this.textBoxTemplate1GoogleGroups.Text;
            }

            if (this.textBoxTemplate1GoogleRoles.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_Roles = this.textBoxTemplate1GoogleRoles.Text;
            }

            if (this.textBoxTemplate1GoogleEmailAlias.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_EmailAlias = this.textBoxTemplate1GoogleEmailAlias.Text;
            }

            if (this.textBoxTemplate1GoogleCustomAttributes.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Google_CustomAttributes = this.textBoxTemplate1GoogleCustomAttributes.Text;
            }


        }

        /// <summary>
        /// Copies Office 365 settings into the AD sub-object when the Office 365 box is checked. It
        /// also rejects provisioning modes that lack the servers they require.
        /// </summary>
        private void getOffice365HireDataFromUI(HireDataAd CurrentNewHire)
        {
            // As with the Google box, a null checkbox state raises InvalidOperationException. Only
            // false returns early.
            if (!this.checkBoxTemplate1CreateOffice365Account.IsChecked.Value)
            {
                return;
            }

            // environment
            CurrentNewHire.EnvironmentConfig_Office365_AzureEnv = (string)this.comboBoxTemplate1Office365AzureEnvironment.SelectedItem;

            // user

            CurrentNewHire.UserConfig_Office365_Provisioning_Mode = (string)this.comboBoxTemplate1Office365Mode.SelectedItem;

            // The Azure environment and mode above are cast to string from the selected item, and
            // no selection gives null, which matches neither mode checked below. The sync server,
            // sync version and hybrid servers are copied whatever the mode.
            CurrentNewHire.UserConfig_Office365_Sync_Server = textBoxTemplate1Office365DC.Text;
            // Copied from office365DirSyncVersion, a field of the window.
            CurrentNewHire.UserConfig_Office365_Sync_Version = office365DirSyncVersion;
            CurrentNewHire.UserConfig_Office365_Hybrid_Server = textBoxTemplate1Office365HybridExchangeServer.Text;
            CurrentNewHire.UserConfig_Office365_Hybrid_DomainController = textBoxTemplate1Office365HybridDomainController.Text;

            // Validation happens after the values above are assigned, so the object already holds
            // them when the exception is thrown. For example, mode "License Only" with a blank DC
            // box throws here.
            if ((CurrentNewHire.UserConfig_Office365_Provisioning_Mode == "License Only") && string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365DC.Text))
            {
                throw new Exception("DirSync is required for Office 365 license only mode");

            }

            // Hybrid mode needs both the DC box and the hybrid Exchange server box to be
            // non-blank.
            if (CurrentNewHire.UserConfig_Office365_Provisioning_Mode == "Hybrid")
            {
                if (string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365DC.Text))
                {
                    throw new Exception("DirSync is required for Office 365 hybrid mode");
                }

                if (string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365HybridExchangeServer.Text))
                {
                    throw new Exception("Exchange Hybrid Server is required for Office 365 hybrid mode");
                }
            }

            // The service plan and license use the more-than-one-character rule.
            if (this.textBoxTemplate1Office365LicenseModeAccountServicePlan.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_LicenseMode_AccountServiePaln = this.textBoxTemplate1Office365LicenseModeAccountServicePlan.Text;
            }

            // A license also triggers an SKU user lookup through Office365Manager, and the result
            // is stored alongside the license.
            if (this.textBoxTemplate1Office365License.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_LiceneMode_License = this.textBoxTemplate1Office365License.Text;
                CurrentNewHire.UserConfig_Office365_AccountSkuUser = Office365Manager.getInstance().getSkuUser(CurrentNewHire.UserConfig_Office365_LiceneMode_License);
            }     

            // The remote routing address is kept only in "License Only" and "Hybrid" modes. In any
            // other mode the box is ignored.
            if (CurrentNewHire.UserConfig_Office365_Provisioning_Mode == "License Only" ||
                CurrentNewHire.UserConfig_Office365_Provisioning_Mode == "Hybrid")
            {
                if (this.textBoxTemplate1Office365RemoteRoutingAddress.Text.Length > 1)
                {
                    CurrentNewHire.UserConfig_Office365_RemoteRoutingAddress = this.textBoxTemplate1Office365RemoteRoutingAddress.Text;
                }
            }
                     
            // The license UPN and UPN suffix need more than one character.
            if (this.textBoxTemplate1Office365LicenseUPN.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_AccountUPN = this.textBoxTemplate1Office365LicenseUPN.Text;
            }

            if (textBoxTemplate1Office365UPNSuffix.Text.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_Office365_UPN_Suffix = textBoxTemplate1Office365UPNSuffix.Text;
            }

            // Department, company, office, fax and address fields accept any non-empty text.
            if (this.textBoxTemplate1Office365Department.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Department = this.textBoxTemplate1Office365Department.Text;
            }

            if (this.textBoxTemplate1Office365Company.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Company = this.textBoxTemplate1Office365Company.Text;
            }

            if (this.textBoxtextBoxTemplate1Office365Office.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Office = this.textBoxtextBoxTemplate1Office365Office.Text;
            }

            if (this.textBoxTemplate1Office365Fax.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Fax = this.textBoxTemplate1Office365Fax.Text;
            }

            if (this.textBoxTemplate1Office365Street.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Street = this.textBoxTemplate1Office365Street.Text;
            }

            if (this.textBoxTemplate1Office365City.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_City = this.textBoxTemplate1Office365City.Text;
            }

            if (this.textBoxTemplate1Office365Zip.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_Zip = this.textBoxTemplate1Office365Zip.Text;
            }

            if (this.textBoxTemplate1Office365State.Text.Length > 0)
            {
                CurrentNewHire.UserConfig_Office365_State = this.textBoxTemplate1Office365State.Text;
            }

            // Requires a usage location to be selected. A null SelectedItem throws
            // NullReferenceException here, after the earlier fields have already been set.
            CurrentNewHire.UserConfig_Office365_UsageLocation = this.comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem.ToString();

            if (this.textBoxTemplate1Office365AlternateEmail.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_AlternateEmailAddress = this.textBoxTemplate1Office365AlternateEmail.Text;
            }

            // Both password flags are always written, with a null checkbox state mapped to false.
            CurrentNewHire.UserConfig_Office365_ForceChangePassword = this.checkBoxTemplate1Office36ForceChangePassword.IsChecked.GetValueOrDefault();           
            CurrentNewHire.UserConfig_Office365_PasswordNeverExpires = this.checkBoxTemplate1Office365PasswordNeverExpires.IsChecked.GetValueOrDefault();

            // The manager UPN, extra SMTP address and forwarding address need more than one
            // character.
            if (this.textBoxTemplate1Office365ManagerUPN.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_ManagerUPN = this.textBoxTemplate1Office365ManagerUPN.Text;
            }

            if (this.textBoxTemplate1Office365AdditionalSMTPAddress.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_AdditionalSMTPAddress = this.textBoxTemplate1Office365AdditionalSMTPAddress.Text;
            }

            if (this.textBoxTemplate1Office365Forwardto.Text.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_ForwardTo = this.textBoxTemplate1Office365Forwardto.Text;
            }

            // The GAL-hiding and shared-mailbox flags are always written, with null mapped to
            // false.
            CurrentNewHire.UserConfig_Office365_HideFromGal = this.checkBoxHideFromGlobalAddressList.IsChecked.GetValueOrDefault();
            CurrentNewHire.UserConfig_Office365_SharedMailbox = this.checkBoxSharedMailbox.IsChecked.GetValueOrDefault();

            // The default password is copied only when longer than one character. Otherwise the
            // property keeps its prior value.
            if (PasswordBoxTemplate1Office365DefaultPassword.Password.Length > 1)
            {
                CurrentNewHire.UserConfig_Office365_DefaultPassword = PasswordBoxTemplate1Office365DefaultPassword.Password.ToString();
            }
        }

    

    }
}
