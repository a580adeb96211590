/*
 * Builds a TemplateCopy snapshot of the template editor by reading the window's controls one at a
 * time and adding each setting as a keyed item. GetNewTemplate first takes the template type from
 * the Template entry at PreviousSelectedIndex in the template combo box. It then walks the form
 * section by section, calling addTemplateItem with a key, a category string such as "Active
 * Directory", "Lync", "Office365" or "Sales Force", and a value. Format fields come from
 * macroManager definitions rather than from the controls, and password and token fields are passed
 * through Crypto.encrypt first. Partway through, the half-built object is handed to three Copysave
 * helpers, so items are added in the order the method runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Management.Automation;
using System.Windows;
using System.Windows.Controls;
using BrareDor;
using System.Windows.Threading;
using System.Windows.Documents;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns a new TemplateCopy on every call, filled from the controls as they are at that
        /// moment, so later edits are not reflected in an object already returned. The values
        /// passed to addTemplateItem are not all strings: most are strings, but some are bool, int
        /// or nullable bool. Several keys are added more than once, so the rule addTemplateItem
        /// applies to a repeated key decides which value a reader finally sees.
        /// </summary>
        private TemplateCopy GetNewTemplate()
        {
            // Reads the entry at PreviousSelectedIndex, not the combo box's current SelectedIndex,
            // so the type comes from whichever entry that field records. The cast throws
            // InvalidCastException if that entry is not a Template.
            Template selectedTemplate = (Template)comboBoxTemplateSelection.Items.GetItemAt(this.PreviousSelectedIndex);

            // Only the template type is carried over from the selected Template. Every other value
            // below is read fresh from the editor controls, not copied from the stored template.
            TemplateCopy newTemplate = new TemplateCopy(selectedTemplate.TemplateType);
            // Each call passes a key, a category and a value. The category string groups related
            // items, and here the organizational unit text is stored exactly as typed, without
            // validation.
            newTemplate.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", this.textBoxTemplate1EnvironmentConfigADOU.Text);
            newTemplate.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", "Active Directory", this.textBoxTemplate1ADUPNSuffix.Text);
            newTemplate.addTemplateItem("EnvironmentConfig_AD_Domain", "Active Directory", this.textBoxTemplate1ADDomain.Text);
            // For the format fields, the lookup uses the control's name as a string, and the
            // stored value is the macro definition's FormatString rather than the text box's
            // visible Text. A renamed control must therefore keep the same field name in
            // macroManager, or the lookup will not find its definition.
            newTemplate.addTemplateItem("EnvironmentConfig_AD_UserAccountFormat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserAccountFormat").FormatString);
            newTemplate.addTemplateItem("EnvironmentConfig_AD_DisplayNameFormat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1DisplayNameFormat").FormatString);
            newTemplate.addTemplateItem("EnvironmentConfig_Office365_DisplayNameFormat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1Office365DisplayNameFormat").FormatString);
            newTemplate.addTemplateItem("EnvironmentConfig_AD_UPNformat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserUPNformat").FormatString);
            newTemplate.addTemplateItem("EnvironmentConfig_AD_Proxyformat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserProxyformat").FormatString);
            newTemplate.addTemplateItem("EnvironmentConfig_AD_CNformat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserCNformat").FormatString);
            newTemplate.addTemplateItem("EnvironmentConfig_AD_HomeFolderFormat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1HomeFolderPath").FormatString);

            
            // The directory default password is stored only when it holds a non-whitespace
            // character. A blank password box writes no key at all, which differs from the
            // Office365 and Sales Force passwords further down.
            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1DefaultPassword.Password) )
            {
                // The password is encrypted before it enters the template, so the plain text is
                // never stored as an item value.
                newTemplate.addTemplateItem("EnvironmentConfig_AD_DefaultPassword", "Active Directory", Crypto.encrypt(this.textBoxTemplate1DefaultPassword.Password));
            }
            // This flag is stored as a bool, not as "True"/"False" text like most other check
            // boxes here. The ?? false turns an indeterminate (null) check state into false.
            newTemplate.addTemplateItem("EnvironmentConfig_AD_MustChangePassword", "Active Directory", this.checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked ?? false);
            // Writes "AutoDiscover" or "SpecifyDC" depending on which radio button is checked. If
            // neither is checked, no DCselection key is added.
            if (this.radioButtonActiveDirectoryDCAutodiscover.IsChecked ?? false)
            {
                newTemplate.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "AutoDiscover");
            }
            else if (this.radioButtonActiveDirectorySpecifyDC.IsChecked ?? false)
            {
                newTemplate.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "SpecifyDC");
            }
            // The specified domain controller text is stored whichever radio button is checked, so
            // a name typed earlier is kept even while auto-discovery is selected.
            newTemplate.addTemplateItem("EnvironmentConfig_AD_DC", "Active Directory", this.textBoxActiveDirectorySpecifyDC.Text);

            newTemplate.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Active Directory", this.textBoxTemplate1EnvironmentConfigADOU.Text);
            newTemplate.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", this.textBoxTemplate1EnvironmentConfigADOU.Text);
            // A direct cast requires the combo box items to be strings; any other item type throws
            // InvalidCastException. With nothing selected, SelectedItem is null and the cast
            // passes null through as the stored value.
            newTemplate.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Exchange 2007", (string)this.comboBoxTemplate1ExchangeVersion.SelectedItem);
            // These guards test only for null, so an empty text box still passes and is stored as
            // an empty string. The same pattern repeats for most text fields below.
            if (textBoxTemplate1Exchange2007MailboxDatabase.Text != null)
            {
                string exchange2007mailboxdatabase;
                exchange2007mailboxdatabase = textBoxTemplate1Exchange2007MailboxDatabase.Text.ToString();
                // Calling ToString on a string and casting it to string both return the same text,
                // so the value stored is exactly the box's Text.
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase", "Exchange 2007", (string)exchange2007mailboxdatabase);
            }
            if (textBoxTemplate1Exchange2007ManagedFolderPolicy.Text != null)
            {
                string exchange2007ManagedFolderPolicy;
                exchange2007ManagedFolderPolicy = textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy", "Exchange 2007", (string)exchange2007ManagedFolderPolicy);
            }
            if (textBoxTemplate1Exchange2007ActiveSyncPolicy.Text != null)
            {
                string exchange2007ActiveSyncPolicy;
                exchange2007ActiveSyncPolicy = textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy", "Exchange 2007", (string)exchange2007ActiveSyncPolicy);
            }
            //2010
            if (textBoxTemplate1Exchange2010server.Text != null)
            {
                string exchange2010server;
                exchange2010server = textBoxTemplate1Exchange2010server.Text.ToString();
                // Unlike its neighbours, this key has no "EnvironmentConfig_" prefix, so any
                // reader must use this exact string to find the server value.
                newTemplate.addTemplateItem("Exchange2010_Server", "Exchange 2010", (string)exchange2010server);
            }
            if (textBoxTemplate1Exchange2010MailboxDatabase.Text != null)
            {
                string exchange2010mailboxdatabase;
                exchange2010mailboxdatabase = textBoxTemplate1Exchange2010MailboxDatabase.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase", "Exchange 2010", (string)exchange2010mailboxdatabase);
            }
            if (textBoxTemplate1Exchange2010ArchiveDatabase.Text != null)
            {
                string exchange2010archivedatabase;
                exchange2010archivedatabase = textBoxTemplate1Exchange2010ArchiveDatabase.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase", "Exchange 2010", (string)exchange2010archivedatabase);
            }
            if (textBoxTemplate1Exchange2010RetentionPolicy.Text != null)
            {
                string exchange2010RetentionPolicy;
                exchange2010RetentionPolicy = textBoxTemplate1Exchange2010RetentionPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy", "Exchange 2010", (string)exchange2010RetentionPolicy);
            }
            if (textBoxTemplate1Exchange2010AddressBookPolicy.Text != null)
            {
                string exchange2010AddressBookPolicy;
                exchange2010AddressBookPolicy = textBoxTemplate1Exchange2010AddressBookPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_AddressBookPolicy", "Exchange 2010", (string)exchange2010AddressBookPolicy);
            }
            if (textBoxTemplate1Exchange2010ActiveSyncPolicy.Text != null)
            {
                string exchange2010ActiveSync;
                exchange2010ActiveSync = textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy", "Exchange 2010", (string)exchange2010ActiveSync);
            }
            if (textBoxTemplate1Exchange2010OwaPolicy.Text != null)
            {
                string exchange2010Owa;
                exchange2010Owa = textBoxTemplate1Exchange2010OwaPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_OWAPolicy", "Exchange 2010", (string)exchange2010Owa);
            }
            if (textBoxTemplate1Exchange2010ManagedFolderPolicy.Text != null)
            {
                string exchange2010ManagedFolderPolicy;

                exchange2010ManagedFolderPolicy = textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy", "Exchange 2010", (string)exchange2010ManagedFolderPolicy);
            }
            // LYNC
            if (textBoxTemplate1Lync2010FEServer.Text != null)
            {
                string lync2010feserver;
                lync2010feserver = textBoxTemplate1Lync2010FEServer.Text.ToString();
                // The front-end server and the policy fields that follow are filed under the
                // "Lync" category and use the same null-only guard, so blank boxes are stored as
                // empty strings.
                newTemplate.addTemplateItem("EnvironmentConfig_Lync2010_FEserver", "Lync", (string)lync2010feserver);
            }

            if (textBox1Template1Lync2010ConferencingPolicy.Text != null)
            {
                string lync2010ConferencingPolicy;
                lync2010ConferencingPolicy = textBox1Template1Lync2010ConferencingPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy", "Lync", (string)lync2010ConferencingPolicy);
            }


            if (textBoxTemplate1Lync2010ExternalAccessPolicy.Text != null)
            {
                string lync2010ExternalAccessPolicy;

                lync2010ExternalAccessPolicy = textBoxTemplate1Lync2010ExternalAccessPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy", "Lync", (string)lync2010ExternalAccessPolicy);
            }
            if (textBoxTemplate1Lync2010RegistrarPool.Text != null)
            {
                string lync2010RegistrarPool;
                lync2010RegistrarPool = textBoxTemplate1Lync2010RegistrarPool.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool", "Lync", (string)lync2010RegistrarPool);
            }
            if (textBoxTemplate1Lync2010SipDomain.Text != null)
            {
                string lync2010SipDomain;
                lync2010SipDomain = textBoxTemplate1Lync2010SipDomain.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Lync2010_SipDomain", "Lync", (string)lync2010SipDomain);
            }

            if (textBoxTemplate1Lync2010ArchivingPolicy.Text != null)
            {
                string lync2010ArchivingPolicy;

                lync2010ArchivingPolicy = textBoxTemplate1Lync2010ArchivingPolicy.Text.ToString();
                newTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy", "Lync", (string)lync2010ArchivingPolicy);
            }
            // Selection-based values are guarded by a null SelectedItem check. With nothing
            // selected, no key is written here, unlike the exchange version key above, which
            // stores null instead.
            if (this.comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                // The cast requires a string item; any other item type throws
                // InvalidCastException.
                newTemplate.addTemplateItem("EnvironmentConfig_Lync2010_SipAddressType", "Lync", (string)this.comboBoxTemplate1LyncSipAddressType.SelectedItem);
            }
            if (this.comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                newTemplate.addTemplateItem("EnvironmentConfig_Lync2010_Telephony", "Lync", (string)this.comboBoxTemplate1LyncTelephony.SelectedItem);
            }

            if (textBoxTemplate1ClientVersionPolicy.Text != null)
            {
                string Lync2010Clientversionpolicy;

                Lync2010Clientversionpolicy = textBoxTemplate1ClientVersionPolicy.Text.ToString();
                // This user setting is filed under the "Active Directory" category, not "Lync"
                // like the keys around it, so any grouping by category places it there.
                newTemplate.addTemplateItem("UserConfig_Lync2010_Clientversionpolicy", "Active Directory", (string)Lync2010Clientversionpolicy);
            }
            if (textBoxTemplate1PINPolicy.Text != null)
            {
                string Lync2010PINPolicy;
                Lync2010PINPolicy = textBoxTemplate1PINPolicy.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Lync2010_PINPolicy", "Lync", (string)Lync2010PINPolicy);
            }
            if (textBoxTemplate1LocationPolicy.Text != null)
            {
                string Lync2010LocationPolicy;
                Lync2010LocationPolicy = textBoxTemplate1LocationPolicy.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Lync2010_LocationPolicy", "Lync", (string)Lync2010LocationPolicy);
            }


            if (textBoxTemplate1ClientPolicy.Text != null)
            {
                string Lync2010ClientPolicy;
                Lync2010ClientPolicy = textBoxTemplate1ClientPolicy.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Lync2010_ClientPolicy", "Lync", (string)Lync2010ClientPolicy);
            }


            if (textBoxTemplate1DialPlan.Text != null)
            {
                string Lync2010DialPlan;

                Lync2010DialPlan = textBoxTemplate1DialPlan.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Lync2010_DialPlan", "Lync", (string)Lync2010DialPlan);
            }
            if (textBoxTemplate1VoicePolicy.Text != null)
            {
                string Lync2010VoicePolicy;
                Lync2010VoicePolicy = textBoxTemplate1VoicePolicy.Text.ToString();

                newTemplate.addTemplateItem("UserConfig_Lync2010_VoicePolicy", "Lync", (string)Lync2010VoicePolicy);
            }

            if (textBoxTemplate1LineURI.Text != null)
            {
                string Lync2010LineURI;
                Lync2010LineURI = textBoxTemplate1LineURI.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Lync2010_LineURI", "Lync", (string)Lync2010LineURI);
            }
            if (textBoxTemplate1LineServerURI.Text != null)
            {
                string Lync2010LineServerURI;
                Lync2010LineServerURI = textBoxTemplate1LineServerURI.Text.ToString();

                newTemplate.addTemplateItem("UserConfig_Lync2010_LineServerURI", "Lync", (string)Lync2010LineServerURI);
            }
            if (textBoxTemplate1PrivateLine.Text != null)
            {
                string Lync2010PrivateLine;
                Lync2010PrivateLine = textBoxTemplate1PrivateLine.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Lync2010_PrivateLine", "Lync", (string)Lync2010PrivateLine);
            }

            if (textBoxTemplate1SIPAddress.Text != null)
            {
                string Lync2010CustomSIPAddres;
                Lync2010CustomSIPAddres = textBoxTemplate1SIPAddress.Text.ToString();
                // The custom address text is stored as typed, with no format check, under the
                // "Lync" category.
                newTemplate.addTemplateItem("UserConfig_Lync2010_CustomSIPAddress", "Lync", (string)Lync2010CustomSIPAddres);
            }

            if (textBoxTemplate1Office.Text != null)
            {
                string officeAttribute;
                officeAttribute = textBoxTemplate1Office.Text.ToString();
                // The address-style attributes from here on use "UserConfig_AD_" keys and the
                // "Active Directory" category. Each one stores the raw text box value.
                newTemplate.addTemplateItem("UserConfig_AD_Office", "Active Directory", (string)officeAttribute);
            }

            if (textBoxTemplate1Street.Text != null)
            {
                string streetAttribute;
                streetAttribute = textBoxTemplate1Street.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Street", "Active Directory", (string)streetAttribute);
            }

            if (textBoxTemplate1City.Text != null)
            {
                string cityAttribute;
                cityAttribute = textBoxTemplate1City.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_City", "Active Directory", (string)cityAttribute);
            }
            if (textBoxTemplate1State.Text != null)
            {
                string stateAttribute;
                stateAttribute = textBoxTemplate1State.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_State", "Active Directory", (string)stateAttribute);
            }
            if (textBoxTemplate1ZipCode.Text != null)
            {
                string zipCodeAttribute;
                zipCodeAttribute = textBoxTemplate1ZipCode.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Zip", "Active Directory", (string)zipCodeAttribute);
            }
            if (comboBoxTemplate1Country.SelectedItem != null)
            {
                string countryAttribute;
                // Country uses ToString on the selected item instead of a cast, so a non-string
                // item is stored as its ToString text rather than throwing.
                countryAttribute = comboBoxTemplate1Country.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Country", "Active Directory", (string)countryAttribute);

            }
            // A checked box writes "True" as text. Together with the next block, this gives three
            // outcomes: checked writes "True", unchecked writes "False", and indeterminate (null)
            // writes no key at all.
            if (this.checkBoxTemplate1AccountDisabled.IsChecked ?? false)
            {
                string accountDisabledAttribute;
                accountDisabledAttribute = "True";
                newTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", (string)accountDisabledAttribute);
            }
            // The comparison == false is not met by a null state, so an indeterminate check box
            // adds no AccountDisabled key. The same two-block pattern is used for several check
            // boxes below.
            if (this.checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                string accountDisabledAttribute;
                accountDisabledAttribute = "False";
                newTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", (string)accountDisabledAttribute);
            }
            // Same checked/unchecked pattern as the account-disabled box: "True" or "False" is
            // stored as text, and nothing is stored when the state is indeterminate.
            if (this.checkBoxTemplate1ADPasswordneverexpires.IsChecked ?? false)
            {
                string checkBoxTemplate1ADPasswordneverexpiresChecked;
                checkBoxTemplate1ADPasswordneverexpiresChecked = "True";
                newTemplate.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", (string)checkBoxTemplate1ADPasswordneverexpiresChecked);
                
            }
            if (this.checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                string uncheckBoxTemplate1ADPasswordneverexpiresChecked;
                uncheckBoxTemplate1ADPasswordneverexpiresChecked = "False";
                newTemplate.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", (string)uncheckBoxTemplate1ADPasswordneverexpiresChecked);
            }
           
            // A single ternary always writes a value, so an indeterminate box is stored as
            // "False". This differs from the two-block pattern, which writes nothing in that case.
            newTemplate.addTemplateItem("UserConfig_AD_UserCannotChangePassword", "Active Directory", (this.checkBoxTemplate1ADPasswordUserCannotChange.IsChecked ?? false) ? "True" : "False");

            // Expiry is recorded only when the after-days radio is checked and the days box holds
            // non-whitespace text. If the radio is unchecked or the box is blank, the else branch
            // stores "false".
            if ((this.radioTemplate1ExpiraionAfterDays.IsChecked ?? false) && !string.IsNullOrWhiteSpace(this.textBoxTemplate1ExpirationInDays.Text))
            {
                // If parsing fails, for example on "abc" or on a number too large for int, the
                // exception is swallowed and neither expiry key is added. The else branch does not
                // run in that case, so the template then has no ExpireAfterIsSet key at all.
                try
                {
                    // int.Parse accepts surrounding whitespace and a sign, so " 30 " becomes 30
                    // and "-5" becomes -5. The days value is stored as an int, not as text.
                    int expireDays = int.Parse(this.textBoxTemplate1ExpirationInDays.Text);
                    newTemplate.addTemplateItem("UserConfig_AD_AccountExpireAfterDays", "Active Directory", expireDays);
                    // When parsing succeeds, two items are written. The days count is stored
                    // first, and then the flag is stored as lowercase "true", not the "True" used
                    // by the check box keys.
                    newTemplate.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "true");
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // The lowercase "false" here matches the "true" above, so readers of this flag
                // must not expect the capitalized form used elsewhere.
                newTemplate.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "false");
            }

            if (textBoxTemplate1Company.Text != null)
            {
                string companyAttribute;
                companyAttribute = textBoxTemplate1Company.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Company", "Active Directory", (string)companyAttribute);
            }
            if (textBoxTemplate1Department.Text != null)
            {
                string departmentAttribute;
                departmentAttribute = textBoxTemplate1Department.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Department", "Active Directory", (string)departmentAttribute);
            }
            if (textBoxTemplate1Manager.Text != null)
            {
                string managerAttribute;
                managerAttribute = textBoxTemplate1Manager.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Manager", "Active Directory", (string)managerAttribute);
            }
            if (textBoxTemplate1Fax.Text != null)
            {
                string faxAttribute;
                faxAttribute = textBoxTemplate1Fax.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Fax", "Active Directory", (string)faxAttribute);
            }
            if (textBoxTemplate1IPphone.Text != null)
            {
                string ipphoneAttribute;
                ipphoneAttribute = textBoxTemplate1IPphone.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_IPPhone", "Active Directory", (string)ipphoneAttribute);
            }
            // Email is stored only when it has non-whitespace text, so a blank box adds no key.
            // Most neighbouring fields store empty strings instead.
            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1EMail.Text))
            {
                string emailAttribute;
                emailAttribute = textBoxTemplate1EMail.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_EMail", "Active Directory", (string)emailAttribute);
            }
            if (textBoxTemplate1ADUserProfilePath.Text != null)
            {
                string textBoxTemplateProfilePath;
                textBoxTemplateProfilePath = textBoxTemplate1ADUserProfilePath.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_UserProfilePath", "Active Directory", (string)textBoxTemplateProfilePath);
            }
            // The logon script text is passed through with a cast only and no null guard.
            newTemplate.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", (string)textBoxTemplate1ADUserProfileLogonScript.Text);
            // The profile permission is stored from the selected item's ToString text, and only
            // when something is selected.
            if (comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                string comboBoxTemplateProfilePermissionSelected;
                comboBoxTemplateProfilePermissionSelected = comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Profile_Permission", "Active Directory", (string)comboBoxTemplateProfilePermissionSelected);
            }
           

            if (textBoxTemplate1ADUserProfileLogonScript.Text != null)
            {
                string textBoxTemplateADUserProfileLogonScript;
                textBoxTemplateADUserProfileLogonScript = textBoxTemplate1ADUserProfileLogonScript.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", (string)textBoxTemplateADUserProfileLogonScript);
            }

            // Each RAS radio that is checked writes its own word to the same key. If none is
            // checked, no UserConfig_AD_RAS_Radio item is added.
            if (this.radioButtonTemplate1ADRASAllowAccess.IsChecked ?? false)
            {
                string radioButtonTemplateADRASAllowAccess;
                radioButtonTemplateADRASAllowAccess = "AllowAccess";
                newTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", (string)radioButtonTemplateADRASAllowAccess);
            }
            if (this.radioTemplate1ADRASDenyAccess.IsChecked ?? false)
            {
                string radioTemplate1ADRASDenyAccess;
                radioTemplate1ADRASDenyAccess = "DenyAccess";
                newTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", (string)radioTemplate1ADRASDenyAccess);
            }
            if (this.radioButtonTemplate1ADRASThroughPolicy.IsChecked ?? false)
            {
                string radioButtonTemplateADRASThroughPolicy;
                radioButtonTemplateADRASThroughPolicy = "ThroughPolicy";
                newTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", (string)radioButtonTemplateADRASThroughPolicy);
            }
            // The department number is stored as text exactly as typed, with no numeric parsing.
            if (textBoxTemplate1ADdepartmentNumber.Text != null)
            {
                string textBoxTemplate1ADdepartmentNumberAttribute;
                textBoxTemplate1ADdepartmentNumberAttribute = textBoxTemplate1ADdepartmentNumber.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_departmentNumber", "Active Directory", (string)textBoxTemplate1ADdepartmentNumberAttribute);
            }

            // Employee type is written only when it has non-whitespace text, like the email field,
            // so a blank box leaves the key absent.
            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1ADemployeeType.Text))
            {
                newTemplate.addTemplateItem("UserConfig_AD_employeeType", "Active Directory", (string)this.textBoxTemplate1ADemployeeType.Text);
            }
            if (textBoxTemplate1ADdivision.Text != null)
            {
                string textBoxTemplate1ADdivisionAttribute;
                textBoxTemplate1ADdivisionAttribute = textBoxTemplate1ADdivision.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_division", "Active Directory", (string)textBoxTemplate1ADdivisionAttribute);
            }
            // HomeFolder
            if (this.comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                string comboBoxTemplate1HomeFolderDriveValue;
                // The drive is taken from the selected item's ToString text. With nothing
                // selected, no HomeFolder_Drive key is written.
                comboBoxTemplate1HomeFolderDriveValue = comboBoxTemplate1HomeFolderDrive.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Drive", "Active Directory", (string)comboBoxTemplate1HomeFolderDriveValue);
            }
            if (textBoxTemplate1HomeFolderPath.Text != null)
            {
                // The local variable has the same name as the control, so the right-hand side
                // needs "this." to reach the text box. Without it, the code would read the
                // unassigned local instead.
                string textBoxTemplate1HomeFolderPath;
                textBoxTemplate1HomeFolderPath = this.textBoxTemplate1HomeFolderPath.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Path", "Active Directory", (string)textBoxTemplate1HomeFolderPath);
            }
            //Remote desktop
            if (this.comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem != null)
            {
                string comboBoxTemplate1AdUserRdpHomeFolderDrive;
                // Same shadowing as above: "this." selects the combo box field, not the local
                // string being assigned.
                comboBoxTemplate1AdUserRdpHomeFolderDrive = this.comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_RDPHomeFolder_Drive", "Active Directory", (string)comboBoxTemplate1AdUserRdpHomeFolderDrive);
            }
            if (textBoxTemplate1AdUserRdpHomeFolderPath.Text != null)
            {
                string textBoxTemplate1AdUserRdpHomeFolderPath;
                textBoxTemplate1AdUserRdpHomeFolderPath = this.textBoxTemplate1AdUserRdpHomeFolderPath.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_RDPHomeFolder_Path", "Active Directory", (string)textBoxTemplate1AdUserRdpHomeFolderPath);
            }
            if (textBoxTemplate1ADUserRdpProfilePath.Text != null)
            {
                string textBoxTemplate1ADUserRdpProfilePath;
                textBoxTemplate1ADUserRdpProfilePath = this.textBoxTemplate1ADUserRdpProfilePath.Text.ToString();
                // The remote desktop profile path is stored as raw text, under the same "Active
                // Directory" category as the ordinary profile path.
                newTemplate.addTemplateItem("UserConfig_AD_RDPProfile_Path", "Active Directory", (string)textBoxTemplate1ADUserRdpProfilePath);
            }
            //Webpage
            if (textBoxTemplate1ADWebpage.Text != null)
            {
                string textBoxTemplate1ADWebpageAttribute;
                textBoxTemplate1ADWebpageAttribute = textBoxTemplate1ADWebpage.Text.ToString();
                // The web page value is stored as typed, with no check that it is a well-formed
                // address.
                newTemplate.addTemplateItem("UserConfig_AD_Webpage", "Active Directory", (string)textBoxTemplate1ADWebpageAttribute);
            }
            if (comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                string comboBoxTemplate1HomeFolderPermissionValue;
                // The home folder permission uses ToString on the selected item, and is written
                // only when a selection exists.
                comboBoxTemplate1HomeFolderPermissionValue = comboBoxTemplate1HomeFolderPermission.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Permission", "Active Directory", (string)comboBoxTemplate1HomeFolderPermissionValue);
            }
            //Notes
            if (textBoxTemplate1Notes.Text != null)
            {
                string textBoxTemplate1Notes;
                // "this." is needed again because the local variable shadows the notes text box.
                textBoxTemplate1Notes = this.textBoxTemplate1Notes.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Notes", "Active Directory", (string)textBoxTemplate1Notes);
            }
            //Description
            if (textBoxTemplate1Description.Text != null)
            {
                string textBoxTemplate1Description;
                // The description follows the same shadowing pattern; the local holds the
                // control's Text.
                textBoxTemplate1Description = this.textBoxTemplate1Description.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_AD_Description", "Active Directory", (string)textBoxTemplate1Description);
            }
            //NIS
            newTemplate.addTemplateItem("UserConfig_AD_NIS_Domain", "Active Directory", (string)this.comboBoxTemplate1NisDomain.SelectedItem);
            // The selections are cast directly, so a non-string item throws and an empty selection
            // stores null. The text fields below are also stored without a null guard.
            newTemplate.addTemplateItem("UserConfig_AD_NIS_Group", "Active Directory", (string)this.comboBoxTemplate1NisGroup.SelectedItem);
            newTemplate.addTemplateItem("UserConfig_AD_NIS_LoginShell", "Active Directory", (string)this.textBoxTemplate1NisLoginShell.Text);
            newTemplate.addTemplateItem("UserConfig_AD_NIS_HomeDirectory", "Active Directory", (string)this.textBoxTemplate1NisHomeFolder.Text);
            
            //  Exchange Attributes
            if (textBoxTemplate1ExchangeAdditonalSMTP.Text != null)
            {
                string exchangeAdditionalSMTPAttribute;
                exchangeAdditionalSMTPAttribute = textBoxTemplate1ExchangeAdditonalSMTP.Text.ToString();
                // The additional SMTP text is stored as one string, so any list of addresses keeps
                // whatever separators the user typed.
                newTemplate.addTemplateItem("UserConfig_Exchange_Additional_SMTP", "Active Directory", (string)exchangeAdditionalSMTPAttribute);
            }
            // Hidden-from-list uses the two-block pattern: "True" when checked, "False" when
            // unchecked, and no key when the state is null.
            if (this.checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked ?? false)
            {
                string exchangeHiddenFromGALChecked;
                exchangeHiddenFromGALChecked = "True";
                newTemplate.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", (string)exchangeHiddenFromGALChecked);
            }
            if (this.checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {
                string exchangeHiddenFromGALUnChecked;
                exchangeHiddenFromGALUnChecked = "False";
                newTemplate.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", (string)exchangeHiddenFromGALUnChecked);
            }
           
            // Auto-mapping always gets a value, because the ternary maps null to "False".
            newTemplate.addTemplateItem("UserConfig_Exchange_AutoMapping", "Active Directory", (this.checkBoxTemplate1ExchangeAutoMapping.IsChecked ?? false) ? "True" : "False");
           
            if (textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text != null)
            {
                string exchangeGrantFullAccessPermissionto;
                exchangeGrantFullAccessPermissionto = textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.ToString();
                // The grant target is stored as raw text. Nothing here checks that it names an
                // existing account.
                newTemplate.addTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto", "Active Directory", (string)exchangeGrantFullAccessPermissionto);
            }

            
            if (textBoxTemplate1GrantThispermission.Text != null)
            {
                string exchangeGrantSendAsPermissionto;
                exchangeGrantSendAsPermissionto = textBoxTemplate1GrantThispermission.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Exchange_GrantSendasPermissionto", "Active Directory", (string)exchangeGrantSendAsPermissionto);
            }
            if (textBoxTemplate1Forwardto.Text != null)
            {
                string exchangeForwardto;
                exchangeForwardto = textBoxTemplate1Forwardto.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Exchange_Forwardto", "Active Directory", (string)exchangeForwardto);
            }
            if (this.checkBoxTemplate1delivermessagetoboth.IsChecked ?? false)
            {
                string delivermessagetobothChecked;
                delivermessagetobothChecked = "True";
                // Deliver-to-both follows the "True"/"False"/absent pattern of the other two-block
                // check boxes.
                newTemplate.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", (string)delivermessagetobothChecked);
            }
            if (this.checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                string delivermessagetobothUnChecked;
                delivermessagetobothUnChecked = "False";
                newTemplate.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", (string)delivermessagetobothUnChecked);
            }
            
            // The object under construction is passed to the three Copysave helpers here, after
            // the forwarding settings and before the quota settings, so they work on the same
            // newTemplate rather than on a copy.
            CopysaveADExtensionAttributes(newTemplate);
            CopysaveExchangeCustomAttributes(newTemplate);
            CopysaveExchangeUmAttributes(newTemplate);

            // Adv Mailbox Settings
            if (textBoxTemplate1ExchangeIssueWarningAt.Text != null)
            {
                string exchangeIssueWarningAt;
                exchangeIssueWarningAt = textBoxTemplate1ExchangeIssueWarningAt.Text.ToString();
                // The quota and retention values are stored as the raw text typed by the user.
                // Nothing here parses them into numbers or checks them for units.
                newTemplate.addTemplateItem("UserConfig_Exchange_IssueWarningAt", "Active Directory", (string)exchangeIssueWarningAt);
            }
            if (textBoxTemplate1ExchangeArchiveQuota.Text != null)
            {
                string exchangeArchiveQuota;
                exchangeArchiveQuota = textBoxTemplate1ExchangeArchiveQuota.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Exchange_ArchiveQuota", "Active Directory", (string)exchangeArchiveQuota);
            }
            if (textBoxTemplate1ExchangeArchiveWarningQuota.Text != null)
            {
                string exchangeArchiveWarningQuota;
                exchangeArchiveWarningQuota = textBoxTemplate1ExchangeArchiveWarningQuota.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Exchange_ArchiveWarningQuota", "Active Directory", (string)exchangeArchiveWarningQuota);
            }
            if (textBoxTemplate1ExchangeProhibitSendAt.Text != null)
            {
                string exchangeProhibitSendAt;
                exchangeProhibitSendAt = textBoxTemplate1ExchangeProhibitSendAt.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Exchange_ProhibitSendAt", "Active Directory", (string)exchangeProhibitSendAt);
            }
            if (textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text != null)
            {
                string exchangeProhibitsendandReceiveAt;
                exchangeProhibitsendandReceiveAt = textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt", "Active Directory", (string)exchangeProhibitsendandReceiveAt);
            }
            if (textBoxTemplate1ExchangeKeepDeletedItemsfor.Text != null)
            {
                string exchangeKeepDeletedItemsfor;
                exchangeKeepDeletedItemsfor = textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor", "Active Directory", (string)exchangeKeepDeletedItemsfor);
            }

            // An empty list box writes only an empty UserConfig_ADGroup value and no count key.
            // Readers must not assume UserConfig_ADGroupCount is always present.
            if (listBoxTemplate1AdSelectedGroups.Items.Count != 0)
            {
                string adGroupCount;
                string ADList = "";
                string checkradio_items = "";
                // The count is the number of list entries, including blank ones. Those blank
                // entries are left out of the joined list below, so the count can exceed the
                // number of names in it.
                adGroupCount = listBoxTemplate1AdSelectedGroups.Items.Count.ToString();
                newTemplate.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", adGroupCount);
                // The bound i <= Count - 1 visits every index from 0 to Count - 1, the same as i <
                // Count.
                for (int i = 0; i <= listBoxTemplate1AdSelectedGroups.Items.Count - 1; i++)
                {
                    string Thiscontent = listBoxTemplate1AdSelectedGroups.Items[i].ToString();
                    checkradio_items = Thiscontent;
                    // Entries that are empty or whitespace after ToString are skipped, so they add
                    // no stray commas to the list.
                    if (!string.IsNullOrWhiteSpace(Thiscontent))
                    {
                        // Each name is followed by a comma, so the joined string always ends with
                        // one. For example, entries "Sales", " " and "IT" give count "3" and list
                        // "Sales,IT,". Readers must split on commas and drop the trailing empty
                        // piece.
                        ADList = ADList + checkradio_items + ",";	
                    }
                }
                newTemplate.addTemplateItem("UserConfig_ADGroup", "Active Directory", ADList);
            }
            else
            {
                // With no groups selected, the key still exists, holding an empty string.
                newTemplate.addTemplateItem("UserConfig_ADGroup", "Active Directory", "");
            }

            #region Office365Group
            // The cloud group list is built the same way as the directory group list: count as
            // text, comma-joined names with a trailing comma, blanks skipped but still counted,
            // and an empty string with no count when the list is empty.
            if (this.listBoxTemplate1Office365SelectedGroups.Items.Count != 0)
            {
                string Office365GroupCount;
                string Office365List = "";
                string checkradio_items = "";
                Office365GroupCount = listBoxTemplate1Office365SelectedGroups.Items.Count.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365GroupCount", "Active Directory", (string)Office365GroupCount);

                for (int i = 0; i <= listBoxTemplate1Office365SelectedGroups.Items.Count - 1; i++)
                {
                    string ThisOffice365Groupcontent = listBoxTemplate1Office365SelectedGroups.Items[i].ToString();
                    checkradio_items = ThisOffice365Groupcontent;
                    if (!string.IsNullOrWhiteSpace(ThisOffice365Groupcontent))
                    {
                        Office365List = Office365List + checkradio_items + ",";
                    }
                }
                newTemplate.addTemplateItem("UserConfig_Office365Group", "Active Directory", (string)Office365List);
            }
            else
            {
                newTemplate.addTemplateItem("UserConfig_Office365Group", "Active Directory", (string)"");
            }
            #endregion

            // Office365
            if (this.comboBoxTemplate1Office365Mode.SelectedItem != null)
            {
                // The provisioning mode is written only when a mode is selected. The cast requires
                // a string item.
                newTemplate.addTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode", "Office365", (string)this.comboBoxTemplate1Office365Mode.SelectedItem);
            }

            // Office 365 DirSync Server
            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365DC.Text))
            {
                newTemplate.addTemplateItem("Office365_sync_server", "Office365", this.textBoxTemplate1Office365DC.Text);
                // The version comes from the office365DirSyncVersion field of the window, not from
                // a control on this form.
                newTemplate.addTemplateItem("Office365_sync_version", "Office365", office365DirSyncVersion);
            }

            // hyrbid exchange
            if (textBoxTemplate1Office365HybridExchangeServer.Text != null)
            {
                // The hybrid server name is stored with a cast and a null-only guard, so an empty
                // box is stored as an empty string.
                newTemplate.addTemplateItem("Office365_hybrid_server", "Office365", (string)this.textBoxTemplate1Office365HybridExchangeServer.Text);
            }

            //Hybrid AD Server
            if (textBoxTemplate1Office365HybridDomainController.Text != null)
            {
                newTemplate.addTemplateItem("Office365_hybrid_DomainController", "Office365", (string)this.textBoxTemplate1Office365HybridDomainController.Text);
            }
            //License
            if (textBoxTemplate1Office365License.Text != null)
            {
                newTemplate.addTemplateItem("Office365_LicenseMode_License", "Office365", (string)this.textBoxTemplate1Office365License.Text);
            }
            // License Mode Account and Service Plan
            if (textBoxTemplate1Office365LicenseModeAccountServicePlan.Text != null)
            {
                string licenseModeAccountServicePlan;
                licenseModeAccountServicePlan = textBoxTemplate1Office365LicenseModeAccountServicePlan.Text.ToString();
                // The account service plan text is stored under a "UserConfig_" key, even though
                // the license value just above uses an "Office365_" key.
                newTemplate.addTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan", "Office365", (string)licenseModeAccountServicePlan);
            }

            if (textBoxTemplate1Office365UPNSuffix.Text != null)
            {
                string office365upnsuffix;
                office365upnsuffix = textBoxTemplate1Office365UPNSuffix.Text.ToString();
                // The UPN suffix here is kept separately from the directory UPN suffix stored near
                // the top of the method.
                newTemplate.addTemplateItem("EnvironmentConfig_Office365_UPN_Suffix", "Office365", (string)office365upnsuffix);
            }

            if (textBoxTemplate1Office365Department.Text != null)
            {
                string textBoxTemplate1Office365Department;
                textBoxTemplate1Office365Department = this.textBoxTemplate1Office365Department.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_Department", "Office365", (string)textBoxTemplate1Office365Department);
            }
            if (textBoxTemplate1Office365Company.Text != null)
            {
                string textBoxTemplate1Office365Company;
                textBoxTemplate1Office365Company = this.textBoxTemplate1Office365Company.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_Company", "Office365", (string)textBoxTemplate1Office365Company);
            }
            if (textBoxtextBoxTemplate1Office365Office.Text != null)
            {
                string textBoxTemplate1Office365Office;
                textBoxTemplate1Office365Office = textBoxtextBoxTemplate1Office365Office.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_Office", "Office365", (string)textBoxTemplate1Office365Office);
            }
            if (textBoxTemplate1Office365Fax.Text != null)
            {
                string textBoxTemplate1Office365Fax;
                textBoxTemplate1Office365Fax = this.textBoxTemplate1Office365Fax.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_Fax", "Office365", (string)textBoxTemplate1Office365Fax);
            }
            if (textBoxTemplate1Office365Street.Text != null)
            {
                string textBoxTemplate1Office365Street;
                textBoxTemplate1Office365Street = this.textBoxTemplate1Office365Street.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_Street", "Office365", (string)textBoxTemplate1Office365Street);
            }
            if (textBoxTemplate1Office365City.Text != null)
            {
                string textBoxTemplate1Office365City;
                textBoxTemplate1Office365City = this.textBoxTemplate1Office365City.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_City", "Office365", (string)textBoxTemplate1Office365City);
            }
            if (textBoxTemplate1Office365Zip.Text != null)
            {
                string textBoxTemplate1Office365Zip;
                textBoxTemplate1Office365Zip = this.textBoxTemplate1Office365Zip.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_Zip", "Office365", (string)textBoxTemplate1Office365Zip);
            }
            if (textBoxTemplate1Office365State.Text != null)
            {
                string textBoxTemplate1Office365State;
                textBoxTemplate1Office365State = this.textBoxTemplate1Office365State.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_State", "Office365", (string)textBoxTemplate1Office365State);
            }
            // Usage location has no null guard. An empty selection stores null, and a non-string
            // item throws on the cast.
            newTemplate.addTemplateItem("UserConfig_Office365_UsageLocation", "Office365", (string)comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem);
            if (textBoxTemplate1Office365AlternateEmail.Text != null)
            {
                string textBoxTemplate1Office365AlternateEmail;
                textBoxTemplate1Office365AlternateEmail = this.textBoxTemplate1Office365AlternateEmail.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_AlternateEmailAddress", "Office365", (string)textBoxTemplate1Office365AlternateEmail);
            }
            // Forced password change uses the two-block pattern, so an indeterminate state leaves
            // the key absent.
            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked ?? false)
            {
                string force365ChangePasswordCheck;
                force365ChangePasswordCheck = "True";
                newTemplate.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", (string)force365ChangePasswordCheck);
            }
            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == false)
            {
                string force365ChangePasswordUnCheck;
                force365ChangePasswordUnCheck = "False";
                newTemplate.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", (string)force365ChangePasswordUnCheck);
            }
            // Same "True"/"False"/absent pattern for the cloud password-never-expires flag.
            if (this.checkBoxTemplate1Office365PasswordNeverExpires.IsChecked ?? false)
            {
                string office365PasswordNeverExpiresCheck;
                office365PasswordNeverExpiresCheck = "True";
                newTemplate.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", (string)office365PasswordNeverExpiresCheck);
            }
            if (this.checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == false)
            {
                string Officie365PasswordNeverExpireUnCheck;
                Officie365PasswordNeverExpireUnCheck = "False";
                newTemplate.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", (string)Officie365PasswordNeverExpireUnCheck);
            }
            if (textBoxTemplate1Office365ManagerUPN.Text != null)
            {
                string textBoxTemplate1Office365ManagerUPN;
                textBoxTemplate1Office365ManagerUPN = this.textBoxTemplate1Office365ManagerUPN.Text.ToString();
                // The manager is stored as the typed text, and nothing here checks that it is a
                // valid UPN.
                newTemplate.addTemplateItem("UserConfig_Office365_ManagerUPN", "Office365", (string)textBoxTemplate1Office365ManagerUPN);
            }
            if (textBoxTemplate1Office365AdditionalSMTPAddress.Text != null)
            {
                string textBoxTemplate1Office365AdditionalSMTPAddress;
                textBoxTemplate1Office365AdditionalSMTPAddress = this.textBoxTemplate1Office365AdditionalSMTPAddress.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_Office365_AdditionalSMTPAddress", "Office365", (string)textBoxTemplate1Office365AdditionalSMTPAddress);
            }
            if (textBoxTemplate1Office365Forwardto.Text != null)
            {
                string textBoxTemplate1Office365Forwardto;
                textBoxTemplate1Office365Forwardto = this.textBoxTemplate1Office365Forwardto.Text.ToString();
                // The forwarding target is stored as raw text. The hide-from-list flag below is
                // stored as a bool, and the shared-mailbox flag as a nullable bool that may be
                // null.
                newTemplate.addTemplateItem("UserConfig_Office365_ForwardTo", "Office365", (string)textBoxTemplate1Office365Forwardto);
            }

            //Hide User from Global Address List Enable the mailbox, but hide from the global address list.
            newTemplate.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL, "Office365", (bool)(checkBoxHideFromGlobalAddressList.IsChecked ?? false));
            //Shared mailbox.
            newTemplate.addTemplateItem(IdentConstants.TaskConfigOffice365SharedMailbox, "Office365", checkBoxSharedMailbox.IsChecked);
            //Default Password
            if (PasswordBoxTemplate1Office365DefaultPassword.Password != null)
            {
                string textBoxTemplate1Office365DefaultPassword;
                // This password is encrypted whenever the guard passes, and the guard tests only
                // for null. An empty password box is therefore still encrypted and stored, unlike
                // the directory default password, which is skipped when blank.
                textBoxTemplate1Office365DefaultPassword = Crypto.encrypt(PasswordBoxTemplate1Office365DefaultPassword.Password.ToString());
                newTemplate.addTemplateItem("UserConfig_Office365_DefaultPassword", "Office365", (string)textBoxTemplate1Office365DefaultPassword);
            }
            //Sales Force
            //Admin panel
            if (textBoxSalesForce_AdminUserName.Text != null)
            {
                string textBoxSalesForce_AdminUserName;
                textBoxSalesForce_AdminUserName = this.textBoxSalesForce_AdminUserName.Text.ToString();
                // The "Sales Force" admin settings start here. The user name is stored in plain
                // text, while the password and token below are encrypted.
                newTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminUserName", "Sales Force", (string)textBoxSalesForce_AdminUserName);
            }
            if (PasswordBoxSalesForce_AdminPassword.Password != null)
            {
                string PasswordBoxSalesForce_AdminPassword;
                // The admin password goes through Crypto.encrypt before it is stored, like the
                // other password fields.
                PasswordBoxSalesForce_AdminPassword = Crypto.encrypt(this.PasswordBoxSalesForce_AdminPassword.Password.ToString());
                newTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminPassword", "Sales Force", (string)PasswordBoxSalesForce_AdminPassword);
            }
            if (textBoxSalesForce_AdminSecurityToken.Text != null)
            {
                string textBoxSalesForce_AdminSecurityToken;
                // The security token comes from an ordinary text box but is encrypted like a
                // password, so the stored value is never the raw token.
                textBoxSalesForce_AdminSecurityToken = Crypto.encrypt(this.textBoxSalesForce_AdminSecurityToken.Text.ToString());
                newTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken", "Sales Force", (string)textBoxSalesForce_AdminSecurityToken);
            }
            //User panel
            if (this.comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                string comboBoxSalesForce_AliasFormat;
                comboBoxSalesForce_AliasFormat = this.comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
                // The format choices from here on store the selected item's ToString text, and
                // only when something is selected.
                newTemplate.addTemplateItem("UserConfig_SalesForce_AliasFormat", "Sales Force", (string)comboBoxSalesForce_AliasFormat);
            }
            
            if (this.comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                string comboBoxSalesForce_EmailFormat;
                comboBoxSalesForce_EmailFormat = this.comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_EmailFormat", "Sales Force", (string)comboBoxSalesForce_EmailFormat);
            }
            if (this.comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                string comboBoxwinTempmbofSalesForce_UsernameFormat;
                comboBoxwinTempmbofSalesForce_UsernameFormat = this.comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_UsernameFormat", "Sales Force", (string)comboBoxwinTempmbofSalesForce_UsernameFormat);
            }
            
            if (this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                string comboBoxSalesForce_CommunityNicknameFormat;
                comboBoxSalesForce_CommunityNicknameFormat = this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat", "Sales Force", (string)comboBoxSalesForce_CommunityNicknameFormat);
            }

            if (this.comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                string comboBoxSalesForce_PasswordSetting;
                comboBoxSalesForce_PasswordSetting = this.comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
                // The password setting choice is stored as ToString text. The user password box
                // below is handled separately.
                newTemplate.addTemplateItem("UserConfig_SalesForce_PasswordSetting", "Sales Force", (string)comboBoxSalesForce_PasswordSetting);
            }
            if (textBoxSalesForce_Alias.Text != null)
            {
                string textBoxSalesForce_Alias;
                textBoxSalesForce_Alias = this.textBoxSalesForce_Alias.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Alias", "Sales Force", (string)textBoxSalesForce_Alias);
            }
            if (textBoxSalesForce_Email.Text != null)
            {
                string textBoxSalesForce_Email;
                textBoxSalesForce_Email = this.textBoxSalesForce_Email.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Email", "Sales Force", (string)textBoxSalesForce_Email);
            }
            if (textBoxSalesForce_Username.Text != null)
            {
                string textBoxSalesForce_Username;
                textBoxSalesForce_Username = this.textBoxSalesForce_Username.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Username", "Sales Force", (string)textBoxSalesForce_Username);
            }
            if (textBoxSalesForce_CommunityNickname.Text != null)
            {
                string textBoxSalesForce_CommunityNickname;
                textBoxSalesForce_CommunityNickname = this.textBoxSalesForce_CommunityNickname.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_CommunityNickname", "Sales Force", (string)textBoxSalesForce_CommunityNickname);
            }
            if (PasswordBoxSalesForce_Password.Password != null)
            {
                string PasswordBoxSalesForce_Password;
                // The user password is encrypted under the same null-only guard as the admin
                // password, so an empty box still yields an encrypted value.
                PasswordBoxSalesForce_Password = Crypto.encrypt(this.PasswordBoxSalesForce_Password.Password.ToString());
                newTemplate.addTemplateItem("UserConfig_SalesForce_Password", "Sales Force", (string)PasswordBoxSalesForce_Password);
            }
            if (textBoxSalesForce_EmployeeNumber.Text != null)
            {
                string textBoxSalesForce_EmployeeNumber;
                textBoxSalesForce_EmployeeNumber = this.textBoxSalesForce_EmployeeNumber.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_EmployeeNumber", "Sales Force", (string)textBoxSalesForce_EmployeeNumber);
            }
            if (textBoxSalesForce_PhoneExtension.Text != null)
            {
                string textBoxSalesForce_PhoneExtension;
                textBoxSalesForce_PhoneExtension = this.textBoxSalesForce_PhoneExtension.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_PhoneExtension", "Sales Force", (string)textBoxSalesForce_PhoneExtension);
            }
            if (textBoxSalesForce_Company.Text != null)
            {
                string textBoxSalesForce_Company;
                textBoxSalesForce_Company = this.textBoxSalesForce_Company.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Company", "Sales Force", (string)textBoxSalesForce_Company);
            }
            if (textBoxSalesForce_Department.Text != null)
            {
                string textBoxSalesForce_Department;
                textBoxSalesForce_Department = this.textBoxSalesForce_Department.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Department", "Sales Force", (string)textBoxSalesForce_Department);
            }
            if (textBoxSalesForce_Division.Text != null)
            {
                string textBoxSalesForce_Division;
                textBoxSalesForce_Division = this.textBoxSalesForce_Division.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Division", "Sales Force", (string)textBoxSalesForce_Division);
            }
            if (textBoxSalesForce_Role.Text != null)
            {
                string textBoxSalesForce_Role;
                textBoxSalesForce_Role = this.textBoxSalesForce_Role.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Role", "Sales Force", (string)textBoxSalesForce_Role);
            }
            if (textBoxSalesForce_Profile.Text != null)
            {
                string textBoxSalesForce_Profile;
                textBoxSalesForce_Profile = this.textBoxSalesForce_Profile.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Profile", "Sales Force", (string)textBoxSalesForce_Profile);
            }
            if (textBoxSalesForce_Fax.Text != null)
            {
                string textBoxSalesForce_Fax;
                textBoxSalesForce_Fax = this.textBoxSalesForce_Fax.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Fax", "Sales Force", (string)textBoxSalesForce_Fax);
            }
            if (textBoxSalesForce_Street.Text != null)
            {
                string textBoxSalesForce_Street;
                textBoxSalesForce_Street = this.textBoxSalesForce_Street.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Street", "Sales Force", (string)textBoxSalesForce_Street);
            }
            if (textBoxSalesForce_City.Text != null)
            {
                string textBoxSalesForce_City;
                textBoxSalesForce_City = this.textBoxSalesForce_City.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_City", "Sales Force", (string)textBoxSalesForce_City);
            }
            if (textBoxSalesForce_State.Text != null)
            {
                string textBoxSalesForce_State;
                textBoxSalesForce_State = this.textBoxSalesForce_State.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_State", "Sales Force", (string)textBoxSalesForce_State);
            }
            if (textBoxSalesForce_Zip.Text != null)
            {
                string textBoxSalesForce_Zip;
                textBoxSalesForce_Zip = this.textBoxSalesForce_Zip.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Zip", "Sales Force", (string)textBoxSalesForce_Zip);
            }
            // Country here comes from a free-text box, unlike the directory country, which comes
            // from a combo box selection.
            if (textBoxSalesForce_Country.Text != null)
            {
                string textBoxSalesForce_Country;
                textBoxSalesForce_Country = this.textBoxSalesForce_Country.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Country", "Sales Force", (string)textBoxSalesForce_Country);
            }
            if (textBoxSalesForce_FederationID.Text != null)
            {
                string textBoxSalesForce_FederationID;
                textBoxSalesForce_FederationID = this.textBoxSalesForce_FederationID.Text.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_FederationID", "Sales Force", (string)textBoxSalesForce_FederationID);
            }

            if (this.comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                string comboBoxSalesForce_EmailEncoding;
                comboBoxSalesForce_EmailEncoding = this.comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
                // The encoding is stored as the item's ToString text. If the items are
                // ComboBoxItem objects, that text carries the type-name prefix, which is stripped
                // only for the language value below.
                newTemplate.addTemplateItem("UserConfig_SalesForce_EmailEncoding", "Sales Force", (string)comboBoxSalesForce_EmailEncoding);
            }
            // Active user follows the two-block pattern: "True", "False", or no key when the state
            // is indeterminate.
            if (this.checkBoxSalesForce_ActiveUser.IsChecked ?? false)
            {
                string checkBoxSalesForce_ActiveUser;
                checkBoxSalesForce_ActiveUser = "True";
                newTemplate.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", (string)checkBoxSalesForce_ActiveUser);
            }
            if (this.checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                string checkBoxSalesForce_ActiveUserFalse;
                checkBoxSalesForce_ActiveUserFalse = "False";
                newTemplate.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", (string)checkBoxSalesForce_ActiveUserFalse);
            }
            
            if (this.comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                string comboBoxSalesForce_TimeZone;
                comboBoxSalesForce_TimeZone = this.comboBoxSalesForce_TimeZone.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_TimeZone", "Sales Force", (string)comboBoxSalesForce_TimeZone);
            }
            if (this.comboBoxWebExe_TimeZone.SelectedItem != null)
            {
                string comboBoxWebExe_TimeZone;
                comboBoxWebExe_TimeZone = this.comboBoxWebExe_TimeZone.SelectedItem.ToString();
                // This time zone is filed under the "WebEx" category with a "UserConfig_WebEx_"
                // key, even though it sits among the "Sales Force" settings.
                newTemplate.addTemplateItem("UserConfig_WebEx_TimeZone", "WebEx", (string)comboBoxWebExe_TimeZone);
            }
            if (this.comboBoxSalesForce_Locale.SelectedItem != null)
            {
                string comboBoxSalesForce_Locale;
                comboBoxSalesForce_Locale = this.comboBoxSalesForce_Locale.SelectedItem.ToString();
                newTemplate.addTemplateItem("UserConfig_SalesForce_Locale", "Sales Force", (string)comboBoxSalesForce_Locale);
            }
            if (this.comboBoxSalesForce_Language.SelectedItem != null)
            {
                string comboBoxSalesForce_Language;
                // ComboBoxItem.ToString returns the type name, a colon and the content, so Replace
                // removes that prefix. For example, "System.Windows.Controls.ComboBoxItem:
                // English" becomes "English". Plain string items pass through unchanged.
                comboBoxSalesForce_Language = this.comboBoxSalesForce_Language.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem: ", "");
                newTemplate.addTemplateItem("UserConfig_SalesForce_Language", "Sales Force", (string)comboBoxSalesForce_Language);
            }
            // The populated template goes back to the caller. Nothing in this method stores it or
            // changes the window's selection.
            return newTemplate;
        }
    
    }
            
}
