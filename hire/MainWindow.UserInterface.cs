/*
 * Builds a new Template from the values currently shown in the template editor's controls; the
 * template's type is copied from the combo-box entry at PreviousSelectedIndex. GetCurrentTemplate
 * reads the controls section by section: Active Directory environment, Exchange 2007 and 2010,
 * Lync, AD user settings, Office 365, Google, Salesforce and one WebEx value. Each value goes to
 * addTemplateItem with a string key and a category string. Values are raw control text,
 * "True"/"False" strings from check boxes, format strings from macroManager, or Crypto.encrypt
 * results for secrets. Whether a blank field is stored or left out differs from field to field, so
 * each guard below matters.
 */
namespace SelvaTor {

    public partial class MainWindow {

        /* This method builds a template from the values currently shown in the UI */
         private Template GetCurrentTemplate()
        {

            // The entry is read at PreviousSelectedIndex, not at the combo box's current
            // SelectedIndex, so the type comes from whichever entry that field records.
            // ItemCollection.GetItemAt throws ArgumentOutOfRangeException when the index is
            // outside the list, and the cast throws InvalidCastException if the entry is not a
            // Template, so both must hold before this method is called.
            Template selectedTemplate = (Template)comboBoxTemplateSelection.Items.GetItemAt(PreviousSelectedIndex);

            // Only TemplateType is taken from the selected entry; none of its stored items are
            // copied, and every item in the result comes from the controls below.
            Template template = new Template(selectedTemplate.TemplateType); // Create a new template of the same type



            // Get the values from the Environment tab, textBoxTemplate1EnvironmentConfigADOU


            template.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);
            // The UPN suffix and domain boxes follow the same rule: whatever text they hold,
            // including an empty string, is written under these keys.
            template.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", "Active Directory", textBoxTemplate1ADUPNSuffix.Text);
            template.addTemplateItem("EnvironmentConfig_AD_Domain", "Active Directory", textBoxTemplate1ADDomain.Text);
            // MacroManager


