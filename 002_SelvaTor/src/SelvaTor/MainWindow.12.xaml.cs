/*
 * Copies the hire form's Active Directory, Office 365, remote-desktop and Unix fields into a
 * HireDataAd, writes a readable confirmation summary as it goes, and runs the hire on a
 * BackgroundWorker. getAdHireDataFromUI reads the controls in a fixed order, so a later block can
 * overwrite a value set by an earlier one, and it may throw partway, leaving the target partly
 * filled. BackgroundWorker_DoWork takes the HireData from the DoWork argument, optionally
 * impersonates a configured account, runs HireProcessor and sends the report mail. Progress events
 * from the processor go through hp_ProgressUpdateHandler to both the worker's ReportProgress and
 * the timestamped progressEntries list. macroManager is the shared helper that expands field text
 * for several of these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrareDor.Php;
using BrareDor.Utils;
using BrareDor.ZeroBase.Config.Hire;
using System.ComponentModel;
using BrareDor.ZeroBase;
using BrareDor.ZeroBase.ZHire;
using BrareDor.ZeroBase.Utils;
using BrareDor.ZeroBase.Ident;
using System.Windows.Documents;
using BrareDor.ZeroBase.Config;
using ZNCommon;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
	public partial class MainWindow : Window
	{
        /// <summary>
        /// Fills CurrentNewHire from the form controls and appends "Label: value" lines to
        /// StrBuilderConfirmation. Most fields are copied only when their text is longer than one
        /// character, so a one-character Office such as "A" is skipped, while first name, work
        /// domain, last name, initials, profile path, IP phone and extension attributes need only
        /// one character. Names, domain and SAM account name always go into the confirmation; most
        /// later fields do so only when hireData.ADaccountChecked is true, and some, such as
        /// password, description and webpage, never do. Invalid email, a missing NIS group or an
        /// empty Unix home directory throws an Exception.
        /// </summary>
        private void getAdHireDataFromUI(StringBuilder StrBuilderConfirmation, PersistSetting psetting, HireData hireData,  HireDataAd CurrentNewHire)
        {
            
            // The length test runs on the untrimmed text but the stored value is trimmed, so a
            // field holding only a space passes the test and stores an empty string.
            if (textBoxTemplate1FirstName.Text.Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.FirstName, textBoxTemplate1FirstName.Text.Trim());
                StrBuilderConfirmation.Append("First Name: " + textBoxTemplate1FirstName.Text.Trim()).AppendLine();
            }

            // Work domain is a dedicated property, not an entry in the AD property map, and its
            // trimmed value is shown in the confirmation.
            if (textBoxTemplate1ADDomain.Text.Length > 0)
            {
                CurrentNewHire.WorkDomain = textBoxTemplate1ADDomain.Text.Trim();
                StrBuilderConfirmation.Append("Work Domain: " + CurrentNewHire.WorkDomain).AppendLine();
            }
            if (textBoxTemplate1LastName.Text.Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.LastName, textBoxTemplate1LastName.Text.Trim());
                StrBuilderConfirmation.Append("Last Name: " + textBoxTemplate1LastName.Text.Trim()).AppendLine();
            }
            if (textBoxTemplate1Initials.Text.Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Initials, textBoxTemplate1Initials.Text.Trim());
                StrBuilderConfirmation.Append("Initials: " + textBoxTemplate1Initials.Text.Trim()).AppendLine();
            }
            // The SAM account name needs at least two characters; a single-character entry leaves
            // any earlier value on CurrentNewHire unchanged.
            if (textBoxTemplate1SamAccountName.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.SamAccountName, textBoxTemplate1SamAccountName.Text.Trim());
                StrBuilderConfirmation.Append("SamAccountName: " +
                    textBoxTemplate1SamAccountName.Text.Trim()).AppendLine();
                
            }

            // The display name is stored untrimmed; only the confirmation text is trimmed when it
            // is read back from the property map.
            if (textBoxTemplate1DisplayName.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.DisplayName, textBoxTemplate1DisplayName.Text);
                StrBuilderConfirmation.Append("Display Name: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.DisplayName).Trim()).AppendLine();
                
            }

            // Both display-name blocks write the same DisplayName property, so when both boxes are
            // filled the Office 365 value is the one kept, and the confirmation gets two "Display
            // Name" lines, the second showing the kept value.
            if (textBoxTemplate1Office365DisplayName.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.DisplayName, textBoxTemplate1Office365DisplayName.Text);
                StrBuilderConfirmation.Append("Display Name: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.DisplayName).Trim()).AppendLine();
                
            }


            // From here on, the value is stored on CurrentNewHire whether or not an AD account is
            // requested, but it is only echoed to the confirmation when hireData.ADaccountChecked
            // is true.
            if (textBoxTemplate1EnvironmentConfigADOU.Text.Length > 1)
            {
                CurrentNewHire.ADOU = textBoxTemplate1EnvironmentConfigADOU.Text;
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Organizational Unit: " + CurrentNewHire.ADOU.Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1UPN.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.UPN, textBoxTemplate1UPN.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("UPN Name: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.UPN).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1CN.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.CN, textBoxTemplate1CN.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("CN Name: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.CN).Trim()).AppendLine();
                }
            }
            // This stores the raw profile path text; the macro-computed version assigned further
            // down replaces it whenever the field has more than one character, so the confirmation
            // line here shows the unexpanded text.
            if (textBoxTemplate1ADUserProfilePath.Text.Trim().Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.ProfilePath, textBoxTemplate1ADUserProfilePath.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Profile Path: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.ProfilePath).Trim()).AppendLine();
                }
            }

            // The password is copied only when it has at least two characters and is never written
            // to the confirmation text.
            if (textBoxTemplate1DefaultPassword.Password.Length > 1)
            {
                CurrentNewHire.DefaultPassword = textBoxTemplate1DefaultPassword.Password;
            }
            // IsChecked is a nullable bool; the two separate tests mean an indeterminate (null)
            // check box leaves MustchangePasswordAtNextLogon at whatever value it already had.
            if (checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == true)
            {
                CurrentNewHire.MustchangePasswordAtNextLogon = true;
            }

            if (checkBoxTemplate1MustChangePasswordAtNextLogon.IsChecked == false)
            {
                CurrentNewHire.MustchangePasswordAtNextLogon = false;
            }

            // If neither domain-controller radio button is checked,
            // EnvironmentConfig_AD_DCselection keeps its earlier value.
            if (radioButtonActiveDirectoryDCAutodiscover.IsChecked == true)
            {
                CurrentNewHire.EnvironmentConfig_AD_DCselection = "AutoDiscover";
            }
            if (radioButtonActiveDirectorySpecifyDC.IsChecked == true)
            {
                CurrentNewHire.EnvironmentConfig_AD_DCselection = "SpecifyDC";
            }
            // The specified domain-controller name is copied whenever it has two or more
            // characters, even when the autodiscover option is selected.
            if (textBoxActiveDirectorySpecifyDC.Text.Length > 1)
            {
                CurrentNewHire.EnvironmentConfig_AD_DC = textBoxActiveDirectorySpecifyDC.Text;
            }

            if (textBoxTemplate1Office.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Office, textBoxTemplate1Office.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Office: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.Office).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1Street.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Street, textBoxTemplate1Street.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Street: " + textBoxTemplate1Street.Text.Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1City.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.City, textBoxTemplate1City.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("City: " + textBoxTemplate1City.Text.Trim()).AppendLine();
                }
            }
            if (textBoxTemplate1State.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.State, textBoxTemplate1State.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("State: " + textBoxTemplate1State.Text.Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1ZipCode.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.ZipCode, textBoxTemplate1ZipCode.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Zip Code: " + textBoxTemplate1ZipCode.Text.Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1Fax.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Facsimile, textBoxTemplate1Fax.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Fax: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.Facsimile).Trim()).AppendLine();
                }
            }

            // IP phone accepts a single character, unlike the other phone fields, which need at
            // least two.
            if (textBoxTemplate1IPphone.Text.Length > 0)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.IpPhone, textBoxTemplate1IPphone.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("IPPhone: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.IpPhone).Trim()).AppendLine();
                }
            }

            // The address is validated before it is stored; on failure the box gets focus and the
            // thrown exception ends the method, so no later field is read.
            if (textBoxTemplate1EMail.Text.Length > 1)
            {
                if (!AdUtil.isValidEmailAddress(textBoxTemplate1EMail.Text))
                {
                    textBoxTemplate1EMail.Focus();
                    throw new Exception("Invalid email address: " + textBoxTemplate1EMail.Text);
                }
                CurrentNewHire.setAdProperty(AdUserProperty.Mail, textBoxTemplate1EMail.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EMail: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.Mail).Trim()).AppendLine();
                }
            }

            // Both email blocks write the same Mail property, so a valid Office 365 address
            // replaces the one from the AD email box and the confirmation may list two "EMail"
            // lines.
            if (textBoxTemplate1Office365EMail.Text.Length > 1)
            {
                if (!AdUtil.isValidEmailAddress(textBoxTemplate1Office365EMail.Text))
                {
                    textBoxTemplate1Office365EMail.Focus();
                    throw new Exception("Invalid email address: " + textBoxTemplate1Office365EMail.Text);
                }
                CurrentNewHire.setAdProperty(AdUserProperty.Mail, textBoxTemplate1Office365EMail.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EMail: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.Mail).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1Proxy.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.ProxyAddress, textBoxTemplate1Proxy.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Proxy Address: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.ProxyAddress).Trim()).AppendLine();
                }
            }

            
            // The country combo box item is turned into text with ToString and looked up by that
            // name.
            if (comboBoxTemplate1Country.SelectedItem != null)
            {
                //combo box is bound so it always return one item
                string countryName = comboBoxTemplate1Country.SelectedItem.ToString();
                // Only the country's TwoDigitCode is stored; the name shown in the confirmation is
                // the combo box text.
                Country country = CountryList.getCountryByName(countryName);
                if (country != null)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.CountryCode, country.TwoDigitCode);
                    if (hireData.ADaccountChecked)
                    {
                        StrBuilderConfirmation.Append("Country: " + comboBoxTemplate1Country.SelectedItem.ToString()).AppendLine();
                    }
                }
                else
                {
                    // An unknown country name is only logged at debug level; no country code is
                    // set and the method carries on.
                    LoggerSimple.LogDebug("Invalid country name: " + countryName);
                }
            }
            // Same tri-state handling as the password-change box: a null IsChecked leaves
            // AccountDisabled unchanged.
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

            // Unlike the blocks above, this single assignment treats an indeterminate (null) check
            // box as false.
            CurrentNewHire.UserCannotChangePassword = checkBoxTemplate1ADPasswordUserCannotChange.IsChecked == true;

            // Account expiry has two modes: a fixed date from the date picker, or a number of days
            // counted from now. If neither radio button applies, AD_AccountExpiresIsSet is not
            // touched.
            if (radioTemplate1ExpiraionOnSetDate.IsChecked == true)
            {
                if (datePickerActiveDirectoryAccountExpires.SelectedDate != null)
                {
                    CurrentNewHire.AD_AccountExpiresIsSet = true;
                    //AD seem to use current day, i'am using this hack to set it to the next day
                    CurrentNewHire.AD_AccountExpiresValue = datePickerActiveDirectoryAccountExpires.SelectedDate.Value.AddDays(1);
                }

                // With no date picked, expiry is explicitly turned off even though the fixed-date
                // option is selected.
                if (datePickerActiveDirectoryAccountExpires.SelectedDate == null)
                {
                    CurrentNewHire.AD_AccountExpiresIsSet = false;
                }
            }
            else
            {
                // The days option is used only when its radio button is checked and the text box
                // is not blank or whitespace.
                if (radioTemplate1ExpiraionAfterDays.IsChecked == true && string.IsNullOrWhiteSpace(textBoxTemplate1ExpirationInDays.Text) == false)
                {
                    try
                    {
                        // For example "30" gives DateTime.Now plus 30 days; a negative number
                        // parses too and yields a past date.
                        int v = int.Parse(textBoxTemplate1ExpirationInDays.Text);
                        DateTime expiredOn = DateTime.Now.AddDays(v);
                        CurrentNewHire.AD_AccountExpiresValue = expiredOn;
                        CurrentNewHire.AD_AccountExpiresIsSet = true;
                    }
                    catch (Exception)
                    {
                        // Non-numeric text, a number outside int range, or a day count that pushes
                        // the date out of DateTime range lands here; the user is told, but the
                        // method keeps running and the expiry values stay as they were.
                        MessageBox.Show("Invalid account expiration days");
                        textBoxTemplate1ExpirationInDays.Focus();
                    }
                }
            }

            // Description goes through expandMacroForField, so it is macro-expanded only when a
            // macro definition exists for this text box's name; it is stored but not added to the
            // confirmation.
            string strDesc = expandMacroForField(textBoxTemplate1Description);
            if ( (strDesc.Length > 1))
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Description, strDesc);
            }

            if (textBoxTemplate1Title.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Title, textBoxTemplate1Title.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Title: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.Title).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1DeskPhone.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.TelephoneNumber, textBoxTemplate1DeskPhone.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Desk Phone: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.TelephoneNumber).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1MobilePhone.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Mobile, textBoxTemplate1MobilePhone.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Mobile Phone: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.Mobile).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1ADdepartmentNumber.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.DepartmentNumber, textBoxTemplate1ADdepartmentNumber.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Department Number: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.DepartmentNumber).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1ADdivision.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Division, textBoxTemplate1ADdivision.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Division: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.Division).Trim()).AppendLine();
                }
            }


            if (textBoxTemplate1ADemployeeID.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.EmployeeId, textBoxTemplate1ADemployeeID.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EmployeeID: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.EmployeeId).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1ADemployeeNumber.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.EmployeeNumber, textBoxTemplate1ADemployeeNumber.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EmployeeNumber: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.EmployeeNumber).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1ADemployeeType.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.EmployeeType, textBoxTemplate1ADemployeeType.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("EmployeeType: " + CurrentNewHire.getAdPropertyAsString(AdUserProperty.EmployeeType).Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1Company.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Company, textBoxTemplate1Company.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Company: " + textBoxTemplate1Company.Text.Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1Department.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Department, textBoxTemplate1Department.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Department: " + textBoxTemplate1Department.Text.Trim()).AppendLine();
                }
            }

            // The manager text is stored exactly as typed, with no lookup or validation here.
            if (textBoxTemplate1Manager.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Manager, textBoxTemplate1Manager.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Manager: " + textBoxTemplate1Manager.Text.Trim()).AppendLine();
                }
            }

            if (textBoxTemplate1Notes.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.Info, textBoxTemplate1Notes.Text);
                if (hireData.ADaccountChecked)
                {
                    StrBuilderConfirmation.Append("Notes: " + textBoxTemplate1Notes.Text.Trim()).AppendLine();
                }
            }

            // The selected drive item is cast directly to string, whereas the country and
            // profile-permission combo boxes use ToString.
            if (comboBoxTemplate1HomeFolderDrive.SelectedItem != null)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.HomeDrive, (string) comboBoxTemplate1HomeFolderDrive.SelectedItem);
            }

            
            if (textBoxTemplate1HomeFolderPath.Text.Length > 1)
            {
                // The home folder path is stored after macro computation, so the confirmation
                // below shows the expanded path.
                CurrentNewHire.setAdProperty(AdUserProperty.HomeDirectory, macroManager.computeMacro(textBoxTemplate1HomeFolderPath.Text));
            }
            
            if (textBoxTemplate1ADUserProfilePath.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.ProfilePath, macroManager.computeMacro(textBoxTemplate1ADUserProfilePath.Text));
            }
            // Remote-desktop drive, folder and profile path go into dedicated properties instead
            // of the AD property map and are not listed in the confirmation.
            if (comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem != null)
            {
                CurrentNewHire.RDPHomeFolderDrive = (string)comboBoxTemplate1AdUserRdpHomeFolderDrive.SelectedItem;
            }
            if (textBoxTemplate1AdUserRdpHomeFolderPath.Text.Length > 1)
            {
                CurrentNewHire.RDPHomeFolder = macroManager.computeMacro(textBoxTemplate1AdUserRdpHomeFolderPath.Text);
            }
            if (textBoxTemplate1ADUserRdpProfilePath.Text.Length > 1)
            {
                CurrentNewHire.RDPProfilePath = macroManager.computeMacro(textBoxTemplate1ADUserRdpProfilePath.Text);
            }
            // The home folder line is built from the stored, macro-computed value, and is added
            // only if that value is non-empty.
            if (hireData.ADaccountChecked)
            {
                string homefolderPath = CurrentNewHire.getAdPropertyAsString(AdUserProperty.HomeDirectory);
                if (!string.IsNullOrEmpty(homefolderPath))
                {
                    StrBuilderConfirmation.Append("Home Folder Path: " + homefolderPath.Trim()).AppendLine();
                }
            }

            // Every non-blank entry of the selected-groups list box is collected by its ToString
            // text; blank entries are dropped.
            ArrayList groups = new ArrayList();
            if (listBoxTemplate1AdSelectedGroups.Items != null)
            {
                foreach (var item in listBoxTemplate1AdSelectedGroups.Items)
                {
                    string group = item.ToString();
                    if (string.IsNullOrWhiteSpace(group) == false)
                    {
                        groups.Add(group);
                    }
                }
            }
            // AdGroups is always replaced, so an empty selection clears any groups set earlier on
            // this object.
            CurrentNewHire.AdGroups = groups;

            // The fifteen extension attributes are read only when the persisted setting enables
            // them; each needs just one character and is macro-computed before it is stored.
            if (PersistSetting.getInstance().extensionAttributes)
            {

                if (textBoxTemplate1ADExtensionAttribute1.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute1, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute1.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute2.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute2, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute2.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute3.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute3, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute3.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute4.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute4, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute4.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute5.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute5, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute5.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute6.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute6, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute6.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute7.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute7, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute7.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute8.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute8, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute8.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute9.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute9, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute9.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute10.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute10, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute10.Text));
                }

                if (textBoxTemplate1ADExtensionAttribute11.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute11, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute11.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute12.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute12, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute12.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute13.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute13, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute13.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute14.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute14, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute14.Text));
                }
                if (textBoxTemplate1ADExtensionAttribute15.Text.Length > 0)
                {
                    CurrentNewHire.setAdProperty(AdUserProperty.ExtensionAttribute15, macroManager.computeMacro(textBoxTemplate1ADExtensionAttribute15.Text));
                }

            }


            // CustomAttrbutes is rebuilt from scratch on each call, one entry per
            // CustomAttributeMap pair, with each value macro-computed and the key left as is.
            IEnumerator<KeyValuePair<string, string>> e = CustomAttributeMap.GetEnumerator();
            CurrentNewHire.CustomAttrbutes = new List<KeyValuePair<string, string>>();
            //necessary for the expanded macro to work on the server side.
            while (e.MoveNext())
            {
                string value = MacroManager.getInstance().computeMacro(e.Current.Value);
                KeyValuePair<string, string> kv = new KeyValuePair<string, string>(e.Current.Key, value);
                CurrentNewHire.CustomAttrbutes.Add(kv);
                //nickname is special - backward compatibility
                if(e.Current.Key == "mailNickname")
                {
                    // When a custom "mailNickname" entry exists, any NickName in the AD property
                    // map is removed so the value comes only from the custom attribute list.
                    CurrentNewHire.AdPropertyMap.Remove(AdUserProperty.NickName);
                }
            }

            // Office 365 group selections are gathered the same way as AD groups into a separate
            // list, and Office365Groups is always replaced.
            ArrayList office365Group = new ArrayList();
            if (listBoxTemplate1AdSelectedGroups.Items != null)
            {
                foreach (var item in listBoxTemplate1Office365SelectedGroups.Items)
                {
                    string group = item.ToString();
                    if (string.IsNullOrWhiteSpace(group) == false)
                    {
                        office365Group.Add(group);
                    }
                }
            }
            CurrentNewHire.Office365Groups = office365Group;


            // Home folder and profile permission are copied only when a permission is selected;
            // otherwise the earlier values remain.
            if(comboBoxTemplate1HomeFolderPermission.SelectedItem != null)
            {
                CurrentNewHire.HomeFolderPermission = (string) comboBoxTemplate1HomeFolderPermission.SelectedItem;
            }
            if(comboBoxTemplate1ProfilePermission.SelectedItem != null)
            {
                CurrentNewHire.AD_UserProfilePathPermission = comboBoxTemplate1ProfilePermission.SelectedItem.ToString();
            }
            if (textBoxTemplate1ADPhotoPath.Text.Length > 1)
            {
                CurrentNewHire.ADPhotoPath = textBoxTemplate1ADPhotoPath.Text;
            }

            if (textBoxTemplate1ADUserProfilePath.Text.Length > 1)
            {
                // This runs after the earlier ProfilePath assignments, so whenever the field has
                // more than one character the stored profile path ends up as the computed text.
                CurrentNewHire.setAdProperty(
                    AdUserProperty.ProfilePath, 
                    macroManager.computeMacro(textBoxTemplate1ADUserProfilePath.Text));
            }

            if (textBoxTemplate1ADUserProfileLogonScript.Text.Length > 1)
            {
                CurrentNewHire.setAdProperty(AdUserProperty.ScriptPath, textBoxTemplate1ADUserProfileLogonScript.Text);
            }

            // The RAS setting takes the last checked radio button in this order; if none is
            // checked AD_RAS_Radio is not changed.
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
                CurrentNewHire.setAdProperty(AdUserProperty.WwwHomePage, textBoxTemplate1ADWebpage.Text);
            }

            // Unix attributes are filled only when the persisted setting includes them and an NIS
            // domain is selected; a domain without a group throws before anything is stored.
            bool BoolUnixAttrTab = PersistSetting.getInstance().IncludeUnixAttributes;
            if (BoolUnixAttrTab && comboBoxTemplate1NisDomain.SelectedItem != null )
            {
               if(comboBoxTemplate1NisGroup.SelectedItem == null ) {
                  throw new Exception("Please select NIS group");
                  }
              
               CurrentNewHire.AD_Include_Unix_Attr = BoolUnixAttrTab;
               CurrentNewHire.AD_Nis_Domain = (string)comboBoxTemplate1NisDomain.SelectedItem;

               // The cached maximum UID is refreshed first, so the UID read from the same cache
               // next is based on current data.
               AdDomainCacheFile.getInstance().refreshUnixMaxUID();
               CurrentNewHire.AD_Nis_UID = AdDomainCacheFile.getInstance().DomainConfig.getNisUidNumber(CurrentNewHire.AD_Nis_Domain);

               CurrentNewHire.AD_Nis_LoginShell = textBoxTemplate1NisLoginShell.Text;

                // The Unix home directory is always reassigned from its field and must not be
                // empty or whitespace, otherwise an exception is thrown after the UID has already
                // been assigned.
                CurrentNewHire.AD_Nis_Home_Directory = expandMacroForField(textBoxTemplate1NisHomeFolder);
                //alway overwrite it because unixHomeDirectory is critical field
                if(string.IsNullOrWhiteSpace(CurrentNewHire.AD_Nis_Home_Directory))
                {
                    throw new Exception("Unix Attribute Home Directory cannot be empty");
                }

                // The GID number is looked up from the cached domain configuration using both the
                // NIS domain and the selected group name.
                CurrentNewHire.AD_Nis_GidNumber = AdDomainCacheFile.getInstance().DomainConfig.getNisGidNumber(CurrentNewHire.AD_Nis_Domain, (string)comboBoxTemplate1NisGroup.SelectedItem);
            }



        }

        /// <summary>
        /// Worker-thread body for the hire. It runs HireProcessor, optionally under impersonation,
        /// then mails the summary report when a user was created. Every exception is caught and
        /// shown in a message box, so the worker always completes normally; e.Result holds the
        /// HireData only when a user was created.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is read with an "as" cast, so anything other than a HireData becomes
            // null here.
            HireData hireData = e.Argument as HireData;
            NotificationMessageStore notificationMessageStore = new NotificationMessageStore();
            HireProcessor processor = new HireProcessor(hireData, notificationMessageStore );
            processor.ProgressUpdateHandler += new HireProgressHandler(hp_ProgressUpdateHandler);
            processor.RunningInUIMode = true;
            // A null wic means no impersonation is active; both the normal path and the catch
            // block check this before calling Leave.
            WrapperImpersonationContext wic = null;

            try
            {
                RunAsConfiguration runAsConfig = PersistSetting.getInstance().RunAsConfig;
                // Impersonation starts only when a run-as configuration exists and EnableRunAs is
                // true.
                if (runAsConfig != null && runAsConfig.EnableRunAs )
                {
                    LoggerSimple.LogInfo("AD", "Creating account, running as: " + runAsConfig.UserName);
                    // The stored password is passed through Crypto.decrypt before being given to
                    // the impersonation context.
                    wic = new WrapperImpersonationContext(runAsConfig.DomainName, runAsConfig.UserName, Crypto.decrypt(runAsConfig.Password));
                    wic.Enter();
                }

                // The notification store is keyed by the new user's SAM account name;
                // NewUserCreated on this store is checked below.
                UserNotificationMessageStore userMsgStore = notificationMessageStore.getUserStore(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName) );
                // This runs after impersonation has started, so the recorded name is the
                // impersonated account when run-as is enabled.
                userMsgStore.addNotificationMessage("Running user: " + System.Security.Principal.WindowsIdentity.GetCurrent().Name);

                // Credentials go to doHire whenever a run-as configuration object exists, even
                // when EnableRunAs is false. With domain "D" and user "U" the name becomes "D\U";
                // with a null domain it is just "U". The password is passed as held in the
                // configuration, without the decrypt used above.
                if (runAsConfig != null)
                {
                    processor.doHire(runAsConfig.DomainName != null ? runAsConfig.DomainName+"\\" + runAsConfig.UserName : runAsConfig.UserName, runAsConfig.Password, PersistSetting.getInstance().AllowReuseSamAccountName);
                }
                else
                {
                    processor.doHire(null, null, PersistSetting.getInstance().AllowReuseSamAccountName);
                }

                // Impersonation ends here after the hire. If an exception occurs first, the
                // catch below ends it.
                if (wic != null)
                {
                    wic.Leave();
                    wic = null;
                }
            
                // The report and notification are sent only when the processor marked the user as
                // created.
                if (userMsgStore.NewUserCreated)
                {

                    string summaryReport = processor.getSummaryReport(true);
                    string[] notifyEmail = null;
                    // When manager mail is enabled, the manager's DN is read from the new account
                    // and then that DN's mail attribute; if either lookup gives null, notifyEmail
                    // stays null.
                    if (SmtpBralafen.sendMailToManger())
                    {
                        //send to manager
                        LoggerSimple.LogInfo("Trying to include manager for email notificaiton");
                        string mgrDN = AdUtil.getUserAttrFromSamAccountName("manager", hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName));
                        if (mgrDN != null)
                        {
                            string mgrEMail = AdUtil.getUserAttrFromDN("mail", mgrDN);
                            if (mgrEMail != null)
                            {
                                notifyEmail = new[] { mgrEMail };
                                LoggerSimple.LogInfo("Include manager for email notificaiton: " + mgrEMail);
                            }
                        }

                        
                    }

                    // notifyEmail is null unless a manager address was found; the subject line
                    // carries the SAM account name.
                    notificationMessageStore.sendNotification(
                        notifyEmail,
                        "Z-Hire account creation report: " + hireData.AdHireData.getAdPropertyAsString(AdUserProperty.SamAccountName),
                        summaryReport,
                        userMsgStore.getSummaryMessage());

                    // Success is signalled by copying the argument into e.Result; on every other
                    // path it keeps its default value.
                    e.Result = e.Argument;
                }

            }
            catch (Exception ex)
            {
                // Impersonation is ended here if the exception happened before the normal Leave
                // call.
                if (wic != null)
                {
                    wic.Leave();
                    wic = null;
                }
                // The error is only shown, not rethrown, so the failure does not reach the
                // worker's completion handler as an error.
                MessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Looks up a macro definition by the text box's Name; with none it returns the text
        /// unchanged, otherwise it returns macroManager.computeMacro applied to the text.
        /// </summary>
        private string expandMacroForField(TextBox tbox)
        {
            MacroDefinition md = macroManager.getMacroDefinitionByFieldName(tbox.Name);
            if(md == null)
            {
                //not a macro, return the orig value
                return tbox.Text;
            }
            return macroManager.computeMacro(tbox.Text);
        }
        /// <summary>
        /// Each entry is the current local time formatted month-day-year with a 12-hour clock,
        /// milliseconds and an AM/PM designator, followed by a space and the message.
        /// </summary>
        public void addProgressEntry(string pr)
        {
            progressEntries.Add(string.Format("{0} {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff tt"), pr));
        }
        /// <summary>
        /// Empties the collected progress entries.
        /// </summary>
        public void clearProgressEntries()
        {
            progressEntries.Clear();
        }

        /// <summary>
        /// Called by HireProcessor for each progress step; it forwards progress and message to the
        /// BackgroundWorker through ReportProgress and also keeps the message as a timestamped
        /// entry.
        /// </summary>
        private void hp_ProgressUpdateHandler(object sender, int progress, string message)
        {
            backgroundWorker.ReportProgress(progress, message);
            addProgressEntry(message);
        }
    }
}
