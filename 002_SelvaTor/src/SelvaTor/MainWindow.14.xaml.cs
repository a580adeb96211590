/*
 * Click handlers for the main window's template editor open modal lookup dialogs, and some of them
 * copy the dialog's confirmed choice back into the template fields. Each handler builds a fresh
 * dialog owned by and centered on this window. ShowDialog blocks until that dialog closes, and
 * only then does the handler read properties such as SelectionConfirmed, SelectedValue or
 * SelectedMailbox from it. The Lync handlers won't open anything until the front-end server box
 * holds a name, and the SalesForce handlers won't open until the admin credentials are filled in.
 * The two selection handlers at the end keep two tab controls on tabs with matching headers.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BelneZo;

namespace SelvaTor
{
    public partial class MainWindow
    {
        /// <summary>
        /// Opens the registrar pool lookup after making sure the shared AdLyncManager config
        /// carries the server name typed now, not a name stored by an earlier click.
        /// </summary>
        private void buttonTemplate1Lync2010RegistrarPoolLookup_Click(Object sender, RoutedEventArgs e)
        {
            // Null or empty text stops the handler before any shared state is touched. Whitespace,
            // such as a single space, passes this check and goes on as the server name.
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            // The lookup dialog works from the shared AdLyncManager singleton, so a config object
            // must exist before it opens. A new config and a config that already exists both
            // take the server name from the text box.
            if (AdLyncManager.getInstance().AdLyncServer == null)
            {
                AdLyncConfig config = new AdLyncConfig();
                config.ServerName = this.textBoxTemplate1Lync2010FEServer.Text;
                AdLyncManager.getInstance().AdLyncServer = config;
            }
            else
            {
                AdLyncManager.getInstance().AdLyncServer.ServerName = this.textBoxTemplate1Lync2010FEServer.Text;
            }

            // The dialog is built with no arguments, so the server name reaches it only through
            // the AdLyncManager singleton set above. Nothing is read back after it closes.
            Lync2010RegistrarPoolLookup Dlg = new Lync2010RegistrarPoolLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Uses the same server-name guard as the registrar pool lookup, but here the name is only
        /// checked and is not copied into AdLyncManager before the dialog opens.
        /// </summary>
        private void buttonTemplate1Lync2010ConferencingPolicyLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            Lync2010ConferencingPolicy Dlg = new Lync2010ConferencingPolicy();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Follows the same check-then-open pattern for SIP domains. The server name is checked but
        /// not passed to the dialog or stored anywhere by this handler.
        /// </summary>
        private void buttonTemplate1Lync2010SipDomainLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            Lync2010SipDomainLookup Dlg = new Lync2010SipDomainLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Follows the same check-then-open pattern for external access policies. No result is read
        /// back after the dialog closes.
        /// </summary>
        private void buttonTemplate1Lync2010ExternalAccessPolicyLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            Lync2010ExternalAccessPolicyLookup Dlg = new Lync2010ExternalAccessPolicyLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Follows the same check-then-open pattern for archiving policies. The dialog gets no
        /// constructor arguments.
        /// </summary>
        private void buttonTemplate1Lync2010ArchivingPolicyLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            Lync2010ArchivingPolicyLookup Dlg = new Lync2010ArchivingPolicyLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Follows the same server-name guard for client version policies, even though the control
        /// names here carry no Lync2010 prefix.
        /// </summary>
        private void buttonTemplate1ClientVersionPolicyLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            Lync2010ClientVersionPolicyLookup Dlg = new Lync2010ClientVersionPolicyLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Follows the same server-name guard and modal open for the PIN policy lookup.
        /// </summary>
        private void buttonTemplate1PINPolicyLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            Lync2010PINPolicyLookup Dlg = new Lync2010PINPolicyLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Follows the same server-name guard and modal open for the location policy lookup.
        /// </summary>
        private void buttonTemplate1LocationPolicyLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            Lync2010LocationPolicyLookup Dlg = new Lync2010LocationPolicyLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Follows the same server-name guard and modal open for the client policy lookup. Nothing
        /// is copied back into the template after the dialog closes.
        /// </summary>
        private void buttonTemplate1ClientPolicyLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }

            Lync2010ClientPolicyLookup Dlg = new Lync2010ClientPolicyLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Gates the UPN suffix lookup on the admin consent flag held in the persisted OAuth
        /// identity. The flag is read from the PersistSetting singleton on every click, so consent
        /// recorded there later is seen on the next click.
        /// </summary>
        private void buttonTemplate1Office365UPNSuffixLookup_Click(Object sender, RoutedEventArgs e)
        {
            LoggerSimple.LogDebug("Start to do Office 365 UPN suffix lookup");

            // Check admin consent
            if (PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent == false)
            {
                MessageBox.Show("Please run 'Admin Consent' first");
                return;
            }

            this.buttonTemplate1Office365UPNSuffixLookup.ToolTip = "Please run 'Admin Consent' first";

            Office365UPNLookupLookup Dlg = new Office365UPNLookupLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Lets the user pick license SKUs, then writes their comma-joined text into the license
        /// box and the summed unit counts into the count label.
        /// </summary>
        private void buttonTemplate1Office365AccountSkuIdLookup_Click(Object sender, RoutedEventArgs e)
        {
            LoggerSimple.LogDebug("Starting Office365AccountSkuIdLookup...");

            Office365AccountSkuIdLookup Dlg = new Office365AccountSkuIdLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();

            // Process selection
            if (Dlg.SelectionConfirmed && Dlg.SelectedValues != null)
            {
                // Example: two SKUs with ActiveUnits 25 and 10 and ComsumedUnit 20 and 3 give
                // totals of 35 and 23, and the string builds up as "A,B," from each item's text
                // plus a comma.
                string selected = "";
                int activeUnits = 0;
                int consumedUnits = 0;
                foreach (Office365Sku item in Dlg.SelectedValues)
                {
                    selected += item + ",";
                    activeUnits += item.ActiveUnits;
                    consumedUnits += item.ComsumedUnit;
                }

                // Trim(',') removes the separator the loop leaves at the end, so "A,B," becomes
                // "A,B". A confirmed empty list clears the box and shows zero counts.
                this.textBoxTemplate1Office365License.Text = selected.Trim(',');
                // With the example above, the label reads "Active: 35 Comsumed: 23". The totals
                // cover only the SKUs chosen in this dialog, not earlier selections.
                this.labelOffice365LicenseCount.Content = String.Format("Active: {0} Comsumed: {1}", activeUnits, consumedUnits);
            }
        }

        /// <summary>
        /// Fills the Office 365 manager UPN box from the mailbox chosen in the Exchange manager
        /// lookup.
        /// </summary>
        private void buttonTemplate1Office365ManagerLookup_Click(Object sender, RoutedEventArgs e)
        {
            Office365ExchangeManagerLookup Dlg = new Office365ExchangeManagerLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();

            // Process selection
            if (Dlg.SelectedMailbox != null)
            {
                this.textBoxTemplate1Office365ManagerUPN.Text = Dlg.SelectedMailbox;
            }
        }

        /// <summary>
        /// Opens the forward-to lookup modally. Nothing is read back afterwards.
        /// </summary>
        private void buttonTemplate1Office365ForwardtoLookup_Click(Object sender, RoutedEventArgs e)
        {
            Office365ForwardtoLookup Dlg = new Office365ForwardtoLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Copies the chosen organizational unit into the environment OU box, but only when the
        /// dialog reports a confirmed selection.
        /// </summary>
        private void buttonTemplate1EnvironmentConfigADOULookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADOULookup Dlg = new ActiveDirectoryADOULookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();

            if (Dlg.SelectionCOnfirmed)
            {
                this.textBoxTemplate1EnvironmentConfigADOU.Text = Dlg.SelectedOu;
            }
        }

        /// <summary>
        /// Opens the AD group picker with no arguments. This handler copies nothing back into the
        /// template.
        /// </summary>
        private void buttonTemplate1ADGroups_Click(Object sender, RoutedEventArgs e)
        {
            SelectADGroups Dlg = new SelectADGroups();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the Office 365 group picker the same way as the AD group picker, with no arguments
        /// and no readback.
        /// </summary>
        private void buttonTemplate1Office365Groups_Click(Object sender, RoutedEventArgs e)
        {
            SelectOffice365Groups Dlg = new SelectOffice365Groups();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the AD UPN suffix lookup. Its result isn't written into any box here.
        /// </summary>
        private void buttonTemplate1ADUPNSuffixLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADUPNSuffixLookup Dlg = new ActiveDirectoryADUPNSuffixLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Writes the chosen AD domain into the template only when the dialog sets Confirmed. A
        /// cancelled dialog leaves the box as it was.
        /// </summary>
        private void buttonTemplate1ADDomainLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADDomainLookup Dlg = new ActiveDirectoryADDomainLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();

            if (Dlg.Confirmed)
            {
                this.textBoxTemplate1ADDomain.Text = Dlg.SelectedValue;
            }
        }

        /// <summary>
        /// Fills the on-premises address fields from an office picked in the lookup, which is built
        /// with false and the persisted LookupContext.
        /// </summary>
        private void buttonTemplate1OfficeLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryOfficeLookup Dlg = new ActiveDirectoryOfficeLookup(false, PersistSetting.getInstance().LookupContext);
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();

            // Confirmation is read from a static member of ActiveDirectoryOfficeLookup, not from
            // Dlg, so its value belongs to the dialog type as a whole rather than to this
            // instance.
            if (ActiveDirectoryOfficeLookup.SelectionConfirmed)
            {
                // A confirmed close with no selected office changes none of the address fields.
                if (Dlg.SelectedValue != null)
                {
                    this.textBoxTemplate1Office.Text = Dlg.SelectedValue.OfficeName;
                    this.textBoxTemplate1Street.Text = Dlg.SelectedValue.StreeAddress;
                    this.textBoxTemplate1City.Text = Dlg.SelectedValue.City;
                    this.textBoxTemplate1State.Text = Dlg.SelectedValue.State;
                    this.textBoxTemplate1ZipCode.Text = Dlg.SelectedValue.PostalCode;
                    // The country is set by item, not by text, so the combo shows it only when the
                    // value equals one of the combo's items.
                    this.comboBoxTemplate1Country.SelectedItem = Dlg.SelectedValue.Country;
                }
            }
        }

        /// <summary>
        /// Office 365 variant of the office lookup: it is built with true and null, and it fills
        /// the Office 365 address boxes. The country still goes into comboBoxTemplate1Country.
        /// </summary>
        private void buttonTemplate1Office365Lookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryOfficeLookup Dlg = new ActiveDirectoryOfficeLookup(true, null);
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();

            // Like the on-premises variant, this reads the static SelectionConfirmed on the dialog
            // type.
            if (ActiveDirectoryOfficeLookup.SelectionConfirmed)
            {
                if (Dlg.SelectedValue != null)
                {
                    this.textBoxtextBoxTemplate1Office365Office.Text = Dlg.SelectedValue.OfficeName;
                    this.textBoxTemplate1Office365Street.Text = Dlg.SelectedValue.StreeAddress;
                    this.textBoxTemplate1Office365City.Text = Dlg.SelectedValue.City;
                    this.textBoxTemplate1Office365State.Text = Dlg.SelectedValue.State;
                    this.textBoxTemplate1Office365Zip.Text = Dlg.SelectedValue.PostalCode;
                    this.comboBoxTemplate1Country.SelectedItem = Dlg.SelectedValue.Country;
                }
            }
        }

        /// <summary>
        /// Fills the Office 365 address boxes from OfficeLovDialog built with true. Unlike the
        /// lookup above, confirmation comes from this dialog instance.
        /// </summary>
        private void buttonTemplate1Office365LovClicked(Object sender, RoutedEventArgs e)
        {
            OfficeLovDialog Dlg = new OfficeLovDialog(true);
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();

            // Fields change only on a confirmed close with a non-null value. Otherwise every
            // address box keeps its text.
            if (Dlg.SelectionConfirmed)
            {
                if (Dlg.SelectedValue != null)
                {
                    this.textBoxtextBoxTemplate1Office365Office.Text = Dlg.SelectedValue.OfficeName;
                    this.textBoxTemplate1Office365Street.Text = Dlg.SelectedValue.StreeAddress;
                    this.textBoxTemplate1Office365City.Text = Dlg.SelectedValue.City;
                    this.textBoxTemplate1Office365State.Text = Dlg.SelectedValue.State;
                    this.textBoxTemplate1Office365Zip.Text = Dlg.SelectedValue.PostalCode;
                    this.comboBoxTemplate1Country.SelectedItem = Dlg.SelectedValue.Country;
                }
            }
        }

        /// <summary>
        /// Does the same as the Office 365 list-of-values handler, but passes false and writes into
        /// the on-premises address boxes.
        /// </summary>
        private void buttonTemplate1OfficeLovClicked(Object sender, RoutedEventArgs e)
        {
            OfficeLovDialog Dlg = new OfficeLovDialog(false);
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();

            if (Dlg.SelectionConfirmed)
            {
                if (Dlg.SelectedValue != null)
                {
                    this.textBoxTemplate1Office.Text = Dlg.SelectedValue.OfficeName;
                    this.textBoxTemplate1Street.Text = Dlg.SelectedValue.StreeAddress;
                    this.textBoxTemplate1City.Text = Dlg.SelectedValue.City;
                    this.textBoxTemplate1State.Text = Dlg.SelectedValue.State;
                    this.textBoxTemplate1ZipCode.Text = Dlg.SelectedValue.PostalCode;
                    this.comboBoxTemplate1Country.SelectedItem = Dlg.SelectedValue.Country;
                }
            }
        }

        /// <summary>
        /// Opens the company lookup. Nothing is read back after it closes.
        /// </summary>
        private void buttonTemplate1CompanyLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryCompanyLookup Dlg = new ActiveDirectoryCompanyLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// The department lookup gets the persisted LookupContext, as the on-premises office lookup
        /// does. No result is copied back here.
        /// </summary>
        private void buttonTemplate1DepartmentLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryDepartmentLookup Dlg = new ActiveDirectoryDepartmentLookup(PersistSetting.getInstance().LookupContext);
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the AD manager lookup with no arguments and reads nothing afterwards.
        /// </summary>
        private void buttonTemplate1ManagerLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryManagerLookup Dlg = new ActiveDirectoryManagerLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the departmentNumber lookup modally with no readback.
        /// </summary>
        private void buttonTemplate1ADdepartmentNumberLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectorydepartmentNumberLookup Dlg = new ActiveDirectorydepartmentNumberLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the division lookup modally with no readback.
        /// </summary>
        private void buttonTemplate1ADdivisionLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectorydivisionLookup Dlg = new ActiveDirectorydivisionLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the employeeType lookup modally with no readback.
        /// </summary>
        private void buttonTemplate1ADemployeeTypeLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectoryemployeeTypeLookup Dlg = new ActiveDirectoryemployeeTypeLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the voice policy lookup. This one has no server-name guard, unlike the Lync policy
        /// handlers above.
        /// </summary>
        private void buttonTemplate1VoicePolicyLookup_Click(Object sender, RoutedEventArgs e)
        {
            Lync2010VoicePolicyLookup Dlg = new Lync2010VoicePolicyLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the dial plan lookup, also without the server-name guard.
        /// </summary>
        private void buttonTemplate1DialPlanLookup_Click(Object sender, RoutedEventArgs e)
        {
            Lync2010DialPlanLookup Dlg = new Lync2010DialPlanLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// The additional and primary SMTP buttons open the same ActiveDirectorySMTPLookup type
        /// with no arguments, so the dialog isn't told which field is being looked up.
        /// </summary>
        private void buttonTemplate1ExchangeAdditonalSMTPLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectorySMTPLookup Dlg = new ActiveDirectorySMTPLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Same dialog type and setup as the additional SMTP lookup.
        /// </summary>
        private void buttonTemplate1ExchangePrimarySMTPLookup_Click(Object sender, RoutedEventArgs e)
        {
            ActiveDirectorySMTPLookup Dlg = new ActiveDirectorySMTPLookup();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the role lookup only when the admin user name, password and security token each
        /// hold at least two characters.
        /// </summary>
        private void buttonSalesForce_RoleLookup_Click(Object sender, RoutedEventArgs e)
        {
            // Length > 1 rejects empty input and single characters. For example, a user name of
            // "a" fails even when the password and token are filled in.
            if (this.PasswordBoxSalesForce_AdminPassword.Password.Length > 1 && this.textBoxSalesForce_AdminUserName.Text.Length > 1 && this.textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
            {
                SalesForceRoleLookup Dlg = new SalesForceRoleLookup();
                Dlg.Owner = this;
                Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                Dlg.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter SalesForce Admin Credentials / Security Token");
            }
        }

        /// <summary>
        /// Uses the same credential gate as the role lookup before opening the profile lookup.
        /// </summary>
        private void buttonSalesForce_ProfileLookup_Click(Object sender, RoutedEventArgs e)
        {
            if (this.PasswordBoxSalesForce_AdminPassword.Password.Length > 1 && this.textBoxSalesForce_AdminUserName.Text.Length > 1 && this.textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
            {
                SalesForceProfileLookup Dlg = new SalesForceProfileLookup();
                Dlg.Owner = this;
                Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                Dlg.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter SalesForce Admin Credentials / Security Token");
            }
        }

        /// <summary>
        /// Menu handler that opens the template duplication dialog modally.
        /// </summary>
        private void MenuItem_ClickDuplicateTemplates(object sender, RoutedEventArgs e)
        {
            DuplicateTempates Dlg = new DuplicateTempates();
            Dlg.Owner = this;
            Dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            Dlg.ShowDialog();
        }

        /// <summary>
        /// When the user-config tab control changes tab, selects the tab with the same header text
        /// in the environment tab control.
        /// </summary>
        private void tabControl3Template1_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            TabItem tabContent = tabControl3TemplateUserConfig.SelectedItem as TabItem;
            if (tabContent != null)
            {
                foreach (Object item in this.tabControlTemplateEnv.Items)
                {
                    TabItem tabItem = item as TabItem;
                    if (tabItem != null)
                    {
                        // Headers are compared as strings and the first match wins. A tab in
                        // either control with a null Header would throw here.
                        if (tabItem.Header.ToString() == tabContent.Header.ToString())
                        {
                            // Setting SelectedItem raises the environment control's handler, which
                            // looks for the matching header here and finds the tab already
                            // selected.
                            this.tabControlTemplateEnv.SelectedItem = tabItem;
                            // Returning here skips the resize, so the window is resized only when
                            // no matching tab exists.
                            return;
                        }
                    }
                }

                // If no tab headers match, the window re-fits its width and height to the newly
                // shown content.
                this.SizeToContent = SizeToContent.WidthAndHeight;
            }
        }

        /// <summary>
        /// Mirrors the handler above in the other direction: an environment tab change selects the
        /// user-config tab with the same header.
        /// </summary>
        private void tabControlTemplateEnv_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            TabItem tabContent = this.tabControlTemplateEnv.SelectedItem as TabItem;
            if (tabContent != null)
            {
                foreach (Object item in this.tabControl3TemplateUserConfig.Items)
                {
                    TabItem tabItem = item as TabItem;
                    if (tabItem != null)
                    {
                        // The header text match follows the same rules as above, with the first
                        // match winning and a null Header throwing.
                        if (tabItem.Header.ToString() == tabContent.Header.ToString())
                        {
                            this.tabControl3TemplateUserConfig.SelectedItem = tabItem;
                            return;
                        }
                    }
                }

                // The resize is reached only when no user-config tab has the same header text.
                this.SizeToContent = SizeToContent.WidthAndHeight;
            }
        }
    }
}
