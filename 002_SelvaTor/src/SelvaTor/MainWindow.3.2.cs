/*
 * Builds a new Template from the current contents of the template editor's text boxes, password
 * boxes, check boxes, radio buttons, combo boxes and list boxes, and returns it to the caller.
 * Apart from the controls, the code reads only four things: the Template item at
 * PreviousSelectedIndex in comboBoxTemplateSelection (for its type), format strings held by
 * macroManager, the office365DirSyncVersion field, and the IdentConstants keys. Every value goes
 * through addTemplateItem as a key, a category string and a value, in a fixed order: Active
 * Directory, Exchange, Lync, user AD settings, Exchange user settings, groups, Office 365, then
 * Sales Force. Passwords and the Sales Force security token go through Crypto.encrypt before they
 * are added. Three Copysave helpers receive the template while it is being built and add their own
 * items to it.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using JulMar.Windows;
using JulMar.Windows.Extensions;

using System.Windows.Forms;
using System.Xml.Serialization;
using System.Windows.Interop;
using System.Web.Services.Description;
using ii.Framework.AD;
using System.IO.Compression;
using System.ServiceModel;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Management.Automation.Host;
using System.Security.AccessControl;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Reflection.Emit;
using System.Windows.Controls.Primitives;
using ExchWS_Config.ExchangeService;
using ExchWS_Config.AvailabilityService;

using System.Data.Sql;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Windows.Forms.VisualStyles;
using System.ServiceProcess;





namespace SelvaTor
{
    public partial class MainWindow : Window
    {






        /// <summary>
        /// Takes no arguments and reads WPF control properties directly. It must therefore run on
        /// the thread that owns the window, since WPF controls throw InvalidOperationException when
        /// read from another thread. The result is a fresh object each call, and nothing in the
        /// method writes back to the controls.
        /// </summary>
        private Template GetCurrentTemplate()
        {



            // The template is taken from the item at PreviousSelectedIndex, not from the combo
            // box's current selection. The explicit cast throws InvalidCastException if that item
            // is not a Template.
            Template originalTemplate = (Template)comboBoxTemplateSelection.Items.GetItemAt(PreviousSelectedIndex);

            // Only TemplateType is copied from the existing template, so none of its items carry
            // over. Every item in the returned template comes from the controls read below, so a
            // setting with no control here is not part of the result.
            Template tmpTemplate = new Template(originalTemplate.TemplateType);




            /***********************************************************
                             AD Section
            ************************************************************/

            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);


            // The UPN suffix and domain are added unguarded in the same way, so a blank field
            // still produces an item with an empty value.
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", "Active Directory", textBoxTemplate1ADUPNSuffix.Text);
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_Domain", "Active Directory", textBoxTemplate1ADDomain.Text);
            // The format entries do not read the text box itself. They look up a macro definition
            // by the text box's field name in macroManager and store its FormatString. The saved
            // value is whatever that definition holds at this moment, which can differ from the
            // visible Text if the two are not in sync.
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_UserAccountFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserAccountFormat").FormatString);
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_DisplayNameFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1DisplayNameFormat").FormatString);
            // The Office 365 display-name format is filed under the "Active Directory" category
            // string, as passed here. Code that reads items by category has to look for it there.
            tmpTemplate.addTemplateItem("EnvironmentConfig_Office365_DisplayNameFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1Office365DisplayNameFormat").FormatString);

            // The UPN, proxy, CN and home-folder formats follow the same lookup pattern. The
            // home-folder format is keyed by textBoxTemplate1HomeFolderPath, the same box whose
            // raw Text is stored again further down under UserConfig_AD_HomeFolder_Path.
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_UPNformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserUPNformat").FormatString);
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_Proxyformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserProxyformat").FormatString);
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_CNformat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1UserCNformat").FormatString);
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_HomeFolderFormat", "Active Directory", macroManager.getMacroDefinitionByFieldName("textBoxTemplate1HomeFolderPath").FormatString);


            // The AD default password is added only when it contains at least one non-whitespace
            // character. A blank or all-space box adds no EnvironmentConfig_AD_DefaultPassword
            // item at all, rather than an encrypted empty string.
            if (!(string.IsNullOrWhiteSpace(textBoxTemplate1DefaultPassword.Password)))
            {

                // The item holds the output of Crypto.encrypt, so the plain password is never
                // passed to addTemplateItem.
                tmpTemplate.addTemplateItem("EnvironmentConfig_AD_DefaultPassword", "Active Directory", Crypto.encrypt(textBoxTemplate1DefaultPassword.Password));
            }

            // IsChecked is a bool?, and GetValueOrDefault maps both false and the indeterminate
            // null state to false. This item is therefore always present, and it is added as a
            // bool rather than as a "True"/"False" string.
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_MustChangePassword", "Active Directory", checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked.GetValueOrDefault());


            // The two branches store "AutoDiscover" or "SpecifyDC". If neither radio button is
            // checked, no DCselection item is added, and whatever reads the template has to handle
            // the missing key.
            if (radioButtonActiveDirectoryDCAutodiscover.IsChecked.GetValueOrDefault())
            {
                tmpTemplate.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "AutoDiscover");
            }
            else if (radioButtonActiveDirectorySpecifyDC.IsChecked.GetValueOrDefault())
            {
                tmpTemplate.addTemplateItem("EnvironmentConfig_AD_DCselection", "Active Directory", "SpecifyDC");
            }

            // The DC name is stored whichever radio button is checked. A name typed while
            // AutoDiscover is selected is still saved alongside "AutoDiscover".
            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_DC", "Active Directory", textBoxActiveDirectorySpecifyDC.Text);




            tmpTemplate.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);










            tmpTemplate.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", textBoxTemplate1EnvironmentConfigADOU.Text);







            /*
           ************************************************************
                              Exchange 2007
             *************************************************************
           */

            tmpTemplate.addTemplateItem("EnvironmentConfig_ExchangeVersion", "Exchange 2007", (string)comboBoxTemplate1ExchangeVersion.SelectedItem);


            // The != null guard excludes only null, so an empty box passes and stores "". The
            // IsNullOrWhiteSpace checks used for a few fields further down omit blank values
            // instead. Calling ToString on a string returns the same string, so the value is the
            // text exactly as typed, including spaces.
            if (textBoxTemplate1Exchange2007MailboxDatabase.Text != null)
            {
                String mailboxdatabase = textBoxTemplate1Exchange2007MailboxDatabase.Text.ToString();
                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase", "Exchange 2007", mailboxdatabase);
            }


            // The managed folder and ActiveSync policy names for Exchange 2007 are stored verbatim
            // under the "Exchange 2007" category, using the same empty-passes guard.
            if (textBoxTemplate1Exchange2007ManagedFolderPolicy.Text != null)
            {
                String value = textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.ToString();
                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy", "Exchange 2007", value);

            }

            if (textBoxTemplate1Exchange2007ActiveSyncPolicy.Text != null)
            {
                String value = textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.ToString();
                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy", "Exchange 2007", value);

            }



            /*
           ************************************************************
                              Exchange 2010
             *************************************************************
           */

            if (textBoxTemplate1Exchange2010server.Text != null)
            {
                String server = textBoxTemplate1Exchange2010server.Text.ToString();
                // This key has no EnvironmentConfig_ prefix, unlike its neighbours. Readers must
                // use the exact string "Exchange2010_Server".
                tmpTemplate.addTemplateItem("Exchange2010_Server", "Exchange 2010", server);
            }

            // The mailbox and archive database names are stored as typed. No check is made here
            // that a named database exists.
            if (textBoxTemplate1Exchange2010MailboxDatabase.Text != null)
            {
                String mailboxdatabase = textBoxTemplate1Exchange2010MailboxDatabase.Text.ToString();
                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase", "Exchange 2010", mailboxdatabase);
            }

            if (textBoxTemplate1Exchange2010ArchiveDatabase.Text != null)
            {
                String archivedatabase = textBoxTemplate1Exchange2010ArchiveDatabase.Text.ToString();
                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase", "Exchange 2010", archivedatabase);
            }


            // The retention, address book, ActiveSync, OWA and managed folder policies all follow
            // one rule: any non-null text, empty included, becomes an "Exchange 2010" item.
            if (textBoxTemplate1Exchange2010RetentionPolicy.Text != null)
            {
                String value = textBoxTemplate1Exchange2010RetentionPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy", "Exchange 2010", value);
            }

            if (textBoxTemplate1Exchange2010AddressBookPolicy.Text != null)
            {
                String value = textBoxTemplate1Exchange2010AddressBookPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_AddressBookPolicy", "Exchange 2010", value);
            }

            if (textBoxTemplate1Exchange2010ActiveSyncPolicy.Text != null)
            {
                String value = textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy", "Exchange 2010", value);
            }

            if (textBoxTemplate1Exchange2010OwaPolicy.Text != null)
            {
                String value = textBoxTemplate1Exchange2010OwaPolicy.Text.ToString();

                // The key ends in "OWAPolicy", with different casing from the control name
                // textBoxTemplate1Exchange2010OwaPolicy. The key string, not the control name, is
                // what readers must match.
                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_OWAPolicy", "Exchange 2010", value);
            }

            if (textBoxTemplate1Exchange2010ManagedFolderPolicy.Text != null)
            {
                String value = textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy", "Exchange 2010", value);
            }

            /*
            ************************************************************
                               Lync 2010
              *************************************************************
            */
            if (textBoxTemplate1Lync2010FEServer.Text != null)
            {
                // The Lync front-end server and policies are stored under the "Lync" category with
                // EnvironmentConfig_ keys. The per-user Lync settings further down use UserConfig_
                // keys.
                String value = textBoxTemplate1Lync2010FEServer.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Lync2010_FEserver", "Lync", value);
            }
            // The control name starts with textBox1Template1 rather than textBoxTemplate1. The
            // stored key still follows the usual EnvironmentConfig_Lync2010_ pattern.
            if (textBox1Template1Lync2010ConferencingPolicy.Text != null)
            {
                String value = textBox1Template1Lync2010ConferencingPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy", "Lync", value);
            }


            if (textBoxTemplate1Lync2010ExternalAccessPolicy.Text != null)
            {
                String value = textBoxTemplate1Lync2010ExternalAccessPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy", "Lync", value);
            }

            if (textBoxTemplate1Lync2010RegistrarPool.Text != null)
            {
                String value = textBoxTemplate1Lync2010RegistrarPool.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool", "Lync", value);
            }

            if (textBoxTemplate1Lync2010SipDomain.Text != null)
            {
                String value = textBoxTemplate1Lync2010SipDomain.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Lync2010_SipDomain", "Lync", value);
            }

            if (textBoxTemplate1Lync2010ArchivingPolicy.Text != null)
            {
                String value = textBoxTemplate1Lync2010ArchivingPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy", "Lync", value);
            }

            // Here SelectedItem is null-checked before the cast, so no selection adds no
            // SipAddressType item. A selected item that is not a string still makes the cast
            // throw.
            if (comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                String value = (string)comboBoxTemplate1LyncSipAddressType.SelectedItem;

                tmpTemplate.addTemplateItem("EnvironmentConfig_Lync2010_SipAddressType", "Lync", value);
            }


            // The telephony combo follows the same guarded cast, so no selection leaves out
            // UserConfig-independent EnvironmentConfig_Lync2010_Telephony.
            if (comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                String value = (string)comboBoxTemplate1LyncTelephony.SelectedItem;

                tmpTemplate.addTemplateItem("EnvironmentConfig_Lync2010_Telephony", "Lync", value);
            }


            if (textBoxTemplate1ClientVersionPolicy.Text != null)
            {
                String value = textBoxTemplate1ClientVersionPolicy.Text.ToString();

                // This Lync client version policy item is passed the "Active Directory" category
                // string, while the neighbouring Lync user items pass "Lync".
                tmpTemplate.addTemplateItem("UserConfig_Lync2010_Clientversionpolicy", "Active Directory", value);
            }


            if (textBoxTemplate1PINPolicy.Text != null)
            {
                String value = textBoxTemplate1PINPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_PINPolicy", "Lync", value);
            }


            if (textBoxTemplate1LocationPolicy.Text != null)
            {
                String value = textBoxTemplate1LocationPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_LocationPolicy", "Lync", value);
            }

            if (textBoxTemplate1ClientPolicy.Text != null)
            {
                String value = textBoxTemplate1ClientPolicy.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_ClientPolicy", "Lync", value);
            }




            // The dial plan, voice policy, line URI, line server URI and private line are stored
            // as raw text. No URI format is checked here, so a value such as "tel:+1234" or a
            // malformed one is saved unchanged.
            if (textBoxTemplate1DialPlan.Text != null)
            {
                String value = textBoxTemplate1DialPlan.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_DialPlan", "Lync", value);
            }


            if (textBoxTemplate1VoicePolicy.Text != null)
            {
                String value = textBoxTemplate1VoicePolicy.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_VoicePolicy", "Lync", value);
            }



            if (textBoxTemplate1LineURI.Text != null)
            {
                String value = textBoxTemplate1LineURI.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_LineURI", "Lync", value);
            }



            if (textBoxTemplate1LineServerURI.Text != null)
            {
                String value = textBoxTemplate1LineServerURI.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_LineServerURI", "Lync", value);
            }


            if (textBoxTemplate1PrivateLine.Text != null)
            {
                String value = textBoxTemplate1PrivateLine.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_PrivateLine", "Lync", value);
            }


            // The custom SIP address is stored as typed, separately from the SIP address type
            // chosen in the combo above.
            if (textBoxTemplate1SIPAddress.Text != null)
            {
                String value = textBoxTemplate1SIPAddress.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Lync2010_CustomSIPAddress", "Lync", value);
            }

            /*
           ************************************************************
                              AD
             *************************************************************
           */


            if (textBoxTemplate1Office.Text != null)
            {

                // The AD address fields (office, street, city, state, zip) each become a
                // UserConfig_AD_ item holding the box's text, empty included.
                String value = textBoxTemplate1Office.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Office", "Active Directory", value);
            }




            if (textBoxTemplate1Street.Text != null)
            {

                String value = textBoxTemplate1Street.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Street", "Active Directory", value);
            }





            if (textBoxTemplate1City.Text != null)
            {

                String value = textBoxTemplate1City.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_City", "Active Directory", value);
            }



            if (textBoxTemplate1State.Text != null)
            {

                String value = textBoxTemplate1State.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_State", "Active Directory", value);
            }



            if (textBoxTemplate1ZipCode.Text != null)
            {

                String value = textBoxTemplate1ZipCode.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Zip", "Active Directory", value);
            }


            // The country uses ToString on SelectedItem instead of a cast, so a non-string item
            // stores its ToString text rather than throwing.
            if (comboBoxTemplate1Country.SelectedItem != null)
            {

                String value = comboBoxTemplate1Country.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Country", "Active Directory", value);
            }


            // Two independent checks give three outcomes: checked stores "True", unchecked stores
            // "False", and an indeterminate (null) IsChecked matches neither test, so no
            // AccountDisabled item is added. For example, a three-state box left at null produces
            // no key at all.
            if (checkBoxTemplate1AccountDisabled.IsChecked.GetValueOrDefault())
            {
                String value = "True";
                tmpTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", value);
            }
            if (checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                String value = "False";
                tmpTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", value);
            }



            // Password-never-expires uses the same two-test pattern, so a null IsChecked leaves
            // the key out.
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked.GetValueOrDefault())
            {
                String value = "True";
                tmpTemplate.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", value);
            }
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                String value = "False";
                tmpTemplate.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", value);
            }

            // The ternary form always adds the item: true gives "True", and both false and null
            // give "False". This differs from the two-test pattern above, where null omits the
            // key.
            tmpTemplate.addTemplateItem("UserConfig_AD_UserCannotChangePassword", "Active Directory", checkBoxTemplate1ADPasswordUserCannotChange.IsChecked.GetValueOrDefault() ? "True" : "False");


            // The expiry branch runs only when the radio button is checked and the days box holds
            // a non-whitespace character. Otherwise the else branch adds "false" for
            // AccountExpireAfterIsSet and adds no days item.
            if (radioTemplate1ExpiraionAfterDays.IsChecked.GetValueOrDefault() && !string.IsNullOrWhiteSpace(textBoxTemplate1ExpirationInDays.Text))
            {
                try
                {
                    // Int32.Parse throws FormatException on text such as "30d" and
                    // OverflowException on values beyond Int32 range, such as "99999999999".
                    // Either exception skips both adds below.
                    int daysSinceLogon = Int32.Parse(textBoxTemplate1ExpirationInDays.Text);
                    // The days value is passed as an int, not a string. For input "30", the item
                    // holds 30 and AccountExpireAfterIsSet holds "true".
                    tmpTemplate.addTemplateItem("UserConfig_AD_AccountExpireAfterDays", "Active Directory", daysSinceLogon);

                    // This flag uses lowercase "true"/"false", while the check-box items use
                    // "True"/"False". Any case-sensitive reader must match this casing.
                    tmpTemplate.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "true");
                }
                catch (Exception) { }
            }
            else
                tmpTemplate.addTemplateItem("UserConfig_AD_AccountExpireAfterIsSet", "Active Directory", "false");


            // The company, department, manager, fax and IP phone fields follow the null-only
            // guard, so blank boxes produce items with empty strings.
            if (textBoxTemplate1Company.Text != null)
            {

                String value = textBoxTemplate1Company.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Company", "Active Directory", value);
            }




            if (textBoxTemplate1Department.Text != null)
            {

                String value = textBoxTemplate1Department.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Department", "Active Directory", value);
            }





            if (textBoxTemplate1Manager.Text != null)
            {

                String value = textBoxTemplate1Manager.Text.ToString();

                // The manager text is stored as typed. Nothing here resolves it to a directory
                // object.
                tmpTemplate.addTemplateItem("UserConfig_AD_Manager", "Active Directory", value);
            }




            if (textBoxTemplate1Fax.Text != null)
            {

                String value = textBoxTemplate1Fax.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Fax", "Active Directory", value);
            }



            if (textBoxTemplate1IPphone.Text != null)
            {

                String value = textBoxTemplate1IPphone.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_IPPhone", "Active Directory", value);
            }

            // The e-mail field uses IsNullOrWhiteSpace, so a blank or all-space box adds no
            // UserConfig_AD_EMail item at all, unlike the fields around it.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1EMail.Text))
            {

                String value = textBoxTemplate1EMail.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_EMail", "Active Directory", value);
            }


            if (textBoxTemplate1ADUserProfilePath.Text != null)
            {
                String value = textBoxTemplate1ADUserProfilePath.Text.ToString();

                // The profile path is stored as typed, with no check that the path exists or is
                // reachable.
                tmpTemplate.addTemplateItem("UserConfig_AD_UserProfilePath", "Active Directory", value);
            }


            // The logon script text is added here with no guard, and the same key is passed again
            // a few lines below under a != null check. The value kept depends on how
            // addTemplateItem treats a repeated key.
            tmpTemplate.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", textBoxTemplate1ADUserProfileLogonScript.Text);



            // The profile permission is the selected item's ToString text. With no selection, no
            // item is added.
            if (comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                String value = comboBoxTemplate1ProfilePermission.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Profile_Permission", "Active Directory", value);
            }


            if (textBoxTemplate1ADUserProfileLogonScript.Text != null)
            {
                String value = textBoxTemplate1ADUserProfileLogonScript.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", value);
            }




            // The three RAS tests are separate ifs, not else-if. Each checked button writes the
            // same key, in the order AllowAccess, DenyAccess, ThroughPolicy. With none checked, no
            // UserConfig_AD_RAS_Radio item is added.
            if (radioButtonTemplate1ADRASAllowAccess.IsChecked.GetValueOrDefault())
            {
                String value = "AllowAccess";
                tmpTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", value);
            }

            if (radioTemplate1ADRASDenyAccess.IsChecked.GetValueOrDefault())
            {
                String value = "DenyAccess";
                tmpTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", value);
            }

            if (radioButtonTemplate1ADRASThroughPolicy.IsChecked.GetValueOrDefault())
            {
                String value = "ThroughPolicy";
                tmpTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", "Active Directory", value);
            }




            // The department number is kept as a string exactly as typed. No numeric parsing
            // happens here.
            if (textBoxTemplate1ADdepartmentNumber.Text != null)
            {

                String value = textBoxTemplate1ADdepartmentNumber.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_departmentNumber", "Active Directory", value);
            }



            // The employee type is added only when it is not blank, and its Text is passed
            // directly without the ToString step used elsewhere.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1ADemployeeType.Text))
            {

                tmpTemplate.addTemplateItem("UserConfig_AD_employeeType", "Active Directory", textBoxTemplate1ADemployeeType.Text);
            }



            if (textBoxTemplate1ADdivision.Text != null)
            {

                String value = textBoxTemplate1ADdivision.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_division", "Active Directory", value);
            }







            // The home folder drive is added only when a drive is selected. The path below is
            // added whenever its text is non-null, so a path can be stored without a drive.
            if (comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                String value = comboBoxTemplate1HomeFolderDrive.SelectedItem.ToString();
                tmpTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Drive", "Active Directory", value);
            }

            if (textBoxTemplate1HomeFolderPath.Text != null)
            {
                String value = textBoxTemplate1HomeFolderPath.Text.ToString();
                tmpTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Path", "Active Directory", value);
            }




            // The remote desktop home folder drive and path follow the same split: the drive needs
            // a selection, while the path is stored even when empty.
            if (comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem != null)
            {
                String value = comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem.ToString();
                tmpTemplate.addTemplateItem("UserConfig_AD_RDPHomeFolder_Drive", "Active Directory", value);
            }

            if (textBoxTemplate1AdUserRdpHomeFolderPath.Text != null)
            {
                String value = textBoxTemplate1AdUserRdpHomeFolderPath.Text.ToString();
                tmpTemplate.addTemplateItem("UserConfig_AD_RDPHomeFolder_Path", "Active Directory", value);
            }



            if (textBoxTemplate1ADUserRdpProfilePath.Text != null)
            {
                String value = textBoxTemplate1ADUserRdpProfilePath.Text.ToString();
                tmpTemplate.addTemplateItem("UserConfig_AD_RDPProfile_Path", "Active Directory", value);
            }



            // The web page text is stored verbatim. No URL validation is done.
            if (textBoxTemplate1ADWebpage.Text != null)
            {

                String value = textBoxTemplate1ADWebpage.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Webpage", "Active Directory", value);
            }


            // The home folder permission is stored via ToString of the selection, separately from
            // the profile permission above.
            if (comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                String value = comboBoxTemplate1HomeFolderPermission.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Permission", "Active Directory", value);
            }


            // Notes and description may hold any text, including line breaks, and are passed
            // unchanged as string values.
            if (textBoxTemplate1Notes.Text != null)
            {
                String value = textBoxTemplate1Notes.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Notes", "Active Directory", value);
            }


            if (textBoxTemplate1Description.Text != null)
            {
                String value = textBoxTemplate1Description.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_AD_Description", "Active Directory", value);
            }


            // The NIS domain and group use direct string casts with no null check, so an empty
            // selection stores null. A non-string item would throw InvalidCastException.
            tmpTemplate.addTemplateItem("UserConfig_AD_NIS_Domain", "Active Directory", (string)comboBoxTemplate1NisDomain.SelectedItem);
            tmpTemplate.addTemplateItem("UserConfig_AD_NIS_Group", "Active Directory", (string)comboBoxTemplate1NisGroup.SelectedItem);
            // The NIS login shell and home directory are raw text box values added
            // unconditionally.
            tmpTemplate.addTemplateItem("UserConfig_AD_NIS_LoginShell", "Active Directory", textBoxTemplate1NisLoginShell.Text);
            tmpTemplate.addTemplateItem("UserConfig_AD_NIS_HomeDirectory", "Active Directory", textBoxTemplate1NisHomeFolder.Text);



            /***********************************************************
                             Exchange Section
            ************************************************************/
            if (textBoxTemplate1ExchangeAdditonalSMTP.Text != null)
            {

                // The additional SMTP text is stored as one string. Nothing here splits it into
                // separate addresses.
                String value = textBoxTemplate1ExchangeAdditonalSMTP.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_Additional_SMTP", "Active Directory", value);
            }


            // Hidden-from-GAL follows the two-test pattern: true gives "True", false gives
            // "False", and an indeterminate state adds nothing.
            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked.GetValueOrDefault())
            {
                String value = "True";
                tmpTemplate.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", value);
            }
            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {
                String value = "False";
                tmpTemplate.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", "Active Directory", value);
            }


            // AutoMapping uses the ternary form, so the item is always present, with null treated
            // as "False".
            tmpTemplate.addTemplateItem("UserConfig_Exchange_AutoMapping", "Active Directory", checkBoxTemplate1ExchangeAutoMapping.IsChecked.GetValueOrDefault() ? "True" : "False");


            if (textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text != null)
            {

                // The full-access and send-as grantees are stored as typed text. No account lookup
                // happens here.
                String value = textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto", "Active Directory", value);
            }



            if (textBoxTemplate1GrantThispermission.Text != null)
            {

                String value = textBoxTemplate1GrantThispermission.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_GrantSendasPermissionto", "Active Directory", value);
            }


            if (textBoxTemplate1Forwardto.Text != null)
            {

                String value = textBoxTemplate1Forwardto.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_Forwardto", "Active Directory", value);
            }


            // Deliver-to-both uses the two-test pattern, so a null IsChecked omits the item even
            // when a forwarding address is set above.
            if (checkBoxTemplate1delivermessagetoboth.IsChecked.GetValueOrDefault())
            {
                string value = "True";
                tmpTemplate.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", value);
            }
            if (checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                string value = "False";

                tmpTemplate.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", "Active Directory", value);
            }

            // These helpers receive the template being built and add their items directly to it.
            // The returned object therefore includes whatever they add, placed after the
            // forwarding items and before the quota items.
            CopysaveADExtensionAttributes(tmpTemplate);
            CopysaveExchangeCustomAttributes(tmpTemplate);
            CopysaveExchangeUmAttributes(tmpTemplate);


            // The quota and retention values (warning, archive, prohibit send, prohibit send and
            // receive, keep deleted items) are stored as raw strings. Unlike the expiry days, none
            // of them is parsed here.
            if (textBoxTemplate1ExchangeIssueWarningAt.Text != null)
            {

                String value = textBoxTemplate1ExchangeIssueWarningAt.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_IssueWarningAt", "Active Directory", value);
            }


            if (textBoxTemplate1ExchangeArchiveQuota.Text != null)
            {

                String value = textBoxTemplate1ExchangeArchiveQuota.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_ArchiveQuota", "Active Directory", value);
            }

            if (textBoxTemplate1ExchangeArchiveWarningQuota.Text != null)
            {

                String value = textBoxTemplate1ExchangeArchiveWarningQuota.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_ArchiveWarningQuota", "Active Directory", value);
            }

            if (textBoxTemplate1ExchangeProhibitSendAt.Text != null)
            {

                String value = textBoxTemplate1ExchangeProhibitSendAt.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_ProhibitSendAt", "Active Directory", value);
            }


            if (textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text != null)
            {

                String value = textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt", "Active Directory", value);
            }

            if (textBoxTemplate1ExchangeKeepDeletedItemsfor.Text != null)
            {

                String value = textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor", "Active Directory", value);
            }


            // A group count item is written only when the list has entries. The names are then
            // joined into one comma-terminated string.
            if (listBoxTemplate1AdSelectedGroups.Items.Count != 0)
            {
                // Count includes blank entries that the loop below skips, so the count can exceed
                // the stored names. For items "A", "", "B", the count is "3" but the group string
                // is "A,B,".
                String value_count = listBoxTemplate1AdSelectedGroups.Items.Count.ToString();
                tmpTemplate.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", value_count);

                string Groups = "";
                string Group = "";

                // i runs from 0 to Count − 1, so each item is visited once in list order.
                for (int i = 0; i <= listBoxTemplate1AdSelectedGroups.Items.Count - 1; i++)
                {
                    // Each entry is converted with ToString, so non-string items contribute their
                    // ToString text.
                    Group = listBoxTemplate1AdSelectedGroups.Items[i].ToString();

                    if (!string.IsNullOrWhiteSpace(Group))
                    {
                        // Each kept name is followed by a comma, so the result always ends with
                        // one. For a single group "Staff", the value is "Staff,".
                        Groups = Groups + Group + ",";
                    }
                }


                tmpTemplate.addTemplateItem("UserConfig_ADGroup", "Active Directory", Groups);
            }
            else
            {
                // An empty list stores "" for UserConfig_ADGroup and adds no
                // UserConfig_ADGroupCount item. Readers should not expect the count key in that
                // case.
                tmpTemplate.addTemplateItem("UserConfig_ADGroup", "Active Directory", "");
            }



            // The Office 365 group list follows the same rules: the count includes blanks, names
            // end with a comma, and an empty list gives "" with no count item.
            if (listBoxTemplate1Office365SelectedGroups.Items.Count != 0)
            {
                String value_count = listBoxTemplate1Office365SelectedGroups.Items.Count.ToString();
                tmpTemplate.addTemplateItem("UserConfig_Office365GroupCount", "Active Directory", value_count);

                string Groups = "";
                string Group = "";

                for (int i = 0; i <= listBoxTemplate1Office365SelectedGroups.Items.Count - 1; i++)
                {
                    Group = listBoxTemplate1Office365SelectedGroups.Items[i].ToString();

                    if (!string.IsNullOrWhiteSpace(Group))
                    {
                        Groups = Groups + Group + ",";
                    }
                }


                tmpTemplate.addTemplateItem("UserConfig_Office365Group", "Active Directory", Groups);
            }
            else
            {
                tmpTemplate.addTemplateItem("UserConfig_Office365Group", "Active Directory", "");
            }





            /***********************************************************
                            Environment Section
       ************************************************************/
            if (comboBoxTemplate1Office365Mode.SelectedItem != null)
            {
                // The provisioning mode is added only when selected. The cast after the null check
                // still requires the item to be a string.
                tmpTemplate.addTemplateItem("EnvironmentConfig_Office365_Provisioning_Mode", "Office365", (string)comboBoxTemplate1Office365Mode.SelectedItem);
            }
            // The sync server and office365DirSyncVersion are added together and only when the
            // server text is not blank. Leaving the server empty omits both items.
            if (!string.IsNullOrWhiteSpace(textBoxTemplate1Office365DC.Text))
            {
                tmpTemplate.addTemplateItem("Office365_sync_server", "Office365", textBoxTemplate1Office365DC.Text);
                tmpTemplate.addTemplateItem("Office365_sync_version", "Office365", office365DirSyncVersion);
            }

            // The hybrid server and hybrid domain controller are each added only when not blank,
            // so either can be present without the other.
            if (!string.IsNullOrWhiteSpace(textBoxTemplate1Office365HybridExchangeServer.Text))
            {
                tmpTemplate.addTemplateItem("Office365_hybrid_server", "Office365", textBoxTemplate1Office365HybridExchangeServer.Text);
            }

            if (!string.IsNullOrWhiteSpace(textBoxTemplate1Office365HybridDomainController.Text))
            {
                tmpTemplate.addTemplateItem("Office365_hybrid_DomainController", "Office365", textBoxTemplate1Office365HybridDomainController.Text);
            }

            // The license is omitted when blank. The service plan below passes the null-only guard
            // and is stored even when empty.
            if (!string.IsNullOrWhiteSpace(textBoxTemplate1Office365License.Text))
            {
                tmpTemplate.addTemplateItem("Office365_LicenseMode_License", "Office365", textBoxTemplate1Office365License.Text);
            }


            if (textBoxTemplate1Office365LicenseModeAccountServicePlan.Text != null)
            {
                String value = textBoxTemplate1Office365LicenseModeAccountServicePlan.Text.ToString();
                tmpTemplate.addTemplateItem("UserConfig_Office365_LicenseMode_AccountServicePlan", "Office365", value);
            }
            // The Office 365 UPN suffix is stored under an EnvironmentConfig_ key, while the
            // address fields after it use UserConfig_ keys.
            if (textBoxTemplate1Office365UPNSuffix.Text != null)
            {
                String value = textBoxTemplate1Office365UPNSuffix.Text.ToString();

                tmpTemplate.addTemplateItem("EnvironmentConfig_Office365_UPN_Suffix", "Office365", value);
            }

            if (textBoxTemplate1Office365Department.Text != null)
            {
                String value = textBoxTemplate1Office365Department.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_Department", "Office365", value);
            }

            if (textBoxTemplate1Office365Company.Text != null)
            {
                String value = textBoxTemplate1Office365Company.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_Company", "Office365", value);
            }


            // The control name repeats "textBox" (textBoxtextBoxTemplate1Office365Office), but the
            // item is stored under UserConfig_Office365_Office.
            if (textBoxtextBoxTemplate1Office365Office.Text != null)
            {
                String value = textBoxtextBoxTemplate1Office365Office.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_Office", "Office365", value);
            }
            if (textBoxTemplate1Office365Fax.Text != null)
            {
                String value = textBoxTemplate1Office365Fax.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_Fax", "Office365", value);
            }
            if (textBoxTemplate1Office365Street.Text != null)
            {
                String value = textBoxTemplate1Office365Street.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_Street", "Office365", value);
            }
            if (textBoxTemplate1Office365City.Text != null)
            {
                String value = textBoxTemplate1Office365City.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_City", "Office365", value);
            }
            if (textBoxTemplate1Office365Zip.Text != null)
            {
                String value = textBoxTemplate1Office365Zip.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_Zip", "Office365", value);
            }
            if (textBoxTemplate1Office365State.Text != null)
            {
                String value = textBoxTemplate1Office365State.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_State", "Office365", value);
            }

            // The usage location uses a direct string cast with no null check, so no selection
            // stores null under UserConfig_Office365_UsageLocation.
            tmpTemplate.addTemplateItem("UserConfig_Office365_UsageLocation", "Office365", (string)comboBoxTemplate1Office365LicenseonlyUsageLocation.SelectedItem);

            if (textBoxTemplate1Office365AlternateEmail.Text != null)
            {
                String value = textBoxTemplate1Office365AlternateEmail.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_AlternateEmailAddress", "Office365", value);
            }


            // Force-change-password follows the two-test pattern: an indeterminate box adds
            // neither "True" nor "False".
            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked.GetValueOrDefault())
            {
                string value = "True";
                tmpTemplate.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", value);
            }
            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == false)
            {
                string value = "False";

                tmpTemplate.addTemplateItem("UserConfig_Office365_ForceChangePassword", "Office365", value);
            }


            // Office 365 password-never-expires follows the same pattern, with its own key,
            // separate from the AD setting stored earlier.
            if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked.GetValueOrDefault())
            {
                String value = "True";
                tmpTemplate.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", value);
            }
            if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == false)
            {
                String value = "False";
                tmpTemplate.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", "Office365", value);
            }


            // The manager UPN, additional SMTP address and forwarding address are stored as raw
            // text, with no format check.
            if (textBoxTemplate1Office365ManagerUPN.Text != null)
            {
                String value = textBoxTemplate1Office365ManagerUPN.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_ManagerUPN", "Office365", value);
            }
            if (textBoxTemplate1Office365AdditionalSMTPAddress.Text != null)
            {
                String value = textBoxTemplate1Office365AdditionalSMTPAddress.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_AdditionalSMTPAddress", "Office365", value);
            }


            if (textBoxTemplate1Office365Forwardto.Text != null)
            {
                String value = textBoxTemplate1Office365Forwardto.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_Office365_ForwardTo", "Office365", value);
            }

            // Both keys come from IdentConstants, and IsChecked is passed as the raw bool?, so an
            // indeterminate box passes null. How null is stored depends on the addTemplateItem
            // overload that accepts this value.
            tmpTemplate.addTemplateItem(IdentConstants.TaskConfigOffice365HideUserFromGAL, "Office365", checkBoxHideFromGlobalAddressList.IsChecked);
            tmpTemplate.addTemplateItem(IdentConstants.TaskConfigOffice365SharedMailbox, "Office365", checkBoxSharedMailbox.IsChecked);

            // The Office 365 default password is guarded only by != null. An empty PasswordBox is
            // still passed to Crypto.encrypt and stored, unlike the AD default password, which is
            // skipped when blank.
            if (PasswordBoxTemplate1Office365DefaultPassword.Password != null)
            {
                String value = Crypto.encrypt(PasswordBoxTemplate1Office365DefaultPassword.Password.ToString());

                tmpTemplate.addTemplateItem("UserConfig_Office365_DefaultPassword", "Office365", value);
            }



            /*********************Sales Force Beginn*****************************/
            if (textBoxSalesForce_AdminUserName.Text != null)
            {
                String value = textBoxSalesForce_AdminUserName.Text.ToString();

                // The Sales Force admin user name is stored as plain text. The admin password and
                // security token below are encrypted.
                tmpTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminUserName", "Sales Force", value);
            }
            if (PasswordBoxSalesForce_AdminPassword.Password != null)
            {
                // The admin password is encrypted before it is stored, under the same null-only
                // guard, so an empty box still yields an encrypted item.
                String value = Crypto.encrypt(PasswordBoxSalesForce_AdminPassword.Password.ToString());

                tmpTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminPassword", "Sales Force", value);
            }
            if (textBoxSalesForce_AdminSecurityToken.Text != null)
            {
                // The security token is typed into an ordinary text box, yet it is passed through
                // Crypto.encrypt like the passwords, so the template never holds its plain text.
                string value = Crypto.encrypt(textBoxSalesForce_AdminSecurityToken.Text.ToString());

                tmpTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken", "Sales Force", value);
            }
            /*********************Sales Force End*****************************/


            // User //


            if (comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                // The alias, e-mail, user name and community nickname format combos each store the
                // selected item's ToString text. They are added only when something is selected.
                String value = comboBoxSalesForce_AliasFormat.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_AliasFormat", "Sales Force", value);
            }

            if (comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                String value = comboBoxSalesForce_EmailFormat.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_EmailFormat", "Sales Force", value);
            }
            if (comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                String value = comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_UsernameFormat", "Sales Force", value);
            }

            if (comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                String value = comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat", "Sales Force", value);
            }

            // The password setting is stored as the selection's ToString text. The user password
            // below is stored independently of it.
            if (comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                String value = comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_PasswordSetting", "Sales Force", value);
            }

            // The per-user Sales Force fields (alias, e-mail, user name, nickname) are stored as
            // typed, alongside the format selections above.
            if (textBoxSalesForce_Alias.Text != null)
            {
                String value = textBoxSalesForce_Alias.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Alias", "Sales Force", value);
            }
            if (textBoxSalesForce_Email.Text != null)
            {
                String value = textBoxSalesForce_Email.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Email", "Sales Force", value);
            }
            if (textBoxSalesForce_Username.Text != null)
            {
                String value = textBoxSalesForce_Username.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Username", "Sales Force", value);
            }
            if (textBoxSalesForce_CommunityNickname.Text != null)
            {
                String value = textBoxSalesForce_CommunityNickname.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_CommunityNickname", "Sales Force", value);
            }
            if (PasswordBoxSalesForce_Password.Password != null)
            {
                // The Sales Force user password is encrypted before storage, and an empty box
                // still produces an encrypted item.
                String value = Crypto.encrypt(PasswordBoxSalesForce_Password.Password.ToString());

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Password", "Sales Force", value);
            }
            // The employee number and phone extension stay strings. No digits-only check is done
            // here.
            if (textBoxSalesForce_EmployeeNumber.Text != null)
            {
                String value = textBoxSalesForce_EmployeeNumber.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_EmployeeNumber", "Sales Force", value);
            }
            if (textBoxSalesForce_PhoneExtension.Text != null)
            {
                String value = textBoxSalesForce_PhoneExtension.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_PhoneExtension", "Sales Force", value);
            }

            if (textBoxSalesForce_Company.Text != null)
            {
                String value = textBoxSalesForce_Company.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Company", "Sales Force", value);
            }

            if (textBoxSalesForce_Department.Text != null)
            {
                String value = textBoxSalesForce_Department.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Department", "Sales Force", value);
            }

            if (textBoxSalesForce_Division.Text != null)
            {
                String value = textBoxSalesForce_Division.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Division", "Sales Force", value);
            }

            // The role and profile are stored as the names typed in the boxes. No lookup against
            // Sales Force is made here.
            if (textBoxSalesForce_Role.Text != null)
            {
                String value = textBoxSalesForce_Role.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Role", "Sales Force", value);
            }


            if (textBoxSalesForce_Profile.Text != null)
            {
                String value = textBoxSalesForce_Profile.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Profile", "Sales Force", value);
            }


            if (textBoxSalesForce_Fax.Text != null)
            {
                String value = textBoxSalesForce_Fax.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Fax", "Sales Force", value);
            }

            if (textBoxSalesForce_Street.Text != null)
            {
                String value = textBoxSalesForce_Street.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Street", "Sales Force", value);
            }

            if (textBoxSalesForce_City.Text != null)
            {
                String value = textBoxSalesForce_City.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_City", "Sales Force", value);
            }

            if (textBoxSalesForce_State.Text != null)
            {
                String value = textBoxSalesForce_State.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_State", "Sales Force", value);
            }

            if (textBoxSalesForce_Zip.Text != null)
            {
                String value = textBoxSalesForce_Zip.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Zip", "Sales Force", value);
            }

            // The Sales Force country comes from a text box, unlike the AD country, which comes
            // from a combo selection.
            if (textBoxSalesForce_Country.Text != null)
            {
                String value = textBoxSalesForce_Country.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Country", "Sales Force", value);
            }


            // The federation ID is stored verbatim, empty included.
            if (textBoxSalesForce_FederationID.Text != null)
            {
                String value = textBoxSalesForce_FederationID.Text.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_FederationID", "Sales Force", value);
            }

            // The e-mail encoding is added only when selected, using ToString of the item.
            if (comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                String value = comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_EmailEncoding", "Sales Force", value);
            }

            // Active user follows the two-test pattern, so an indeterminate state omits
            // UserConfig_SalesForce_ActiveUser.
            if (checkBoxSalesForce_ActiveUser.IsChecked.GetValueOrDefault())
            {
                String value = "True";
                tmpTemplate.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", value);
            }
            if (checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                String value = "False";
                tmpTemplate.addTemplateItem("UserConfig_SalesForce_ActiveUser", "Sales Force", value);
            }


            if (comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                String value = comboBoxSalesForce_TimeZone.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_TimeZone", "Sales Force", value);
            }

            // The WebEx time zone sits among the Sales Force items but is filed under the "WebEx"
            // category with a UserConfig_WebEx_ key.
            if (comboBoxWebExe_TimeZone.SelectedItem != null)
            {
                String value = comboBoxWebExe_TimeZone.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_WebEx_TimeZone", "WebEx", value);
            }



            // The locale is stored via ToString without any prefix stripping, so if its items were
            // ComboBoxItem objects, the stored text would include the type prefix.
            if (comboBoxSalesForce_Locale.SelectedItem != null)
            {
                String value = comboBoxSalesForce_Locale.SelectedItem.ToString();

                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Locale", "Sales Force", value);
            }

            if (comboBoxSalesForce_Language.SelectedItem != null)
            {
                String value = comboBoxSalesForce_Language.SelectedItem.ToString();
                // When the combo holds ComboBoxItem objects, their ToString returns the type name
                // followed by the content. For example, "System.Windows.Controls.ComboBoxItem:
                // English" becomes "English". For plain string items, Replace finds nothing and
                // leaves the value unchanged.
                value = value.Replace("System.Windows.Controls.ComboBoxItem: ", "");
                tmpTemplate.addTemplateItem("UserConfig_SalesForce_Language", "Sales Force", value);
            }


            // Returns the newly built Template. The item in comboBoxTemplateSelection is only read
            // for its type above and is not modified by this method.
            return tmpTemplate;
        }

    }
}
