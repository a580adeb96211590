/*
 * Copies the settings shown in the window's template editor into a Template object, one
 * addTemplateItem call per setting, each with a key, a group label and a value.
 * saveExchangeTempalteData covers the Exchange 2007 and 2010 environment fields and the mailbox,
 * forwarding and quota user fields. saveAdTemplateData covers domain, naming formats, password,
 * address, profile, home folder, remote access, NIS and group settings. Both methods only read
 * controls and write into the Template they are given, so the caller decides their order and what
 * happens to the filled Template. Text boxes are skipped only when Text is null, so an empty box
 * still yields an entry with an empty value.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills tp with the Exchange settings in a fixed sequence. Environment entries carry the
        /// group label "Exchange 2007" or "Exchange 2010", while the per-user mailbox, forwarding
        /// and quota entries carry "Active Directory". The method never validates values: quota and
        /// retention fields go in as the raw text the user typed. It also passes tp on to three
        /// other save methods partway through, so their entries come after the employee ID and
        /// before the quota entries.
        /// </summary>
        private void saveExchangeTempalteData(Template tp)
        {

            // The selected item is cast straight to string. With no selection the value stored is
            // null, and a non-string item would throw InvalidCastException and stop the whole save
            // at this first step.
            tp.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Exchange 2007", (string)comboBoxTemplate1ExchangeVersion.SelectedItem);

            // This is the pattern for every text field below: the test only excludes null. An
            // empty box passes, so the key is still written with an empty string as its value.
            if (textBoxTemplate1Exchange2007MailboxDatabase.Text != null)
            {
                string Template1Exchange2007MailboxDatabase = textBoxTemplate1Exchange2007MailboxDatabase.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase", "Exchange 2007", Template1Exchange2007MailboxDatabase);
            }
            if (textBoxTemplate1Exchange2007ManagedFolderPolicy.Text != null)
            {
                string Template1Exchange2007ManagedFolderPolicy = textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy", "Exchange 2007", Template1Exchange2007ManagedFolderPolicy);
            }
            if (textBoxTemplate1Exchange2007ActiveSyncPolicy.Text != null)
            {
                string Template1Exchange2007ActiveSyncPolicy = textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy", "Exchange 2007", Template1Exchange2007ActiveSyncPolicy);
            }

            if (textBoxTemplate1Exchange2010server.Text != null)
            {
                string Template1Exchange2010server = textBoxTemplate1Exchange2010server.Text.ToString();
                tp.addTemplateItem("Exchange2010_Server", "Exchange 2010", Template1Exchange2010server);
            }
            if (textBoxTemplate1Exchange2010MailboxDatabase.Text != null)
            {
                string Template1Exchange2010MailboxDatabase = textBoxTemplate1Exchange2010MailboxDatabase.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase", "Exchange 2010", Template1Exchange2010MailboxDatabase);
            }
            if (textBoxTemplate1Exchange2010ArchiveDatabase.Text != null)
            {
                string Template1ExchangeArchiveDatabase = textBoxTemplate1Exchange2010ArchiveDatabase.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase", "Exchange 2010", Template1ExchangeArchiveDatabase);
            }
            if (textBoxTemplate1Exchange2010RetentionPolicy.Text != null)
            {
                string Template1Exchange2010RetentionPolicy = textBoxTemplate1Exchange2010RetentionPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy", "Exchange 2010", Template1Exchange2010RetentionPolicy);
            }
            if (textBoxTemplate1Exchange2010AddressBookPolicy.Text != null)
            {
                string Template1Exchange2010AddressbookPolicy = textBoxTemplate1Exchange2010AddressBookPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_AddressBookPolicy", "Exchange 2010", Template1Exchange2010AddressbookPolicy);
            }
            if (textBoxTemplate1Exchange2010ActiveSyncPolicy.Text != null)
            {
                string Template1Exchange2010ActiveSyncPolicy = textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy", "Exchange 2010", Template1Exchange2010ActiveSyncPolicy);
            }
            if (textBoxTemplate1Exchange2010OwaPolicy.Text != null)
            {
                string Template1Exchange2010OWAPolicy = textBoxTemplate1Exchange2010OwaPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_OWAPolicy", "Exchange 2010", Template1Exchange2010OWAPolicy);
            }
            if (textBoxTemplate1Exchange2010ManagedFolderPolicy.Text != null)
            {
                string Template1Exchange2010ManagedFolderPolicy = textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.ToString();
                tp.addTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy", "Exchange 2010", Template1Exchange2010ManagedFolderPolicy);
            }


            // From here on the per-user Exchange settings are stored under the "Active Directory"
            // group label, not under an Exchange version label.
            if (textBoxTemplate1ExchangeAdditonalSMTP.Text != null)
            {
                string Template1ExchangeAdditonalSMTP = textBoxTemplate1ExchangeAdditonalSMTP.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_Additional_SMTP", "Active Directory", Template1ExchangeAdditonalSMTP);
            }
            // IsChecked is a nullable bool. The two separate tests write "True" or "False" only
            // for a definite state, so an indeterminate checkbox (null) writes no HiddenFromGAL
            // entry at all.
            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == true)
            {
                string Template1ExchangeHiddenFromGAL = "True";
                tp.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", Template1ExchangeHiddenFromGAL);
            }
            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {
                string Template1ExchangeHiddenFromGAL = "False";
                tp.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", Template1ExchangeHiddenFromGAL);
            }
            // Unlike the paired if-blocks around it, this ternary maps both false and an
            // indeterminate null to "False", so an AutoMapping entry is always written.
            tp.addTemplateItem("UserConfig_Exchange_AutoMapping", "Active Directory", checkBoxTemplate1ExchangeAutoMapping.IsChecked == true?"True":"False");
            if (textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text != null)
            {
                string Template1ExchangeGrantfullaccesspermissionto = textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto", "Active Directory", Template1ExchangeGrantfullaccesspermissionto);
            }
            if (textBoxTemplate1GrantThispermission.Text != null)
            {
                string Template1ExchangeGrantThispermission = textBoxTemplate1GrantThispermission.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_GrantSendasPermissionto", "Active Directory", Template1ExchangeGrantThispermission);
            }
            if (textBoxTemplate1Forwardto.Text != null)
            {
                string Template1ExchangeForwardto = textBoxTemplate1Forwardto.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_Forwardto", "Active Directory", Template1ExchangeForwardto);
            }
            // Same two-branch pattern as HiddenFromGAL: only true or false produce a value, so a
            // null IsChecked leaves out the deliver-to-both entry.
            if (checkBoxTemplate1delivermessagetoboth.IsChecked == true)
            {
                string Template1Exchangedelivermessagetoboth = "True";
                tp.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", Template1Exchangedelivermessagetoboth);
            }
            if (checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                string Template1Exchangedelivermessagetoboth = "False";
                tp.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", Template1Exchangedelivermessagetoboth);
            }
            if (textBoxTemplate1ADemployeeID.Text != null)
            {
                string employeeID = textBoxTemplate1ADemployeeID.Text.ToString();
                //check if employee is is standart and no macros to reall set employeeID, occures at plugin UIcustomforms
                if (!employeeID.Contains("%"))
                {
                    // The typed employee ID is stored only when it contains a "%" character; any
                    // other text, e.g. "12345", is replaced by an empty string, while "%ID%" is
                    // kept unchanged. The key itself is still written in both cases.
                    employeeID = "";
                }
                tp.addTemplateItem("UserConfig_AD_employeeID", "Active Directory", employeeID);
            }

            // These three calls receive the same Template. Whatever they add lands between the
            // employee ID entry and the quota entries written below.
            saveADExtensionAttributes(tp);
            saveExchangeCustomAttributes(tp);
            saveExchangeUmAttributes(tp);

            // The quota and retention fields below are stored as free text with no numeric check.
            // For example, "abc" in the warning box is saved as-is.
            if (textBoxTemplate1ExchangeIssueWarningAt.Text != null)
            {
                string Template1ExchangeIssueWarningAt = textBoxTemplate1ExchangeIssueWarningAt.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_IssueWarningAt", "Active Directory", Template1ExchangeIssueWarningAt);

            }
            if (textBoxTemplate1ExchangeArchiveQuota.Text != null)
            {
                string Template1ExchangeArchiveQuota = textBoxTemplate1ExchangeArchiveQuota.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_ArchiveQuota", "Active Directory", Template1ExchangeArchiveQuota);

            }
            if (textBoxTemplate1ExchangeArchiveWarningQuota.Text != null)
            {
                string Template1ExchangeArchiveWarningQuota = textBoxTemplate1ExchangeArchiveWarningQuota.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_ArchiveWarningQuota", "Active Directory", Template1ExchangeArchiveWarningQuota);

            }
            if (textBoxTemplate1ExchangeProhibitSendAt.Text != null)
            {
                string Template1ExchangeProhibitSendAt = textBoxTemplate1ExchangeProhibitSendAt.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_ProhibitSendAt", "Active Directory", Template1ExchangeProhibitSendAt);

            }
            if (textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text != null)
            {
                string Template1ExchangeProhibitsendandReceiveAt = textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt", "Active Directory", Template1ExchangeProhibitsendandReceiveAt);

            }
            if (textBoxTemplate1ExchangeKeepDeletedItemsfor.Text != null)
            {
                string Template1ExchangeKeepDeletedItemsfor = textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor", "Active Directory", Template1ExchangeKeepDeletedItemsfor);

            }
        }



        /// <summary>
        /// Fills tp with the Active Directory settings. It mixes several kinds of source: plain
        /// text boxes, macro format strings looked up by control name, an encrypted password,
        /// checkboxes turned into "True"/"False", radio groups turned into keywords, and a list box
        /// flattened into one comma-separated string. The expiration-days field is the only input
        /// that is parsed. A bad value shows a message box but does not stop the rest of the save.
        /// </summary>
        private void saveAdTemplateData(Template tp)
        {
            // These three entries are written unconditionally from the raw Text, with no null
            // test, unlike the guarded fields further down.
            tp.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);
            tp.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", "Active Directory", textBoxTemplate1ADUPNSuffix.Text);
            tp.addTemplateItem("EnvironmentConfig_AD_Domain", "Active Directory", textBoxTemplate1ADDomain.Text);
            // The naming formats are not read from the text boxes themselves. They come from the
            // FormatString of the macro definition registered under the named control, so the
            // stored value follows macroManager's state.
            tp.addTemplateItem("EnvironmentConfig_AD_UserAccountFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserAccountFormat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_DisplayNameFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1DisplayNameFormat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_Office365_DisplayNameFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1Office365DisplayNameFormat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_UPNformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserUPNformat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_Proxyformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserProxyformat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_CNformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserCNformat").FormatString);
            tp.addTemplateItem("EnvironmentConfig_AD_HomeFolderFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1HomeFolderPath").FormatString);
            // A password that is empty or whitespace writes no entry at all. Otherwise only the
            // result of Crypto.encrypt is stored, never the plain text.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1DefaultPassword.Password))
            {
                tp.addTemplateItem("EnvironmentConfig_AD_DefaultPassword", "Active Directory", Crypto.encrypt(textBoxTemplate1DefaultPassword.Password));
            }
            // Here the value passed is a bool, not the "True"/"False" strings used by the other
            // checkboxes. A null IsChecked compares unequal to true and so yields false.
            tp.addTemplateItem("EnvironmentConfig_AD_MustChangePassword", "Active Directory", (checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == true));

            // The two radio buttons map to "AutoDiscover" or "SpecifyDC". If neither is checked,
            // no DCselection entry is written.
            if (radioButtonActiveDirectoryDCAutodiscover.IsChecked==true)
            {
                tp.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "AutoDiscover");
            }
            else if (radioButtonActiveDirectorySpecifyDC.IsChecked == true)
            {
                tp.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "SpecifyDC");
            }
            

            // The DC text is written whatever the selection mode is, so a typed DC name is kept
            // even while AutoDiscover is chosen.
            tp.addTemplateItem("EnvironmentConfig_AD_DC", "Active Directory", textBoxActiveDirectorySpecifyDC.Text);
            tp.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);

            tp.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);
            if (textBoxTemplate1Office.Text != null)
            {
                string Template1Office = textBoxTemplate1Office.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Office", "Active Directory", Template1Office);
            }
            if (textBoxTemplate1Street.Text != null)
            {
                string Template1Street = textBoxTemplate1Street.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Street", "Active Directory", Template1Street);
            }
            if (textBoxTemplate1City.Text != null)
            {
                string textBoxTemplate1Ort = textBoxTemplate1City.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_City", "Active Directory", textBoxTemplate1Ort);
            }
            if (textBoxTemplate1State.Text != null)
            {
                string textBoxTemplate1Bundesland = textBoxTemplate1State.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_State", "Active Directory", textBoxTemplate1Bundesland);
            }
            if (textBoxTemplate1ZipCode.Text != null)
            {
                string textBoxTemplate1Plz = textBoxTemplate1ZipCode.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Zip", "Active Directory", textBoxTemplate1Plz);
            }
            // For combo boxes the guard is on SelectedItem. With nothing selected the entry is
            // left out, rather than written empty as the text boxes are.
            if (comboBoxTemplate1Country.SelectedItem != null)
            {
                string textBoxTemplate1Land = comboBoxTemplate1Country.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_Country", "Active Directory", textBoxTemplate1Land);
            }

            // Only a definite true or false writes AccountDisabled. A null IsChecked writes
            // nothing, as in the Exchange checkbox pairs.
            if (checkBoxTemplate1AccountDisabled.IsChecked == true)
            {
                string checkBoxTemplate1Accountisdisabled = "True";
                tp.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", checkBoxTemplate1Accountisdisabled);
            }
            if (checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                string checkBoxTemplate1Accountisdisabled = "False";
                tp.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", checkBoxTemplate1Accountisdisabled);
            }
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == true)
            {
                string Template1Passwordneverexpires = "True";
                tp.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", Template1Passwordneverexpires);
            }
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                string Template1Passwordneverexpires = "False";
                tp.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", Template1Passwordneverexpires);
            }
            // As with AutoMapping, this ternary always writes the key and treats an indeterminate
            // state as "False".
            tp.addTemplateItem("UserConfig_AD_UserCannotChangePassword", "Active Directory", checkBoxTemplate1ADPasswordUserCannotChange.IsChecked == true ? "True" : "False");

            // The expiry is stored only when the days radio is checked and the box holds non-blank
            // text. In every other case, including when the radio is checked but the box is blank,
            // IsSet is written as "false".
            if (radioTemplate1ExpiraionAfterDays.IsChecked == true && !String.IsNullOrWhiteSpace(textBoxTemplate1ExpirationInDays.Text))
            {
                try
                {
                    // int.Parse turns "30" into the integer 30, which is stored as an int, and
                    // then IsSet is written as lowercase "true". Text such as "abc" throws
                    // FormatException, and a value beyond int range such as "9999999999" throws
                    // OverflowException.
                    int APIUserConfig_AD_AccountExpireAfterDays = int.Parse(textBoxTemplate1ExpirationInDays.Text);
                    tp.addTemplateItem("UserConfig_AD_AccountExpireAfterDays", "Active Directory", APIUserConfig_AD_AccountExpireAfterDays);
                    tp.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "true");                    
                }
                catch (Exception)
                {
                    // When parsing fails, neither the days entry nor any IsSet entry is written.
                    // The user is told and focus returns to the box, but the method carries on
                    // saving the remaining fields.
                    MessageBox.Show("Invalid expiration days");
                    textBoxTemplate1ExpirationInDays.Focus();
                }
            }
            else
            {
                // Note the lowercase "false" here and "true" above, while the checkbox entries use
                // "True"/"False".
                tp.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "false");
            }

            if (textBoxTemplate1Company.Text != null)
            {
                string Template1Company = textBoxTemplate1Company.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Company", "Active Directory", Template1Company);

            }
            if (textBoxTemplate1Department.Text != null)
            {
                string textBoxTemplate1Abteilung = textBoxTemplate1Department.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Department", "Active Directory", textBoxTemplate1Abteilung);

            }
            if (textBoxTemplate1Manager.Text != null)
            {
                string Template1Manager = textBoxTemplate1Manager.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Manager", "Active Directory", Template1Manager);

            }
            if (textBoxTemplate1Fax.Text != null)
            {
                string Template1Fax = textBoxTemplate1Fax.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Fax", "Active Directory", Template1Fax);

            }
            if (textBoxTemplate1IPphone.Text != null)
            {
                string textBoxTemplate1Telefonintern = textBoxTemplate1IPphone.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_IPPhone", "Active Directory", textBoxTemplate1Telefonintern);

            }
            // E-mail uses a stricter guard than the neighbouring fields: blank or whitespace text
            // writes no entry, instead of an empty one.
            if(!String.IsNullOrWhiteSpace(textBoxTemplate1EMail.Text))
            {
                string textBoxTemplate1Email = textBoxTemplate1EMail.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_EMail", "Active Directory", textBoxTemplate1Email);
            }

            if (textBoxTemplate1ADUserProfilePath.Text != null)
            {
                string Template1ADUserProfilePath = textBoxTemplate1ADUserProfilePath.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_UserProfilePath", "Active Directory", Template1ADUserProfilePath);

            }

            // The logon script text is written here without a null test. The null-guarded block
            // below writes it again under the same key.
            tp.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", textBoxTemplate1ADUserProfileLogonScript.Text);

            if (comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                string textBoxTemplate1Profilberechtigung = comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_Profile_Permission", "Active Directory", textBoxTemplate1Profilberechtigung);

            }
            if (textBoxTemplate1ADUserProfileLogonScript.Text != null)
            {
                string textBoxTesmplate1ANMeldeskript = textBoxTemplate1ADUserProfileLogonScript.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", textBoxTesmplate1ANMeldeskript);

            }
            // The three RAS radio buttons are tested separately, and each one that is checked
            // writes its keyword. If none is checked, there is no RAS entry.
            if (radioButtonTemplate1ADRASAllowAccess.IsChecked == true)
            {
                string Template1ADRas_Radio = "AllowAccess";
                tp.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", Template1ADRas_Radio);

            }
            if (radioTemplate1ADRASDenyAccess.IsChecked == true)
            {
                string Template1ADRas_Radio = "DenyAccess";
                tp.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", Template1ADRas_Radio);
            }
            if (radioButtonTemplate1ADRASThroughPolicy.IsChecked == true)
            {
                string Template1ADRas_Radio = "ThroughPolicy";
                tp.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", Template1ADRas_Radio);
            }
            if (textBoxTemplate1ADdepartmentNumber.Text != null)
            {
                string Template1ADdepartmentNumber = textBoxTemplate1ADdepartmentNumber.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_departmentNumber", "Active Directory", Template1ADdepartmentNumber);

            }
            // Like e-mail, employeeType is skipped when blank, so no empty employeeType entry is
            // produced.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1ADemployeeType.Text))
            {
                tp.addTemplateItem("UserConfig_AD_employeeType", "Active Directory", textBoxTemplate1ADemployeeType.Text);
            }

            if (textBoxTemplate1ADdivision.Text != null)
            {
                string Template1ADdivision = textBoxTemplate1ADdivision.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_division", "Active Directory", Template1ADdivision);

            }
            if (comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                string Template1HomeFolder_Drive = comboBoxTemplate1HomeFolderDrive.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_HomeFolder_Drive", "Active Directory", Template1HomeFolder_Drive);

            }
            if (textBoxTemplate1HomeFolderPath.Text != null)
            {
                string Template1ADHomeFolder_Path = textBoxTemplate1HomeFolderPath.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_HomeFolder_Path", "Active Directory", Template1ADHomeFolder_Path);

            }
            if (comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem != null)
            {
                string Template1ADRDPHomeFolder_Drive = comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_RDPHomeFolder_Drive", "Active Directory", Template1ADRDPHomeFolder_Drive);

            }
            if (textBoxTemplate1AdUserRdpHomeFolderPath.Text != null)
            {
                string Template1ADRDPtHomeFolder_Path = textBoxTemplate1AdUserRdpHomeFolderPath.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_RDPHomeFolder_Path", "Active Directory", Template1ADRDPtHomeFolder_Path);

            }
            if (textBoxTemplate1ADUserRdpProfilePath.Text != null)
            {
                string Template1ADRDPProfile_Path = textBoxTemplate1ADUserRdpProfilePath.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_RDPProfile_Path", "Active Directory", Template1ADRDPProfile_Path);

            }
            if (textBoxTemplate1ADWebpage.Text != null)
            {
                string Template1ADWebpage = textBoxTemplate1ADWebpage.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Webpage", "Active Directory", Template1ADWebpage);

            }
            if (comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                string Template1HomeFolder_Drive = comboBoxTemplate1HomeFolderPermission.SelectedItem.ToString();
                tp.addTemplateItem("UserConfig_AD_HomeFolder_Permission", "Active Directory", Template1HomeFolder_Drive);

            }
            if (textBoxTemplate1Notes.Text != null)
            {
                string textBoxTemplate1Bemerkungen = textBoxTemplate1Notes.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Notes", "Active Directory", textBoxTemplate1Bemerkungen);

            }
            if (textBoxTemplate1Description.Text != null)
            {
                string textBoxTemplate1UserDescription = textBoxTemplate1Description.Text.ToString();
                tp.addTemplateItem("UserConfig_AD_Description", "Active Directory", textBoxTemplate1UserDescription);

            }
            // The NIS combo selections are cast to string with no selection check. When nothing is
            // selected, null is stored as the value.
            tp.addTemplateItem("UserConfig_AD_NIS_Domain", "Active Directory", (string)comboBoxTemplate1NisDomain.SelectedItem);
            tp.addTemplateItem("UserConfig_AD_NIS_Group", "Active Directory", (string)comboBoxTemplate1NisGroup.SelectedItem);
            tp.addTemplateItem("UserConfig_AD_NIS_LoginShell", "Active Directory", textBoxTemplate1NisLoginShell.Text);
            tp.addTemplateItem("UserConfig_AD_NIS_HomeDirectory", "Active Directory", textBoxTemplate1NisHomeFolder.Text);
            // With groups present, two entries are written: the item count and the joined names.
            // The count includes blank items, but the joined string leaves them out.
            if (listBoxTemplate1AdSelectedGroups.Items.Count > 0)
            {
                string APIUserConfig_ADGroupCount = listBoxTemplate1AdSelectedGroups.Items.Count.ToString();
                tp.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", APIUserConfig_ADGroupCount);


                // Both temporaries start empty. tempValue collects the result, and tempString
                // holds the current item's text.
                string tempValue = "";
                string tempString = "";
                // Every item is visited by index. Each non-blank name is appended with a trailing
                // comma, so items "A", "", "B" give a count of "3" and a value of "A,B,".
                for (int i = 0; i <= listBoxTemplate1AdSelectedGroups.Items.Count - 1; i++)
                {
                    tempString = listBoxTemplate1AdSelectedGroups.Items[i].ToString();
                    if (!String.IsNullOrWhiteSpace(tempString))
                    {
                        tempValue = tempValue + tempString + ",";
                    }
                }
                // The trailing comma is kept in the stored value, so every non-empty group string
                // ends in ",".
                tp.addTemplateItem("UserConfig_ADGroup", "Active Directory", tempValue);  
            }
            else
            {
                // An empty list writes UserConfig_ADGroup as an empty string and writes no
                // UserConfig_ADGroupCount entry.
                tp.addTemplateItem("UserConfig_ADGroup", "Active Directory", "");  
            }
        }
    }
}
