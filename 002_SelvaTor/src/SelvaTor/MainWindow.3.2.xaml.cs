/*
 * Gathers the values entered in the main window's template tabs, records them as named items on a
 * Template, and then persists the shared settings. saveTemplate drives the process. It first
 * checks the AD UPN suffix, then calls the per-system helpers for AD, Exchange, Lync, Office365
 * and Sales Force. Each helper reads its controls and calls tp.addTemplateItem with a key, a
 * category label and a value. After the helpers it adds macro-mapped fields, WebEx session types,
 * custom attribute mappings and task custom scripts, and only then calls
 * PersistSetting.SaveSetting and shows a confirmation. The Office365 helper also writes the UPN
 * suffix into the PersistSetting singleton, so it must run before that final save.
 */
using HtmlAgilityPack;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.PowerShell.Commands;
using Microsoft.SharePoint.Client;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using MultiSelectComboBox;
using MultiSelectComboBox.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SimpleImpersonation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Web;
using System.Web.Services.Description;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using Wizard.norviDorClasses;
using ZNCommon;
using static Wizard.norviDorClasses.TemplateCustomScriptItem;
using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DataTable = System.Data.DataTable;
using DirectoryEntry = System.DirectoryServices.DirectoryEntry;
using FormsMessageBox = System.Windows.Forms.MessageBox;
using ListBox = System.Windows.Controls.ListBox;
using Path = System.IO.Path;
using RegularExpressions = System.Text.RegularExpressions;
using SearchOption = System.IO.SearchOption;
using TextBox = System.Windows.Controls.TextBox;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Methods for save ....
        
        /// <summary>
        /// Builds the full set of template items for tp from the current UI state and saves
        /// settings. If validation fails it returns early without adding anything. Each
        /// addTemplateItem call pairs a key with a category label such as "Active Directory" or
        /// "WebEx".
        /// </summary>
        private void saveTemplate(Template tp)
        {

            // The UPN suffix check applies only to non-cloud-only environments that have Active
            // Directory enabled; in a cloud-only setup the AD suffix box may be left blank.
            if (!PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {
                if (PersistSetting.getInstance().CommonSettings.isITSystemEnabled(ITSystem.ActiveDirectory) && string.IsNullOrWhiteSpace(textBoxTemplate1ADUPNSuffix.Text))
                {
                    // Validation runs before any helper, so a failed check leaves tp untouched and
                    // nothing is persisted.
                    System.Windows.MessageBox.Show("Missing UPN suffix in AD Environment configuration");
                    // Focus moves to the empty box so the user sees which field to fill before
                    // retrying.
                    textBoxTemplate1ADUPNSuffix.Focus();
                    return;
                }
            }
            
            // save all default template data
            saveAdTemplateData(tp);
            // Each helper reads only its own tab and adds its own keys. saveOffice365TemplateData
            // also updates a value in the settings singleton that SaveSetting persists further
            // down.
            saveExchangeTempalteData(tp);
            saveLyncTempalteData(tp);
            saveOffice365TemplateData(tp);

            saveSalesForceTempalteData(tp);

            // save custom mapping

            IDictionary<string, FrameworkElement> m_allInputFieldMap = new SortedList<string, FrameworkElement>();
            //get all input fields
            Utility.FindAllInputFields(gridAllFields, m_allInputFieldMap);
            // Maps each defined macro back to its input control. FindAllInputFields above collects
            // the controls under gridAllFields keyed by name, and a macro is saved only when its
            // UIFieldName is among those keys.
            foreach (MacroDefinition m in macroManager.getAllDefinedMacros())
            {
                if (m_allInputFieldMap.ContainsKey(m.UIFieldName))
                {
                    FrameworkElement fe = m_allInputFieldMap[m.UIFieldName];
                    // A macro with a blank TemplateItemName has no key to store under, so it is
                    // skipped. The others are stored under the "Active Directory" category
                    // whichever field they come from.
                    if (!string.IsNullOrWhiteSpace(m.TemplateItemName))
                    {
                        // getInputFieldValue reads the control's current value, so the item
                        // reflects what is on screen at save time.
                        tp.addTemplateItem(m.TemplateItemName, "Active Directory", Utility.getInputFieldValue(fe));
                    }
                }
            }

            //save WebEx Session Type
            if (cmbSessionType.SelectedItems != null)
            {
                // Builds a comma-separated list of the selected session type indexes; for example,
                // selections with Index 1 and 3 give "1,3," before trimming.
                string wexSessionType = "";
                // The foreach casts each of SelectedItems.Values to WebEx.SessionType, so every
                // selected value must be of that type.
                foreach (WebEx.SessionType x in cmbSessionType.SelectedItems.Values)
                {
                    wexSessionType += (x.Index.ToString() + ",");
                }
                // With no session types selected the string stays empty, and no WebEx session item
                // is added.
                if (!string.IsNullOrWhiteSpace(wexSessionType))
                {
                    // Substring drops the trailing comma, so "1,3," is stored as "1,3".
                    tp.addTemplateItem("EnvironmentConfig_WebEx_SessionType", "WebEx", wexSessionType.Substring(0, wexSessionType.Length - 1));
                }
            }

            // save Custom Attribute Mapping
            foreach (KeyValuePair<string, string> kv in CustomAttributeMap)
            {
                // Each custom attribute mapping becomes its own item, keyed by the mapping key
                // with "CustomAttribute_" in front; for example, key "ext1" becomes
                // "CustomAttribute_ext1".
                tp.addTemplateItem("CustomAttribute_" + kv.Key, "Active Directory", kv.Value);
            }

            // save Tasks Custom Scripts
            XElement tasksCustomScriptElement = new XElement(IdentConstants.TasksCustomScripts);
            // CustomScriptManager writes its scripts into this empty XElement, which is then
            // stored whole as a single item under the "CustomScripts" category.
            CustomScriptManager.getInstance().saveCustomScipts(tasksCustomScriptElement);
            tp.addTemplateItem(IdentConstants.TasksCustomScripts, "CustomScripts", tasksCustomScriptElement);
            // The log level is compared by its string name, so these messages appear only when the
            // logger is set to DEBUG.
            if (LoggerSimple.getLevel().ToString().Equals(ZNLogManager.LogLevel.DEBUG.ToString()))
            {
                LoggerSimple.LogDebug("Validated all data successfully.");
                LoggerSimple.LogDebug("Started Saving template");
            }
            // Runs after all items are added and after saveOffice365TemplateData has set
            // Office365GlobalUpnSuffix, so the persisted settings include that suffix.
            PersistSetting.getInstance().SaveSetting();

            // The confirmation names the template, so the user can see which configuration was
            // written.
            System.Windows.MessageBox.Show("Configuration saved to " + tp.Name + ".", "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        
        
        /// <summary>
        /// Copies every Sales Force field on the tab into tp. Text and password fields are written
        /// whenever their value is non-null, even when empty. Combo boxes are written only when
        /// something is selected, and the Active User checkbox is written as "True" or "False". The
        /// admin password, security token and user password pass through Crypto.encrypt first; the
        /// other values are stored as shown.
        /// </summary>
        private void saveSalesForceTempalteData(Template tp)
        {
            // Only null is excluded, so an empty text box still produces an item with an empty
            // value.
            if (textBoxSalesForce_AdminUserName.Text != null)
            {
                String stcomboBoxSalesForce_AdminUserName = textBoxSalesForce_AdminUserName.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_SalesForce_AdminUserName", "Sales Force", stcomboBoxSalesForce_AdminUserName);
            }

            if (PasswordBoxSalesForce_AdminPassword.Password != null)
            {
                // The admin password is stored in the form Crypto.encrypt returns, not as typed.
                String stPasswordBoxSalesForce_AdminPassword = Crypto.encrypt(PasswordBoxSalesForce_AdminPassword.Password.ToString());
                tp.addTemplateItem("EnvironmentConfig_SalesForce_AdminPassword", "Sales Force", stPasswordBoxSalesForce_AdminPassword);
            }

            if (textBoxSalesForce_AdminSecurityToken.Text != null)
            {
                // The security token comes from a plain text box but is encrypted like the
                // passwords.
                String stPasswordBoxSalesForce_AdminSecurityToken = Crypto.encrypt(textBoxSalesForce_AdminSecurityToken.Text.ToString());
                tp.addTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken", "Sales Force", stPasswordBoxSalesForce_AdminSecurityToken);
            }

            // Set email option Valriable


            if (comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                // The selected object is stored through ToString, so the saved value is whatever
                // text that item type produces.
                String stcomboBoxSalesForce_AliasFormat = comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_AliasFormat", "Sales Force", stcomboBoxSalesForce_AliasFormat);
            }


            if (comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                String stcomboBoxSalesForce_EmailFormat = comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_EmailFormat", "Sales Force", stcomboBoxSalesForce_EmailFormat);
            }

            if (comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                String stcomboBoxSalesForce_UsernameFormat = comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_UsernameFormat", "Sales Force", stcomboBoxSalesForce_UsernameFormat);
            }

            // Set Nickname options
            if (comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                String stcomboBoxSalesForce_CommunityNicknameFormat = comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat", "Sales Force", stcomboBoxSalesForce_CommunityNicknameFormat);
            }



            // Set Password Options
            if (comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                String stcomboBoxSalesForce_PasswordSetting = comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_PasswordSetting", "Sales Force", stcomboBoxSalesForce_PasswordSetting);
            }



            // Set User Information

            if (textBoxSalesForce_Alias.Text != null)
            {
                String sttextBoxSalesForce_Alias = textBoxSalesForce_Alias.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Alias", "Sales Force", sttextBoxSalesForce_Alias);
            }

            if (textBoxSalesForce_Email.Text != null)
            {
                String sttextBoxSalesForce_Email = textBoxSalesForce_Email.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Email", "Sales Force", sttextBoxSalesForce_Email);
            }

            if (textBoxSalesForce_Username.Text != null)
            {
                String sttextBoxSalesForce_Username = textBoxSalesForce_Username.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Username", "Sales Force", sttextBoxSalesForce_Username);
            }

            if (textBoxSalesForce_CommunityNickname.Text != null)
            {
                String sttextBoxSalesForce_CommunityNickname = textBoxSalesForce_CommunityNickname.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_CommunityNickname", "Sales Force", sttextBoxSalesForce_CommunityNickname);
            }

            if (PasswordBoxSalesForce_Password.Password != null)
            {
                // The user's password is also stored only in its Crypto.encrypt form.
                String stPasswordBoxSalesForce_Password = Crypto.encrypt(PasswordBoxSalesForce_Password.Password.ToString());
                tp.addTemplateItem("UserConfig_SalesForce_Password", "Sales Force", stPasswordBoxSalesForce_Password);
            }

            if (textBoxSalesForce_EmployeeNumber.Text != null)
            {
                String sttextBoxSalesForce_EmployeeNumber = textBoxSalesForce_EmployeeNumber.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_EmployeeNumber", "Sales Force", sttextBoxSalesForce_EmployeeNumber);
            }

            if (textBoxSalesForce_PhoneExtension.Text != null)
            {
                String sttextBoxSalesForce_PhoneExtension = textBoxSalesForce_PhoneExtension.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_PhoneExtension", "Sales Force", sttextBoxSalesForce_PhoneExtension);
            }

            if (textBoxSalesForce_Company.Text != null)
            {
                String sttextBoxSalesForce_Company = textBoxSalesForce_Company.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Company", "Sales Force", sttextBoxSalesForce_Company);
            }

            if (textBoxSalesForce_Department.Text != null)
            {
                String sttextBoxSalesForce_Department = textBoxSalesForce_Department.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Department", "Sales Force", sttextBoxSalesForce_Department);
            }

            if (textBoxSalesForce_Division.Text != null)
            {
                String sttextBoxSalesForce_Division = textBoxSalesForce_Division.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Division", "Sales Force", sttextBoxSalesForce_Division);
            }

            if (textBoxSalesForce_Role.Text != null)
            {
                String sttextBoxSalesForce_Role = textBoxSalesForce_Role.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Role", "Sales Force", sttextBoxSalesForce_Role);
            }

            if (textBoxSalesForce_Profile.Text != null)
            {
                String sttextBoxSalesForce_Profile = textBoxSalesForce_Profile.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Profile", "Sales Force", sttextBoxSalesForce_Profile);
            }

            if (textBoxSalesForce_Fax.Text != null)
            {
                String sttextBoxSalesForce_Fax = textBoxSalesForce_Fax.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Fax", "Sales Force", sttextBoxSalesForce_Fax);
            }

            if (textBoxSalesForce_Street.Text != null)
            {
                String sttextBoxSalesForce_Street = textBoxSalesForce_Street.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Street", "Sales Force", sttextBoxSalesForce_Street);
            }

            if (textBoxSalesForce_City.Text != null)
            {
                String sttextBoxSalesForce_City = textBoxSalesForce_City.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_City", "Sales Force", sttextBoxSalesForce_City);
            }

            if (textBoxSalesForce_State.Text != null)
            {
                String sttextBoxSalesForce_State = textBoxSalesForce_State.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_State", "Sales Force", sttextBoxSalesForce_State);
            }

            if (textBoxSalesForce_Zip.Text != null)
            {
                String sttextBoxSalesForce_Zip = textBoxSalesForce_Zip.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Zip", "Sales Force", sttextBoxSalesForce_Zip);
            }

            if (textBoxSalesForce_Country.Text != null)
            {
                String sttextBoxSalesForce_Country = textBoxSalesForce_Country.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Country", "Sales Force", sttextBoxSalesForce_Country);
            }

            if (textBoxSalesForce_FederationID.Text != null)
            {
                String sttextBoxSalesForce_FederationID = textBoxSalesForce_FederationID.Text.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_FederationID", "Sales Force", sttextBoxSalesForce_FederationID);
            }

            if (comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                String stcomboBoxSalesForce_EmailEncoding = comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_EmailEncoding", "Sales Force", stcomboBoxSalesForce_EmailEncoding);
            }

            // IsChecked is a bool?, so the two checks together write "True" when checked, "False"
            // when unchecked, and nothing when the box is indeterminate (null).
            if (checkBoxSalesForce_ActiveUser.IsChecked == true)
            {
                String stcheckBoxSalesForce_ActiveUser = "True";
                tp.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", stcheckBoxSalesForce_ActiveUser);
            }

            if (checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                String stcheckBoxSalesForce_ActiveUser = "False";
                tp.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", stcheckBoxSalesForce_ActiveUser);
            }


            if (comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                String stcomboBoxSalesForce_TimeZone = comboBoxSalesForce_TimeZone.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_TimeZone", "Sales Force", stcomboBoxSalesForce_TimeZone);

            }

            // This helper also stores the WebEx time zone, under a UserConfig_WebEx key and the
            // "WebEx" category.
            if (comboBoxWebExe_TimeZone.SelectedItem != null)
            {
                String stcomboBoxSalesForce_TimeZone = comboBoxWebExe_TimeZone.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_WebEx_TimeZone", "WebEx", stcomboBoxSalesForce_TimeZone);

            }

            if (comboBoxSalesForce_Locale.SelectedItem != null)
            {
                String stcomboBoxSalesForce_Locale = comboBoxSalesForce_Locale.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_SalesForce_Locale", "Sales Force", stcomboBoxSalesForce_Locale);
            }

            if (comboBoxSalesForce_Language.SelectedItem != null)
            {
                // The language items are ComboBoxItem objects whose ToString returns the type
                // name, ": " and the content. Removing that prefix keeps only the content; for
                // example, "System.Windows.Controls.ComboBoxItem: English" becomes "English".
                String stcomboBoxSalesForce_Language = comboBoxSalesForce_Language.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem: ", "");
                tp.addTemplateItem("UserConfig_SalesForce_Language", "Sales Force", stcomboBoxSalesForce_Language);
            }


        }
        
        
        /// <summary>
        /// Copies the Office365 tab into tp: the selected group list, provisioning mode, sync and
        /// hybrid servers, license settings, user attributes, mailbox flags and default password.
        /// Combo box selections are cast straight to string, so their items must be strings. It
        /// ends by writing the UPN suffix into the shared CommonSettings, which saveTemplate
        /// persists afterwards.
        /// </summary>
        private void saveOffice365TemplateData(Template tp)
        {
            // The singleton is used only at the end, to record the global UPN suffix.
            PersistSetting setting = PersistSetting.getInstance();
            // Groups are stored as a count plus one comma-joined string. With no groups, an empty
            // group item is written and no count item.
            if (listBoxTemplate1Office365SelectedGroups.Items.Count != 0)
            {
                int office365GroupCount = listBoxTemplate1Office365SelectedGroups.Items.Count;

                // The count covers every list entry, including blank ones the loop below skips;
                // three entries with one blank give a count of "3" but only two names.
                string stitem36512 = office365GroupCount.ToString();
                tp.addTemplateItem("UserConfig_Office365GroupCount", "Active Directory", stitem36512);

                string listBox1Office365Group = "";
                string stlistBoxOfficeOfGroup = "";
                for (int i = 0; i <= listBoxTemplate1Office365SelectedGroups.Items.Count - 1; i++)
                {
                    stlistBoxOfficeOfGroup = listBoxTemplate1Office365SelectedGroups.Items[i].ToString();
                    if (!string.IsNullOrWhiteSpace(stlistBoxOfficeOfGroup))
                    {
                        // Each name keeps its trailing comma, so groups "Sales" and "HR" are
                        // stored as "Sales,HR,". The WebEx list, by contrast, is trimmed.
                        listBox1Office365Group += stlistBoxOfficeOfGroup + ",";
                    }
                }
                tp.addTemplateItem("UserConfig_Office365Group", "Active Directory", listBox1Office365Group);
            }
            else
            {
                tp.addTemplateItem("UserConfig_Office365Group", "Active Directory", "");
            }

            if (comboBoxTemplate1Office365Mode.SelectedItem != null)
            {
                // The (string) cast throws InvalidCastException if the selected item is not a
                // string.
                tp.addTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode", "Office365", (string)comboBoxTemplate1Office365Mode.SelectedItem);
            }

            if (comboBoxTemplate1Office365AzureEnvironment.SelectedItem != null)
            {
                tp.addTemplateItem("EnvironmentConfig_Office365_Azure_Env", "Office365", (string)comboBoxTemplate1Office365AzureEnvironment.SelectedItem);
            }


            // The sync server and its version are added together, and only when a sync server name
            // is entered.
            if (!string.IsNullOrWhiteSpace(textBoxTemplate1Office365DC.Text))
            {
                tp.addTemplateItem("Office365_sync_server", "Office365", textBoxTemplate1Office365DC.Text);
                // office365DirSyncVersion is a class field rather than a control value; whatever
                // it holds at save time is stored alongside the server name.
                tp.addTemplateItem("Office365_sync_version", "Office365", office365DirSyncVersion);
            }

            if (textBoxTemplate1Office365HybridExchangeServer.Text != null)
            {
                tp.addTemplateItem("Office365_hybrid_server", "Office365", textBoxTemplate1Office365HybridExchangeServer.Text);
            }

            if (textBoxTemplate1Office365HybridDomainController.Text != null)
            {
                tp.addTemplateItem("Office365_hybrid_DomainController", "Office365", textBoxTemplate1Office365HybridDomainController.Text);
            }

            if (textBoxTemplate1Office365License.Text != null)
            {
                tp.addTemplateItem("Office365_LicenseMode_License", "Office365", textBoxTemplate1Office365License.Text);
            }

            // The account service plan is saved next to the license text above, both under the
            // "Office365" category.
            if (textBoxTemplate1Office365LicenseModeAccountServicePlan.Text != null)
            {
                String stItemtextBoxOffice365LicenseModeAccountServicePlan = textBoxTemplate1Office365LicenseModeAccountServicePlan.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan", "Office365", stItemtextBoxOffice365LicenseModeAccountServicePlan);
            }

            if (textBoxTemplate1Office365UPNSuffix.Text != null)
            {
                String stIetmComboBoxOffice365Mode = textBoxTemplate1Office365UPNSuffix.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Office365_UPN_Suffix", "Office365", stIetmComboBoxOffice365Mode);
            }

            if (textBoxTemplate1Office365Department.Text != null)
            {
                String stItemtextBoxOffice365Department = textBoxTemplate1Office365Department.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_Department", "Office365", stItemtextBoxOffice365Department);
            }

            if (textBoxTemplate1Office365Company.Text != null)
            {
                String stItemtextBoxOffice365Company = textBoxTemplate1Office365Company.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_Company", "Office365", stItemtextBoxOffice365Company);
            }

            if (textBoxtextBoxTemplate1Office365Office.Text != null)
            {
                String stItemtextBoxOffice365Office = textBoxtextBoxTemplate1Office365Office.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_Office", "Office365", stItemtextBoxOffice365Office);
            }

            if (textBoxTemplate1Office365Fax.Text != null)
            {
                String stItemtextBoxOffice365Fax = textBoxTemplate1Office365Fax.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_Fax", "Office365", stItemtextBoxOffice365Fax);
            }

            if (textBoxTemplate1Office365Street.Text != null)
            {
                String stItemtextBoxOffice365Street = textBoxTemplate1Office365Street.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_Street", "Office365", stItemtextBoxOffice365Street);
            }

            if (textBoxTemplate1Office365City.Text != null)
            {
                String stItemtextBoxOffice365City = textBoxTemplate1Office365City.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_City", "Office365", stItemtextBoxOffice365City);
            }

            if (textBoxTemplate1Office365Zip.Text != null)
            {
                String stItemtextBoxOffice365Zip = textBoxTemplate1Office365Zip.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_Zip", "Office365", stItemtextBoxOffice365Zip);
            }

            if (textBoxTemplate1Office365State.Text != null)
            {
                String stItemtextBoxOffice365State = textBoxTemplate1Office365State.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_State", "Office365", stItemtextBoxOffice365State);
            }


            // This item is added without a selection check. When no usage location is chosen,
            // casting the null SelectedItem gives null, and that null is passed as the value.
            tp.addTemplateItem("UserConfig_Office365_UsageLocation", "Office365", (string)comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem);

            if (textBoxTemplate1Office365AlternateEmail.Text != null)
            {
                String stItemtextBoxOffice365AlternateEmail = textBoxTemplate1Office365AlternateEmail.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_AlternateEmailAddress", "Office365", stItemtextBoxOffice365AlternateEmail);
            }

            // Same pattern as the Sales Force Active User flag: checked writes "True", unchecked
            // writes "False", and an indeterminate box writes nothing.
            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == true)
            {
                String stItemcheckBoxOffice36ForceChangePassword = "True";
                tp.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", stItemcheckBoxOffice36ForceChangePassword);
            }

            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == false)
            {
                String stItemcheckBoxOffice36ForceChangePassword = "False";
                tp.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", stItemcheckBoxOffice36ForceChangePassword);
            }

            if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == true)
            {
                String stItemcheckBoxOffice36PasswordNeverExpires = "True";
                tp.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", stItemcheckBoxOffice36PasswordNeverExpires);
            }

            if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == false)
            {
                String stItemcheckBoxOffice36PasswordNeverExpires = "False";
                tp.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", stItemcheckBoxOffice36PasswordNeverExpires);
            }

            if (textBoxTemplate1Office365ManagerUPN.Text != null)
            {
                String sttextBoxOffice365ManagerUPN = textBoxTemplate1Office365ManagerUPN.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_ManagerUPN", "Office365", sttextBoxOffice365ManagerUPN);
            }

            if (textBoxTemplate1Office365AdditionalSMTPAddress.Text != null)
            {
                String stItemtextBoxOffice365AdditionalSMTPAddress = textBoxTemplate1Office365AdditionalSMTPAddress.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_AdditionalSMTPAddress", "Office365", stItemtextBoxOffice365AdditionalSMTPAddress);
            }

            if (textBoxTemplate1Office365Forwardto.Text != null)
            {
                String stItemtextBoxOffice365Forwardto = textBoxTemplate1Office365Forwardto.Text.ToString();
                tp.addTemplateItem("UserConfig_Office365_ForwardTo", "Office365", stItemtextBoxOffice365Forwardto);
            }

            // These two flags are passed as the raw bool? from IsChecked rather than as
            // "True"/"False" strings, so an indeterminate box passes null.
            tp.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL, "Office365", checkBoxHideFromGlobalAddressList.IsChecked);
            tp.addTemplateItem(IdentConstants.TaskConfigOffice365SharedMailbox, "Office365", checkBoxSharedMailbox.IsChecked);

            if (PasswordBoxTemplate1Office365DefaultPassword.Password != null)
            {
                // The default Office365 password is stored only in its Crypto.encrypt form.
                String stItempasswordBoxOffice365DefaultPassword = Crypto.encrypt(PasswordBoxTemplate1Office365DefaultPassword.Password.ToString());
                tp.addTemplateItem("UserConfig_Office365_DefaultPassword", "Office365", stItempasswordBoxOffice365DefaultPassword);
            }


            // The suffix is also kept as the global Office365 UPN suffix in CommonSettings, which
            // SaveSetting in saveTemplate persists.
            setting.CommonSettings.Office365GlobalUpnSuffix = textBoxTemplate1Office365UPNSuffix.Text;
            // The global-credential flag is always written as "True" (the text of
            // true.ToString()), whatever the form shows.
            tp.addTemplateItem("EnvironmentConfig_Office365_Global_Credential", "Office365", true.ToString());
        }


        /// <summary>
        /// Copies the Lync tab into tp. Server, policy and SIP settings go under
        /// "EnvironmentConfig_Lync2010_" keys, and per-user policies and line settings under
        /// "UserConfig_Lync2010_" keys. Text fields are written whenever non-null, even when empty;
        /// the two combo boxes are written only when an item is selected.
        /// </summary>
        private void saveLyncTempalteData(Template tp)
        {
            if (textBoxTemplate1Lync2010FEServer.Text != null)
            {
                String stItemtextBoxLync2010FEserver = textBoxTemplate1Lync2010FEServer.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Lync2010_FEserver", "Lync", stItemtextBoxLync2010FEserver);
            }

            if (textBox1Template1Lync2010ConferencingPolicy.Text != null)
            {
                String stItemtextBoxLync2010ConferencingPolicy = textBox1Template1Lync2010ConferencingPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy", "Lync", stItemtextBoxLync2010ConferencingPolicy);
            }

            if (textBoxTemplate1Lync2010ExternalAccessPolicy.Text != null)
            {
                String stItemtextBoxLync2010ExternalAccessPolicy = textBoxTemplate1Lync2010ExternalAccessPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy", "Lync", stItemtextBoxLync2010ExternalAccessPolicy);
            }

            if (textBoxTemplate1Lync2010RegistrarPool.Text != null)
            {
                String stItemtextBoxLync2010RegistrarPool = textBoxTemplate1Lync2010RegistrarPool.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool", "Lync", stItemtextBoxLync2010RegistrarPool);
            }

            if (textBoxTemplate1Lync2010SipDomain.Text != null)
            {
                String stItemtextBoxLync2010SipDomain = textBoxTemplate1Lync2010SipDomain.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Lync2010_SipDomain", "Lync", stItemtextBoxLync2010SipDomain);
            }

            if (textBoxTemplate1Lync2010ArchivingPolicy.Text != null)
            {
                String stLync2010ArchivingPolicy = textBoxTemplate1Lync2010ArchivingPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy", "Lync", stLync2010ArchivingPolicy);
            }

            if (comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                // The SIP address type and telephony selections are cast directly to string, so
                // those combo boxes must hold string items.
                tp.addTemplateItem("EnvironmentConfig_Lync2010_SipAddressType", "Lync", (string)comboBoxTemplate1LyncSipAddressType.SelectedItem);
            }

            if (comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                tp.addTemplateItem("EnvironmentConfig_Lync2010_Telephony", "Lync", (string)comboBoxTemplate1LyncTelephony.SelectedItem);
            }

            if (textBoxTemplate1ClientVersionPolicy.Text != null)
            {
                String stlistboxItemT1L2010Clientversionpolicy = textBoxTemplate1ClientVersionPolicy.Text.ToString();
                // This user-level Lync item is filed under the "Active Directory" category, while
                // the other Lync items use "Lync".
                tp.addTemplateItem("UserConfig_Lync2010_Clientversionpolicy", "Active Directory", stlistboxItemT1L2010Clientversionpolicy);
            }

            if (textBoxTemplate1PINPolicy.Text != null)
            {
                String stItemtextBoxLync2010PINPolicy = textBoxTemplate1PINPolicy.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_PINPolicy", "Lync", stItemtextBoxLync2010PINPolicy);
            }

            if (textBoxTemplate1LocationPolicy.Text != null)
            {
                String stItemtextBoxLync2010LocationPolicy = textBoxTemplate1LocationPolicy.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_LocationPolicy", "Lync", stItemtextBoxLync2010LocationPolicy);
            }

            if (textBoxTemplate1ClientPolicy.Text != null)
            {
                String stItemtextBoxLync2010ClientPolicy = textBoxTemplate1ClientPolicy.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_ClientPolicy", "Lync", stItemtextBoxLync2010ClientPolicy);
            }

            if (textBoxTemplate1DialPlan.Text != null)
            {
                String stItemtextBoxLync2010DialPlan = textBoxTemplate1DialPlan.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_DialPlan", "Lync", stItemtextBoxLync2010DialPlan);
            }

            if (textBoxTemplate1VoicePolicy.Text != null)
            {
                String stItemtextBoxLync2010VoicePolicy = textBoxTemplate1VoicePolicy.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_VoicePolicy", "Lync", stItemtextBoxLync2010VoicePolicy);
            }

            // The line URI, line server URI and private line are each stored as typed, with no
            // format check at this point.
            if (textBoxTemplate1LineURI.Text != null)
            {
                String stItemtextBoxLync2010LineURI = textBoxTemplate1LineURI.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_LineURI", "Lync", stItemtextBoxLync2010LineURI);
            }

            if (textBoxTemplate1LineServerURI.Text != null)
            {
                String stItemtextBoxLync2010LineServerURI = textBoxTemplate1LineServerURI.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_LineServerURI", "Lync", stItemtextBoxLync2010LineServerURI);
            }

            if (textBoxTemplate1PrivateLine.Text != null)
            {
                String stItemtextBoxLync2010PrivateLine = textBoxTemplate1PrivateLine.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_PrivateLine", "Lync", stItemtextBoxLync2010PrivateLine);
            }

            // The custom SIP address is stored as typed, under its own key, separate from the SIP
            // address type chosen in the combo box above.
            if (textBoxTemplate1SIPAddress.Text != null)
            {
                String stItemtextBoxLync2010CustomSIPAddress = textBoxTemplate1SIPAddress.Text.ToString();
                tp.addTemplateItem("UserConfig_Lync2010_CustomSIPAddress", "Lync", stItemtextBoxLync2010CustomSIPAddress);
            }
        }
        #endregion
    }
}
