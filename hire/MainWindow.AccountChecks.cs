/*
 * Drives the account-creation form of the main window. It reacts to the background worker that
 * creates accounts, checks prerequisites whenever the user ticks a service checkbox, looks up
 * Active Directory for an existing user, and opens lookup and file dialogs that fill form fields.
 * Worker progress reports arrive in BackgroundWorker_ProgressChanged and become status bar text,
 * and the completed event resets the form through clearOldValues so the next hire starts blank.
 * Each Checked handler reads the form and shared settings singletons and unticks its own checkbox
 * when a required value is missing. checkDuplicateUser resolves the domain naming context, then
 * searches by SamAccountName, CN and UPN in that order, passing every typed value through
 * escapeLdapFilterValue.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FenroNex.DialogBoxes;

namespace SelvaTor
{
    public partial class MainWindow : Window
    {

        #region "Background Process"

        /// <summary>
        /// Runs on the UI thread once the worker ends. The error branch comes first because reading
        /// e.Result while e.Error is set throws. On error the typed values are kept so the user can
        /// correct them and retry; only the progress bar, the create button and the status text are
        /// reset before returning.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Finshed
            if (e.Error != null)
            {
                progressBar1.Value = 0;
                buttonTemplate1CreateAccounts.IsEnabled = true;
                StatusBarItem1.Content = "Error: " + e.Error.Message;
                MessageBox.Show(e.Error.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The as cast yields null when the result is not a HireData, and that value is then
            // stored as the copy button's Tag.
            HireData account = e.Result as HireData;
            progressBar1.Value = 0;
            buttonTemplate1CreateAccounts.IsEnabled = true;
            StatusBarItem1.Content = "Completed";
            // Show Copy button
            buttonCopyResults.Visibility = Visibility.Visible;
            // The created account travels in the button's Tag, so the copy handler can read it
            // later without a separate field.
            buttonCopyResults.Tag = account;

            // Clearing happens only on success and only after the result has been taken from
            // e.Result.
            clearOldValues();

            // Clean fields
            BrushConverter bc = new BrushConverter();
            // Restores the default blue border, replacing the red or green border that
            // checkDuplicateUser may have set.
            textBoxTemplate1SamAccountName.BorderBrush = (Brush)bc.ConvertFrom("#FF3FA9F5");
            // When this changes the value to true it raises the Office 365 Checked handler, so
            // that validation runs again against the cleared form; in a cloud-only environment the
            // box starts ticked for the next hire.
            checkBoxTemplate1CreateOffice365Account.IsChecked = PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment;
            checkBoxTemplate1CreateSalesForceAccount.IsChecked = false;
        }

        /// <summary>
        /// Resets the per-user text fields, the expiry date and four service boxes. Setting
        /// IsChecked to false raises Unchecked rather than Checked, so none of the validation
        /// handlers in this class run while clearing. Environment values such as the UPN suffix,
        /// default password and server names are not touched, so they carry over to the next hire.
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
            // A null SelectedDate leaves the date picker with no expiry date selected.
            datePickerActiveDirectoryAccountExpires.SelectedDate = null;

            checkBoxTemplate1ADaccount.IsChecked = false;
            checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            checkBoxTemplate1LyncAccount.IsChecked = false;
            checkBoxRunCustomScript.IsChecked = false;
        }

        /// <summary>
        /// Called on the UI thread for each ReportProgress call. Text in UserState takes precedence
        /// over the percentage; otherwise known percentages map to fixed status text and any other
        /// value leaves the status as it was. UserState is cast to string, so the worker must pass
        /// text or null there. For example ReportProgress(45) shows the mailbox-created text, while
        /// ReportProgress(45, "Done") shows Done.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //Update the Progress Bar and Label, or use other controls here
            if (e.UserState != null)
            {
                StatusBarItem1.Content = (string)e.UserState;
            }
            else
            {
                // Each value is tested with its own if rather than else if, so a later matching
                // block overwrites text set by an earlier one.
                if (e.ProgressPercentage == 10)
                {
                    StatusBarItem1.Content = "Creating AD Account …";
                }
                // 15 and 20 show the same AD creation text, so several steps of the AD phase leave
                // the status bar unchanged.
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
            // progressWindows is null when no progress window is open; when present it receives
            // the raw UserState, so percentage-only reports pass null to it.
            if (progressWindows != null)
            {
                progressWindows.addProgressEntry((string)e.UserState);
            }
        }
        #endregion
        /// <summary>
        /// Lets the user pick a PowerShell script; only an OK result updates the path box, so
        /// cancelling keeps the previous path.
        /// </summary>
        private void buttonCustomScriptsBrowse_Click(object sender, RoutedEventArgs e)
        {

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension 
            dlg.FileName = "PowerShell Script";
            // FileName preloads the name field shown in the dialog, and DefaultExt is appended
            // when the user types a name without an extension.
            dlg.DefaultExt = ".ps1";
            dlg.Filter = "PowerShell Script File (.PS1)|*.PS1";

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Open document 
                string filename = dlg.FileName;
                textBoxtemplate1customscriptsscriptpath.Text = filename;
            }

        }
        #region "CheckBox - Onchecked"
        // Input Validation
        private void checkBoxTemplate1ADaccount_Checked(object sender, RoutedEventArgs e)
        {
            // error starts true and turns false on any failure, so true means every check passed.
            // All six checks run without returning early, so one dialog lists every missing item;
            // for example an empty UPN suffix and an empty CN give two lines in the same message.
            bool error = true;
            String allErrorString = "";
            if (textBoxTemplate1ADUPNSuffix.Text == "")
            {
                error = false;
                allErrorString = allErrorString + "- Please Enter UPN Suffix. Example: mydomain.net \n";
                // Unticking inside the Checked handler raises Unchecked, not Checked, so there is
                // no loop; repeating it in later branches changes nothing once the box is already
                // false.
                checkBoxTemplate1ADaccount.IsChecked = false;
            }
            if (textBoxTemplate1DefaultPassword.Password == "")
            {
                error = false;
                allErrorString = allErrorString + "- Please Enter the Default Password. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }
            if (textBoxTemplate1SamAccountName.Text == "")
            {
                error = false;
                allErrorString = allErrorString + "- SamAccountName missing. This is required for AD Account creation. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }
            if (textBoxTemplate1UPN.Text == "")
            {
                error = false;
                allErrorString = allErrorString + "- UPN is missing. This is required for AD Account creation. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }
            if (textBoxTemplate1CN.Text == "")
            {
                error = false;
                allErrorString = allErrorString + "- CN/Common-name is missing. This is required for AD Account creation. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }
            // The domain controller name is required only when the specify-DC radio button is
            // chosen; IsChecked is a nullable bool, hence the comparison with true.
            if ((radioButtonActiveDirectorySpecifyDC.IsChecked == true) && (textBoxActiveDirectorySpecifyDC.Text == ""))
            {
                error = false;
                allErrorString = allErrorString + "- Domain Controller name is missing. Choose autodiscovery for test performance. \n";
                checkBoxTemplate1ADaccount.IsChecked = false;
            }

            if (error == false)
            {
                MessageBox.Show(allErrorString, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Required fields depend on the Exchange version chosen in the combo box. Unlike the AD
        /// handler, each problem shows its own message box, so several dialogs can appear one after
        /// another.
        /// </summary>
        private void checkBoxTemplate1ExchangeMailbox_Checked(object sender, RoutedEventArgs e)
        {
            // Calling Equals on the constant means a null selection fails both comparisons instead
            // of throwing; a missing selection is reported by the last check.
            if (IdentConstants.Exchange_2007.Equals(((string)comboBoxTemplate1ExchangeVersion.SelectedItem)))
            {
                if (String.IsNullOrEmpty(textBoxTemplate1Exchange2007MailboxDatabase.Text))
                {
                    MessageBox.Show("Missing Exchange 2007 Database. This is required for Exchange 2007 Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1ExchangeMailbox.IsChecked = false;
                }
            }
            else if (IdentConstants.Exchange_2010_2013.Equals(((string)comboBoxTemplate1ExchangeVersion.SelectedItem)))
            {
                if (String.IsNullOrEmpty(textBoxTemplate1Exchange2010server.Text))
                {
                    MessageBox.Show("Missing Exchange Server name. This is requried for Exchange Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1ExchangeMailbox.IsChecked = false;
                }
                // An empty database only warns and leaves the box ticked, because the message
                // states Exchange picks a database itself.
                if (textBoxTemplate1Exchange2010MailboxDatabase.Text == "")
                {
                    MessageBox.Show("Missing Exchange Database. Exchange will automatically select a Database.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }

            // These two checks apply whatever version is selected, including none.
            if (textBoxTemplate1SamAccountName.Text == "")
            {
                MessageBox.Show("SamAccountName missing. This is required for Exchange Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            }
            if (comboBoxTemplate1ExchangeVersion.SelectedItem == null)
            {
                MessageBox.Show("Please Select Exchange Version under Environment Config", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            }
        }

        /// <summary>
        /// Both Lync fields are checked independently, so when both are empty the user sees two
        /// dialogs.
        /// </summary>
        private void checkBoxTemplate1LyncAccount_Checked(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Lync2010FEServer.Text == "")
            {
                MessageBox.Show("Please enter FQDN of Lync 2010 FrontEnd Server", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1LyncAccount.IsChecked = false;
            }
            if (textBoxTemplate1Lync2010RegistrarPool.Text == "")
            {
                MessageBox.Show("RegistrarPool missing under Lync Environment config. This field is required for Lync account creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1LyncAccount.IsChecked = false;
            }
        }

        private void checkBoxRunCustomScript_Checked(object sender, RoutedEventArgs e)
        {
            // The box stays ticked only while the custom script list holds at least one entry.
            if (ListViewCustomScripts.Items.Count < 1)
            {
                MessageBox.Show("Please add atleast one custom script.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxRunCustomScript.IsChecked = false;
            }
        }
        private void radioButtonTemplate1CustomScriptSamaccountname_Checked(object sender, RoutedEventArgs e)
        {
            // The guard returns when the text box field is still null, which can happen if this
            // handler runs before the window has finished constructing its controls.
            if (textBoxTemplate1SamAccountName == null)
            {
                return;
            }
            // Copies the current SamAccountName once; later edits to the name do not update the
            // argument box.
            textBoxTemplate1CustomScriptCustomArgument.Text = textBoxTemplate1SamAccountName.Text;
        }

        private void radioButtonTemplate1CustomScripts_Checked(object sender, RoutedEventArgs e)
        {

        }
        #endregion
        #region "TextBoxChanged"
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

        private void textBoxTemplate1Initials_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        #endregion
        #region "Buttons - OnClick"

        private void btnVerifySamAccountName_Click(object sender, RoutedEventArgs e)
        {
            // Passing true makes the check also report an available name, with a green border,
            // instead of only warning on a duplicate.
            checkDuplicateUser(true);
        }

        /// <summary>
        /// Escapes the characters that carry meaning in an LDAP search filter (backslash, asterisk,
        /// parentheses and NUL) as a backslash and two hex digits, so typed text is matched
        /// literally and cannot add wildcards or extra clauses. Null or empty input is returned
        /// unchanged. For example a*b(c) becomes a\2ab\28c\29: the asterisk turns into \2a and the
        /// parentheses into \28 and \29, while letters pass through.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    // Backslash has to be escaped as well, otherwise typed text such as \2a would
                    // already be read as an escaped asterisk by the directory.
                    case '\\':
                        escaped.Append("\\5c");
                        break;
                    case '*':
                        escaped.Append("\\2a");
                        break;
                    case '(':
                        escaped.Append("\\28");
                        break;
                    case ')':
                        escaped.Append("\\29");
                        break;
                    case '\0':
                        escaped.Append("\\00");
                        break;
                    default:
                        escaped.Append(c);
                        break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Check Duplicate User
        /// </summary>
        /// <param name="showMessage">Show the user a GUI window with information?</param>
        /// <returns>true if user existed, false if not.</returns>
        private bool checkDuplicateUser(bool showMessage)
        {
            // Returns true when a matching user was found or the domain could not be resolved,
            // false when nothing matched or the name box is empty. Only the length is tested, so a
            // name made only of spaces still goes to the directory search.
            if (textBoxTemplate1SamAccountName.Text.Length > 0)
            {
                String Output = "";
                String userDN = String.Empty;
                String userUpn = String.Empty;
                String userName = "";
                String userFirstname = "";
                String userLastname = "";
                String userEmail = "";
                String userManager = "";
                String userDepartment = "";
                String userTitle = "";
                
                string CommonADPath = null;
                // auto discovery
                try
                {
                    // With no work domain configured, the default naming context of the domain the
                    // machine belongs to is read from RootDSE, for example
                    // DC=corp,DC=example,DC=com; otherwise the DN comes from the configured work
                    // domain.
                    if (String.IsNullOrWhiteSpace(AdDomainManager.getInstance().WorkDomain))
                    {
                        using (System.DirectoryServices.DirectoryEntry rootDSE = new System.DirectoryServices.DirectoryEntry("LDAP://RootDSE"))
                        {
                            CommonADPath = rootDSE.Properties["defaultNamingContext"].Value.ToString();
                        }
                    }
                    else
                    {
                        CommonADPath = AdUtil.getDNForDomain();
                    }
                }
                catch (Exception exc)
                {
                    // Any failure while resolving the domain is shown as its raw message and
                    // returns true, the same value a found user gives.
                    MessageBox.Show(exc.Message);
                    return true;
                }

                using (System.DirectoryServices.DirectoryEntry ADSEntry = new System.DirectoryServices.DirectoryEntry("LDAP://" + CommonADPath))
                {
                    using (System.DirectoryServices.DirectorySearcher DirSearcher = new System.DirectoryServices.DirectorySearcher(ADSEntry))
                    {
                        System.DirectoryServices.SearchResult result = null;
                        // Search order is SamAccountName, then CN, then UPN; each later filter
                        // runs only when nothing has matched yet and its box is non-blank after
                        // trimming. The SamAccountName text is escaped but not trimmed, so leading
                        // or trailing spaces become part of the filter.
                        DirSearcher.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(textBoxTemplate1SamAccountName.Text) + "))";
                        DirSearcher.PageSize = 999999;
                        // With CacheResults off, results are not kept in a client-side cache, so
                        // each click reflects the directory at that moment.
                        DirSearcher.CacheResults = false;
                        result = DirSearcher.FindOne();

                        // A match on CN or UPN counts as a duplicate in the same way as a
                        // SamAccountName match.
                        if (result == null && textBoxTemplate1CN.Text.Trim().Length > 0)
                        {
                            DirSearcher.Filter = "(&(objectClass=user)(CN=" + escapeLdapFilterValue(textBoxTemplate1CN.Text.Trim()) + "))";
                            result = DirSearcher.FindOne();
                        }
                        if (result == null && textBoxTemplate1UPN.Text.Trim().Length > 0)
                        {
                            DirSearcher.Filter = "(&(objectClass=user)(userPrincipalName=" + escapeLdapFilterValue(textBoxTemplate1UPN.Text.Trim()) + "))";
                            result = DirSearcher.FindOne();
                        }

                        if (result != null)
                        {
                            // Each attribute is read only when present, so a user without, for
                            // example, a manager gives an empty line in the message instead of an
                            // exception.
                            System.DirectoryServices.DirectoryEntry directoryEntry = result.GetDirectoryEntry();
                            // The CN value is stored in userDN and shown under Common Name, not as
                            // a distinguished name.
                            if (directoryEntry.Properties["CN"].Value != null)
                                userDN = directoryEntry.Properties["CN"][0].ToString();
                            
                            if (directoryEntry.Properties["userPrincipalName"].Value != null)
                                userUpn = directoryEntry.Properties["userPrincipalName"][0].ToString();
                            
                            if (directoryEntry.Properties["displayName"].Value != null)
                            {
                                userName = directoryEntry.Properties["displayName"][0].ToString();
                            }
                            if (directoryEntry.Properties["givenName"].Value != null)
                            {
                                userFirstname = directoryEntry.Properties["givenName"][0].ToString();
                            }
                            if (directoryEntry.Properties["sn"].Value != null)
                            {
                                userLastname = directoryEntry.Properties["sn"][0].ToString();
                            }
                            if (directoryEntry.Properties["mail"].Value != null)
                                userEmail = directoryEntry.Properties["mail"][0].ToString();

                            if (directoryEntry.Properties["manager"].Value != null)
                                userManager = directoryEntry.Properties["manager"][0].ToString();

                            if (directoryEntry.Properties["department"].Value != null)
                                userDepartment = directoryEntry.Properties["department"][0].ToString();

                            if (directoryEntry.Properties["title"].Value != null)
                                userTitle = directoryEntry.Properties["title"][0].ToString();

                            String messageString = "User already exist in Active Directory. \n\n" +
                                "Display Name: " + userName + "\n" +
                                "Common Name: " + userDN + "\n" +
                                "UPN: " + userUpn + "\n" +
                                "First Name: " + userFirstname + "\n" +
                                "Last Name: " + userLastname + "\n" +
                                "Email: " + userEmail + "\n" +
                                "Manager: " + userManager + "\n" +
                                "Department: " + userDepartment + "\n" +
                                "Title: " + userTitle;

                            // The caption names the SamAccountName that was typed, even when the
                            // match came from the CN or UPN search.
                            string exceptionString = "Error: SamAccountName " + textBoxTemplate1SamAccountName.Text + " existed already";

                            // User already exist, show an warning message

                            PersistSetting tempvar = PersistSetting.getInstance();
                            MessageBox.Show(messageString, exceptionString, MessageBoxButton.OK, MessageBoxImage.Warning);
                            // The red border marks the name as taken; the completed handler later
                            // resets it to blue.
                            textBoxTemplate1SamAccountName.SetValue(Border.BorderBrushProperty, Brushes.Red);
                            return true;

                        }
                        else
                        {
                            // When nothing matched the method stays silent unless showMessage is
                            // set, so callers passing false get only the return value.
                            if (showMessage)
                            {
                                string infoString = "SamAccountName available. ";
                                string exceptionString = "SamAccountName Available";

                                // User does not exist, show a green information message
                                MessageBox.Show(infoString, exceptionString, MessageBoxButton.OK, MessageBoxImage.Information);
                                textBoxTemplate1SamAccountName.SetValue(Border.BorderBrushProperty, Brushes.Green);
                            }
                            return false;

                        }
                    }
                }

            }
            else
            {
                // An empty name shows a hint whatever showMessage says, and the method then
                // returns false, the same value as an available name.
                MessageBox.Show("Type in SamAccountName then click again to check");

            }
            return false;
        }
        #endregion


        /// <summary>
        /// Requirements depend on the Office 365 mode text selected. License Only needs the license
        /// and license UPN, Hybrid additionally needs the hybrid Exchange server, and any other
        /// mode, including no selection, needs stored admin consent and, outside a cloud-only
        /// environment, a default password and a display name.
        /// </summary>
        private void checkBoxTemplate1CreateOffice365Account_Checked(object sender, RoutedEventArgs e)
        {
            if ("License Only".Equals((string)comboBoxTemplate1Office365Mode.SelectedItem))
            {
                if (string.IsNullOrWhiteSpace(textBoxTemplate1Office365License.Text)
                    || string.IsNullOrWhiteSpace(textBoxTemplate1Office365LicenseUPN.Text))
                {
                    MessageBox.Show("Required fields for Office 365 Account creation: \n \n" +
                                    " - Environment Config > Office 365 > UPN Suffix \n \n" +
                                    " - User Config > Office 365 > AccountSkuId \n",
                                    "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    // Focus moves to the license UPN box even when only the license field was
                    // blank.
                    textBoxTemplate1Office365LicenseUPN.Focus();
                    return;

                }
            }
            else if ("Hybrid".Equals((string)comboBoxTemplate1Office365Mode.SelectedItem))
            {
                if (string.IsNullOrWhiteSpace(textBoxTemplate1Office365License.Text)
                    || string.IsNullOrWhiteSpace(textBoxTemplate1Office365LicenseUPN.Text)
                    || string.IsNullOrWhiteSpace(textBoxTemplate1Office365HybridExchangeServer.Text))
                {
                    MessageBox.Show("Required fields for Office 365 Account creation: \n \n" +
                            " - Environment Config > Office 365 > UPN Suffix \n" +
                            "- User Config > Office 365 > Exchange Hybrid Server\n" +
                            "- User Config > Office 365 > License",
                            "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    return;
                }
            }
            else
            {
                // Admin consent is read from the persisted settings singleton, not from the form,
                // so it is checked before any field.
                if (!PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent)
                {
                    MessageBox.Show("Admin consent is required for Office 365 operations. Environment Config > Office 365 > Admin Consent", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                    return;
                }
                // Because | binds tighter than &&, this reads as not cloud-only and (password
                // empty or display name empty); in a cloud-only environment neither field is
                // checked here.
                if (!PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment && PasswordBoxTemplate1Office365DefaultPassword.Password == "" |
                    textBoxTemplate1Office365DisplayName.Text == "")
                {
                    MessageBox.Show("Required fields for Office 365 Account creation: \n \n" +
                            " - Environment Config > Office 365 > UPN Suffix \n \n" +
                            " - User Config > Office 365 > Default Password \n \n" +
                            " - User Information > Office365 Display Name", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxTemplate1CreateOffice365Account.IsChecked = false;
                }
            }
        }

        private void checkBoxTemplate1CreateGoogleAccount_Checked(object sender, RoutedEventArgs e)
        {
            // Returns at once unless the box is ticked at the moment the handler runs.
            if (checkBoxTemplate1CreateGoogleAccount.IsChecked != true)
            {
                return;
            }

            // The pass phrase comes from the selected template's encrypted key item; with no
            // template selected or no such item it stays null and is passed on as null.
            string passPhrase = null;
            Template tpl = (Template)comboBoxTemplateSelection.SelectedItem;
            if (tpl != null)
            {
                TemplateItem tplPassPhrase = tpl.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (tplPassPhrase != null && tplPassPhrase.Value != null)
                {
                    passPhrase = tplPassPhrase.Value.ToString();
                }
            }

            // GetSettings combines key file path, pass phrase, delegated admin email and domain
            // from the form; IsConfigured on the result decides whether the box may stay ticked.
            GoogleIdentitySettings calculatedSettings = GoogleServiceManager.GetSettings(
                    textBoxTemplate1GoogleServiceAccountKeyFilePath.Text,
                    passPhrase,
                    textBoxTemplate1GoogleDelegatedAdminEmail.Text,
                    textBoxTemplate1GoogleDomain.Text);

            if (!calculatedSettings.IsConfigured())
            {
                MessageBox.Show(
                        "Google Workspace is not configured. \n \n" +
                        " Open Environment Config > Google Workspace on this template, pick a service-account key file, enter the delegated admin email and the domain, then use Test Connection before creating Google Workspace accounts.",
                        "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxTemplate1CreateGoogleAccount.IsChecked = false;
            }
        }

        private void radioButtonActiveDirectorySpecifyDC_Checked(object sender, RoutedEventArgs e)
        {
            // The manual domain controller inputs are usable only while this radio button is
            // checked; the Unchecked handler below disables them again.
            textBoxActiveDirectorySpecifyDC.IsEnabled = true;
            buttonActiveDirectorySpecifyDCLookup.IsEnabled = true;
        }

        private void radioButtonActiveDirectorySpecifyDC_Unchecked(object sender, RoutedEventArgs e)
        {
            textBoxActiveDirectorySpecifyDC.IsEnabled = false;
            buttonActiveDirectorySpecifyDCLookup.IsEnabled = false;
        }

        private void buttonUMMailboxPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            // Every Exchange lookup that follows requires a server name first; a missing name
            // shows a hint and no dialog opens.
            if (textBoxTemplate1Exchange2010server.Text == null || "".Equals(textBoxTemplate1Exchange2010server.Text))
            {
                MessageBox.Show("Please enter Exchange Server name before selecting UM Mailbox Policy");
                return;
            }

            // The UM policy dialog is constructed without arguments, and its result is not read
            // back here.
            Exchange2010UMMailboxPolicyLookup umPolicy = new Exchange2010UMMailboxPolicyLookup();
            umPolicy.Owner = this;
            umPolicy.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            umPolicy.ShowDialog();
        }

        private void buttonTemplate1GeneratePassword_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the Office 365 and Google variants below, no TargetPasswordBox is set on this
            // generator.
            PasswordGenerator passwordGenerator = new PasswordGenerator();
            passwordGenerator.Owner = this;
            passwordGenerator.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            passwordGenerator.ShowDialog();
        }

        private void buttonTemplate1Office365GeneratePassword_Click(object sender, RoutedEventArgs e)
        {
            PasswordGenerator passwordGenerator = new PasswordGenerator();
            passwordGenerator.Owner = this;
            passwordGenerator.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // TargetPasswordBox points the generator at the Office 365 default password box.
            passwordGenerator.TargetPasswordBox = this.PasswordBoxTemplate1Office365DefaultPassword;
            passwordGenerator.ShowDialog();
        }

        private void buttonTemplate1GoogleGeneratePassword_Click(object sender, RoutedEventArgs e)
        {
            PasswordGenerator passwordGenerator = new PasswordGenerator();
            passwordGenerator.Owner = this;
            passwordGenerator.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // TargetPasswordBox points the generator at the Google default password box.
            passwordGenerator.TargetPasswordBox = this.PasswordBoxTemplate1GoogleDefaultPassword;
            passwordGenerator.ShowDialog();
        }

        private void buttonActiveDirectorySpecifyDCLookup_Click(object sender, RoutedEventArgs e)
        {
            // Opened modally and centred on the main window; nothing is read back from the dialog
            // after it closes.
            ActiveDirectoryDCLookup lookup = new ActiveDirectoryDCLookup();
            lookup.Owner = this;
            lookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lookup.ShowDialog();
        }

        private void buttonTemplate1LineURILookup_Click(object sender, RoutedEventArgs e)
        {
            // Opened modally and centred on the main window; nothing is read back from the dialog
            // here.
            Lync2010LineURILookup lookup = new Lync2010LineURILookup();
            lookup.Owner = this;
            lookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lookup.ShowDialog();
        }

        private void MenuItem_ClickCopyADUser(object sender, RoutedEventArgs e)
        {
            CopyActiveDirectoryUsertoTemplate copyADUser = new CopyActiveDirectoryUsertoTemplate();
            copyADUser.Owner = this;
            copyADUser.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            copyADUser.ShowDialog();

            // After the modal dialog closes, a copied template, if any, becomes the selected item
            // of the template combo box.
            if (copyADUser.CopiedTemplate != null)
            {

                comboBoxTemplateSelection.SelectedItem = copyADUser.CopiedTemplate;
            }

        }

        /// <summary>
        /// Same flow as the script browser but for a JPG photo; only an OK result replaces the
        /// photo path.
        /// </summary>
        private void buttonTemplate1ADPhotoPath_Click(object sender, RoutedEventArgs e)
        {

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension 
            dlg.FileName = "userphoto";
            dlg.DefaultExt = ".JPG";
            dlg.Filter = "JPG (*.jpg)|*.JPG";

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Open document 
                string filename = dlg.FileName;
                textBoxTemplate1ADPhotoPath.Text = filename;
            }
        }

        /// <summary>
        /// Fills the same photo path box as buttonTemplate1ADPhotoPath_Click with identical dialog
        /// settings.
        /// </summary>
        private void buttonTemplate1ADPhotoPath_Click_1(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension 
            dlg.FileName = "userphoto";
            dlg.DefaultExt = ".JPG";
            dlg.Filter = "JPG (*.jpg)|*.JPG";

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Open document 
                string filename = dlg.FileName;
                textBoxTemplate1ADPhotoPath.Text = filename;
            }
        }

        private void buttonTemplate1Exchange2010serverLookup_Click(object sender, RoutedEventArgs e)
        {
            Exchange2010serverLookup exchangeDBLookup = new Exchange2010serverLookup();
            exchangeDBLookup.Owner = this;
            exchangeDBLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            exchangeDBLookup.ShowDialog();

            // A non-blank host name is written both to the text box and to the shared
            // AdExchangeManager configuration, with the version set to Exchange_2010 whatever the
            // version combo shows; a blank result changes nothing.
            if (!String.IsNullOrWhiteSpace(exchangeDBLookup.Exchange2010hostname))
            {
                textBoxTemplate1Exchange2010server.Text = exchangeDBLookup.Exchange2010hostname;
                AdExchangeManager.getInstance().ExchangeServerConfig.ServerName = exchangeDBLookup.Exchange2010hostname;
                AdExchangeManager.getInstance().ExchangeServerConfig.Version = ExchangeVersion.Exchange_2010;
            }
        }

        private void buttonTemplate1Exchange2010MailboxDatabaseLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || "".Equals(textBoxTemplate1Exchange2010server.Text))
            {
                MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
                return;
            }

            // The database dialog is constructed without arguments, and its result is not read
            // back here.
            Exchange2010MailboxDatabaseLookup exchangeDBLookup = new Exchange2010MailboxDatabaseLookup();
            exchangeDBLookup.Owner = this;
            exchangeDBLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            exchangeDBLookup.ShowDialog();
        }

        private void buttonTemplate1Exchange2010ArchiveDatabaseLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || "".Equals(textBoxTemplate1Exchange2010server.Text))
            {
                MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
                return;
            }

            // Constructed without arguments; its result is not read back here.
            Exchange2010ArchiveDatabaseLookup exchangeArchiveDBLookup = new Exchange2010ArchiveDatabaseLookup();
            exchangeArchiveDBLookup.Owner = this;
            exchangeArchiveDBLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            exchangeArchiveDBLookup.ShowDialog();
        }

        private void buttonTemplate1Exchange2010RetentionPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || "".Equals(textBoxTemplate1Exchange2010server.Text))
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // Constructed without arguments; its result is not read back here.
            Exchange2010RetentionPolicyLookup exchangeRetentionPolicyLookup = new Exchange2010RetentionPolicyLookup();
            exchangeRetentionPolicyLookup.Owner = this;
            exchangeRetentionPolicyLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            exchangeRetentionPolicyLookup.ShowDialog();
        }

        private void buttonTemplate1Exchange2010ActiveSyncPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || "".Equals(textBoxTemplate1Exchange2010server.Text))
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // The dialog receives the current server name and the policy kind; the ActiveSync and
            // OWA lookups share this one dialog class.
            Exchange2010PolicyLookup policyLookup = new Exchange2010PolicyLookup(textBoxTemplate1Exchange2010server.Text, Exchange2010PolicyLookup.Policy.ACTIVE_SYNC);
            policyLookup.Owner = this;
            policyLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            policyLookup.ShowDialog();

            // Only a non-blank selection replaces the text, so an empty selection keeps the
            // current policy.
            if (! String.IsNullOrWhiteSpace(policyLookup.SelectedPolicy)) {
                textBoxTemplate1Exchange2010ActiveSyncPolicy.Text = policyLookup.SelectedPolicy;
            }
        }

        private void buttonTemplate1Exchange2010OwaPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || "".Equals(textBoxTemplate1Exchange2010server.Text))
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // Same dialog as the ActiveSync lookup, asked for OWA policies on the current server.
            Exchange2010PolicyLookup policyLookup = new Exchange2010PolicyLookup(textBoxTemplate1Exchange2010server.Text, Exchange2010PolicyLookup.Policy.OWA);
            policyLookup.Owner = this;
            policyLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            policyLookup.ShowDialog();

            // Only a non-blank selection replaces the OWA policy text.
            if (!String.IsNullOrWhiteSpace(policyLookup.SelectedPolicy))
            {
                textBoxTemplate1Exchange2010OwaPolicy.Text = policyLookup.SelectedPolicy;
            }
        }

        private void buttonTemplate1Exchange2010ManagedFolderPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || "".Equals(textBoxTemplate1Exchange2010server.Text))
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // Constructed without arguments; its result is not read back here.
            Exchange2010MailboxFolderPolicyLookup mailboxFolderPolicyLookup = new Exchange2010MailboxFolderPolicyLookup();
            mailboxFolderPolicyLookup.Owner = this;
            mailboxFolderPolicyLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            mailboxFolderPolicyLookup.ShowDialog();
        }

        private void buttonTemplate1ExchangeGrantfullaccesspermissionto_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || "".Equals(textBoxTemplate1Exchange2010server.Text))
            {
                MessageBox.Show("Please enter Exchange Server name.");
                return;
            }

            // The dialog gets a window title and the current server name.
            Exchange2010MailboxLookup mailboxGrantFullPermissionLookup = new Exchange2010MailboxLookup("Exchange Grant Full Permission Lookup", textBoxTemplate1Exchange2010server.Text);
            mailboxGrantFullPermissionLookup.Owner = this;
            mailboxGrantFullPermissionLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            mailboxGrantFullPermissionLookup.ShowDialog();

            // Only a null selection is ignored; any other string, an empty one included, replaces
            // the text.
            if (mailboxGrantFullPermissionLookup.SelectedMailbox != null)
            {
                textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text = mailboxGrantFullPermissionLookup.SelectedMailbox;
            }
        }
    }
}
