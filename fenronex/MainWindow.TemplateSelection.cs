/*
 * Fills the template editor with the settings of whichever Template the template combo box now
 * selects. The handler looks up each setting on the template by a string key through
 * getTemplateItem. A missing item becomes a default, most often an empty string. The value is then
 * written into a text box, password box, check box, radio button or combo box, group by group: the
 * EnvironmentConfig_ and UserConfig_ keys for directory, Exchange, Exchange UM, Lync, custom
 * scripts, Office 365 and Salesforce. Encrypted values pass through PasswordEncoder before they
 * reach a control. Several choices are stored as display text and are turned back into a combo box
 * index by exact string comparison, so those comparisons must follow the item order in the
 * window's markup. No state is kept outside the controls, and any control that a branch does not
 * write keeps what the previously shown template put there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Reflection;
using System.DirectoryServices.AccountManagement;
using SelvaTor;
using ZTerm.Logging;



namespace FenroNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Runs each time the template combo box selection changes and copies one Template into
        /// every editor control. The sender and event arguments are not used; all input comes from
        /// comboBoxTemplateSelection.SelectedItem. The steps run top to bottom on the window's
        /// dispatcher thread. Where two steps write the same control, the later write is the one
        /// the user sees, so moving a block can change what appears.
        /// </summary>
        private void comboBoxTemplateSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item is cast directly to Template, so the combo box is expected to hold
            // only Template objects; any other item type would make the cast throw
            // InvalidCastException, while a null selection passes through the cast and is handled
            // on the next line.
            Template t = (Template)comboBoxTemplateSelection.SelectedItem;
            // SelectedItem is null when the selection is cleared, for example while the item list
            // is being replaced; returning here leaves every control holding the values of the
            // template shown before.
            if (t == null) return;
            // The title is rebuilt from the running assembly's own name and version on every
            // selection, so it tracks both the build and the open template.
            AssemblyName assemblyname = Assembly.GetExecutingAssembly().GetName();
            Title = assemblyname.Name + " " + assemblyname.Version + " |  " + t.Name;
            // populateGroups receives the template before any field is read; the same call is made
            // again further down, after the UserConfig_Lync2010_ fields and before the Office 365
            // fields.
            populateGroups(t);

            // Environment Config

            // The core TemplateItem.Value is an object holding the stored text; read as dynamic it
            // converts and compares as the string these assignments expect.
            dynamic i = t.getTemplateItem("EnvironmentConfig_AD_NewUserADOU");
            // A missing item maps to an empty string rather than skipping the assignment, so this
            // box does not keep the previous template's OU. Every plain text box below follows
            // this same missing-means-empty rule.
            textBoxTemplate1EnvironmentConfigADOU.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_AD_UPNSuffix");
            // The UPN suffix is a key of its own; the UPN format read further down is separate,
            // and nothing in this handler joins the two.
            textBoxTemplate1ADUPNSuffix.Text = (i == null ? "" : i.Value);

            
            // The account format is stored either as one of four fixed keywords or as a free
            // pattern of percent tokens. The chain below turns a keyword into its token pattern
            // and passes anything else through unchanged.
            i = t.getTemplateItem("EnvironmentConfig_AD_UserAccountFormat");
            if (i == null)
            {
                // With no item the format box is emptied instead of keeping the last template's
                // pattern.
                textBoxTemplate1UserAccountFormat.Text = "";
            }
            else if (i.Value == "FirstNameLastName")
                {
                    // The comparisons are exact and case-sensitive, so only FirstNameLastName with
                    // this casing matches; a value such as firstnamelastname falls through to the
                    // last else and is shown as stored.
                    textBoxTemplate1UserAccountFormat.Text = "%FirstName%%LastName%";

                }
                    else  if (i.Value == "FirstnamedotLastName")
                {
                    // The keyword is matched as FirstnamedotLastName, with a lower-case n in the
                    // first part, and yields a pattern with a dot between the two tokens; a stored
                    // FirstNameDotLastName would not match and would appear verbatim.
                    textBoxTemplate1UserAccountFormat.Text = "%FirstName%.%LastName%";

                }
                    else  if (i.Value == "FirstInistialLastName")
                {
                    // The keyword is matched exactly as spelled here, FirstInistialLastName, and
                    // the pattern it yields starts with the %FirstInitial% token.
                    textBoxTemplate1UserAccountFormat.Text = "%FirstInitial%%LastName%";

                    }
                    else if (i.Value == "FirstNameLastInitial")
                    {
                        // Any value not caught above skips to the else branch and is displayed as
                        // stored. For example a value already written as %FirstName%.%LastName%
                        // appears in the box unchanged.
                        textBoxTemplate1UserAccountFormat.Text = "%FirstName%%LastInitial%";

                    }
                    else { textBoxTemplate1UserAccountFormat.Text = i.Value; }
           


            i = t.getTemplateItem("EnvironmentConfig_AD_DisplayNameFormat");
            // Display name, UPN and CN formats are shown exactly as stored, with none of the
            // keyword translation used for the account format, so the saved pattern text is what
            // the user edits.
            textBoxTemplate1DisplayNameFormat.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_AD_UPNformat");
            textBoxTemplate1UserUPNformat.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_AD_CNformat");
            textBoxTemplate1UserCNformat.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_AD_DefaultPassword");
            // The default password is stored encrypted; it is read as text first so that its
            // length can decide whether a decrypt is attempted at all.
            String defaultPassword = (i == null ? "" : i.Value);
            // A length greater than one is the test for a stored password. An empty string from a
            // missing item and a one-character value both take the else branch and clear the box;
            // a value of two or more characters goes on to decryption.
            if (defaultPassword.Length > 1)
            {
                // A fresh PasswordEncoder is made for each value and given the encrypted text
                // through EncryptedPassword before DecryptWithByteArray is called; every encrypted
                // key in this handler uses this same two-step order.
                PasswordEncoder.PasswordEncoder pe = new PasswordEncoder.PasswordEncoder();
                pe.EncryptedPassword = defaultPassword;
                try
                {
                    // Decryption can throw, for instance when the stored text does not decode with
                    // this encoder; the try keeps such a failure from ending the handler, so the
                    // fields after it still load.
                    String decryptedPassword = pe.DecryptWithByteArray();
                    // A PasswordBox takes its text only through the Password property, which is
                    // not a dependency property, so it is assigned here in code.
                    textBoxTemplate1DefaultPassword.Password = decryptedPassword;
                }
                catch (Exception)
                {
                    // The log entry carries the template name so the entry that failed can be
                    // identified. On this path the password box is not written, so it keeps
                    // whatever it held before.
                    Logger.Log("", "Cannot decrypt saved password for template: " + t.Name);
                }


            }
            else
            {
                // Clearing on the short-value path stops the previous template's default password
                // from remaining in the box when this template has none.
                textBoxTemplate1DefaultPassword.Clear();
            }


            i = t.getTemplateItem("EnvironmentConfig_AD_MustChangePassword");
            // The null test comes first, so getBooleanValue is only called on an item that exists.
            // A missing item unchecks the box rather than leaving it unchanged, unlike the True
            // and False text checks further down.
            Boolean b = (i != null && i.getBooleanValue());
            checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked = b;



            i = t.getTemplateItem("EnvironmentConfig_AD_DCselection");
            String s1 = (i == null ? "" : i.Value);
            // Only the exact text SpecifyDC selects the specify-DC option. Any other value,
            // including the empty string from a missing item, selects autodiscovery, so one of the
            // two radio buttons is checked for every template.
            if (s1 == "SpecifyDC")
            {
                radioButtonActiveDirectorySpecifyDC.IsChecked = true;
            }
            else
            {
                radioButtonActiveDirectoryDCAutodiscover.IsChecked = true;
            }

            i = t.getTemplateItem("EnvironmentConfig_AD_DC");
            // The DC name loads whichever radio button was chosen, so a template set to
            // autodiscover can still carry a saved DC name in this box.
            textBoxActiveDirectorySpecifyDC.Text = (i == null ? "" : i.Value);

            

            
            
                        
            i = t.getTemplateItem("EnvironmentConfig_ExchangeVersion");
            // A template without this item is treated as Exchange_2007, which makes the 2007 tab
            // the default view.
            String s2 = (i == null ? IdentConstants.Exchange_2007 : i.Value);
            // The combo box is selected by value, so the selection only lands on an item equal to
            // the stored string.
            comboBoxTemplate1ExchangeVersion.SelectedItem = s2;
            // The tab choice tests only for Exchange_2007, and every other value shows the 2010
            // tab. For example, a stored Exchange_2007 value picks tabItemExchange2007; any other
            // text, even one that matches no combo box item, picks tabItemExchange2010.
            tabControlTemplate1ExchangeVersion.SelectedItem = (s2 == IdentConstants.Exchange_2007 ? tabItemExchange2007 : tabItemExchange2010);

            // The tab control is switched on before the per-tab flags are set, so that only the
            // tab that matches the version ends up usable.
            tabControlTemplate1ExchangeVersion.IsEnabled = true;
            // The same test as the tab selection above is used here, so the enabled tab is always
            // the selected tab and the other version's tab cannot be opened.
            if (s2 == IdentConstants.Exchange_2007)

            {
                tabItemExchange2007.IsEnabled = true;
                tabItemExchange2010.IsEnabled = false;
            }
            else
            {
                tabItemExchange2007.IsEnabled = false;
                tabItemExchange2010.IsEnabled = true;
            }


            i = t.getTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase");
            // Both the 2007 and the 2010 fields load whatever the active version is, so switching
            // the version later shows the values already stored for the other tab.
            textBoxTemplate1Exchange2007MailboxDatabase.Text = (i == null ? "" : i.Value);
            
            i = t.getTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy");
            textBoxTemplate1Exchange2007ManagedFolderPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy");
            textBoxTemplate1Exchange2007ActiveSyncPolicy.Text = (i == null ? "" : i.Value);

            // This key is read under the name Exchange2010_Server, without the EnvironmentConfig_
            // prefix its neighbours use; a template must store it under that exact name for the
            // box to fill.
            i = t.getTemplateItem("Exchange2010_Server");
            textBoxTemplate1Exchange2010server.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase");
            textBoxTemplate1Exchange2010MailboxDatabase.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase");
            textBoxTemplate1Exchange2010ArchiveDatabase.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy");
            textBoxTemplate1Exchange2010RetentionPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy");
            textBoxTemplate1Exchange2010ActiveSyncPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy");
            textBoxTemplate1Exchange2010ManagedFolderPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Lync2010_FEserver");
            // The Lync2010 environment values that follow are plain text boxes filled under the
            // missing-means-empty rule.
            textBoxTemplate1Lync2010FEServer.Text = (i == null ? "" : i.Value);
            
            i = t.getTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy");
            textBox1Template1Lync2010ConferencingPolicy.Text = (i == null ? "" : i.Value);
            
            i = t.getTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy");
            textBoxTemplate1Lync2010ExternalAccessPolicy.Text = (i == null ? "" : i.Value);
            
            i=t.getTemplateItem("EnvironmentConfig_Lync2010_PeertoPeerAV");
            // The peer-to-peer flag is stored as the text True or False and is shown through the
            // telephony combo box: True selects index 1, False selects index 0, and any other
            // value leaves the index as it was.
            String s3 = (i == null ? "" : i.Value);

            if (s3 == "True")
            {
                comboBoxTemplate1LyncTelephony.SelectedIndex = 1;

            }
            if (s3 == "False")
            {
                comboBoxTemplate1LyncTelephony.SelectedIndex = 0;
            }

            i = t.getTemplateItem("EnvironmentConfig_Lync2010_RegistrarPool");
            // The registrar pool, SIP domain and archiving policy are free text and load as
            // stored.
            textBoxTemplate1Lync2010RegistrarPool.Text = (i == null ? "" : i.Value);



            i = t.getTemplateItem("EnvironmentConfig_Lync2010_SipDomain");
            textBoxTemplate1Lync2010SipDomain.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Lync2010_ArchivingPolicy");
            textBoxTemplate1Lync2010ArchivingPolicy.Text = (i == null ? "" : i.Value);
            
            i=t.getTemplateItem("EnvironmentConfig_Lync2010_SipAddressType");
            // A missing SIP address type falls back to the Lync_SIP_Address_type_FirstLastName
            // constant rather than to an empty string, so a selection by value is made for every
            // template.
            comboBoxTemplate1LyncSipAddressType.SelectedItem = (i == null ? IdentConstants.Lync_SIP_Address_type_FirstLastName  : i.Value);

            i=t.getTemplateItem("EnvironmentConfig_Lync2010_Telephony");
            // This assignment writes the same comboBoxTemplate1LyncTelephony control that the
            // peer-to-peer check above set by index. Because it runs later, it is the last write
            // the box receives; its value comes from the Telephony item, or from
            // Lync_Telephony_AudioVideo_DIsabled when that item is missing.
            comboBoxTemplate1LyncTelephony.SelectedItem = (i == null ? IdentConstants.Lync_Telephony_AudioVideo_DIsabled : i.Value);
            
            // Custom Scripts
            i = t.getTemplateItem("EnvironmentConfig_CustomScripts_Path");
            // The custom script path and its custom argument are plain text under the
            // missing-means-empty rule.
            textBoxtemplate1customscriptsscriptpath.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_CustomScripts_Argument");
            textBoxTemplate1CustomScriptCustomArgument.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_CustomScripts_Argument_type");
            // The argument type picks one of two radio buttons, samaccountname or custom, compared
            // case-sensitively. Any other value, including an empty one, checks neither, and the
            // buttons stay as the last template left them.
            String s4 = (i == null ? "" : i.Value);
            if (s4 == "samaccountname")
            {
                radioButtonTemplate1CustomScriptSamaccountname.IsChecked = true;
            }
            if (s4 == "custom")
            {
                radioButtonTemplate1CustomScripts.IsChecked = true;
            }

            i = t.getTemplateItem("EnvironmentConfig_CustomScripts_Sequence");
            // A missing run order defaults to the Run_At_Start constant and is selected by value.
            comboBoxTemplate1CustomScriptRunAt.SelectedItem = (i == null ? IdentConstants.Run_At_Start : i.Value);

            // User Configuration
            i = t.getTemplateItem("UserConfig_AD_Office");
            // From here the keys change from the EnvironmentConfig_ prefix to UserConfig_; the
            // directory user text boxes still follow the missing-means-empty rule.
            textBoxTemplate1Office.Text = (i == null ? "" : i.Value);
                    
            i = t.getTemplateItem("UserConfig_AD_Office");
            textBoxTemplate1Office.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_Street");
            textBoxTemplate1Street.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_City");
            textBoxTemplate1City.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_State");
            textBoxTemplate1State.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_Zip");
            textBoxTemplate1ZipCode.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_Country");
            // The country is a combo box selected by value, with an empty string as the value used
            // when the item is missing.
            comboBoxTemplate1Country.SelectedItem = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_AccountDisabled");
            // Check boxes stored as text are set only for the exact strings True and False. A
            // missing item, or any other text such as true in lower case, leaves the box as the
            // previous template set it. This two-branch pattern repeats for every text-stored flag
            // below.
            String s5 = (i == null ? "" : i.Value);
            if (s5 == "True")
            {
                checkBoxTemplate1AccountDisabled.IsChecked = true;
            }
            if (s5 == "False")
            {
                checkBoxTemplate1AccountDisabled.IsChecked = false;
            }
            
            i = t.getTemplateItem("UserConfig_AD_PasswordNeverExpires");
            // Password-never-expires follows the same True and False rule as the account-disabled
            // flag.
            String s6 = (i == null ? "" : i.Value);
            if (s6 == "True")
            {
                checkBoxTemplate1ADPasswordneverexpires.IsChecked = true;
            }
            if (s6 == "False")
            {
                checkBoxTemplate1ADPasswordneverexpires.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_AD_Company");
            textBoxTemplate1Company.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_Department");
            textBoxTemplate1Department.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_Manager");
            // The manager is kept as the stored text; this handler does not resolve it against the
            // directory.
            textBoxTemplate1Manager.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_Notes");
            textBoxTemplate1Notes.Text = (i == null ? "" : i.Value);
            
            i = t.getTemplateItem("UserConfig_AD_Fax");
            textBoxTemplate1Fax.Text = (i == null ? "" : i.Value);
            
            i = t.getTemplateItem("UserConfig_AD_IPPhone");
            textBoxTemplate1IPphone.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_UserProfilePath");
            // The profile path and logon script load as stored text with no path checks in this
            // handler.
            textBoxTemplate1ADUserProfilePath.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_Profile_Permission");
            // The profile permission defaults to Permission_Modify_Access when missing, the same
            // default the home folder permission uses further down.
            comboBoxTemplate1ProfilePermission.SelectedItem = (i == null ? IdentConstants.Permission_Modify_Access  : i.Value);

            i = t.getTemplateItem("UserConfig_AD_UserProfileLogonScript");
            textBoxTemplate1ADUserProfileLogonScript.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_RAS_Radio");
            // Remote access has three exact values, AllowAccess, DenyAccess and ThroughPolicy, and
            // each one checks its own radio button. With no match none is checked here, so the
            // previous template's choice remains.
            String s7 = (i == null ? "" : i.Value);
            if (s7 == "AllowAccess")
            {
                radioButtonTemplate1ADRASAllowAccess.IsChecked = true;
            }
            if (s7 == "DenyAccess")
            {
                radioTemplate1ADRASDenyAccess.IsChecked = true;
            }
            if (s7 == "ThroughPolicy")
            {
                radioButtonTemplate1ADRASThroughPolicy.IsChecked = true;
            }
            i = t.getTemplateItem("UserConfig_AD_departmentNumber");
            // The departmentNumber, division and employeeType fields are read with their
            // lower-case key names exactly as stored.
            textBoxTemplate1ADdepartmentNumber.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_division");
            textBoxTemplate1ADdivision.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_employeeType");
            textBoxTemplate1ADemployeeType.Text = (i == null ? "" : i.Value);


            i = t.getTemplateItem("UserConfig_AD_Webpage");
            textBoxTemplate1ADWebpage.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_HomeFolder_Drive");
            // The home drive falls back to the literal D: when the template has no drive item, and
            // it is selected by value like the other combo boxes.
            comboBoxTemplate1HomeFolderDrive.SelectedItem = (i == null ? "D:" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_Additional_SMTP");
            textBoxTemplate1ExchangeAdditonalSMTP.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_HomeFolder_Path");
            // The home folder path is stored text; the drive chosen above and this path are kept
            // in separate keys.
            textBoxTemplate1HomeFolderPath.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_AD_HomeFolder_Permission");
            // The home folder permission defaults to Permission_Modify_Access, matching the
            // profile permission default above.
            comboBoxTemplate1HomeFolderPermission.SelectedItem = (i == null ? IdentConstants.Permission_Modify_Access: i.Value);


            i = t.getTemplateItem("UserConfig_Exchange_HiddenFromGAL");
            // Hidden-from-GAL uses the True and False text rule, so an absent item leaves the box
            // as it was.
            String s8 = (i == null ? "" : i.Value);
            if (s8 == "True")
            {
                checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked = true;
            }
            if (s8 == "False")
            {
                checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto");
            // The full access, send-as and forward-to fields hold the stored text; nothing here
            // checks that the named recipients exist.
            textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_GrantSendasPermissionto");
            textBoxTemplate1GrantThispermission.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_Forwardto");
            textBoxTemplate1Forwardto.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox");
            // Deliver-to-both is a separate flag from the forward-to address above and follows the
            // True and False text rule on its own.
            String s9 = (i == null ? "" : i.Value);
            if (s9 == "True")
            {
                checkBoxTemplate1delivermessagetoboth.IsChecked = true;
            }
            if (s9 == "False")
            {
                checkBoxTemplate1delivermessagetoboth.IsChecked = false;
            }
                        
            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute1");
            // The fifteen custom attributes map one to one: CustomAttribute1 through
            // CustomAttribute15 each go to the box with the same number. A further attribute would
            // need both its own key read here and a matching box.
            textBoxTemplate1ExchangeCustomAttribute1.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute2");
            textBoxTemplate1ExchangeCustomAttribute2.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute3");
            textBoxTemplate1ExchangeCustomAttribute3.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute4");
            textBoxTemplate1ExchangeCustomAttribute4.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute5");
            textBoxTemplate1ExchangeCustomAttribute5.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute6");
            textBoxTemplate1ExchangeCustomAttribute6.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute7");
            textBoxTemplate1ExchangeCustomAttribute7.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute8");
            textBoxTemplate1ExchangeCustomAttribute8.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute9");
            textBoxTemplate1ExchangeCustomAttribute9.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute10");
            textBoxTemplate1ExchangeCustomAttribute10.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute11");
            textBoxTemplate1ExchangeCustomAttribute11.Text = (i == null ? "" : i.Value);


            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute12");
            textBoxTemplate1ExchangeCustomAttribute12.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute13");
            textBoxTemplate1ExchangeCustomAttribute13.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute14");
            textBoxTemplate1ExchangeCustomAttribute14.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_CustomAttribute15");
            textBoxTemplate1ExchangeCustomAttribute15.Text = (i == null ? "" : i.Value);

            //   Exchange UM
            i = t.getTemplateItem("UserConfig_ExchangeUM_Enabled");
            // The Exchange UM enabled flag uses the True and False text rule, like the UM feature
            // flags after it.
            String s10 = (i == null ? "" : i.Value);
            if (s10 == "True")
            {
                CheckBoxExchangeUMEnabled.IsChecked = true;
            }
            if (s10 == "False")
            {
                CheckBoxExchangeUMEnabled.IsChecked = false;
            }
         
            i = t.getTemplateItem("UserConfig_ExchangeUM_MailboxPolicy");
            // The mailbox policy, extensions, notify address and pilot number are plain UM text
            // fields.
            TextBoxUMMailboxPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_ExchangeUM_Extensions");
            TextBoxExchangeUMExtension.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_ExchangeUM_NotifyEmail");
            TextBoxExchangeUMNotifyEmail.Text = (i == null ? "" : i.Value);
                        
            i = t.getTemplateItem("UserConfig_ExchangeUM_PilotNumber");
            TextBoxExchangeUMPilotNumber.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_ExchangeUM_PIN");
            // The UM PIN is read as plain text into an ordinary TextBox and does not go through
            // the PasswordEncoder step used for the passwords.
            TextBoxExchangeUMPIN.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_ExchangeUM_PINExpired");
            // PIN-expired follows the True and False text rule; an absent item keeps the previous
            // check state.
            String s11 = (i == null ? "" : i.Value);
            if (s11 == "True")
            {
                CheckBoxExchangeUMPINExpired.IsChecked = true;
            }
            if (s11 == "False")
            {
                CheckBoxExchangeUMPINExpired.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier");
            TextBoxExchangeUMSIPResourceIdentifier.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers");
            TextBoxExchangeUMAirSyncNumber.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers");
            // Each UM feature flag from here down to the SMS option has its own string variable
            // and repeats the True and False rule, so any one flag can be changed without
            // affecting the others.
            String s12 = (i == null ? "" : i.Value);
            if (s12 == "True")
            {
                CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked = true;
            }
            if (s12 == "False")
            {
                CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages");
            String s13 = (i == null ? "" : i.Value);
            if (s13 == "True")
            {
                CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked = true;
            }
            if (s13 == "False")
            {
                CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled");
            String s14 = (i == null ? "" : i.Value);
            if (s14 == "True")
            {
                CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked = true;
            }
            if (s14 == "False")
            {
                CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled");
            String s15 = (i == null ? "" : i.Value);
            if (s15 == "True")
            {
                CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked = true;
            }
            if (s15 == "False")
            {
                CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_FaxEnabled");
            String s16 = (i == null ? "" : i.Value);
            if (s16 == "True")
            {
                CheckBoxExchangeUMFaxEnabled.IsChecked = true;
            }
            if (s16 == "False")
            {
                CheckBoxExchangeUMFaxEnabled.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled");
            String s17 = (i == null ? "" : i.Value);
            if (s17 == "True")
            {
                CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked = true;
            }
            if (s17 == "False")
            {
                CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_OperatorNumber");
            // The operator number is free text placed between the UM check boxes; it is not tied
            // to any of the flags around it.
            TextBoxExchangeUMOperatorNumber.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled");
            String s18 = (i == null ? "" : i.Value);
            if (s18 == "True")
            {
                CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked = true;
            }
            if (s18 == "False")
            {
                CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled");
            String s19 = (i == null ? "" : i.Value);
            if (s19 == "True")
            {
                CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked = true;
            }
            if (s19 == "False")
            {
                CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled");
            String s20 = (i == null ? "" : i.Value);
            if (s20 == "True")
            {
                CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked = true;
            }
            if (s20 == "False")
            {
                CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled");
            String s21 = (i == null ? "" : i.Value);
            if (s21 == "True")
            {
                CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked = true;
            }
            if (s21 == "False")
            {
                CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption");
            ComboBoxUMSMSNotificationOption.SelectedItem = (i == null ? "UserConfig_ExchangeUM_UMSMSNotificationOption" : i.Value);


            i = t.getTemplateItem("UserConfig_Exchange_IssueWarningAt");
            // Quota and retention values are kept as text in this handler; no number parsing
            // happens here, so units and format are whatever was stored.
            textBoxTemplate1ExchangeIssueWarningAt.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_ProhibitSendAt");
            textBoxTemplate1ExchangeProhibitSendAt.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt");
            textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor");
            textBoxTemplate1ExchangeKeepDeletedItemsfor.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_Clientversionpolicy");
            // The Lync2010 user policy names, the line URIs and the SIP address are free text
            // under the missing-means-empty rule.
            textBoxTemplate1ClientVersionPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_PINPolicy");
            textBoxTemplate1PINPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_LocationPolicy");
            textBoxTemplate1LocationPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_ClientPolicy");
            textBoxTemplate1ClientPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_DialPlan");
            textBoxTemplate1DialPlan.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_VoicePolicy");
            textBoxTemplate1VoicePolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_LineURI");
            textBoxTemplate1LineURI.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_LineServerURI");
            textBoxTemplate1LineServerURI.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_PrivateLine");
            textBoxTemplate1PrivateLine.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Lync2010_CustomSIPAddress");
            textBoxTemplate1SIPAddress.Text = (i == null ? "" : i.Value);

            // The second populateGroups call uses the same template and sits after every
            // UserConfig_ text field above and before the Office 365 block.
            populateGroups(t);

            //   Office 365 Tab

            i = t.getTemplateItem("UserConfig_Office365_AccountSkuId");
            // The Office 365 keys mix prefixes: the SKU, department, address and mailbox fields
            // use UserConfig_, while the UPN, admin ID and admin password use EnvironmentConfig_.
            textBoxTemplate1Office365AccountSkuId.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Office365_UPN");
            textBoxTemplate1Office365UPN.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Office365_UserID");
            textBoxTemplate1Office365AdminID.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_Office365_PW");
            // The admin password is stored encrypted, like the directory default password, and
            // goes through the same length test before any decrypt is attempted.
            String adminPW = (i == null ? "" : i.Value);
            // Same length rule as the directory password: only values longer than one character
            // are decrypted. A decrypt failure is logged so the later fields still load.
            if (adminPW.Length > 1)
            {
                PasswordEncoder.PasswordEncoder pe = new PasswordEncoder.PasswordEncoder();
                pe.EncryptedPassword = adminPW;
                // Like the default password, when nothing is stored the box is cleared, so the
                // previous template's admin password does not carry over.
                try
                {
                    String decryptedAdminPW = pe.DecryptWithByteArray();
                    textBoxTemplate1Office365AdminPassword.Password = decryptedAdminPW;
                }
                catch (Exception)
                {
                    // On a failed decrypt the box is cleared before the failure is logged, so an
                    // admin password from the previous template does not stay in the box.
                    textBoxTemplate1Office365AdminPassword.Clear();
                    Logger.Log("", "Cannot decrypt saved password for template: " + t.Name);
                }
            }
            else
            {
                textBoxTemplate1Office365AdminPassword.Clear();
            }

            i = t.getTemplateItem("UserConfig_Office365_Department");
            textBoxTemplate1Office365Department.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_Office");
            textBoxtextBoxTemplate1Office365Office.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_Fax");
            textBoxTemplate1Office365Fax.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_Street");
            textBoxTemplate1Office365Street.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_City");
            textBoxTemplate1Office365City.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_Zip");
            textBoxTemplate1Office365Zip.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_State");
            textBoxTemplate1Office365State.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_UsageLocation");
            // The usage location defaults to the Office365_Usage_Location_US constant when missing
            // and is selected by value.
            comboBoxTemplate1Office365UsageLocation.SelectedItem = (i == null ? IdentConstants.Office365_Usage_Location_US : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_AlternateEmailAddress");
            textBoxTemplate1Office365AlternateEmail.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_ForceChangePassword");
            // Force-change-password and password-never-expires follow the True and False text rule
            // independently, so a template may set both.
            String s22 = (i == null ? "" : i.Value);
            if (s22 == "True")
            {
                checkBoxTemplate1Office36ForceChangePassword.IsChecked = true;

            }
            if (s22 == "False")
            {
                checkBoxTemplate1Office36ForceChangePassword.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_Office365_PasswordNeverExpires");
            String s23 = (i == null ? "" : i.Value);
            if (s23 == "True")
            {
                checkBoxTemplate1Office365PasswordNeverExpires.IsChecked = true;

            }
            if (s23 == "False")
            {
                checkBoxTemplate1Office365PasswordNeverExpires.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_Office365_ManagerUPN");
            textBoxTemplate1Office365ManagerUPN.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_AdditionalSMTPAddress");
            textBoxTemplate1Office365AdditionalSMTPAddress.Text = (i == null ? "" : i.Value);


            i = t.getTemplateItem("UserConfig_Office365_ActiveSyncPolicy");
            textBoxTemplate1Office365ASPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_RententionPolicy");
            textBoxTemplate1Office365RententionPolicy.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_ForwardTo");
            textBoxTemplate1Office365Forwardto.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_GrantSendOnBehalfTo");
            textBoxTemplate1Office365GrantSendOnBehalfTo.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_GrantMailboxPermissionTo");
            textBoxTemplate1GrantMailboxPermissionto.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_AccessRights");
            // The access rights default to the Office365_Access_Right_Full_Access constant when
            // the item is missing.
            comboBoxTemplate1Office365AccessRights.SelectedItem = (i == null ? IdentConstants.Office365_Access_Right_Full_Access : i.Value);

            i = t.getTemplateItem("UserConfig_Office365_ArchiveMailbox");
            String s24 = (i == null ? "" : i.Value);
            // The archive mailbox flag uses the True and False rule; an absent item keeps the
            // previous check state.
            if (s24 == "True")
            {
                checkBoxArchiveMailboxEnable.IsChecked = true;

            }
            if (s24 == "False")
            {
                checkBoxArchiveMailboxEnable.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_Office365_DefaultPassword");
            String defaultPassword1 = (i == null ? "" : i.Value);
            // The Office 365 default password uses the same length test as the others, but there
            // is no else branch here, so a blank or one-character value leaves the password box as
            // it was.
            if (defaultPassword1.Length > 1)
            {
                PasswordEncoder.PasswordEncoder pe = new PasswordEncoder.PasswordEncoder();
                pe.EncryptedPassword = defaultPassword1;
                // No try surrounds this decrypt, so an exception here leaves the handler and none
                // of the Salesforce fields below are loaded for this template.
                String decryptedPassword = pe.DecryptWithByteArray();
                PasswordBoxTemplate1Office365DefaultPassword.Password = decryptedPassword;
            }

            //   Salesforce.com Tab

            //   API Configurations

            i = t.getTemplateItem("EnvironmentConfig_SalesForce_AdminUserName");
            // The Salesforce admin user name is plain text; the password and security token that
            // follow are stored encrypted.
            textBoxSalesForce_AdminUserName.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("EnvironmentConfig_SalesForce_AdminPassword");
            String ipassword = (i == null ? "" : i.Value);
            // The Salesforce admin password follows the same decrypt steps as the Office 365
            // default password, with no else branch and no catch around the call.
            if (ipassword.Length > 1)
            {
                PasswordEncoder.PasswordEncoder pe = new PasswordEncoder.PasswordEncoder();
                pe.EncryptedPassword = ipassword;
                String decryptedPassword = pe.DecryptWithByteArray();
                PasswordBoxSalesForce_AdminPassword.Password = decryptedPassword;
            }

            i = t.getTemplateItem("EnvironmentConfig_SalesForce_AdminSecurityToken");
            String isecuritytoken = (i == null ? "" : i.Value);
            // The security token is decrypted in the same way, but the result goes into a
            // TextBox's Text rather than into a PasswordBox.
            if (isecuritytoken.Length > 1)
            {
                PasswordEncoder.PasswordEncoder pe = new PasswordEncoder.PasswordEncoder();
                pe.EncryptedPassword = isecuritytoken;
                String decryptedsecuritytoken = pe.DecryptWithByteArray();
                textBoxSalesForce_AdminSecurityToken.Text = decryptedsecuritytoken;
            }


            i = t.getTemplateItem("UserConfig_SalesForce_AliasFormat");
            // The alias format defaults to the SalesForce_AliasFormat_Custom constant and is
            // selected by value, unlike the format fields below, which are selected by index.
            comboBoxSalesForce_AliasFormat.SelectedItem = (i == null ? IdentConstants.SalesForce_AliasFormat_Custom  : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_EmailFormat");
            // The stored format is compared with the text ComboBoxItem.ToString returns: the type
            // name, a colon and a space, then the item content. The mapping takes index 0 as
            // Custom, 1 as Use Exchange Email Address and 2 as Use Office 365 Email Address, so
            // the combo box items must keep that order.
            String s25 = (i == null ? "" : i.Value);
            if (s25 == "System.Windows.Controls.ComboBoxItem: Custom")
            {
                comboBoxSalesForce_EmailFormat.SelectedIndex = 0;
            }
            if (s25 == "System.Windows.Controls.ComboBoxItem: Use Exchange Email Address")
            {
                comboBoxSalesForce_EmailFormat.SelectedIndex = 1;
            }
            if (s25 == "System.Windows.Controls.ComboBoxItem: Use Office 365 Email Address")
            {
                comboBoxSalesForce_EmailFormat.SelectedIndex = 2;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_UsernameFormat");
            // The username format uses the same three texts and the same 0 to 2 indexes as the
            // email format, so both combo boxes need items in that order.
            String s26 = (i == null ? "" : i.Value);
            if (s26 == "System.Windows.Controls.ComboBoxItem: Custom")
            {
                comboBoxSalesForce_UsernameFormat.SelectedIndex = 0;
            }
            if (s26 == "System.Windows.Controls.ComboBoxItem: Use Exchange Email Address")
            {
                comboBoxSalesForce_UsernameFormat.SelectedIndex = 1;
            }
            if (s26 == "System.Windows.Controls.ComboBoxItem: Use Office 365 Email Address")
            {
                comboBoxSalesForce_UsernameFormat.SelectedIndex = 2;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_CommunityNicknameFormat");
            // The community nickname format has five texts mapped to indexes 0 to 4. For example,
            // the text ending in Use FirstName.LastName_CompanyName selects index 2.
            String s27 = (i == null ? "" : i.Value);
            if (s27 == "System.Windows.Controls.ComboBoxItem: Custom")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 0;
            }
            if (s27 == "System.Windows.Controls.ComboBoxItem: Use SamAccountName/unique username_CompanyName")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 1;
            }
            if (s27 == "System.Windows.Controls.ComboBoxItem: Use FirstName.LastName_CompanyName")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 2;
            }
            if (s27 == "System.Windows.Controls.ComboBoxItem: Use FirstInitialLastName_CompanyName")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 3;
            }
            if (s27 == "System.Windows.Controls.ComboBoxItem: Use FirstNameLastName_CompanyName")
            {
                comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex = 4;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_PasswordSetting");
            // The password setting has two options: generate-and-notify is index 0 and Set Default
            // Password is index 1; any other value leaves the index unchanged.
            String s28 = (i == null ? "" : i.Value);
            if (s28 == "System.Windows.Controls.ComboBoxItem: Generate new password and notify user")
            {
                comboBoxSalesForce_PasswordSetting.SelectedIndex = 0;
            }
            if (s28 == "System.Windows.Controls.ComboBoxItem: Set Default Password")
            {
                comboBoxSalesForce_PasswordSetting.SelectedIndex = 1;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_Alias");
            textBoxSalesForce_Alias.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Email");
            textBoxSalesForce_Email.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Username");
            textBoxSalesForce_Username.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_CommunityNickname");
            textBoxSalesForce_CommunityNickname.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Password");
            // The user's default password is decrypted like the admin password above, again with
            // no else branch and no catch.
            String spassword = (i == null ? "" : i.Value);
            if (spassword.Length > 1)
            {
                PasswordEncoder.PasswordEncoder pe = new PasswordEncoder.PasswordEncoder();
                pe.EncryptedPassword = spassword;
                String decryptedPassword = pe.DecryptWithByteArray();
                PasswordBoxSalesForce_Password.Password = decryptedPassword;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_EmployeeNumber");
            textBoxSalesForce_EmployeeNumber.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_PhoneExtension");
            textBoxSalesForce_PhoneExtension.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Company");
            textBoxSalesForce_Company.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Department");
            textBoxSalesForce_Department.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Division");
            textBoxSalesForce_Division.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Role");
            textBoxSalesForce_Role.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Profile");
            textBoxSalesForce_Profile.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Fax");
            textBoxSalesForce_Fax.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_ActiveUser");
            // The active-user flag uses the True and False text rule; an absent item keeps the
            // previous check state.
            String s29 = (i == null ? "" : i.Value);
            if (s29 == "True")
            {
                checkBoxSalesForce_ActiveUser.IsChecked = true;

            }
            if (s29 == "False")
            {
                checkBoxSalesForce_ActiveUser.IsChecked = false;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_Street");
            textBoxSalesForce_Street.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_City");
            textBoxSalesForce_City.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_State");
            textBoxSalesForce_State.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Zip");
            textBoxSalesForce_Zip.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_Country");
            // Country is a plain text box here, unlike the directory country above, which is a
            // combo box selected by value.
            textBoxSalesForce_Country.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_FederationID");
            textBoxSalesForce_FederationID.Text = (i == null ? "" : i.Value);

            i = t.getTemplateItem("UserConfig_SalesForce_EmailEncoding");
            // Email encoding also uses the ComboBoxItem text form. Ten encodings map to indexes 0
            // through 9; for example, a stored value ending in Japanese (EUC) selects index 4.
            String s30 = (i == null ? "" : i.Value);
            if (s30 == "System.Windows.Controls.ComboBoxItem: Unicode (UTF-8)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 0;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: General US & Western Europe (ISO-8859-1, ISO-LATIN-1)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 1;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: Japanese (Shift-JIS)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 2;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: Japanese (JIS)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 3;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: Japanese (EUC)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 4;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: Korean (ks_c_5601-1987)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 5;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: Traditional Chinese (Big5)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 6;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: Simplified Chinese (GB2312)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 7;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: Traditional Chinese Hong Kong (Big5-HKSCS)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 8;
            }
            if (s30 == "System.Windows.Controls.ComboBoxItem: Japanese (Shift-JIS_2004)")
            {
                comboBoxSalesForce_EmailEncoding.SelectedIndex = 9;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_TimeZone");
            // Time zones are stored as their display text without the ComboBoxItem prefix and map
            // to indexes 0 through 86, listed from the largest offset, +13:45, down to -11:00. For
            // example, (GMT+09:00) Japan Standard Time (Asia/Tokyo) selects index 14. Every if is
            // tested even after a match; the strings are distinct, so at most one fires, and an
            // unknown zone leaves the previous selection.
            String s31 = (i == null ? "" : i.Value);
            if (s31 == "(GMT+13:45) Chatham Daylight Time (Pacific/Chatham)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 0;
            }
            if (s31 == "(GMT+13:00) New Zealand Daylight Time (Pacific/Auckland)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 1;
            }
            if (s31 == "(GMT+13:00) Phoenix Islands Time (Pacific/Enderbury)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 2;
            }
            if (s31 == "(GMT+13:00) Tonga Time (Pacific/Tongatapu)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 3;
            }
            if (s31 == "(GMT+12:00) Magadan Time (Asia/Kamchatka)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 4;
            }
            if (s31 == "(GMT+12:00) Fiji Time (Pacific/Fiji)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 5;
            }
            // The label includes the half-hour offset, +11:30, so a stored value must carry the
            // same offset text to reach index 6.
            if (s31 == "(GMT+11:30) Norfolk Islands Time (Pacific/Norfolk)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 6;
            }
            if (s31 == "(GMT+11:00) Lord Howe Daylight Time (Australia/Lord_Howe)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 7;
            }
            if (s31 == "(GMT+11:00) Australian Eastern Daylight Time (Australia/Sydney)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 8;
            }
            if (s31 == "(GMT+11:00) Solomon Islands Time (Pacific/Guadalcanal)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 9;
            }
            if (s31 == "(GMT+10:30) Australian Central Daylight Time (Australia/Adelaide)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 10;
            }
            if (s31 == "(GMT+10:00) Australian Eastern Standard Time (Australia/Brisbane)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 11;
            }
            if (s31 == "(GMT+09:30) Australian Central Standard Time (Australia/Darwin)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 12;
            }
            if (s31 == "(GMT+09:00) Korean Standard Time (Asia/Seoul)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 13;
            }
            if (s31 == "(GMT+09:00) Japan Standard Time (Asia/Tokyo)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 14;
            }
            if (s31 == "(GMT+08:00) Hong Kong Time (Asia/Hong_Kong)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 15;
            }
            if (s31 == "(GMT+08:00) Malaysia Time (Asia/Kuala_Lumpur)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 16;
            }
            if (s31 == "(GMT+08:00) Philippine Time (Asia/Manila)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 17;
            }
            if (s31 == "(GMT+08:00) China Standard Time (Asia/Shanghai)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 18;
            }
            if (s31 == "(GMT+08:00) Singapore Standard Time (Asia/Singapore)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 19;
            }
            if (s31 == "(GMT+08:00) Taipei Standard Time (Asia/Taipei)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 20;
            }
            if (s31 == "(GMT+08:00) Australian Western Standard Time (Australia/Perth)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 21;
            }
            if (s31 == "(GMT+07:00) Indochina Time (Asia/Bangkok)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 22;
            }
            if (s31 == "(GMT+07:00) Western Indonesia Time (Asia/Jakarta)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 23;
            }
            if (s31 == "(GMT+07:00) Indochina Time (Asia/Saigon)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 24;
            }
            if (s31 == "(GMT+06:30) Myanmar Time (Asia/Rangoon)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 25;
            }
            // Zone IDs such as Asia/Dacca, Asia/Katmandu, Asia/Calcutta, Asia/Saigon and
            // Asia/Rangoon are matched only with the spellings written here; a stored value using
            // any other spelling of the same zone selects nothing.
            if (s31 == "(GMT+06:00) Bangladesh Time (Asia/Dacca)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 26;
            }
            if (s31 == "(GMT+06:00) Yekaterinburg Time (Asia/Yekaterinburg)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 27;
            }
            if (s31 == "(GMT+05:45) Nepal Time (Asia/Katmandu)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 28;
            }
            if (s31 == "(GMT+05:30) India Standard Time (Asia/Calcutta)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 29;
            }
            // Asia/Colombo carries the same India Standard Time label as Asia/Calcutta, so the two
            // are told apart only by the ID in brackets, which gives indexes 29 and 30.
            if (s31 == "(GMT+05:30) India Standard Time (Asia/Colombo)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 30;
            }
            if (s31 == "(GMT+05:00) Pakistan Time (Asia/Karachi)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 31;
            }
            if (s31 == "(GMT+05:00) Uzbekistan Time (Asia/Tashkent)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 32;
            }
            if (s31 == "(GMT+04:30) Afghanistan Time (Asia/Kabul)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 33;
            }
            if (s31 == "(GMT+04:00) Gulf Standard Time (Asia/Dubai)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 34;
            }
            if (s31 == "(GMT+04:00) Georgia Time (Asia/Tbilisi)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 35;
            }
            if (s31 == "(GMT+04:00) Moscow Standard Time (Europe/Moscow)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 36;
            }
            if (s31 == "(GMT+03:30) Iran Standard Time (Asia/Tehran)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 37;
            }
            if (s31 == "(GMT+03:00) East Africa Time (Africa/Nairobi)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 38;
            }
            if (s31 == "(GMT+03:00) Arabian Standard Time (Asia/Baghdad)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 39;
            }
            // The three Arabian Standard Time entries differ only in city: Baghdad is 39, Kuwait
            // is 40 and Riyadh is 41.
            if (s31 == "(GMT+03:00) Arabian Standard Time (Asia/Kuwait)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 40;
            }
            if (s31 == "(GMT+03:00) Arabian Standard Time (Asia/Riyadh)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 41;
            }
            if (s31 == "(GMT+03:00) Eastern European Time (Europe/Minsk)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 42;
            }
            if (s31 == "(GMT+02:00) Eastern European Time (Africa/Cairo)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 43;
            }
            if (s31 == "(GMT+02:00) South Africa Standard Time (Africa/Johannesburg)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 44;
            }
            if (s31 == "(GMT+02:00) Israel Standard Time (Asia/Jerusalem)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 45;
            }
            if (s31 == "(GMT+02:00) Eastern European Time (Europe/Athens)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 46;
            }
            if (s31 == "(GMT+02:00) Eastern European Time (Europe/Bucharest)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 47;
            }
            if (s31 == "(GMT+02:00) Eastern European Time (Europe/Helsinki)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 48;
            }
            if (s31 == "(GMT+02:00) Eastern European Time (Europe/Istanbul)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 49;
            }
            if (s31 == "(GMT+01:00) Central European Time (Africa/Algiers)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 50;
            }
            if (s31 == "(GMT+01:00) Central European Time (Europe/Amsterdam)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 51;
            }
            if (s31 == "(GMT+01:00) Central European Time (Europe/Berlin)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 52;
            }
            if (s31 == "(GMT+01:00) Central European Time (Europe/Brussels)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 53;
            }
            if (s31 == "(GMT+01:00) Central European Time (Europe/Paris)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 54;
            }
            if (s31 == "(GMT+01:00) Central European Time (Europe/Prague)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 55;
            }
            if (s31 == "(GMT+01:00) Central European Time (Europe/Rome)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 56;
            }
            if (s31 == "(GMT+00:00) Greenwich Mean Time (Europe/Dublin)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 57;
            }
            if (s31 == "(GMT+00:00) Western European Time (Europe/Lisbon)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 58;
            }
            if (s31 == "(GMT+00:00) Greenwich Mean Time (Europe/London)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 59;
            }
            // The plain GMT entry is index 60 and follows the three +00:00 city entries, Dublin,
            // Lisbon and London.
            if (s31 == "(GMT+00:00) Greenwich Mean Time (GMT)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 60;
            }
            if (s31 == "(GMT-01:00) Cape Verde Time (Atlantic/Cape_Verde)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 61;
            }
            // Daylight and summer labels such as this one are fixed text; a value stored under the
            // standard-time name of the same zone would match none of these branches.
            if (s31 == "(GMT-02:00) Brasilia Summer Time (America/Sao_Paulo)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 62;
            }
            if (s31 == "(GMT-02:00) South Georgia Time (Atlantic/South_Georgia)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 63;
            }
            // The -02:30 entry sits after both -02:00 entries, which keeps the list in descending
            // offset order.
            if (s31 == "(GMT-02:30) Newfoundland Daylight Time (America/St_Johns)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 64;
            }
            if (s31 == "(GMT-03:00) Argentina Time (America/Buenos_Aires)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 65;
            }
            if (s31 == "(GMT-03:00) Atlantic Daylight Time (America/Halifax)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 66;
            }
            if (s31 == "(GMT-03:00) Chile Summer Time (America/Santiago)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 67;
            }
            if (s31 == "(GMT-03:00) Atlantic Daylight Time (Atlantic/Bermuda)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 68;
            }
            if (s31 == "(GMT-04:00) Eastern Daylight Time (America/Indianapolis)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 69;
            }
            if (s31 == "(GMT-04:00) Eastern Daylight Time (America/New_York)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 70;
            }
            if (s31 == "(GMT-04:00) Atlantic Standard Time (America/Puerto_Rico)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 71;
            }
            if (s31 == "(GMT-04:30) Venezuela Time (America/Caracas)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 72;
            }
            if (s31 == "(GMT-05:00) Colombia Time (America/Bogota)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 73;
            }
            if (s31 == "(GMT-05:00) Central Daylight Time (America/Chicago)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 74;
            }
            if (s31 == "(GMT-05:00) Peru Time (America/Lima)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 75;
            }
            if (s31 == "(GMT-05:00) Eastern Standard Time (America/Panama)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 76;
            }
            if (s31 == "(GMT-06:00) Mountain Daylight Time (America/Denver)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 77;
            }
            if (s31 == "(GMT-06:00) Central Standard Time (America/El_Salvador)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 78;
            }
            if (s31 == "(GMT-06:00) Central Standard Time (America/Mexico_City)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 79;
            }
            if (s31 == "(GMT-07:00) Pacific Daylight Time (America/Los_Angeles)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 80;
            }
            if (s31 == "(GMT-07:00) Mountain Standard Time (America/Phoenix)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 81;
            }
            if (s31 == "(GMT-07:00) Pacific Daylight Time (America/Tijuana)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 82;
            }
            if (s31 == "(GMT-08:00) Alaska Daylight Time (America/Anchorage)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 83;
            }
            if (s31 == "(GMT-10:00) Hawaii-Aleutian Standard Time (Pacific/Honolulu)")
            {
                // Only two entries lie below -10:00, Niue and Pago_Pago, and they close the list
                // at indexes 85 and 86.
                comboBoxSalesForce_TimeZone.SelectedIndex = 84;
            }
            if (s31 == "(GMT-11:00) Niue Time (Pacific/Niue)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 85;
            }
            if (s31 == "(GMT-11:00) Samoa Standard Time (Pacific/Pago_Pago)")
            {
                comboBoxSalesForce_TimeZone.SelectedIndex = 86;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_Locale");
            String s32 = (i == null ? "" : i.Value);
            // Locales are matched by their display text, the language followed by the region in
            // brackets, and map to indexes 0 through 120 in the order of the comparisons below.
            // For example, English (United States) selects index 43. An unknown locale leaves the
            // previous selection.
            if (s32 == "Arabic (Bahrain)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 0;
            }
            if (s32 == "Arabic (Egypt)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 1;
            }
            if (s32 == "Arabic (Jordan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 2;
            }
            if (s32 == "Arabic (Kuwait)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 3;
            }
            if (s32 == "Arabic (Lebanon)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 4;
            }
            if (s32 == "Arabic (Qatar)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 5;
            }
            if (s32 == "Arabic (Saudi Arabia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 6;
            }
            if (s32 == "Arabic (United Arab Emirates)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 7;
            }
            if (s32 == "Armenian (Armenia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 8;
            }
            if (s32 == "Azerbaijani (Azerbaijan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 9;
            }
            if (s32 == "Basque (Spain)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 10;
            }
            if (s32 == "Belarusian (Belarus)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 11;
            }
            if (s32 == "Bengali (Bangladesh)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 12;
            }
            if (s32 == "Bosnian (Bosnia and Herzegovina)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 13;
            }
            if (s32 == "Bulgarian (Bulgaria)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 14;
            }
            if (s32 == "Catalan (Spain)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 15;
            }
            if (s32 == "Chinese (China)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 16;
            }
            if (s32 == "Chinese (Hong Kong SAR China)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 17;
            }
            if (s32 == "Chinese (Macau SAR China)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 18;
            }
            if (s32 == "Chinese (Singapore)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 19;
            }
            if (s32 == "Chinese (Taiwan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 20;
            }
            if (s32 == "Croatian (Croatia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 21;
            }
            if (s32 == "Czech (Czech Republic)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 22;
            }
            if (s32 == "Danish (Denmark)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 23;
            }
            if (s32 == "Dutch (Belgium)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 24;
            }
            if (s32 == "Dutch (Netherlands)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 25;
            }
            if (s32 == "Dutch (Suriname)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 26;
            }
            if (s32 == "English (Australia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 27;
            }
            if (s32 == "English (Barbados)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 28;
            }
            if (s32 == "English (Bermuda)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 29;
            }
            if (s32 == "English (Canada)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 30;
            }
            if (s32 == "English (Ghana)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 31;
            }
            if (s32 == "English (India)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 32;
            }
            if (s32 == "English (Indonesia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 33;
            }
            if (s32 == "English (Ireland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 34;
            }
            if (s32 == "English (Malaysia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 35;
            }
            if (s32 == "English (New Zealand)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 36;
            }
            if (s32 == "English (Nigeria)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 37;
            }
            if (s32 == "English (Pakistan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 38;
            }
            if (s32 == "English (Philippines)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 39;
            }
            if (s32 == "English (Singapore)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 40;
            }
            if (s32 == "English (South Africa)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 41;
            }
            if (s32 == "English (United Kingdom)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 42;
            }
            // English (United States) is compared with exact spacing and brackets; a value such as
            // English (US) would match no branch.
            if (s32 == "English (United States)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 43;
            }
            if (s32 == "Estonian (Estonia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 44;
            }
            if (s32 == "Finnish (Finland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 45;
            }
            if (s32 == "French (Belgium)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 46;
            }
            if (s32 == "French (Canada)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 47;
            }
            if (s32 == "French (France)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 48;
            }
            if (s32 == "French (Luxembourg)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 49;
            }
            if (s32 == "French (Monaco)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 50;
            }
            if (s32 == "French (Switzerland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 51;
            }
            if (s32 == "Georgian (Georgia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 52;
            }
            if (s32 == "German (Austria)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 53;
            }
            if (s32 == "German (Germany)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 54;
            }
            if (s32 == "German (Luxembourg)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 55;
            }
            if (s32 == "German (Switzerland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 56;
            }
            if (s32 == "Greek (Greece)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 57;
            }
            if (s32 == "Hebrew (Israel)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 58;
            }
            if (s32 == "Hindi (India)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 59;
            }
            if (s32 == "Hungarian (Hungary)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 60;
            }
            if (s32 == "Icelandic (Iceland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 61;
            }
            if (s32 == "Indonesian (Indonesia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 62;
            }
            if (s32 == "Irish (Ireland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 63;
            }
            if (s32 == "Italian (Italy)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 64;
            }
            if (s32 == "Italian (Switzerland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 65;
            }
            if (s32 == "Japanese (Japan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 66;
            }
            if (s32 == "Kazakh (Kazakhstan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 67;
            }
            if (s32 == "Khmer (Cambodia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 68;
            }
            if (s32 == "Kirghiz (Kyrgyzstan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 69;
            }
            if (s32 == "Korean (South Korea)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 70;
            }
            if (s32 == "Latvian (Latvia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 71;
            }
            if (s32 == "Lithuanian (Lithuania)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 72;
            }
            if (s32 == "Luxembourgish (Luxembourg)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 73;
            }
            if (s32 == "Macedonian (Macedonia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 74;
            }
            if (s32 == "Malay (Brunei)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 75;
            }
            if (s32 == "Malay (Malaysia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 76;
            }
            if (s32 == "Maltese (Malta)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 77;
            }
            if (s32 == "Montenegrin (Montenegro)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 78;
            }
            if (s32 == "Norwegian (Norway)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 79;
            }
            if (s32 == "Polish (Poland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 80;
            }
            if (s32 == "Portuguese (Angola)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 81;
            }
            if (s32 == "Portuguese (Brazil)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 82;
            }
            if (s32 == "Portuguese (Portugal)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 83;
            }
            if (s32 == "Romanian (Moldova)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 84;
            }
            if (s32 == "Romanian (Romania)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 85;
            }
            if (s32 == "Romansh (Switzerland)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 86;
            }
            if (s32 == "Russian (Russia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 87;
            }
            if (s32 == "Serbian (Bosnia and Herzegovina)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 88;
            }
            // Serbian comes in four variants; the Latin forms carry a second bracket, and the four
            // take indexes 88 to 91, so the full bracket text must match.
            if (s32 == "Serbian (Latin) (Bosnia and Herzegovina)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 89;
            }
            if (s32 == "Serbian (Latin) (Serbia and Montenegro)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 90;
            }
            if (s32 == "Serbian (Serbia and Montenegro)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 91;
            }
            if (s32 == "Slovak (Slovakia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 92;
            }
            if (s32 == "Slovenian (Slovenia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 93;
            }
            if (s32 == "Spanish (Argentina)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 94;
            }
            if (s32 == "Spanish (Bolivia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 95;
            }
            if (s32 == "Spanish (Chile)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 96;
            }
            if (s32 == "Spanish (Colombia)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 97;
            }
            if (s32 == "Spanish (Costa Rica)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 98;
            }
            if (s32 == "Spanish (Dominican Republic)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 99;
            }
            if (s32 == "Spanish (Ecuador)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 100;
            }
            if (s32 == "Spanish (El Salvador)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 101;
            }
            if (s32 == "Spanish (Guatemala)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 102;
            }
            if (s32 == "Spanish (Honduras)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 103;
            }
            if (s32 == "Spanish (Mexico)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 104;
            }
            if (s32 == "Spanish (Panama)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 105;
            }
            if (s32 == "Spanish (Paraguay)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 106;
            }
            if (s32 == "Spanish (Peru)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 107;
            }
            if (s32 == "Spanish (Puerto Rico)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 108;
            }
            if (s32 == "Spanish (Spain)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 109;
            }
            if (s32 == "Spanish (Uruguay)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 110;
            }
            if (s32 == "Spanish (Venezuela)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 111;
            }
            if (s32 == "Swedish (Sweden)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 112;
            }
            if (s32 == "Tagalog (Philippines)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 113;
            }
            if (s32 == "Tajik (Tajikistan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 114;
            }
            if (s32 == "Thai (Thailand)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 115;
            }
            if (s32 == "Turkish (Turkey)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 116;
            }
            if (s32 == "Ukrainian (Ukraine)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 117;
            }
            if (s32 == "Urdu (Pakistan)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 118;
            }
            if (s32 == "Vietnamese (Vietnam)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 119;
            }
            if (s32 == "Welsh (United Kingdom)")
            {
                comboBoxSalesForce_Locale.SelectedIndex = 120;
            }

            i = t.getTemplateItem("UserConfig_SalesForce_Language");
            String s33 = (i == null ? "" : i.Value);
            // The fifteen languages map to indexes 0 through 14 in the order of the comparisons
            // below, which is not alphabetical; English is 0, German is 1, and Chinese
            // (Simplified) is 9.
            if (s33 == "English")
            {
                comboBoxSalesForce_Language.SelectedIndex = 0;
            }
            if (s33 == "German")
            {
                comboBoxSalesForce_Language.SelectedIndex = 1;
            }
            if (s33 == "Spanish")
            {
                comboBoxSalesForce_Language.SelectedIndex = 2;
            }
            if (s33 == "French")
            {
                comboBoxSalesForce_Language.SelectedIndex = 3;
            }
            if (s33 == "Italian")
            {
                comboBoxSalesForce_Language.SelectedIndex = 4;
            }
            if (s33 == "Japanese")
            {
                comboBoxSalesForce_Language.SelectedIndex = 5;
            }
            if (s33 == "Swedish")
            {
                comboBoxSalesForce_Language.SelectedIndex = 6;
            }
            if (s33 == "Korean")
            {
                comboBoxSalesForce_Language.SelectedIndex = 7;
            }
            // The two Chinese entries differ only in the bracket text; Traditional is index 8 and
            // Simplified is index 9.
            if (s33 == "Chinese (Traditional)")
            {
                comboBoxSalesForce_Language.SelectedIndex = 8;
            }
            if (s33 == "Chinese (Simplified)")
            {
                comboBoxSalesForce_Language.SelectedIndex = 9;
            }
            // The Portuguese entry is matched only as Portuguese (Brazilian), which selects index
            // 10.
            if (s33 == "Portuguese (Brazilian)")
            {
                comboBoxSalesForce_Language.SelectedIndex = 10;
            }
            if (s33 == "Danish")
            {
                comboBoxSalesForce_Language.SelectedIndex = 11;
            }
            if (s33 == "Thai")
            {
                comboBoxSalesForce_Language.SelectedIndex = 12;
            }
            if (s33 == "Finnish")
            {
                comboBoxSalesForce_Language.SelectedIndex = 13;
            }
            if (s33 == "Russian")
            {
                comboBoxSalesForce_Language.SelectedIndex = 14;
            }


            // This call comes last, after every control above has received this template's values,
            // including the Exchange version combo box and tabs, so anything it reads from those
            // controls reflects the current template.
            initExchangeUserConfigTab();
        }

    }
}
