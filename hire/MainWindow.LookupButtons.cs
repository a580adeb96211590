/*
 * Opens the main window's modal lookup dialogs for template fields across Exchange, Lync, Office
 * 365, Google Workspace, Active Directory and SalesForce, and copies a confirmed choice back into
 * the form where a handler reads one. Most handlers follow one sequence: an optional precondition
 * check that shows a message and returns, then create the dialog, set Owner to this window with
 * CenterOwner placement, and call ShowDialog, which blocks until the dialog closes so its result
 * properties can be read right after. State reaches some dialogs through the AdLyncManager and
 * PersistSetting singletons, the template selected in comboBoxTemplateSelection, or Google
 * settings built from it. The last two handlers keep the two template tab controls on tabs with
 * matching headers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Management.Automation;
using BelneZo;
using FenroNex.DialogBoxes;
using System.Web.Services.Description;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills the grant-permission box with a mailbox picked from the Exchange server named on
        /// the form; without a server name no dialog opens.
        /// </summary>
        private void buttonTemplate1GrantThispermission_Click(object sender, RoutedEventArgs e)
        {
            {
                //Exchange Server 
                if (this.textBoxTemplate1Exchange2010server.Text == null || this.textBoxTemplate1Exchange2010server.Text == "")
                {
                    // The check catches only null and the empty string, so a name made of spaces
                    // passes and is handed to the dialog unchanged.
                    MessageBox.Show("Please enter Exchange Server name.");
                    return;
                }
                // The first argument is the dialog title; the forward-to handler below builds the
                // same dialog type with the same server and differs only in this title and in the
                // box it fills.
                Exchange2010MailboxLookup dialogExchange2010Lookup = new Exchange2010MailboxLookup("Exchange Grant permission Lookup", this.textBoxTemplate1Exchange2010server.Text);
                // Owner has to be set before ShowDialog, since CenterOwner positions the dialog
                // against its owner and the owner relation keeps the dialog above this window.
                dialogExchange2010Lookup.Owner = this;
                dialogExchange2010Lookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                // ShowDialog returns only after the dialog closes, so the SelectedMailbox read
                // below is the final choice.
                dialogExchange2010Lookup.ShowDialog();
                if (dialogExchange2010Lookup.SelectedMailbox != null)
                {
                    // Runs only for a non-null selection, so closing the dialog without choosing
                    // keeps whatever the box held before.
                    this.textBoxTemplate1GrantThispermission.Text = dialogExchange2010Lookup.SelectedMailbox;
                }
            }

        }

        

        /// <summary>
        /// Same flow as the grant-permission lookup, writing the chosen mailbox into the forward-to
        /// box instead.
        /// </summary>
        private void buttonTemplate1Forwardto_Click(object sender, RoutedEventArgs e)
        {
            {
                //Exchange Server 
                if (this.textBoxTemplate1Exchange2010server.Text == null || this.textBoxTemplate1Exchange2010server.Text == "")
                {
                    MessageBox.Show("Please enter Exchange Server name.");
                    return;
                }
                Exchange2010MailboxLookup dialogExchange2010Lookup = new Exchange2010MailboxLookup("Exchange ForwardTo Lookup", this.textBoxTemplate1Exchange2010server.Text);
                dialogExchange2010Lookup.Owner = this;
                dialogExchange2010Lookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialogExchange2010Lookup.ShowDialog();
                // Only null leaves the box alone; a non-null empty string would still replace its
                // text.
                if (dialogExchange2010Lookup.SelectedMailbox != null)
                {
                    this.textBoxTemplate1Forwardto.Text = dialogExchange2010Lookup.SelectedMailbox;
                }
            }

        }

        /// <summary>
        /// Takes no server name and so makes none of the server-name checks the other Lync handlers
        /// make; nothing is read back after the dialog closes.
        /// </summary>
        private void buttonTemplate1Lync2010FEServerLookup_Click(object sender, RoutedEventArgs e)
        {
            {

                //Search for Lync FEs
                Lync2010FEServerLookup dialog = new Lync2010FEServerLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Requires the Lync front-end server name, stores it in the shared AdLyncManager
        /// singleton, then opens the registrar pool lookup.
        /// </summary>
        private void buttonTemplate1Lync2010RegistrarPoolLookup_Click(object sender, RoutedEventArgs e)
        {
            {

                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }
                // On the first call the singleton has no server config, so one is created holding
                // just the name; on later calls only ServerName is overwritten, and any other
                // values on the existing config stay as they were.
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
                // The dialog takes no arguments and is created only after the singleton holds the
                // current name, so this order must stay as it is.
                Lync2010RegistrarPoolLookup dialog = new Lync2010RegistrarPoolLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Checks the same front-end server box but, unlike the registrar pool lookup, writes
        /// nothing into AdLyncManager, which therefore keeps the name from the last registrar pool
        /// click, or stays null if that never ran in this session.
        /// </summary>
        private void buttonTemplate1Lync2010ConferencingPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            {
                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }
                Lync2010ConferencingPolicy dialog = new Lync2010ConferencingPolicy();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Same guard as the other Lync lookups: an empty front-end server box shows a message and
        /// no dialog opens.
        /// </summary>
        private void buttonTemplate1Lync2010SipDomainLookup_Click(object sender, RoutedEventArgs e)
        {

            {

                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }

                Lync2010SipDomainLookup dialog = new Lync2010SipDomainLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// External access policy lookup, guarded by the front-end server box; nothing is copied
        /// back after the dialog closes.
        /// </summary>
        private void buttonTemplate1Lync2010ExternalAccessPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            {

                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }
                Lync2010ExternalAccessPolicyLookup dialog = new Lync2010ExternalAccessPolicyLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Archiving policy lookup with the same guard; the text box is only checked, never passed
        /// to the dialog.
        /// </summary>
        private void buttonTemplate1Lync2010ArchivingPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            {

                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }
                Lync2010ArchivingPolicyLookup dialog = new Lync2010ArchivingPolicyLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Client version policy lookup; like its neighbours it returns early on an empty server
        /// box.
        /// </summary>
        private void buttonTemplate1ClientVersionPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            {

                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }
                Lync2010ClientVersionPolicyLookup dialog = new Lync2010ClientVersionPolicyLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// PIN policy lookup behind the same server-name guard.
        /// </summary>
        private void buttonTemplate1PINPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            {

                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }
                Lync2010PINPolicyLookup dialog = new Lync2010PINPolicyLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Location policy lookup behind the same server-name guard.
        /// </summary>
        private void buttonTemplate1LocationPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            {

                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }
                Lync2010LocationPolicyLookup dialog = new Lync2010LocationPolicyLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Client policy lookup behind the same server-name guard, with no result read back.
        /// </summary>
        private void buttonTemplate1ClientPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            {

                if (this.textBoxTemplate1Lync2010FEServer.Text == null || this.textBoxTemplate1Lync2010FEServer.Text == "")
                {
                    MessageBox.Show("Please enter Lync 2010 Server name.");
                    return;
                }
                Lync2010ClientPolicyLookup dialog = new Lync2010ClientPolicyLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the Office 365 UPN suffix lookup, but only once the stored OAuth identity records
        /// that admin consent was given.
        /// </summary>
        private void buttonTemplate1Office365UPNSuffixLookup_Click(object sender, RoutedEventArgs e)
        {
            LoggerSimple.LogDebug("Start to do Office 365 UPN suffix lookup");

            // The comparison is against true, so any other value stops here with a message before
            // a dialog is created.
            if (PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent != true)
            {
                MessageBox.Show("Please run 'Admin Consent' first");
                return;
            }
            else
            {
                //modify the tool tip name
                buttonTemplate1Office365UPNSuffixLookup.ToolTip = "Please run 'Admin Consent' first";
            }

            // The tooltip above is set only on the path where consent is present, just before the
            // dialog opens.
            var dialog = new Office365UPNLookupLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Lets the user pick license SKUs, then writes them as one comma-separated string and
        /// shows the summed unit counts.
        /// </summary>
        private void buttonTemplate1Office365AccountSkuIdLookup_Click(object sender, RoutedEventArgs e)
        {
            LoggerSimple.LogDebug("Starting Office365AccountSkuIdLookup...");

            var dialog = new Office365AccountSkuIdLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            // Both conditions are needed: a cancelled dialog or a null list leaves the license box
            // and the count label unchanged.
            if (dialog.SelectionConfirmed && dialog.SelectedValues != null)
            {
                // Build a comma-separated list of the selected SKUs and
                // total up their active and consumed units.
                string joined = "";
                // Example: two SKUs whose text is A and B, with 25 and 10 active units and 20 and
                // 3 consumed, give A,B and a label reading Active: 35 Comsumed: 23.
                int totalActive = 0;
                int totalConsumed = 0;
                foreach (Office365Sku s in dialog.SelectedValues)
                {
                    // Every entry gets a trailing comma, including the last, which the Trim below
                    // removes.
                    joined += s.ToString() + ",";
                    totalActive += s.ActiveUnits;
                    totalConsumed += s.ComsumedUnit;
                }
                // Trim strips commas only at the two ends; if the selection is empty the box is
                // set to the empty string.
                textBoxTemplate1Office365License.Text = joined.Trim(new char[] { ',' });
                // With an empty selection both totals stay 0, so the label still updates and shows
                // zeros.
                labelOffice365LicenseCount.Content = string.Format(
                    "Active: {0} Comsumed: {1}", totalActive, totalConsumed);
            }
        }

        /// <summary>
        /// Copies the chosen manager mailbox into the Office 365 manager UPN box when the dialog
        /// returns a non-null value.
        /// </summary>
        private void buttonTemplate1Office365ManagerLookup_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Office365ExchangeManagerLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            if (dialog.SelectedMailbox != null)
            {
                this.textBoxTemplate1Office365ManagerUPN.Text = dialog.SelectedMailbox;
            }
        }

        /// <summary>
        /// Opens the Office 365 forward-to lookup; unlike the Exchange forward-to handler, nothing
        /// is copied into a text box here.
        /// </summary>
        private void buttonTemplate1Office365ForwardtoLookup_Click(object sender, RoutedEventArgs e)
        {
            Office365ForwardtoLookup dialog = new Office365ForwardtoLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Lets the user pick an Active Directory OU and writes it to the environment config box
        /// only when the dialog reports a confirmed selection.
        /// </summary>
        private void buttonTemplate1EnvironmentConfigADOULookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADOULookup dialog = new ActiveDirectoryADOULookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

            // Compared with true, so a cancelled lookup keeps the current OU text.
            if (dialog.SelectionCOnfirmed == true)
            {
                this.textBoxTemplate1EnvironmentConfigADOU.Text = dialog.SelectedOu;
            }

        }

        /// <summary>
        /// Opens the Active Directory group picker; this handler reads nothing back from it.
        /// </summary>
        private void buttonTemplate1ADGroups_Click(object sender, RoutedEventArgs e)
        {
            SelectADGroups dialog = new SelectADGroups();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the Office 365 group picker; this handler reads nothing back from it.
        /// </summary>
        private void buttonTemplate1Office365Groups_Click(object sender, RoutedEventArgs e)
        {

            {
                SelectOffice365Groups dialog = new SelectOffice365Groups();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
            }

        }

        /// <summary>
        /// Builds Google Workspace settings from the selected template and three form boxes, and
        /// opens the group picker only when those settings report themselves configured.
        /// </summary>
        private void buttonTemplate1GoogleGroups_Click(object sender, RoutedEventArgs e)
        {
            string encryptedServiceAccountKeyJson = null;
            // A direct cast: a null selection stays null and is handled below, while an item of
            // another type would throw.
            Template template = (Template)this.comboBoxTemplateSelection.SelectedItem;
            if (template != null)
            {
                // The encrypted service-account key is read from the template by this item name;
                // without a template, item or value it stays null and only the form boxes feed the
                // settings.
                TemplateItem keyItem = template.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (keyItem != null && keyItem.Value != null)
                {
                    encryptedServiceAccountKeyJson = keyItem.Value.ToString();
                }
            }

            // Key file path, encrypted key, delegated admin email and domain are all passed in;
            // which source GetSettings prefers is decided there, not here.
            var googleSettings = GoogleServiceManager.GetSettings(
                this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text,
                encryptedServiceAccountKeyJson,
                this.textBoxTemplate1GoogleDelegatedAdminEmail.Text,
                this.textBoxTemplate1GoogleDomain.Text);

            // On an unconfigured result the user gets a warning describing the setup steps and no
            // dialog opens.
            if (!googleSettings.IsConfigured())
            {
                MessageBox.Show("Google Workspace is not configured. \n \n Open Environment Config > Google Workspace on this template, pick a service-account key file, enter the delegated admin email and the domain, then use Test Connection before selecting Google groups.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The dialog receives the settings object itself rather than reading the form boxes.
            SelectGoogleGroups dialog = new SelectGoogleGroups(googleSettings);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Same settings assembly and configuration gate as the group picker, then opens the role
        /// picker; no result is read back here.
        /// </summary>
        private void buttonTemplate1GoogleRoles_Click(object sender, RoutedEventArgs e)
        {
            string encryptedServiceAccountKeyJson = null;
            Template template = (Template)this.comboBoxTemplateSelection.SelectedItem;
            if (template != null)
            {
                TemplateItem keyItem = template.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (keyItem != null && keyItem.Value != null)
                {
                    encryptedServiceAccountKeyJson = keyItem.Value.ToString();
                }
            }

            var googleSettings = GoogleServiceManager.GetSettings(
                this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text,
                encryptedServiceAccountKeyJson,
                this.textBoxTemplate1GoogleDelegatedAdminEmail.Text,
                this.textBoxTemplate1GoogleDomain.Text);

            if (!googleSettings.IsConfigured())
            {
                MessageBox.Show("Google Workspace is not configured. \n \n Open Environment Config > Google Workspace on this template, pick a service-account key file, enter the delegated admin email and the domain, then use Test Connection before selecting Google roles.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            SelectGoogleRoles dialog = new SelectGoogleRoles(googleSettings);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Same settings gate as the other Google lookups, then opens the user picker seeded with
        /// the manager email already on the form.
        /// </summary>
        private void buttonTemplate1GoogleManager_Click(object sender, RoutedEventArgs e)
        {
            string encryptedServiceAccountKeyJson = null;
            Template template = (Template)this.comboBoxTemplateSelection.SelectedItem;
            if (template != null)
            {
                TemplateItem keyItem = template.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (keyItem != null && keyItem.Value != null)
                {
                    encryptedServiceAccountKeyJson = keyItem.Value.ToString();
                }
            }

            var googleSettings = GoogleServiceManager.GetSettings(
                this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text,
                encryptedServiceAccountKeyJson,
                this.textBoxTemplate1GoogleDelegatedAdminEmail.Text,
                this.textBoxTemplate1GoogleDomain.Text);

            if (!googleSettings.IsConfigured())
            {
                MessageBox.Show("Google Workspace is not configured. \n \n Open Environment Config > Google Workspace on this template, pick a service-account key file, enter the delegated admin email and the domain, then use Test Connection before selecting a Google manager.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The current box text is passed as the second argument, alongside the settings.
            SelectGoogleManager dialog = new SelectGoogleManager(googleSettings, this.textBoxTemplate1GoogleManagerEmail.Text);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

            // A null, empty or whitespace-only result leaves the existing email in place, so
            // cancelling never clears the box.
            if (!string.IsNullOrWhiteSpace(dialog.SelectedUserEmail))
            {
                this.textBoxTemplate1GoogleManagerEmail.Text = dialog.SelectedUserEmail;
            }
        }

        /// <summary>
        /// Same settings gate, then opens the org unit picker seeded with the path already on the
        /// form.
        /// </summary>
        private void buttonTemplate1GoogleOrgUnitPath_Click(object sender, RoutedEventArgs e)
        {
            string encryptedServiceAccountKeyJson = null;
            Template template = (Template)this.comboBoxTemplateSelection.SelectedItem;
            if (template != null)
            {
                TemplateItem keyItem = template.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (keyItem != null && keyItem.Value != null)
                {
                    encryptedServiceAccountKeyJson = keyItem.Value.ToString();
                }
            }

            var googleSettings = GoogleServiceManager.GetSettings(
                this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text,
                encryptedServiceAccountKeyJson,
                this.textBoxTemplate1GoogleDelegatedAdminEmail.Text,
                this.textBoxTemplate1GoogleDomain.Text);

            if (!googleSettings.IsConfigured())
            {
                MessageBox.Show("Google Workspace is not configured. \n \n Open Environment Config > Google Workspace on this template, pick a service-account key file, enter the delegated admin email and the domain, then use Test Connection before selecting a Google org unit.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            SelectGoogleOrgUnit dialog = new SelectGoogleOrgUnit(googleSettings, this.textBoxTemplate1GoogleOrgUnitPath.Text);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

            // As with the manager email, only a non-blank path replaces the current text.
            if (!string.IsNullOrWhiteSpace(dialog.SelectedOrgUnitPath))
            {
                this.textBoxTemplate1GoogleOrgUnitPath.Text = dialog.SelectedOrgUnitPath;
            }
        }

        /// <summary>
        /// Opens the Active Directory UPN suffix lookup; nothing is read back here.
        /// </summary>
        private void buttonTemplate1ADUPNSuffixLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADUPNSuffixLookup dialog = new ActiveDirectoryADUPNSuffixLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Writes the chosen Active Directory domain into the domain box after a confirmed
        /// selection.
        /// </summary>
        private void buttonTemplate1ADDomainLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADDomainLookup dialog = new ActiveDirectoryADDomainLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

            // Confirmed alone gates the write, so the selected value is copied whatever it holds
            // once the user confirms.
            if (dialog.Confirmed == true)
            {
                this.textBoxTemplate1ADDomain.Text = dialog.SelectedValue;
            }
        }

        /// <summary>
        /// Fills the on-premises office address boxes from an Active Directory office lookup that
        /// uses the lookup context from PersistSetting.
        /// </summary>
        private void buttonTemplate1OfficeLookup_Click(object sender, RoutedEventArgs e)
        {
            // The Office 365 handler below builds the same dialog type with true and null instead
            // of false and this context, and fills a different set of address boxes.
            ActiveDirectoryOfficeLookup dialog = new ActiveDirectoryOfficeLookup(false, PersistSetting.getInstance().LookupContext);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

            // SelectionConfirmed is read through the type name, so it is shared by every instance
            // of this dialog, while SelectedValue belongs to this instance; both must hold before
            // any box is written.
            if (ActiveDirectoryOfficeLookup.SelectionConfirmed == true && dialog.SelectedValue != null)
            {
                this.textBoxTemplate1Office.Text = dialog.SelectedValue.OfficeName;
                this.textBoxTemplate1Street.Text = dialog.SelectedValue.StreeAddress;
                this.textBoxTemplate1City.Text = dialog.SelectedValue.City;
                this.textBoxTemplate1State.Text = dialog.SelectedValue.State;
                this.textBoxTemplate1ZipCode.Text = dialog.SelectedValue.PostalCode;
                // SelectedItem shows a match only when the country value equals one of the combo
                // box's items.
                this.comboBoxTemplate1Country.SelectedItem = dialog.SelectedValue.Country;
            }
        }

        /// <summary>
        /// Fills the Office 365 address boxes from the same office lookup dialog type, created with
        /// true and no lookup context.
        /// </summary>
        private void buttonTemplate1Office365Lookup_Click(object sender, RoutedEventArgs e)
        {

            ActiveDirectoryOfficeLookup dialog = new ActiveDirectoryOfficeLookup(true, null);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

            if (ActiveDirectoryOfficeLookup.SelectionConfirmed == true && dialog.SelectedValue != null)
            {
                this.textBoxtextBoxTemplate1Office365Office.Text = dialog.SelectedValue.OfficeName;
                this.textBoxTemplate1Office365Street.Text = dialog.SelectedValue.StreeAddress;
                this.textBoxTemplate1Office365City.Text = dialog.SelectedValue.City;
                this.textBoxTemplate1Office365State.Text = dialog.SelectedValue.State;
                this.textBoxTemplate1Office365Zip.Text = dialog.SelectedValue.PostalCode;
                // The country goes to comboBoxTemplate1Country, the same combo box the on-premises
                // handlers set.
                this.comboBoxTemplate1Country.SelectedItem = dialog.SelectedValue.Country;
            }
        }

        /// <summary>
        /// Fills the Office 365 address boxes from the office list-of-values dialog, created with
        /// true.
        /// </summary>
        private void buttonTemplate1Office365LovClicked(object sender, RoutedEventArgs e)
        {
            OfficeLovDialog dialog = new OfficeLovDialog(true);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

            // Here SelectionConfirmed is read on the dialog instance, and a null SelectedValue
            // skips all six writes.
            if (dialog.SelectionConfirmed == true && dialog.SelectedValue != null)
            {
                this.textBoxtextBoxTemplate1Office365Office.Text = dialog.SelectedValue.OfficeName;
                this.textBoxTemplate1Office365Street.Text = dialog.SelectedValue.StreeAddress;
                this.textBoxTemplate1Office365City.Text = dialog.SelectedValue.City;
                this.textBoxTemplate1Office365State.Text = dialog.SelectedValue.State;
                this.textBoxTemplate1Office365Zip.Text = dialog.SelectedValue.PostalCode;
                this.comboBoxTemplate1Country.SelectedItem = dialog.SelectedValue.Country;
            }
        }


        /// <summary>
        /// On-premises counterpart of the handler above: the dialog is created with false and the
        /// result goes to the on-premises address boxes.
        /// </summary>
        private void buttonTemplate1OfficeLovClicked(object sender, RoutedEventArgs e)
        {
            OfficeLovDialog dialog = new OfficeLovDialog(false);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();

            if (dialog.SelectionConfirmed == true && dialog.SelectedValue != null)
            {
                this.textBoxTemplate1Office.Text = dialog.SelectedValue.OfficeName;
                this.textBoxTemplate1Street.Text = dialog.SelectedValue.StreeAddress;
                this.textBoxTemplate1City.Text = dialog.SelectedValue.City;
                this.textBoxTemplate1State.Text = dialog.SelectedValue.State;
                this.textBoxTemplate1ZipCode.Text = dialog.SelectedValue.PostalCode;
                this.comboBoxTemplate1Country.SelectedItem = dialog.SelectedValue.Country;
            }


        }

        /// <summary>
        /// Opens the Active Directory company lookup; nothing is read back here.
        /// </summary>
        private void buttonTemplate1CompanyLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryCompanyLookup dialog = new ActiveDirectoryCompanyLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the department lookup with the lookup context stored in PersistSetting; nothing is
        /// read back here.
        /// </summary>
        private void buttonTemplate1DepartmentLookup_Click(object sender, RoutedEventArgs e)
        {
            // The context is fetched from the singleton at click time, so the dialog sees its
            // value as of this click.
            ActiveDirectoryDepartmentLookup dialog = new ActiveDirectoryDepartmentLookup(PersistSetting.getInstance().LookupContext);
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the Active Directory manager lookup; nothing is read back here.
        /// </summary>
        private void buttonTemplate1ManagerLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryManagerLookup dialog = new ActiveDirectoryManagerLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the departmentNumber lookup; nothing is read back here.
        /// </summary>
        private void buttonTemplate1ADdepartmentNumberLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorydepartmentNumberLookup dialog = new ActiveDirectorydepartmentNumberLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the division lookup; nothing is read back here.
        /// </summary>
        private void buttonTemplate1ADdivisionLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorydivisionLookup dialog = new ActiveDirectorydivisionLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the employeeType lookup; nothing is read back here.
        /// </summary>
        private void buttonTemplate1ADemployeeTypeLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryemployeeTypeLookup dialog = new ActiveDirectoryemployeeTypeLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the voice policy lookup without checking the Lync front-end server box, unlike
        /// most other Lync lookups in this file.
        /// </summary>
        private void buttonTemplate1VoicePolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010VoicePolicyLookup dialog = new Lync2010VoicePolicyLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the dial plan lookup, also without a server-name check.
        /// </summary>
        private void buttonTemplate1DialPlanLookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010DialPlanLookup dialog = new Lync2010DialPlanLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the SMTP lookup for additional addresses; the primary-address handler below
        /// creates the same dialog type with no arguments, so the two open identical dialogs.
        /// </summary>
        private void buttonTemplate1ExchangeAdditonalSMTPLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorySMTPLookup dialog = new ActiveDirectorySMTPLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        private void buttonTemplate1ExchangePrimarySMTPLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorySMTPLookup dialog = new ActiveDirectorySMTPLookup();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens the SalesForce role lookup only when admin password, user name and security token
        /// are all filled in.
        /// </summary>
        private void buttonSalesForce_RoleLookup_Click(object sender, RoutedEventArgs e)
        {
            // Each field needs at least two characters: a one-character entry fails the check, and
            // whitespace counts as characters.
            if (this.PasswordBoxSalesForce_AdminPassword.Password.Length > 1
                && this.textBoxSalesForce_AdminUserName.Text.Length > 1
                && this.textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
            {
                SalesForceRoleLookup dialog = new SalesForceRoleLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
                return;
            }
            // Reached only when the check fails, because the success path returns right after the
            // dialog closes.
            MessageBox.Show("Please enter SalesForce Admin Credentials / Security Token");
        }

        /// <summary>
        /// Same credential check as the role lookup, then opens the profile lookup.
        /// </summary>
        private void buttonSalesForce_ProfileLookup_Click(object sender, RoutedEventArgs e)
        {
            if (this.PasswordBoxSalesForce_AdminPassword.Password.Length > 1
                && this.textBoxSalesForce_AdminUserName.Text.Length > 1
                && this.textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
            {
                SalesForceProfileLookup dialog = new SalesForceProfileLookup();
                dialog.Owner = this;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.ShowDialog();
                return;
            }
            MessageBox.Show("Please enter SalesForce Admin Credentials / Security Token");
        }

        /// <summary>
        /// Menu handler that opens the template duplication dialog; nothing is read back here.
        /// </summary>
        private void MenuItem_ClickDuplicateTemplates(object sender, RoutedEventArgs e)
        {
            DuplicateTempates dialog = new DuplicateTempates();
            dialog.Owner = this;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// When the user config tab changes, selects the environment tab whose header text is the
        /// same.
        /// </summary>
        private void tabControl3Template1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event, so a selection change in a nested control such
            // as a combo box can also reach this handler; reading SelectedItem again keeps the
            // result right in that case.
            TabItem selectedTab = this.tabControl3TemplateUserConfig.SelectedItem as TabItem;
            if (selectedTab != null)
            {
                // keep the environment tab in step with the user config tab
                foreach (object item in this.tabControlTemplateEnv.Items)
                {
                    TabItem tab = item as TabItem;
                    // Headers are compared by their ToString text, so tabs pair up only when both
                    // header strings match exactly.
                    if (tab != null && tab.Header.ToString() == selectedTab.Header.ToString())
                    {
                        // This raises the other handler, which finds the already-selected matching
                        // tab here and assigns it again; selecting the current item changes
                        // nothing, so the exchange stops after one round.
                        this.tabControlTemplateEnv.SelectedItem = tab;
                        return;
                    }
                }
                // Reached only when no environment tab has a matching header, because a match
                // returns early; the window then resizes to fit its content.
                this.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            }
        }

        /// <summary>
        /// Mirror of the handler above, steering the user config tab control to the tab whose
        /// header matches the environment tab just selected.
        /// </summary>
        private void tabControlTemplateEnv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem selectedTab = this.tabControlTemplateEnv.SelectedItem as TabItem;
            if (selectedTab != null)
            {
                // keep the user config tab in step with the environment tab
                foreach (object item in this.tabControl3TemplateUserConfig.Items)
                {
                    TabItem tab = item as TabItem;
                    if (tab != null && tab.Header.ToString() == selectedTab.Header.ToString())
                    {
                        this.tabControl3TemplateUserConfig.SelectedItem = tab;
                        return;
                    }
                }
                // As above, the resize happens only when no user config tab matches.
                this.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            }
        }
    }
}
