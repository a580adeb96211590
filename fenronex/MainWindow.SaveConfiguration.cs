/*
 * Copies the values of the template editor's controls into the template selected in
 * comboBoxTemplateSelection and then persists the settings. The single click handler reads the
 * selected SelvaTor.Template, returns without doing anything if none is selected, and otherwise
 * makes one addTemplateItem call per key, section by section, reusing the local Name as scratch
 * space. Secret fields pass through PasswordEncoder before they are stored. Two helpers,
 * saveExchangeCustomAttributes and saveExchangeUmAttributes, receive the same template partway
 * through. Every addTemplateItem call must run before the closing
 * PersistSetting.getInstance().SaveSetting() call, which is followed by a confirmation box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenroNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Each write follows the kind of control it reads. Text boxes are written whenever Text is
        /// not null, so an empty box stores an empty string. Check boxes store "True" or "False"
        /// only when IsChecked is exactly true or false. Combo boxes are written only when
        /// something is selected. Radio groups write one fixed word for the button that is checked.
        /// If an exception is thrown partway through, the addTemplateItem calls already made stand,
        /// but SaveSetting and the message never run.
        /// </summary>
        private void Click_Save_configuration(object sender, RoutedEventArgs e)
        {

            // Scratch holder for each value just before it is handed to addTemplateItem. Because a
            // local named Name is declared, it hides the window's inherited Name property
            // throughout this method, and the closing message reads CurTemplate.Name explicitly
            // instead.
            string Name;

            // The explicit cast expects the selector's items to be SelvaTor.Template objects. An
            // item of any other type throws InvalidCastException here, while an empty selection
            // gives null.
            SelvaTor.Template CurTemplate = (SelvaTor.Template)comboBoxTemplateSelection.SelectedItem;
            if (CurTemplate == null)
            {
                // With no template selected, the handler leaves before any control is read, so
                // nothing is written, saved or announced.
                return;
            }
            //Select active directory data to store
            CurTemplate.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", textBoxTemplate1EnvironmentConfigADOU.Text);
            // These format and location strings are copied exactly as typed, with no null test,
            // and an empty box stores an empty string under its key.
            CurTemplate.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", textBoxTemplate1ADUPNSuffix.Text);
            CurTemplate.addTemplateItem("EnvironmentConfig_AD_UserAccountFormat", textBoxTemplate1UserAccountFormat.Text);
            CurTemplate.addTemplateItem("EnvironmentConfig_AD_DisplayNameFormat", textBoxTemplate1DisplayNameFormat.Text);
            CurTemplate.addTemplateItem("EnvironmentConfig_AD_UPNformat", textBoxTemplate1UserUPNformat.Text);
            CurTemplate.addTemplateItem("EnvironmentConfig_AD_CNformat", textBoxTemplate1UserCNformat.Text);
            // Only a default password that is not blank is stored. If the box is empty or holds
            // only spaces, this key is skipped in this pass. The secret fields further down are
            // tested only against null, so empty input there still reaches the encoder.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1DefaultPassword.Password))
            {
                // The static PasswordEncoder.encrypt produces the stored string here. The later
                // secret fields instead use an instance's EncryptWithByteArray, so values under
                // this key and those under the other secret keys come from two different routines.
                CurTemplate.addTemplateItem("EnvironmentConfig_AD_DefaultPassword", PasswordEncoder.PasswordEncoder.encrypt(textBoxTemplate1DefaultPassword.Password.ToString()));
            }
            // A bool is passed here, not the "True"/"False" strings that later check boxes store.
            // Comparing the nullable IsChecked with true turns an indeterminate state into false,
            // so this key is written on every save that gets this far.
            CurTemplate.addTemplateItem("EnvironmentConfig_AD_MustChangePassword", checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == true);
            // One of two words, AutoDiscover or SpecifyDC, is stored, depending on which radio
            // button is checked. If neither is checked, EnvironmentConfig_AD_DCselection is not
            // written in this pass.
            if (radioButtonActiveDirectoryDCAutodiscover.IsChecked == true)
            {
                CurTemplate.addTemplateItem("EnvironmentConfig_AD_DCselection", "AutoDiscover");
            }
            else if (radioButtonActiveDirectorySpecifyDC.IsChecked == true)
            {
                CurTemplate.addTemplateItem("EnvironmentConfig_AD_DCselection", "SpecifyDC");
            }
            // Stored whatever the selection mode is, so a controller name typed earlier stays in
            // the template even while AutoDiscover is chosen.
            CurTemplate.addTemplateItem("EnvironmentConfig_AD_DC", textBoxActiveDirectorySpecifyDC.Text);

            //Active Derectoy done, Exchange specifics below


            //Default AD OU
            CurTemplate.addTemplateItem("EnvironmentConfig_ExchangeVersion", textBoxTemplate1EnvironmentConfigADOU.Text);

            CurTemplate.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", textBoxTemplate1EnvironmentConfigADOU.Text);

            //Exchange versions
            CurTemplate.addTemplateItem("EnvironmentConfig_ExchangeVersion", (string)comboBoxTemplate1ExchangeVersion.SelectedItem);

            //Exchange 2007 properties
            if (textBoxTemplate1Exchange2007MailboxDatabase.Text != null)
            {
                // This block sets the pattern for most text fields below. If the box's Text is not
                // null, it is copied into Name and stored under its key. An empty box passes the
                // test, so the key receives an empty string rather than being skipped. Calling
                // ToString on a string returns that same text.
                Name = textBoxTemplate1Exchange2007MailboxDatabase.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase", Name);
            };

            // Policy names are stored as free text. Nothing checks that they match an existing
            // object.
            if (textBoxTemplate1Exchange2007ManagedFolderPolicy.Text != null)
            {
                Name = textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy", Name);
            };

            if (textBoxTemplate1Exchange2007ActiveSyncPolicy.Text != null)
            {
                Name = textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy", Name);
            };

            //Exchange 2010 properties

            if (textBoxTemplate1Exchange2010server.Text != null)
            {
                // This value goes under Exchange2010_Server, without the EnvironmentConfig_ prefix
                // that the neighbouring keys carry, so any lookup has to use that exact name.
                Name = textBoxTemplate1Exchange2010server.Text.ToString();
                CurTemplate.addTemplateItem("Exchange2010_Server", Name);
            };

            if (textBoxTemplate1Exchange2010MailboxDatabase.Text != null)
            {
                // The database names for this group are kept as raw text and go through the same
                // null-only guard, so blank boxes save empty strings.
                Name = textBoxTemplate1Exchange2010MailboxDatabase.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase", Name);
            };

            if (textBoxTemplate1Exchange2010ArchiveDatabase.Text != null)
            {
                Name = textBoxTemplate1Exchange2010ArchiveDatabase.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase", Name);
            };

            if (textBoxTemplate1Exchange2010RetentionPolicy.Text != null)
            {
                // As with the other policy boxes, whatever text is present, including none,
                // becomes the stored value.
                Name = textBoxTemplate1Exchange2010RetentionPolicy.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy", Name);
            };

            if (textBoxTemplate1Exchange2010ActiveSyncPolicy.Text != null)
            {
                Name = textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy", Name);
            };

            if (textBoxTemplate1Exchange2010ManagedFolderPolicy.Text != null)
            {
                Name = textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy", Name);
            };

            //Lync 2010 specifics
            if (textBoxTemplate1Lync2010FEServer.Text != null)
            {
                // The server, pool, domain and policy boxes in this group use the same null-only
                // guard, so clearing a box and saving stores an empty string for that key.
                Name = textBoxTemplate1Lync2010FEServer.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Lync2010_FEserver", Name);
            };

            if (textBox1Template1Lync2010ConferencingPolicy.Text != null)
            {
                Name = textBox1Template1Lync2010ConferencingPolicy.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy", Name);
            };

            if (textBoxTemplate1Lync2010ExternalAccessPolicy.Text != null)
            {
                Name = textBoxTemplate1Lync2010ExternalAccessPolicy.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy", Name);
            };

            if (textBoxTemplate1Lync2010RegistrarPool.Text != null)
            {
                Name = textBoxTemplate1Lync2010RegistrarPool.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool", Name);
            };

            if (textBoxTemplate1Lync2010SipDomain.Text != null)
            {
                // The SIP domain is stored as typed. No format check runs before it reaches the
                // template.
                Name = textBoxTemplate1Lync2010SipDomain.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Lync2010_SipDomain", Name);
            };

            if (textBoxTemplate1Lync2010ArchivingPolicy.Text != null)
            {
                Name = textBoxTemplate1Lync2010ArchivingPolicy.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy", Name);
            };

            if (comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                // A direct string cast is used here, so the combo's items must be plain strings: a
                // ComboBoxItem entry would throw InvalidCastException. The null test above keeps
                // an unselected combo from storing null.
                CurTemplate.addTemplateItem("EnvironmentConfig_Lync2010_SipAddressType", (string)comboBoxTemplate1LyncSipAddressType.SelectedItem);
            };

            if (comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                // This uses the same cast and guard as the address-type selection, so leaving the
                // combo unselected leaves this key unwritten in this pass.
                CurTemplate.addTemplateItem("EnvironmentConfig_Lync2010_Telephony", (string)comboBoxTemplate1LyncTelephony.SelectedItem);
            };

            //CustomScript Section
            if (textBoxtemplate1customscriptsscriptpath.Text != null)
            {
                // The script path and its custom argument are both stored as text. Neither is
                // checked for existence or format here.
                Name = textBoxtemplate1customscriptsscriptpath.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_CustomScripts_Path", Name);
            };

            if (textBoxTemplate1CustomScriptCustomArgument.Text != null)
            {
                Name = textBoxTemplate1CustomScriptCustomArgument.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_CustomScripts_Argument", Name);
            };

            if (radioButtonTemplate1CustomScriptSamaccountname.IsChecked == true)
            {
                // The argument type is taken from two radio buttons that are tested separately. If
                // neither is checked, the key is not written. If both were checked, "custom" would
                // be the second value written to the same key.
                Name = "samaccountname";
                CurTemplate.addTemplateItem("EnvironmentConfig_CustomScripts_Argument_type", Name);
            }

            if (radioButtonTemplate1CustomScripts.IsChecked == true)
            {
                Name = "custom";
                CurTemplate.addTemplateItem("EnvironmentConfig_CustomScripts_Argument_type", Name);
            }

            if (comboBoxTemplate1CustomScriptRunAt.SelectedItem != null)
            {
                // The run-at choice relies on the same string cast as the earlier combos, so its
                // items must be strings, and an empty selection skips the key.
                CurTemplate.addTemplateItem("EnvironmentConfig_CustomScripts_Sequence", (string)comboBoxTemplate1CustomScriptRunAt.SelectedItem);
            }

            if (textBoxTemplate1ClientVersionPolicy.Text != null)
            {
                // From here on, most keys carry the UserConfig_ prefix. Their text values are
                // copied with the same null-only guard as the environment keys above.
                Name = textBoxTemplate1ClientVersionPolicy.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Lync2010_Clientversionpolicy", Name);
            };

            if (textBoxTemplate1PINPolicy.Text != null)
            {
                Name = textBoxTemplate1PINPolicy.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Lync2010_PINPolicy", Name);
            };

            if (textBoxTemplate1LocationPolicy.Text != null)
            {
                Name = textBoxTemplate1LocationPolicy.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Lync2010_LocationPolicy", Name);
            };

            if (textBoxTemplate1ClientPolicy.Text != null)
            {
                Name = textBoxTemplate1ClientPolicy.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Lync2010_ClientPolicy", Name);
            };

            if (textBoxTemplate1DialPlan.Text != null)
            {
                Name = textBoxTemplate1DialPlan.Text.ToString();
                // Dial plan and voice policy names are saved without validation, so a name that is
                // misspelt in the box is stored as written.
                CurTemplate.addTemplateItem("UserConfig_Lync2010_DialPlan", Name);
            };

            if (textBoxTemplate1VoicePolicy.Text != null)
            {
                Name = textBoxTemplate1VoicePolicy.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Lync2010_VoicePolicy", Name);
            };

            if (textBoxTemplate1LineURI.Text != null)
            {
                Name = textBoxTemplate1LineURI.Text.ToString();
                // Line URI values are copied verbatim. Any prefix or number format they need has
                // to be typed into the box.
                CurTemplate.addTemplateItem("UserConfig_Lync2010_LineURI", Name);
            };

            if (textBoxTemplate1LineServerURI.Text != null)
            {
                Name = textBoxTemplate1LineServerURI.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Lync2010_LineServerURI", Name);
            };

            if (textBoxTemplate1PrivateLine.Text != null)
            {
                Name = textBoxTemplate1PrivateLine.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Lync2010_PrivateLine", Name);
            };

            if (textBoxTemplate1SIPAddress.Text != null)
            {
                Name = textBoxTemplate1SIPAddress.Text.ToString();
                // This box feeds the key UserConfig_Lync2010_CustomSIPAddress, a name that differs
                // from the control's own.
                CurTemplate.addTemplateItem("UserConfig_Lync2010_CustomSIPAddress", Name);
            };

            if (textBoxTemplate1Office.Text != null)
            {
                Name = textBoxTemplate1Office.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Office", Name);
            };

            //Address
            if (textBoxTemplate1Street.Text != null)
            {
                // Each address part is stored as its own key, and each empty box stores an empty
                // string.
                Name = textBoxTemplate1Street.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Street", Name);
            };

            if (textBoxTemplate1City.Text != null)
            {
                Name = textBoxTemplate1City.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_City", Name);
            };

            if (textBoxTemplate1State.Text != null)
            {
                Name = textBoxTemplate1State.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_State", Name);
            };

            if (textBoxTemplate1ZipCode.Text != null)
            {
                Name = textBoxTemplate1ZipCode.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Zip", Name);
            };

            if (comboBoxTemplate1Country.SelectedItem != null)
            {
                // The country is read with ToString rather than a cast, so any item type works. A
                // string item yields itself, while a ComboBoxItem yields its type name, a colon
                // and its content, which is the prefix that the time zone, locale and language
                // selections strip near the end.
                Name = comboBoxTemplate1Country.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Country", Name);
            };


            if (checkBoxTemplate1AccountDisabled.IsChecked == true)
            {
                // These two tests together cover a three-state check box: true writes "True" and
                // false writes "False". An indeterminate IsChecked of null matches neither test,
                // so the key is not written at all in that case.
                Name = "True";
                CurTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", Name);
            };

            if (checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                Name = "False";
                CurTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", Name);
            };

            //Active Directory text boxes
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == true)
            {
                Name = "True";
                // This follows the same true/false pair as the disabled flag, so an indeterminate
                // check box leaves UserConfig_AD_PasswordNeverExpires out of this pass.
                CurTemplate.addTemplateItem("UserConfig_AD_PasswordNeverExpires", Name);
            };
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                Name = "False";
                CurTemplate.addTemplateItem("UserConfig_AD_PasswordNeverExpires", Name);
            };

            if (textBoxTemplate1Company.Text != null)
            {
                // Organisation fields such as company, department, manager, fax and IP phone are
                // copied as text. The manager value is stored as whatever is typed, with nothing
                // resolving it.
                Name = textBoxTemplate1Company.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Company", Name);
            };
            if (textBoxTemplate1Department.Text != null)
            {
                Name = textBoxTemplate1Department.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Department", Name);
            };
            if (textBoxTemplate1Manager.Text != null)
            {
                Name = textBoxTemplate1Manager.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Manager", Name);
            };
            if (textBoxTemplate1Fax.Text != null)
            {
                Name = textBoxTemplate1Fax.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Fax", Name);
            };
            if (textBoxTemplate1IPphone.Text != null)
            {
                Name = textBoxTemplate1IPphone.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_IPPhone", Name);
            };
            if (textBoxTemplate1ADUserProfilePath.Text != null)
            {
                Name = textBoxTemplate1ADUserProfilePath.Text.ToString();
                // The profile path is stored as typed. Nothing checks whether the path exists.
                CurTemplate.addTemplateItem("UserConfig_AD_UserProfilePath", Name);
            };
            CurTemplate.addTemplateItem("UserConfig_AD_UserProfileLogonScript", textBoxTemplate1ADUserProfileLogonScript.Text);
            if (comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                // The permission choice is stored through ToString, so its exact form depends on
                // the item type, as described for the country combo.
                Name = comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Profile_Permission", Name);
            };

            if (textBoxTemplate1ADUserProfileLogonScript.Text != null)
            {
                Name = textBoxTemplate1ADUserProfileLogonScript.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_UserProfileLogonScript", Name);
            };

            //Remote Access

            if (radioButtonTemplate1ADRASAllowAccess.IsChecked == true)
            {
               
                    // The three remote-access radio buttons map to AllowAccess, DenyAccess or
                    // ThroughPolicy under one key. If none is checked, UserConfig_AD_RAS_Radio is
                    // not written in this pass.
                    Name = "AllowAccess";
                    CurTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", Name);
               
            };
            if (radioTemplate1ADRASDenyAccess.IsChecked == true)
            {
                
                    Name = "DenyAccess";
                    CurTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", Name);
               
            };
            if (radioButtonTemplate1ADRASThroughPolicy.IsChecked == true)
            {
               
                    Name = "ThroughPolicy";
                    CurTemplate.addTemplateItem("UserConfig_AD_RAS_Radio", Name);
                
            };


            if (textBoxTemplate1ADdepartmentNumber.Text != null)
            {
                Name = textBoxTemplate1ADdepartmentNumber.Text.ToString();
                // These attribute boxes write to keys named after the attributes themselves,
                // departmentNumber, division and employeeType, rather than after the controls.
                CurTemplate.addTemplateItem("UserConfig_AD_departmentNumber", Name);
            };

            if (textBoxTemplate1ADdivision.Text != null)
            {
                Name = textBoxTemplate1ADdivision.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_division", Name);
            };

            if (textBoxTemplate1ADemployeeType.Text != null)
            {
                Name = textBoxTemplate1ADemployeeType.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_employeeType", Name);
            };

            if (comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                // The drive letter comes from a combo through ToString, and the home folder path
                // comes from a free-text box. The two are stored under separate keys.
                Name = comboBoxTemplate1HomeFolderDrive.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Drive", Name);
            };
            if (textBoxTemplate1HomeFolderPath.Text != null)
            {
                Name = textBoxTemplate1HomeFolderPath.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Path", Name);
            };
            //Webpage
            if (textBoxTemplate1ADWebpage.Text != null)
            {
                // The web page is kept as plain text, with no URL check.
                Name = textBoxTemplate1ADWebpage.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Webpage", Name);
            };
            if (comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                // The home folder permission is stored from the selected item's ToString, just as
                // the profile permission is.
                Name = comboBoxTemplate1HomeFolderPermission.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Permission", Name);
            };
            if (textBoxTemplate1Notes.Text != null)
            {
                // Notes can hold any text, including line breaks if the box accepts them, and that
                // text is passed on unchanged.
                Name = textBoxTemplate1Notes.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_AD_Notes", Name);
            };

            //Exchange Section "Into the house of pain and suffering"

            //Exchange text boxes
            if (textBoxTemplate1ExchangeAdditonalSMTP.Text != null)
            {
                // The additional SMTP address box is copied as one string. Any list of addresses
                // inside it is not split here.
                Name = textBoxTemplate1ExchangeAdditonalSMTP.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Exchange_Additional_SMTP", Name);
            };

            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == true)
            {
                // This check box uses the same true/false pair, so only a definite state writes
                // UserConfig_Exchange_HiddenFromGAL.
                Name = "True";
                CurTemplate.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", Name);
            };

            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {
                Name = "False";
                CurTemplate.addTemplateItem("UserConfig_Exchange_HiddenFromGAL", Name);
            };

            if (textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text != null)
            {
                Name = textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto", Name);
            };

            if (textBoxTemplate1GrantThispermission.Text != null)
            {
                // The box named textBoxTemplate1GrantThispermission feeds the key
                // UserConfig_Exchange_GrantSendasPermissionto.
                Name = textBoxTemplate1GrantThispermission.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Exchange_GrantSendasPermissionto", Name);
            };

            if (textBoxTemplate1Forwardto.Text != null)
            {
                Name = textBoxTemplate1Forwardto.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Exchange_Forwardto", Name);
            };

            if (checkBoxTemplate1delivermessagetoboth.IsChecked == true)
            {
                // The deliver-to-both flag is stored as "True" or "False" alongside the forwarding
                // address saved just above. An indeterminate state writes neither value.
                Name = "True";
                CurTemplate.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", Name);
            };

            if (checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                Name = "False";
                CurTemplate.addTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", Name);
            };


            // Both helpers receive this same CurTemplate and run before the quota fields and
            // before SaveSetting, so anything they add goes out in the same save as the rest.
            saveExchangeCustomAttributes(CurTemplate);

            saveExchangeUmAttributes(CurTemplate);

            if (textBoxTemplate1ExchangeIssueWarningAt.Text != null)
            {
                // The quota and retention values are stored as raw text. Nothing here checks that
                // they are numbers or carry units, so whatever the boxes hold reaches the
                // template.
                Name = textBoxTemplate1ExchangeIssueWarningAt.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Exchange_IssueWarningAt", Name);
            };
            if (textBoxTemplate1ExchangeProhibitSendAt.Text != null)
            {
                Name = textBoxTemplate1ExchangeProhibitSendAt.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Exchange_ProhibitSendAt", Name);
            };
            if (textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text != null)
            {
                Name = textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt", Name);
            };
            if (textBoxTemplate1ExchangeKeepDeletedItemsfor.Text != null)
            {
                Name = textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor", Name);
            };

            //Security Groups

            if (listBoxTemplate1SelectedGroups.Items.Count != 0)
            {
                //Save number of groups member of
                Name = listBoxTemplate1SelectedGroups.Items.Count.ToString();
                // The count is the number of list entries, including blank ones that the loop
                // below leaves out, so it can be larger than the number of names stored. For
                // example, the items "A", " ", "B" give the count "3" and the groups "A,B,".
                CurTemplate.addTemplateItem("UserConfig_ADGroupCount", Name);
                //Save selected groups
                string selectedgroups = "";
                // The two strings start out empty so that the concatenation below can append to
                // them straight away.
                string groupname = "";

                // The bound i <= Count - 1 visits the indices 0 through Count - 1, which is the
                // same range as i < Count.
                for (int i = 0; i <= (listBoxTemplate1SelectedGroups.Items.Count - 1); i++)
                {
                    // Each entry is turned into its name with ToString, so the list's items are
                    // stored as their string form.
                    groupname = listBoxTemplate1SelectedGroups.Items[i].ToString();
                    // The empty branch skips blank or whitespace-only names. Each name that is
                    // kept gets a trailing comma, so the stored list ends in a comma whenever at
                    // least one name survives.
                    if (string.IsNullOrWhiteSpace(groupname)) { }
                    else
                        selectedgroups = selectedgroups + groupname + ",";
                }
                CurTemplate.addTemplateItem("UserConfig_ADGroup", selectedgroups);
            }
            else
            {
                // For an empty list, the group key is still written, as an empty string.
                // UserConfig_ADGroupCount, however, is not written in this pass.
                CurTemplate.addTemplateItem("UserConfig_ADGroup", "");
            }

            //Office365 Section
            if (textBoxTemplate1Office365AccountSkuId.Text != null)
            {
                // The account SKU identifier is saved as typed, with the same null-only guard.
                Name = textBoxTemplate1Office365AccountSkuId.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_AccountSkuId", Name);
            };


            if (textBoxTemplate1Office365UPN.Text != null)
            {
                // The UPN and the admin ID are stored with the EnvironmentConfig_ prefix, even
                // though they sit among the UserConfig_ keys of this section.
                Name = textBoxTemplate1Office365UPN.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Office365_UPN", Name);
            };
            if (textBoxTemplate1Office365AdminID.Text != null)
            {
                Name = textBoxTemplate1Office365AdminID.Text.ToString();
                CurTemplate.addTemplateItem("EnvironmentConfig_Office365_UserID", Name);
            };
            if (textBoxTemplate1Office365AdminPassword.Password != null)
            {
                // A new PasswordEncoder instance is created for each secret field in this method,
                // and no instance is shared between them.
                PasswordEncoder.PasswordEncoder Encrypt = new PasswordEncoder.PasswordEncoder();
                // Only the encoder's output is stored. This admin password is tested only against
                // null, so an empty box is still encoded, and its output is written under this
                // key.
                Name = Encrypt.EncryptWithByteArray(textBoxTemplate1Office365AdminPassword.Password.ToString());
                CurTemplate.addTemplateItem("EnvironmentConfig_Office365_PW", Name);
            };
            if (textBoxTemplate1Office365Department.Text != null)
            {
                // The department, office and fax for this section use their own
                // UserConfig_Office365_ keys, separate from the AD versions above.
                Name = textBoxTemplate1Office365Department.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_Department", Name);
            };
            if (textBoxtextBoxTemplate1Office365Office.Text != null)
            {
                Name = textBoxtextBoxTemplate1Office365Office.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_Office", Name);
            };
            if (textBoxTemplate1Office365Fax.Text != null)
            {
                Name = textBoxTemplate1Office365Fax.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_Fax", Name);
            };
            //Address
            if (textBoxTemplate1Office365Street.Text != null)
            {
                // This address block mirrors the AD one, but under UserConfig_Office365_ keys, so
                // the two address sets are stored independently.
                Name = textBoxTemplate1Office365Street.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_Street", Name);
            };
            if (textBoxTemplate1Office365City.Text != null)
            {
                Name = textBoxTemplate1Office365City.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_City", Name);
            };
            if (textBoxTemplate1Office365Zip.Text != null)
            {
                Name = textBoxTemplate1Office365Zip.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_Zip", Name);
            };
            if (textBoxTemplate1Office365State.Text != null)
            {
                Name = textBoxTemplate1Office365State.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_State", Name);
            };
            if (comboBoxTemplate1Office365UsageLocation.SelectedItem != null)
            {
                // The usage location is stored from the selected item's ToString, like the country
                // combo above.
                Name = comboBoxTemplate1Office365UsageLocation.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_UsageLocation", Name);
            };
            if (textBoxTemplate1Office365AlternateEmail.Text != null)
            {
                Name = textBoxTemplate1Office365AlternateEmail.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_AlternateEmailAddress", Name);
            };


            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == true)
            {
                // The forced password change flag follows the true/false pair: an indeterminate
                // check box writes nothing for it.
                Name = "True";
                CurTemplate.addTemplateItem("UserConfig_Office365_ForceChangePassword", Name);
            };

            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == false)
            {
                Name = "False";
                CurTemplate.addTemplateItem("UserConfig_Office365_ForceChangePassword", Name);
            };

            if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == true)
            {
                // The same pair is used here, giving "True", "False" or no write for
                // UserConfig_Office365_PasswordNeverExpires.
                Name = "True";
                CurTemplate.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", Name);
            };
            if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == false)
            {
                Name = "False";
                CurTemplate.addTemplateItem("UserConfig_Office365_PasswordNeverExpires", Name);
            };

            if (textBoxTemplate1Office365ManagerUPN.Text != null)
            {
                Name = textBoxTemplate1Office365ManagerUPN.Text.ToString();
                // The manager is stored as whatever UPN text is typed. Nothing resolves it to an
                // account here.
                CurTemplate.addTemplateItem("UserConfig_Office365_ManagerUPN", Name);
            };

            //Exchange Section "Into the house of pain and suffering"

            if (textBoxTemplate1Office365AdditionalSMTPAddress.Text != null)
            {
                // The mailbox fields for this section are saved as text under
                // UserConfig_Office365_ keys, separate from the UserConfig_Exchange_ keys above.
                Name = textBoxTemplate1Office365AdditionalSMTPAddress.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_AdditionalSMTPAddress", Name);
            };

            if (textBoxTemplate1Office365ASPolicy.Text != null)
            {
                Name = textBoxTemplate1Office365ASPolicy.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_ActiveSyncPolicy", Name);
            };

            if (textBoxTemplate1Office365RententionPolicy.Text != null)
            {
                Name = textBoxTemplate1Office365RententionPolicy.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_RententionPolicy", Name);
            };

            if (textBoxTemplate1Office365Forwardto.Text != null)
            {
                Name = textBoxTemplate1Office365Forwardto.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_ForwardTo", Name);
            };

            if (textBoxTemplate1Office365GrantSendOnBehalfTo.Text != null)
            {
                Name = textBoxTemplate1Office365GrantSendOnBehalfTo.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_GrantSendOnBehalfTo", Name);
            };

            if (textBoxTemplate1GrantMailboxPermissionto.Text != null)
            {
                Name = textBoxTemplate1GrantMailboxPermissionto.Text.ToString();
                // The permission target and its access rights are stored as two separate keys, and
                // the rights value comes from the combo's ToString.
                CurTemplate.addTemplateItem("UserConfig_Office365_GrantMailboxPermissionTo", Name);
            };

            if (comboBoxTemplate1Office365AccessRights.SelectedItem != null)
            {
                Name = comboBoxTemplate1Office365AccessRights.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_Office365_AccessRights", Name);
            };

            if (checkBoxArchiveMailboxEnable.IsChecked == true)
            {
                // The archive mailbox flag writes "True" or "False" only for a definite check box
                // state.
                Name = "True";
                CurTemplate.addTemplateItem("UserConfig_Office365_ArchiveMailbox", Name);
            };
            if (checkBoxArchiveMailboxEnable.IsChecked == false)
            {
                Name = "False";
                CurTemplate.addTemplateItem("UserConfig_Office365_ArchiveMailbox", Name);
            };




            if (PasswordBoxTemplate1Office365DefaultPassword.Password != null)
            {
                PasswordEncoder.PasswordEncoder Encrypt = new PasswordEncoder.PasswordEncoder();
                // This default password goes through EncryptWithByteArray, not the static encrypt
                // used for the AD default password, and an empty box is encoded as well.
                Name = Encrypt.EncryptWithByteArray(PasswordBoxTemplate1Office365DefaultPassword.Password.ToString());
                CurTemplate.addTemplateItem("UserConfig_Office365_DefaultPassword", Name);
            };
            //SalesForce Section
            if (textBoxSalesForce_AdminUserName.Text != null)
            {
                Name = textBoxSalesForce_AdminUserName.Text.ToString();
                // The admin user name is stored in plain text, while the password and token that
                // follow are encoded before they are stored.
                CurTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminUserName", Name);
            };
            if (PasswordBoxSalesForce_AdminPassword.Password != null)
            {
                PasswordEncoder.PasswordEncoder Encrypt = new PasswordEncoder.PasswordEncoder();
                // The admin password is encoded with a fresh encoder instance before it is stored.
                Name = Encrypt.EncryptWithByteArray(PasswordBoxSalesForce_AdminPassword.Password.ToString());
                CurTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminPassword", Name);
            };
            if (textBoxSalesForce_AdminSecurityToken.Text != null)
            {
                PasswordEncoder.PasswordEncoder Encrypt = new PasswordEncoder.PasswordEncoder();
                // Although the security token comes from an ordinary TextBox rather than a
                // PasswordBox, it is encoded the same way as the passwords before it is stored.
                Name = Encrypt.EncryptWithByteArray(textBoxSalesForce_AdminSecurityToken.Text.ToString());
                CurTemplate.addTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken", Name);
            };
            if (comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                // The format choices are stored through ToString, so what is stored depends on
                // whether the combos hold strings or ComboBoxItem objects.
                Name = comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_AliasFormat", Name);
            };
            if (comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                Name = comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_EmailFormat", Name);
            };
            if (comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                Name = comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_UsernameFormat", Name);
            };
            if (comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                Name = comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat", Name);
            };
            if (comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                Name = comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_PasswordSetting", Name);
            };
            if (textBoxSalesForce_Alias.Text != null)
            {
                // The per-user text fields that follow are copied with the same null-only guard,
                // so empty boxes store empty strings.
                Name = textBoxSalesForce_Alias.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Alias", Name);
            };
            if (textBoxSalesForce_Email.Text != null)
            {
                Name = textBoxSalesForce_Email.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Email", Name);
            };
            if (textBoxSalesForce_Username.Text != null)
            {
                Name = textBoxSalesForce_Username.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Username", Name);
            };
            if (textBoxSalesForce_CommunityNickname.Text != null)
            {
                Name = textBoxSalesForce_CommunityNickname.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_CommunityNickname", Name);
            };
            if (PasswordBoxSalesForce_Password.Password != null)
            {
                PasswordEncoder.PasswordEncoder Encrypt = new PasswordEncoder.PasswordEncoder();
                // The user password is encoded with EncryptWithByteArray before it is stored. An
                // empty box is still encoded.
                Name = Encrypt.EncryptWithByteArray(PasswordBoxSalesForce_Password.Password.ToString());
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Password", Name);
            };
            if (textBoxSalesForce_EmployeeNumber.Text != null)
            {
                Name = textBoxSalesForce_EmployeeNumber.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_EmployeeNumber", Name);
            };
            if (textBoxSalesForce_PhoneExtension.Text != null)
            {
                Name = textBoxSalesForce_PhoneExtension.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_PhoneExtension", Name);
            };
            if (textBoxSalesForce_Company.Text != null)
            {
                Name = textBoxSalesForce_Company.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Company", Name);
            };
            if (textBoxSalesForce_Department.Text != null)
            {
                Name = textBoxSalesForce_Department.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Department", Name);
            };
            if (textBoxSalesForce_Division.Text != null)
            {
                Name = textBoxSalesForce_Division.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Division", Name);
            };
            if (textBoxSalesForce_Role.Text != null)
            {
                Name = textBoxSalesForce_Role.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Role", Name);
            };
            if (textBoxSalesForce_Profile.Text != null)
            {
                Name = textBoxSalesForce_Profile.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Profile", Name);
            };
            if (textBoxSalesForce_Fax.Text != null)
            {
                Name = textBoxSalesForce_Fax.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Fax", Name);
            };
            if (textBoxSalesForce_Street.Text != null)
            {
                Name = textBoxSalesForce_Street.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Street", Name);
            };
            if (textBoxSalesForce_City.Text != null)
            {
                Name = textBoxSalesForce_City.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_City", Name);
            };
            if (textBoxSalesForce_State.Text != null)
            {
                Name = textBoxSalesForce_State.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_State", Name);
            };
            if (textBoxSalesForce_Zip.Text != null)
            {
                Name = textBoxSalesForce_Zip.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Zip", Name);
            };
            if (textBoxSalesForce_Country.Text != null)
            {
                // The country here is free text from a TextBox, unlike the country in the AD
                // address, which comes from a combo box.
                Name = textBoxSalesForce_Country.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Country", Name);
            };
            if (textBoxSalesForce_FederationID.Text != null)
            {
                Name = textBoxSalesForce_FederationID.Text.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_FederationID", Name);
            };
            if (comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                // The email encoding is stored through plain ToString, without the prefix removal
                // that the three selections below apply.
                Name = comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
                CurTemplate.addTemplateItem("UserConfig_SalesForce_EmailEncoding", Name);
            };
            if (checkBoxSalesForce_ActiveUser.IsChecked == true)
            {
                // The active user flag uses the true/false pair, so an indeterminate check box
                // leaves UserConfig_SalesForce_ActiveUser unwritten.
                Name = "True";
                CurTemplate.addTemplateItem("UserConfig_SalesForce_ActiveUser", Name);
            };
            if (checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                Name = "False";
                CurTemplate.addTemplateItem("UserConfig_SalesForce_ActiveUser", Name);
            };
            if (comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                // For a ComboBoxItem, ToString returns "System.Windows.Controls.ComboBoxItem: "
                // followed by its content, so removing that prefix leaves only the content. For an
                // item whose content is X, the stored value is X. If the item is a plain string,
                // Replace finds nothing and the text is stored unchanged.
                Name = comboBoxSalesForce_TimeZone.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem: ", "");
                CurTemplate.addTemplateItem("UserConfig_SalesForce_TimeZone", Name);
            };
            if (comboBoxSalesForce_Locale.SelectedItem != null)
            {
                // The locale and the language that follows go through the same prefix removal, so
                // the stored values hold only the item content.
                Name = comboBoxSalesForce_Locale.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem: ", "");
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Locale", Name);
            };
            if (comboBoxSalesForce_Language.SelectedItem != null)
            {
                Name = comboBoxSalesForce_Language.SelectedItem.ToString().Replace("System.Windows.Controls.ComboBoxItem: ", "");
                CurTemplate.addTemplateItem("UserConfig_SalesForce_Language", Name);
            };
            // PersistSetting is reached through its getInstance accessor. SaveSetting runs only
            // after every item above has been added, and an exception at any earlier step skips
            // both this save and the message.
            SelvaTor.PersistSetting.getInstance().SaveSetting();
            // The confirmation names the template by CurTemplate.Name. At this point the local
            // Name holds only the last value that was stored.
            MessageBox.Show("Configuration saved to " + CurTemplate.Name + ".",
                "Template configuration saved", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }
    }
}
