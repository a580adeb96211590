/*
 * Handles the Template 1 create-accounts button by reading the form's controls into one NewHire
 * request, which spans Active Directory, Exchange, Lync, custom script, Office 365 and SalesForce
 * settings. While reading, it builds a text summary that lists only AD values. Most text fields
 * are copied only when they pass a minimum length, and checkboxes are read with separate true and
 * false tests. Paths, the Line URI and the script argument are filled in from names and a phone
 * number read earlier, so the reading order matters. At the end, a stored preference decides
 * whether the summary is shown for confirmation or the request goes straight to backgroundWorker,
 * which does the work off the UI thread.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Web.Services;
using SelvaTor;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement;
using System.Collections;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Remoting;
using FenroNex.AppCode;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace FenroNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        
        // ----------------------------------- =========-------------------------- --------------
//        === = = === = = == = = == = = = =  START Template 1 Functions == = == === = == =  == = 
//        == == = == === = = = == = == = = = == = = == = = == = = == = = == = = == = = ==  === = = ==

        #region Template 1 Functions       
        
        private void buttonTemplate1CreateAccounts_Click(object sender, RoutedEventArgs e)
        {
            // Both account types can be ticked together. The message below is only a warning:
            // execution continues and the request is still built and submitted, whatever the user
            // does with the box.
            if (checkBoxTemplate1ADaccount.IsChecked == true && checkBoxTemplate1CreateOffice365Account.IsChecked == true) 
            {
                MessageBox.Show("We do not recommand creating same account in AD and Office 365. If you must, make sure selected groups exist in both systems. Contact support for more info.");
            }

            // The button is disabled before anything else so that a second click cannot call
            // RunWorkerAsync while the worker is busy, which BackgroundWorker rejects with
            // InvalidOperationException. In this handler, only the No branch of the confirmation
            // turns it back on.
            buttonTemplate1CreateAccounts.IsEnabled = false;
            // The status text and progress bar are reset here. This handler does not change them
            // again unless the user cancels.
            StatusBarItem1.Content = "Running . . . ";
            progressBar1.Value = 0;

            // Summary gets one line for each AD field that is filled in. It is displayed only when
            // the preview preference is on, and values for Exchange, Lync, Office 365 and
            // SalesForce are never appended to it.
            StringBuilder Summary = new StringBuilder();
			//--------------------------------------------------------------------
            
             Summary.Append("Do you want to continue ?").AppendLine();
             // The blank line separates the question from the field list in the dialog text.
             Summary.AppendLine();

            // Settings singleton. This handler reads two preferences from it: whether a user
            // summary should be generated, and whether the Summary should be previewed before the
            // job starts.
            var ps = SelvaTor.PersistSetting.getInstance();
            // A single NewHire carries the whole request. Every section below writes into it, and
            // it is the only argument handed to the background worker.
            var nh = new FenroNex.AppCode.NewHire();
            
            // IsChecked is a nullable bool, so checked and unchecked are tested separately. An
            // indeterminate (null) checkbox matches neither test and leaves the NewHire default in
            // place. The same paired pattern is repeated for most checkboxes below.
            if (checkBoxTemplate1ADaccount.IsChecked == true)
            {
                nh.ADaccountChecked = true;
                Summary.Append("--------- ACTIVE DIRECTORY ---------").AppendLine();
            }

            if (checkBoxTemplate1ADaccount.IsChecked == false)
            {
                nh.ADaccountChecked = false;
            }

            // Name fields need only one character and are trimmed. Most fields below need at least
            // two characters and are stored untrimmed. If the box is empty, FirstName stays at its
            // default, and the placeholder substitutions further down skip a name that is still
            // null.
            if (textBoxTemplate1FirstName.Text.Length > 0)
            {
                nh.FirstName = textBoxTemplate1FirstName.Text.Trim();
                // The summary line is added only for AD requests, but the value is stored either
                // way so the other account types can use it.
                if(nh.ADaccountChecked)
                Summary.Append("First Name: " + nh.FirstName).AppendLine();
            }

            if (textBoxTemplate1LastName.Text.Length > 0)
            {
                nh.LastName = textBoxTemplate1LastName.Text.Trim();

                if (nh.ADaccountChecked)
                Summary.Append("Last Name: " + nh.LastName).AppendLine();
            }

            if (textBoxTemplate1Initials.Text.Length > 0)
            {
                nh.Initials = textBoxTemplate1Initials.Text.Trim();

                if(nh.ADaccountChecked)
                    Summary.Append("Initials: " + nh.Initials).AppendLine();
            }

            // SamAccountName needs two or more characters. A one-letter entry such as "u" is
            // ignored, and the property keeps its default.
            if (textBoxTemplate1SamAccountName.Text.Length > 1)
            {
                nh.SamAccountName = textBoxTemplate1SamAccountName.Text.Trim();
                if(nh.ADaccountChecked)
                Summary.Append("SamAccountName: " + nh.SamAccountName).AppendLine();
            }

            
            // DisplayName is stored exactly as typed, including any leading or trailing spaces,
            // because no Trim is applied here.
            if (textBoxTemplate1DisplayName.Text.Length > 1)
            {
                nh.DisplayName = textBoxTemplate1DisplayName.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Display Name: " + nh.DisplayName).AppendLine();
            }

            // The ternary maps checked to true and maps both unchecked and null to false. This
            // flag is therefore always assigned, unlike the flags set with paired checks.
            nh.SalesForceAccountChecked = checkBoxTemplate1CreateSalesForceAccount.IsChecked == true ? true : false;
            // The value comes from the stored preference, not from the form, so each request
            // carries the setting that is current when the button is clicked.
            nh.GenerateUserSummaryChecked = ps.isGenerateUserSummary();

            // User Org (AD)

            if (textBoxTemplate1EnvironmentConfigADOU.Text.Length > 1)
            {
                // The OU text is stored as typed. A one-character value is dropped by the length
                // test, like the other two-character fields.
                nh.ADOU = textBoxTemplate1EnvironmentConfigADOU.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Organizational Unit: " + nh.ADOU).AppendLine();
            }

            if (textBoxTemplate1ADUPNSuffix.Text.Length > 1)
            {
                // The suffix is stored but not listed in Summary, unlike the UPN and CN that
                // follow.
                nh.UPNSuffix = textBoxTemplate1ADUPNSuffix.Text;
            }

            if (textBoxTemplate1UPN.Text.Length > 1)
            {
                nh.UPNname = textBoxTemplate1UPN.Text;

                if (nh.ADaccountChecked)
                Summary.Append("UPN Name: " + nh.UPNname).AppendLine();
            }

            if (textBoxTemplate1CN.Text.Length > 1)
            {
                nh.CNname = textBoxTemplate1CN.Text;

                if (nh.ADaccountChecked)
                Summary.Append("CN Name: " + nh.CNname).AppendLine();
            }

            // The value is read from PasswordBox.Password and must have at least two characters.
            // It is never added to Summary.
            if (textBoxTemplate1DefaultPassword.Password.Length > 1)
            {
                nh.DefaultPassword = textBoxTemplate1DefaultPassword.Password;
            }

            // Both branches are needed because an indeterminate checkbox sets neither. This leaves
            // MustchangePasswordAtNextLogon at its NewHire default.
            if (checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == true)
            {
                nh.MustchangePasswordAtNextLogon = true;
            }

            if (checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == false)
            {
                nh.MustchangePasswordAtNextLogon = false;
            }

            // Environment Config
            
            // Environment Config DC Selection

            if (radioButtonActiveDirectoryDCAutodiscover.IsChecked == true)
            {
                // Two radio buttons choose how the domain controller is selected. If neither is
                // checked, EnvironmentConfig_AD_DCselection keeps its default.
                nh.EnvironmentConfig_AD_DCselection = "AutoDiscover";
            }

            if (radioButtonActiveDirectorySpecifyDC.IsChecked == true)
            {
                nh.EnvironmentConfig_AD_DCselection = "SpecifyDC";
            }

            if (textBoxActiveDirectorySpecifyDC.Text.Length > 1)
            {
                // The DC name is stored whichever radio button is selected. Nothing here clears it
                // when AutoDiscover is chosen.
                nh.EnvironmentConfig_AD_DC = textBoxActiveDirectorySpecifyDC.Text;
            }

            // AD Office
            if (textBoxTemplate1Office.Text.Length > 1)
            {
                // Office and the address fields below follow the same rule: at least two
                // characters, stored untrimmed, and listed in Summary only for AD requests.
                nh.Office = textBoxTemplate1Office.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Office: " + nh.Office).AppendLine();
            }

            // AD Address
            if (textBoxTemplate1Street.Text.Length > 1)
            {
                nh.Street = textBoxTemplate1Street.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Street: " + nh.Street).AppendLine();
            }

            if (textBoxTemplate1City.Text.Length > 1)
            {
                nh.City = textBoxTemplate1City.Text;

                if (nh.ADaccountChecked)
                Summary.Append("City: " + nh.City).AppendLine();
            }

            if (textBoxTemplate1State.Text.Length > 1)
            {
                nh.State = textBoxTemplate1State.Text;

                if (nh.ADaccountChecked)
                Summary.Append("State: " + nh.State).AppendLine();
            }

            if (textBoxTemplate1ZipCode.Text.Length > 1)
            {
                // A one-digit entry is dropped by the two-character test, while two or more digits
                // are kept as text.
                nh.Zip = textBoxTemplate1ZipCode.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Zip Code: " + nh.Zip).AppendLine();
            }

            if (textBoxTemplate1Fax.Text.Length > 1)
            {
                nh.Fax = textBoxTemplate1Fax.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Fax: " + nh.Fax).AppendLine();
            }

            if (textBoxTemplate1IPphone.Text.Length > 1)
            {
                nh.IPPhone = textBoxTemplate1IPphone.Text;

                if (nh.ADaccountChecked)
                Summary.Append("IPPhone: " + nh.IPPhone).AppendLine();
            }

            // The country uses the selected item's ToString(). A null selection leaves Country
            // unset instead of throwing an exception.
            if (comboBoxTemplate1Country.SelectedItem != null)
            {
                nh.Country = comboBoxTemplate1Country.SelectedItem.ToString();

                if (nh.ADaccountChecked)
                Summary.Append("Country: " + nh.Country).AppendLine();
            }

            // This is the same paired true/false reading as the other checkboxes, so an
            // indeterminate state keeps the existing default.
            if (checkBoxTemplate1AccountDisabled.IsChecked == true)
            {
                nh.AccountDisabled = true;
            }

            if (checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                nh.AccountDisabled = false;
            }

            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == true)
            {
                nh.PasswordNeverExpires = true;
            }

            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                nh.PasswordNeverExpires = false;
            }

            // The expiry date is copied only when a date has been picked. Without one, only the
            // IsSet flag is cleared, and AD_AccountExpiresValue keeps whatever default NewHire
            // gives it.
            if (datePickerActiveDirectoryAccountExpires.SelectedDate.HasValue)
            {
                nh.AD_AccountExpiresIsSet = true;
                nh.AD_AccountExpiresValue = datePickerActiveDirectoryAccountExpires.SelectedDate.Value;
            }

            if (!datePickerActiveDirectoryAccountExpires.SelectedDate.HasValue)
            {
                nh.AD_AccountExpiresIsSet = false;
            }

            if (textBoxTemplate1Description.Text.Length > 1)
            {
                // Description is stored but, unlike the fields around it, is not listed in
                // Summary.
                nh.Description = textBoxTemplate1Description.Text;
            }

            if (textBoxTemplate1Title.Text.Length > 1)
            {
                nh.Title = textBoxTemplate1Title.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Title: " + nh.Title).AppendLine();
            }

            if (textBoxTemplate1DeskPhone.Text.Length > 1)
            {
                nh.DeskPhone = textBoxTemplate1DeskPhone.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Desk Phone: " + nh.DeskPhone).AppendLine();
            }

            if (textBoxTemplate1MobilePhone.Text.Length > 1)
            {
                nh.MobilePhone = textBoxTemplate1MobilePhone.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Mobile Phone: " + nh.MobilePhone).AppendLine();
            }

            if (textBoxTemplate1ADdepartmentNumber.Text.Length > 1)
            {
                // The department number, division and employee identifiers below are each taken
                // only when they have at least two characters, and each is listed in Summary for
                // AD requests.
                nh.AD_departmentNumber = textBoxTemplate1ADdepartmentNumber.Text;

                if (nh.ADaccountChecked)
                Summary.Append("Department Number: " + nh.AD_departmentNumber).AppendLine();
            }

            if (textBoxTemplate1ADdivision.Text.Length > 1)
            {
                nh.AD_division = textBoxTemplate1ADdivision.Text;
                if (nh.ADaccountChecked)
                Summary.Append("Division: " + nh.AD_division).AppendLine();
            }

            if (textBoxTemplate1ADemployeeID.Text.Length > 1)
            {
                nh.AD_employeeID = textBoxTemplate1ADemployeeID.Text;
                if (nh.ADaccountChecked)
                Summary.Append("EmployeeID: " + nh.AD_employeeID).AppendLine();
            }

            if (textBoxTemplate1ADemployeeNumber.Text.Length > 1)
            {
                nh.AD_employeeNumber = textBoxTemplate1ADemployeeNumber.Text;
                if (nh.ADaccountChecked)
                Summary.Append("EmployeeNumber: " + nh.AD_employeeNumber).AppendLine();
            }

            if (textBoxTemplate1ADemployeeType.Text.Length > 1)
            {
                nh.AD_employeeType = textBoxTemplate1ADemployeeType.Text;
                if (nh.ADaccountChecked)
                Summary.Append("EmployeeType: " + nh.AD_employeeType).AppendLine();
            }

            if (textBoxTemplate1Company.Text.Length > 1)
            {
                nh.Company = textBoxTemplate1Company.Text;
                if (nh.ADaccountChecked)
                Summary.Append("Company: " + nh.Company).AppendLine();
            }

            if (textBoxTemplate1Department.Text.Length > 1)
            {
                nh.Department = textBoxTemplate1Department.Text;
                if (nh.ADaccountChecked)
                Summary.Append("Department: " + nh.Department).AppendLine();
            }

            if (textBoxTemplate1Manager.Text.Length > 1)
            {
                // The manager is stored as the typed text. This handler does not look it up or
                // check it.
                nh.Manager = textBoxTemplate1Manager.Text;
                if (nh.ADaccountChecked)
                Summary.Append("Manager: " + nh.Manager).AppendLine();
            }

            if (textBoxTemplate1Notes.Text.Length > 1)
            {
                nh.Notes = textBoxTemplate1Notes.Text;
                if (nh.ADaccountChecked)
                Summary.Append("Notes: " + nh.Notes).AppendLine();
            }

            // The direct (string) cast requires this combo's items to be strings. An item of
            // another type would throw InvalidCastException and end the handler before the worker
            // starts.
            if (comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                nh.HomeFolderPathDrive = (string)comboBoxTemplate1HomeFolderDrive.SelectedItem;
            }
            
            // Placeholders in the home folder path are replaced with values read above, so this
            // block must stay after the SamAccountName and name fields.
            if (textBoxTemplate1HomeFolderPath.Text.Length > 1)
            {
                nh.HomeFolderPathServer = textBoxTemplate1HomeFolderPath.Text;

                // Replace %username%
                if (nh.SamAccountName != null) { nh.HomeFolderPathServer = Regex.Replace(nh.HomeFolderPathServer, @"(%[Uu][Ss][Ee][Rr][Nn][Aa][Mm][Ee]%)", nh.SamAccountName); }
                
                // Replace %firstname%
                if (nh.FirstName != null) { nh.HomeFolderPathServer = Regex.Replace(nh.HomeFolderPathServer, @"(%[Ff][Ii][Rr][Ss][Tt][Nn][Aa][Mm][Ee]%)", nh.FirstName); }

                //Replace %lastname%
                if (nh.LastName != null) { nh.HomeFolderPathServer = Regex.Replace(nh.HomeFolderPathServer, @"(%[Ll][Aa][Ss][Tt][Nn][Aa][Mm][Ee]%)", nh.LastName); }
                // Summary shows the path after substitution, so the confirmation dialog displays
                // the final folder name.
                if (nh.ADaccountChecked)
                Summary.Append("Home Folder Path: " + nh.HomeFolderPathServer).AppendLine();
            }

            // AD Users Groups
            
            ArrayList Groups = new ArrayList();

            // Each list box entry is converted with ToString() and copied into a new ArrayList,
            // skipping blank or whitespace entries. An empty list box gives an empty Groups
            // collection.
            if (listBoxTemplate1SelectedGroups.Items != null)
            {
                foreach (var listitem in listBoxTemplate1SelectedGroups.Items)
                {
                    string temp2 = listitem.ToString();
                    if (String.IsNullOrWhiteSpace(temp2)) { continue; } // Null or empty items from listbox
                    Groups.Add(temp2);
                }
            }

            // Groups is assigned even when the list is empty, so this handler never leaves it
            // null.
            nh.Groups = Groups;

            // AD Users Profile
            if (comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                // This is the same direct string cast as the home folder drive. The combo's items
                // must be strings.
                nh.HomeFolderPermission =(string)comboBoxTemplate1HomeFolderPermission.SelectedItem;
            }



            if (comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                // ToString() is used here instead of a cast, so any item type is accepted.
                nh.AD_UserProfilePathPermission = comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
            }

            if (textBoxTemplate1ADPhotoPath.Text.Length > 1)
            {
                nh.ADPhotoPath = textBoxTemplate1ADPhotoPath.Text;
            }

            // The profile path gets the same three case-insensitive substitutions as the home
            // folder path, and it must also come after the name fields. Unlike the home folder,
            // the result is not added to Summary.
            if (textBoxTemplate1ADUserProfilePath.Text.Length > 1)
            {
                nh.AD_UserProfilePath = textBoxTemplate1ADUserProfilePath.Text;

                // Replace %username%
                if (nh.SamAccountName != null) { nh.AD_UserProfilePath = Regex.Replace(nh.AD_UserProfilePath, @"(%[Uu][Ss][Ee][Rr][Nn][Aa][Mm][Ee]%)", nh.SamAccountName); }


                // Replace %firstname%
                if (nh.FirstName != null) { nh.AD_UserProfilePath = Regex.Replace(nh.AD_UserProfilePath, @"(%[Ff][Ii][Rr][Ss][Tt][Nn][Aa][Mm][Ee]%)", nh.FirstName); }

                // Replace %lastname%
                if (nh.LastName != null) { nh.AD_UserProfilePath = Regex.Replace(nh.AD_UserProfilePath, @"(%[Ll][Aa][Ss][Tt][Nn][Aa][Mm][Ee]%)", nh.LastName); }
            }

            if (textBoxTemplate1ADUserProfileLogonScript.Text.Length > 1)
            {
                nh.AD_UserProfileLogonScript = textBoxTemplate1ADUserProfileLogonScript.Text;
            }

            // AD Users RAS
            if (radioButtonTemplate1ADRASAllowAccess.IsChecked == true)
            {
                // Three radio buttons are tested in turn, and the last checked one in this order
                // wins. If none is checked, AD_RAS_Radio keeps its default.
                nh.AD_RAS_Radio = "AllowAccess";
            }

            if (radioTemplate1ADRASDenyAccess.IsChecked == true)
            {
                nh.AD_RAS_Radio = "DenyAccess";
            }

            if (radioButtonTemplate1ADRASThroughPolicy.IsChecked == true)
            {
                nh.AD_RAS_Radio = "ThroughPolicy";
            }

            if (textBoxTemplate1ADWebpage.Text.Length > 1)
            {
                nh.AD_Webpage = textBoxTemplate1ADWebpage.Text;
            }

            // Mailbox settings for both the 2007 and 2010 layouts are read whatever
            // ExchangeVersion is selected. This handler does not filter them by version.
            if (checkBoxTemplate1ExchangeMailbox.IsChecked == true)
            {
                nh.ExchangeMailboxChecked = true;
            }

            if (checkBoxTemplate1ExchangeMailbox.IsChecked == false)
            {
                nh.ExchangeMailboxChecked = false;
            }

            if (comboBoxTemplate1ExchangeVersion.SelectedItem != null)
            {
                // This is a direct string cast, so the version combo must hold string items.
                nh.ExchangeVersion = (string) comboBoxTemplate1ExchangeVersion.SelectedItem;
            }

            if (textBoxTemplate1Exchange2007MailboxDatabase.Text.Length > 1)
            {
                nh.Exchange2007MailboxDatabase = textBoxTemplate1Exchange2007MailboxDatabase.Text;
            }
            if (textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.Length > 1)
            {
                nh.Exchange2007ManagedFolderPolicy = textBoxTemplate1Exchange2007ManagedFolderPolicy.Text;
            }
            if (textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.Length > 1)
            {
                nh.Exchange2007ActiveSyncPolicy = textBoxTemplate1Exchange2007ActiveSyncPolicy.Text;
            }

            if (textBoxTemplate1Exchange2010server.Text.Length > 1)
            {
                // The server name and the 2010 database and policy fields below each need at least
                // two characters and are stored untrimmed.
                nh.Exchange2010Server = textBoxTemplate1Exchange2010server.Text;
            }


            if (textBoxTemplate1Exchange2010MailboxDatabase.Text.Length > 1)
            {
                nh.Exchange2010MailboxDatabase = textBoxTemplate1Exchange2010MailboxDatabase.Text;
            }

            if (textBoxTemplate1Exchange2010ArchiveDatabase.Text.Length > 1)
            {
                nh.Exchange2010ArchiveDatabase = textBoxTemplate1Exchange2010ArchiveDatabase.Text;
            }

            if (textBoxTemplate1Exchange2010RetentionPolicy.Text.Length > 1)
            {
                nh.Exchange2010RetentionPolicy = textBoxTemplate1Exchange2010RetentionPolicy.Text;
            }
            

            if (textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.Length > 1)
            {
                nh.Exchange2010ActiveSyncPolicy = textBoxTemplate1Exchange2010ActiveSyncPolicy.Text;
            }

            if (textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.Length > 1)
            {
                nh.Exchange2010ManagedFolderPolicy = textBoxTemplate1Exchange2010ManagedFolderPolicy.Text;
            }

            // Hidden-from-GAL uses the paired checks. A null state leaves the default unchanged.
            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == true)
            {
                nh.HiddenfromGAL = true;
            }

            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {
                nh.HiddenfromGAL = false;
            }

            if (textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.Length > 1)
            {
                // The permission and forwarding targets are stored as the typed text. This handler
                // does not resolve them against the directory.
                nh.GrantFullAccessPermissionTo = textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text;
            }

            if (textBoxTemplate1GrantThispermission.Text.Length > 1)
            {
                nh.GrantSendAsPermissionTo = textBoxTemplate1GrantThispermission.Text;
            }

            if (textBoxTemplate1Forwardto.Text.Length > 1)
            {
                nh.ForwardTo = textBoxTemplate1Forwardto.Text;
            }

            if (textBoxTemplate1ExchangePrimarySMTP.Text.Length > 1)
            {
                nh.PrimarySMTPAddress = textBoxTemplate1ExchangePrimarySMTP.Text;
            }

            if (checkBoxTemplate1delivermessagetoboth.IsChecked == true)
            {
                // The deliver-to-both flag is stored on its own. This handler does not tie it to
                // whether ForwardTo was filled in.
                nh.DeliverMessagetobothforwarding = true;
            }

            if (checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                nh.DeliverMessagetobothforwarding = false;
            }


            if (textBoxTemplate1ExchangeCustomAttribute1.Text.Length > 1)
            {
                // The fifteen custom attributes are handled the same way. Each is copied only when
                // it has at least two characters, and an empty box leaves its property unset.
                nh.CustomAttribute1 = textBoxTemplate1ExchangeCustomAttribute1.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute2.Text.Length > 1)
            {
                nh.CustomAttribute2 = textBoxTemplate1ExchangeCustomAttribute2.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute3.Text.Length > 1)
            {
                nh.CustomAttribute3 = textBoxTemplate1ExchangeCustomAttribute3.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute4.Text.Length > 1)
            {
                nh.CustomAttribute4 = textBoxTemplate1ExchangeCustomAttribute4.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute5.Text.Length > 1)
            {
                nh.CustomAttribute5 = textBoxTemplate1ExchangeCustomAttribute5.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute6.Text.Length > 1)
            {
                nh.CustomAttribute6 = textBoxTemplate1ExchangeCustomAttribute6.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute7.Text.Length > 1)
            {
                nh.CustomAttribute7 = textBoxTemplate1ExchangeCustomAttribute7.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute8.Text.Length > 1)
            {
                nh.CustomAttribute8 = textBoxTemplate1ExchangeCustomAttribute8.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute9.Text.Length > 1)
            {
                nh.CustomAttribute9 = textBoxTemplate1ExchangeCustomAttribute9.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute10.Text.Length > 1)
            {
                nh.CustomAttribute10 = textBoxTemplate1ExchangeCustomAttribute10.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute11.Text.Length > 1)
            {
                nh.CustomAttribute11 = textBoxTemplate1ExchangeCustomAttribute11.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute12.Text.Length > 1)
            {
                nh.CustomAttribute12 = textBoxTemplate1ExchangeCustomAttribute12.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute13.Text.Length > 1)
            {
                nh.CustomAttribute13 = textBoxTemplate1ExchangeCustomAttribute13.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute14.Text.Length > 1)
            {
                nh.CustomAttribute14 = textBoxTemplate1ExchangeCustomAttribute14.Text;
            }

            if (textBoxTemplate1ExchangeCustomAttribute15.Text.Length > 1)
            {
                nh.CustomAttribute15 = textBoxTemplate1ExchangeCustomAttribute15.Text;
            }

            // The Unified Messaging section mixes paired checkbox flags with text fields. Its text
            // fields use a one-character threshold, unlike most of the form.
            if (CheckBoxExchangeUMEnabled.IsChecked == true)
            {
                nh.ExchangeUM_Enabled = true;
            }

            if (CheckBoxExchangeUMEnabled.IsChecked == false)
            {
                nh.ExchangeUM_Enabled = false;
            }

            // Because the threshold is one character here, a single-digit extension or PIN is
            // still captured.
            if (TextBoxUMMailboxPolicy.Text.Length > 0)
            {
                nh.ExchangeUM_MailboxPolicy = TextBoxUMMailboxPolicy.Text;
            }
            if (TextBoxExchangeUMExtension.Text.Length > 0)
            {
                nh.ExchangeUM_Extensions = TextBoxExchangeUMExtension.Text;
            }
            if (TextBoxExchangeUMNotifyEmail.Text.Length > 0)
            {
                nh.ExchangeUM_NotifyEmail = TextBoxExchangeUMNotifyEmail.Text;
            }
            if (TextBoxExchangeUMPilotNumber.Text.Length > 0)
            {
                nh.ExchangeUM_PilotNumber = TextBoxExchangeUMPilotNumber.Text;
            }
            if (TextBoxExchangeUMPIN.Text.Length > 0)
            {
                nh.ExchangeUM_PIN = TextBoxExchangeUMPIN.Text;
            }

            if (TextBoxExchangeUMSIPResourceIdentifier.Text.Length > 0)
            {
                nh.ExchangeUM_SIPResourceIdentifier = TextBoxExchangeUMSIPResourceIdentifier.Text;
            }

            // This uses the paired checks again. The UM flags below all follow this pattern, so an
            // indeterminate box keeps each default.
            if (CheckBoxExchangeUMPINExpired.IsChecked == true)
            {
                nh.ExchangeUM_PINExpired = true;
            }
            if (CheckBoxExchangeUMPINExpired.IsChecked == false)
            {
                nh.ExchangeUM_PINExpired = false;
            }

            if (TextBoxExchangeUMAirSyncNumber.Text.Length > 0)
            {
                nh.ExchangeUM_AirSyncNumbers = TextBoxExchangeUMAirSyncNumber.Text;
            }

            if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
            {
                nh.ExchangeUM_AllowUMCallsFromNonUsers = true;
            }
            if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
            {
                nh.ExchangeUM_AllowUMCallsFromNonUsers = false;
            }

            if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
            {
                nh.ExchangeUM_AnonymousCallersCanLeaveMessages = true;
            }

            if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
            {
                nh.ExchangeUM_AnonymousCallersCanLeaveMessages = false;
            }

            if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
            {
                nh.ExchangeUM_AutomaticSpeechRecognitionEnabled = true;
            }

            if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
            {
                nh.ExchangeUM_AutomaticSpeechRecognitionEnabled = false;
            }

            if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
            {
                nh.ExchangeUM_CallAnsweringRulesEnabled = true;
            }

            if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
            {
                nh.ExchangeUM_CallAnsweringRulesEnabled = false;
            }

            if (CheckBoxExchangeUMFaxEnabled.IsChecked == true)
            {
                nh.ExchangeUM_FaxEnabled = true;
            }
            if(CheckBoxExchangeUMFaxEnabled.IsChecked == false)
            {
                nh.ExchangeUM_FaxEnabled = false;
            }
            if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
            {
                nh.ExchangeUM_MissedCallNotificationEnabled = true;
            }
            if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
            {
                nh.ExchangeUM_MissedCallNotificationEnabled = false;
            }

            if (TextBoxExchangeUMOperatorNumber.Text.Length > 0)
            {
                nh.ExchangeUM_OperatorNumber = TextBoxExchangeUMOperatorNumber.Text;
            }

            if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
            {
                nh.ExchangeUM_PinlessAccessToVoiceMailEnabled = true;
            }
            if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
            {
                nh.ExchangeUM_PinlessAccessToVoiceMailEnabled = false;
            }

            if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
            {
                nh.ExchangeUM_PlayOnPhoneEnabled = true;
            }

            if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
            {
                nh.ExchangeUM_PlayOnPhoneEnabled = false;
            }

            if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
            {
                nh.ExchangeUM_SubscriberAccessEnabled = true;
            }
            if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
            {
                nh.ExchangeUM_SubscriberAccessEnabled = false;
            }

            if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
            {
                nh.ExchangeUM_TUIAccessToCalendarEnabled = true;
            }
            if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
            {
                nh.ExchangeUM_TUIAccessToCalendarEnabled = false;
            }

            if (ComboBoxUMSMSNotificationOption.SelectedItem != null)
            {
                // Enum.Parse matches the item's text to an ExchangeUM_UMSMSNotificationOption
                // member by name, and the match is case-sensitive. Text that matches no member
                // throws ArgumentException, and a non-string item fails the cast. Either error
                // ends the handler before the worker starts.
                nh.ExchangeUMSMSNotificationOption = (FenroNex.AppCode.ExchangeUM_UMSMSNotificationOption)System.Enum.Parse(typeof(FenroNex.AppCode.ExchangeUM_UMSMSNotificationOption), (string)ComboBoxUMSMSNotificationOption.SelectedItem);
            }
            // The quota and retention values are passed on as raw text. No number parsing or unit
            // checking happens here.
            if (textBoxTemplate1ExchangeIssueWarningAt.Text.Length > 1)
            {
                nh.IssueWarningAt = textBoxTemplate1ExchangeIssueWarningAt.Text;
            }

            if (textBoxTemplate1ExchangeProhibitSendAt.Text.Length > 1)
            {
                nh.ProhibitSendAt = textBoxTemplate1ExchangeProhibitSendAt.Text;
            }

            if (textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.Length > 1)
            {
                nh.ProhibitSendandReceiveAt = textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text;
            }

            if (textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.Length > 1)
            {
                nh.Keepdeleteditemsfor = textBoxTemplate1ExchangeKeepDeletedItemsfor.Text;
            }

            if (textBoxTemplate1ExchangeAdditonalSMTP.Text.Length > 1)
            {
                // All spaces are removed, so "alias1, alias2" is stored as "alias1,alias2".
                nh.AdditionalSMTPAddress = textBoxTemplate1ExchangeAdditonalSMTP.Text.Replace(" ", "");
            }

            //Lync 2010
            if (checkBoxTemplate1LyncAccount.IsChecked == true)
            {
                // The Lync flag and the policy fields after it are read whether or not Lync is
                // ticked.
                nh.LyncAccountChecked = true;
            }

            if (checkBoxTemplate1LyncAccount.IsChecked == false)
            {
                nh.LyncAccountChecked = false;
            }


            if (textBoxTemplate1Lync2010FEServer.Text.Length > 1)
            {
                nh.LyncFEserver = textBoxTemplate1Lync2010FEServer.Text;
            }

            if (textBox1Template1Lync2010ConferencingPolicy.Text.Length > 1)
            {
                nh.ConferencingPolicy = textBox1Template1Lync2010ConferencingPolicy.Text;
            }


            if (textBoxTemplate1Lync2010ExternalAccessPolicy.Text.Length > 1)
            {
                nh.ExternalAccessPolicy = textBoxTemplate1Lync2010ExternalAccessPolicy.Text;
            }

            if (textBoxTemplate1Lync2010RegistrarPool.Text.Length > 1)
            {
                nh.RegistrarPool = textBoxTemplate1Lync2010RegistrarPool.Text;
            }

            if (textBoxTemplate1Lync2010SipDomain.Text.Length > 1)
            {
                nh.SipDomain = textBoxTemplate1Lync2010SipDomain.Text;
            }

            if (textBoxTemplate1Lync2010ArchivingPolicy.Text.Length > 1)
            {
                nh.ArchivingPolicy = textBoxTemplate1Lync2010ArchivingPolicy.Text;
            }

            if (comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                // These two combos use direct string casts, so their items must be strings.
                nh.SipAddressType = (string)comboBoxTemplate1LyncSipAddressType.SelectedItem;
            }

            if (comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                nh.LyncTelephony = (string)comboBoxTemplate1LyncTelephony.SelectedItem;
            }
            if (textBoxTemplate1ClientVersionPolicy.Text.Length > 1)
            {
                nh.ClientVersionPolicy = textBoxTemplate1ClientVersionPolicy.Text;
            }

            if (textBoxTemplate1PINPolicy.Text.Length > 1)
            {
                nh.PINPolicy = textBoxTemplate1PINPolicy.Text;
            }

            if (textBoxTemplate1LocationPolicy.Text.Length > 1)
            {
                nh.LocationPolicy = textBoxTemplate1LocationPolicy.Text;
            }

            if (textBoxTemplate1ClientPolicy.Text.Length > 1)
            {
                nh.ClientPolicy = textBoxTemplate1ClientPolicy.Text;
            }

            if (textBoxTemplate1DialPlan.Text.Length > 1)
            {
                nh.DialPlan = textBoxTemplate1DialPlan.Text;
            }

            if (textBoxTemplate1VoicePolicy.Text.Length > 1)
            {
                nh.VoicePolicy = textBoxTemplate1VoicePolicy.Text;
            }

            // The Line URI needs at least five characters. It is lowercased first so that the
            // "tel:" test and the %deskphone% check below match any casing typed in. For example,
            // "+15551234" becomes "TEL:+15551234", while "Tel:+15551234" becomes "tel:+15551234"
            // and gets no prefix.
            if (textBoxTemplate1LineURI.Text.Length > 4)
            {
                nh.LineURI = textBoxTemplate1LineURI.Text.ToLower();
                // Contains looks for "tel:" anywhere in the text, not only at the start, so any
                // URI that already mentions the scheme is left without a prefix.
                if (!(nh.LineURI.Contains("tel:")))
                {
                    nh.LineURI = "TEL:" + nh.LineURI;
                }

                // %deskphone% is filled in from the DeskPhone value read earlier. With DeskPhone
                // "5551234", "tel:%deskphone%" becomes "tel:5551234".
                if (nh.DeskPhone != null) { nh.LineURI = Regex.Replace(nh.LineURI, @"(%[Dd][Ee][Ss][Kk][Pp][Hh][Oo][Nn][Ee]%)", nh.DeskPhone); }
                // If the URI needs a desk phone that was not supplied, LineURI is cleared to null
                // so that the unresolved token is not passed on.
                if (nh.DeskPhone == null && nh.LineURI.Contains("%deskphone%"))
                {
                    nh.LineURI = null;
                }

            }


            // This uses the same pattern with the sip: scheme: "server01" becomes "sip:server01".
            // Text that already contains "sip:" anywhere is kept unchanged after lowercasing.
            if (textBoxTemplate1LineServerURI.Text.Length > 4)
            {
                nh.LineServerURI = textBoxTemplate1LineServerURI.Text.ToLower();
                if (!(nh.LineServerURI.Contains("sip:")))
                {
                    nh.LineServerURI = "sip:" + nh.LineServerURI;
                }
            }

            // The private line is lowercased and gets a TEL: prefix like the Line URI, but it has
            // no placeholder substitution.
            if (textBoxTemplate1PrivateLine.Text.Length > 4)
            {
                nh.PrivateLine = textBoxTemplate1PrivateLine.Text.ToLower();
                if (!(nh.PrivateLine.Contains("tel:")))
                {
                    nh.PrivateLine = "TEL:" + nh.PrivateLine;
                }
            }

            // A custom SIP address is stored as typed, with no scheme handling, unlike the URI
            // fields above.
            if (textBoxTemplate1SIPAddress.Text.Length > 1)
            {
                nh.CustomSIPAddress = textBoxTemplate1SIPAddress.Text;
            }



            //--------------------------------------------------------------------
            // CustomScript Checkbox
            //--------------------------------------------------------------------
            if (checkBoxRunCustomScript.IsChecked == true)
            {
                // This flag and the fields below configure the custom script. The script path and
                // argument are read whether or not the box is ticked.
                nh.RunCustomScriptChecked = true;

            }

            if (checkBoxRunCustomScript.IsChecked == false)
            {
                nh.RunCustomScriptChecked = false;
            }


            // Companent script run at
            if (comboBoxTemplate1CustomScriptRunAt != null && comboBoxTemplate1CustomScriptRunAt.SelectedItem != null)
            {
                // The control itself is also checked for null. If either the control or its
                // selection is null, CustomScriptRunAt stays unset.
                nh.CustomScriptRunAt = comboBoxTemplate1CustomScriptRunAt.SelectedItem.ToString();
            }

            //--------------------------------------------------------------------
            // CustomScript path and radio arugument to be passed to script
            //--------------------------------------------------------------------
            if (textBoxtemplate1customscriptsscriptpath.Text.Length > 1)
            {
                // The script path is stored as typed. This handler does not check that the file
                // exists.
                nh.PowerShellScriptPath = textBoxtemplate1customscriptsscriptpath.Text;
            }


            // If both argument radio buttons are somehow checked, the custom branch below runs
            // later and overwrites this value. This branch takes the SamAccountName box text
            // directly, without the Trim that was applied when nh.SamAccountName was set.
            if (radioButtonTemplate1CustomScriptSamaccountname.IsChecked == true)
            {
                nh.ScriptArgument = textBoxTemplate1SamAccountName.Text;
            }

            if (radioButtonTemplate1CustomScripts.IsChecked == true)
            {
                // string.Replace is case-sensitive, so only the exact lowercase tokens are
                // replaced here, unlike the regex substitutions used for paths. For example,
                // "-user %username%" with SamAccountName user01 gives "-user user01", while
                // "%UserName%" is left in place.
                nh.ScriptArgument = textBoxTemplate1CustomScriptCustomArgument.Text;
                
                // Replace %username%
                nh.ScriptArgument = nh.ScriptArgument.Replace("%username%", nh.SamAccountName);

                // Replace %firstname%
                nh.ScriptArgument = nh.ScriptArgument.Replace("%firstname%", nh.FirstName);
                
                //Replace %lastname%
                nh.ScriptArgument = nh.ScriptArgument.Replace("%lastname%", nh.LastName);
               
            }

            //--------------------------------------------------------------------
            // Office 365 Account
            //--------------------------------------------------------------------

            // Checkbox check to till Script
            if (checkBoxTemplate1CreateOffice365Account.IsChecked == true)
            {
                // This flag tells the worker to create the Office 365 account. It is set
                // independently of the AD flag, which the warning at the top allows.
                nh.Office365AccountChecked = true;

            }
            if (checkBoxTemplate1CreateOffice365Account.IsChecked == false)
            {
                nh.Office365AccountChecked = false;
            }

            // Office 365 - User Config [General]

            if (textBoxTemplate1Office365AccountSkuId.Text.Length > 1)
            {
                // Office 365 values go into their own UserConfig_Office365 properties. They do not
                // reuse the AD fields read above, even where both describe the same attribute,
                // such as department or city.
                nh.UserConfig_Office365_AccountSkuId = textBoxTemplate1Office365AccountSkuId.Text;
            }


            if (textBoxTemplate1Office365UPN.Text.Length > 1)
            {
                nh.EnvironmentConfig_Office365_UPN = textBoxTemplate1Office365UPN.Text;
            }

            if (textBoxTemplate1Office365AdminID.Text.Length > 1)
            {
                // The admin credentials are read from the form on every run. The password comes
                // from PasswordBox.Password and follows the same two-character minimum.
                nh.EnvironmentConfig_Office365_UserID = textBoxTemplate1Office365AdminID.Text;
            }

            if (textBoxTemplate1Office365AdminPassword.Password.Length > 1)
            {
                nh.EnvironmentConfig_Office365_PW = textBoxTemplate1Office365AdminPassword.Password;
            }


            if (textBoxTemplate1Office365Department.Text.Length > 1)
            {
                nh.UserConfig_Office365_Department = textBoxTemplate1Office365Department.Text;
            }
            if (textBoxtextBoxTemplate1Office365Office.Text.Length > 1)
            {
                nh.UserConfig_Office365_Office = textBoxtextBoxTemplate1Office365Office.Text;
            }
            if (textBoxTemplate1Office365Fax.Text.Length > 1)
            {
                nh.UserConfig_Office365_Fax = textBoxTemplate1Office365Fax.Text;
            }

            if (textBoxTemplate1Office365Street.Text.Length > 1)
            {
                nh.UserConfig_Office365_Street = textBoxTemplate1Office365Street.Text;
            }

            if (textBoxTemplate1Office365City.Text.Length > 1)
            {
                nh.UserConfig_Office365_City = textBoxTemplate1Office365City.Text;
            }

            if (textBoxTemplate1Office365Zip.Text.Length > 1)
            {
                nh.UserConfig_Office365_Zip = textBoxTemplate1Office365Zip.Text;
            }

            if (textBoxTemplate1Office365State.Text.Length > 1)
            {
                nh.UserConfig_Office365_State = textBoxTemplate1Office365State.Text;
            }

            if (comboBoxTemplate1Office365UsageLocation.SelectedItem != null)
            {
                // The usage location is the selected item's text. If nothing is selected, the
                // property keeps its default.
                nh.UserConfig_Office365_UsageLocation = comboBoxTemplate1Office365UsageLocation.SelectedItem.ToString();
            }

            if (textBoxTemplate1Office365AlternateEmail.Text.Length > 1)
            {
                nh.UserConfig_Office365_AlternateEmailAddress = textBoxTemplate1Office365AlternateEmail.Text;
            }

            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == true)
            {
                // The Office 365 password flags are separate from the AD ones and are set only
                // through these paired checks.
                nh.UserConfig_Office365_ForceChangePassword = true;

            }
            if (checkBoxTemplate1Office36ForceChangePassword.IsChecked == false)
            {
                nh.UserConfig_Office365_ForceChangePassword = false;
            }

            if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == true)
            {
                nh.UserConfig_Office365_PasswordNeverExpires = true;

            }

            if (checkBoxTemplate1Office365PasswordNeverExpires.IsChecked == false)
            {
                nh.UserConfig_Office365_PasswordNeverExpires = false;
            }

            // Office 365 - User Config [ORG]
            if (textBoxTemplate1Office365ManagerUPN.Text.Length > 1)
            {
                // The manager is given as a UPN and is stored as typed.
                nh.UserConfig_Office365_ManagerUPN = textBoxTemplate1Office365ManagerUPN.Text;
            }

            // Office 365 - Exchange Tab
            if (textBoxTemplate1Office365AdditionalSMTPAddress.Text.Length > 1)
            {
                // Unlike the Exchange field, the additional SMTP text is not stripped of spaces
                // here.
                nh.UserConfig_Office365_AdditionalSMTPAddress = textBoxTemplate1Office365AdditionalSMTPAddress.Text;
            }

            if (textBoxTemplate1Office365ASPolicy.Text.Length > 1)
            {
                nh.UserConfig_Office365_ActiveSyncPolicy = textBoxTemplate1Office365ASPolicy.Text;
            }

            if (textBoxTemplate1Office365RententionPolicy.Text.Length > 1)
            {
                nh.UserConfig_Office365_RententionPolicy = textBoxTemplate1Office365RententionPolicy.Text;
            }

            if (textBoxTemplate1Office365Forwardto.Text.Length > 1)
            {
                nh.UserConfig_Office365_ForwardTo = textBoxTemplate1Office365Forwardto.Text;
            }

            if (textBoxTemplate1Office365GrantSendOnBehalfTo.Text.Length > 1)
            {
                nh.UserConfig_Office365_GrantSendOnBehalfTo = textBoxTemplate1Office365GrantSendOnBehalfTo.Text;
            }

            if (textBoxTemplate1GrantMailboxPermissionto.Text.Length > 1)
            {
                nh.UserConfig_Office365_GrantMailboxPermissionTo = textBoxTemplate1GrantMailboxPermissionto.Text;
            }

            if (comboBoxTemplate1Office365AccessRights.SelectedItem != null)
            {
                // The access rights come from the combo's ToString() text and are applied together
                // with the mailbox permission target above.
                nh.UserConfig_Office365_AccessRights = comboBoxTemplate1Office365AccessRights.SelectedItem.ToString();;
            }

            if (checkBoxArchiveMailboxEnable.IsChecked == true)
            {
                nh.UserConfig_Office365_ArchiveMailbox = true;

            }
            if (checkBoxArchiveMailboxEnable.IsChecked == false)
            {
                nh.UserConfig_Office365_ArchiveMailbox = false;
            }

            // Office 365 has its own default password, separate from the AD DefaultPassword read
            // near the top.
            if (PasswordBoxTemplate1Office365DefaultPassword.Password.Length > 1)
            {
                nh.UserConfig_Office365_DefaultPassword = PasswordBoxTemplate1Office365DefaultPassword.Password.ToString();
            }



            //--------------------------------------------------------------------
            // SalesForce Account
            //--------------------------------------------------------------------

            // Wizard - Admin Account TAB

            if (textBoxSalesForce_AdminUserName.Text.Length > 1)
            {
                // The SalesForce admin user name, password and security token are taken from the
                // wizard each time and stored in the NewHire request.
                nh.EnvironmentConfig_SalesForce_AdminUserName = textBoxSalesForce_AdminUserName.Text;
            }

            if (PasswordBoxSalesForce_AdminPassword.Password.Length > 1)
            {
                nh.EnvironmentConfig_SalesForce_AdminPassword = PasswordBoxSalesForce_AdminPassword.Password;
            }

            if (textBoxSalesForce_AdminSecurityToken.Text.Length > 1)
            {
                nh.EnvironmentConfig_SalesForce_AdminSecurityToken = textBoxSalesForce_AdminSecurityToken.Text;
            }

            // Wizard - General TAB

            if (comboBoxSalesForce_AliasFormat.SelectedItem != null)
            {
                // These format choices are stored as the combo items' text. Nothing here applies
                // them to the names.
                nh.UserConfig_SalesForce_AliasFormat = comboBoxSalesForce_AliasFormat.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_EmailFormat.SelectedItem != null)
            {
                nh.UserConfig_SalesForce_EmailFormat = comboBoxSalesForce_EmailFormat.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_UsernameFormat.SelectedItem != null)
            {
                nh.UserConfig_SalesForce_UsernameFormat = comboBoxSalesForce_UsernameFormat.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null)
            {
                nh.UserConfig_SalesForce_CommunityNicknameFormat = comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_PasswordSetting.SelectedItem != null)
            {
                nh.UserConfig_SalesForce_PasswordSetting = comboBoxSalesForce_PasswordSetting.SelectedItem.ToString();
            }

            // Explicit values are taken only while their boxes are enabled. A disabled box's text
            // is ignored even when filled in, and the property keeps its default.
            if (textBoxSalesForce_Alias.Text.Length > 1 && textBoxSalesForce_Alias.IsEnabled == true)
            {
                nh.UserConfig_SalesForce_Alias = textBoxSalesForce_Alias.Text;
            }

            if (textBoxSalesForce_Email.Text.Length > 1 && textBoxSalesForce_Email.IsEnabled == true)
            {
                nh.UserConfig_SalesForce_Email = textBoxSalesForce_Email.Text;
            }

            if (textBoxSalesForce_Username.Text.Length > 1 && textBoxSalesForce_Username.IsEnabled == true)
            {
                nh.UserConfig_SalesForce_Username = textBoxSalesForce_Username.Text;
            }

            if (textBoxSalesForce_CommunityNickname.Text.Length > 1 && textBoxSalesForce_CommunityNickname.IsEnabled == true)
            {
                nh.UserConfig_SalesForce_CommunityNickname = textBoxSalesForce_CommunityNickname.Text;
            }

            if (PasswordBoxSalesForce_Password.Password.Length > 1 && PasswordBoxSalesForce_Password.IsEnabled == true)
            {
                nh.UserConfig_SalesForce_Password = PasswordBoxSalesForce_Password.Password;
            }

            // The fields from here on do not check IsEnabled. They are copied whenever they have
            // at least two characters.
            if (textBoxSalesForce_EmployeeNumber.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_EmployeeNumber = textBoxSalesForce_EmployeeNumber.Text;
            }

            if (textBoxSalesForce_PhoneExtension.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_PhoneExtension = textBoxSalesForce_PhoneExtension.Text;
            }

            if (textBoxSalesForce_Company.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_Company = textBoxSalesForce_Company.Text;
            }

            if (textBoxSalesForce_Department.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_Department = textBoxSalesForce_Department.Text;
            }

            if (textBoxSalesForce_Division.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_Division = textBoxSalesForce_Division.Text;
            }

            if (textBoxSalesForce_Role.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_Role = textBoxSalesForce_Role.Text;
            }

            if (textBoxSalesForce_Profile.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_Profile = textBoxSalesForce_Profile.Text;
            }

            if (comboBoxSalesForce_EmailEncoding.SelectedItem != null)
            {
                // The encoding, time zone, locale and language are stored as the selected items'
                // ToString() text.
                nh.UserConfig_SalesForce_EmailEncoding = comboBoxSalesForce_EmailEncoding.SelectedItem.ToString();
            }

            if (textBoxSalesForce_Fax.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_Fax = textBoxSalesForce_Fax.Text;
            }

            if (checkBoxSalesForce_ActiveUser.IsChecked == true)
            {
                // The active-user flag uses the paired checks, so a null state leaves the default.
                nh.UserConfig_SalesForce_ActiveUser = true;
            }

            if (checkBoxSalesForce_ActiveUser.IsChecked == false)
            {
                nh.UserConfig_SalesForce_ActiveUser = false;
            }

            // Wizard - Address TAB

            if (textBoxSalesForce_Street.Text.Length > 1)
            {
                // The SalesForce address is separate from the AD and Office 365 addresses. Country
                // here is a text box, not a combo.
                nh.UserConfig_SalesForce_Street = textBoxSalesForce_Street.Text;
            }

            if (textBoxSalesForce_City.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_City = textBoxSalesForce_City.Text;
            }

            if (textBoxSalesForce_State.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_State = textBoxSalesForce_State.Text;
            }

            if (textBoxSalesForce_Zip.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_Zip = textBoxSalesForce_Zip.Text;
            }

            if (textBoxSalesForce_Country.Text.Length > 1)
            {
                nh.UserConfig_SalesForce_Country = textBoxSalesForce_Country.Text;
            }

            // Wizard - SF Only TAB

            if (textBoxSalesForce_FederationID.Text.Length > 1)
            {
                // The federation ID is stored as typed when it has at least two characters.
                nh.UserConfig_SalesForce_FederationID = textBoxSalesForce_FederationID.Text;
            }

            if (comboBoxSalesForce_TimeZone.SelectedItem != null)
            {
                nh.UserConfig_SalesForce_TimeZone = comboBoxSalesForce_TimeZone.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_Locale.SelectedItem != null)
            {
                nh.UserConfig_SalesForce_Locale = comboBoxSalesForce_Locale.SelectedItem.ToString();
            }

            if (comboBoxSalesForce_Language.SelectedItem != null)
            {
                nh.UserConfig_SalesForce_Language = comboBoxSalesForce_Language.SelectedItem.ToString();
            }




            // Alert for User Confirmation
            if (ps.isPreviewUserSummary())
            {
                // The dialog shows only the AD lines collected in Summary. If no AD account was
                // requested, it contains just the question.
                string msg = Summary.ToString();
                string caption = "Please Confirm User";

                MessageBoxButton button1 = MessageBoxButton.YesNo;
                MessageBoxImage image = MessageBoxImage.Asterisk;

                // Yes starts the background job with nh as its argument. No re-enables the button
                // and reports the cancellation, leaving progressBar1 at the zero set at the start.
                switch (MessageBox.Show(msg, caption, button1, image))
                {
                    case MessageBoxResult.Yes:
                        // RunWorkerAsync returns immediately and the worker receives nh as its
                        // argument. This handler does not re-enable the button on this path.
                        backgroundWorker.RunWorkerAsync(nh);
                        break;

                    case MessageBoxResult.No:
                        buttonTemplate1CreateAccounts.IsEnabled = true;
                        StatusBarItem1.Content = " Job canceled by user";
                        break;
                }
            }
            else
            {
                // With preview turned off, the request is submitted without asking, and the
                // Summary text built above is not used.
                backgroundWorker.RunWorkerAsync(nh);
         
                }
        }
        #endregion
    }
}
