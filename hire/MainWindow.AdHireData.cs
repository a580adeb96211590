/*
 * Copies the new-hire form's Active Directory settings from WPF controls into a HireDataAd record,
 * then runs the account creation on a background worker. getAdHireDataFromUI reads each text box,
 * combo box, check box and radio button in a fixed order. It stores values through setAdProperty
 * or typed properties, expands macros for some fields, and appends a readable line per value to a
 * confirmation builder. BackgroundWorker_DoWork takes the prepared HireData, optionally
 * impersonates a configured account, hands the data to HireProcessor, and sends a notification
 * report when a user was created. Progress messages from HireProcessor pass through
 * hp_ProgressUpdateHandler to both the worker's ReportProgress and the timestamped progressEntries
 * list.
 */
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Util.Store;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Net.Mail;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Web.Services.Description;
using System.Windows.Media.Media3D;
using FenroNex.AppCode;

namespace SelvaTor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills CurrentNewHire from the form and writes confirmation text, so it must run on the
        /// UI thread that owns the controls. Steps run top to bottom: a later assignment to the
        /// same property replaces an earlier one. A thrown exception (bad email, missing NIS group,
        /// empty Unix home) stops the method and leaves CurrentNewHire holding only the fields set
        /// before it. Filled identity fields are always echoed to the confirmation; most others are
        /// echoed only when hireData.ADaccountChecked is true.
        /// </summary>
        private void getAdHireDataFromUI(StringBuilder StrBuilderConfirmation, PersistSetting psetting, HireData hireData, HireDataAd CurrentNewHire)
        {
            // These first boxes need only one character, and the stored value is trimmed; a box
            // holding only spaces passes the test and stores an empty string.
            if (textBoxTemplate1FirstName.Text.Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.givenName, textBoxTemplate1FirstName.Text.Trim());
                StrBuilderConfirmation.Append("First Name: " + textBoxTemplate1FirstName.Text.Trim()).AppendLine();
            }
            if (textBoxTemplate1ADDomain.Text.Length > 0)
            {
                // The domain is kept as a typed property of the hire record rather than as an AD
                // attribute in the property map.
                CurrentNewHire.WorkDomain = textBoxTemplate1ADDomain.Text.Trim();
                StrBuilderConfirmation.Append("Work Domain: " + CurrentNewHire.WorkDomain).AppendLine();
            }
            if (textBoxTemplate1LastName.Text.Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.sn, textBoxTemplate1LastName.Text.Trim());
                StrBuilderConfirmation.Append("Last Name: " + textBoxTemplate1LastName.Text.Trim()).AppendLine();
            }
            if (textBoxTemplate1Initials.Text.Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.initials, textBoxTemplate1Initials.Text.Trim());
                StrBuilderConfirmation.Append("Initials: " + textBoxTemplate1Initials.Text.Trim()).AppendLine();
            }
            // From here most boxes need two or more characters. A one-character entry, such as a
            // single-letter account name, is skipped, and the property keeps whatever value it
            // held before.
            if (textBoxTemplate1SamAccountName.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.sAMAccountName, textBoxTemplate1SamAccountName.Text.Trim());
                StrBuilderConfirmation.Append("SamAccountName: " + textBoxTemplate1SamAccountName.Text.Trim()).AppendLine();
            }
            if (textBoxTemplate1DisplayName.Text.Length > 1)
            {
                // The display name is stored untrimmed; only the confirmation line trims it.
                CurrentNewHire.setAdProperty(AdUserProperty.displayName, textBoxTemplate1DisplayName.Text);
                StrBuilderConfirmation.Append("Display Name: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.displayName).Trim()).AppendLine();
            }
            // When the Office 365 display name box is also filled, it replaces the value set just
            // above, and the confirmation then shows two Display Name lines.
            if (textBoxTemplate1Office365DisplayName.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.displayName, textBoxTemplate1Office365DisplayName.Text);
                StrBuilderConfirmation.Append("Display Name: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.displayName).Trim()).AppendLine();
            }
            if (textBoxTemplate1EnvironmentConfigADOU.Text.Length > 1)
            {
                // The OU text is stored untrimmed as a typed property, and it is echoed only for
                // AD account hires.
                CurrentNewHire.ADOU = textBoxTemplate1EnvironmentConfigADOU.Text;
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Organizational Unit: " + CurrentNewHire.ADOU.Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1UPN.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.userPrincipalName, textBoxTemplate1UPN.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("UPN Name: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.userPrincipalName).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1CN.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.cn, textBoxTemplate1CN.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("CN Name: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.cn).Trim()).AppendLine();
                }
            }
            // First of up to three profile path assignments. This one tests the trimmed length and
            // stores the raw text, so the confirmation shows the path before the macro expansion
            // applied further down.
            if (textBoxTemplate1ADUserProfilePath.Text.Trim().Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.profilePath, textBoxTemplate1ADUserProfilePath.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Profile Path: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.profilePath).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1DefaultPassword.Password.Length > 1)
            {
                // The password is kept only in its encrypted form. A one-character password is
                // skipped, and DefaultPassword keeps its earlier value.
                CurrentNewHire.DefaultPassword = Crypto.encrypt(textBoxTemplate1DefaultPassword.Password);
            }
            // IsChecked is nullable, so the flag is written only for a definite true or false; an
            // indeterminate box leaves the previous value in place.
            if (checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == true)
            {
                CurrentNewHire.MustchangePasswordAtNextLogon = true;
            }
            if (checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == false)
            {
                CurrentNewHire.MustchangePasswordAtNextLogon = false;
            }

            // If neither radio button is checked, the DC selection keeps its earlier value. The DC
            // name below is stored whatever the radio state is.
            if (radioButtonActiveDirectoryDCAutodiscover.IsChecked == true)
            {
                CurrentNewHire.EnvironmentConfig_AD_DCselection = "AutoDiscover";
            }
            if (radioButtonActiveDirectorySpecifyDC.IsChecked == true)
            {
                CurrentNewHire.EnvironmentConfig_AD_DCselection = "SpecifyDC";
            }
            if (textBoxActiveDirectorySpecifyDC.Text.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_AD_DC = textBoxActiveDirectorySpecifyDC.Text;
            }
            if (textBoxTemplate1Office.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.physicalDeliveryOfficeName, textBoxTemplate1Office.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Office: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.physicalDeliveryOfficeName).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1Street.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.streetAddress, textBoxTemplate1Street.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Street: " + textBoxTemplate1Street.Text.Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1City.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.l, textBoxTemplate1City.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("City: " + textBoxTemplate1City.Text.Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1State.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.st, textBoxTemplate1State.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("State: " + textBoxTemplate1State.Text.Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1ZipCode.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.postalCode, textBoxTemplate1ZipCode.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Zip Code: " + textBoxTemplate1ZipCode.Text.Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1Fax.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.facsimileTelephoneNumber, textBoxTemplate1Fax.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Fax: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.facsimileTelephoneNumber).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1IPphone.Text.Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.ipPhone, textBoxTemplate1IPphone.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("IPPhone: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.ipPhone).Trim()).AppendLine();
                }
            }
            // The address is validated before it is stored. On failure the box gets focus and the
            // exception ends the method, so no later field is read.
            if (textBoxTemplate1EMail.Text.Length > 1)
            {
                if (!AdUtil.isValidEmailAddress(textBoxTemplate1EMail.Text))
                {
                    textBoxTemplate1EMail.Focus();
                    throw new Exception("Invalid email address: " + textBoxTemplate1EMail.Text);
                }

                CurrentNewHire.setAdProperty(AdUserProperty.mail, textBoxTemplate1EMail.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EMail: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.mail).Trim()).AppendLine();
                }
            }
            // A filled Office 365 email replaces the mail value set above and passes the same
            // validation, so a valid pair adds two EMail confirmation lines.
            if (textBoxTemplate1Office365EMail.Text.Length > 1)
            {
                if (!AdUtil.isValidEmailAddress(textBoxTemplate1Office365EMail.Text))
                {
                    textBoxTemplate1Office365EMail.Focus();
                    throw new Exception("Invalid email address: " + textBoxTemplate1Office365EMail.Text);
                }
                CurrentNewHire.setAdProperty(AdUserProperty.mail, textBoxTemplate1Office365EMail.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EMail: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.mail).Trim()).AppendLine();
                }
            }
            // The proxy text is stored as one string value; this method does not split it.
            if (textBoxTemplate1Proxy.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.proxyAddresses, textBoxTemplate1Proxy.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Proxy Address: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.proxyAddresses).Trim()).AppendLine();
                }
            }
            // The combo shows country names, but AD receives the country's two-letter code. A name
            // that CountryList cannot resolve is only logged, and the c attribute is left
            // untouched.
            if (comboBoxTemplate1Country.SelectedItem != null)
            {
                String countryString = comboBoxTemplate1Country.SelectedItem.ToString();
                Country c = CountryList.getCountryByName(countryString);
                if (c != null)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.c, c.TwoDigitCode);
                    if (hireData.ADaccountChecked)
                    {
                        StrBuilderConfirmation.Append("Country: " + comboBoxTemplate1Country.SelectedItem.ToString()).AppendLine();
                    }
                }
                else
                {
                    LoggerSimple.LogDebug("Invalid country name: " + countryString);
                }
            }
            // Like the password flags, these two tests leave the property unchanged when the check
            // box is indeterminate.
            if (checkBoxTemplate1AccountDisabled.IsChecked == true)
            {
                CurrentNewHire.AccountDisabled = true;
            }
            if (checkBoxTemplate1AccountDisabled.IsChecked == false)
            {
                CurrentNewHire.AccountDisabled = false;
            }
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == true)
            {
                CurrentNewHire.PasswordNeverExpires = true;
            }
            if (checkBoxTemplate1ADPasswordneverexpires.IsChecked == false)
            {
                CurrentNewHire.PasswordNeverExpires = false;
            }

            // Unlike the flags above, this one is always written: an indeterminate or unchecked
            // box yields false.
            CurrentNewHire.UserCannotChangePassword = checkBoxTemplate1ADPasswordUserCannotChange.IsChecked == true;

            // At most one expiry mode applies. With neither radio button checked,
            // AD_AccountExpiresIsSet and the value keep whatever they held before.
            if (radioTemplate1ExpiraionOnSetDate.IsChecked == true)
            {
                if (datePickerActiveDirectoryAccountExpires.SelectedDate != null)
                {
                    CurrentNewHire.AD_AccountExpiresIsSet = true;
                    // adjust expiration date with additional 24 hrs
                    CurrentNewHire.AD_AccountExpiresValue = datePickerActiveDirectoryAccountExpires.SelectedDate.Value.AddDays(1);
                }
                // Clearing the date turns expiry off but leaves the old AD_AccountExpiresValue in
                // the record.
                if (datePickerActiveDirectoryAccountExpires.SelectedDate == null)
                {
                    CurrentNewHire.AD_AccountExpiresIsSet = false;
                }
            }
            else if (radioTemplate1ExpiraionAfterDays.IsChecked == true)
            {
                // A blank day count leaves the expiry flags as they were, with no message.
                if (!String.IsNullOrWhiteSpace(textBoxTemplate1ExpirationInDays.Text))
                {
                    try
                    {

                        // Example: "30" gives DateTime.Now plus 30 days and keeps the current time
                        // of day, unlike the date-picker branch. A negative count parses and
                        // yields a past date; text that is not a number, or is outside Int32, goes
                        // to the catch.
                        int daysAfter = Int32.Parse(textBoxTemplate1ExpirationInDays.Text);
                        var d = DateTime.Now.AddDays(daysAfter);
                        CurrentNewHire.AD_AccountExpiresValue = d;
                        CurrentNewHire.AD_AccountExpiresIsSet = true;

                    }
                    catch (Exception)
                    {
                        // The error is shown but not rethrown, so the method carries on and the
                        // expiry settings keep their earlier state.
                        MessageBox.Show("Invalid account expiration days");
                        textBoxTemplate1ExpirationInDays.Focus();
                    }
                }
            }

            // Macros in the description are expanded only when the box has a macro definition;
            // otherwise the text is used as typed.
            var description = expandMacroForField(textBoxTemplate1Description);
            if (description.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.description, description);
            }
            if (textBoxTemplate1Title.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.title, textBoxTemplate1Title.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Title: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.title).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1DeskPhone.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.telephoneNumber, textBoxTemplate1DeskPhone.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Desk Phone: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.telephoneNumber).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1MobilePhone.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.mobile, textBoxTemplate1MobilePhone.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Mobile Phone: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.mobile).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1ADdepartmentNumber.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.departmentNumber, textBoxTemplate1ADdepartmentNumber.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Department Number: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.departmentNumber).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1ADdivision.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.division, textBoxTemplate1ADdivision.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Division: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.division).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1ADemployeeID.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.employeeID, textBoxTemplate1ADemployeeID.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EmployeeID: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.employeeID).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1ADemployeeNumber.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.employeeNumber, textBoxTemplate1ADemployeeNumber.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EmployeeNumber: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.employeeNumber).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1ADemployeeType.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.employeeType, textBoxTemplate1ADemployeeType.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EmployeeType: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.employeeType).Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1Company.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.company, textBoxTemplate1Company.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Company: " + textBoxTemplate1Company.Text.Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1Department.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.department, textBoxTemplate1Department.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Department: " + textBoxTemplate1Department.Text.Trim()).AppendLine();
                }
            }
            // The manager box text is stored as entered; it is not resolved to another object
            // here.
            if (textBoxTemplate1Manager.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.manager, textBoxTemplate1Manager.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Manager: " + textBoxTemplate1Manager.Text.Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1Notes.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.info, textBoxTemplate1Notes.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Notes: " + textBoxTemplate1Notes.Text.Trim()).AppendLine();
                }
            }
            // The cast requires the drive combo's items to be strings.
            if (comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.homeDrive, (String)comboBoxTemplate1HomeFolderDrive.SelectedItem);
            }
            // The home folder path is always run through computeMacro, whether or not the box has
            // a macro definition.
            if (textBoxTemplate1HomeFolderPath.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.homeDirectory, macroManager.computeMacro(textBoxTemplate1HomeFolderPath.Text));
            }
            // The second profile path assignment overrides the raw value from above with its
            // macro-expanded form when the box holds two or more characters.
            if (textBoxTemplate1ADUserProfilePath.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.profilePath, macroManager.computeMacro(textBoxTemplate1ADUserProfilePath.Text));
            }

            // The remote desktop drive, folder and profile go to typed properties rather than the
            // AD property map, with the paths macro-expanded.
            if (comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem != null)
            {
                CurrentNewHire.RDPHomeFolderDrive = (String)comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem;
            }
            if (textBoxTemplate1AdUserRdpHomeFolderPath.Text.Length > 1)
            {
                CurrentNewHire.RDPHomeFolder = macroManager.computeMacro(textBoxTemplate1AdUserRdpHomeFolderPath.Text);
            }
            if (textBoxTemplate1ADUserRdpProfilePath.Text.Length > 1)
            {
                CurrentNewHire.RDPProfilePath = macroManager.computeMacro(textBoxTemplate1ADUserRdpProfilePath.Text);
            }

            // This is echoed after the assignments above, so the confirmation shows the expanded
            // home path.
            if (hireData.ADaccountChecked)
            {
                string homeFolderPath = CurrentNewHire.getAdPropertyAsString(AdUserProperty.homeDirectory);
                if (!string.IsNullOrEmpty(homeFolderPath))
                {
                    StrBuilderConfirmation.Append("Home Folder Path: " + homeFolderPath.Trim()).AppendLine();
                }
            }

            // A fresh list replaces AdGroups on each call. Items are taken by their ToString text,
            // and blank names are dropped.
            ArrayList adGroupList = new ArrayList();
            if (listBoxTemplate1AdSelectedGroups.Items != null)
            {
                foreach (object o in listBoxTemplate1AdSelectedGroups.Items)
                {
                    string groupName = o.ToString();
                    if (!string.IsNullOrWhiteSpace(groupName))
                    {
                        adGroupList.Add(groupName);
                    }
                }
            }
            CurrentNewHire.AdGroups = adGroupList;


            // The fifteen extension attributes are read only when the global setting enables them.
            // Each box needs just one character, and its text is macro-expanded.
            if (PersistSetting.getInstance().extensionAttributes)
            {
                if (textBoxTemplate1ADExtensionAttribute1.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute1, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute1.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute2.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute2, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute2.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute3.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute3, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute3.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute4.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute4, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute4.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute5.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute5, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute5.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute6.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute6, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute6.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute7.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute7, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute7.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute8.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute8, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute8.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute9.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute9, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute9.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute10.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute10, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute10.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute11.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute11, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute11.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute12.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute12, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute12.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute13.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute13, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute13.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute14.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute14, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute14.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute15.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.extensionAttribute15, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute15.Text));
                }
            }


            // CustomAttrbutes is recreated before the loop, so repeated calls do not accumulate
            // entries. Each value is macro-expanded through the MacroManager singleton and keeps
            // its map key.
            var CustomEnumInterator = CustomAttributeMap.GetEnumerator();
            CurrentNewHire.CustomAttrbutes = new List<KeyValuePair<string, string>>();
            while (CustomEnumInterator.MoveNext())
            {
                var computedVal = MacroManager.getInstance().computeMacro(CustomEnumInterator.Current.Value);
                var kvp = new KeyValuePair<string, string>(CustomEnumInterator.Current.Key, computedVal);
                CurrentNewHire.CustomAttrbutes.Add(kvp);

                // ignore mailNickname for custom attributes if it exists, otherwise
                // the default derivation will conflict with the user providd value and the last one will win.
                if (CustomEnumInterator.Current.Key == "mailNickname")
                {
                    CurrentNewHire.AdPropertyMap.Remove(AdUserProperty.mailNickName);
                }
            }

            // Office 365 groups are collected with the same rules as the AD groups: ToString text,
            // blanks dropped, and a new list on each call.
            ArrayList o365GroupList = new ArrayList();
            if (listBoxTemplate1AdSelectedGroups.Items != null)
            {
                foreach (object o in listBoxTemplate1Office365SelectedGroups.Items)
                {
                    string groupName = o.ToString();
                    if (!string.IsNullOrWhiteSpace(groupName))
                    {
                        o365GroupList.Add(groupName);
                    }
                }
            }
            CurrentNewHire.Office365Groups = o365GroupList;

            // Both permission choices are stored as the selected item's text; the home folder one
            // is a cast, so its items must be strings.
            if (comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                CurrentNewHire.HomeFolderPermission = (String)comboBoxTemplate1HomeFolderPermission.SelectedItem;
            }
            if (comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                CurrentNewHire.AD_UserProfilePathPermission = comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
            }
            if (textBoxTemplate1ADPhotoPath.Text.Length > 1)
            {
                CurrentNewHire.ADPhotoPath = textBoxTemplate1ADPhotoPath.Text;
            }

            if (textBoxTemplate1ADUserProfilePath.Text.Length > 1 && macroManager.getMacroDefinitionByFieldName(textBoxTemplate1ADUserProfilePath.Name) != null)
            {
                // This is the final profile path whenever the box holds two or more characters and
                // the field has a macro definition. It
                // takes the macro's source value for this field and overrides both earlier
                // assignments.
                CurrentNewHire.setAdProperty(AdUserProperty.profilePath, macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(textBoxTemplate1ADUserProfilePath.Name).Name));
            }
            // The logon script path is stored as typed, with no macro expansion.
            if (textBoxTemplate1ADUserProfileLogonScript.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.scriptPath, textBoxTemplate1ADUserProfileLogonScript.Text);
            }
            // These tests run in order, so if more than one button reads true the last wins. With
            // none checked, AD_RAS_Radio keeps its earlier value.
            if (radioButtonTemplate1ADRASAllowAccess.IsChecked == true)
            {
                CurrentNewHire.AD_RAS_Radio = "AllowAccess";
            }
            if (radioTemplate1ADRASDenyAccess.IsChecked == true)
            {
                CurrentNewHire.AD_RAS_Radio = "DenyAccess";
            }
            if (radioButtonTemplate1ADRASThroughPolicy.IsChecked == true)
            {
                CurrentNewHire.AD_RAS_Radio = "ThroughPolicy";
            }
            if (textBoxTemplate1ADWebpage.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.wWWHomePage, textBoxTemplate1ADWebpage.Text);
            }
            // Unix attributes are set only when the global setting is on and a NIS domain is
            // chosen; otherwise none of the AD_Nis fields are written.
            bool bIncludeUnixAttrs = PersistSetting.getInstance().IncludeUnixAttributes;
            if (bIncludeUnixAttrs && (null != comboBoxTemplate1NisDomain.SelectedItem))
            {
                // The group check throws before any Unix property is written.
                if (null == comboBoxTemplate1NisGroup.SelectedItem)
                {
                    throw new Exception("Please select NIS group");
                }

                CurrentNewHire.AD_Include_Unix_Attr = bIncludeUnixAttrs;
                CurrentNewHire.AD_Nis_Domain = (String)comboBoxTemplate1NisDomain.SelectedItem;
                // The maximum UID is refreshed on the cache before the UID for this domain is read
                // from the same cache instance.
                AdDomainCacheFile.getInstance().refreshUnixMaxUID();
                CurrentNewHire.AD_Nis_UID = AdDomainCacheFile.getInstance().DomainConfig.getNisUidNumber(CurrentNewHire.AD_Nis_Domain);
                CurrentNewHire.AD_Nis_LoginShell = textBoxTemplate1NisLoginShell.Text;
                CurrentNewHire.AD_Nis_Home_Directory = expandMacroForField(textBoxTemplate1NisHomeFolder);

                // By this point the domain, UID and login shell are already on the record, so
                // throwing here leaves them set and the GID unset.
                if (String.IsNullOrWhiteSpace(CurrentNewHire.AD_Nis_Home_Directory))
                {
                    throw new Exception("Unix Attribute Home Directory cannot be empty");
                }
                // The GID is looked up by the domain and the selected group name.
                CurrentNewHire.AD_Nis_GidNumber = AdDomainCacheFile.getInstance().DomainConfig.getNisGidNumber(CurrentNewHire.AD_Nis_Domain, (String)comboBoxTemplate1NisGroup.SelectedItem);
            }
        }

        /// <summary>
        /// Runs on the background worker with a HireData argument. It creates the account through
        /// HireProcessor, under an impersonated identity when run-as is enabled. It sets e.Result
        /// to the argument only when a new user was created, so the completion handler sees null on
        /// failure or no creation.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The as cast yields null when the argument is not a HireData.
            HireData myHireData = e.Argument as HireData;
            NotificationMessageStore nstore = new NotificationMessageStore();
            HireProcessor hp = new HireProcessor(myHireData, nstore);
            // The handler is attached before doHire so every progress event from the run reaches
            // the worker and the progress list.
            hp.ProgressUpdateHandler += new HireProgressHandler(hp_ProgressUpdateHandler);
            hp.RunningInUIMode = true;
            WrapperImpersonationContext context = null;
            try
            {
                RunAsConfiguration runAsConfig = PersistSetting.getInstance().RunAsConfig;
                // Impersonation is entered only when run-as is both configured and enabled. The
                // stored password is decrypted just for building the context.
                if (runAsConfig != null && runAsConfig.EnableRunAs)
                {
                    LoggerSimple.LogInfo("AD", "Creating account, running as: " + runAsConfig.UserName);
                    context = new WrapperImpersonationContext(runAsConfig.DomainName, runAsConfig.UserName, Crypto.decrypt(runAsConfig.Password));
                    context.Enter();
                }

                // The per-user message store is keyed by the new sAMAccountName. The running user
                // is recorded after any Enter, so it shows the identity the hire will run under.
                UserNotificationMessageStore userStore = nstore.getUserStore(myHireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName));
                userStore.addNotificationMessage("Running user: " + WindowsIdentity.GetCurrent().Name);
                // Credentials are passed whenever a run-as configuration exists, even with
                // EnableRunAs off. Example: domain CORP and user svc give "CORP\svc", and a null
                // domain gives just "svc". The password is passed as stored, without the decrypt
                // used above.
                if (runAsConfig != null)
                {
                    hp.doHire(runAsConfig.DomainName != null ? runAsConfig.DomainName + "\\" + runAsConfig.UserName : runAsConfig.UserName, runAsConfig.Password, PersistSetting.getInstance().AllowReuseSamAccountName);
                }
                else
                {
                    hp.doHire(null, null, PersistSetting.getInstance().AllowReuseSamAccountName);
                }

                // Impersonation ends right after the hire, so the manager lookup and mail run
                // under the original identity. Nulling the context stops the finally block from
                // leaving a second time.
                if (context != null)
                {
                    context.Leave();
                    context = null;
                }
                // The report and mail are produced only when HireProcessor marked the user as
                // created; otherwise e.Result stays null.
                if (userStore.NewUserCreated)
                {
                    string summary = hp.getSummaryReport(true);
                    string[] respEmail = null;
                    // The manager is found by reading the new user's manager DN, then that
                    // object's mail attribute. If either step returns null, respEmail stays null.
                    if (SmtpBralafen.sendMailToManger())
                    {
                        LoggerSimple.LogInfo("Trying to include manager for email notificaiton");
                        string managerDn = AdUtil.getUserAttrFromSamAccountName("manager", myHireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName));
                        if (managerDn != null)
                        {
                            string managerMailId = AdUtil.getUserAttrFromDN("mail", managerDn);
                            if (managerMailId != null)
                            {
                                respEmail = new string[] { managerMailId };
                                LoggerSimple.LogInfo("Include manager for email notificaiton: " + managerMailId);
                            }
                        }
                    }
                    nstore.sendNotification(respEmail, "Z-Hire account creation report: " + myHireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName),
                        summary, userStore.getSummaryMessage());
                    // The same HireData object is handed back as the result, which signals a
                    // successful creation.
                    e.Result = e.Argument;
                }
            }
            catch (Exception ex)
            {
                // Every exception is caught here, so the worker completes without an Error and
                // with a null Result.
                MessageBox.Show(ex.Message, "Error");
            }
            finally
            {
                // This covers a failure between Enter and the early Leave, so the thread does not
                // stay impersonated.
                if (context != null)
                {
                    context.Leave();
                }
            }
        }

        /// <summary>
        /// Returns the box text unchanged unless a macro definition exists for the box's Name, in
        /// which case the text is expanded through computeMacro.
        /// </summary>
        private string expandMacroForField(TextBox tbox)
        {
            var md = macroManager.getMacroDefinitionByFieldName(tbox.Name);
            if (md == null)
            {
                return tbox.Text;
            }

            return macroManager.computeMacro(tbox.Text);
        }

        /// <summary>
        /// Each entry is prefixed with month-day-year and a 12-hour time with milliseconds and an
        /// AM/PM marker.
        /// </summary>
        public void addProgressEntry(String pr)
        {
            progressEntries.Add(String.Format("{0} {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff tt"), pr));
        }

        public void clearProgressEntries()
        {
            progressEntries.Clear();
        }

        /// <summary>
        /// Raised by HireProcessor on the worker thread during doHire. ReportProgress forwards the
        /// percentage and message to the worker's ProgressChanged event, which needs
        /// WorkerReportsProgress enabled, and the message is also added to the progress list.
        /// </summary>
        private void hp_ProgressUpdateHandler(Object sender, Int32 progress, String message)
        {
            this.backgroundWorker.ReportProgress(progress, message);
            addProgressEntry(message);

        }
    }
}
