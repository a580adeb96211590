/*
 * Backs the account-creation form of the main window. Field edits call Calulate_SamAccountName,
 * which expands the format templates into the SamAccountName, display name, UPN and CN boxes. Each
 * option check box re-checks its required settings when ticked and unticks itself if one is
 * missing. A background worker's progress and completion events drive the progress bar and status
 * text, and on completion the form is cleared for the next user. The two static folder ACL helpers
 * wait for the account to become visible in the directory before granting it rights on a folder.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Web.Services;
using System.Windows.Controls;
using System.ComponentModel;
using System.DirectoryServices;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Cryptography;

//PowerShell Cmdlets are sealed pieces of code, we must create our own Assemblies
using System.Management.Automation;
using System.Management.Automation.Runspaces;

using SelvaTor;
using ZTerm.Logging;


namespace FenroNex
{ 
    public partial class MainWindow : Window
    {

        #region BackgroundWorker Event - for creating accounts
        
        /*
        * Progress bar
        */
        
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // the background worker finished its job 
            // re - enable the start task button again 
            progressBar1.Value = 100;
            // re-enable create button
            buttonTemplate1CreateAccounts.IsEnabled = true;
            // add visual cue that user can now enter next user info - visual queue
            StatusBarItem1.Content = "Completed";

            //Clear out form for next user
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();

            // The completion event is raised on the UI thread, so the controls can be reset
            // directly here; this restores the border colour that the red or green availability
            // check left on the SamAccountName box.
            textBoxTemplate1SamAccountName.BorderBrush = (System.Windows.Media.Brush)bc.ConvertFrom("#FF3FA9F5");
            // Clearing the name fields raises their TextChanged handlers, which run
            // Calulate_SamAccountName again on the now empty inputs.
            textBoxTemplate1FirstName.Clear();
            textBoxTemplate1LastName.Clear();
            textBoxTemplate1Initials.Clear();
            textBoxTemplate1SamAccountName.Clear();
            textBoxTemplate1DisplayName.Clear();
            textBoxTemplate1Description.Clear();
            textBoxTemplate1Title.Clear();
            textBoxTemplate1DeskPhone.Clear();
            textBoxTemplate1MobilePhone.Clear();

            textBoxTemplate1UPN.Clear();
            textBoxTemplate1CN.Clear();

            // A null date leaves the expiry picker with no date selected, so the next user does
            // not inherit the previous expiry.
            datePickerActiveDirectoryAccountExpires.SelectedDate = null;

            // Setting IsChecked to false raises Unchecked rather than Checked, so the prerequisite
            // checks in the Checked handlers do not run during this reset.
            checkBoxTemplate1ADaccount.IsChecked = false;
            checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            checkBoxTemplate1LyncAccount.IsChecked = false;
            checkBoxRunCustomScript.IsChecked = false;
            checkBoxTemplate1CreateOffice365Account.IsChecked = false;
            checkBoxTemplate1CreateSalesForceAccount.IsChecked = false;
        }

        //the background worker its used to send back the progress results
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // this is the progress bar
            progressBar1.Value = e.ProgressPercentage;

            // Create AD Account
            if (e.ProgressPercentage == 10)
            {
                // Each status message is keyed to an exact percentage that the worker reports. Any
                // other value moves the bar but leaves the last message in place, so the worker
                // and this table must agree on the numbers.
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

            // Only the status text changes at 30 percent; any wait for replication has to happen
            // in the worker itself.
            if (e.ProgressPercentage == 30)
            {
                // Sleep for 15 seconds so that AD has a chance to 
                // replicate the AD account before it is being accessed
                StatusBarItem1.Content = "Sleeping for 15 seconds to allow for AD replication …";
            }

            // Create Exchange Mailbox
            if (e.ProgressPercentage == 35)
            {
                StatusBarItem1.Content = "Creating Exchange Mailbox …";
            }
            if (e.ProgressPercentage == 45)
            {
                StatusBarItem1.Content = "Exchange Mailbox created …";
            }

            // Lync Account  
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

            // Custom Scripts
            if (e.ProgressPercentage == 85)
            {
                StatusBarItem1.Content = "Running custom script …";
            }

            // Create User Summary for script caller
            if (e.ProgressPercentage == 91)
            {
                // At 91 percent the account steps are past and the status switches to the summary
                // stage.
                StatusBarItem1.Content = "Generating user summary …";
            }
            if (e.ProgressPercentage == 10)
            {
                StatusBarItem1.Content = "Custom script completed …";
            }


        }

        //The "Browse" button next to PowerShell script path
        private void buttonCustomScriptsBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog 
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension 
            dlg.FileName = "PowerShell Script";
            // DefaultExt is appended when the user types a name without an extension, and the
            // filter limits the listing to .PS1 files.
            dlg.DefaultExt = ".ps1";
            dlg.Filter = "PowerShell Script File (.PS1)|*.PS1";

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Open document 
                string filename = dlg.FileName;
                // ShowDialog returns true only when a file was chosen; on cancel it returns false
                // and the path box keeps its old text.
                textBoxtemplate1customscriptsscriptpath.Text = filename;
            }
        }


        /// <summary>
        /// Every missing item adds one line to a single message, so the user sees all problems at
        /// once instead of one dialog per field.
        /// </summary>
        private void checkBoxTemplate1ADaccount_Checked(object sender, RoutedEventArgs e)
        {
            //Pre-Req Check for AD Account Creation

            bool Pre_ReqChechADAccount = true;
            string PreReqCheckMessagesADAccount = "";

            // An empty string fails the check, but whitespace-only text passes, because these are
            // plain comparisons with "".
            if (textBoxTemplate1EnvironmentConfigADOU.Text == "")
            {
                Pre_ReqChechADAccount = false; 
                PreReqCheckMessagesADAccount = PreReqCheckMessagesADAccount + "- Please Enter New Users AD OU in DN format. Example: OU=NewUsers,DC=mydomain,DC=net \n";
                this.checkBoxTemplate1ADaccount.IsChecked = false;
    
            }
            

            if (textBoxTemplate1ADUPNSuffix.Text == "")
            {
                Pre_ReqChechADAccount = false;
                PreReqCheckMessagesADAccount = PreReqCheckMessagesADAccount + "- Please Enter UPN Suffix. Example: mydomain.net \n";
                this.checkBoxTemplate1ADaccount.IsChecked = false;

            }

            if (textBoxTemplate1DefaultPassword.Password == "")
            {
                Pre_ReqChechADAccount = false;
                PreReqCheckMessagesADAccount = PreReqCheckMessagesADAccount + "- Please Enter the Default Password. \n";
                this.checkBoxTemplate1ADaccount.IsChecked = false;

            }


            if (textBoxTemplate1SamAccountName.Text == "")
            {
                Pre_ReqChechADAccount = false; 
                PreReqCheckMessagesADAccount = PreReqCheckMessagesADAccount + "- SamAccountName missing. This is required for AD Account creation. \n"; 
                this.checkBoxTemplate1ADaccount.IsChecked = false;
            }

            if (textBoxTemplate1UPN.Text == "")
            {
                Pre_ReqChechADAccount = false; 
                PreReqCheckMessagesADAccount = PreReqCheckMessagesADAccount + "- UPN is missing. This is required for AD Account creation. \n";
                this.checkBoxTemplate1ADaccount.IsChecked = false;
            }

            if (textBoxTemplate1CN.Text == "")
            {
                Pre_ReqChechADAccount = false; 
                PreReqCheckMessagesADAccount = PreReqCheckMessagesADAccount + "- CN/Common-name is missing. This is required for AD Account creation. \n";
                this.checkBoxTemplate1ADaccount.IsChecked = false;
            }

            // The domain controller name is required only when the specify-DC radio button is
            // selected; with autodiscovery this field is ignored.
            if (radioButtonActiveDirectorySpecifyDC.IsChecked == true)
            {
                if (textBoxActiveDirectorySpecifyDC.Text == "")
                {
                    Pre_ReqChechADAccount = false;
                    PreReqCheckMessagesADAccount = PreReqCheckMessagesADAccount + "- Domain Controller name is missing. Choose autodiscovery for test performance. \n";
                    this.checkBoxTemplate1ADaccount.IsChecked = false;
                }
            }
            
            // The box has already been unticked by whichever check failed; this step only reports
            // the collected reasons.
            if (Pre_ReqChechADAccount == false)
            {  
                MessageBox.Show(PreReqCheckMessagesADAccount, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void checkBoxTemplate1ExchangeMailbox_Checked(object sender, RoutedEventArgs e)
        {

            // SelectedItem is compared with ==, which works only if the combo box items are the
            // same IdentConstants objects. The 2007 path needs only a database, while the 2010
            // path needs a server name.
            if (comboBoxTemplate1ExchangeVersion.SelectedItem == IdentConstants.Exchange_2007)
            {
                if (String.IsNullOrEmpty(textBoxTemplate1Exchange2007MailboxDatabase.Text))
                {
                    System.Windows.MessageBox.Show("Missing Exchange 2007 Database. This is required for Exchange 2007 Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    checkBoxTemplate1ExchangeMailbox.IsChecked = false;
                }

            }

            else if (comboBoxTemplate1ExchangeVersion.SelectedItem == IdentConstants.Exchange_2010)
            {
                if (String.IsNullOrEmpty(textBoxTemplate1Exchange2010server.Text))
                {
                    System.Windows.MessageBox.Show("Missing Exchange Server name. This is requried for Exchange Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    checkBoxTemplate1ExchangeMailbox.IsChecked = false;

                }

                // A missing 2010 database produces a warning only and leaves the check box ticked,
                // because mailbox creation can go ahead without it.
                if (textBoxTemplate1Exchange2010MailboxDatabase.Text == "")
                {
                    System.Windows.MessageBox.Show("Missing Exchange Database. Exchange will automatically select a Database.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                }



            }



            // This check runs whatever version is selected, so one tick can raise several separate
            // message boxes.
            if (textBoxTemplate1SamAccountName.Text == "")
            {


                System.Windows.MessageBox.Show("SamAccountName missing. This is required for Exchange Mailbox creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            }

            // When no version is selected, neither branch above matches, and the user gets this
            // message after any SamAccountName message.
            if (comboBoxTemplate1ExchangeVersion.SelectedItem == null)
            {


                System.Windows.MessageBox.Show("Please Select Exchange Version under Environment Config", "Bralafen Error",  MessageBoxButton.OK, MessageBoxImage.Exclamation);
                checkBoxTemplate1ExchangeMailbox.IsChecked = false;
            }


        }

        /// <summary>
        /// The two Lync settings are checked independently, so both can fail and show two dialogs
        /// before the box ends up unticked.
        /// </summary>
        private void checkBoxTemplate1LyncAccount_Checked(object sender, RoutedEventArgs e)
        {

            if (textBoxTemplate1Lync2010FEServer.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter FQDN of Lync 2010 FrontEnd Server", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                checkBoxTemplate1LyncAccount.IsChecked = false;

            }

            if (textBoxTemplate1Lync2010RegistrarPool.Text == "")
            {
                System.Windows.MessageBox.Show("RegistrarPool missing under Lync Environment config. This field is required for Lync account creation.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                checkBoxTemplate1LyncAccount.IsChecked = false;

            }

        }

        /// <summary>
        /// Only emptiness is tested; the path is not checked for existence here.
        /// </summary>
        private void checkBoxRunCustomScript_Checked(object sender, RoutedEventArgs e)
        {

            if (textBoxtemplate1customscriptsscriptpath.Text == "")
            {
                System.Windows.MessageBox.Show("Please enter custom script path", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                checkBoxRunCustomScript.IsChecked = false;

            }
        }

        /// <summary>
        /// This copies the SamAccountName once; later edits reach the argument box through the
        /// SamAccountName TextChanged handler while this radio button stays selected.
        /// </summary>
        private void radioButtonTemplate1CustomScriptSamaccountname_Checked(object sender, RoutedEventArgs e)
        {
            // load SamAccountName into Custom argument box
            textBoxTemplate1CustomScriptCustomArgument.Text = textBoxTemplate1SamAccountName.Text;
        }

        private void radioButtonTemplate1CustomScripts_Checked(object sender, RoutedEventArgs e)
        {

        }

        //Step 1 - Identity
        private void textBoxTemplate1SamAccountName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire while the window is still being built, before this field is
            // assigned, so a null here means initialisation is still in progress and nothing is
            // done.
            if (radioButtonTemplate1CustomScriptSamaccountname == null)
                return;

            if (radioButtonTemplate1CustomScriptSamaccountname.IsChecked == true)
            {
                // load SamAccountName into Custom argument box
                textBoxTemplate1CustomScriptCustomArgument.Text = textBoxTemplate1SamAccountName.Text;
            }



            // Typing in the SamAccountName box recomputes everything. If an account format is set,
            // the typed value is replaced by the expanded format.
            Calulate_SamAccountName();
        }

        // This is a stupid way of generaing SamAccountName....
        // Can't figure out how databinding / ValidationRule and XAML works
        // it should just be a single line of XAML in SamAccountName Text field
        private void textBoxTemplate1LastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // All the name and format handlers below funnel into the same recomputation, so a
            // change to any input or template updates every derived box.
            Calulate_SamAccountName();
        }

        private void textBoxTemplate1FirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calulate_SamAccountName();
        }

        private void textBoxTemplate1UserAccountFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calulate_SamAccountName();
        }

        private void textBoxTemplate1DisplayNameFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calulate_SamAccountName();
        }

        private void textBoxTemplate1UserUPNformat_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calulate_SamAccountName();
        }

        private void textBoxTemplate1UserCNformat_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calulate_SamAccountName();
        }

        private void textBoxTemplate1Initials_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calulate_SamAccountName();
        }



        /// <summary>
        /// Recomputes the derived identity fields in a fixed order: SamAccountName, then display
        /// name, then UPN and CN. Each result is written back into the dictionary before the next
        /// template is expanded, so later templates can refer to earlier results. A template box
        /// that is empty or whitespace leaves its target box unchanged.
        /// </summary>
        public void Calulate_SamAccountName()
        {

            string firstname = textBoxTemplate1FirstName.Text;
            string lastname = textBoxTemplate1LastName.Text;
            string initial = textBoxTemplate1Initials.Text;


            MacroExpander expander = new MacroExpander();


            // Templates write the tokens as %FirstName%, %LastInitial% ...: the keys match whatever
            // their case, as the built MacroExpander looks tokens up as written.
            IDictionary<string, string> macros = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
            macros["firstname"] = textBoxTemplate1FirstName.Text;
            // The initial is the first character of the raw text. For first name "ann" the
            // firstinitial is "a", and for an empty or whitespace name it is "" so that Substring
            // is never called on an empty string.
            macros["firstinitial"] = String.IsNullOrWhiteSpace(textBoxTemplate1FirstName.Text) ? "" : textBoxTemplate1FirstName.Text.Substring(0, 1);
            macros["lastname"] = textBoxTemplate1LastName.Text;
            macros["lastinitial"] = String.IsNullOrWhiteSpace(textBoxTemplate1LastName.Text) ? "" : textBoxTemplate1LastName.Text.Substring(0, 1);
            macros["initials"] = textBoxTemplate1Initials.Text;
            macros["samaccountname"] = textBoxTemplate1SamAccountName.Text;
            macros["displayname"] = textBoxTemplate1DisplayName.Text;






            // An empty account format leaves the SamAccountName as typed, which lets the user
            // enter it by hand.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1UserAccountFormat.Text))
            {
                string result1 = new MacroExpander(macros).expandFormatMacro(textBoxTemplate1UserAccountFormat.Text);
                // Writing the Text raises the SamAccountName TextChanged handler, which calls this
                // method again with the new value in place.
                textBoxTemplate1SamAccountName.Text = result1;
            }

            // This refreshes the entry with the expanded value, so the display name, UPN and CN
            // templates see the new SamAccountName and not the one read at the top.
            macros["samaccountname"] = textBoxTemplate1SamAccountName.Text;


            if (!String.IsNullOrWhiteSpace(textBoxTemplate1DisplayNameFormat.Text))
            {
                string result2 = new MacroExpander(macros).expandFormatMacro(textBoxTemplate1DisplayNameFormat.Text);
                textBoxTemplate1DisplayName.Text = result2;
            }

            // The display name goes back into the dictionary for the same reason, so the UPN and
            // CN templates can use it.
            macros["displayname"] = textBoxTemplate1DisplayName.Text;

            if (!String.IsNullOrWhiteSpace(textBoxTemplate1UserUPNformat.Text))
            {
                string result3 = new MacroExpander(macros).expandFormatMacro(textBoxTemplate1UserUPNformat.Text);

                if (!string.IsNullOrWhiteSpace(textBoxTemplate1ADUPNSuffix.Text))
                {
                    result3 = result3 + "@" + textBoxTemplate1ADUPNSuffix.Text;
                }



                textBoxTemplate1UPN.Text = result3;
            }

            // The CN is expanded from the same dictionary but is not written back, so no template
            // can reference the resulting UPN or CN.
            if (!String.IsNullOrWhiteSpace(textBoxTemplate1UserCNformat.Text))
            {
                string result4 = new MacroExpander(macros).expandFormatMacro(textBoxTemplate1UserCNformat.Text);
                textBoxTemplate1CN.Text = result4;
            }
        
        }

        /// <summary>
        /// Grants the account FullControl on a folder in two rules, one for the folder itself and
        /// one inherited by its contents, and commits both in one SetAccessControl call. It first
        /// polls the directory until the account is visible, because a rule naming an account that
        /// cannot yet be resolved would fail.
        /// </summary>
        public static void FolderACLFull(string accountName, string folderPath)
        {

            bool accountFound = false;
            // The counter starts at 1 and is incremented after each miss and its 5-second sleep.
            // The limit is passed on the 35th miss, when count becomes 36, so the wait tops out at
            // about 35 × 5 = 175 seconds.
            int count = 1;
            bool result;
            do
            {
                result = BelneZo.PreReqCheckTools.CheckifZhireCanSeeADuser(accountName);
                if (result)
                {
                    accountFound = true;
                }

                if (!result)
                {
                    System.Threading.Thread.Sleep(5000);
                    Logger.Log(accountName, "Info: SetFolderPermission: AD object NOT found. Sleeping for 5 seconds and will check again. ");
                    count += 1;
                }

                // After the limit the loop stops by marking the account as found, and the ACL code
                // below still runs against an account that was not seen.
                if (count > 35)
                {
                    Logger.Log(accountName, "Error: SetFolderPermission: AD object NOT found. moving on. ");
                    accountFound = true;
                    
                }

            }
            while (!accountFound);

            // FileSystemRights.FullControl covers read, write, delete, and changing permissions
            // and ownership.
            FileSystemRights FullControl = FileSystemRights.FullControl;
            
            // *** Add Access Rule to the actual directory itself 
            bool control;
            InheritanceFlags inheritanceFlags = InheritanceFlags.None;

            inheritanceFlags = InheritanceFlags.None;

            // With no inheritance flags this first rule applies to the folder object only, not to
            // its files or subfolders.
            FileSystemAccessRule rule = new FileSystemAccessRule(accountName, FullControl,
                                                                 inheritanceFlags,
                                                                 PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
          
            var info = new DirectoryInfo(folderPath);

            var security = info.GetAccessControl();
            // Set removes the existing Allow rules for this account and then adds this one, so it
            // must come before the Add below; running it afterwards would wipe out the inherited
            // rule.
            bool result2 = security.ModifyAccessRule(AccessControlModification.Set, rule, out control);


            #region Custom ACL

            inheritanceFlags = InheritanceFlags.None;
            inheritanceFlags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            // ContainerInherit with ObjectInherit plus InheritOnly makes this rule apply to
            // subfolders and files but not to the folder itself, which the first rule already
            // covers.
            FileSystemAccessRule rule2 = new FileSystemAccessRule(accountName, FullControl,
                                                                 inheritanceFlags,
                                                                 PropagationFlags.InheritOnly, AccessControlType.Allow);

            // Add merges with the rules already in the in-memory descriptor; nothing reaches the
            // disk until SetAccessControl below.
            security.ModifyAccessRule(AccessControlModification.Add, rule2, out control);

            #endregion

            //Commit Permissions
            info.SetAccessControl(security);
        }

        /// <summary>
        /// Same wait-then-grant sequence as FolderACLFull, but grants Modify, which allows read,
        /// write and delete but not changing permissions or taking ownership.
        /// </summary>
        public static void FolderACLModify(string accountName, string folderPath)
        {

            bool accountFound = false;
            int count = 1;
            bool result;
            do
            {
                result = BelneZo.PreReqCheckTools.CheckifZhireCanSeeADuser(accountName);
                if (result)
                {
                    accountFound = true;
                }

                if (!result)
                {
                    System.Threading.Thread.Sleep(5000);
                    Logger.Log(accountName, "Info: SetFolderPermission: AD object NOT found. Sleeping for 5 seconds and will check again. ");
                    count += 1;
                }

                if (count > 35)
                {
                    Logger.Log(accountName, "Error: SetFolderPermission: AD object NOT found. moving on. ");
                    accountFound = true;

                }

            }
            while (!accountFound);

            // The local name says FullControl, but the right actually granted is
            // FileSystemRights.Modify.
            FileSystemRights FullControl = FileSystemRights.Modify;
          
            // *** Add Access Rule to the actual directory itself 
            bool control;
            InheritanceFlags inheritanceFlags = InheritanceFlags.None;

            inheritanceFlags = InheritanceFlags.None;

            FileSystemAccessRule rule = new FileSystemAccessRule(accountName, FullControl,
                                                                 inheritanceFlags,
                                                                 PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
          
            var info = new DirectoryInfo(folderPath);

            var security = info.GetAccessControl();
            bool modified = security.ModifyAccessRule(AccessControlModification.Set, rule, out control);


            #region Custom ACL

            inheritanceFlags = InheritanceFlags.None;
            inheritanceFlags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            FileSystemAccessRule rule2 = new FileSystemAccessRule(accountName, FullControl,
                                                                 inheritanceFlags,
                                                                 PropagationFlags.InheritOnly, AccessControlType.Allow);

            modified = security.ModifyAccessRule(AccessControlModification.Add, rule2, out control);

            #endregion

            //Commit Permissions
            info.SetAccessControl(security);
        }
        
        //Check if SamAccounts exist
        private void btnVerifySamAccountName_Click(object sender, RoutedEventArgs e)
        {

            // An empty box skips the directory lookup and shows a prompt instead.
            if (textBoxTemplate1SamAccountName.Text.Length > 0)
            {


                string displayName = "";
                string firstName = "";
                string lastName = "";
                string email = "";
                string manager = "";
                string department = "";
                string title = "";


                //We need to find the default domain

                //Query rootDSE
                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");

                //Return defaultNamingContext from the result set
                string baseDN = rootDSE.Properties["defaultNamingContext"].Value.ToString();

                //Bind to the Domain using the defaultNamingContext
                DirectoryEntry domain = new DirectoryEntry("LDAP://" + baseDN);

                //Create a DirectorySearcher using the Domain root
                DirectorySearcher searcherAD = new DirectorySearcher(domain);

                //Declare a SearchResult object to hold our results
                SearchResult result = null;

                // Escapes LDAP filter special characters as backslash plus hex code. The backslash
                // is replaced first so the backslashes added by the later replacements are not
                // escaped again. For example, "a*b" becomes "a\2ab" and matches that literal name
                // instead of acting as a wildcard.
                string escapedSamAccountName = textBoxTemplate1SamAccountName.Text
                    .Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");

                //Define SearchFilter for users
                searcherAD.Filter = "(&(objectClass=user)(SamAccountName=" + escapedSamAccountName + "))";
                // FindOne returns at most one entry, so this page size only turns on paged
                // searching and does not change the outcome.
                searcherAD.PageSize = 999999;
                searcherAD.CacheResults = false;


                //Return searcher and filter results and assign to new SearchResultCollection object
                result = searcherAD.FindOne();


                // A hit means the name is taken: the user's details are read into the strings
                // above and shown in a warning dialog.
                if (result != null)
                {
     
                    // Get an object representing the result
                    DirectoryEntry user = result.GetDirectoryEntry();

                    // Each attribute is read only when it has a value, so an attribute missing on
                    // the account shows as an empty line instead of throwing.
                    if(user.Properties["displayName"].Value != null)
                        displayName = user.Properties["displayName"][0].ToString();

                    if (user.Properties["givenName"].Value != null)
                        firstName = user.Properties["givenName"][0].ToString();

                    if (user.Properties["sn"].Value != null)
                        lastName = user.Properties["sn"][0].ToString();

                    if (user.Properties["mail"].Value != null)
                        email = user.Properties["mail"][0].ToString();

                    if (user.Properties["manager"].Value != null)
                        manager = user.Properties["manager"][0].ToString();

                    if (user.Properties["department"].Value != null)
                        department = user.Properties["department"][0].ToString();

                    if (user.Properties["title"].Value != null)
                        title = user.Properties["title"][0].ToString();







                        MessageBoxResult result1 =
                            MessageBox.Show("User already exist in Active Directory. \n\nDisplay Name: "
                            + displayName + "\nFirst Name: " 
                            + firstName + "\nLast Name: "
                            + lastName + "\nEmail: "
                            + email + "\nManager: "
                            + manager + "\nDepartment: "
                            + department + "\nTitle: "
                            + title, "SamAccountName NOT Available", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                        // The red border stays until the next check or until the completion
                        // handler resets it.
                        textBoxTemplate1SamAccountName.SetValue(Control.BorderBrushProperty, System.Windows.Media.Brushes.Red);



                    
                }

                // No match means the name is free, and the border turns green.
                if (result == null)
                {



                    MessageBoxResult result1 =
                        MessageBox.Show("SamAccountName available. ", "SamAccountName Available", MessageBoxButton.OK, MessageBoxImage.Asterisk);


                    textBoxTemplate1SamAccountName.SetValue(Control.BorderBrushProperty, System.Windows.Media.Brushes.Green);

                }


            }else
            {
                MessageBox.Show("Type in SamAccountName then click again to check");
            }
        }

        private void checkBoxTemplate1CreateOffice365Account_Checked(object sender, RoutedEventArgs e)
        {
            // The single | evaluates every comparison instead of stopping at the first true one;
            // the result is the same and no side effects are involved. Any empty field unticks the
            // box.
            if(
                textBoxTemplate1Office365AdminID.Text == "" | 
                textBoxTemplate1Office365AdminPassword.Password == "" |
                textBoxTemplate1Office365AccountSkuId.Text == "" |
                PasswordBoxTemplate1Office365DefaultPassword.Password == "" |
                textBoxTemplate1SamAccountName.Text == "" |
                textBoxTemplate1DisplayName.Text == "")
            {

                MessageBox.Show("Required fields for Office 365 Account creation: \n \n - Environment Config > Office 365 > User ID \n - Environment Config > Office 365 > Password \n - Environment Config > Office 365 > UPN Suffix \n \n - User Config > Office 365 > AccountSkuId \n - User Config > Office 365 > Default Password \n \n - User Information > SamAccountName \n - User Information > Display Name", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                checkBoxTemplate1CreateOffice365Account.IsChecked = false;
            }

        }

        /// <summary>
        /// The DC name box and its lookup button are usable only while this option is selected, and
        /// the Unchecked handler below disables them again.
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

        private void buttonUMMailboxPolicyLookup_Click(object sender, RoutedEventArgs e)
        {

            // The Exchange lookup dialogs below require a server name first, which is checked here
            // before the dialog is opened.
            if(textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name before selecting UM Mailbox Policy");
            }else
            {
                // ShowDialog blocks until the dialog closes. Owner with CenterOwner centres it
                // over this window, and no result is read back here.
                FenroNex.DialogBoxes.Exchange2010UMMailboxPolicyLookup HWB = new FenroNex.DialogBoxes.Exchange2010UMMailboxPolicyLookup();
                HWB.Owner = this;
                HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                HWB.ShowDialog();
            }

        }

        private void buttonTemplate1GeneratePassword_Click(object sender, RoutedEventArgs e)
        {
            // The password generator opens modally and nothing is read back from it in this
            // handler.
            FenroNex.DialogBoxes.PasswordGenerator HWB = new FenroNex.DialogBoxes.PasswordGenerator();
            HWB.Owner = this;
            HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            HWB.ShowDialog();
        }

        private void buttonActiveDirectorySpecifyDCLookup_Click(object sender, RoutedEventArgs e)
        {
            FenroNex.DialogBoxes.ActiveDirectoryDCLookup HWB = new FenroNex.DialogBoxes.ActiveDirectoryDCLookup();
            HWB.Owner = this;
            HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            HWB.ShowDialog();
        }

        private void buttonTemplate1LineURILookup_Click(object sender, RoutedEventArgs e)
        {
            FenroNex.DialogBoxes.Lync2010LineURILookup HWB = new FenroNex.DialogBoxes.Lync2010LineURILookup();
            HWB.Owner = this;
            HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            HWB.ShowDialog();
           
        }

        private void MenuItem_ClickCopyADUser(object sender, RoutedEventArgs e)
        {
            // A non-null CopiedTemplate after the dialog closes is selected in the template combo
            // box. Selecting it applies it through that combo box's own selection handling.
            FenroNex.DialogBoxes.CopyActiveDirectoryUsertoTemplate HWB = new FenroNex.DialogBoxes.CopyActiveDirectoryUsertoTemplate();
            HWB.Owner = this;
            HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            HWB.ShowDialog();

            if (HWB.CopiedTemplate != null)
            {
                comboBoxTemplateSelection.SelectedItem = HWB.CopiedTemplate;
            }
        }

        /// <summary>
        /// The filter limits the listing to .JPG files, and the chosen path is written to the same
        /// box as the handler below.
        /// </summary>
        private void buttonTemplate1ADPhotoPath_Click(object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog 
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
        /// Same behaviour as the photo path handler above, writing to the same text box.
        /// </summary>
        private void buttonTemplate1ADPhotoPath_Click_1(object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog 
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
            FenroNex.DialogBoxes.Exchange2010serverLookup HWB = new FenroNex.DialogBoxes.Exchange2010serverLookup();
            HWB.Owner = this;
            HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            HWB.ShowDialog();
            // The hostname is copied only when the dialog set one, so cancelling keeps whatever
            // server name was already entered.
            if (HWB.Exchange2010hostname != null)
                textBoxTemplate1Exchange2010server.Text = HWB.Exchange2010hostname;
        }

        /// <summary>
        /// Mailbox and archive database lookups share the server-name precondition, since both
        /// dialogs are opened only when a server name is present.
        /// </summary>
        private void buttonTemplate1Exchange2010MailboxDatabaseLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
            }
            else
            {
                FenroNex.DialogBoxes.Exchange2010MailboxDatabaseLookup HWB = new FenroNex.DialogBoxes.Exchange2010MailboxDatabaseLookup();
                HWB.Owner = this;
                HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                HWB.ShowDialog();
            }
        
        }

        private void buttonTemplate1Exchange2010ArchiveDatabaseLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
            }
            else
            {
                FenroNex.DialogBoxes.Exchange2010ArchiveDatabaseLookup HWB = new FenroNex.DialogBoxes.Exchange2010ArchiveDatabaseLookup();
                HWB.Owner = this;
                HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                HWB.ShowDialog();
            }
        }

        private void buttonTemplate1Exchange2010RetentionPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxTemplate1Exchange2010server.Text == null || textBoxTemplate1Exchange2010server.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                FenroNex.DialogBoxes.Exchange2010RetentionPolicyLookup HWB = new FenroNex.DialogBoxes.Exchange2010RetentionPolicyLookup();
                HWB.Owner = this;
                HWB.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                HWB.ShowDialog();
            }
        }







        #endregion
    }
}
