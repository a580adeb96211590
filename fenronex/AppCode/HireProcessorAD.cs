/*
 * Creates a new Active Directory user from a NewHire record, then sets up its folders, manager and
 * group memberships. createAdUser is the public entry point. It binds the target OU, then adds and
 * commits a bare user object carrying only its CN and samAccountName. It then passes that same
 * DirectoryEntry through a fixed chain of private setters that fill its property cache, create
 * home and profile folders with ACLs, and look up the manager and groups under the domain root
 * entry. Last, it sets the password and commits everything. Every setter reads the shared
 * currentHire field and logs through LoggerSimple, and progress is reported from 10 to 25.
 */
using System;
using System.Linq;
using System.Text;
using System.Management.Automation;
using System.Windows;
using System.Management.Automation.Runspaces;
using System.DirectoryServices;
using System.IO;
using System.DirectoryServices.AccountManagement;
using System.Security.AccessControl;
using System.DirectoryServices.ActiveDirectory;
using SelvaTor;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.ComponentModel;
using FenroNex.DialogBoxes;

namespace FenroNex.AppCode
{
    /// <summary>
    /// Each instance is tied to one hire, because every step reads the currentHire field rather
    /// than taking the hire as a parameter.
    /// </summary>
    public class HireProcessorAd: AbstractProcessor
    {
        /// <summary>
        /// Both values go into inherited members and nothing is checked here, so a null hire only
        /// fails once createAdUser reads it.
        /// </summary>
        public HireProcessorAd( NewHire hireData, HireProgressHandler updateHandler )
        {
            this.currentHire = hireData;
            ProgressHandler = updateHandler;
        }

        /////////////////////////////////////////
        // Active Directory Processing Section
        /////////////////////////////////////////
        #region ActiveDirectoryAccount

        public void createAdUser()
        {
            LoggerSimple.LogInfo( currentHire.SamAccountName, "Start to create AD user" );
            reportProgress( 10,"Start to create AD user" );
            
            // Without a CN no relative name can be built for the new object, so the method logs
            // and returns before any directory binding happens.
            if (currentHire.CNname == null) { LoggerSimple.LogError("Missing CN for newaccount"); return; }

            this.getDomainDistinguishedName();

                //Get Child name
                using (DirectoryEntry child1 = getChildDirectoryEntry( this.getDomainDistinguishedName() ))
                {

                    // Determine where our user will be created
                    using (DirectoryEntry deNewUserOu = getChildDirectoryEntry(currentHire.ADOU))
                    {

                        // The CN is escaped before use because Children.Add takes a raw relative
                        // name, where a comma as in 'Doe, Jane' would otherwise split it into two
                        // components; the escaped value is written back to currentHire.
                        LoggerSimple.LogInfo(currentHire.SamAccountName, "Satrt to add new user to Active Directory");

                        // normalize CN
                        currentHire.CNname = normalizeCName(currentHire.CNname);
                      
                        // Create account
                        using (DirectoryEntry newUser = deNewUserOu.Children.Add("CN=" + currentHire.CNname, "user"))
                        {
                            

                            // Set SaM Account Name
                            newUser.Properties["samAccountName"].Value = currentHire.SamAccountName;

                            // Save user
                            newUser.CommitChanges();


                            // The commit just above creates the object with only CN and
                            // samAccountName. The object must exist before SetPassword can run,
                            // and the committed samAccountName lets the folder ACL steps resolve
                            // the account while the other properties are still uncommitted.
                            LoggerSimple.LogInfo(currentHire.SamAccountName, "Active Directory account created, GUID: " + newUser.Guid.ToString());
                            reportProgress(12, "setting properties for new AD user");


                            // set properties
                            setNewUserProperties(newUser);

                            // Check if new Home folder is set
                            string HomeDir = setNewUserHomeFolder(newUser);

                            // From here on, Properties.Add and Invoke("Put") only fill the entry's
                            // local property cache. They reach the directory together at the
                            // CommitChanges at the end of setPasswordProperties, so an exception
                            // before then loses all of them.
                            setAccountInfo(newUser);
                            setAddressInfo(newUser);
                            setProfileScriptPath(newUser);
                            setRASInfo(newUser);

                            setEmployeeInfo(newUser);

                            // Enable the AD account by default
                            enableAccount(newUser);

                            // HomeDir is the server path returned by setNewUserHomeFolder, or null
                            // when no home folder was configured, in which case no folder is
                            // created.
                            string HomeFolderPermission_ = currentHire.HomeFolderPermission;
                            // Set Homefolder permissions
                            setHomeFolderPermission(HomeDir, HomeFolderPermission_);
                            createUserProfile();


                            // child1 is bound to the domain root, so the manager and group
                            // searches cover the whole domain rather than only the target OU.
                            reportProgress(20, "Setting AD user manager");
                            // Manger lookup
                            setManager(child1, newUser);

                            setNote(newUser);
                            setPhotoPath(newUser);
                            setUserGroups(child1, newUser);

                            LoggerSimple.LogInfo(currentHire.SamAccountName, "Checking Active Directory Password Policy ");
                            // This runs last because it ends with the second CommitChanges, which
                            // writes every value cached by the setters above.
                            setPasswordProperties(child1, newUser);
                        }

                        reportProgress(25, "Finished AD user creation" );
                    }
                }

        }


