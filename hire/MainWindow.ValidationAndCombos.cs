/*
 * Part of the main window that resets the template form, handles menu commands and combo-box
 * changes, and saves the selected template. CleareValidation detaches data bindings from the
 * form's input controls and hides the outline borders around several password boxes. The menu
 * handlers open modal dialogs centred on this window. The SelectionChanged handlers turn related
 * controls on or off to match the chosen option. The save handler writes the form into the
 * template chosen in comboBoxTemplateSelection and keeps a copy in CurrentTemplate.
 * CopyPropertyValues is a standalone reflection helper that copies same-named properties between
 * two objects.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SelvaTor;
using System.Security;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Microsoft.Win32;
using System.Timers;
using System.Net.Mail;
using System.Data;
using System.Xml.Serialization;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security.Permissions;
using System.Windows.Markup;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Resets the form by removing every binding from each listed control, which also drops the
        /// validation rules and errors attached to those bindings, so a field flagged as invalid
        /// loses that state. Each call is independent of the others, so the order only follows the
        /// layout of the form. The method must run after the window's controls have been created,
        /// because ClearAllBindings throws on a null target.
        /// </summary>
        public void CleareValidation()
        {
            // Environment settings: the Active Directory OU, the UPN suffix, the default password
            // and the naming formats for account, display name, CN, UPN and e-mail.
            BindingOperations.ClearAllBindings(this.textBoxTemplate1EnvironmentConfigADOU);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADUPNSuffix);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1DefaultPassword);
            // A PasswordBox does not show binding errors the way a TextBox does, so each password
            // box sits inside a border whose thickness is set to 0 here to hide any outline drawn
            // around it; clearing the bindings alone would leave that outline visible.
            this.brddefaultpass.BorderThickness = new Thickness(0);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1UserAccountFormat);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1DisplayNameFormat);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1UserCNformat);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1UserUPNformat);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1UserEMailFormat);
            // Domain controller field, followed by the server, database and policy fields on the
            // Exchange 2007 and Exchange 2010 tabs and the Lync 2010 server, policy, pool and SIP
            // fields.
            BindingOperations.ClearAllBindings(this.textBoxActiveDirectorySpecifyDC);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2007ManagedFolderPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2007MailboxDatabase);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2007ActiveSyncPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2010server);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2010MailboxDatabase);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2010OwaPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2010ArchiveDatabase);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2010RetentionPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2010AddressBookPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2010ActiveSyncPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Exchange2010ManagedFolderPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Lync2010FEServer);
            BindingOperations.ClearAllBindings(this.textBox1Template1Lync2010ConferencingPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Lync2010ExternalAccessPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Lync2010RegistrarPool);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Lync2010SipDomain);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1SIPAddress);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADUPNSuffix);
            // Office 365 environment fields, then the SalesForce admin credentials, whose password
            // box gets the same border reset as the default password.
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365UPNSuffix);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365UserAccountFormat);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365RemoteRoutingAddressFormat);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_AdminUserName);
            BindingOperations.ClearAllBindings(this.PasswordBoxSalesForce_AdminPassword);
            this.brdsalesforceadminpassword.BorderThickness = new Thickness(0);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_AdminSecurityToken);
            // WebEx connection fields; the WebEx password box is also paired with a border that is
            // reset to zero thickness.
            BindingOperations.ClearAllBindings(this.txtDomainName);
            BindingOperations.ClearAllBindings(this.txtSiteId);
            BindingOperations.ClearAllBindings(this.txtWebExId);
            BindingOperations.ClearAllBindings(this.txtPassword);
            this.brdpasswordwebex.BorderThickness = new Thickness(0);
            // Per-user directory attributes from the template: address, country combo box, phone,
            // organisation, profile and home paths, and account expiry.
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Street);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1City);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1State);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ZipCode);
            BindingOperations.ClearAllBindings(this.comboBoxTemplate1Country);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Fax);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1IPphone);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADUPNSuffix);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Description);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Company);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Department);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Manager);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Notes);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADUserProfileLogonScript);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADUserProfilePath);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1HomeFolderPath);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExpirationInDays);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADdepartmentNumber);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADdivision);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADemployeeID);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADemployeeNumber);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADemployeeType);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADPhotoPath);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADWebpage);
            // NIS settings, then the fifteen numbered extension attribute fields.
            BindingOperations.ClearAllBindings(this.textBoxTemplate1NisUID);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1NisLoginShell);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1NisHomeFolder);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute1);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute2);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute3);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute4);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute5);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute6);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute7);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute8);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute9);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute10);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute11);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute12);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute13);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute14);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ADExtensionAttribute15);
            // Exchange mailbox settings for the user: SMTP addresses, permission and forwarding
            // targets, and the quota and retention values.
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangeAdditonalSMTP);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangePrimarySMTP);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1GrantThispermission);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangeGrantfullaccesspermissionto);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Forwardto);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangeIssueWarningAt);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangeProhibitSendAt);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangeProhibitsendandReceiveAt);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangeKeepDeletedItemsfor);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangeArchiveQuota);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ExchangeArchiveWarningQuota);
            // Lync user policy and telephony fields, then the custom script path and its argument.
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ClientVersionPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1ClientPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1LocationPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1VoicePolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1LineURI);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1PrivateLine);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1LineServerURI);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1PINPolicy);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1DialPlan);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Lync2010ArchivingPolicy);
            BindingOperations.ClearAllBindings(this.textBoxtemplate1customscriptsscriptpath);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1CustomScriptCustomArgument);
            // Office 365 user fields; the default password box again has its border hidden right
            // after its bindings are cleared.
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365Department);
            BindingOperations.ClearAllBindings(this.textBoxtextBoxTemplate1Office365Office);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365Fax);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365Street);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365City);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365Zip);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365State);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365Company);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365AlternateEmail);
            BindingOperations.ClearAllBindings(this.PasswordBoxTemplate1Office365DefaultPassword);
            this.brdofficedefaultpass.BorderThickness = new Thickness(0);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365ManagerUPN);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365AdditionalSMTPAddress);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365Forwardto);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365License);
            BindingOperations.ClearAllBindings(this.textBoxTemplate1Office365LicenseModeAccountServicePlan);
            // WebEx user-format fields, followed by the SalesForce user fields, where the user
            // password box follows the same border rule.
            BindingOperations.ClearAllBindings(this.txtWebExUserNameFormat);
            BindingOperations.ClearAllBindings(this.txtWebExPasswordFormat);
            BindingOperations.ClearAllBindings(this.txtCountryNumberFormat);
            BindingOperations.ClearAllBindings(this.txtCountyNumberFormat);
            BindingOperations.ClearAllBindings(this.txtWebExEmailFormat);
            BindingOperations.ClearAllBindings(this.txtAddress1Format);
            BindingOperations.ClearAllBindings(this.txtAddress2Format);
            BindingOperations.ClearAllBindings(this.txtCityFormat);
            BindingOperations.ClearAllBindings(this.txtStateFormat);
            BindingOperations.ClearAllBindings(this.txtZipCodeFormat);
            BindingOperations.ClearAllBindings(this.txtCountryFormat);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_EmployeeNumber);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Alias);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Email);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Username);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_CommunityNickname);
            BindingOperations.ClearAllBindings(this.PasswordBoxSalesForce_Password);
            this.brdsalesforcepassword.BorderThickness = new Thickness(0);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_PhoneExtension);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Company);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Department);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Division);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Role);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Profile);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Fax);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Street);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_City);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_State);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Zip);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_Country);
            BindingOperations.ClearAllBindings(this.textBoxSalesForce_FederationID);
        }

        #region Menu Event

        /// <summary>
        /// Opens the system configuration dialog as a modal child of this window. ShowDialog blocks
        /// until the dialog closes, so showOrHideItSystem and SaveSetting only run after the user
        /// has finished making changes. That order is what lets the main window show the new
        /// choices right away, and it lets the persisted settings include them.
        /// </summary>
        private void MenuItemShowHideSystems_Click(object sender, RoutedEventArgs e)
        {
            var _configuration = new Configuration();
            _configuration.Owner = this;
            _configuration.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _configuration.ShowDialog();
            showOrHideItSystem();
            PersistSetting.getInstance().SaveSetting();
        }

        /// <summary>
        /// Opens the environment auto-discovery dialog modally and centred on this window. Unlike
        /// the configuration menu item, nothing is refreshed or saved here after the dialog closes.
        /// </summary>
        private void MenuItem_EnvironmentAutoDiscoverCloud(object sender, RoutedEventArgs e)
        {
            var _configuration = new EnvironmentAutoDiscoverCloud();
            _configuration.Owner = this;
            _configuration.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _configuration.ShowDialog();
        }

        /// <summary>
        /// Shuts down the whole application rather than closing only this window, so any other open
        /// windows close as well.
        /// </summary>
        private void MenuItem_ClickExit(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
        #endregion
        /// <summary>
        /// Matches the Exchange tab control to the selected version. For Exchange 2007, only the
        /// 2007 tab stays enabled and selected, the grant-permission and forward-to buttons are
        /// hidden, and the primary SMTP field and its label are disabled. For Exchange 2010/2013,
        /// the reverse happens and the full-access button is also shown. If the selection matches
        /// neither constant, for example when it is null, no control is changed. In every case
        /// initExchangeUserConfigTab runs afterwards.
        /// </summary>
        private void comboBoxTemplate1ExchangeVersion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is cast to string, so the combo box items are expected to be strings; a
            // null selection becomes null and matches neither branch.
            if ((string)comboBoxTemplate1ExchangeVersion.SelectedItem == IdentConstants.Exchange_2007)
            {
                tabControlTemplate1ExchangeVersion.IsEnabled = true;
                tabItemExchange2007.IsEnabled = true;
                tabItemExchange2007.IsSelected = true;
                tabControlTemplate1ExchangeVersion.SelectedItem = tabItemExchange2007;
                tabItemExchange2010.IsEnabled = false;
                this.buttonTemplate1GrantThispermission.Visibility = Visibility.Hidden;
                this.buttonTemplate1Forwardto.Visibility = Visibility.Hidden;
                textBlock26.IsEnabled = false;
                textBoxTemplate1ExchangePrimarySMTP.IsEnabled = false;
            }
            else if (IdentConstants.Exchange_2010_2013 == (string)comboBoxTemplate1ExchangeVersion.SelectedItem)
            {
                tabControlTemplate1ExchangeVersion.IsEnabled = true;
                tabControlTemplate1ExchangeVersion.SelectedItem = tabItemExchange2010;
                tabItemExchange2010.IsSelected = true;
                tabItemExchange2010.IsEnabled = true;
                tabItemExchange2007.IsEnabled = false;
                buttonTemplate1ExchangeGrantfullaccesspermissionto.Visibility = Visibility.Visible;
                buttonTemplate1GrantThispermission.Visibility = Visibility.Visible;
                buttonTemplate1Forwardto.Visibility = Visibility.Visible;
                textBlock26.IsEnabled = true;
                textBoxTemplate1ExchangePrimarySMTP.IsEnabled = true;
            }

            // Runs for every selection, including one that matched neither version.
            initExchangeUserConfigTab();
        }

        /// <summary>
        /// Decides which SIP inputs can be edited for the chosen address type. First-last-name and
        /// SamAccountName need a SIP domain, so the domain box and its lookup button are enabled
        /// and the custom address box is disabled. Custom enables only the address box. E-mail
        /// address and UPN disable all three. Any other value leaves the controls as they were.
        /// </summary>
        private void comboBoxTemplate1LyncSipAddressType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((string)comboBoxTemplate1LyncSipAddressType.SelectedItem == IdentConstants.Lync_SIP_Address_type_FirstLastName
                    || (string)comboBoxTemplate1LyncSipAddressType.SelectedItem == IdentConstants.Lync_SIP_Address_type_SamAccountName)
            {
                textBoxTemplate1Lync2010SipDomain.IsEnabled = true;
                buttonTemplate1Lync2010SipDomainLookup.IsEnabled = true;
                textBoxTemplate1SIPAddress.IsEnabled = false;
            }
            else if ((string)comboBoxTemplate1LyncSipAddressType.SelectedItem == IdentConstants.Lync_SIP_Address_type_Custom)
            {
                textBoxTemplate1SIPAddress.IsEnabled = true;
                textBoxTemplate1Lync2010SipDomain.IsEnabled = false;
                buttonTemplate1Lync2010SipDomainLookup.IsEnabled = false;
            }
            // A separate if rather than another else-if; the values it tests cannot match the
            // first chain, so each selection is handled by at most one branch.
            if ((string)comboBoxTemplate1LyncSipAddressType.SelectedItem == IdentConstants.Lync_SIP_Address_type_EmailAddress
                || (string)comboBoxTemplate1LyncSipAddressType.SelectedItem == IdentConstants.Lync_SIP_Address_type_UserPrincipalName)
            {
                textBoxTemplate1Lync2010SipDomain.IsEnabled = false;
                buttonTemplate1Lync2010SipDomainLookup.IsEnabled = false;
                textBoxTemplate1SIPAddress.IsEnabled = false;
            }
        }


        /// <summary>
        /// Index 0 of the alias format combo lets the alias be typed by hand; any other index locks
        /// the text box, for example index 2 disables it. The null check is needed because
        /// SelectionChanged can fire while the window is still being built from XAML, before the
        /// text box field has been assigned.
        /// </summary>
        private void comboBoxSalesForce_AliasFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (textBoxSalesForce_Alias == null)
                return;
            if (comboBoxSalesForce_AliasFormat.SelectedIndex == 0)
            {
                textBoxSalesForce_Alias.IsEnabled = true;
            }
            else
            {
                textBoxSalesForce_Alias.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same rule for the SalesForce e-mail: index 0 enables manual entry, any other index
        /// disables the text box, and the handler returns early while the text box does not exist
        /// yet.
        /// </summary>
        private void comboBoxSalesForce_EmailFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (textBoxSalesForce_Email == null)
                return;
            if (comboBoxSalesForce_EmailFormat.SelectedIndex == 0)
            {
                textBoxSalesForce_Email.IsEnabled = true;
            }
            else
            {
                textBoxSalesForce_Email.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same rule for the SalesForce username: index 0 enables the text box and any other index
        /// disables it, with the same early return during window construction.
        /// </summary>
        private void comboBoxSalesForce_UsernameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (textBoxSalesForce_Username == null)
                return;
            if (comboBoxSalesForce_UsernameFormat.SelectedIndex == 0)
            {
                textBoxSalesForce_Username.IsEnabled = true;
            }
            else
            {
                textBoxSalesForce_Username.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same rule for the community nickname: index 0 enables manual entry and any other index
        /// disables it.
        /// </summary>
        private void comboBoxSalesForce_CommunityNicknameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (textBoxSalesForce_CommunityNickname == null)
                return;
            if (comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex == 0)
            {
                textBoxSalesForce_CommunityNickname.IsEnabled = true;
            }
            else
            {
                textBoxSalesForce_CommunityNickname.IsEnabled = false;
            }
        }

        /// <summary>
        /// Index 0 of the password setting enables the SalesForce password box; any other index
        /// disables it. Only the enabling branch checks the password box for null.
        /// </summary>
        private void comboBoxSalesForce_PasswordSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxSalesForce_PasswordSetting.SelectedIndex == 0)
            {
                if (PasswordBoxSalesForce_Password != null)
                    PasswordBoxSalesForce_Password.IsEnabled = true;
            }
            else
            {
                PasswordBoxSalesForce_Password.IsEnabled = false;
            }
        }



        /// <summary>
        /// Saves the form into the template selected in comboBoxTemplateSelection and does nothing
        /// when no template is selected.
        /// </summary>
        private void Click_Save_configuration(object sender, RoutedEventArgs e)
        {
            Template currentTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            if (currentTemplate == null)
            {
                return;
            }
            // Clear runs before saveTemplate fills the template from the form; swapping the two
            // calls would wipe out what was just saved.
            currentTemplate.Clear();
            saveTemplate(currentTemplate);
            // Stores a copy of the current template, made by DeepCopy.ObjectDeepCopy, in
            // CurrentTemplate. The copy is taken after the save, so it reflects what was just
            // written.
            CurrentTemplate = DeepCopy.ObjectDeepCopy(this.GetCurrentTemplate());
        }
        /// <summary>
        /// Copies values between any two objects using reflection. For each public property of the
        /// source's runtime type, the method looks for a destination property with the same name
        /// whose type can accept the source type, and then copies the value. Properties without a
        /// match are skipped silently. For example, a source with Name (string) and Age (int)
        /// copied to a destination with Name (object) and Age (long) copies Name, because object
        /// accepts string, but skips Age, because IsAssignableFrom ignores numeric widening. Null
        /// arguments throw when GetType is called, and the matched properties must be readable on
        /// the source and writable on the destination.
        /// </summary>
        public static void CopyPropertyValues(object source, object destination)
        {
            // The destination's properties are read once and reused for every source property, so
            // the work grows with the source count times the destination count.
            var destProperties = destination.GetType().GetProperties();

            foreach (var sourceProperty in source.GetType().GetProperties())
            {
                foreach (var destProperty in destProperties)
                {
                    if (destProperty.Name == sourceProperty.Name &&
                    destProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                    {
                        // The value is assigned as it is, so a reference-type property ends up
                        // sharing the same object in both instances. The empty arrays mean no
                        // index arguments, and the break stops the search at the first matching
                        // destination property.
                        destProperty.SetValue(destination, sourceProperty.GetValue(source, new object[] { }), new object[] { });
                        break;
                    }
                }
            }
        }
    }
}
