/*
 * Handles the lookup buttons, one menu item and two tab controls of the main window. Each lookup
 * handler follows the same pattern: where the handler has a check, it first requires a field on
 * this window to be filled; it then creates a new dialog, makes this window its owner, centres it
 * over the window and shows it modally with ShowDialog, which blocks the handler until the dialog
 * closes. The Exchange handlers require the Exchange server box, most Lync handlers the Lync
 * front-end server box, the Office 365 handlers both admin credential fields, and the SalesForce
 * handlers three admin fields; the remaining handlers open their dialog without a check. No
 * handler passes arguments to its dialog, and only the OU lookup copies a result back into this
 * window. The last two handlers keep the two template tab controls on tabs with the same header
 * text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using FenroNex.DialogBoxes;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Security.Principal;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Web;
using System.Web.Services.Protocols;
using System.Security;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using RadioButton = System.Windows.Controls.RadioButton;
using TabControl = System.Windows.Controls.TabControl;
using TextBox = System.Windows.Controls.TextBox;
using DataGrid = System.Windows.Controls.DataGrid;

namespace FenroNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Opens the ActiveSync policy lookup only after the Exchange server box has text. The
        /// dialog's constructor takes no arguments, so the box's content is not handed over from
        /// here.
        /// </summary>
        private void buttonTemplate1Exchange2010ActiveSyncPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            // The test is exact equality with the empty string, so whitespace counts as a name: "
            // " passes and the dialog opens, while "" shows the prompt below.
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
                // Returning here keeps the dialog from being created; the else branch is the only
                // path that builds it.
                return;
            }
            else
            {
                Exchange2010ActiveSyncPolicyLookup l_objPropertyWindow = new Exchange2010ActiveSyncPolicyLookup();
                // CenterOwner positions the dialog relative to the window assigned as Owner here.
                // An owned window also stays in front of its owner and is minimised and closed
                // with it.
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // ShowDialog returns only when the dialog closes, and its nullable bool result is
                // discarded, so nothing in this window changes afterwards.
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the same server-name gate as the ActiveSync handler and then shows
        /// Exchange2010MailboxFolderPolicyLookup.
        /// </summary>
        private void buttonTemplate1Exchange2010ManagedFolderPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            // This is the same empty-string test on the Exchange server box; any non-empty text,
            // valid server name or not, lets the dialog open.
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }
            else
            {
                // A new dialog instance is created on every click, so no state from an earlier
                // lookup carries over through this handler.
                Exchange2010MailboxFolderPolicyLookup l_objPropertyWindow = new Exchange2010MailboxFolderPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Requires a non-empty Exchange server box, then shows the full-access permission lookup
        /// modally.
        /// </summary>
        private void buttonTemplate1ExchangeGrantfullaccesspermissionto_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }
            else
            {
                // The dialog is held only in this local, so it is unreachable from this window
                // once the handler returns.
                Exchange2010GrantfullaccesspermissiontoLookup l_objPropertyWindow = new Exchange2010GrantfullaccesspermissiontoLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the same Exchange server gate and then opens the grant-permission lookup.
        /// </summary>
        private void buttonTemplate1GrantThispermission_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }
            else
            {
                Exchange2010GrantThispermissionLookup l_objPropertyWindow = new Exchange2010GrantThispermissionLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the same Exchange server gate and then opens the Exchange forward-to lookup. The
        /// Office 365 forward-to handler further down opens a different dialog type and uses a
        /// different gate.
        /// </summary>
        private void buttonTemplate1Forwardto_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }
            else
            {
                Exchange2010ForwardtoLookup l_objPropertyWindow = new Exchange2010ForwardtoLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// The Lync policy handlers below test the front-end server box, but this handler does not
        /// check it, so this dialog can open while that box is empty.
        /// </summary>
        private void buttonTemplate1Lync2010FEServerLookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010FEServerLookup l_objPropertyWindow = new Lync2010FEServerLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// From here through the client policy lookup, every Lync handler uses one gate. The
        /// front-end server box must be non-empty, otherwise a Lync-specific prompt is shown and no
        /// dialog is created.
        /// </summary>
        private void buttonTemplate1Lync2010RegistrarPoolLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                // Returning after the prompt leaves any earlier selections on the window
                // untouched.
                return;
            }
            else
            {
                Lync2010RegistrarPoolLookup l_objPropertyWindow = new Lync2010RegistrarPoolLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the Lync server gate, then shows Lync2010ConferencingPolicy, the only Lync dialog
        /// type here whose name lacks the Lookup suffix.
        /// </summary>
        private void buttonTemplate1Lync2010ConferencingPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }
            else
            {
                Lync2010ConferencingPolicy l_objPropertyWindow = new Lync2010ConferencingPolicy();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the Lync server gate, then shows the SIP domain lookup.
        /// </summary>
        private void buttonTemplate1Lync2010SipDomainLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }
            else
            {
                Lync2010SipDomainLookup l_objPropertyWindow = new Lync2010SipDomainLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the Lync server gate, then shows the external access policy lookup.
        /// </summary>
        private void buttonTemplate1Lync2010ExternalAccessPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }
            else
            {
                Lync2010ExternalAccessPolicyLookup l_objPropertyWindow = new Lync2010ExternalAccessPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the Lync server gate, then shows the archiving policy lookup.
        /// </summary>
        private void buttonTemplate1Lync2010ArchivingPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }
            else
            {
                Lync2010ArchivingPolicyLookup l_objPropertyWindow = new Lync2010ArchivingPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// The button name carries no Lync prefix, but the handler uses the Lync front-end server
        /// gate and opens Lync2010ClientVersionPolicyLookup.
        /// </summary>
        private void buttonTemplate1ClientVersionPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }
            else
            {
                Lync2010ClientVersionPolicyLookup l_objPropertyWindow = new Lync2010ClientVersionPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the Lync server gate, then shows the PIN policy lookup.
        /// </summary>
        private void buttonTemplate1PINPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }
            else
            {
                Lync2010PINPolicyLookup l_objPropertyWindow = new Lync2010PINPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Uses the Lync server gate, then shows the location policy lookup.
        /// </summary>
        private void buttonTemplate1LocationPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }
            else
            {
                Lync2010LocationPolicyLookup l_objPropertyWindow = new Lync2010LocationPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// This is the last handler that uses the Lync front-end server gate. The voice policy and
        /// dial plan handlers further down skip the check.
        /// </summary>
        private void buttonTemplate1ClientPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == null || textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter Lync 2010 Server name.");
                return;
            }
            else
            {
                Lync2010ClientPolicyLookup l_objPropertyWindow = new Lync2010ClientPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
        }
        /// <summary>
        /// From here, the Office 365 handlers require both credential fields to hold at least two
        /// characters. A one-character ID such as "a" has Length 1, fails the &gt; 1 test and leads
        /// to the credentials prompt.
        /// </summary>
        private void buttonTemplate1Office365UPNLookup_Click(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password is read only for its length here; the credentials themselves
            // are not passed to the dialog.
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                // The MSOnline module DLL is looked for only at this fixed absolute path under
                // System32, not by searching the PowerShell module paths.
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                // File.Exists returns false, rather than throwing, when the file is absent or the
                // path cannot be accessed.
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    // The message box does not return or branch. Once it is dismissed, execution
                    // continues and the dialog opens whether or not the file exists.
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                // This runs on both outcomes of the module check above.
                Office365UPNLookupLookup l_objPropertyWindow = new Office365UPNLookupLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                // This branch runs when either credential field is too short; the module check is
                // skipped in that case.
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// Uses the same credential gate and module warning, then opens the account SKU lookup.
        /// </summary>
        private void buttonTemplate1Office365AccountSkuIdLookup_Click(object sender, RoutedEventArgs e)
        {
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                Office365AccountSkuIdLookup l_objPropertyWindow = new Office365AccountSkuIdLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// Uses the same credential gate. The dialog type is Office365ExchangeManagerLookup, which
        /// is distinct from the Active Directory manager lookup further down.
        /// </summary>
        private void buttonTemplate1Office365ManagerLookup_Click(object sender, RoutedEventArgs e)
        {
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                Office365ExchangeManagerLookup l_objPropertyWindow = new Office365ExchangeManagerLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// Uses the same credential gate and module warning, then opens the Office 365 ActiveSync
        /// policy lookup.
        /// </summary>
        private void buttonTemplate1Office365ASPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                Office365ASPolicyLookup l_objPropertyWindow = new Office365ASPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// Uses the same credential gate, then opens Office365RententionPolicyLookup; the spelling
        /// matches the dialog type as declared.
        /// </summary>
        private void buttonTemplate1Office365RententionPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                Office365RententionPolicyLookup l_objPropertyWindow = new Office365RententionPolicyLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// Uses the same credential gate, then opens the Office 365 forward-to lookup.
        /// </summary>
        private void buttonTemplate1Office365ForwardtoLookup_Click(object sender, RoutedEventArgs e)
        {
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                Office365ForwardtoLookup l_objPropertyWindow = new Office365ForwardtoLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// Uses the same credential gate, then opens the send-on-behalf lookup.
        /// </summary>
        private void buttonTemplate1Office365GrantSendOnBehalfToLookup_Click(object sender, RoutedEventArgs e)
        {
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                Office365GrantSendOnBehalfToLookup l_objPropertyWindow = new Office365GrantSendOnBehalfToLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// The button name carries no Office 365 prefix, but the handler uses the Office 365
        /// credential gate and opens Office365GrantMailboxPermissionto.
        /// </summary>
        private void buttonTemplate1GrantMailboxPermissionto_Click(object sender, RoutedEventArgs e)
        {
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                Office365GrantMailboxPermissionto l_objPropertyWindow = new Office365GrantMailboxPermissionto();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// This is the only lookup in the file that writes a result back to this window. After the
        /// modal dialog closes, the OU text box is filled from SelectedOu, but only when
        /// SelectionCOnfirmed is true, so closing without confirming leaves the box as it was.
        /// </summary>
        private void buttonTemplate1EnvironmentConfigADOULookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADOULookup l_objPropertyWindow = new ActiveDirectoryADOULookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The reads below must follow this call. ShowDialog returns only after the dialog
            // closes, so SelectionCOnfirmed and SelectedOu then hold their final values.
            l_objPropertyWindow.ShowDialog();
            // With no braces, only the single assignment that follows depends on this test.
            if (l_objPropertyWindow.SelectionCOnfirmed)
                textBoxTemplate1EnvironmentConfigADOU.Text = l_objPropertyWindow.SelectedOu;
        }
        /// <summary>
        /// The AD group selection opens with no prerequisite check, in contrast to the Office 365
        /// group selection below.
        /// </summary>
        private void buttonTemplate1ADGroups_Click(object sender, RoutedEventArgs e)
        {
            SelectADGroups l_objPropertyWindow = new SelectADGroups();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Uses the same two-field credential gate and module warning as the other Office 365
        /// lookups, then opens the Office 365 group selection.
        /// </summary>
        private void buttonTemplate1Office365Groups_Click(object sender, RoutedEventArgs e)
        {
            if ((textBoxTemplate1Office365AdminPassword.Password.Length > 1) && (textBoxTemplate1Office365AdminID.Text.Length > 1))
            {
                string l_strModulePath = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";
                bool l_Module_Check = File.Exists(l_strModulePath);
                if (!l_Module_Check)
                {
                    MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                SelectOffice365Groups l_objPropertyWindow = new SelectOffice365Groups();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter Office 365 Credentials");
            }
        }
        /// <summary>
        /// The Active Directory attribute lookups from here through employee type open with no
        /// prerequisite check. Each ignores its dialog's result.
        /// </summary>
        private void buttonTemplate1ADUPNSuffixLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADUPNSuffixLookup l_objPropertyWindow = new ActiveDirectoryADUPNSuffixLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the Active Directory office lookup.
        /// </summary>
        private void buttonTemplate1OfficeLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryOfficeLookup l_objPropertyWindow = new ActiveDirectoryOfficeLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the Active Directory company lookup.
        /// </summary>
        private void buttonTemplate1CompanyLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryCompanyLookup l_objPropertyWindow = new ActiveDirectoryCompanyLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the Active Directory department lookup.
        /// </summary>
        private void buttonTemplate1DepartmentLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryDepartmentLookup l_objPropertyWindow = new ActiveDirectoryDepartmentLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the Active Directory manager lookup, with no credential or server check.
        /// </summary>
        private void buttonTemplate1ManagerLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryManagerLookup l_objPropertyWindow = new ActiveDirectoryManagerLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the Active Directory department-number lookup.
        /// </summary>
        private void buttonTemplate1ADdepartmentNumberLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorydepartmentNumberLookup l_objPropertyWindow = new ActiveDirectorydepartmentNumberLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the Active Directory division lookup.
        /// </summary>
        private void buttonTemplate1ADdivisionLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorydivisionLookup l_objPropertyWindow = new ActiveDirectorydivisionLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the Active Directory employee-type lookup.
        /// </summary>
        private void buttonTemplate1ADemployeeTypeLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryemployeeTypeLookup l_objPropertyWindow = new ActiveDirectoryemployeeTypeLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// The voice policy lookup opens without the front-end server check that the other Lync
        /// policy handlers apply.
        /// </summary>
        private void buttonTemplate1VoicePolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010VoicePolicyLookup l_objPropertyWindow = new Lync2010VoicePolicyLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// The dial plan lookup also skips the Lync front-end server check.
        /// </summary>
        private void buttonTemplate1DialPlanLookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010DialPlanLookup l_objPropertyWindow = new Lync2010DialPlanLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// This handler and the primary SMTP handler below create the same dialog type,
        /// ActiveDirectorySMTPLookup, and pass it nothing that tells the two buttons apart.
        /// </summary>
        private void buttonTemplate1ExchangeAdditonalSMTPLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorySMTPLookup l_objPropertyWindow = new ActiveDirectorySMTPLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// This handler opens the same ActiveDirectorySMTPLookup dialog as the additional-SMTP
        /// handler above.
        /// </summary>
        private void buttonTemplate1ExchangePrimarySMTPLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectorySMTPLookup l_objPropertyWindow = new ActiveDirectorySMTPLookup();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Requires three SalesForce fields, each longer than one character. For example, a
        /// two-character token passes, while a blank or one-character token shows the prompt, even
        /// when the user name and password are filled.
        /// </summary>
        private void buttonSalesForce_RoleLookup_Click(object sender, RoutedEventArgs e)
        {
            // The && operators evaluate left to right and stop at the first field that is too
            // short.
            if ((PasswordBoxSalesForce_AdminPassword.Password.Length > 1) && (textBoxSalesForce_AdminUserName.Text.Length > 1) && (textBoxSalesForce_AdminSecurityToken.Text.Length > 1))
            {
                SalesForceRoleLookup l_objPropertyWindow = new SalesForceRoleLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter SalesForce Admin Credentials / Security Token");
            }
        }
        /// <summary>
        /// Uses the same three-field SalesForce gate, then opens the profile lookup.
        /// </summary>
        private void buttonSalesForce_ProfileLookup_Click(object sender, RoutedEventArgs e)
        {
            if ((PasswordBoxSalesForce_AdminPassword.Password.Length > 1) && (textBoxSalesForce_AdminUserName.Text.Length > 1) && (textBoxSalesForce_AdminSecurityToken.Text.Length > 1))
            {
                SalesForceProfileLookup l_objPropertyWindow = new SalesForceProfileLookup();
                l_objPropertyWindow.Owner = this;
                l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                l_objPropertyWindow.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please enter SalesForce Admin Credentials / Security Token");
            }
        }
        /// <summary>
        /// This menu handler opens DuplicateTempates modally with no check and ignores its result.
        /// </summary>
        private void MenuItem_ClickDuplicateTemplates(object sender, RoutedEventArgs e)
        {
            DuplicateTempates l_objPropertyWindow = new DuplicateTempates();
            l_objPropertyWindow.Owner = this;
            l_objPropertyWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l_objPropertyWindow.ShowDialog();
        }
        /// <summary>
        /// Despite the handler's name, it reads the selection of tabControl3TemplateUserConfig and
        /// selects the tab in tabControlTemplateEnv whose header text matches.
        /// </summary>
        private void tabControl3Template1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so lists, combo boxes or tab controls
            // nested inside the tabs can raise it too. Reading the tab control's SelectedItem,
            // rather than e, makes every such call resync to the current tab.
            TabItem l_tabItem = tabControl3TemplateUserConfig.SelectedItem as TabItem;
            // The as cast yields null when nothing is selected or the selected item is not a
            // TabItem; in that case nothing happens.
            if (l_tabItem != null)
            {
                // This is a linear search over the other control's items, and any item that is not
                // a TabItem is skipped.
                foreach (var item in tabControlTemplateEnv.Items)
                {
                    TabItem l_tabItemChild = item as TabItem;
                    if (l_tabItemChild != null)
                    {
                        // Tabs match on Header.ToString(), so a non-string header is compared by
                        // its ToString text. A null Header on either side would throw here. For
                        // example, two tabs headed "General" match.
                        if (l_tabItemChild.Header.ToString() == l_tabItem.Header.ToString())
                        {
                            // Setting SelectedItem raises the other control's SelectionChanged,
                            // which runs the mirror handler. When headers are unique, that handler
                            // finds this control already on the matching tab, and reselecting the
                            // current item raises no further change, so the pair does not loop.
                            tabControlTemplateEnv.SelectedItem = l_tabItemChild;
                            // The break keeps the first match; a later tab with the same header is
                            // never selected.
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This mirrors the handler above in the other direction. If no tab in
        /// tabControl3TemplateUserConfig has the same header, that control keeps its current
        /// selection.
        /// </summary>
        private void tabControlTemplateEnv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem l_tabItem = tabControlTemplateEnv.SelectedItem as TabItem;
            if (l_tabItem != null)
            {
                foreach (var item in tabControl3TemplateUserConfig.Items)
                {
                    // Items that are not TabItem, such as plain content items, are skipped rather
                    // than compared.
                    TabItem l_tabItemChild = item as TabItem;
                    if (l_tabItemChild != null)
                    {
                        // Uses the same header-text comparison as the handler above, so the two
                        // directions agree on which tabs pair up.
                        if (l_tabItemChild.Header.ToString() == l_tabItem.Header.ToString())
                        {
                            tabControl3TemplateUserConfig.SelectedItem = l_tabItemChild;
                            // Stopping at the first match keeps the pairing symmetric with the
                            // handler above, which also takes the first tab with a matching
                            // header.
                            break;
                        }
                    }
                }
            }
        }
    }
}