        /// <summary>
        /// A null note leaves the info attribute unset; otherwise Put replaces any cached value.
        /// </summary>
        private void setNote(DirectoryEntry newUser)
        {
            // NOTES
            string note_ = currentHire.Notes;
            if (note_ != null) { LoggerSimple.LogInfo( currentHire.SamAccountName, "Setting Active Directory Notes to "+note_); newUser.Invoke("Put", new Object[] { "info", note_ }); }
        }

        /// <summary>
        /// 512 is the normal-account flag on its own, so the disabled bit is cleared and the
        /// account is enabled once committed; any other userAccountControl flags are replaced.
        /// </summary>
        private void enableAccount( DirectoryEntry newUser)
        {
            LoggerSimple.LogInfo( currentHire.SamAccountName, "Setting Active Directory account to Enabled");
            newUser.Invoke("Put", new Object[] { "userAccountControl", 512 });
        }

        /// <summary>
        /// Each employee attribute is added only when its value is non-null; on a freshly created
        /// object Add on the empty multi-valued cache acts as a plain set.
        /// </summary>
        private void setEmployeeInfo( DirectoryEntry newUser )
        {
            if (currentHire.AD_departmentNumber != null)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory departmentNumber to " + currentHire.AD_departmentNumber);
                newUser.Properties["departmentNumber"].Add(currentHire.AD_departmentNumber);
            }
            if (currentHire.AD_division != null)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory division to " + currentHire.AD_division);
                newUser.Properties["division"].Add(currentHire.AD_division);
            }
            if (currentHire.AD_employeeID != null)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory employeeID to " + currentHire.AD_employeeID);
                newUser.Properties["employeeID"].Add(currentHire.AD_employeeID);
            }
            if (currentHire.AD_employeeNumber != null)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory employeeNumber to " + currentHire.AD_employeeNumber);
                newUser.Properties["employeeNumber"].Add(currentHire.AD_employeeNumber);
            }
            if (currentHire.AD_employeeType != null)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory employeeType to " + currentHire.AD_employeeType);
                newUser.Properties["employeeType"].Add(currentHire.AD_employeeType);
            }
            if (currentHire.AD_Webpage != null)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory Webpage to " + currentHire.AD_Webpage);
                newUser.Properties["wWWHomePage"].Add(currentHire.AD_Webpage);
            }
        }

        /// <summary>
        /// Only the exact strings AllowAccess and DenyAccess write msNPAllowDialin; any other value
        /// leaves the attribute absent.
        /// </summary>
        private void setRASInfo(DirectoryEntry newUser)
        {
            // RAS
            if (currentHire.AD_RAS_Radio != null)
            {
                if (currentHire.AD_RAS_Radio == "AllowAccess") { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory msNPAllowDialin to TRUE"); newUser.Properties["msNPAllowDialin"].Add(true); }
                if (currentHire.AD_RAS_Radio == "DenyAccess") { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory msNPAllowDialin to FALSE"); newUser.Properties["msNPAllowDialin"].Add(false); }
            }
        }

        /// <summary>
        /// Only the directory attributes are written here; the profile folder itself is created
        /// later by createUserProfile.
        /// </summary>
        private void setProfileScriptPath(DirectoryEntry newUser)
        {
            // PROFILE AND LOGIN SCRIPT
            if (currentHire.AD_UserProfilePath != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory profilePath to "+currentHire.AD_UserProfilePath); newUser.Properties["profilePath"].Add(currentHire.AD_UserProfilePath); }
            if (currentHire.AD_UserProfileLogonScript != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory ScriptPath to "+currentHire.AD_UserProfileLogonScript); newUser.Properties["ScriptPath"].Add(currentHire.AD_UserProfileLogonScript); }
        }

        private void setAddressInfo( DirectoryEntry newUser)
        {
            //Add Address Info

            string streetAddress_ = currentHire.Street;
            if (streetAddress_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Setting Active Directory streetAddress to "+streetAddress_); newUser.Properties["streetAddress"].Add(streetAddress_); }

            string city_ = currentHire.City;
            if (city_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory City to "+city_); newUser.Properties["l"].Add(city_); }

            // Progress moves to 15 midway through the address fields, between city and country.
            this.reportProgress(15, "Setting AD user properties");
            //@@Set Countr
            Country country = null;
            if (currentHire.Country != null)
            {
                // The hire's Country value is a key into CountryList; when the lookup yields null,
                // none of the three country attributes is written.
                country = CountryList.countryList[currentHire.Country];
                if (country != null)
                {
                    // These three are set together with Value, which replaces rather than appends:
                    // c gets the two-letter code, co the name and countryCode the number as an
                    // int.
                    newUser.Properties["c"].Value = new string[] { country.TwoDigitCode };
                    newUser.Properties["co"].Value = new string[] { country.Name };
                    newUser.Properties["countryCode"].Value = new int[] { country.CodeNumber };
                }
            }

            string state_ = currentHire.State;
            if (state_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory state to "+state_); newUser.Properties["st"].Add(state_); }

            string zip_ = currentHire.Zip;
            if (zip_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory postalCode to "+zip_); newUser.Properties["postalCode"].Add(zip_); }
        }

        private void setAccountInfo(DirectoryEntry newUser)
        {
            //AccountSetings

            bool mustchangepassword_ = currentHire.MustchangePasswordAtNextLogon;
            // pwdLastSet 0 makes the directory demand a new password at the first logon.
            if (mustchangepassword_) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory pwdLastSet to 0"); newUser.Invoke("Put", new Object[] { "pwdLastSet", 0 }); }

            bool expiresradio_ = currentHire.AD_AccountExpiresIsSet;
            DateTime expiredate_ = currentHire.AD_AccountExpiresValue;
            if (expiresradio_)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory AccountExpires to " + expiredate_.Date.ToString());
                // accountExpires holds Windows file time, 100-ns ticks since 1601 in UTC. The
                // value stored is the chosen date moved two days later, so a choice of day D is
                // written as the ticks of day D+2, as a decimal string.
                newUser.Properties["accountExpires"].Value = expiredate_.AddDays(2).ToFileTimeUtc().ToString();
            }
  
        }
    
        /// <summary>
        /// Reads the password policy from the domainDNS object under the root entry, checks the
        /// hire's default password against it, sets a password and commits the account.
        /// </summary>
        private void setPasswordProperties( DirectoryEntry child1,  DirectoryEntry newUser)
        {
            DirectorySearcher search = new DirectorySearcher(child1);
            search.SearchRoot = child1;
            search.Filter = "(objectClass=domainDNS)";
            search.PageSize = 9999999;
            SearchResult result = null;
            //check password policy
            result = search.FindOne();
            Int32 minPassLength = 0;
            int DomainPassComplexityCheck = 0;
            // Missing policy attributes leave the minimum length at 0 and complexity off, so any
            // password then passes.
            if (result.Properties.Contains("minPwdLength"))
            {
                minPassLength = (int)(result.Properties["minPwdLength"][0]);
            }
            if (result.Properties.Contains("pwdProperties"))
            {
                DomainPassComplexityCheck = (int)(result.Properties["pwdProperties"][0]);
            }

            //check chosen password
            string chspasswd = currentHire.DefaultPassword;

            string passsizeok = "yes";
            string passcomok = "yes";
            if (chspasswd.Length < minPassLength) { passsizeok = "no"; }

            // MS document AD password policy - http://technet.microsoft.com/en-us/library/cc786468%28v=ws.10%29.aspx
            if ((DomainPassComplexityCheck & 1) == 1)
            {
                // Bit 1 of pwdProperties is the domain complexity flag. A password then needs at
                // least three of four classes (upper, lower, digit, anything not a letter or
                // digit) and at least six characters: 'abc123' has two classes and fails, 'Abc123'
                // has three and passes, and a space counts as the fourth class.
                int checknumb = 0; string upper = "no"; string lower = "no"; string numb = "no"; string special = "no";
                foreach (char c in chspasswd)
                {
                    if (Char.IsUpper(c))
                    {
                        upper = "yes";
                    }
                } foreach (char c in chspasswd)
                {
                    if (Char.IsLower(c))
                    {
                        lower = "yes";
                    }
                } foreach (char c in chspasswd)
                {
                    if (Char.IsDigit(c))
                    {
                        numb = "yes";
                    }
                } foreach (char c in chspasswd)
                {
                    if (Char.IsLetterOrDigit(c) == false)
                    {
                        special = "yes";
                    }
                }
                if (upper == "yes") { checknumb = checknumb + 1; }
                if (lower == "yes") { checknumb = checknumb + 1; }
                if (numb == "yes") { checknumb = checknumb + 1; }
                if (special == "yes") { checknumb = checknumb + 1; }
                if (checknumb < 3) { passcomok = "no"; }
                if (chspasswd.Length < 6) { passcomok = "no"; }
            }

            LoggerSimple.LogInfo(currentHire.SamAccountName, "Active Directory Password check results - Meet PWD length:"+passsizeok+" Meet PWD complexity:"+passcomok);

            // When either check fails, a fixed fallback password is set in place of the chosen one
            // instead of aborting account creation.
            if (passsizeok == "yes" & passcomok == "yes")
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory password");
                newUser.Invoke("SetPassword", new Object[] { chspasswd });
            }
            else
            {
                LoggerSimple.LogWarn("Password doesn't meet your domain requirements. Password is automatically set to VerycompleX2#");
                chspasswd = "VerycompleX2#";
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory Password");
                newUser.Invoke("SetPassword", new Object[] { chspasswd });
            }

            LoggerSimple.LogInfo(currentHire.SamAccountName, "Commiting all Active Directory changes");
            newUser.CommitChanges();
        }

        /// <summary>
        /// Domain Users is skipped because a new user already belongs to it through its primary
        /// group.
        /// </summary>
        private void setUserGroups( DirectoryEntry child1,  DirectoryEntry newUser)
        {
            //Add Groups
            if (currentHire.Groups != null)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory groups ");
                foreach (string groupname in currentHire.Groups)
                {
                    if (groupname != "Domain Users")
                    {
                        try
                        {
                            LoggerSimple.LogInfo(currentHire.SamAccountName, "Adding user to Active Directory group: " + groupname);

                            DirectorySearcher search = new DirectorySearcher(child1);
                            search.SearchRoot = child1;
                            // The group is matched by cn anywhere under the domain root, and the
                            // name is escaped so parentheses or * match literally instead of
                            // changing the filter.
                            search.Filter = "(&(objectClass=group)(cn=" + escapeLdapFilterValue(groupname) + "))";
                            search.PageSize = 9999999;
                            SearchResult result = null;
                            result = search.FindOne();
                            // When no group matches, result is null and this call throws; the
                            // catch logs it per group, so one bad name does not stop the remaining
                            // groups.
                            DirectoryEntry rootentry = result.GetDirectoryEntry();
                            // ADSI's group Add takes the member's ADsPath and writes the
                            // membership directly, so the group entry needs no CommitChanges.
                            rootentry.Invoke("Add", new Object[] { newUser.Path.ToString() });
                            rootentry.Close();
                        }
                        catch (Exception ex)
                        {
                            LoggerSimple.LogError(currentHire.SamAccountName, "Failed to set groups for user", ex);
                        }
                    }
                }
            }
        }

        private void setPhotoPath(DirectoryEntry newUser)
        {
            // Photo

            if (currentHire.ADPhotoPath != null)
            {
                // The file is read whole and passed through ImageTools, and the same bytes go to
                // both jpegPhoto and thumbnailPhoto. Nothing here catches a read failure, so it
                // propagates out of createAdUser.
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory jpegPhoto and thumbnailPhoto to " + currentHire.ADPhotoPath.ToString());
                // normalize photo
                byte[] imageBits = ImageTools.normalizeJPegImage(File.ReadAllBytes(currentHire.ADPhotoPath.ToString()));

                newUser.Invoke("Put", new Object[] { "jpegPhoto", imageBits }); 
                newUser.Invoke("Put", new Object[] { "thumbnailPhoto", imageBits });
            }
        }

        private void setHomeFolderPermission(string HomeDir, string HomeFolderPermission)
        {
           // Set Home Folder permission
            if (HomeDir != null)
            {
                    string Directory = HomeDir;
                    // Only a folder that does not yet exist is created and given a rule; an
                    // existing folder keeps its current permissions untouched.
                    if (!System.IO.Directory.Exists(Directory))
                    {
                        try
                        {
                            // Permission values other than Modify Access and Full Access create
                            // the folder without adding a rule for the user. Any failure,
                            // including one after the ACL wait loop, is logged so account creation
                            // continues.
                            LoggerSimple.LogInfo (currentHire.SamAccountName, "Creating folder " + Directory);
                            //creates folder
                            System.IO.Directory.CreateDirectory(Directory);
                            // Sets folder premissions
                            if (HomeFolderPermission == "Modify Access") { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Modify permission on folder " + Directory); FolderACLModify(currentHire.SamAccountName, Directory); }
                            if (HomeFolderPermission == "Full Access") { LoggerSimple.LogInfo (currentHire.SamAccountName, "Setting Full permission on folder " + Directory); FolderACLFull(currentHire.SamAccountName, Directory); }
                        }
                        catch (Exception ex)
                        {
                            LoggerSimple.LogError(currentHire.SamAccountName, "Failed to create home directory", ex);
                        }
                    }
            }
        }

        /// <summary>
        /// The server path is returned so setHomeFolderPermission creates the same folder that
        /// homedirectory points to; null means no home folder.
        /// </summary>
        private string setNewUserHomeFolder(DirectoryEntry newUser)
        {
                string HomeDir = currentHire.HomeFolderPathServer;
                if (HomeDir != null)
                {
                    LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory homedirectory to "+HomeDir);
                    newUser.Properties["homedirectory"].Add(HomeDir);
                }
    
                string HomeDrive = currentHire.HomeFolderPathDrive;
                // The drive value may carry the 'System.Windows.Controls.ComboBoxItem: ' prefix
                // that a ComboBoxItem's ToString produces; stripping it leaves only the drive
                // text, such as 'H:'.
                if (HomeDrive != null)
                {
                    //set homedrive
                    HomeDrive = HomeDrive.Replace("System.Windows.Controls.ComboBoxItem: ", "");
                    LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory homedrive to "+HomeDrive);
                    newUser.Properties["homedrive"].Add(HomeDrive);
                }
                return HomeDir;
        }


        /// <summary>
        /// Copies each non-null name, phone and organization field onto its LDAP attribute; null
        /// fields are skipped, so those attributes stay absent.
        /// </summary>
        private void setNewUserProperties(DirectoryEntry newUser)
        {

            LoggerSimple.LogInfo(currentHire.SamAccountName, " Modifying Active Directory account");

            string lastname_ = currentHire.LastName;
            if (lastname_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory sn to "+lastname_); newUser.Properties["sn"].Add(lastname_); }

            string firstname_ = currentHire.FirstName;
            if (firstname_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory givenname to "+firstname_); newUser.Properties["givenname"].Add(firstname_); }

            string initials_ = currentHire.Initials;
            if (initials_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory Initials to "+initials_); newUser.Properties["Initials"].Add(initials_); }

            string displayname_ = currentHire.DisplayName;
            if (displayname_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, " Setting Active Directory DisplayName to "+displayname_); newUser.Properties["displayname"].Add(displayname_); }

            string telephone_ = currentHire.DeskPhone;
            if (telephone_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory telephonenumber to "+telephone_); newUser.Properties["telephonenumber"].Add(telephone_); }

            string mobile_ = currentHire.MobilePhone;
            if (mobile_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory mobile to "+mobile_); newUser.Properties["mobile"].Add(mobile_); }

            string fax_ = currentHire.Fax;
            if (fax_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory Fax to "+fax_); newUser.Properties["facsimileTelephoneNumber"].Add(fax_); }

            string iptelephone_ = currentHire.IPPhone;
            if (iptelephone_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory IP Phone to "+iptelephone_); newUser.Properties["ipPhone"].Add(iptelephone_); }

            string description_ = currentHire.Description;
            if (description_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory description to "+description_); newUser.Properties["description"].Add(description_); }

            string office_ = currentHire.Office;
            if (office_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, " Setting Active Directory Office to "+office_); newUser.Properties["physicaldeliveryofficename"].Add(office_); }

            string department_ = currentHire.Department;
            if (department_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory Department to "+department_); newUser.Properties["department"].Add(department_); }

            string company_ = currentHire.Company;
            if (company_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory company to "+company_); newUser.Properties["company"].Add(company_); }

            //Title can be blank, can't run if title is null
            string title_ = currentHire.Title;
            if (title_ != null) { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory title to "+title_); newUser.Properties["title"].Add(title_); }

            //setting UPN and Display
            _ = currentHire.UPNSuffix;
            string upnaccountname_ = currentHire.UPNname;
            // Unlike the fields above, userPrincipalName is added without a null check.
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory userPrincipalName to " + upnaccountname_); 
            newUser.Properties["userPrincipalName"].Add(upnaccountname_);
        }

        /// <summary>
        /// The manager is matched by samAccountName or display name, and FindOne takes the first
        /// hit when several users share a display name.
        /// </summary>
        private void setManager( DirectoryEntry child1,  DirectoryEntry newUser)
        {
            // Manger lookup
            if (currentHire.Manager != null)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Active Directory manager to " + currentHire.Manager); 
                DirectorySearcher search = new DirectorySearcher(child1); 
                search.SearchRoot = child1; 
                string manager_ = escapeLdapFilterValue(currentHire.Manager);
                search.Filter = "(&(objectClass=user)(|(SamAccountName=" + manager_ + ")(displayname=" + manager_ + ")))"; 
                search.PageSize = 9999999; 
                SearchResult result = null; 
                result = search.FindOne(); 

                if (result != null) 
                {
                    string managerpat = result.Path.ToString(); 
                    if (currentHire.EnvironmentConfig_AD_DCselection == "SpecifyDC") 
                    {
                        string environtConfig_AD_Dc_ = currentHire.EnvironmentConfig_AD_DC.Replace(" ", "");
                        managerpat = managerpat.Replace(environtConfig_AD_Dc_ + "/", ""); 
                    } 
                    managerpat = managerpat.Replace("LDAP://", ""); 
                    newUser.Invoke("Put", new Object[] { "manager", managerpat }); 
                }

                // A missing manager is only logged, so creation goes on without one.
                if (result == null) 
                {
                    LoggerSimple.LogError(currentHire.SamAccountName, "Unable to find Manager in AD. Manager wil not be assigned");
                }
            }
        }

        /// <summary>
        /// The profile folder follows the same rules as the home folder: it is created only when
        /// missing, its rule is chosen by AD_UserProfilePathPermission, and errors are logged.
        /// </summary>
        private void createUserProfile()
        {
                // User Profile folder if specified
               
                if (currentHire.AD_UserProfilePath != null)
                {
                    string FolderLocation = currentHire.AD_UserProfilePath;
                    if (!System.IO.Directory.Exists(FolderLocation))
                    {
                        try
                        {                       
                            LoggerSimple.LogInfo(currentHire.SamAccountName, "Creating folder " + FolderLocation);
                            //creates folder
                            System.IO.Directory.CreateDirectory(FolderLocation);
                            // Sets folder premissions
                            if (currentHire.AD_UserProfilePathPermission == "Modify Access") { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Modify permission on folder " + FolderLocation); FolderACLModify(currentHire.SamAccountName, FolderLocation); }
                            if (currentHire.AD_UserProfilePathPermission == "Full Access") { LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Full permission on folder " + FolderLocation); FolderACLFull(currentHire.SamAccountName, FolderLocation); }
                        }
                        catch (Exception ex)
                        {
                            LoggerSimple.LogError(currentHire.SamAccountName, "Failed to create user profile path.", ex);
                        }
                    }
                }
        }

        #region adHelperFunctions

        private DirectoryEntry getChildDirectoryEntry(string cname)
        {
           if (currentHire.EnvironmentConfig_AD_DCselection == "SpecifyDC") 
           { 
               string environtConfig_AD_Dc_ = currentHire.EnvironmentConfig_AD_DC.Replace(" ", "");
               return new DirectoryEntry("LDAP://" + environtConfig_AD_Dc_ + "/" + cname);
           }
           
           return new DirectoryEntry("LDAP://" + cname);
        }

        // escapes the special chars of a value used inside an LDAP search filter
        private static string escapeLdapFilterValue(string value)
        {
            // Each metacharacter becomes a backslash plus two hex digits, so 'R&D (East)*' becomes
            // 'R&D \28East\29\2a'. Backslash is handled in the same single pass, so added
            // backslashes are never escaped twice. Null passes through unchanged.
            if (value == null) { return value; }
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

        // deals with all the escaped chars in CN names
        private string normalizeCName( string cname ) 
        {
            // Each DN special character gets a backslash, so 'Doe, Jane' becomes 'Doe\, Jane'. No
            // replacement introduces a character that a later one handles, so their order does not
            // matter.
            cname = cname.Replace(",", "\\,");
            cname = cname.Replace("#", "\\#");
            cname = cname.Replace("+", "\\+");
            cname = cname.Replace("<", "\\<");
            cname = cname.Replace(">", "\\>");
            cname = cname.Replace(";", "\\;");
            cname = cname.Replace("=", "\\=");
            return cname;
        }
        /// <summary>
        /// Polls until the new account is visible before building the ACL, since the rule names the
        /// account. The counter starts at 1 and rises on each miss, so after 35 misses of 5 seconds
        /// (about 175 seconds) it gives up and applies the rule anyway.
        /// </summary>
        private void FolderACLModify(string accountName, string folderPath)
        {
            // Check if the account exist before applying folder premissions
            bool ADobjectFound = false; int ADobjectFoundCHECK = 1;
            do
            {
                bool ADobjectFoundResults_ = BelneZo.PreReqCheckTools.CheckifZhireCanSeeADuser(accountName);

                if (ADobjectFoundResults_ == true) { ADobjectFound = true; }
                if (ADobjectFoundResults_ == false) { System.Threading.Thread.Sleep(5000); LoggerSimple.LogInfo(accountName, "Info: SetFolderPermission: AD object NOT found. Sleeping for 5 seconds and will check again. "); ADobjectFoundCHECK = ADobjectFoundCHECK + 1; }
                if (ADobjectFoundCHECK >= 36) { LoggerSimple.LogWarn(accountName, "Error: SetFolderPermission: AD object NOT found. moving on. "); ADobjectFound = true; }
            }
            while (ADobjectFound == false);
            // Two rules give Modify on the folder and everything under it. The first, applied with
            // Set and no inheritance, replaces any rule for this account on the folder itself. The
            // second, added as InheritOnly with container and object inheritance, reaches only
            // subfolders and files.
            FileSystemRights Rights = new FileSystemRights();
            Rights = FileSystemRights.Modify;
            bool isModified = false;
            InheritanceFlags iFlags = new InheritanceFlags();
            iFlags = InheritanceFlags.None;
            // Add Access rule for the inheritance
            FileSystemAccessRule fsaRule = new FileSystemAccessRule(accountName, Rights, iFlags, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
            DirectoryInfo dInfo = new DirectoryInfo(folderPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.ModifyAccessRule(AccessControlModification.Set, fsaRule, out isModified);
            InheritanceFlags iFlags1 = new InheritanceFlags();
            iFlags1 = InheritanceFlags.None;
            iFlags1 = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            FileSystemAccessRule fsaRule1 = new FileSystemAccessRule(accountName, Rights, iFlags1, PropagationFlags.InheritOnly, AccessControlType.Allow);
            dSecurity.ModifyAccessRule(AccessControlModification.Add, fsaRule1, out isModified);
            // Nothing changes on disk until SetAccessControl writes the edited security descriptor
            // back.
            dInfo.SetAccessControl(dSecurity);
        }
        /// <summary>
        /// Uses the same wait loop and two-rule pattern as FolderACLModify but grants FullControl,
        /// and it logs an error rather than a warning when the account never appears.
        /// </summary>
        private void FolderACLFull(string accountName, string folderPath)
        {
            // Check if the account exist before applying folder premissions
            bool ADobjectFound = false; int ADobjectFoundCHECK = 1;
            do
            {
                bool ADobjectFoundResults_ = BelneZo.PreReqCheckTools.CheckifZhireCanSeeADuser(accountName);

                if (ADobjectFoundResults_ == true)
                {
                    ADobjectFound = true;
                }
                if (ADobjectFoundResults_ == false) { System.Threading.Thread.Sleep(5000); LoggerSimple.LogInfo(accountName, "Info: SetFolderPermission: AD object NOT found. Sleeping for 5 seconds and will check again. "); ADobjectFoundCHECK = ADobjectFoundCHECK + 1; }
                if (ADobjectFoundCHECK >= 36) { LoggerSimple.LogError(accountName, "Error: SetFolderPermission: AD object NOT found. moving on. "); ADobjectFound = true; }

            }
            while (ADobjectFound == false);
            FileSystemRights Rights = new FileSystemRights();
            Rights = FileSystemRights.FullControl;
            bool isModified = false;
            InheritanceFlags iFlags = new InheritanceFlags();
            iFlags = InheritanceFlags.None;
            // Add Access rule for the inheritance
            FileSystemAccessRule fsaRule = new FileSystemAccessRule(accountName, Rights, iFlags, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
            DirectoryInfo dInfo = new DirectoryInfo(folderPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.ModifyAccessRule(AccessControlModification.Set, fsaRule, out isModified);
            InheritanceFlags iFlags1 = new InheritanceFlags();
            iFlags1 = InheritanceFlags.None;
            iFlags1 = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            FileSystemAccessRule fsaRule1 = new FileSystemAccessRule(accountName, Rights, iFlags1, PropagationFlags.InheritOnly, AccessControlType.Allow);
            dSecurity.ModifyAccessRule(AccessControlModification.Add, fsaRule1, out isModified);
            dInfo.SetAccessControl(dSecurity);
        }

        #endregion

        #endregion
    }
}
