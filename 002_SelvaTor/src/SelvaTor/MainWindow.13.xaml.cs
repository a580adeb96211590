/*
 * Drives the main window's new-hire form: it validates the option checkboxes as they are ticked,
 * checks the directory for an existing account, and reacts to the background worker that creates
 * the accounts. The worker sends progress values that are turned into status-bar text and
 * forwarded to the progress window. When it completes, the form is reset and the worker's HireData
 * result is stored on the copy-results button. The lookup buttons open modal dialogs centred on
 * this window and copy back what was picked, and several of them first require an Exchange server
 * name. Many handlers read the shared PersistSetting, AdDomainManager and AdExchangeManager
 * singletons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using SelvaTor.Controls;
using SelvaTor.Models;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs when the account-creation worker finishes, whether it succeeded, failed or was
        /// cancelled, and puts the form back into a state ready for the next hire.
        /// </summary>
        void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The worker's Result is only read when there was no error and no cancellation,
            // because reading Result in those cases throws. On any failure hireData is null.
            HireData hireData = (e.Error == null && !e.Cancelled) ? e.Result as HireData : null;

            // Resets the bar and re-enables the create button so another run can be started.
            progressBar1.Value = 0;

            buttonTemplate1CreateAccounts.IsEnabled = true;
            StatusBarItem1.Content = "Completed";
            this.buttonCopyResults.Visibility = Visibility.Visible;
            // The copy-results button reads its data from Tag. After a failed or cancelled run it
            // holds null rather than data from an earlier run.
            this.buttonCopyResults.Tag = hireData;

            //try cleaning up
            clearOldValues();
            // The SamAccountName border goes back to the normal blue because checkDuplicateUser
            // may have painted it red or green for the hire that was just cleared.
            BrushConverter bc = new BrushConverter();
            this.textBoxTemplate1SamAccountName.BorderBrush = (Brush)bc.ConvertFrom("#FF3FA9F5");
            // The Office 365 checkbox is re-ticked by default in cloud-only setups and left
            // unticked otherwise, while SalesForce always starts unticked.
            checkBoxTemplate1CreateOffice365Account.IsChecked = PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment;
            this.checkBoxTemplate1CreateSalesForceAccount.IsChecked = false;
        }

        /// <summary>
        /// Empties every per-user text field and unticks the per-user actions so nothing from the
        /// previous hire is reused. Environment settings such as servers, UPN suffix and default
        /// password are left alone.
        /// </summary>
        private void clearOldValues()
        {
            textBoxTemplate1FirstName.Clear();
            textBoxTemplate1LastName.Clear();
            textBoxTemplate1Initials.Clear();
            textBoxTemplate1SamAccountName.Clear();
            textBoxTemplate1DisplayName.Clear();
            textBoxTemplate1Title.Clear();
            textBoxTemplate1DeskPhone.Clear();
            textBoxTemplate1MobilePhone.Clear();
            textBoxTemplate1UPN.Clear();
            textBoxTemplate1CN.Clear();
            textBoxTemplate1EMail.Clear();
            textBoxTemplate1Proxy.Clear();

            //clear settings
            datePickerActiveDirectoryAccountExpires.SelectedDate = null;
            // Setting IsChecked to false does not run the Checked validation handlers below, so
            // clearing does not raise warning boxes.
            checkBoxTemplate1ADaccount.IsChecked = false;
            checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            checkBoxTemplate1LyncAccount.IsChecked = false;

            //run custom Script
            checkBoxRunCustomScript.IsChecked = false;
        }

        /// <summary>
        /// Turns worker progress reports into status-bar text. An explicit UserState message always
        /// wins over the fixed text for a percentage. For example, ReportProgress(30) with no state
        /// shows the replication-sleep text, while ReportProgress(30, "x") shows "x". UserState
        /// must be a string or null, or the cast throws.
        /// </summary>
        void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                StatusBarItem1.Content = (string)e.UserState;
            }
            else 
            {
                // Each percentage is tested separately rather than with else-if, so when two tests
                // match the same value, the later one sets the text.
                if (e.ProgressPercentage == 10)
                {
                    StatusBarItem1.Content = "Creating AD Account …";
                }
                if (e.ProgressPercentage == 15)
                {
                    StatusBarItem1.Content = "Creating AD Account …";
                }
                if (e.ProgressPercentage == 20)
                {
                    StatusBarItem1.Content = "Creating AD Account …";
                }
                if (e.ProgressPercentage == 25)
                {
                    StatusBarItem1.Content = "AD account created …";
                }
                if (e.ProgressPercentage == 30)
                {
                    StatusBarItem1.Content = "Sleeping for 5 seconds to allow for AD replication …";
                }
                if (e.ProgressPercentage == 35)
                {
                    StatusBarItem1.Content = "Creating Exchange Mailbox …";
                }
                if (e.ProgressPercentage == 45)
                {
                    StatusBarItem1.Content = "Exchange Mailbox created …";
                }
                if (e.ProgressPercentage == 55)
                {
                    StatusBarItem1.Content = "Creating Lync Account ...";
                }
                if (e.ProgressPercentage == 60)
                {
                    StatusBarItem1.Content = "Lync Account created, setting policies …";
                }
                if (e.ProgressPercentage == 70)
                {
                    StatusBarItem1.Content = "Lync Account created …";
                }
                if (e.ProgressPercentage == 85)
                {
                    StatusBarItem1.Content = "Running custom script …";
                }
                if (e.ProgressPercentage == 91)
                {
                    StatusBarItem1.Content = "Generating user summary …";
                }
                if (e.ProgressPercentage == 10)
                {
                    StatusBarItem1.Content = "Custom script completed …";
                }
            }

            // The progress window, when one is open, receives the raw UserState. For reports that
            // carry only a percentage this is null, not the status-bar text chosen above.
            if (progressWindows != null)
            {
                progressWindows.addProgressEntry((string)e.UserState);
            }

        }

        /// <summary>
        /// Lets the user pick a .ps1 file and puts its full path in the custom-script path box.
        /// Cancelling the dialog leaves the box unchanged.
        /// </summary>
        private void buttonCustomScriptsBrowse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension 
            dlg.FileName = "PowerShell Script";
            dlg.DefaultExt = ".ps1";
            // Only *.PS1 files are listed. The FileName value is just the text pre-filled in the
            // dialog's name box.
            dlg.Filter = "PowerShell Script File (.PS1)|*.PS1";

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                string filepath = dlg.FileName;
                textBoxtemplate1customscriptsscriptpath.Text = filepath;
            }
        }

        #region  checkboxes
        /// <summary>
        /// Checks everything AD account creation needs at the moment the box is ticked. Each
        /// missing item unticks the box again and adds one line to a combined message, so the user
        /// sees every problem in a single warning rather than one box per field.
        /// </summary>
        private void checkBoxTemplate1ADaccount_Checked(object sender, RoutedEventArgs e)
        {
            // Despite its name, this flag starts true and becomes false as soon as any check
            // fails, so true means every check passed.
            bool evenonecheckfailed = true;
            string errormessage = "";
            if (textBoxTemplate1ADUPNSuffix.Text == "")
            {
                evenonecheckfailed = false;
                errormessage += "- Please Enter UPN Suffix. Example: mydomain.net \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }

            if (textBoxTemplate1DefaultPassword.Password == "")
            {
                evenonecheckfailed = false;
                errormessage += "- Please Enter the Default Password. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }

            if (textBoxTemplate1SamAccountName.Text == "")
            {
                evenonecheckfailed = false;
                errormessage += "- SamAccountName missing. This is required for AD Account creation. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }

            if (textBoxTemplate1UPN.Text == "")
            {
                evenonecheckfailed = false;
                errormessage += "- UPN is missing. This is required for AD Account creation. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }
            
            if (textBoxTemplate1CN.Text == "")
            {
                evenonecheckfailed = false;
                errormessage += "- CN/Common-name is missing. This is required for AD Account creation. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }

            // A missing DC name only counts when "specify DC" is chosen. GetValueOrDefault treats
            // an indeterminate (null) radio state as not chosen.
            if (radioButtonActiveDirectorySpecifyDC.IsChecked.GetValueOrDefault() && textBoxActiveDirectorySpecifyDC.Text == "")
            {
                evenonecheckfailed = false;
                errormessage += "- Domain Controller name is missing. Choose autodiscovery for test performance. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }

            // Only one warning box is shown, listing all the failures collected above.
            if (!evenonecheckfailed)
            {
                System.Windows.MessageBox.Show(errormessage, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Checks what mailbox creation needs for the selected Exchange version. Unlike the AD
        /// check, each problem shows its own warning box, so several boxes can appear in a row. The
        /// checkbox is unticked for every problem except a missing 2010/2013 database.
        /// </summary>
        private void checkBoxTemplate1ExchangeMailbox_Checked(object sender, RoutedEventArgs e)
        {
            // Exchange 2007 needs an explicit mailbox database. The 2010/2013 branch needs a
            // server name instead.
            if (IdentConstants.Exchange_2007 == (string)comboBoxTemplate1ExchangeVersion.SelectedItem)
            {
                if (String.IsNullOrEmpty(textBoxTemplate1Exchange2007MailboxDatabase.Text))
                {
                    System.Windows.MessageBox.Show("Missing Exchange 2007 Database. This is required for Exchange 2007 Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1ExchangeMailbox.IsChecked = false;
                }
            }
            else if (IdentConstants.Exchange_2010_2013 == (string)comboBoxTemplate1ExchangeVersion.SelectedItem)
            {
                if (String.IsNullOrEmpty(textBoxTemplate1Exchange2010server.Text))
                {
                    System.Windows.MessageBox.Show("Missing Exchange Server name. This is requried for Exchange Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1ExchangeMailbox.IsChecked = false;
                }

                // we don't want to fail here
                if (textBoxTemplate1Exchange2010MailboxDatabase.Text == "")
                {
                    // This only warns and leaves the box ticked, since Exchange picks a database
                    // when none is given.
                    System.Windows.MessageBox.Show("Missing Exchange Database. Exchange will automatically select a Database.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }

            // This check and the version check below run whatever version branch was taken above.
            if (textBoxTemplate1SamAccountName.Text == "")
            {
                System.Windows.MessageBox.Show("SamAccountName missing. This is required for Exchange Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            }

            // With no version selected, neither version branch above can apply, so this is where a
            // missing selection is reported.
            if (comboBoxTemplate1ExchangeVersion.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please Select Exchange Version under Environment Config", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            }
        }

        /// <summary>
        /// Lync needs both a front-end server and a registrar pool. Each missing value shows its
        /// own warning and unticks the box, so the user can see two boxes.
        /// </summary>
        private void checkBoxTemplate1LyncAccount_Checked(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter FQDN of Lync 2010 FrontEnd Server", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1LyncAccount.IsChecked = false;
            }


            if (textBoxTemplate1Lync2010RegistrarPool.Text == "")
            {
                System.Windows.MessageBox.Show("RegistrarPool missing under Lync Environment config. This field is required for Lync account creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1LyncAccount.IsChecked = false;
            }


        }

        /// <summary>
        /// Running custom scripts is only allowed when the custom-script list has at least one
        /// entry.
        /// </summary>
        private void checkBoxRunCustomScript_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ListViewCustomScripts.Items.Count < 1)
            {
                System.Windows.MessageBox.Show("Please add atleast one custom script.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxRunCustomScript.IsChecked = false;
            }
        }

        /// <summary>
        /// Copies the current SamAccountName into the custom argument box when this option is
        /// chosen. Later edits to the name are not copied over.
        /// </summary>
        private void radioButtonTemplate1CustomScriptSamaccountname_Checked(object sender, RoutedEventArgs e)
        {
            // A radio button that starts checked in XAML can raise Checked while the window is
            // still loading, before this text box field has been assigned. Returning here avoids a
            // null dereference.
            if(this.textBoxTemplate1SamAccountName == null)
            {
                return;
            }
            this.textBoxTemplate1CustomScriptCustomArgument.Text = textBoxTemplate1SamAccountName.Text;
        }

        private void radioButtonTemplate1CustomScripts_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void textBoxTemplate1LastName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void textBoxTemplate1FirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void textBoxTemplate1UserAccountFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        
        private void textBoxTemplate1DisplayNameFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void textBoxTemplate1UserUPNformat_TextChanged(object sender, TextChangedEventArgs e)
        {
        }        
        
        private void textBoxTemplate1UserCNformat_TextChanged(object sender, TextChangedEventArgs e)
        {
        }        
       
        #endregion
        
        private void textBoxTemplate1Initials_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Manual availability check. Passing true also shows the "available" message and turns the
        /// border green when nothing is found.
        /// </summary>
        private void btnVerifySamAccountName_Click(object sender, RoutedEventArgs e)
        {
            checkDuplicateUser(true);
        }

        /// <summary>
        /// Escapes the characters that have special meaning in an LDAP search filter value
        /// (backslash, asterisk, parentheses and NUL) as a backslash plus two hex digits. For
        /// example, "a*b(c)" becomes "a\2ab\28c\29". Null is returned unchanged, and all other
        /// characters, including non-ASCII ones, pass through as they are.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
            {
                return value;
            }
            // The backslash case must produce "\5c" itself, or escapes added for other characters
            // could not be told apart from backslashes in the input.
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns true when a user with the typed SamAccountName, or failing that the CN or UPN,
        /// already exists, and also when the domain lookup itself fails. In both cases a warning is
        /// shown. Returns false when nothing matches or the SamAccountName box is empty.
        /// showMessage only controls the "available" feedback.
        /// </summary>
        private bool checkDuplicateUser(bool showMessage)
        {
            // The SamAccountName is used untrimmed, while the CN and UPN below are trimmed and
            // searched only when they are not blank.
            if (textBoxTemplate1SamAccountName.Text.Length > 0)
            {
                string displayName = "";
                string cn = string.Empty;
                string userPrincipalName = string.Empty;
                string firstName = "";
                string lastName = "";
                string mail = "";
                string managerCn = "";
                string department = "";
                string title = "";

                string defaultNamingContext = null;
                try
                {
                    // With no work domain configured, the search base comes from RootDSE's
                    // defaultNamingContext, which is the domain of the current logon. Otherwise
                    // AdUtil supplies the DN for the configured domain.
                    if (string.IsNullOrWhiteSpace(AdDomainManager.getInstance().WorkDomain))
                    {
                        DirectoryEntry entry = new DirectoryEntry("LDAP://RootDSE");
                        defaultNamingContext = entry.Properties["defaultNamingContext"].Value.ToString();
                    }
                    else
                    {
                        defaultNamingContext = AdUtil.getDNForDomain();
                    }
                }
                catch (Exception ex2)
                {
                    // A lookup failure returns true, so a caller using the result to block
                    // creation treats the name as taken rather than free.
                    MessageBox.Show(ex2.Message);
                    return true;
                }
                // The search base is the domain root, so the default subtree scope covers every
                // container in the domain.
                DirectoryEntry de = new DirectoryEntry(
                    "LDAP://" + defaultNamingContext);
                DirectorySearcher deSearch = new DirectorySearcher(de);

                SearchResult resultUser = null;

                // The typed value is escaped before it goes into the filter, so characters such as
                // '*' or ')' match literally instead of changing the query.
                deSearch.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(textBoxTemplate1SamAccountName.Text) + "))";
                // Setting PageSize turns on paged searching. Only one result is requested here.
                deSearch.PageSize = 999999;
                // Turning off result caching means the next FindOne reads current directory data
                // instead of reusing this searcher's earlier results.
                deSearch.CacheResults = false;
                resultUser = deSearch.FindOne();

                // The searches stop at the first hit, in the order SamAccountName, CN, UPN, so the
                // details shown always come from the first attribute that matched.
                if (resultUser == null && textBoxTemplate1CN.Text.Trim().Length > 0)
                {
                    deSearch.Filter = "(&(objectClass=user)(CN=" + EscapeLdapFilterValue(textBoxTemplate1CN.Text.Trim()) + "))";
                    resultUser = deSearch.FindOne();
                }

                if (resultUser == null && textBoxTemplate1UPN.Text.Trim().Length > 0)
                {
                    deSearch.Filter = "(&(objectClass=user)(userPrincipalName=" + EscapeLdapFilterValue(textBoxTemplate1UPN.Text.Trim()) + "))";
                    resultUser = deSearch.FindOne();
                }

                // A match fills the details shown in the warning from the existing user's entry.
                if (resultUser != null)
                {
                    // Only the first value of each attribute is read. An attribute that is absent
                    // on the entry leaves the empty-string default.
                    DirectoryEntry dssr = resultUser.GetDirectoryEntry();
                    if (dssr.Properties["CN"].Value != null)
                    {
                        cn = dssr.Properties["CN"][0].ToString();
                    }
                    if (dssr.Properties["userPrincipalName"].Value != null)
                    {
                        userPrincipalName = dssr.Properties["userPrincipalName"][0].ToString();
                    }
                    if (dssr.Properties["displayName"].Value != null)
                    {
                        displayName = dssr.Properties["displayName"][0].ToString();
                    }
                    if (dssr.Properties["givenName"].Value != null)
                    {
                        firstName = dssr.Properties["givenName"][0].ToString();
                    }
                    if (dssr.Properties["sn"].Value != null)
                    {
                        lastName = dssr.Properties["sn"][0].ToString();
                    }
                    if (dssr.Properties["mail"].Value != null)
                    {
                        mail = dssr.Properties["mail"][0].ToString();
                    }
                    if (dssr.Properties["manager"].Value != null)
                    {
                        // The manager attribute holds the manager's distinguished name, so the
                        // full DN is shown rather than just a CN.
                        managerCn = dssr.Properties["manager"][0].ToString();
                    }
                    if (dssr.Properties["department"].Value != null)
                    {
                        department = dssr.Properties["department"][0].ToString();
                    }
                    if (dssr.Properties["title"].Value != null)
                    {
                        title = dssr.Properties["title"][0].ToString();
                    }

                    string message = "User already exist in Active Directory. \n\n" +
                        "Display Name: " + displayName + "\n" +
                        "Common Name: " + cn + "\n" +
                        "UPN: " + userPrincipalName + "\n" +
                        "First Name: " + firstName + "\n" +
                        "Last Name: " + lastName + "\n" +
                        "Email: " + mail + "\n" +
                        "Manager: " + managerCn + "\n" +
                        "Department: " + department + "\n" +
                        "Title: " + title;
                    string title2 = "Error: SamAccountName " + textBoxTemplate1SamAccountName.Text + " existed already";
                    PersistSetting s = PersistSetting.getInstance();

                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage image = MessageBoxImage.Warning;

                    MessageBoxResult result = MessageBox.Show(message, title2, button, image);
                    // A red border on the SamAccountName box marks the name as taken. The
                    // completion handler later resets it to blue.
                    this.textBoxTemplate1SamAccountName.SetValue(Border.BorderBrushProperty, Brushes.Red);
                    return true;
                }
                else if (resultUser == null)
                {
                    // In quiet mode, callers only get the false return value: no box is shown and
                    // the border is not changed.
                    if (showMessage)
                    {
                        string message2 = "SamAccountName available. ";
                        string title2 = "SamAccountName Available";

                        MessageBoxButton button = MessageBoxButton.OK;
                        MessageBoxImage image = MessageBoxImage.Asterisk;

                        MessageBoxResult result = MessageBox.Show(message2, title2, button, image);

                        this.textBoxTemplate1SamAccountName.SetValue(Border.BorderBrushProperty, Brushes.Green);
                    }
                    return false;

                }
                return false;
            }
            else
            {
                // An empty SamAccountName always shows this prompt, even in quiet mode, and
                // returns false, the same as "not found".
                MessageBox.Show("Type in SamAccountName then click again to check");
                return false;
            }
        }

        /// <summary>
        /// Checks the Office 365 fields needed for the selected mode. "License Only" and "Hybrid"
        /// stop at the first missing field and show one message, while every other mode requires
        /// admin consent first. Any failure unticks the checkbox.
        /// </summary>
        private void checkBoxTemplate1CreateOffice365Account_Checked(object sender, RoutedEventArgs e)
        {
            // The mode is compared as an exact string, so the combo box items must match these
            // literals exactly.
            if ("License Only" == (string)comboBoxTemplate1Office365Mode.SelectedItem)
            {
                if (String.IsNullOrWhiteSpace(textBoxTemplate1Office365License.Text))
                {
                    System.Windows.MessageBox.Show("Required fields for Office 365 Account creation: \n \n - Environment Config > Office 365 > UPN Suffix \n \n - User Config > Office 365 > AccountSkuId \n", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    // Both License Only failures move focus to the license UPN box, even when the
                    // missing value is the license itself.
                    this.textBoxTemplate1Office365LicenseUPN.Focus();
                    return;
                }

                if (String.IsNullOrWhiteSpace(textBoxTemplate1Office365LicenseUPN.Text))
                {
                    System.Windows.MessageBox.Show("Required fields for Office 365 Account creation: \n \n - Environment Config > Office 365 > UPN Suffix \n \n - User Config > Office 365 > AccountSkuId \n", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    this.textBoxTemplate1Office365LicenseUPN.Focus();
                    return;
                }
            }
            else if ("Hybrid" == (string)comboBoxTemplate1Office365Mode.SelectedItem)
            {
                // Hybrid needs the UPN, the license and the hybrid Exchange server, checked in
                // that order. Only the first missing one is reported.
                if (String.IsNullOrWhiteSpace(textBoxTemplate1Office365LicenseUPN.Text))
                {
                    System.Windows.MessageBox.Show("Required fields for Office 365 Account creation: \n \n - Environment Config > Office 365 > UPN Suffix \n- User Config > Office 365 > Exchange Hybrid Server\n- User Config > Office 365 > License", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    return;
                }

                if (String.IsNullOrWhiteSpace(textBoxTemplate1Office365License.Text))
                {
                    System.Windows.MessageBox.Show("Required fields for Office 365 Account creation: \n \n - Environment Config > Office 365 > UPN Suffix \n- User Config > Office 365 > Exchange Hybrid Server\n- User Config > Office 365 > License", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    return;
                }

                if (String.IsNullOrWhiteSpace(textBoxTemplate1Office365HybridExchangeServer.Text))
                {
                    System.Windows.MessageBox.Show("Required fields for Office 365 Account creation: \n \n - Environment Config > Office 365 > UPN Suffix \n- User Config > Office 365 > Exchange Hybrid Server\n- User Config > Office 365 > License", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    return;
                }
            }
            else
            {
                // oauth must be true for options other than license. this is to avoid client run failures
                if (!PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent)
                {
                    // Without admin consent the box is unticked and the password and display-name
                    // check is skipped.
                    System.Windows.MessageBox.Show("Admin consent is required for Office 365 operations. Environment Config > Office 365 > Admin Consent", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    return;
                }

                // Because | binds tighter than &&, this reads as "not cloud-only and (password
                // empty or display name empty)". In cloud-only environments neither field is
                // checked here.
                if (!PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment && PasswordBoxTemplate1Office365DefaultPassword.Password == "" | textBoxTemplate1Office365DisplayName.Text == "")
                {
                    System.Windows.MessageBox.Show("Required fields for Office 365 Account creation: \n \n - Environment Config > Office 365 > UPN Suffix \n \n - User Config > Office 365 > Default Password \n \n - User Information > Office365 Display Name", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                }
            }
        }

        #region Radio buttons

        /// <summary>
        /// The DC name box and its lookup button can only be used while "specify DC" is chosen.
        /// </summary>
        private void radioButtonActiveDirectorySpecifyDC_Checked(object sender, RoutedEventArgs e)
        {
            textBoxActiveDirectorySpecifyDC.IsEnabled = true;
            buttonActiveDirectorySpecifyDCLookup.IsEnabled = true;
        }

        private void radioButtonActiveDirectorySpecifyDC_Unchecked(object sender, RoutedEventArgs e)
        {
            textBoxActiveDirectorySpecifyDC.IsEnabled = false;
            buttonActiveDirectorySpecifyDCLookup.IsEnabled = false;
        }
        #endregion

        #region LDAP lookup buttons
        /// <summary>
        /// The UM policy lookup needs an Exchange server name first. The dialog is modal and
        /// centred on this window.
        /// </summary>
        private void buttonUMMailboxPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name before selecting UM Mailbox Policy");
                return;
            }

            Exchange2010UMMailboxPolicyLookup exlookup = new Exchange2010UMMailboxPolicyLookup();
            exlookup.Owner = this;
            exlookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exlookup.ShowDialog();
        }

        /// <summary>
        /// Opens the password generator as a modal dialog. Nothing is read back from it here.
        /// </summary>
        private void buttonTemplate1GeneratePassword_Click(object sender, RoutedEventArgs e)
        {
            PasswordGenerator pwdGenerator = new PasswordGenerator();
            pwdGenerator.Owner = this;
            pwdGenerator.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            pwdGenerator.ShowDialog();
        }

        /// <summary>
        /// Opens the domain-controller lookup as a modal dialog. Nothing is read back from it here.
        /// </summary>
        private void buttonActiveDirectorySpecifyDCLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryDCLookup DCLookup = new ActiveDirectoryDCLookup();
            DCLookup.Owner = this;
            DCLookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            DCLookup.ShowDialog();
        }

        private void buttonTemplate1LineURILookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010LineURILookup lineURILookup = new Lync2010LineURILookup();
            lineURILookup.Owner = this;
            lineURILookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            lineURILookup.ShowDialog();
        }

        #endregion LDAP lookups

        #region menu items

        /// <summary>
        /// Lets the user copy an existing AD user into a template. If the dialog produced one, that
        /// template becomes the current selection in the template combo box.
        /// </summary>
        private void MenuItem_ClickCopyADUser(object sender, RoutedEventArgs e)
        {
            CopyActiveDirectoryUsertoTemplate copyDlg = new CopyActiveDirectoryUsertoTemplate();
            copyDlg.Owner = this;
            copyDlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            copyDlg.ShowDialog();
            // A null CopiedTemplate, for example after cancelling, leaves the current template
            // selection unchanged.
            if (copyDlg.CopiedTemplate != null)
            {
                this.comboBoxTemplateSelection.SelectedItem = copyDlg.CopiedTemplate;
            }
        }
        #endregion

        #region buttons
        /// <summary>
        /// Lets the user pick a JPG photo and stores its full path. Cancelling leaves the previous
        /// path in place.
        /// </summary>
        private void buttonTemplate1ADPhotoPath_Click(object sender, RoutedEventArgs e)
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.FileName = "userphoto"; // Default file name
            dlg.DefaultExt = ".JPG"; // Default file extension
            dlg.Filter = "JPG (*.jpg)|*.JPG"; // Filter files by extension

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                string filename = dlg.FileName;

                this.textBoxTemplate1ADPhotoPath.Text = filename;
            }
        }
    
        /// <summary>
        /// Does the same as the handler above, with the same filter and target box.
        /// </summary>
        private void buttonTemplate1ADPhotoPath_Click_1(object sender, RoutedEventArgs e)
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.FileName = "userphoto"; // Default file name
            dlg.DefaultExt = ".JPG"; // Default file extension
            dlg.Filter = "JPG (*.jpg)|*.JPG"; // Filter files by extension

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                string filename = dlg.FileName;
                textBoxTemplate1ADPhotoPath.Text = filename;
            }
        }

        /// <summary>
        /// Once a server is picked, its host name goes into the server box and is also stored on
        /// the shared AdExchangeManager configuration, so the dialogs below that need a server can
        /// use it.
        /// </summary>
        private void buttonTemplate1Exchange2010serverLookup_Click(object sender, RoutedEventArgs e)
        {
            Exchange2010serverLookup lookup = new Exchange2010serverLookup();
            lookup.Owner = this;
            lookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            lookup.ShowDialog();
            if (!string.IsNullOrWhiteSpace(lookup.Exchange2010hostname))
            {
                this.textBoxTemplate1Exchange2010server.Text = lookup.Exchange2010hostname;
                // The version is set to 2010/2013 whatever the version combo box shows, because
                // this lookup only finds servers of that kind.
                AdExchangeManager.getInstance().ExchangeServerConfig.ServerName = lookup.Exchange2010hostname;
                AdExchangeManager.getInstance().ExchangeServerConfig.Version = ExchangeVersion.Exchange_2010__2013;
            }
        }

        /// <summary>
        /// Requires a server name, then opens the mailbox database lookup. Nothing is read back
        /// from the dialog here.
        /// </summary>
        private void buttonTemplate1Exchange2010MailboxDatabaseLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
                return;
            }

            // The remaining database and policy lookups follow the same pattern: they need a
            // server name first and open a modal dialog centred on this window.
            Exchange2010MailboxDatabaseLookup exlookup = new Exchange2010MailboxDatabaseLookup();
            exlookup.Owner = this;
            exlookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exlookup.ShowDialog();
        }

        private void buttonTemplate1Exchange2010ArchiveDatabaseLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
                return;
            }

            Exchange2010ArchiveDatabaseLookup exlookup = new Exchange2010ArchiveDatabaseLookup();
            exlookup.Owner = this;
            exlookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exlookup.ShowDialog();
        }

        private void buttonTemplate1Exchange2010RetentionPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            Exchange2010RetentionPolicyLookup exlookup = new Exchange2010RetentionPolicyLookup();
            exlookup.Owner = this;
            exlookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exlookup.ShowDialog();
        }

        /// <summary>
        /// Opens the policy lookup for the given server set to ActiveSync policies, and copies the
        /// chosen policy name back.
        /// </summary>
        private void buttonTemplate1Exchange2010ActiveSyncPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // The server name is passed in directly, so the dialog queries the server typed in the
            // box, not the one stored on AdExchangeManager.
            Exchange2010PolicyLookup exlookup = new Exchange2010PolicyLookup(textBoxTemplate1Exchange2010server.Text, Exchange2010PolicyLookup.Policy.ACTIVE_SYNC);
            exlookup.Owner = this;
            exlookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exlookup.ShowDialog();
            // A blank selection, for example after cancelling, leaves the existing policy text
            // untouched.
            if (!string.IsNullOrWhiteSpace(exlookup.SelectedPolicy))
            {
                this.textBoxTemplate1Exchange2010ActiveSyncPolicy.Text = exlookup.SelectedPolicy;
            }
        }

        private void buttonTemplate1Exchange2010OwaPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            Exchange2010PolicyLookup exlookup = new Exchange2010PolicyLookup(textBoxTemplate1Exchange2010server.Text, Exchange2010PolicyLookup.Policy.OWA);
            exlookup.Owner = this;
            exlookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exlookup.ShowDialog();
            if (!string.IsNullOrWhiteSpace(exlookup.SelectedPolicy))
            {
                this.textBoxTemplate1Exchange2010OwaPolicy.Text = exlookup.SelectedPolicy;
            }
        }

        private void buttonTemplate1Exchange2010ManagedFolderPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            Exchange2010MailboxFolderPolicyLookup exlookup = new Exchange2010MailboxFolderPolicyLookup();
            exlookup.Owner = this;
            exlookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exlookup.ShowDialog();
        }


        /// <summary>
        /// The three mailbox lookups below share one dialog class and differ only in the title
        /// passed in and the text box that receives the result.
        /// </summary>
        private void buttonTemplate1ExchangeGrantfullaccesspermissionto_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            Exchange2010MailboxLookup exMailQuery = new Exchange2010MailboxLookup("Exchange Grant Full Permission Lookup", textBoxTemplate1Exchange2010server.Text);
            exMailQuery.Owner = this;
            exMailQuery.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exMailQuery.ShowDialog();
            // A null selection leaves the box unchanged, but any non-null value, even an empty
            // one, overwrites it.
            if (exMailQuery.SelectedMailbox != null)
            {
                this.textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text = exMailQuery.SelectedMailbox;
            }
        }

        private void buttonTemplate1GrantThispermission_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            Exchange2010MailboxLookup exMailQuery = new Exchange2010MailboxLookup("Exchange Grant permission Lookup", textBoxTemplate1Exchange2010server.Text);
            exMailQuery.Owner = this;
            exMailQuery.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exMailQuery.ShowDialog();
            if (exMailQuery.SelectedMailbox != null)
            {
                this.textBoxTemplate1GrantThispermission.Text = exMailQuery.SelectedMailbox;
            }
        }

        private void buttonTemplate1Forwardto_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            Exchange2010MailboxLookup exMailQuery = new Exchange2010MailboxLookup("Exchange ForwardTo Lookup", textBoxTemplate1Exchange2010server.Text);
            exMailQuery.Owner = this;
            exMailQuery.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            exMailQuery.ShowDialog();
            if (exMailQuery.SelectedMailbox != null)
            {
                this.textBoxTemplate1Forwardto.Text = exMailQuery.SelectedMailbox;
            }
        }


        /// <summary>
        /// Opens the Lync front-end server lookup. This handler does not check for a server name
        /// first and does not read a result back from the dialog.
        /// </summary>
        private void buttonTemplate1Lync2010FEServerLookup_Click(object sender, RoutedEventArgs e)
        {
            Lync2010FEServerLookup lookup = new Lync2010FEServerLookup();
            lookup.Owner = this;
            lookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            lookup.ShowDialog();
        }
        #endregion

    }
}
