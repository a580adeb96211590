/*
 * The main window's menu handlers open the About, Configuration and cloud auto-discover dialogs as
 * owned modal windows, open the instructions window without an owner, or end the application. The
 * combo-box handlers keep the template form's inputs in step with the current selection. The
 * Exchange handler swaps the 2007 and 2010 tabs and then reinitialises the user config tab. The
 * Lync handler decides which SIP inputs can be edited. Each SalesForce handler enables its
 * free-text box only when the first format entry is chosen.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security.Principal;
using SelvaTor;
using System.Web.Services.Protocols;
using System.Net.Mail;

namespace FenroNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Main Menu


        public MainWindow()
        {
            InitializeComponent();
            // InitializeComponent must run first so the XAML resources exist; FindResource throws
            // if no resource with this key can be found, and the cast fails if the resource is not
            // a BackgroundWorker.
            this.backgroundWorker = ((System.ComponentModel.BackgroundWorker)(this.FindResource("backgroundWorker")));
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void MenuItem_ClickRenameTemplates(object sender, RoutedEventArgs e)
        {
            // Reuses the button's click handler with null sender and event args, so that handler
            // must not read either argument.
            buttonTemplateRename_Click(null, null);
        }

        private void menuitemabout_Click(object sender, RoutedEventArgs e)
        {
            About about = new About();
            // Setting Owner lets CenterOwner place the dialog over the main window; ShowDialog
            // then blocks until the dialog closes.
            about.Owner = this;
            about.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            about.ShowDialog();
            
        }
        private void OperatingInstructions_Click(object sender, RoutedEventArgs e)
        {
            OperatingInstructions oi = new OperatingInstructions();
            // Show is non-modal and no Owner is set, so the instructions stay open while the main
            // window is used.
            oi.Show();
        }

        private void MenuItemShowHideSystems_Click(object sender, RoutedEventArgs e)
        {
            Configuration configuration = new Configuration();
            configuration.Owner = this;
            configuration.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            configuration.ShowDialog();
            // Runs only after the modal Configuration dialog has closed, and runs whatever its
            // result was: the visible systems are refreshed first, then the settings singleton is
            // saved.
            showOrHideItSystem();

            SelvaTor.PersistSetting.getInstance().SaveSetting();
        }

        private void MenuItem_EnvironmentAutoDiscoverCloud(object sender, RoutedEventArgs e)
        {
            EnvironmentAutoDiscoverCloud eadc = new EnvironmentAutoDiscoverCloud();
            eadc.Owner = this;
            eadc.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            eadc.ShowDialog();
        }

        private void MenuItem_ClickExit(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not only this window.
            Application.Current.Shutdown();
        }

        #endregion

        //////////////////Exchange Controls//////////////////
        #region Exchange Controls

        private void comboBoxTemplate1ExchangeVersion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem and the constant are both typed as object, so == compares references;
            // the selected item must be the same instance as the constant. When neither constant
            // matches, no control changes here, but the user config tab is still reinitialised
            // below.
            if (this.comboBoxTemplate1ExchangeVersion.SelectedItem == (object)IdentConstants.Exchange_2007)
            {
                this.tabControlTemplate1ExchangeVersion.IsEnabled = true;
                this.tabItemExchange2007.IsEnabled = true;
                this.tabItemExchange2007.IsSelected = true;
                this.tabControlTemplate1ExchangeVersion.SelectedItem = this.tabItemExchange2007;
                this.tabItemExchange2010.IsEnabled = false;
                this.buttonTemplate1GrantThispermission.Visibility = Visibility.Hidden;
                this.buttonTemplate1Forwardto.Visibility = Visibility.Hidden;
                this.textBlock26.IsEnabled = false;
                this.textBoxTemplate1ExchangePrimarySMTP.IsEnabled = false;
            }
            else if (this.comboBoxTemplate1ExchangeVersion.SelectedItem == (object)IdentConstants.Exchange_2010)
            {
                this.tabControlTemplate1ExchangeVersion.IsEnabled = true;
                // This button is made visible only in the 2010 branch; the 2007 branch leaves its
                // visibility unchanged.
                this.buttonTemplate1ExchangeGrantfullaccesspermissionto.Visibility = Visibility.Visible;
                this.tabControlTemplate1ExchangeVersion.SelectedItem = this.tabItemExchange2010;
                this.tabItemExchange2010.IsSelected = true;
                this.tabItemExchange2010.IsEnabled = true;
                this.tabItemExchange2007.IsEnabled = false;
                this.buttonTemplate1GrantThispermission.Visibility = Visibility.Visible;
                this.buttonTemplate1Forwardto.Visibility = Visibility.Visible;
                this.textBlock26.IsEnabled = true;
                this.textBoxTemplate1ExchangePrimarySMTP.IsEnabled = true;
            }


            // Runs after the tab and button state has been set for the chosen version, and also
            // when neither version matched.
            this.initExchangeUserConfigTab();

        }

        #endregion
        //////////////////Exchange Controls//////////////////


        //////////////////Lync Controls//////////////////
        #region Lync Controls

        private void comboBoxTemplate1LyncSipAddressType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Two separate if statements handle disjoint sets of items, so at most one of them
            // applies. First/last name and sam account name enable the SIP domain input and its
            // lookup and lock the address box. Custom reverses this. Any other item leaves every
            // control as it was.
            if (this.comboBoxTemplate1LyncSipAddressType.SelectedItem == (object)IdentConstants.Lync_SIP_Address_type_FirstLastName || this.comboBoxTemplate1LyncSipAddressType.SelectedItem == (object)IdentConstants.Lync_SIP_Address_type_SamAccountName)
            {
                this.textBoxTemplate1Lync2010SipDomain.IsEnabled = true;
                this.buttonTemplate1Lync2010SipDomainLookup.IsEnabled = true;
                this.textBoxTemplate1SIPAddress.IsEnabled = false;
            }
            else if (this.comboBoxTemplate1LyncSipAddressType.SelectedItem == (object)IdentConstants.Lync_SIP_Address_type_Custom)
            {
                this.textBoxTemplate1SIPAddress.IsEnabled = true;
                this.textBoxTemplate1Lync2010SipDomain.IsEnabled = false;
                this.buttonTemplate1Lync2010SipDomainLookup.IsEnabled = false;
            }

            // For the email address or user principal name types, all three SIP inputs are
            // disabled.
            if (this.comboBoxTemplate1LyncSipAddressType.SelectedItem == (object)IdentConstants.Lync_SIP_Address_type_EmailAddress || this.comboBoxTemplate1LyncSipAddressType.SelectedItem == (object)IdentConstants.Lync_SIP_Address_type_UserPrincipalName)
            {
                this.textBoxTemplate1Lync2010SipDomain.IsEnabled = false;
                this.buttonTemplate1Lync2010SipDomainLookup.IsEnabled = false;
                this.textBoxTemplate1SIPAddress.IsEnabled = false;
            }
        }

        #endregion
        //////////////////Lync Controls//////////////////


        //////////////////SalesForce Controls//////////////////
        #region SalesForce Controls

        private void comboBoxSalesForce_AliasFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns early if the text box field has not been assigned yet, which can happen
            // while the XAML is still loading.
            if (this.textBoxSalesForce_Alias == null) return;
            // Only index 0 makes the alias editable. Any other index disables it, including -1
            // when nothing is selected. For example, choosing the second entry (index 1) disables
            // the box.
            if (this.comboBoxSalesForce_AliasFormat.SelectedIndex == 0)
            {
                this.textBoxSalesForce_Alias.IsEnabled = true;
            }
            else
            {
                this.textBoxSalesForce_Alias.IsEnabled = false;
            }
        }

        private void comboBoxSalesForce_EmailFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same rule as the alias handler: the email box can be edited only when index 0 is
            // selected.
            if (this.textBoxSalesForce_Email == null) return;
            if (this.comboBoxSalesForce_EmailFormat.SelectedIndex == 0)
            {
                this.textBoxSalesForce_Email.IsEnabled = true;
            }
            else
            {
                this.textBoxSalesForce_Email.IsEnabled = false;
            }
        }

        private void comboBoxSalesForce_UsernameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same null guard and index-0 rule, applied to the username box.
            if (this.textBoxSalesForce_Username == null) return;
            if (this.comboBoxSalesForce_UsernameFormat.SelectedIndex == 0)
            {
                this.textBoxSalesForce_Username.IsEnabled = true;
            }
            else
            {
                this.textBoxSalesForce_Username.IsEnabled = false;
            }
        }

        private void comboBoxSalesForce_CommunityNicknameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same null guard and index-0 rule, applied to the community nickname box.
            if (this.textBoxSalesForce_CommunityNickname == null) return;
            if (this.comboBoxSalesForce_CommunityNicknameFormat.SelectedIndex == 0)
            {
                this.textBoxSalesForce_CommunityNickname.IsEnabled = true;
            }
            else
            {
                this.textBoxSalesForce_CommunityNickname.IsEnabled = false;
            }
        }

        private void comboBoxSalesForce_PasswordSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 enables the password box; any other index, including -1, disables it. Unlike
            // the handlers above, there is no null check before the box is accessed.
            if (this.comboBoxSalesForce_PasswordSetting.SelectedIndex == 0)
            {
                this.PasswordBoxSalesForce_Password.IsEnabled = true;
            }
            else
            {
                this.PasswordBoxSalesForce_Password.IsEnabled = false;
            }
        }

        #endregion
    }
}
