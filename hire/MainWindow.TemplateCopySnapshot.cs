/*
 * Builds a TemplateCopy holding every template setting currently entered in the window's controls,
 * and returns it to the caller. The template type comes from the template combo box entry at
 * PreviousSelectedIndex. After that, each control is read in turn and passed to addTemplateItem as
 * a key, a group label such as "Active Directory", "Office365", "Google Apps" or "Sales Force",
 * and a value. Most text boxes pass through as strings, check boxes become "True"/"False" strings
 * or bool values, and radio buttons become one named choice. List boxes are joined into comma
 * strings, and password and token fields go through Crypto.encrypt first. Three helper methods add
 * their own attribute sets to the same object partway through, before the finished object is
 * returned.
 */
using System;
using System.IO;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class MainWindow
    {
        // This function get TemplateCopy object from tab control
        private TemplateCopy GetNewTemplate()
        {

            // Reads the Template at PreviousSelectedIndex rather than the current selection, and
            // uses only its TemplateType. The index must point at an existing item, or GetItemAt
            // throws. The explicit cast throws if that item is not a Template, so this method
            // needs the combo box to already hold the template list.
            Template t = (Template)this.comboBoxTemplateSelection.Items.GetItemAt(this.PreviousSelectedIndex);
            // Every later call adds to this one object. Its type is fixed here before any control
            // is read, and the same instance is returned at the end with all items added.
            TemplateCopy dataCopy = new TemplateCopy(t.TemplateType);
            // Each call passes a key, a group label and a value. These first values are read
            // straight from the text boxes, so an empty box is stored as an empty string rather
            // than skipped.
            dataCopy.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", this.textBoxTemplate1EnvironmentConfigADOU.Text);
            dataCopy.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", "Active Directory", this.textBoxTemplate1ADUPNSuffix.Text);
            dataCopy.addTemplateItem("EnvironmentConfig_AD_Domain", "Active Directory", this.textBoxTemplate1ADDomain.Text);
            // The format fields are not taken from their text boxes. The macro manager is asked
            // for the definition registered under the text box's name, and that definition's
            // FormatString is stored. If the lookup gives back null for a name, reading
            // FormatString throws and no snapshot is returned.
            dataCopy.addTemplateItem("EnvironmentConfig_AD_UserAccountFormat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserAccountFormat").FormatString);
            dataCopy.addTemplateItem("EnvironmentConfig_AD_DisplayNameFormat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1DisplayNameFormat").FormatString);
            dataCopy.addTemplateItem("EnvironmentConfig_Office365_DisplayNameFormat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1Office365DisplayNameFormat").FormatString);
            dataCopy.addTemplateItem("EnvironmentConfig_AD_UPNformat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserUPNformat").FormatString);
            dataCopy.addTemplateItem("EnvironmentConfig_AD_Proxyformat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserProxyformat").FormatString);
            dataCopy.addTemplateItem("EnvironmentConfig_AD_CNformat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserCNformat").FormatString);
            // The home folder format comes from the definition registered for
            // textBoxTemplate1HomeFolderPath. That box's own Text is also stored later as
            // UserConfig_AD_HomeFolder_Path, so this one control feeds two different keys.
            dataCopy.addTemplateItem("EnvironmentConfig_AD_HomeFolderFormat", "Active Directory", this.macroManager.getMacroDefinitionByFieldName("textBoxTemplate1HomeFolderPath").FormatString);

            // A blank or whitespace-only default password adds no item, so the key is absent from
            // the snapshot. A real password is stored only after Crypto.encrypt, never as plain
            // text.
            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1DefaultPassword.Password))
            {
                dataCopy.addTemplateItem("EnvironmentConfig_AD_DefaultPassword",
                        "Active Directory", Crypto.encrypt(this.textBoxTemplate1DefaultPassword.Password));
            }

            // Stored as a bool rather than a string. GetValueOrDefault turns an indeterminate
            // (null) check box into false, so this key is always written.
            dataCopy.addTemplateItem("EnvironmentConfig_AD_MustChangePassword",
                    "Active Directory", this.checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked.GetValueOrDefault());

            // At most one DCselection item is written. AutoDiscover is tested first, then
            // SpecifyDC. If neither radio button is checked, the key is left out of the snapshot.
            if (this.radioButtonActiveDirectoryDCAutodiscover.IsChecked.GetValueOrDefault())
            {
                dataCopy.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "AutoDiscover");
            }
            else if (this.radioButtonActiveDirectorySpecifyDC.IsChecked.GetValueOrDefault())
            {
                dataCopy.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "SpecifyDC");
            }
            // The specified DC text is stored whatever the radio choice, so a name typed earlier
            // is kept even when AutoDiscover is selected.
            dataCopy.addTemplateItem("EnvironmentConfig_AD_DC", "Active Directory", this.textBoxActiveDirectorySpecifyDC.Text);


            dataCopy.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Active Directory", this.textBoxTemplate1EnvironmentConfigADOU.Text);
            dataCopy.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", this.textBoxTemplate1EnvironmentConfigADOU.Text);
            // The (string) cast yields null when nothing is selected. It throws
            // InvalidCastException if the selected item is not a string, for example a
            // ComboBoxItem.
            dataCopy.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Exchange 2007", (string)this.comboBoxTemplate1ExchangeVersion.SelectedItem);

            // The null check lets an empty box through, so an empty string is stored under the
            // key. Most text fields below follow this same pattern. ToString on a string returns
            // the same text, so the value is stored as entered.
            if (this.textBoxTemplate1Exchange2007MailboxDatabase.Text != null)
            {
                String s1 = this.textBoxTemplate1Exchange2007MailboxDatabase.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase", "Exchange 2007", s1);
            }
            if (this.textBoxTemplate1Exchange2007ManagedFolderPolicy.Text != null)
            {
                String s2 = this.textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy", "Exchange 2007", s2);
            }
            if (this.textBoxTemplate1Exchange2007ActiveSyncPolicy.Text != null)
            {
                String s3 = this.textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy", "Exchange 2007", s3);
            }
            if (this.textBoxTemplate1Exchange2010server.Text != null)
            {
                String s4 = this.textBoxTemplate1Exchange2010server.Text.ToString();
                // This key has no EnvironmentConfig_ prefix, unlike the keys around it. Keys are
                // used exactly as written, so anything reading the snapshot must use this exact
                // spelling.
                dataCopy.addTemplateItem("Exchange2010_Server", "Exchange 2010", s4);
            }
            if (this.textBoxTemplate1Exchange2010MailboxDatabase.Text != null)
            {
                String s5 = this.textBoxTemplate1Exchange2010MailboxDatabase.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase", "Exchange 2010", s5);
            }
            if (this.textBoxTemplate1Exchange2010ArchiveDatabase.Text != null)
            {
                String s6 = this.textBoxTemplate1Exchange2010ArchiveDatabase.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase", "Exchange 2010", s6);
            }
            if (this.textBoxTemplate1Exchange2010RetentionPolicy.Text != null)
            {
                String s7 = this.textBoxTemplate1Exchange2010RetentionPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy", "Exchange 2010", s7);
            }
            if (this.textBoxTemplate1Exchange2010AddressBookPolicy.Text != null)
            {
                String s9 = this.textBoxTemplate1Exchange2010AddressBookPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2010_AddressBookPolicy", "Exchange 2010", s9);
            }
            if (this.textBoxTemplate1Exchange2010ActiveSyncPolicy.Text != null)
            {
                String s10 = this.textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy", "Exchange 2010", s10);
            }
            if (this.textBoxTemplate1Exchange2010OwaPolicy.Text != null)
            {
                String s11 = this.textBoxTemplate1Exchange2010OwaPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2010_OWAPolicy", "Exchange 2010", s11);
            }
            if (this.textBoxTemplate1Exchange2010ManagedFolderPolicy.Text != null)
            {
                String s12 = this.textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy", "Exchange 2010", s12);
            }
            if (this.textBoxTemplate1Lync2010FEServer.Text != null)
            {
                String s13 = this.textBoxTemplate1Lync2010FEServer.Text.ToString();
                // From here the Lync settings use the "Lync" group label and the same
                // null-check-then-store pattern as the Exchange fields.
                dataCopy.addTemplateItem("EnvironmentConfig_Lync2010_FEserver", "Lync", s13);
            }
            if (this.textBox1Template1Lync2010ConferencingPolicy.Text != null)
            {
                String s14 = this.textBox1Template1Lync2010ConferencingPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy", "Lync", s14);
            }
            if (this.textBoxTemplate1Lync2010ExternalAccessPolicy.Text != null)
            {
                String s15 = this.textBoxTemplate1Lync2010ExternalAccessPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy", "Lync", s15);
            }
            if (this.textBoxTemplate1Lync2010RegistrarPool.Text != null)
            {
                String s16 = this.textBoxTemplate1Lync2010RegistrarPool.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool", "Lync", s16);
            }
            if (this.textBoxTemplate1Lync2010SipDomain.Text != null)
            {
                String s17 = this.textBoxTemplate1Lync2010SipDomain.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Lync2010_SipDomain", "Lync", s17);
            }
            if (this.textBoxTemplate1Lync2010ArchivingPolicy.Text != null)
            {
                String s18 = this.textBoxTemplate1Lync2010ArchivingPolicy.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy", "Lync", s18);
            }
            // Combo boxes are stored only when an item is selected. With no selection the key is
            // left out rather than stored as null. The cast again expects the items to be strings.
            if (this.comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                dataCopy.addTemplateItem("EnvironmentConfig_Lync2010_SipAddressType", "Lync", (string)this.comboBoxTemplate1LyncSipAddressType.SelectedItem);
            }
            if (this.comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                dataCopy.addTemplateItem("EnvironmentConfig_Lync2010_Telephony", "Lync", (string)this.comboBoxTemplate1LyncTelephony.SelectedItem);
            }
            if (this.textBoxTemplate1ClientVersionPolicy.Text != null)
            {
                String s19 = this.textBoxTemplate1ClientVersionPolicy.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_Clientversionpolicy", "Active Directory", s19);
            }
            if (this.textBoxTemplate1PINPolicy.Text != null)
            {
                String s20 = this.textBoxTemplate1PINPolicy.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_PINPolicy", "Lync", s20);
            }
            if (this.textBoxTemplate1LocationPolicy.Text != null)
            {
                String s21 = this.textBoxTemplate1LocationPolicy.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_LocationPolicy", "Lync", s21);
            }
            if (this.textBoxTemplate1ClientPolicy.Text != null)
            {
                String s22 = this.textBoxTemplate1ClientPolicy.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_ClientPolicy", "Lync", s22);
            }
            if (this.textBoxTemplate1DialPlan.Text != null)
            {
                String s23 = this.textBoxTemplate1DialPlan.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_DialPlan", "Lync", s23);
            }
            if (this.textBoxTemplate1VoicePolicy.Text != null)
            {
                String s24 = this.textBoxTemplate1VoicePolicy.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_VoicePolicy", "Lync", s24);
            }
            // Line URI, line server URI, private line and custom SIP address are stored as raw
            // text. No format check is made here, so whatever was typed, including an empty
            // string, goes into the snapshot.
            if (this.textBoxTemplate1LineURI.Text != null)
            {
                String s25 = this.textBoxTemplate1LineURI.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_LineURI", "Lync", s25);
            }
            if (this.textBoxTemplate1LineServerURI.Text != null)
            {
                String s26 = this.textBoxTemplate1LineServerURI.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_LineServerURI", "Lync", s26);
            }
            if (this.textBoxTemplate1PrivateLine.Text != null)
            {
                String s27 = this.textBoxTemplate1PrivateLine.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_PrivateLine", "Lync", s27);
            }
            if (this.textBoxTemplate1SIPAddress.Text != null)
            {
                String s28 = this.textBoxTemplate1SIPAddress.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Lync2010_CustomSIPAddress", "Lync", s28);
            }
            if (this.textBoxTemplate1Office.Text != null)
            {
                String s29 = this.textBoxTemplate1Office.Text.ToString();
                // The address fields use the same null check, so each key is written even when its
                // box is empty.
                dataCopy.addTemplateItem("UserConfig_AD_Office", "Active Directory", s29);
            }

            if (this.textBoxTemplate1Street.Text != null)
            {
                String s30 = this.textBoxTemplate1Street.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Street", "Active Directory", s30);
            }
            if (this.textBoxTemplate1City.Text != null)
            {
                String s31 = this.textBoxTemplate1City.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_City", "Active Directory", s31);
            }

            if (this.textBoxTemplate1State.Text != null)
            {
                String s32 = this.textBoxTemplate1State.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_State", "Active Directory", s32);
            }
            if (this.textBoxTemplate1ZipCode.Text != null)
            {
                String s33 = this.textBoxTemplate1ZipCode.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Zip", "Active Directory", s33);
            }
            if (this.comboBoxTemplate1Country.SelectedItem != null)
            {
                // Country uses ToString instead of a cast, so any item type works. For a
                // non-string item, the stored text is whatever that item's ToString returns.
                String s34 = this.comboBoxTemplate1Country.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Country", "Active Directory", s34);
            }
            // Check box flags are written as the strings "True" or "False" by two separate tests.
            // A checked box adds "True" and IsChecked == false adds "False". An indeterminate box
            // (null) matches neither test, so no item is written for that key.
            if (this.checkBoxTemplate1AccountDisabled.IsChecked.GetValueOrDefault())
            {
                string s35 = "True";
                dataCopy.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", s35);
            }
            if (this.checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                string s36 = "False";
                dataCopy.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", s36);
            }
            if (this.checkBoxTemplate1ADPasswordneverexpires.IsChecked.GetValueOrDefault())
            {
                string s37 = "True";
                dataCopy.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", s37);
            }
            if (this.checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                string s38 = "False";
                dataCopy.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", s38);
            }
            // This flag uses a single conditional expression instead of two tests. An
            // indeterminate box is therefore stored as "False", and the key is always present.
            dataCopy.addTemplateItem("UserConfig_AD_UserCannotChangePassword", "Active Directory", this.checkBoxTemplate1ADPasswordUserCannotChange.IsChecked.GetValueOrDefault() ? "True" : "False");

            // Account expiry is stored only when the after-days radio button is checked and the
            // days box has non-blank text. For example, "30" parses to 30, which is stored as an
            // int together with AccountExpireAfterIsSet "true". If either condition fails, only
            // AccountExpireAfterIsSet "false" is written.
            if (this.radioTemplate1ExpiraionAfterDays.IsChecked.GetValueOrDefault() && !string.IsNullOrWhiteSpace(this.textBoxTemplate1ExpirationInDays.Text))
            {
                try
                {
                    // Int32.Parse throws FormatException for text such as "30 days" and
                    // OverflowException for "9999999999". The empty catch then drops both items,
                    // so neither the days value nor any AccountExpireAfterIsSet item reaches the
                    // snapshot.
                    int expirationInDays = Int32.Parse(this.textBoxTemplate1ExpirationInDays.Text);
                    dataCopy.addTemplateItem("UserConfig_AD_AccountExpireAfterDays", "Active Directory", expirationInDays);
                    // The set flag is the lowercase string "true" here, and "false" in the else
                    // branch. This differs from the "True"/"False" strings used by the check box
                    // flags elsewhere in this method.
                    dataCopy.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "true");
                }
                catch (Exception) { }
            }
            else
            {
                dataCopy.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "false");
            }
            if (this.textBoxTemplate1Company.Text != null)
            {
                String s39 = this.textBoxTemplate1Company.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Company", "Active Directory", s39);
            }
            if (this.textBoxTemplate1Department.Text != null)
            {
                String s40 = this.textBoxTemplate1Department.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Department", "Active Directory", s40);
            }
            if (this.textBoxTemplate1Manager.Text != null)
            {
                String s41 = this.textBoxTemplate1Manager.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Manager", "Active Directory", s41);
            }
            if (this.textBoxTemplate1Fax.Text != null)
            {
                String s42 = this.textBoxTemplate1Fax.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Fax", "Active Directory", s42);
            }
            if (this.textBoxTemplate1IPphone.Text != null)
            {
                String s43 = this.textBoxTemplate1IPphone.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_IPPhone", "Active Directory", s43);
            }
            // The e-mail is stored only when it has non-whitespace text, so a blank box leaves the
            // key out. The neighbouring fields store an empty string instead.
            if (!string.IsNullOrWhiteSpace(textBoxTemplate1EMail.Text))
            {
                String s = this.textBoxTemplate1EMail.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_EMail", "Active Directory", s);
            }
            if (this.textBoxTemplate1ADUserProfilePath.Text != null)
            {
                String s44 = this.textBoxTemplate1ADUserProfilePath.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_UserProfilePath", "Active Directory", s44);
            }
            // The logon script text is added here with no null check. The same key and group are
            // passed again after the profile permission check, whenever the box's Text is not
            // null.
            dataCopy.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", textBoxTemplate1ADUserProfileLogonScript.Text);
            if (this.comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                String s46 = this.comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Profile_Permission", "Active Directory", s46);
            }
            if (this.textBoxTemplate1ADUserProfileLogonScript.Text != null)
            {
                String s45 = this.textBoxTemplate1ADUserProfileLogonScript.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", s45);
            }
            // The three RAS radio buttons are tested one after another, and each checked one
            // writes its own value under UserConfig_AD_RAS_Radio. With none checked, no RAS item
            // is written. If several were checked, each would be passed in the order AllowAccess,
            // DenyAccess, ThroughPolicy.
            bool? isAllowAccesschecked = this.radioButtonTemplate1ADRASAllowAccess.IsChecked;
            if (isAllowAccesschecked.GetValueOrDefault())
            {
                string s35 = "AllowAccess";
                dataCopy.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", s35);
            }
            bool? isDenyAccessChecked = this.radioTemplate1ADRASDenyAccess.IsChecked;
            if (isDenyAccessChecked.GetValueOrDefault())
            {
                string s36 = "DenyAccess";
                dataCopy.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", s36);
            }
            bool? isThroughPolicyChecked = this.radioButtonTemplate1ADRASThroughPolicy.IsChecked;
            if (isThroughPolicyChecked.GetValueOrDefault())
            {
                string s37 = "ThroughPolicy";
                dataCopy.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", s37);
            }
            if (this.textBoxTemplate1ADdepartmentNumber.Text != null)
            {
                String s47 = this.textBoxTemplate1ADdepartmentNumber.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_departmentNumber", "Active Directory", s47);
            }

            // Employee type is stored only when it holds non-whitespace text. Division and
            // department number, around it, are stored even when empty.
            if (!string.IsNullOrWhiteSpace(textBoxTemplate1ADemployeeType.Text))
            {
                dataCopy.addTemplateItem("UserConfig_AD_employeeType", "Active Directory", textBoxTemplate1ADemployeeType.Text);
            }
            if (this.textBoxTemplate1ADdivision.Text != null)
            {
                String s48 = this.textBoxTemplate1ADdivision.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_division", "Active Directory", s48);
            }
            if (this.comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                // The home folder and RDP drive letters, and the folder permission further down,
                // are taken from SelectedItem.ToString. They are skipped entirely when nothing is
                // selected.
                String s49 = this.comboBoxTemplate1HomeFolderDrive.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_HomeFolder_Drive", "Active Directory", s49);
            }
            if (this.textBoxTemplate1HomeFolderPath.Text != null)
            {
                String s50 = this.textBoxTemplate1HomeFolderPath.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_HomeFolder_Path", "Active Directory", s50);
            }

            if (comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem != null)
            {
                String s51 = this.comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_RDPHomeFolder_Drive", "Active Directory", s51);
            }
            if (this.textBoxTemplate1AdUserRdpHomeFolderPath.Text != null)
            {
                String s52 = this.textBoxTemplate1AdUserRdpHomeFolderPath.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_RDPHomeFolder_Path", "Active Directory", s52);
            }
            if (this.textBoxTemplate1ADUserRdpProfilePath.Text != null)
            {
                String s53 = this.textBoxTemplate1ADUserRdpProfilePath.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_RDPProfile_Path", "Active Directory", s53);
            }
            if (this.textBoxTemplate1ADWebpage.Text != null)
            {
                String s54 = this.textBoxTemplate1ADWebpage.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Webpage", "Active Directory", s54);
            }

            if (this.comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                String s55 = this.comboBoxTemplate1HomeFolderPermission.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_HomeFolder_Permission", "Active Directory", s55);
            }
            if (this.textBoxTemplate1Notes.Text != null)
            {
                var s56 = this.textBoxTemplate1Notes.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Notes", "Active Directory", s56);
            }
            if (this.textBoxTemplate1Description.Text != null)
            {
                String s57 = this.textBoxTemplate1Description.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_AD_Description", "Active Directory", s57);
            }

            // The NIS values are added without checks. No domain or group selection stores a null
            // value, and a non-string item makes the cast throw. The login shell and home
            // directory text are passed as they are.
            dataCopy.addTemplateItem("UserConfig_AD_NIS_Domain", "Active Directory", (string)comboBoxTemplate1NisDomain.SelectedItem);
            dataCopy.addTemplateItem("UserConfig_AD_NIS_Group", "Active Directory", (string)comboBoxTemplate1NisGroup.SelectedItem);
            dataCopy.addTemplateItem("UserConfig_AD_NIS_LoginShell", "Active Directory", textBoxTemplate1NisLoginShell.Text);
            dataCopy.addTemplateItem("UserConfig_AD_NIS_HomeDirectory", "Active Directory", textBoxTemplate1NisHomeFolder.Text);

            if (this.textBoxTemplate1ExchangeAdditonalSMTP.Text != null)
            {
                String s58 = this.textBoxTemplate1ExchangeAdditonalSMTP.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_Additional_SMTP", "Active Directory", s58);
            }
            // Hidden-from-GAL uses the two-test True/False pattern, so an indeterminate box writes
            // nothing for this key.
            if (this.checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked.GetValueOrDefault())
            {
                string s59 = "True";
                dataCopy.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", s59);
            }
            if (this.checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {
                string s60 = "False";
                dataCopy.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", s60);
            }
            // AutoMapping uses the conditional form, so it is always written, with "False" for an
            // indeterminate box.
            dataCopy.addTemplateItem("UserConfig_Exchange_AutoMapping", "Active Directory", this.checkBoxTemplate1ExchangeAutoMapping.IsChecked.GetValueOrDefault() ? "True" : "False");

            if (this.textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text != null)
            {
                String s61 = this.textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto", "Active Directory", s61);
            }
            if (this.textBoxTemplate1GrantThispermission.Text != null)
            {
                String s62 = this.textBoxTemplate1GrantThispermission.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_GrantSendasPermissionto", "Active Directory", s62);
            }
            if (this.textBoxTemplate1Forwardto.Text != null)
            {
                String s63 = this.textBoxTemplate1Forwardto.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_Forwardto", "Active Directory", s63);
            }
            if (this.checkBoxTemplate1delivermessagetoboth.IsChecked.GetValueOrDefault())
            {
                string s64 = "True";
                dataCopy.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", s64);
            }
            if (this.checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                string s65 = "False";
                dataCopy.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", s65);
            }
            // The AD extension, Exchange custom and UM attribute sets are added by these helpers,
            // each given this same dataCopy. They run after the forwarding fields and before the
            // quota fields.
            this.CopysaveADExtensionAttributes(dataCopy);
            this.CopysaveExchangeCustomAttributes(dataCopy);
            this.CopysaveExchangeUmAttributes(dataCopy);
            // Quota and deleted-item retention values are kept as raw text. Nothing here parses
            // them or checks them as numbers, so any unit or typo the user entered is stored as
            // is.
            if (this.textBoxTemplate1ExchangeIssueWarningAt.Text != null)
            {
                String s78 = this.textBoxTemplate1ExchangeIssueWarningAt.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_IssueWarningAt", "Active Directory", s78);
            }
            if (this.textBoxTemplate1ExchangeArchiveQuota.Text != null)
            {
                String s80 = this.textBoxTemplate1ExchangeArchiveQuota.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_ArchiveQuota", "Active Directory", s80);
            }
            if (this.textBoxTemplate1ExchangeArchiveWarningQuota.Text != null)
            {
                String s81 = this.textBoxTemplate1ExchangeArchiveWarningQuota.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_ArchiveWarningQuota", "Active Directory", s81);
            }
            if (this.textBoxTemplate1ExchangeProhibitSendAt.Text != null)
            {
                String s82 = this.textBoxTemplate1ExchangeProhibitSendAt.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_ProhibitSendAt", "Active Directory", s82);
            }
            if (this.textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text != null)
            {
                String s83 = this.textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt", "Active Directory", s83);
            }
            if (this.textBoxTemplate1ExchangeKeepDeletedItemsfor.Text != null)
            {
                String s84 = this.textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor", "Active Directory", s84);
            }

            // An empty AD group list stores UserConfig_ADGroup as "" and writes no count item.
            // Otherwise the count item holds the list's full item count as a string, and the names
            // are joined below.
            if (this.listBoxTemplate1AdSelectedGroups.Items.Count != 0)
            {
                string listgroup = this.listBoxTemplate1AdSelectedGroups.Items.Count.ToString();
                dataCopy.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", listgroup);
                string finaladgroup = "";
                string temp = "";
                // The loop visits every index from 0 to Count - 1. Blank entries are skipped in
                // the join but still counted, and each kept name gets a trailing comma. For
                // example, the items "Sales", " " and "HR" give a count of "3" and the value
                // "Sales,HR,".
                for (int counter = 0; counter <= this.listBoxTemplate1AdSelectedGroups.Items.Count - 1; counter++)
                {
                    temp = this.listBoxTemplate1AdSelectedGroups.Items[counter].ToString();
                    if (!string.IsNullOrWhiteSpace(temp))
                    {
                        finaladgroup = finaladgroup + temp + ",";
                    }
                }
                dataCopy.addTemplateItem("UserConfig_ADGroup", "Active Directory", finaladgroup);
            }
            else dataCopy.addTemplateItem("UserConfig_ADGroup", "Active Directory", "");

            // Office 365 groups follow the same count and join rules as the AD groups, under their
            // own keys and still with the "Active Directory" group label.
            if (this.listBoxTemplate1Office365SelectedGroups.Items.Count != 0)
            {
                string listgroup2 = this.listBoxTemplate1Office365SelectedGroups.Items.Count.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365GroupCount", "Active Directory", listgroup2);
                string finaladgroup2 = "";
                string temp = "";
                for (int counter = 0; counter <= this.listBoxTemplate1Office365SelectedGroups.Items.Count - 1; counter++)
                {
                    temp = this.listBoxTemplate1Office365SelectedGroups.Items[counter].ToString();
                    if (!string.IsNullOrWhiteSpace(temp))
                    {
                        finaladgroup2 = finaladgroup2 + temp + ",";
                    }
                }
                dataCopy.addTemplateItem("UserConfig_Office365Group", "Active Directory", finaladgroup2);
            }
            else dataCopy.addTemplateItem("UserConfig_Office365Group", "Active Directory", "");

            // The provisioning mode is stored only with a selection, and the cast expects a string
            // item.
            if (this.comboBoxTemplate1Office365Mode.SelectedItem != null)
            {
                dataCopy.addTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode", "Office365", (string)this.comboBoxTemplate1Office365Mode.SelectedItem);
            }

            // The sync server and the office365DirSyncVersion field are written together, and only
            // when the server box has non-whitespace text. With a blank box, neither key appears.
            if (!string.IsNullOrWhiteSpace(this.textBoxTemplate1Office365DC.Text))
            {
                dataCopy.addTemplateItem("Office365_sync_server", "Office365", this.textBoxTemplate1Office365DC.Text);
                dataCopy.addTemplateItem("Office365_sync_version", "Office365", this.office365DirSyncVersion);
            }

            // The hybrid server, hybrid domain controller, license and service plan text go in
            // directly, so empty boxes store empty strings.
            if (this.textBoxTemplate1Office365HybridExchangeServer.Text != null)
            {
                dataCopy.addTemplateItem("Office365_hybrid_server", "Office365", this.textBoxTemplate1Office365HybridExchangeServer.Text);
            }

            if (this.textBoxTemplate1Office365HybridDomainController.Text != null)
            {
                dataCopy.addTemplateItem("Office365_hybrid_DomainController", "Office365", this.textBoxTemplate1Office365HybridDomainController.Text);
            }


            if (this.textBoxTemplate1Office365License.Text != null)
            {
                dataCopy.addTemplateItem("Office365_LicenseMode_License", "Office365", this.textBoxTemplate1Office365License.Text);
            }
            if (this.textBoxTemplate1Office365LicenseModeAccountServicePlan.Text != null)
            {
                string accountServicePlans =
                        this.textBoxTemplate1Office365LicenseModeAccountServicePlan.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan", "Office365", accountServicePlans);
            }

            if (this.textBoxTemplate1Office365UPNSuffix.Text != null)
            {
                var s85 = this.textBoxTemplate1Office365UPNSuffix.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Office365_UPN_Suffix", "Office365", s85);
            }

            if (this.textBoxTemplate1GoogleDomain.Text != null)
            {
                string s1 = this.textBoxTemplate1GoogleDomain.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Google_Domain", "Google Apps", s1);
            }

            if (this.textBoxTemplate1GooglePrimaryEmailFormat.Text != null)
            {
                string s1 = this.textBoxTemplate1GooglePrimaryEmailFormat.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Google_PrimaryEmailFormat", "Google Apps", s1);
            }
            // The key file path is stored whenever the box's Text is not null. A non-blank path is
            // then passed to GoogleIdentitySettings.SetServiceAccountKeyFile, and that object's
            // ServiceAccountKeyEncrypted value is stored alongside it.
            if (this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text != null)
            {
                string googleServiceAccountKeyFilePath = this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyFilePath", "Google Apps", googleServiceAccountKeyFilePath);
                if (!String.IsNullOrWhiteSpace(googleServiceAccountKeyFilePath))
                {
                    // Any exception while setting the key file is swallowed. The path item stays
                    // in the snapshot, but no ServiceAccountKeyEncrypted item is added for it.
                    try
                    {
                        GoogleIdentitySettings googleSettings = new GoogleIdentitySettings();
                        googleSettings.SetServiceAccountKeyFile(googleServiceAccountKeyFilePath);
                        dataCopy.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted", "Google Apps", googleSettings.ServiceAccountKeyEncrypted);
                    }
                    catch (Exception) { }
                }
                else
                {
                    // A blank path stores an empty encrypted key, so the key name is still present
                    // with no content.
                    dataCopy.addTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted", "Google Apps", string.Empty);
                }
            }
            if (this.textBoxTemplate1GoogleDelegatedAdminEmail.Text != null)
            {
                string s1 = this.textBoxTemplate1GoogleDelegatedAdminEmail.Text.ToString();
                dataCopy.addTemplateItem("EnvironmentConfig_Google_DelegatedAdminEmail", "Google Apps", s1);
            }

            if (this.textBoxTemplate1GooglePrimaryEmail.Text != null)
            {
                string s = this.textBoxTemplate1GooglePrimaryEmail.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_PrimaryEmail", "Google Apps", s);
            }

            // Unlike the AD default password, this one has no blank check. Whenever Password is
            // not null, even an empty one is passed through Crypto.encrypt and the result is
            // stored.
            if (this.PasswordBoxTemplate1GoogleDefaultPassword.Password != null)
            {
                string encrypt = Crypto.encrypt(this.PasswordBoxTemplate1GoogleDefaultPassword.Password.ToString());
                dataCopy.addTemplateItem("UserConfig_Google_DefaultPassword", "Google Apps", encrypt);
            }

            // The Google password-change and contact-sharing flags use the two-test True/False
            // pattern, so an indeterminate box writes nothing.
            if (this.checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked.GetValueOrDefault())
            {
                string s35 = "True";
                dataCopy.addTemplateItem("UserConfig_Google_RequireUserChangePassword", "Google Apps", s35);
            }
            if (this.checkBoxTemplate1GoogleRequireUserChangePassword.IsChecked == false)
            {
                string s36 = "False";
                dataCopy.addTemplateItem("UserConfig_Google_RequireUserChangePassword", "Google Apps", s36);
            }
            if (this.checkBoxTemplate1GoogleContactSharing.IsChecked.GetValueOrDefault())
            {
                string s82 = "True";
                dataCopy.addTemplateItem("UserConfig_Google_ContactSharing", "Google Apps", s82);
            }
            if (this.checkBoxTemplate1GoogleContactSharing.IsChecked == false)
            {
                string s83 = "False";
                dataCopy.addTemplateItem("UserConfig_Google_ContactSharing", "Google Apps", s83);
            }
            if (this.textBoxTemplate1GoogleDepartment.Text != null)
            {
                // The Google user fields from department through custom attributes are stored as
                // raw text under "Google Apps". Groups, roles and aliases are kept as typed, with
                // no splitting here.
                string s14 = this.textBoxTemplate1GoogleDepartment.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_Department", "Google Apps", s14);
            }
            if (this.textBoxTemplate1GoogleTitle.Text != null)
            {
                string s15 = this.textBoxTemplate1GoogleTitle.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_Title", "Google Apps", s15);
            }

            if (this.textBoxTemplate1GoogleCostCenter.Text != null)
            {
                string s16 = this.textBoxTemplate1GoogleCostCenter.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_CostCenter", "Google Apps", s16);
            }

            if (this.textBoxTemplate1GoogleEmployeeType.Text != null)
            {
                string s17 = this.textBoxTemplate1GoogleEmployeeType.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_EmployeeType", "Google Apps", s17);
            }

            if (this.textBoxTemplate1GoogleEmployeeId.Text != null)
            {
                string s18 = this.textBoxTemplate1GoogleEmployeeId.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_EmployeeId", "Google Apps", s18);
            }

            if (this.textBoxTemplate1GoogleManagerEmail.Text != null)
            {
                string s19 = this.textBoxTemplate1GoogleManagerEmail.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_ManagerEmail", "Google Apps", s19);
            }

            if (this.textBoxTemplate1GoogleOrgUnitPath.Text != null)
            {
                string s20 = this.textBoxTemplate1GoogleOrgUnitPath.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_OrgUnitPath", "Google Apps", s20);
            }

            if (this.textBoxTemplate1GoogleWorkAddress.Text != null)
            {
                string s21 = this.textBoxTemplate1GoogleWorkAddress.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_WorkAddress", "Google Apps", s21);
            }

            if (this.textBoxTemplate1GoogleHomeAddress.Text != null)
            {
                string s22 = this.textBoxTemplate1GoogleHomeAddress.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_HomeAddress", "Google Apps", s22);
            }

            if (this.textBoxTemplate1GoogleGroups.Text != null)
            {
                string s23 = this.textBoxTemplate1GoogleGroups.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_Groups", "Google Apps", s23);
            }

            if (this.textBoxTemplate1GoogleRoles.Text != null)
            {
                string s24 = this.textBoxTemplate1GoogleRoles.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_Roles", "Google Apps", s24);
            }

            if (this.textBoxTemplate1GoogleEmailAlias.Text != null)
            {
                string s25 = this.textBoxTemplate1GoogleEmailAlias.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_EmailAlias", "Google Apps", s25);
            }

            if (this.textBoxTemplate1GoogleCustomAttributes.Text != null)
            {
                string s26 = this.textBoxTemplate1GoogleCustomAttributes.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Google_CustomAttributes", "Google Apps", s26);
            }

            if (this.textBoxTemplate1Office365Department.Text != null)
            {
                string s16 = this.textBoxTemplate1Office365Department.Text.ToString();
                // The Office 365 user fields mirror the AD ones under the "Office365" group label,
                // using the same null-check pattern.
                dataCopy.addTemplateItem("UserConfig_Office365_Department", "Office365", s16);
            }

            if (this.textBoxTemplate1Office365Company.Text != null)
            {
                String s86 = this.textBoxTemplate1Office365Company.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_Company", "Office365", s86);
            }
            if (this.textBoxtextBoxTemplate1Office365Office.Text != null)
            {
                String s87 = this.textBoxtextBoxTemplate1Office365Office.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_Office", "Office365", s87);
            }

            if (this.textBoxTemplate1Office365Fax.Text != null)
            {
                String s89 = this.textBoxTemplate1Office365Fax.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_Fax", "Office365", s89);
            }
            if (this.textBoxTemplate1Office365Street.Text != null)
            {
                String s90 = this.textBoxTemplate1Office365Street.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_Street", "Office365", s90);
            }
            if (this.textBoxTemplate1Office365City.Text != null)
            {
                String s91 = this.textBoxTemplate1Office365City.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_City", "Office365", s91);
            }

            if (this.textBoxTemplate1Office365Zip.Text != null)
            {
                String s78 = this.textBoxTemplate1Office365Zip.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_Zip", "Office365", s78);
            }
            if (this.textBoxTemplate1Office365State.Text != null)
            {
                String s79 = this.textBoxTemplate1Office365State.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_State", "Office365", s79);
            }

            // Usage location is cast with no null check, so no selection stores a null value, and
            // a non-string item makes the cast throw.
            dataCopy.addTemplateItem("UserConfig_Office365_UsageLocation", "Office365", (string)this.comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem);

            if (this.textBoxTemplate1Office365AlternateEmail.Text != null)
            {
                String s92 = this.textBoxTemplate1Office365AlternateEmail.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_AlternateEmailAddress", "Office365", s92);
            }

            // The force-change and never-expires flags use the two-test pattern, so an
            // indeterminate box adds no item for either key.
            if (this.checkBoxTemplate1Office36ForceChangePassword.IsChecked.GetValueOrDefault())
            {
                string s39 = "True";
                dataCopy.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", s39);
            }
            if (this.checkBoxTemplate1Office36ForceChangePassword.IsChecked == false)
            {
                string s40 = "False";
                dataCopy.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", s40);
            }
            if (this.checkBoxTemplate1Office365PasswordNeverExpires.IsChecked.GetValueOrDefault())
            {
                string s41 = "True";
                dataCopy.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", s41);
            }
            if (this.checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == false)
            {
                string s42 = "False";
                dataCopy.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", s42);
            }

            if (this.textBoxTemplate1Office365ManagerUPN.Text != null)
            {
                String s93 = this.textBoxTemplate1Office365ManagerUPN.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_ManagerUPN", "Office365", s93);

            }

            if (this.textBoxTemplate1Office365AdditionalSMTPAddress.Text != null)
            {
                String s94 = this.textBoxTemplate1Office365AdditionalSMTPAddress.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_AdditionalSMTPAddress", "Office365", s94);

            }

            if (this.textBoxTemplate1Office365Forwardto.Text != null)
            {
                String s109 = this.textBoxTemplate1Office365Forwardto.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_Office365_ForwardTo", "Office365", s109);

            }

            // These key names come from IdentConstants rather than literals. The GAL flag is
            // collapsed to a bool by GetValueOrDefault.
            dataCopy.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL,
                    "Office365",
                    this.checkBoxHideFromGlobalAddressList.IsChecked.GetValueOrDefault());

            // The shared mailbox flag passes the bool? itself, so an indeterminate box stores a
            // null value, unlike the GAL flag above.
            dataCopy.addTemplateItem(IdentConstants.TaskConfigOffice365SharedMailbox,
                    "Office365",
                    this.checkBoxSharedMailbox.IsChecked);

            if (this.PasswordBoxTemplate1Office365DefaultPassword.Password != null)
            {
                // This password, like the Google one, is encrypted and stored whenever Password is
                // not null, with no blank check.
                string encryptOffice365 = Crypto.encrypt(this.PasswordBoxTemplate1Office365DefaultPassword.Password.ToString());
                dataCopy.addTemplateItem("UserConfig_Office365_DefaultPassword", "Office365", encryptOffice365);
            }

            if (this.textBoxSalesForce_AdminUserName.Text != null)
            {
                string s1 = this.textBoxSalesForce_AdminUserName.Text.ToString();
                // The Sales Force admin user name is stored as plain text, while the admin
                // password and security token that follow are both stored only after encryption.
                dataCopy.addTemplateItem("EnvironmentConfig_SalesForce_AdminUserName", "Sales Force", s1);
            }
            if (this.PasswordBoxSalesForce_AdminPassword.Password != null)
            {
                string encryptAdminPassword = Crypto.encrypt(this.PasswordBoxSalesForce_AdminPassword.Password.ToString());
                dataCopy.addTemplateItem("EnvironmentConfig_SalesForce_AdminPassword", "Sales Force", encryptAdminPassword);
            }
            if (this.textBoxSalesForce_AdminSecurityToken.Text != null)
            {
                // The security token comes from an ordinary text box but is still passed through
                // Crypto.encrypt before it is stored.
                string encryptAdminSecurityToken = Crypto.encrypt(this.textBoxSalesForce_AdminSecurityToken.Text.ToString());
                dataCopy.addTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken", "Sales Force", encryptAdminSecurityToken);
            }

            // User Configuration Fields
            // Aliaes
            if (this.comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                // The format choices store their selected item's ToString text and are left out
                // when nothing is selected.
                string substituteaAliasFormat = this.comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_AliasFormat", "Sales Force", substituteaAliasFormat);
            }

            // Email
            if (this.comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                string substituteaEmailFormat = this.comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_EmailFormat", "Sales Force", substituteaEmailFormat);
            }
            // Username
            if (this.comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                string substituteaUsernameFormat = this.comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_UsernameFormat", "Sales Force", substituteaUsernameFormat);
            }
            // Nickname
            if (this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                string substituteaCommunityNicknameFormat = this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat", "Sales Force", substituteaCommunityNicknameFormat);
            }
            // Password
            if (this.comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                string substituteaPasswordForPassword = this.comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_PasswordSetting", "Sales Force", substituteaPasswordForPassword);
            }

            if (this.textBoxSalesForce_Alias.Text != null)
            {
                string s12 = this.textBoxSalesForce_Alias.Text.ToString();
                // The Sales Force user fields are stored as raw text, with an empty string for an
                // empty box.
                dataCopy.addTemplateItem("UserConfig_SalesForce_Alias", "Sales Force", s12);
            }
            if (this.textBoxSalesForce_Email.Text != null)
            {
                string s13 = this.textBoxSalesForce_Email.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Email", "Sales Force", s13);
            }
            if (this.textBoxSalesForce_Username.Text != null)
            {
                string s14 = this.textBoxSalesForce_Username.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Username", "Sales Force", s14);
            }
            if (this.textBoxSalesForce_CommunityNickname.Text != null)
            {
                string s15 = this.textBoxSalesForce_CommunityNickname.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_CommunityNickname", "Sales Force", s15);
            }
            if (this.PasswordBoxSalesForce_Password.Password != null)
            {
                // The user password is encrypted on the same terms as the admin password: whenever
                // Password is not null.
                string encryptPassword = Crypto.encrypt(this.PasswordBoxSalesForce_Password.Password.ToString());
                dataCopy.addTemplateItem("UserConfig_SalesForce_Password", "Sales Force", encryptPassword);
            }
            // Employee Info
            if (this.textBoxSalesForce_EmployeeNumber.Text != null)
            {
                string s17 = this.textBoxSalesForce_EmployeeNumber.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_EmployeeNumber", "Sales Force", s17);
            }
            if (this.textBoxSalesForce_PhoneExtension.Text != null)
            {
                string s18 = this.textBoxSalesForce_PhoneExtension.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_PhoneExtension", "Sales Force", s18);
            }
            if (this.textBoxSalesForce_Company.Text != null)
            {
                string s19 = this.textBoxSalesForce_Company.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Company", "Sales Force", s19);
            }
            if (this.textBoxSalesForce_Department.Text != null)
            {
                string s20 = this.textBoxSalesForce_Department.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Department", "Sales Force", s20);
            }
            if (this.textBoxSalesForce_Division.Text != null)
            {
                string s21 = this.textBoxSalesForce_Division.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Division", "Sales Force", s21);
            }
            // Role and Profile
            if (this.textBoxSalesForce_Role.Text != null)
            {
                string s50 = this.textBoxSalesForce_Role.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Role", "Sales Force", s50);
            }
            if (this.textBoxSalesForce_Profile.Text != null)
            {
                string s51 = this.textBoxSalesForce_Profile.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Profile", "Sales Force", s51);
            }
            // Address Information
            if (this.textBoxSalesForce_Fax.Text != null)
            {
                string s22 = this.textBoxSalesForce_Fax.Text.ToString();
                // The address, role, profile and federation fields keep the same text pattern,
                // each under its own UserConfig_SalesForce key.
                dataCopy.addTemplateItem("UserConfig_SalesForce_Fax", "Sales Force", s22);
            }
            if (this.textBoxSalesForce_Street.Text != null)
            {
                string s23 = this.textBoxSalesForce_Street.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Street", "Sales Force", s23);
            }
            if (this.textBoxSalesForce_City.Text != null)
            {
                string s24 = this.textBoxSalesForce_City.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_City", "Sales Force", s24);
            }
            if (this.textBoxSalesForce_State.Text != null)
            {
                string s25 = this.textBoxSalesForce_State.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_State", "Sales Force", s25);
            }
            if (this.textBoxSalesForce_Zip.Text != null)
            {
                string s26 = this.textBoxSalesForce_Zip.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Zip", "Sales Force", s26);
            }
            if (this.textBoxSalesForce_Country.Text != null)
            {
                string s27 = this.textBoxSalesForce_Country.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Country", "Sales Force", s27);
            }
            // Federation ID
            if (this.textBoxSalesForce_FederationID.Text != null)
            {
                string s100 = this.textBoxSalesForce_FederationID.Text.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_FederationID", "Sales Force", s100);
            }

            // General User Settings
            if (this.comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                string s100 = this.comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_EmailEncoding", "Sales Force", s100);
            }
            if (this.checkBoxSalesForce_ActiveUser.IsChecked.GetValueOrDefault())
            {
                string s10072 = "True";
                // Active user uses the two-test True/False pattern, so an indeterminate box writes
                // no ActiveUser item.
                dataCopy.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", s10072);
            }
            if (this.checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                string s10073 = "False";
                dataCopy.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", s10073);
            }
            if (this.comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                string s10074 = this.comboBoxSalesForce_TimeZone.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_TimeZone", "Sales Force", s10074);
            }
            // The WebEx time zone is written here among the Sales Force settings, but under its
            // own key and the "WebEx" group label.
            if (this.comboBoxWebExe_TimeZone.SelectedItem != null)
            {
                string s10075 = this.comboBoxWebExe_TimeZone.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_WebEx_TimeZone", "WebEx", s10075);
            }
            // Locale and time zone use plain ToString. Only the language below removes the
            // ComboBoxItem prefix.
            if (this.comboBoxSalesForce_Locale.SelectedItem != null)
            {
                string s100 = this.comboBoxSalesForce_Locale.SelectedItem.ToString();
                dataCopy.addTemplateItem("UserConfig_SalesForce_Locale", "Sales Force", s100);
            }
            if (this.comboBoxSalesForce_Language.SelectedItem != null)
            {
                //System.Windows.Controls.ComboBoxItem: English (en_US)
                string s100 = this.comboBoxSalesForce_Language.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem: ", "");
                // Only that exact prefix is removed. "System.Windows.Controls.ComboBoxItem:
                // English (en_US)" becomes "English (en_US)". A plain string item passes through
                // unchanged because Replace finds nothing to remove.
                dataCopy.addTemplateItem("UserConfig_SalesForce_Language", "Sales Force", s100);
            }
            // Returns the same TemplateCopy created at the start, now holding every item added
            // above and by the three helper calls.
            return dataCopy;
        }
    }
}