            template.addTemplateItem("EnvironmentConfig_AD_UserAccountFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserAccountFormat").FormatString);
            // The display name format is looked up the same way, by the literal control name
            // "textBoxTemplate1DisplayNameFormat".
            template.addTemplateItem("EnvironmentConfig_AD_DisplayNameFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1DisplayNameFormat").FormatString);

            // Display Name Override
            template.addTemplateItem("EnvironmentConfig_Office365_DisplayNameFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1Office365DisplayNameFormat").FormatString);
            // The UPN, proxy and CN formats all come from macro definitions registered under these
            // field-name strings, so a missing registration for any one of them stops the whole
            // method.
            template.addTemplateItem("EnvironmentConfig_AD_UPNformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserUPNformat").FormatString);
            template.addTemplateItem("EnvironmentConfig_AD_Proxyformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserProxyformat").FormatString);
            template.addTemplateItem("EnvironmentConfig_AD_CNformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserCNformat").FormatString);
            // The macro registered for textBoxTemplate1HomeFolderPath supplies the home-folder
            // format here. The same text box's raw Text is stored again later under
            // UserConfig_AD_HomeFolder_Path, so that control feeds two keys.
            template.addTemplateItem("EnvironmentConfig_AD_HomeFolderFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1HomeFolderPath").FormatString);


            //*********  Template 1  ******************/


            if (!string.IsNullOrWhiteSpace(textBoxTemplate1DefaultPassword.Password))
            {

                // The default password is written only when the box holds non-whitespace text;
                // otherwise this key is left out entirely. The value stored is the result of
                // Crypto.encrypt, never the typed password. The Google, Office 365 and Salesforce
                // passwords further down use only a null check, so an empty box still gets
                // encrypted and stored for those.
                template.addTemplateItem("EnvironmentConfig_AD_DefaultPassword", "Active Directory", Crypto.encrypt(this.textBoxTemplate1DefaultPassword.Password));
            }

            // Unlike most flags in this method, this one is stored as a bool and not as a
            // "True"/"False" string. GetValueOrDefault turns an indeterminate (null) check box
            // into false.
            template.addTemplateItem("EnvironmentConfig_AD_MustChangePassword", "Active Directory", this.checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked.GetValueOrDefault());

            // The chosen radio button becomes the string "AutoDiscover" or "SpecifyDC". If neither
            // button is checked, no EnvironmentConfig_AD_DCselection key is added.
            if (this.radioButtonActiveDirectoryDCAutodiscover.IsChecked == true)
            {
                template.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "AutoDiscover");
            }

            else if (this.radioButtonActiveDirectorySpecifyDC.IsChecked == true)
            {

                template.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "SpecifyDC");

            }

            // The domain controller text is stored whatever radio button is chosen, so a name
            // typed while AutoDiscover is selected is still kept in the template.
            template.addTemplateItem("EnvironmentConfig_AD_DC", "Active Directory", this.textBoxActiveDirectorySpecifyDC.Text);
            template.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Active Directory", this.textBoxTemplate1EnvironmentConfigADOU.Text);
            template.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", this.textBoxTemplate1EnvironmentConfigADOU.Text);
            // Template 1, EnvironmentConfig Tab
            template.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Exchange 2007", (string)this.comboBoxTemplate1ExchangeVersion.SelectedItem);

            // Text != null lets an empty box through, so the mailbox database key is written with
            // an empty string when nothing is typed. Most text fields in this method follow the
            // same pattern.
            if (this.textBoxTemplate1Exchange2007MailboxDatabase.Text != null)
            {
                // Calling ToString on a string returns that same string, so this local is just the
                // box's text.
                string textBoxTemplate1Exchange2007MailboxDatabase = this.textBoxTemplate1Exchange2007MailboxDatabase.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase", "Exchange 2007", textBoxTemplate1Exchange2007MailboxDatabase);
            }
            if (this.textBoxTemplate1Exchange2007ManagedFolderPolicy.Text != null)
            {
                string textBoxTemplate1Exchange2007ManagedFolderPolicy = this.textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.ToString();
                // The managed folder and ActiveSync policy boxes are copied the same way: stored
                // even when empty, under the "Exchange 2007" category.
                template.addTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy", "Exchange 2007", textBoxTemplate1Exchange2007ManagedFolderPolicy);
            }
            if (this.textBoxTemplate1Exchange2007ActiveSyncPolicy.Text != null)
            {
                string textBoxTemplate1Exchange2007ActiveSyncPolicy = this.textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy", "Exchange 2007", textBoxTemplate1Exchange2007ActiveSyncPolicy);
            }


            // EXCHANGE 2010 Fields=========
            if (this.textBoxTemplate1Exchange2010server.Text != null)
            {
                string textBoxTemplate1Exchange2010server = this.textBoxTemplate1Exchange2010server.Text.ToString();
                // This key has no EnvironmentConfig_ prefix, unlike the other Exchange 2010 keys,
                // so any code reading it back must use exactly "Exchange2010_Server".
                template.addTemplateItem("Exchange2010_Server", "Exchange 2010", textBoxTemplate1Exchange2010server);
            }
            if (this.textBoxTemplate1Exchange2010MailboxDatabase.Text != null)
            {
                string textBoxTemplate1Exchange2010MailboxDatabase = this.textBoxTemplate1Exchange2010MailboxDatabase.Text.ToString();
                // The Exchange 2010 mailbox and archive database names are copied verbatim under
                // the "Exchange 2010" category. No check is made that they name a real database.
                template.addTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase", "Exchange 2010", textBoxTemplate1Exchange2010MailboxDatabase);
            }
            if (this.textBoxTemplate1Exchange2010ArchiveDatabase.Text != null)
            {
                string textBoxTemplate1Exchange2010ArchiveDatabase = this.textBoxTemplate1Exchange2010ArchiveDatabase.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase", "Exchange 2010", textBoxTemplate1Exchange2010ArchiveDatabase);
            }
            if (this.textBoxTemplate1Exchange2010RetentionPolicy.Text != null)
            {
                string textBoxTemplate1Exchange2010RetentionPolicy = this.textBoxTemplate1Exchange2010RetentionPolicy.Text.ToString();
                // The retention, address book, ActiveSync, OWA and managed folder policy names are
                // plain text copies too, and each one is stored even when blank.
                template.addTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy", "Exchange 2010", textBoxTemplate1Exchange2010RetentionPolicy);
            }
            if (this.textBoxTemplate1Exchange2010AddressBookPolicy.Text != null)
            {
                string textBoxTemplate1Exchange2010AddressBookPolicy = this.textBoxTemplate1Exchange2010AddressBookPolicy.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Exchange2010_AddressBookPolicy", "Exchange 2010", textBoxTemplate1Exchange2010AddressBookPolicy);
            }
            if (this.textBoxTemplate1Exchange2010ActiveSyncPolicy.Text != null)
            {
                string textBoxTemplate1Exchange2010ActiveSyncPolicy = this.textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy", "Exchange 2010", textBoxTemplate1Exchange2010ActiveSyncPolicy);
            }
            if (this.textBoxTemplate1Exchange2010OwaPolicy.Text != null)
            {
                string textBoxTemplate1Exchange2010OwaPolicy = this.textBoxTemplate1Exchange2010OwaPolicy.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Exchange2010_OWAPolicy", "Exchange 2010", textBoxTemplate1Exchange2010OwaPolicy);
            }
            if (this.textBoxTemplate1Exchange2010ManagedFolderPolicy.Text != null)
            {
                string textBoxTemplate1Exchange2010ManagedFolderPolicy = this.textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy", "Exchange 2010", textBoxTemplate1Exchange2010ManagedFolderPolicy);
            }

            // LYNC 2010 Fields =========

            if (this.textBoxTemplate1Lync2010FEServer.Text != null)
            {
                string textBoxTemplate1Lync2010FEServer = this.textBoxTemplate1Lync2010FEServer.Text.ToString();
                // The Lync front-end server name is stored as typed under the "Lync" category,
                // with an empty string when blank.
                template.addTemplateItem("EnvironmentConfig_Lync2010_FEserver", "Lync", textBoxTemplate1Lync2010FEServer);
            }
            if (this.textBox1Template1Lync2010ConferencingPolicy.Text != null)
            {
                string textBox1Template1Lync2010ConferencingPolicy = this.textBox1Template1Lync2010ConferencingPolicy.Text.ToString();
                // This control's name starts with textBox1Template1, unlike its neighbors; the
                // value is stored under the conferencing policy key whatever the name.
                template.addTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy", "Lync", textBox1Template1Lync2010ConferencingPolicy);
            }
            if (this.textBoxTemplate1Lync2010ExternalAccessPolicy.Text != null)
            {
                string textBoxTemplate1Lync2010ExternalAccessPolicy = this.textBoxTemplate1Lync2010ExternalAccessPolicy.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy", "Lync", textBoxTemplate1Lync2010ExternalAccessPolicy);
            }
            if (this.textBoxTemplate1Lync2010RegistrarPool.Text != null)
            {
                string textBoxTemplate1Lync2010RegistrarPool = this.textBoxTemplate1Lync2010RegistrarPool.Text.ToString();
                // The registrar pool, SIP domain and archiving policy are copied as typed, with no
                // format check.
                template.addTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool", "Lync", textBoxTemplate1Lync2010RegistrarPool);
            }
            if (this.textBoxTemplate1Lync2010SipDomain.Text != null)
            {
                string textBoxTemplate1Lync2010SipDomain = this.textBoxTemplate1Lync2010SipDomain.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Lync2010_SipDomain", "Lync", textBoxTemplate1Lync2010SipDomain);
            }
            if (this.textBoxTemplate1Lync2010ArchivingPolicy.Text != null)
            {
                string textBoxTemplate1Lync2010ArchivingPolicy = this.textBoxTemplate1Lync2010ArchivingPolicy.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy", "Lync", textBoxTemplate1Lync2010ArchivingPolicy);
            }

            // Lync 2010: Environment config
            if (this.comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                // The null guard leaves the key out when no SIP address type is selected. The
                // selected item must still be a string, or the cast throws.
                template.addTemplateItem("EnvironmentConfig_Lync2010_SipAddressType", "Lync", (string)this.comboBoxTemplate1LyncSipAddressType.SelectedItem);
            }

            if (this.comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                // The telephony mode follows the same rule: no key without a selection, and the
                // item must be a string.
                template.addTemplateItem("EnvironmentConfig_Lync2010_Telephony", "Lync", (string)this.comboBoxTemplate1LyncTelephony.SelectedItem);
            }
            // End Environment config
            // End Lync 2010 Fields
            if (this.textBoxTemplate1ClientVersionPolicy.Text != null)
            {
                string textBoxTemplate1ClientVersionPolicy = this.textBoxTemplate1ClientVersionPolicy.Text.ToString();
                // The client version policy text is copied as typed; this one goes under the
                // "Active Directory" category string rather than "Lync".
                template.addTemplateItem("UserConfig_Lync2010_Clientversionpolicy", "Active Directory", textBoxTemplate1ClientVersionPolicy);
            }
            if (this.textBoxTemplate1PINPolicy.Text != null)
            {
                string textBoxTemplate1PINPolicy = this.textBoxTemplate1PINPolicy.Text.ToString();
                // The PIN, location and client policy names are copied verbatim and written even
                // when empty.
                template.addTemplateItem("UserConfig_Lync2010_PINPolicy", "Lync", textBoxTemplate1PINPolicy);
            }
            if (this.textBoxTemplate1LocationPolicy.Text != null)
            {
                string textBoxTemplate1LocationPolicy = this.textBoxTemplate1LocationPolicy.Text.ToString();
                template.addTemplateItem("UserConfig_Lync2010_LocationPolicy", "Lync", textBoxTemplate1LocationPolicy);
            }
            if (this.textBoxTemplate1ClientPolicy.Text != null)
            {
                string textBoxTemplate1ClientPolicy = this.textBoxTemplate1ClientPolicy.Text.ToString();
                template.addTemplateItem("UserConfig_Lync2010_ClientPolicy", "Lync", textBoxTemplate1ClientPolicy);
            }
            if (this.textBoxTemplate1DialPlan.Text != null)
            {
                string textBoxTemplate1DialPlan = this.textBoxTemplate1DialPlan.Text.ToString();
                // The dial plan and voice policy are plain text and are not checked against any
                // list of known plans.
                template.addTemplateItem("UserConfig_Lync2010_DialPlan", "Lync", textBoxTemplate1DialPlan);
            }
            if (this.textBoxTemplate1VoicePolicy.Text != null)
            {
                string textBoxTemplate1VoicePolicy = this.textBoxTemplate1VoicePolicy.Text.ToString();
                template.addTemplateItem("UserConfig_Lync2010_VoicePolicy", "Lync", textBoxTemplate1VoicePolicy);
            }
            if (this.textBoxTemplate1LineURI.Text != null)
            {
                string textBoxTemplate1LineURI = this.textBoxTemplate1LineURI.Text.ToString();
                // The line URI, line server URI and private line values are stored exactly as
                // typed; nothing here checks their format.
                template.addTemplateItem("UserConfig_Lync2010_LineURI", "Lync", textBoxTemplate1LineURI);
            }
            if (this.textBoxTemplate1LineServerURI.Text != null)
            {
                string textBoxTemplate1LineServerURI = this.textBoxTemplate1LineServerURI.Text.ToString();
                template.addTemplateItem("UserConfig_Lync2010_LineServerURI", "Lync", textBoxTemplate1LineServerURI);
            }
            if (this.textBoxTemplate1PrivateLine.Text != null)
            {
                string textBoxTemplate1PrivateLine = this.textBoxTemplate1PrivateLine.Text.ToString();
                template.addTemplateItem("UserConfig_Lync2010_PrivateLine", "Lync", textBoxTemplate1PrivateLine);
            }
            if (this.textBoxTemplate1SIPAddress.Text != null)
            {
                string textBoxTemplate1SIPAddress = this.textBoxTemplate1SIPAddress.Text.ToString();
                // A custom SIP address typed here is stored even when empty, so readers cannot use
                // the key's presence to tell whether an address was given.
                template.addTemplateItem("UserConfig_Lync2010_CustomSIPAddress", "Lync", textBoxTemplate1SIPAddress);
            }
            if (this.textBoxTemplate1Office.Text != null)
            {
                string textBoxTemplate1Office = this.textBoxTemplate1Office.Text.ToString();
                // The AD address block (office, street, city, state, zip) follows the
                // write-even-if-empty rule under the "Active Directory" category.
                template.addTemplateItem("UserConfig_AD_Office", "Active Directory", textBoxTemplate1Office);
            }
            if (this.textBoxTemplate1Street.Text != null)
            {
                string textBoxTemplate1Street = this.textBoxTemplate1Street.Text.ToString();
                template.addTemplateItem("UserConfig_AD_Street", "Active Directory", textBoxTemplate1Street);
            }
            if (this.textBoxTemplate1City.Text != null)
            {
                string textBoxTemplate1City = this.textBoxTemplate1City.Text.ToString();
                template.addTemplateItem("UserConfig_AD_City", "Active Directory", textBoxTemplate1City);
            }
            if (this.textBoxTemplate1State.Text != null)
            {
                string textBoxTemplate1State = this.textBoxTemplate1State.Text.ToString();
                template.addTemplateItem("UserConfig_AD_State", "Active Directory", textBoxTemplate1State);
            }
            if (this.textBoxTemplate1ZipCode.Text != null)
            {
                string textBoxTemplate1ZipCode = this.textBoxTemplate1ZipCode.Text.ToString();
                template.addTemplateItem("UserConfig_AD_Zip", "Active Directory", textBoxTemplate1ZipCode);
            }
            if (this.comboBoxTemplate1Country.SelectedItem != null)
            {
                // Country uses SelectedItem.ToString() and not a cast, so an item of any type is
                // accepted and its ToString text is stored. The key is left out only when nothing
                // is selected.
                string comboBoxTemplate1Country = this.comboBoxTemplate1Country.SelectedItem.ToString();
                template.addTemplateItem("UserConfig_AD_Country", "Active Directory", comboBoxTemplate1Country);
            }
            // A check box's IsChecked is a bool?, so the two tests against true and false together
            // cover only the two-state case. For an indeterminate (null) box, neither branch runs
            // and UserConfig_AD_AccountDisabled is not written at all.
            if (this.checkBoxTemplate1AccountDisabled.IsChecked == true)
            {
                string checkBoxTemplate1AccountDisabled = "True";
                template.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", checkBoxTemplate1AccountDisabled);
            }
            if (this.checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                string checkBoxTemplate1AccountDisabled = "False";
                template.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", checkBoxTemplate1AccountDisabled);
            }
            if (this.checkBoxTemplate1ADPasswordneverexpires.IsChecked == true)
            {
                string checkBoxTemplate1ADPasswordneverexpires = "True";
                // The password-never-expires flag uses the same pair of tests: "True" or "False"
                // as a string, and no key when IsChecked is null.
                template.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", checkBoxTemplate1ADPasswordneverexpires);
            }
            if (this.checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                string checkBoxTemplate1ADPasswordneverexpires = "False";
                template.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", checkBoxTemplate1ADPasswordneverexpires);
            }
            // This ternary maps null to "False", so this key is always written, unlike the pairs
            // of if-tests around it.
            string checkBoxTemplate1ADPasswordUserCannotChange = this.checkBoxTemplate1ADPasswordUserCannotChange.IsChecked == true ? "True" : "False";
            template.addTemplateItem("UserConfig_AD_UserCannotChangePassword", "Active Directory", checkBoxTemplate1ADPasswordUserCannotChange);

            // Expiry days are read only when the after-days radio is checked and the days box
            // holds non-whitespace text. In every other case the else branch records that expiry
            // is not set.
            if (this.radioTemplate1ExpiraionAfterDays.IsChecked == true && !string.IsNullOrWhiteSpace(textBoxTemplate1ExpirationInDays.Text))
            {
                // If parsing fails, both adds are skipped, and no AccountExpireAfterIsSet key is
                // written at all, not even "false". Examples are "abc" or a value above
                // int.MaxValue such as "3000000000", which overflows.
                try
                {
                    // int.Parse accepts surrounding spaces and a sign under the current culture,
                    // so " 30 " parses to 30, and so does "+30".
                    int textBoxTemplate1ExpirationInDays = int.Parse(this.textBoxTemplate1ExpirationInDays.Text);
                    // The days are stored as an int, not as text. For an input of "30", the value
                    // 30 goes here and the flag below becomes "true".
                    template.addTemplateItem("UserConfig_AD_AccountExpireAfterDays", "Active Directory", textBoxTemplate1ExpirationInDays);
                    // This flag uses lowercase "true", while the check-box flags elsewhere in this
                    // method use "True".
                    template.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "true");
                }
                catch (System.Exception)
                {
                    // ignored
                }
            }
            else
            {
                // The lowercase "false" is written when the radio is unchecked or the days box is
                // blank; no day count is stored in that case.
                template.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "false");
            }

            if (this.textBoxTemplate1Company.Text != null)
            {
                string textBoxTemplate1Company = this.textBoxTemplate1Company.Text.ToString();
                // Company, department, manager, fax and IP phone are copied verbatim, each one
                // stored even when the box is empty.
                template.addTemplateItem("UserConfig_AD_Company", "Active Directory", textBoxTemplate1Company);
            }

            if (this.textBoxTemplate1Department.Text != null)
            {
                string textBoxTemplate1Department = this.textBoxTemplate1Department.Text.ToString();
                template.addTemplateItem("UserConfig_AD_Department", "Active Directory", textBoxTemplate1Department);
            }

            if (this.textBoxTemplate1Manager.Text != null)
            {
                string textBoxTemplate1Manager = this.textBoxTemplate1Manager.Text.ToString();
                template.addTemplateItem("UserConfig_AD_Manager", "Active Directory", textBoxTemplate1Manager);
            }
            if (this.textBoxTemplate1Fax.Text != null)
            {
                string textBoxTemplate1Fax = this.textBoxTemplate1Fax.Text.ToString();
                template.addTemplateItem("UserConfig_AD_Fax", "Active Directory", textBoxTemplate1Fax);
            }

            if (this.textBoxTemplate1IPphone.Text != null)
            {
                string textBoxTemplate1IPphone = this.textBoxTemplate1IPphone.Text.ToString();
                template.addTemplateItem("UserConfig_AD_IPPhone", "Active Directory", textBoxTemplate1IPphone);
            }
            // Unlike its neighbors, e-mail is skipped when blank or whitespace, so the
            // UserConfig_AD_EMail key exists only when an address was typed.
            if (!string.IsNullOrWhiteSpace(textBoxTemplate1EMail.Text))
            {
                string textBoxTemplate1Email = this.textBoxTemplate1EMail.Text.ToString();
                template.addTemplateItem("UserConfig_AD_EMail", "Active Directory", textBoxTemplate1Email);
            }

            if (this.textBoxTemplate1ADUserProfilePath.Text != null)
            {
                string textBoxTemplate1ADUserProfilePath = this.textBoxTemplate1ADUserProfilePath.Text.ToString();
                // The profile path is stored as typed, with no check that the path exists.
                template.addTemplateItem("UserConfig_AD_UserProfilePath", "Active Directory", textBoxTemplate1ADUserProfilePath);
            }

            // The logon script text is written here with no guard at all.
            template.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", this.textBoxTemplate1ADUserProfileLogonScript.Text);

            // RDP Stuff

            if (this.comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                string comboBoxTemplate1ProfilePermission = this.comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
                // The profile permission uses SelectedItem.ToString(), so the stored text is
                // whatever the selected item's ToString returns.
                template.addTemplateItem("UserConfig_AD_Profile_Permission", "Active Directory", comboBoxTemplate1ProfilePermission);
            }

            if (this.textBoxTemplate1ADUserProfileLogonScript.Text != null)
            {
                string textBoxTemplate1ADUserProfileLogonScript = this.textBoxTemplate1ADUserProfileLogonScript.Text.ToString();
                template.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", textBoxTemplate1ADUserProfileLogonScript);
            }
            // End RDP
            // Start Dial In Permissions
            if (this.radioButtonTemplate1ADRASAllowAccess.IsChecked == true)
            {
                // Each checked RAS radio button writes its own value under
                // UserConfig_AD_RAS_Radio. When none is checked, the key is not written.
                string radioButtonTemplate1ADRASAllowAccess = "AllowAccess";
                template.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", radioButtonTemplate1ADRASAllowAccess);
            }
            if (this.radioTemplate1ADRASDenyAccess.IsChecked == true)
            {
                string radioButtonTemplate1ADRASAllowAccess = "DenyAccess";
                // This local reuses the AllowAccess name but holds "DenyAccess"; only the string
                // value matters to the template.
                template.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", radioButtonTemplate1ADRASAllowAccess);
            }
            if (this.radioButtonTemplate1ADRASThroughPolicy.IsChecked == true)
            {
                string radioButtonTemplate1ADRASAllowAccess = "ThroughPolicy";
                // "ThroughPolicy" is the third possible value for this key, alongside
                // "AllowAccess" and "DenyAccess".
                template.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", radioButtonTemplate1ADRASAllowAccess);
            }
            // End Dial In Permissions
            // End Template 1 Environment Config
            // Template 1, User Config Tab
            // AD
            if (this.textBoxTemplate1ADdepartmentNumber.Text != null)
            {
                string textBoxTemplate1ADdepartmentNumber = this.textBoxTemplate1ADdepartmentNumber.Text.ToString();
                // The department number is stored even when empty, following the general Text !=
                // null rule.
                template.addTemplateItem("UserConfig_AD_departmentNumber", "Active Directory", textBoxTemplate1ADdepartmentNumber);
            }
            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1ADemployeeType.Text))
            {
                // Employee type is left out when blank, as e-mail is, so this key exists only when
                // the field has content.
                template.addTemplateItem("UserConfig_AD_employeeType", "Active Directory", this.textBoxTemplate1ADemployeeType.Text);
            }
            if (this.textBoxTemplate1ADdivision.Text != null)
            {
                string textBoxTemplate1ADdivision = this.textBoxTemplate1ADdivision.Text.ToString();
                // Division is copied as typed, even when empty.
                template.addTemplateItem("UserConfig_AD_division", "Active Directory", textBoxTemplate1ADdivision);
            }
            if (this.comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                string comboBoxTemplate1HomeFolderDrive = this.comboBoxTemplate1HomeFolderDrive.SelectedItem.ToString();
                // The home folder drive is the ToString of the selected item and is left out when
                // nothing is selected.
                template.addTemplateItem("UserConfig_AD_HomeFolder_Drive", "Active Directory", comboBoxTemplate1HomeFolderDrive);
            }
            if (this.textBoxTemplate1HomeFolderPath.Text != null)
            {
                string textBoxTemplate1HomeFolderPath = this.textBoxTemplate1HomeFolderPath.Text.ToString();
                // This is the raw home folder path text. The macro format for the same control was
                // stored earlier under EnvironmentConfig_AD_HomeFolderFormat.
                template.addTemplateItem("UserConfig_AD_HomeFolder_Path", "Active Directory", textBoxTemplate1HomeFolderPath);
            }
            //End AD
            // Start RDP HomeFolder
            if (this.comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem != null)
            {
                string comboBoxRDPTemplate1HomeFolderDrive = this.comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem.ToString();
                // The RDP home folder drive and path are kept separately from the regular home
                // folder keys, under their own RDP key names.
                template.addTemplateItem("UserConfig_AD_RDPHomeFolder_Drive", "Active Directory", comboBoxRDPTemplate1HomeFolderDrive);
            }
            if (this.textBoxTemplate1AdUserRdpHomeFolderPath.Text != null)
            {
                string textBoxTemplate1RDPHomeFolderPath = this.textBoxTemplate1AdUserRdpHomeFolderPath.Text.ToString();
                template.addTemplateItem("UserConfig_AD_RDPHomeFolder_Path", "Active Directory", textBoxTemplate1RDPHomeFolderPath);
            }
            //End RDP HomeFolder
            // Start RDP Profile
            if (this.textBoxTemplate1ADUserRdpProfilePath.Text != null)
            {
                string textBoxRDPTemplate1UserProfilePath = this.textBoxTemplate1ADUserRdpProfilePath.Text.ToString();
                // The RDP profile path is stored as typed, with an empty string when blank.
                template.addTemplateItem("UserConfig_AD_RDPProfile_Path", "Active Directory", textBoxRDPTemplate1UserProfilePath);
            }
            //End RDP Profile

            if (this.textBoxTemplate1ADWebpage.Text != null)
            {
                string textBoxTemplate1ADWebpage = this.textBoxTemplate1ADWebpage.Text.ToString();
                // The web page is copied verbatim and is not checked as a URL.
                template.addTemplateItem("UserConfig_AD_Webpage", "Active Directory", textBoxTemplate1ADWebpage);
            }
            //Start Permissions
            if (this.comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                string comboBoxTemplate1HomeFolderPermission = this.comboBoxTemplate1HomeFolderPermission.SelectedItem.ToString();
                // The home folder permission is the ToString of the selected item; with nothing
                // selected, no key is written.
                template.addTemplateItem("UserConfig_AD_HomeFolder_Permission", "Active Directory", comboBoxTemplate1HomeFolderPermission);
            }
            //End Permissions
            if (this.textBoxTemplate1Notes.Text != null)
            {
                string textBoxTemplate1Notes = this.textBoxTemplate1Notes.Text.ToString();
                // Notes and description are copied as typed, multi-line text included, and written
                // even when empty.
                template.addTemplateItem("UserConfig_AD_Notes", "Active Directory", textBoxTemplate1Notes);
            }
            if (this.textBoxTemplate1Description.Text != null)
            {
                string textBoxTemplate1Description = this.textBoxTemplate1Description.Text.ToString();
                template.addTemplateItem("UserConfig_AD_Description", "Active Directory", textBoxTemplate1Description);
            }

            // The NIS domain and group casts need string items; with no selection, null is stored
            // under these keys instead of the key being left out.
            template.addTemplateItem("UserConfig_AD_NIS_Domain", "Active Directory", (string)this.comboBoxTemplate1NisDomain.SelectedItem);
            template.addTemplateItem("UserConfig_AD_NIS_Group", "Active Directory", (string)this.comboBoxTemplate1NisGroup.SelectedItem);
            // The login shell and home directory are written straight from Text with no guard.
            template.addTemplateItem("UserConfig_AD_NIS_LoginShell", "Active Directory", this.textBoxTemplate1NisLoginShell.Text);
            template.addTemplateItem("UserConfig_AD_NIS_HomeDirectory", "Active Directory", this.textBoxTemplate1NisHomeFolder.Text);

            if (this.textBoxTemplate1ExchangeAdditonalSMTP.Text != null)
            {
                string textBoxTemplate1ExchangeAdditonalSMTP = this.textBoxTemplate1ExchangeAdditonalSMTP.Text.ToString();
                // Additional SMTP addresses are stored as one raw string; this method does no
                // splitting or validation.
                template.addTemplateItem("UserConfig_Exchange_Additional_SMTP", "Active Directory", textBoxTemplate1ExchangeAdditonalSMTP);
            }
            // The GAL flag uses the same true/false pair as the AD flags, so an indeterminate
            // check box leaves this key out.
            if (this.checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == true)
            {
                string checkBoxTemplate1ExchangeHiddenFromGAL = "True";
                template.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", checkBoxTemplate1ExchangeHiddenFromGAL);
            }
            if (this.checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {
                string checkBoxTemplate1ExchangeHiddenFromGAL = "False";
                template.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", checkBoxTemplate1ExchangeHiddenFromGAL);
            }
            // The ternary maps an indeterminate check box to "False", so AutoMapping is always
            // present in the template.
            string checkBoxTemplate1ExchangeAutoMapping = this.checkBoxTemplate1ExchangeAutoMapping.IsChecked == true ? "True" : "False";
            template.addTemplateItem("UserConfig_Exchange_AutoMapping", "Active Directory", checkBoxTemplate1ExchangeAutoMapping);

            if (this.textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text != null)
            {
                string textBoxTemplate1ExchangeGrantfullaccesspermissionto = this.textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.ToString();
                // The full-access and send-as recipients are stored as typed text. Resolving them
                // to real mailboxes is not done here.
                template.addTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto", "Active Directory", textBoxTemplate1ExchangeGrantfullaccesspermissionto);
            }
            if (this.textBoxTemplate1GrantThispermission.Text != null)
            {
                string textBoxTemplate1GrantThispermission = this.textBoxTemplate1GrantThispermission.Text.ToString();
                template.addTemplateItem("UserConfig_Exchange_GrantSendasPermissionto", "Active Directory", textBoxTemplate1GrantThispermission);
            }
            if (this.textBoxTemplate1Forwardto.Text != null)
            {
                string textBoxTemplate1Forwardto = this.textBoxTemplate1Forwardto.Text.ToString();
                template.addTemplateItem("UserConfig_Exchange_Forwardto", "Active Directory", textBoxTemplate1Forwardto);
            }
            // The deliver-to-both flag is stored as "True" or "False", and only when the check box
            // is not indeterminate.
            if (this.checkBoxTemplate1delivermessagetoboth.IsChecked == true)
            {
                string checkBoxTemplate1delivermessagetoboth = "True";
                template.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", checkBoxTemplate1delivermessagetoboth);
            }
            if (this.checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                string checkBoxTemplate1delivermessagetoboth = "False";
                template.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", checkBoxTemplate1delivermessagetoboth);
            }

            // These three helpers receive this same template instance after the Exchange
            // forwarding settings and before the quota fields, so any items they add fall between
            // those two groups.
            this.CopysaveADExtensionAttributes(template);
            this.CopysaveExchangeCustomAttributes(template);
            this.CopysaveExchangeUmAttributes(template);

            if (this.textBoxTemplate1ExchangeIssueWarningAt.Text != null)
            {
                string textBoxTemplate1ExchangeIssueWarningAt = this.textBoxTemplate1ExchangeIssueWarningAt.Text.ToString();
                // Quota values are stored as raw text, not parsed as numbers, so any units or
                // wording typed in the box reach the template unchanged.
                template.addTemplateItem("UserConfig_Exchange_IssueWarningAt", "Active Directory", textBoxTemplate1ExchangeIssueWarningAt);
            }
            if (this.textBoxTemplate1ExchangeArchiveQuota.Text != null)
            {
                string textBoxTemplate1ExchangeArchiveQuota = this.textBoxTemplate1ExchangeArchiveQuota.Text.ToString();
                template.addTemplateItem("UserConfig_Exchange_ArchiveQuota", "Active Directory", textBoxTemplate1ExchangeArchiveQuota);
            }
            if (this.textBoxTemplate1ExchangeArchiveWarningQuota.Text != null)
            {
                string textBoxTemplate1ExchangeArchiveWarningQuota = this.textBoxTemplate1ExchangeArchiveWarningQuota.Text.ToString();
                template.addTemplateItem("UserConfig_Exchange_ArchiveWarningQuota", "Active Directory", textBoxTemplate1ExchangeArchiveWarningQuota);
            }


            if (this.textBoxTemplate1ExchangeProhibitSendAt.Text != null)
            {
                string textBoxTemplate1ExchangeProhibitSendAt = this.textBoxTemplate1ExchangeProhibitSendAt.Text.ToString();
                // The prohibit-send, prohibit-send-and-receive and deleted-items retention values
                // follow the same raw-text rule.
                template.addTemplateItem("UserConfig_Exchange_ProhibitSendAt", "Active Directory", textBoxTemplate1ExchangeProhibitSendAt);

            }
            if (this.textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text != null)
            {
                string textBoxTemplate1ExchangeProhibitsendandReceiveAt = this.textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.ToString();
                template.addTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt", "Active Directory", textBoxTemplate1ExchangeProhibitsendandReceiveAt);

            }
            if (this.textBoxTemplate1ExchangeKeepDeletedItemsfor.Text != null)
            {
                string textBoxTemplate1ExchangeKeepDeletedItemsfor = this.textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.ToString();
                template.addTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor", "Active Directory", textBoxTemplate1ExchangeKeepDeletedItemsfor);

            }
            // When the list has entries, the count goes first as a string, then a comma-joined
            // list of names. With items "Sales", "" and "HR", the count is "3" but the joined
            // value is "Sales,HR,", because blank names are skipped while the count still includes
            // them.
            if (this.listBoxTemplate1AdSelectedGroups.Items.Count != 0)
            {
                string listBoxTemplate1AdSelectedGroups = this.listBoxTemplate1AdSelectedGroups.Items.Count.ToString();
                template.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", listBoxTemplate1AdSelectedGroups);
                string ADgroupItems = "";
                string ADgroup = "";

                // i <= Count - 1 visits every index from 0 to Count - 1 once, the same as i <
                // Count.
                for (int i = 0; i <= this.listBoxTemplate1AdSelectedGroups.Items.Count - 1; i++)
                {
                    ADgroup = this.listBoxTemplate1AdSelectedGroups.Items[i].ToString();
                    if (!string.IsNullOrWhiteSpace(ADgroup))
                    {
                        // Each kept name gets a trailing comma, including the last one, so the
                        // joined string always ends in "," when any name was kept.
                        ADgroupItems = ADgroupItems + ADgroup + ",";
                    }
                }

                template.addTemplateItem("UserConfig_ADGroup", "Active Directory", ADgroupItems);
            }
            else
            {
                // With an empty list, UserConfig_ADGroup is written as an empty string, and
                // UserConfig_ADGroupCount is not written at all.
                template.addTemplateItem("UserConfig_ADGroup", "Active Directory", "");
            }
            if (this.listBoxTemplate1Office365SelectedGroups.Items.Count != 0)
            {
                // The Office 365 group list uses the same scheme: a count string that includes
                // blank entries, and names joined with a trailing comma.
                string office365SelectedGroups = this.listBoxTemplate1Office365SelectedGroups.Items.Count.ToString();
                template.addTemplateItem("UserConfig_Office365GroupCount", "Active Directory", office365SelectedGroups);
                string office365GroupItems = "";
                string office365Group = "";

                for (int i = 0; i <= this.listBoxTemplate1Office365SelectedGroups.Items.Count - 1; i++)
                {
                    office365Group = this.listBoxTemplate1Office365SelectedGroups.Items[i].ToString();
                    if (!string.IsNullOrWhiteSpace(office365Group))
                    {
                        office365GroupItems = office365GroupItems + office365Group + ",";
                    }
                }

                template.addTemplateItem("UserConfig_Office365Group", "Active Directory", office365GroupItems);
            }
            else
            {
                // With no Office 365 groups, the group key is an empty string and the count key is
                // left out.
                template.addTemplateItem("UserConfig_Office365Group", "Active Directory", "");
            }
            // End Template 1, User Config Tab


            // Start Office 365

            if (comboBoxTemplate1Office365Mode.SelectedItem != null)
            {
                // The provisioning mode is added only when a mode is selected, and the selected
                // item must be a string for the cast.
                template.addTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode", "Office365", (string)this.comboBoxTemplate1Office365Mode.SelectedItem);
            }

            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365DC.Text))
            {
                // The sync server and the office365DirSyncVersion field are stored only when a
                // server name is given, so a blank server also leaves out the version.
                template.addTemplateItem("Office365_sync_server", "Office365", this.textBoxTemplate1Office365DC.Text);
                template.addTemplateItem("Office365_sync_version", "Office365", office365DirSyncVersion);
            }

            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365HybridExchangeServer.Text))
            {
                // The hybrid Exchange server and hybrid domain controller keys are written only
                // when their boxes contain non-whitespace text.
                template.addTemplateItem("Office365_hybrid_server", "Office365", this.textBoxTemplate1Office365HybridExchangeServer.Text);
            }

            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365HybridDomainController.Text))
            {
                template.addTemplateItem("Office365_hybrid_DomainController", "Office365", this.textBoxTemplate1Office365HybridDomainController.Text);
            }

            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365License.Text))
            {
                // The license string is left out when blank, unlike the account service plan
                // below, which is stored even when empty.
                template.addTemplateItem("Office365_LicenseMode_License", "Office365", this.textBoxTemplate1Office365License.Text);

            }


            //----------------------
            if (this.textBoxTemplate1Office365LicenseModeAccountServicePlan.Text != null)
            {
                string textBoxTemplate1Office365LicenseModeAccountServicePlan = this.textBoxTemplate1Office365LicenseModeAccountServicePlan.Text.ToString();
                // The account service plan passes the null check even when empty, so this key is
                // always written with the box's text.
                template.addTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan", "Office365", textBoxTemplate1Office365LicenseModeAccountServicePlan);

            }

            if (this.textBoxTemplate1Office365UPNSuffix.Text != null)
            {
                string textBoxTemplate1Office365UPNSuffix = this.textBoxTemplate1Office365UPNSuffix.Text.ToString();
                // The Office 365 UPN suffix is copied as typed, separately from the AD UPN suffix
                // read at the top of the method.
                template.addTemplateItem("EnvironmentConfig_Office365_UPN_Suffix", "Office365", textBoxTemplate1Office365UPNSuffix);
            }

            // End Office 365

            // Start GSuite Template1 Environment Settings

            if (this.textBoxTemplate1GoogleDomain.Text != null)
            {
                string textBoxTemplate1GoogleDomain = this.textBoxTemplate1GoogleDomain.Text.ToString();
                // The Google domain and primary e-mail format are copied as typed under the
                // "Google Apps" category, even when blank.
                template.addTemplateItem("EnvironmentConfig_Google_Domain", "Google Apps", textBoxTemplate1GoogleDomain);
            }
            if (this.textBoxTemplate1GooglePrimaryEmailFormat.Text != null)
            {
                string textBoxTemplate1GooglePrimaryEmailFormat = this.textBoxTemplate1GooglePrimaryEmailFormat.Text.ToString();
                template.addTemplateItem("EnvironmentConfig_Google_PrimaryEmailFormat", "Google Apps", textBoxTemplate1GooglePrimaryEmailFormat);
            }

            if (this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text != null)
            {
                string textBoxTemplate1GoogleServiceAccountKeyFilePath = this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text.ToString();
                // The key file path itself is stored even when empty; the encrypted key is handled
                // separately below.
                template.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyFilePath", "Google Apps", textBoxTemplate1GoogleServiceAccountKeyFilePath);

                // A blank path stores an empty encrypted key. A non-blank path loads the file
                // through GoogleIdentitySettings and stores its encrypted form.
                if (!string.IsNullOrWhiteSpace(textBoxTemplate1GoogleServiceAccountKeyFilePath))
                {
                    try
                    {
                        // Any exception while creating the settings or loading the key file is
                        // swallowed, and then no ServiceAccountKeyEncrypted key is written at all.
                        GoogleIdentitySettings googleIdentitySettings = new GoogleIdentitySettings();
                        googleIdentitySettings.SetServiceAccountKeyFile(textBoxTemplate1GoogleServiceAccountKeyFilePath);

                        // Only ServiceAccountKeyEncrypted from the settings object goes into the
                        // template; the object itself is discarded after this call.
                        template.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted", "Google Apps", googleIdentitySettings.ServiceAccountKeyEncrypted);
                    }
                    catch (System.Exception)
                    {
                        // ignored
                    }
                }
                else
                {
                    // With no key file path, the encrypted key is set to string.Empty, so the key
                    // is present but empty.
                    template.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted", "Google Apps", string.Empty);
                }
            }

            if (this.textBoxTemplate1GoogleDelegatedAdminEmail.Text != null)
            {
                string textBoxTemplate1GoogleDelegatedAdminEmail = this.textBoxTemplate1GoogleDelegatedAdminEmail.Text.ToString();
                // The delegated admin e-mail is copied as typed, even when empty.
                template.addTemplateItem("EnvironmentConfig_Google_DelegatedAdminEmail", "Google Apps", textBoxTemplate1GoogleDelegatedAdminEmail);
            }

            // End GSuite Template1 Environment Settings


            // Google Settings for new user

            // Start GSuite config

            if (this.textBoxTemplate1GooglePrimaryEmail.Text != null)
            {
                string textBoxTemplate1GooglePrimaryEmail = this.textBoxTemplate1GooglePrimaryEmail.Text.ToString();
                // The new user's Google primary e-mail is copied as typed; it is a separate key
                // from the primary e-mail format above.
                template.addTemplateItem("UserConfig_Google_PrimaryEmail", "Google Apps", textBoxTemplate1GooglePrimaryEmail);
            }
            if (this.PasswordBoxTemplate1GoogleDefaultPassword.Password != null)
            {
                // An empty password box still passes the null check, so Crypto.encrypt is called
                // on an empty string and its result is stored.
                string PasswordBoxTemplate1GoogleDefaultPassword = Crypto.encrypt(this.PasswordBoxTemplate1GoogleDefaultPassword.Password.ToString());
                template.addTemplateItem("UserConfig_Google_DefaultPassword", "Google Apps", PasswordBoxTemplate1GoogleDefaultPassword);
            }
            // Both Google flags use the true/false pair, so an indeterminate check box leaves its
            // key out.
            if (this.checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked == true)
            {
                string checkBoxTemplate1GoogleRequireUserChangePassword = "True";
                template.addTemplateItem("UserConfig_Google_RequireUserChangePassword", "Google Apps", checkBoxTemplate1GoogleRequireUserChangePassword);
            }
            if (this.checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked == false)
            {
                string checkBoxTemplate1GoogleRequireUserChangePassword = "False";
                template.addTemplateItem("UserConfig_Google_RequireUserChangePassword", "Google Apps", checkBoxTemplate1GoogleRequireUserChangePassword);
            }
            if (this.checkBoxTemplate1GoogleContactSharing.IsChecked == true)
            {
                string checkBoxTemplate1GoogleContactSharing = "True";
                template.addTemplateItem("UserConfig_Google_ContactSharing", "Google Apps", checkBoxTemplate1GoogleContactSharing);
            }
            if (this.checkBoxTemplate1GoogleContactSharing.IsChecked == false)
            {
                string checkBoxTemplate1GoogleContactSharing = "False";
                template.addTemplateItem("UserConfig_Google_ContactSharing", "Google Apps", checkBoxTemplate1GoogleContactSharing);
            }

            if (this.textBoxTemplate1GoogleDepartment.Text != null)
            {
                string textBoxTemplate1GoogleDepartment = this.textBoxTemplate1GoogleDepartment.Text.ToString();
                // The Google profile fields (department, title, cost center, employee type and id,
                // manager e-mail, org unit path) are copied verbatim, each one stored even when
                // empty.
                template.addTemplateItem("UserConfig_Google_Department", "Google Apps", textBoxTemplate1GoogleDepartment);
            }
            if (this.textBoxTemplate1GoogleTitle.Text != null)
            {
                string textBoxTemplate1GoogleTitle = this.textBoxTemplate1GoogleTitle.Text.ToString();
                template.addTemplateItem("UserConfig_Google_Title", "Google Apps", textBoxTemplate1GoogleTitle);
            }

            if (this.textBoxTemplate1GoogleCostCenter.Text != null)
            {
                string textBoxTemplate1GoogleCostCenter = this.textBoxTemplate1GoogleCostCenter.Text.ToString();
                template.addTemplateItem("UserConfig_Google_CostCenter", "Google Apps", textBoxTemplate1GoogleCostCenter);
            }
            if (this.textBoxTemplate1GoogleEmployeeType.Text != null)
            {
                string textBoxTemplate1GoogleEmployeeType = this.textBoxTemplate1GoogleEmployeeType.Text.ToString();
                template.addTemplateItem("UserConfig_Google_EmployeeType", "Google Apps", textBoxTemplate1GoogleEmployeeType);
            }
            if (this.textBoxTemplate1GoogleEmployeeId.Text != null)
            {
                string textBoxTemplate1GoogleEmployeeId = this.textBoxTemplate1GoogleEmployeeId.Text.ToString();
                template.addTemplateItem("UserConfig_Google_EmployeeId", "Google Apps", textBoxTemplate1GoogleEmployeeId);
            }
            if (this.textBoxTemplate1GoogleManagerEmail.Text != null)
            {
                string textBoxTemplate1GoogleManagerEmail = this.textBoxTemplate1GoogleManagerEmail.Text.ToString();
                template.addTemplateItem("UserConfig_Google_ManagerEmail", "Google Apps", textBoxTemplate1GoogleManagerEmail);
            }
            if (this.textBoxTemplate1GoogleOrgUnitPath.Text != null)
            {
                string textBoxTemplate1GoogleOrgUnitPath = this.textBoxTemplate1GoogleOrgUnitPath.Text.ToString();
                template.addTemplateItem("UserConfig_Google_OrgUnitPath", "Google Apps", textBoxTemplate1GoogleOrgUnitPath);
            }
            if (this.textBoxTemplate1GoogleWorkAddress.Text != null)
            {
                string textBoxTemplate1GoogleWorkAddress = this.textBoxTemplate1GoogleWorkAddress.Text.ToString();
                // The work and home addresses are each kept as one raw string; they are not broken
                // into parts.
                template.addTemplateItem("UserConfig_Google_WorkAddress", "Google Apps", textBoxTemplate1GoogleWorkAddress);
            }
            if (this.textBoxTemplate1GoogleHomeAddress.Text != null)
            {
                string textBoxTemplate1GoogleHomeAddress = this.textBoxTemplate1GoogleHomeAddress.Text.ToString();
                template.addTemplateItem("UserConfig_Google_HomeAddress", "Google Apps", textBoxTemplate1GoogleHomeAddress);
            }
            if (this.textBoxTemplate1GoogleGroups.Text != null)
            {
                string textBoxTemplate1GoogleGroups = this.textBoxTemplate1GoogleGroups.Text.ToString();
                // Groups, roles and aliases are each stored as one unsplit text value, so any list
                // separator the user types is kept inside the string.
                template.addTemplateItem("UserConfig_Google_Groups", "Google Apps", textBoxTemplate1GoogleGroups);
            }
            if (this.textBoxTemplate1GoogleRoles.Text != null)
            {
                string textBoxTemplate1GoogleRoles = this.textBoxTemplate1GoogleRoles.Text.ToString();
                template.addTemplateItem("UserConfig_Google_Roles", "Google Apps", textBoxTemplate1GoogleRoles);
            }
            if (this.textBoxTemplate1GoogleEmailAlias.Text != null)
            {
                string textBoxTemplate1GoogleEmailAlias = this.textBoxTemplate1GoogleEmailAlias.Text.ToString();
                template.addTemplateItem("UserConfig_Google_EmailAlias", "Google Apps", textBoxTemplate1GoogleEmailAlias);
            }
            if (this.textBoxTemplate1GoogleCustomAttributes.Text != null)
            {
                string textBoxTemplate1GoogleCustomAttributes = this.textBoxTemplate1GoogleCustomAttributes.Text.ToString();
                // Custom attributes are stored as the raw box text, with no parsing.
                template.addTemplateItem("UserConfig_Google_CustomAttributes", "Google Apps", textBoxTemplate1GoogleCustomAttributes);
            }

            // End GSuite config


            // Office 365 Start

            if (this.textBoxTemplate1Office365Department.Text != null)
            {
                string textBoxTemplate1Office365Department = this.textBoxTemplate1Office365Department.Text.ToString();
                // The Office 365 user fields are filed under the "Office365" category and are kept
                // separately from the AD address fields read earlier.
                template.addTemplateItem("UserConfig_Office365_Department", "Office365", textBoxTemplate1Office365Department);
            }
            if (this.textBoxTemplate1Office365Company.Text != null)
            {
                string textBoxTemplate1Office365Company = this.textBoxTemplate1Office365Company.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_Company", "Office365", textBoxTemplate1Office365Company);
            }
            if (this.textBoxtextBoxTemplate1Office365Office.Text != null)
            {
                // This control's name repeats "textBox" (textBoxtextBoxTemplate1Office365Office);
                // its text goes under UserConfig_Office365_Office.
                string textBoxTemplate1Office365Office = this.textBoxtextBoxTemplate1Office365Office.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_Office", "Office365", textBoxTemplate1Office365Office);
            }
            if (this.textBoxTemplate1Office365Fax.Text != null)
            {
                string textBoxTemplate1Office365Fax = this.textBoxTemplate1Office365Fax.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_Fax", "Office365", textBoxTemplate1Office365Fax);
            }
            if (this.textBoxTemplate1Office365Street.Text != null)
            {
                string textBoxTemplate1Office365Street = this.textBoxTemplate1Office365Street.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_Street", "Office365", textBoxTemplate1Office365Street);
            }
            if (this.textBoxTemplate1Office365City.Text != null)
            {
                string textBoxTemplate1Office365City = this.textBoxTemplate1Office365City.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_City", "Office365", textBoxTemplate1Office365City);
            }
            if (this.textBoxTemplate1Office365Zip.Text != null)
            {
                string textBoxTemplate1Office365Zip = this.textBoxTemplate1Office365Zip.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_Zip", "Office365", textBoxTemplate1Office365Zip);
            }
            if (this.textBoxTemplate1Office365State.Text != null)
            {
                string textBoxTemplate1Office365State = this.textBoxTemplate1Office365State.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_State", "Office365", textBoxTemplate1Office365State);
            }

            // The usage location has no null guard, so null is stored when nothing is selected,
            // and the cast needs a string item.
            template.addTemplateItem("UserConfig_Office365_UsageLocation", "Office365", (string)this.comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem);

            if (this.textBoxTemplate1Office365AlternateEmail.Text != null)
            {
                string textBoxTemplate1Office365AlternateEmail = this.textBoxTemplate1Office365AlternateEmail.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_AlternateEmailAddress", "Office365", textBoxTemplate1Office365AlternateEmail);
            }
            // Force-change-password uses the true/false pair, so the key is written only when the
            // check box is not indeterminate.
            if (this.checkBoxTemplate1Office36ForceChangePassword.IsChecked == true)
            {
                string checkBoxTemplate1Office36ForceChangePassword = "True";
                template.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", checkBoxTemplate1Office36ForceChangePassword);
            }

            if (this.checkBoxTemplate1Office36ForceChangePassword.IsChecked == false)
            {
                string checkBoxTemplate1Office36ForceChangePassword = "False";
                template.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", checkBoxTemplate1Office36ForceChangePassword);
            }
            if (this.checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == true)
            {
                string checkBoxTemplate1Office365PasswordNeverExpires = "True";
                // Password-never-expires follows the same pair of tests, and the flags are stored
                // as "True"/"False" strings.
                template.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", checkBoxTemplate1Office365PasswordNeverExpires);
            }
            if (this.checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == false)
            {
                string checkBoxTemplate1Office365PasswordNeverExpires = "False";
                template.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", checkBoxTemplate1Office365PasswordNeverExpires);
            }
            if (this.textBoxTemplate1Office365ManagerUPN.Text != null)
            {
                string textBoxTemplate1Office365ManagerUPN = this.textBoxTemplate1Office365ManagerUPN.Text.ToString();
                // The manager UPN, additional SMTP address and forwarding address are copied as
                // typed.
                template.addTemplateItem("UserConfig_Office365_ManagerUPN", "Office365", textBoxTemplate1Office365ManagerUPN);
            }
            if (this.textBoxTemplate1Office365AdditionalSMTPAddress.Text != null)
            {
                string textBoxTemplate1Office365AdditionalSMTPAddress = this.textBoxTemplate1Office365AdditionalSMTPAddress.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_AdditionalSMTPAddress", "Office365", textBoxTemplate1Office365AdditionalSMTPAddress);
            }
            if (this.textBoxTemplate1Office365Forwardto.Text != null)
            {
                string textBoxTemplate1Office365Forwardto = this.textBoxTemplate1Office365Forwardto.Text.ToString();
                template.addTemplateItem("UserConfig_Office365_ForwardTo", "Office365", textBoxTemplate1Office365Forwardto);
            }

            // These two keys come from IdentConstants rather than string literals, and the value
            // is the bool? from IsChecked itself, so null can be stored.
            template.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL, "Office365",
               this.checkBoxHideFromGlobalAddressList.IsChecked);
            template.addTemplateItem(IdentConstants.TaskConfigOffice365SharedMailbox, "Office365",
              this.checkBoxSharedMailbox.IsChecked);

            if (this.PasswordBoxTemplate1Office365DefaultPassword.Password != null)
            {
                // The Office 365 default password is encrypted even when empty, because an empty
                // PasswordBox still passes the null check.
                string PasswordBoxTemplate1Office365DefaultPassword = Crypto.encrypt(this.PasswordBoxTemplate1Office365DefaultPassword.Password.ToString());
                template.addTemplateItem("UserConfig_Office365_DefaultPassword", "Office365", PasswordBoxTemplate1Office365DefaultPassword);
            }

            // End Office365
            // Sales Force Start
            // Environment Config
            if (this.textBoxSalesForce_AdminUserName.Text != null)
            {
                string textBoxSalesForce_AdminUserName = this.textBoxSalesForce_AdminUserName.Text.ToString();
                // The Salesforce admin user name is stored as plain text under the "Sales Force"
                // category.
                template.addTemplateItem("EnvironmentConfig_SalesForce_AdminUserName", "Sales Force", textBoxSalesForce_AdminUserName);
            }
            if (this.PasswordBoxSalesForce_AdminPassword.Password != null)
            {
                // The admin password is stored encrypted, and an empty box yields an encrypted
                // empty string.
                string PasswordBoxSalesForce_AdminPassword = Crypto.encrypt(this.PasswordBoxSalesForce_AdminPassword.Password.ToString());
                template.addTemplateItem("EnvironmentConfig_SalesForce_AdminPassword", "Sales Force", PasswordBoxSalesForce_AdminPassword);
            }
            if (this.textBoxSalesForce_AdminSecurityToken.Text != null)
            {
                // The security token is read from a plain TextBox but is stored encrypted, as the
                // passwords are.
                string textBoxSalesForce_AdminSecurityToken = Crypto.encrypt(this.textBoxSalesForce_AdminSecurityToken.Text.ToString());
                template.addTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken", "Sales Force", textBoxSalesForce_AdminSecurityToken);
            }

            // User Config
            if (this.comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                string comboBoxSalesForce_AliasFormat = this.comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
                // The alias, e-mail, user name, nickname and password-setting formats store the
                // ToString of the selected item, with no key when nothing is selected.
                template.addTemplateItem("UserConfig_SalesForce_AliasFormat", "Sales Force", comboBoxSalesForce_AliasFormat);
            }
            if (this.comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                string comboBoxSalesForce_EmailFormat = this.comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
                template.addTemplateItem("UserConfig_SalesForce_EmailFormat", "Sales Force", comboBoxSalesForce_EmailFormat);
            }
            if (this.comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                string comboBoxSalesForce_UsernameFormat = this.comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
                template.addTemplateItem("UserConfig_SalesForce_UsernameFormat", "Sales Force", comboBoxSalesForce_UsernameFormat);
            }
            if (this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                string comboBoxSalesForce_CommunityNicknameFormat = this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
                template.addTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat", "Sales Force", comboBoxSalesForce_CommunityNicknameFormat);
            }
            if (this.comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                string comboBoxSalesForce_PasswordSetting = this.comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
                template.addTemplateItem("UserConfig_SalesForce_PasswordSetting", "Sales Force", comboBoxSalesForce_PasswordSetting);
            }

            if (this.textBoxSalesForce_Alias.Text != null)
            {
                string textBoxSalesForce_Alias = this.textBoxSalesForce_Alias.Text.ToString();
                // These Salesforce user fields are copied as typed and written even when empty.
                template.addTemplateItem("UserConfig_SalesForce_Alias", "Sales Force", textBoxSalesForce_Alias);
            }
            if (this.textBoxSalesForce_Email.Text != null)
            {
                string textBoxSalesForce_Email = this.textBoxSalesForce_Email.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Email", "Sales Force", textBoxSalesForce_Email);
            }
            if (this.textBoxSalesForce_Username.Text != null)
            {
                string textBoxSalesForce_Username = this.textBoxSalesForce_Username.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Username", "Sales Force", textBoxSalesForce_Username);
            }
            if (this.textBoxSalesForce_CommunityNickname.Text != null)
            {
                string textBoxSalesForce_CommunityNickname = this.textBoxSalesForce_CommunityNickname.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_CommunityNickname", "Sales Force", textBoxSalesForce_CommunityNickname);
            }
            if (this.PasswordBoxSalesForce_Password.Password != null)
            {
                // The per-user Salesforce password is encrypted before storing, empty or not.
                string PasswordBoxSalesForce_Password = Crypto.encrypt(this.PasswordBoxSalesForce_Password.Password.ToString());
                template.addTemplateItem("UserConfig_SalesForce_Password", "Sales Force", PasswordBoxSalesForce_Password);
            }
            if (this.textBoxSalesForce_EmployeeNumber.Text != null)
            {
                string textBoxSalesForce_EmployeeNumber = this.textBoxSalesForce_EmployeeNumber.Text.ToString();
                // The employee number and phone extension stay text; they are not parsed as
                // numbers.
                template.addTemplateItem("UserConfig_SalesForce_EmployeeNumber", "Sales Force", textBoxSalesForce_EmployeeNumber);
            }
            if (this.textBoxSalesForce_PhoneExtension.Text != null)
            {
                string textBoxSalesForce_PhoneExtension = this.textBoxSalesForce_PhoneExtension.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_PhoneExtension", "Sales Force", textBoxSalesForce_PhoneExtension);
            }
            if (this.textBoxSalesForce_Company.Text != null)
            {
                string textBoxSalesForce_Company = this.textBoxSalesForce_Company.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Company", "Sales Force", textBoxSalesForce_Company);
            }
            if (this.textBoxSalesForce_Department.Text != null)
            {
                string textBoxSalesForce_Department = this.textBoxSalesForce_Department.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Department", "Sales Force", textBoxSalesForce_Department);
            }
            if (this.textBoxSalesForce_Division.Text != null)
            {
                string textBoxSalesForce_Division = this.textBoxSalesForce_Division.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Division", "Sales Force", textBoxSalesForce_Division);
            }
            if (this.textBoxSalesForce_Role.Text != null)
            {
                string textBoxSalesForce_Role = this.textBoxSalesForce_Role.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Role", "Sales Force", textBoxSalesForce_Role);
            }
            if (this.textBoxSalesForce_Profile.Text != null)
            {
                string textBoxSalesForce_Profile = this.textBoxSalesForce_Profile.Text.ToString();
                // Role and profile are plain text copies and are not checked against anything
                // here.
                template.addTemplateItem("UserConfig_SalesForce_Profile", "Sales Force", textBoxSalesForce_Profile);
            }
            if (this.textBoxSalesForce_Fax.Text != null)
            {
                string textBoxSalesForce_Fax = this.textBoxSalesForce_Fax.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Fax", "Sales Force", textBoxSalesForce_Fax);
            }
            if (this.textBoxSalesForce_Street.Text != null)
            {
                string textBoxSalesForce_Street = this.textBoxSalesForce_Street.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Street", "Sales Force", textBoxSalesForce_Street);
            }
            if (this.textBoxSalesForce_City.Text != null)
            {
                string textBoxSalesForce_City = this.textBoxSalesForce_City.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_City", "Sales Force", textBoxSalesForce_City);
            }
            if (this.textBoxSalesForce_State.Text != null)
            {
                string textBoxSalesForce_State = this.textBoxSalesForce_State.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_State", "Sales Force", textBoxSalesForce_State);
            }
            if (this.textBoxSalesForce_Zip.Text != null)
            {
                string textBoxSalesForce_Zip = this.textBoxSalesForce_Zip.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_Zip", "Sales Force", textBoxSalesForce_Zip);
            }
            if (this.textBoxSalesForce_Country.Text != null)
            {
                string textBoxSalesForce_Country = this.textBoxSalesForce_Country.Text.ToString();
                // Country here comes from a text box, unlike the AD country, which comes from a
                // combo box.
                template.addTemplateItem("UserConfig_SalesForce_Country", "Sales Force", textBoxSalesForce_Country);
            }
            if (this.textBoxSalesForce_FederationID.Text != null)
            {
                string textBoxSalesForce_FederationID = this.textBoxSalesForce_FederationID.Text.ToString();
                template.addTemplateItem("UserConfig_SalesForce_FederationID", "Sales Force", textBoxSalesForce_FederationID);
            }
            if (this.comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                string comboBoxSalesForce_EmailEncoding = this.comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
                // The email encoding is the ToString of the selected item; no key is written
                // without a selection.
                template.addTemplateItem("UserConfig_SalesForce_EmailEncoding", "Sales Force", comboBoxSalesForce_EmailEncoding);
            }
            // The active-user flag uses the true/false pair, so an indeterminate check box leaves
            // the key out.
            if (this.checkBoxSalesForce_ActiveUser.IsChecked == true)
            {
                string checkBoxSalesForce_ActiveUser = "True";
                template.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", checkBoxSalesForce_ActiveUser);
            }
            if (this.checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                string checkBoxSalesForce_ActiveUser = "False";
                template.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", checkBoxSalesForce_ActiveUser);
            }
            if (this.comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                string comboBoxSalesForce_TimeZone = this.comboBoxSalesForce_TimeZone.SelectedItem.ToString();
                // The Salesforce time zone is the selected item's ToString text.
                template.addTemplateItem("UserConfig_SalesForce_TimeZone", "Sales Force", comboBoxSalesForce_TimeZone);
            }
            if (this.comboBoxWebExe_TimeZone.SelectedItem != null)
            {
                // This WebEx time zone sits inside the Salesforce block but is filed under the
                // "WebEx" category and its own key.
                string comboBoxWebExe_TimeZone = this.comboBoxWebExe_TimeZone.SelectedItem.ToString();
                template.addTemplateItem("UserConfig_WebEx_TimeZone", "WebEx", comboBoxWebExe_TimeZone);
            }
            if (this.comboBoxSalesForce_Locale.SelectedItem != null)
            {
                string comboBoxSalesForce_Locale = this.comboBoxSalesForce_Locale.SelectedItem.ToString();
                // The locale is stored as the ToString of the selected item.
                template.addTemplateItem("UserConfig_SalesForce_Locale", "Sales Force", comboBoxSalesForce_Locale);
            }
            if (this.comboBoxSalesForce_Language.SelectedItem != null)
            {
                // WPF's ComboBoxItem.ToString returns the type name, a colon and a space, then the
                // content. Removing that prefix keeps only the content, so an item showing
                // "English" is stored as "English" and not as
                // "System.Windows.Controls.ComboBoxItem: English".
                string comboBoxSalesForce_Language = this.comboBoxSalesForce_Language.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem: ", "");
                template.addTemplateItem("UserConfig_SalesForce_Language", "Sales Force", comboBoxSalesForce_Language);
            }
            // End Sales Force

            return template;
        }

    }
}
