/*
 * Provisions one new user across Active Directory, Exchange, Lync, Office 365 and SalesForce from
 * a single NewHire object, guided by its checkbox flags. doHire runs the steps in a fixed order:
 * optional start script, AD account, mailbox plus an extra SMTP address, Lync and Office 365
 * accounts, optional end script, userAccountControl flags, SalesForce user, then an optional text
 * summary. Progress percentages go out through the progress handler as it goes. Each platform step
 * runs either in a helper processor that gets the same hire and handler, or in a private method
 * here that reads currentHire directly. Directory access goes through getChildDirectoryEntry and
 * getSpecifiedDC, which both follow the hire's choice between a named domain controller and the
 * connected one. Any failure stops the remaining steps, is logged against the SamAccountName and
 * is rethrown as a plain Exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using SelvaTor;
using System.DirectoryServices;
using BelneZo;
using ZTermFunctions;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Web.Services.Protocols;
using System.Xml;
using zsales;


namespace FenroNex.AppCode
{
    /// <summary>
    /// Works on one hire, kept in currentHire. Every step reads that same object, so use one
    /// instance per new user.
    /// </summary>
    public class HireProcessor : AbstractProcessor
    {

        /// <summary>
        /// Subscribers get percentage-and-message updates. Attach them before calling doHire:
        /// doHire copies this delegate into ProgressHandler once at its start and passes that copy
        /// to each helper. Delegates are immutable, so subscriptions added later never reach those
        /// helpers.
        /// </summary>
        public event HireProgressHandler ProgressUpdateHandler;


        public HireProcessor(NewHire hire)
        {
            // All later steps read this object, and the helper processors get the same reference.
            // Its fields must be filled in before doHire runs.
            currentHire = hire;
        }

        public void doHire()
        {

            try
            {
                // Copying here means reportProgress and every helper constructor below use one and
                // the same subscriber list.
                ProgressHandler = this.ProgressUpdateHandler;
                LoggerSimple.LogDebug("start to run hire processor");
                // Reported percentages rise through 5, 6, 30, 55, 80 and 91 as steps are reached.
                // The Lync and Office 365 steps both report 55.
                reportProgress(5, "start new user provisioning");
                // An exact, case-sensitive match on "Start"; any other value skips this. Even on a
                // match, the script runs only if RunCustomScriptChecked is also true, which
                // runCustomScriptAtStart checks.
                if (currentHire.CustomScriptRunAt == "Start")
                {
                    reportProgress(5, "start custom script");
                    runCustomScriptAtStart();
                }

                if (currentHire.ADaccountChecked == true)
                {
                    reportProgress(6, "start AD account creation");
                    // The AD account is created before the mail steps. addAdditionalSmtpAddress
                    // and disableUser later look the account up in the directory, and the SMTP
                    // step throws if it cannot be found.
                    HireProcessorAd newHire = new HireProcessorAd(currentHire, ProgressHandler);
                    newHire.createAdUser();
                }
                
                if (currentHire.ExchangeMailboxChecked == true)
                {
                    // Only "Exchange 2007" and the Exchange_2010 constant create a mailbox. Any
                    // other version value creates none, but the flow still goes on to the extra
                    // SMTP address step below.
                    if (currentHire.ExchangeVersion == "Exchange 2007")
                    {
                        reportProgress(30, "Creating Exchange 2007 mailbox");
                        HireProcessorExchange2007 newHire = new HireProcessorExchange2007(currentHire, ProgressHandler);
                        newHire.createExchange2007Mailbox();
                    }

                    if (currentHire.ExchangeVersion == IdentConstants.Exchange_2010)
                    {
                        reportProgress(30, "Creating Exchange 2010 mailbox");
                        HireProcessorExchange2010 newHire = new HireProcessorExchange2010(currentHire, ProgressHandler);
                        newHire.createExchange2010Mailbox();
                    } 
                    
                    
                    // Still inside the mailbox branch, and placed after mailbox creation. A null
                    // AdditionalSMTPAddress skips it.
                    if (currentHire.AdditionalSMTPAddress != null)
                    {
                        addAdditionalSmtpAddress();
                    }
                   
                }
                // Built outside the if so the summary block below can call generateUserSummaryLync
                // on this same instance. That call is also guarded by LyncAccountChecked.
                HireProcessorLync hireProcessorLync = new HireProcessorLync(currentHire, ProgressHandler);
                if (currentHire.LyncAccountChecked == true)
                {
                    reportProgress(55, "Creating Lync account");
                    hireProcessorLync.createLyncAccount();
                }

                // create Office 365 user account
                if (currentHire.Office365AccountChecked == true)
                {
                    reportProgress(55, "Processing Office 365 account");
                    HireProcessorOffice365 hireProcessorOffice365 = new HireProcessorOffice365(currentHire, ProgressHandler);
                    hireProcessorOffice365.createOffice365Accunt();
                }



                // The end script runs after every account-creation step. It runs before the
                // userAccountControl write and the SalesForce step.
                if (currentHire.CustomScriptRunAt == "End")
                {
                    reportProgress(80, "Check to run end script");
                    runCustomScriptAtEnd();
                }


                //Disable user

                if (currentHire.ADaccountChecked == true)
                {
                    // Despite its name, this writes userAccountControl either way: a disabled
                    // value when AccountDisabled is true, an enabled value when it is false. It
                    // needs the AD account to exist at ADOU under CNname.
                    disableUser();
                    
                }


                // This step does not depend on the AD or mail steps; it only reads SalesForce
                // settings from the hire.
                if (currentHire.SalesForceAccountChecked == true)
                {
                    createSalesForceAccount();
                }

                //generate user summary

                if (currentHire.GenerateUserSummaryChecked == true)
                {
                    // The summary goes to UserSummaryLogger, framed by a blank line and the same
                    // header line at start and end, so each user's block can be found in the log.
                    reportProgress(91, "generating user summary");
                    UserSummaryLogger.Log("");
                    UserSummaryLogger.Log("--------------------- User summary for: " + currentHire.SamAccountName + " ---------------------");

                    if (currentHire.ADaccountChecked == true)
                    {
                        generateUseSummaruAd();
                    }
                    // The mailbox part of the summary runs only for Exchange 2010. It queries that
                    // version's remote PowerShell endpoint on Exchange2010Server.
                    if (currentHire.ExchangeMailboxChecked == true && currentHire.ExchangeVersion == IdentConstants.Exchange_2010)
                    {
                        generateUserSummaryExchange();
                    }
                    if (currentHire.LyncAccountChecked == true)
                    {
                        hireProcessorLync.generateUserSummaryLync();
                    }


                    UserSummaryLogger.Log("--------------------- User summary for: " + currentHire.SamAccountName + " ---------------------");
                    UserSummaryLogger.Log("");
                }
            }
            catch (Exception ex)
            {
                // Any exception from any step lands here and the remaining steps are skipped; this
                // catch does no rollback of what was already created. The full exception goes to
                // the log, and the caller gets a new Exception with only the message text and a
                // pointer to the log.
                LoggerSimple.LogError(currentHire.SamAccountName, "Failed to create new account", ex);
                throw new Exception(ex.Message + " Please see log file for more information.");
            }
        }

        

        /// <summary>
        /// Runs the configured PowerShell script before any account is created. It does nothing
        /// unless RunCustomScriptChecked is true, and it reports progress 8 and then 10 around the
        /// run.
        /// </summary>
        private void runCustomScriptAtStart()
        {

            if (currentHire.RunCustomScriptChecked == true)
            {
               reportProgress(8, "Start to run custom script");
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Running custom start script …");
                string scriptPath = currentHire.PowerShellScriptPath;
                string scriptargument = currentHire.ScriptArgument;
                // myscript is used only for the log line; the runner gets path and argument
                // separately. For example, path C:\s\a.ps1 with argument -Name x logs as
                // "C:\s\a.ps1 -Name x". A null argument logs just the path.
                string myscript = scriptPath;
                if (scriptargument != null)
                {
                    myscript = scriptPath + " " + scriptargument;
                }

                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Script command is " + myscript);
                CustomScriptSystem.RunCustomPSscriptInteractive(scriptPath, scriptargument);
                reportProgress(10, "Finished running custom script");
            }
        }

        private void generateUserSummary()
        {
            
        }
        /// <summary>
        /// Asks PreReqCheckTools for the connected domain controller only on the first call. The
        /// name is kept in currentConnectedDC, so later calls on this instance reuse it without
        /// another lookup.
        /// </summary>
        private string getCurrentConnectedDC()
        {
            if (currentConnectedDC == null)
            {
                currentConnectedDC = PreReqCheckTools.GetCurrentConnectedDC();
            }
            return currentConnectedDC;
        }
        /// <summary>
        /// Opens a remote PowerShell session to the Exchange 2010 server and runs Get-Mailbox for
        /// the hire's UPN. It writes WindowsEmailAddress and EmailAddresses into the user summary.
        /// A missing mailbox is logged as an error but does not stop the summary.
        /// </summary>
        private void generateUserSummaryExchange()
        {
            

            // No explicit credential is given. Authentication is set to Kerberos below and relies
            // on the identity the process runs under.
            PSCredential credential = null;
            string exchangeServer = currentHire.Exchange2010Server;
            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + exchangeServer + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
            // Certificate authority, common-name and revocation checks are all turned off for this
            // connection.
            connectionInfo.SkipCACheck = true;
            connectionInfo.SkipCNCheck = true;
            connectionInfo.SkipRevocationCheck = true;

            Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Exchange: Opening connection");
            runspace.Open();
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Exchange: Connection open. ");

            Command cmd = new Command("Get-Mailbox");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            // Pins the query to one domain controller: either the configured one or the cached
            // connected one from getCurrentConnectedDC.
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            Pipeline pipeLine = runspace.CreatePipeline();
            pipeLine.Commands.Add(cmd);
            // The helper's result is checked for null as well as for an empty collection below.
            Collection<PSObject> user = AdUtil.invokePipeLine(pipeLine); 
            if (user != null)
            {
                foreach (PSObject psObject in user)
                {
                    UserSummaryLogger.Log("WindowsEmailAddress: " + psObject.Properties["WindowsEmailAddress"].Value.ToString());
                    UserSummaryLogger.Log("EmailAddresses: " + psObject.Properties["EmailAddresses"].Value.ToString());
                }
            }
            // This branch logs an error without throwing, so the AD and Lync parts of the summary
            // still run.
            if (user == null || user.Count == 0)
            {
                LoggerSimple.LogError(currentHire.SamAccountName, "Error: Exchange: Cannot find user in Exchange for User summary generation ");
            }
            // The pipeline is disposed before the runspace is closed. Both run only at the end of
            // the normal path.
            pipeLine.Dispose();
            runspace.Close();
        }

        /// <summary>
        /// Returns the DC name for cmdlets that need one. An exact "SpecifyDC" choice returns the
        /// configured name with all spaces removed, so "dc 01.corp.local" becomes
        /// "dc01.corp.local". Any other value falls back to the cached connected DC.
        /// </summary>
        private string getSpecifiedDC()
        {
            if (currentHire.EnvironmentConfig_AD_DCselection == "SpecifyDC")
            {
                return currentHire.EnvironmentConfig_AD_DC.Replace(" ", "");
            }
            else
            {
                return getCurrentConnectedDC();
            }
        }

        /// <summary>
        /// Finds the hire's account by SamAccountName under the domain root and logs its main
        /// attributes and group names into the user summary. If the account is missing, it logs one
        /// "not found" line instead and does not throw.
        /// </summary>
        private void generateUseSummaruAd()
        {
            string domain = getDomainDistinguishedName();
            // Binding goes through getChildDirectoryEntry, so the search runs against the
            // configured DC when one is specified.
            DirectoryEntry searchRoot = getChildDirectoryEntry(getDomainDistinguishedName());
            DirectorySearcher selector = new DirectorySearcher(searchRoot);
            SearchResult userResult = null;
            // The name is escaped before it goes into the filter. SamAccountName "j(doe" gives
            // "(&(objectClass=user)(SamAccountName=j\28doe))".
            selector.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(currentHire.SamAccountName) + "))";
            selector.PageSize = 999999;
            selector.CacheResults = false;
            // FindOne returns the first match or null. Result caching is off, so the entry
            // reflects the directory as it is now.
            userResult = selector.FindOne();

            if (userResult != null)
            {
                DirectoryEntry de = userResult.GetDirectoryEntry();
               

                //SamAccountName
                if (de.Properties["SamAccountName"].Value != null)
                {
                    UserSummaryLogger.Log("SamAccountName: " + de.Properties["SamAccountName"][0].ToString());
                }
            

            
            //UPN
                if (de.Properties["userPrincipalName"].Value != null)
                {
                    UserSummaryLogger.Log("UPNs: " + de.Properties["userPrincipalName"][0].ToString());
                }

                //Password
                UserSummaryLogger.Log("Password: " + currentHire.DefaultPassword);

                //DisplayName
                if (de.Properties["displayName"].Value != null)
                {
                    UserSummaryLogger.Log("DisplayName: " + de.Properties["displayName"][0].ToString());
                }

                //GivenName
                if (de.Properties["givenName"].Value != null)
                {
                    UserSummaryLogger.Log("Firstname: " + de.Properties["givenName"][0].ToString());
                }

                //LastName
                if (de.Properties["sn"].Value != null)
                {
                    UserSummaryLogger.Log("Lastname: " + de.Properties["sn"][0].ToString());
                }

                //TelephoneNumber
                if (de.Properties["telephonenumber"].Value != null)
                {
                    UserSummaryLogger.Log("Telephone Number: " + de.Properties["telephonenumber"][0].ToString());
                }

                //Title
                if (de.Properties["title"].Value != null)
                {
                    UserSummaryLogger.Log("Title: " + de.Properties["title"][0].ToString());
                }

                //Department
                if (de.Properties["department"].Value != null)
                {
                    UserSummaryLogger.Log("Department: " + de.Properties["department"][0].ToString());
                }

                //HomeDirDriveLetter
                if (de.Properties["homedrive"].Value != null)
                {
                    UserSummaryLogger.Log("Home folder drive: " + de.Properties["homedrive"][0].ToString());
                }

                //HomedirectoryPath
                if (de.Properties["homedirectory"].Value != null)
                {
                    UserSummaryLogger.Log("Home folder path: " + de.Properties["homedirectory"][0].ToString());
                }





                //check for group membership
                if (de.Properties["memberOf"] != null)
                {
                    CollectionBase memberOfCol = de.Properties["memberOf"];
                    foreach (string o in memberOfCol)
                    {
                        // Each memberOf value is a group DN. It is bound separately, one extra
                        // LDAP bind per group, to read its short cn for the log line.
                        DirectoryEntry group2Add = getChildDirectoryEntry(o);
                        string gname = group2Add.Properties["cn"][0].ToString();
                        UserSummaryLogger.Log("MemberOf : " + gname);
                    }
                }
            }

            // The summary records the missing account and carries on; nothing is thrown.
            if (userResult == null)
            {

                UserSummaryLogger.Log("User not found in AD: " + currentHire.SamAccountName);
            }
        }

        /// <summary>
        /// Logs in to the SalesForce SOAP API with admin credentials and builds one User record
        /// from the hire's settings, adding each field as an XML element. It creates the record,
        /// throws on any save error, and can then set an initial password. SOAP errors after login
        /// come back wrapped in a plain Exception.
        /// </summary>
        private void createSalesForceAccount()
        {
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Creating SalesForce User");

            string userName = currentHire.EnvironmentConfig_SalesForce_AdminUserName;
            // The SOAP login takes the password and security token joined together. Spaces are
            // stripped from both first, so "pa ss" plus "TOK 1" becomes "passTOK1".
            string passwordAndToken = currentHire.EnvironmentConfig_SalesForce_AdminPassword.Replace(" ", "") + currentHire.EnvironmentConfig_SalesForce_AdminSecurityToken.Replace(" ", "");
            SforceService binding = new SforceService();
            // The timeout is in milliseconds, so 60000 allows each call 60 seconds.
            binding.Timeout = 60000;
            LoginResult lr = null;
            try
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Connecting to SalesForce");
                
                    lr = binding.login(userName, passwordAndToken);
                
            }
            catch (SoapException ex)
            {
                LoggerSimple.LogError(currentHire.SamAccountName, "Failed to create salsforce account", ex);
                // A failed login is logged against the hire and passed on to doHire's catch.
                throw ex;
            }

            // An expired admin password stops the method before any record is created.
            if (lr.passwordExpired)
            {
                throw new Exception("An error has occurred. Your password has expired.");
            }

            // Later calls must go to the server URL returned by login, not the login endpoint.
            // Both this URL and the session header below must be set before create, query or
            // setPassword.
            binding.Url = lr.serverUrl;

            //Session id is used for authentication on the subsequent service calls.
            binding.SessionHeaderValue = new SessionHeader();
            binding.SessionHeaderValue.sessionId = lr.sessionId;

            try
            {

                //Create a new user object and assign the values


                sObject sObj = new sObject();
                // Each XmlElement becomes one field of the User record; the element name is the
                // API field name and InnerText its value. Fields left out keep the server-side
                // default or fail the server's required-field check.
                System.Collections.Generic.List<XmlElement> sObjList = new System.Collections.Generic.List<XmlElement>();
                

                XmlDocument xmlDoc = new XmlDocument();
                XmlElement xmlEl = null;

                //Use XmlDocument's CreateElement method to create nodes that can be added to 
                //the user elements list

                //Users Alias -required
                if (currentHire.UserConfig_SalesForce_AliasFormat == IdentConstants.SalesForce_AliasFormat_Custom)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Alias to " + currentHire.UserConfig_SalesForce_Alias);
                    xmlEl = xmlDoc.CreateElement("Alias");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Alias;
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_AliasFormat == IdentConstants.SalesForce_AliasFormat_Use_SamAccountName)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Alias to " + currentHire.SamAccountName);
                    xmlEl = xmlDoc.CreateElement("Alias");
                    xmlEl.InnerText = currentHire.SamAccountName;
                    sObjList.Add(xmlEl);
                }

                //Contact Email -required
                if (currentHire.UserConfig_SalesForce_Email != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Email to " + currentHire.UserConfig_SalesForce_Email);
                    xmlEl = xmlDoc.CreateElement("Email");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Email;
                    sObjList.Add(xmlEl);
                }

                //Contact Username -required
                if (currentHire.UserConfig_SalesForce_Username != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Username to " + currentHire.UserConfig_SalesForce_Username);
                    xmlEl = xmlDoc.CreateElement("Username");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Username;
                    sObjList.Add(xmlEl);
                }

                //Contact Nickname 
                if (currentHire.UserConfig_SalesForce_CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Custom")
                {
                    if (currentHire.UserConfig_SalesForce_CommunityNickname != null)
                    {
                        SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user CommunityNickname to " + currentHire.UserConfig_SalesForce_CommunityNickname);
                        xmlEl = xmlDoc.CreateElement("CommunityNickname");
                        xmlEl.InnerText = currentHire.UserConfig_SalesForce_CommunityNickname;
                        sObjList.Add(xmlEl);
                    }
                }
                if (currentHire.UserConfig_SalesForce_CommunityNicknameFormat == "System.Windows.Controls.ComboBoxItem: Use SamAccountName/unique username_CompanyName")
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user CommunityNickname to " + currentHire.SamAccountName + "_" + currentHire.UserConfig_SalesForce_Company);
                    xmlEl = xmlDoc.CreateElement("CommunityNickname");
                    // SamAccountName "jdoe" with company "Acme" gives the nickname "jdoe_Acme".
                    xmlEl.InnerText = currentHire.SamAccountName + "_" + currentHire.UserConfig_SalesForce_Company;
                    sObjList.Add(xmlEl);
                }

                //Contact EmployeeNumber 
                if (currentHire.UserConfig_SalesForce_EmployeeNumber != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user EmployeeNumber to " + currentHire.UserConfig_SalesForce_EmployeeNumber);
                    xmlEl = xmlDoc.CreateElement("EmployeeNumber");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_EmployeeNumber;
                    sObjList.Add(xmlEl);
                }

                //Contact Extension -required
                if (currentHire.UserConfig_SalesForce_PhoneExtension != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Phone Extension to " + currentHire.UserConfig_SalesForce_PhoneExtension);
                    xmlEl = xmlDoc.CreateElement("Extension");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_PhoneExtension;
                    sObjList.Add(xmlEl);
                }

                //Contact FirstName -required
                if (currentHire.FirstName != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user FirstName to " + currentHire.FirstName);
                    xmlEl = xmlDoc.CreateElement("FirstName");
                    xmlEl.InnerText = currentHire.FirstName;
                    sObjList.Add(xmlEl);
                }

                //Contact LastName -required
                if (currentHire.LastName != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user LastName to " + currentHire.LastName);
                    xmlEl = xmlDoc.CreateElement("LastName");
                    xmlEl.InnerText = currentHire.LastName;
                    sObjList.Add(xmlEl);
                }

                //Contact Title 
                if (currentHire.Title != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Title to " + currentHire.Title);
                    xmlEl = xmlDoc.CreateElement("Title");
                    xmlEl.InnerText = currentHire.Title;
                    sObjList.Add(xmlEl);
                }

                //Contact Phone -required
                if (currentHire.DeskPhone != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Phone to " + currentHire.DeskPhone);
                    xmlEl = xmlDoc.CreateElement("Phone");
                    xmlEl.InnerText = currentHire.DeskPhone;
                    sObjList.Add(xmlEl);
                }

                //Contact Mobile
                if (currentHire.MobilePhone != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user MobilePhone to " + currentHire.MobilePhone);
                    xmlEl = xmlDoc.CreateElement("MobilePhone");
                    xmlEl.InnerText = currentHire.MobilePhone;
                    sObjList.Add(xmlEl);
                }

                //Contact CompanyName -required
                if (currentHire.UserConfig_SalesForce_Company != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user CompanyName to " + currentHire.UserConfig_SalesForce_Company);
                    xmlEl = xmlDoc.CreateElement("CompanyName");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Company;
                    sObjList.Add(xmlEl);
                }

                //Contact Department 
                if (currentHire.UserConfig_SalesForce_Department != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Department to " + currentHire.UserConfig_SalesForce_Department);
                    xmlEl = xmlDoc.CreateElement("Department");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Department;
                    sObjList.Add(xmlEl);
                }

                //Contact Division
                if (currentHire.UserConfig_SalesForce_Division != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Division to " + currentHire.UserConfig_SalesForce_Division);
                    xmlEl = xmlDoc.CreateElement("Division");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Division;
                    sObjList.Add(xmlEl);
                }

                //Contact Role
                if (currentHire.UserConfig_SalesForce_Role != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user UserRoleID to " + currentHire.UserConfig_SalesForce_Role);
                    xmlEl = xmlDoc.CreateElement("UserRoleId");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Role;
                    sObjList.Add(xmlEl);
                }

                //Contact ProfileID -required
                if (currentHire.UserConfig_SalesForce_Profile != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user ProfileId to " + currentHire.UserConfig_SalesForce_Profile);
                    xmlEl = xmlDoc.CreateElement("ProfileId");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Profile;
                    sObjList.Add(xmlEl);
                }

                //Contact Active -true/false - required
                if (currentHire.UserConfig_SalesForce_ActiveUser == true)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user IsActive to true");
                    xmlEl = xmlDoc.CreateElement("IsActive");
                    xmlEl.InnerText = "true";
                    sObjList.Add(xmlEl);
                }

                if (currentHire.UserConfig_SalesForce_ActiveUser == false)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user IsActive to false");
                    xmlEl = xmlDoc.CreateElement("IsActive");
                    xmlEl.InnerText = "false";
                    sObjList.Add(xmlEl);
                }

                //Contact EmailEncodingKey-required
                SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user EmailEncoding to " + currentHire.UserConfig_SalesForce_EmailEncoding.Replace("System.Windows.Controls.ComboBoxItem: ",""));
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Unicode (UTF-8)")
                {
               
                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "UTF-8";
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: General US & Western Europe (ISO-8859-1, ISO-LATIN-1)")
                {
                   
                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "ISO-8859-1";
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (Shift-JIS)")
                {
                    
                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "Shift-JIS";
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (EUC)")
                {
                    
                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "EUC";
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Korean (ks_c_5601-1987)")
                {
                    
                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "ks_c_5601-1987";
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Traditional Chinese (Big5)")
                {
                    
                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "Big5";
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Simplified Chinese (GB2312)")
                {
                    
                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "GB2312";
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Traditional Chinese Hong Kong (Big5-HKSCS)")
                {

                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "Big5-HKSCS";
                    sObjList.Add(xmlEl);
                }
                if (currentHire.UserConfig_SalesForce_EmailEncoding == "System.Windows.Controls.ComboBoxItem: Japanese (Shift-JIS_2004)")
                {
                    
                    xmlEl = xmlDoc.CreateElement("EmailEncodingKey");
                    xmlEl.InnerText = "Shift-JIS_2004";
                    sObjList.Add(xmlEl);
                }


                //Contact Street
                if (currentHire.UserConfig_SalesForce_Street != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Street to " + currentHire.UserConfig_SalesForce_Street);
                    xmlEl = xmlDoc.CreateElement("Street");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Street;
                    sObjList.Add(xmlEl);
                }

                //Contact City
                if (currentHire.UserConfig_SalesForce_City != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user City to " + currentHire.UserConfig_SalesForce_City);
                    xmlEl = xmlDoc.CreateElement("City");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_City;
                    sObjList.Add(xmlEl);
                }

                //Contact State
                if (currentHire.UserConfig_SalesForce_State != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user State to " + currentHire.UserConfig_SalesForce_State);
                    xmlEl = xmlDoc.CreateElement("State");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_State;
                    sObjList.Add(xmlEl);
                }

                //Contact Zip
                if (currentHire.UserConfig_SalesForce_Zip != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Zip code to " + currentHire.UserConfig_SalesForce_Zip);
                    // The hire's Zip setting is sent as the PostalCode field.
                    xmlEl = xmlDoc.CreateElement("PostalCode");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Zip;
                    sObjList.Add(xmlEl);
                }

                //Contact Country name 
                if (currentHire.UserConfig_SalesForce_Country != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Country to " + currentHire.UserConfig_SalesForce_Country);
                    xmlEl = xmlDoc.CreateElement("Country");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_Country;
                    sObjList.Add(xmlEl);
                }

                //Contact Federation ID 
                if (currentHire.UserConfig_SalesForce_FederationID != null)
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user FederationID to " + currentHire.UserConfig_SalesForce_FederationID);
                    xmlEl = xmlDoc.CreateElement("FederationIdentifier");
                    xmlEl.InnerText = currentHire.UserConfig_SalesForce_FederationID;
                    sObjList.Add(xmlEl);
                }

                //Contact TimeZone - required
                SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user TimeZone to " + currentHire.UserConfig_SalesForce_TimeZone.Replace("System.Windows.Controls.ComboBoxItem: ", ""));
                // UserConfig_SalesForce_TimeZone must not be null, for the same reason as the
                // encoding log line. The key is the text inside the last pair of brackets. For
                // example, "(GMT-08:00) Pacific Standard Time (America/Los_Angeles)" gives
                // "America/Los_Angeles".
                string tz = currentHire.UserConfig_SalesForce_TimeZone;
                int pos1 = tz.LastIndexOf('(');
                int pos2 = tz.LastIndexOf(')');
                // Both brackets must be present, and "(" must not be the first character. Without
                // a matching pair, only a warning is logged and no TimeZoneSidKey is sent.
                if (pos1 > 0 && pos2 > 0)
                {
                    // The start is one past "(" and the length runs up to ")". With "(" at 10 and
                    // ")" at 30, this takes 19 characters from index 11.
                    tz = tz.Substring(pos1 + 1, pos2 - pos1 - 1);
                    
                        xmlEl = xmlDoc.CreateElement("TimeZoneSidKey");
                        xmlEl.InnerText = tz;
               
                        sObjList.Add(xmlEl);
                }
                else
                {
                    LoggerSimple.LogWarn(currentHire.SamAccountName,"Invalid time zone: " + currentHire.UserConfig_SalesForce_TimeZone);
                }
                    

                //Contact Locale -keep default value if locale is not defined
                SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Locale to " + currentHire.UserConfig_SalesForce_Locale);
                string locale = currentHire.UserConfig_SalesForce_Locale;

                // A null locale gives -1 for both positions, so the block is skipped and the
                // server keeps its default locale.
                pos1 = locale != null ? locale.LastIndexOf('(') : -1;
                pos2 = locale != null ? locale.LastIndexOf(')') : -1;
                if (pos1 > 0 && pos2 > 0)
                {
                   // The lookup uses the whole display string, not the bracketed part. A null
                   // entry logs an error and leaves out LocaleSidKey.
                   string strLocale = LocaleList.localeMap[locale];
               
                    if (strLocale == null)
                    {
                        LoggerSimple.LogError(currentHire.SamAccountName, "Invalid Locale: " + currentHire.UserConfig_SalesForce_Locale);
                    }
                    else
                    {
                        xmlEl = xmlDoc.CreateElement("LocaleSidKey");
                        xmlEl.InnerText = strLocale;
                        sObjList.Add(xmlEl);
                    }
                }



                //Contact Language -keep default value if language is not defined
                SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting SalesForce user Language to " + currentHire.UserConfig_SalesForce_Language);
                // Unlike the locale, there is no null or bracket check first; the display string
                // goes straight in as the map key. A null result logs an error and adds no
                // element.
                string strLang = LanguageList.languageMap[currentHire.UserConfig_SalesForce_Language];

                    if (strLang == null)
                    {
                        LoggerSimple.LogError(currentHire.SamAccountName, "invalid language: " + currentHire.UserConfig_SalesForce_Language);
                    }
                    else
                    {
                        xmlEl = xmlDoc.CreateElement("LanguageLocaleKey");
                        xmlEl.InnerText = strLang;
                        sObjList.Add(xmlEl);
                    }
                

                // For German this adds a further LanguageLocaleKey element with "de", after the
                // one the map lookup may already have added.
                if (currentHire.UserConfig_SalesForce_Language == "System.Windows.Controls.ComboBoxItem: German")
                {
                    
                    xmlEl = xmlDoc.CreateElement("LanguageLocaleKey");
                    xmlEl.InnerText = "de";
                    sObjList.Add(xmlEl);
                }

                // The record is typed as User and carries every collected element. Because only
                // one record is sent, create returns one SaveResult.
                sObj.type = "User";
                sObj.Any = sObjList.ToArray();
                sObject[] records = new sObject[] { sObj };

                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Creating SalesForce User");
                    SaveResult[] saveResults = binding.create(records);


                //Check the returned results for any errors
                for (int j = 0; j < saveResults.Length; j++)
                {
                    if (saveResults[j].success)
                    {
                        
                        SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "A SalesForce user was created with an ID of: " + saveResults[j].id);
                    }
                    else
                    {
                        //there were errors during the create call, go through the errors array
                        //and collect them
                        string errorMsg = "";
                        for (int i = 0; i < saveResults[j].errors.Length; i++)
                        {
                            Error err = saveResults[j].errors[i];
                            errorMsg += string.Format("SalesForce user Errors were found on item {0}. Error code: {1}, Error Message: {2}",j.ToString(), err.statusCode.ToString(), err.message);
                            errorMsg += "\r\n";
                        }
                        LoggerSimple.LogError(errorMsg);
                        throw new Exception(errorMsg);
                    }

                }

                // The password is set only when the setting asks for a default password, the
                // password is longer than one character, and ActiveUser is true. Otherwise the
                // user keeps whatever the server assigns.
                if (currentHire.UserConfig_SalesForce_PasswordSetting == "System.Windows.Controls.ComboBoxItem: Set Default Password")
                {
                    SelvaTor.LoggerSimple.LogInfo(currentHire.SamAccountName, "Setting Password for SalesForce user");
                    if (currentHire.UserConfig_SalesForce_Password.Length > 1 && currentHire.UserConfig_SalesForce_ActiveUser == true)
                    {

                        QueryResult qr = null;
                        binding.QueryOptionsValue = new QueryOptions();
                        // The batch size is set explicitly, although the query below is expected
                        // to return a single row.
                        binding.QueryOptionsValue.batchSize = 250;
                        binding.QueryOptionsValue.batchSizeSpecified = true;


                        string searchTerm = "SELECT Id FROM User WHERE username = '" + currentHire.UserConfig_SalesForce_Username.Replace(" ","").Replace("\\", "\\\\").Replace("'", "\\'")  + "'";

                        //Make the query call and get back the qr
                        qr = binding.query(searchTerm);

                        // The first row is taken as the user just created. Id is the only selected
                        // field, so the first element of Any holds its value.
                        sObject sobj = qr.records[0];
                        string userId = sobj.Any[0].InnerText;
                        try
                        {
                            binding.setPassword(userId, currentHire.UserConfig_SalesForce_Password);
                        }
                        catch (SoapException ex)
                        {
                            LoggerSimple.LogError(currentHire.SamAccountName, "An unexpected error has occurred", ex);
                            // A failed setPassword is logged and rethrown with the SOAP message
                            // and stack trace in the text.
                            throw new Exception("An unexpected error has occurred: " + ex.Message + "\n" + ex.StackTrace);

                        }
                        }

                }

            }
            catch (SoapException ex)
            {
                // The SOAP message and stack trace are wrapped into a plain Exception. Non-SOAP
                // exceptions, such as the save-error one thrown above, pass through unchanged to
                // doHire.
                throw new Exception("SalesForce user. An unexpected error has occurred: " + ex.Message + " Stack trace: " + ex.StackTrace);
            }
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Complete creating SalesForce User");
        }

        /// <summary>
        /// Binds straight to "CN=&lt;CNname&gt;,&lt;ADOU&gt;", so both must match where the account
        /// was created. It writes userAccountControl in the local cache with Put: 512 is a normal
        /// account, 2 adds "disabled" and 65536 adds "password never expires". A later Put
        /// overrides an earlier one, and CommitChanges sends the final value once.
        /// </summary>
        private void disableUser()
        {

            string userDN = currentHire.ADOU;
            DirectoryEntry user = getChildDirectoryEntry("CN=" + currentHire.CNname + "," + userDN);
            bool isEnabled = currentHire.AccountDisabled;
            if (isEnabled == true)
            {
                // 514 = 512 + 2, a normal account that is disabled.
                user.Invoke("Put", new object[] { "userAccountControl", 514 });
            }
            if (isEnabled == false)
            {
                user.Invoke("Put", new object[] { "userAccountControl", 512 });
            }

            bool pwdNeverExpires = currentHire.PasswordNeverExpires;
            if (pwdNeverExpires ==true)
            {
                if (isEnabled == true)
                {
                    // 66050 = 512 + 2 + 65536: disabled, password never expires. It replaces the
                    // 514 written above.
                    user.Invoke("Put", new object[] { "userAccountControl", 66050 });
                }
            }
                if (pwdNeverExpires == true && isEnabled == false)
                {
                    
                    // 66048 = 512 + 65536: enabled, password never expires. It replaces the 512
                    // written above.
                    user.Invoke("Put", new object[] { "userAccountControl", 66048 });

                }
            
            user.CommitChanges();
            user.Dispose();
        }
        

        /// <summary>
        /// Runs the same PowerShell script as the start step, with the same path and argument, but
        /// reports no progress. It still runs only when RunCustomScriptChecked is true.
        /// </summary>
        private void runCustomScriptAtEnd()
        {

            if (currentHire.RunCustomScriptChecked == true)
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Running custom script");
                string scriptPath = currentHire.PowerShellScriptPath;
                string scriptargument = currentHire.ScriptArgument;
                string myscript = scriptPath;

                if (scriptargument != null)
                {
                    myscript = scriptPath + " " + scriptargument;
                }
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Script command is " + myscript);
                CustomScriptSystem.RunCustomPSscriptInteractive(scriptPath, scriptargument);
            }
        }

        /// <summary>
        /// Adds AdditionalSMTPAddress to the account's proxyAddresses after finding it by
        /// SamAccountName under the domain root. It throws if the account cannot be found, which
        /// makes doHire fail the whole hire.
        /// </summary>
        private void addAdditionalSmtpAddress()
        {
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Exchange: Adding additional SMTP address ");
            string domain = getDomainDistinguishedName();
            DirectoryEntry searchRoot = getChildDirectoryEntry(domain);
            DirectorySearcher selector = new DirectorySearcher(searchRoot);
            selector.SearchRoot = searchRoot;
            selector.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(currentHire.SamAccountName) + "))";
            selector.PageSize = 9999999;
            SearchResult userResult = null;
            userResult = selector.FindOne();
            if (userResult != null)
            {
                string path = userResult.Path.ToString();
                // Rebinds by the search result's path. The using block disposes the entry after
                // the commit.
                using (DirectoryEntry de = new DirectoryEntry(path))
                {
                    de.Properties["proxyAddresses"].Add("smtp:" + currentHire.AdditionalSMTPAddress);
                    de.CommitChanges();
                }
            }
            if (userResult == null)
            {
                LoggerSimple.LogError(currentHire.SamAccountName, "Info: Exchange: Unable to find SamAccountname in Active Directory. Additional SMTP address will not be added");
                throw new Exception("Unable to find SamAccountname in Active Directory. Additional SMTP address will not be added");
            }

            searchRoot.Close();
        }

        private DirectoryEntry getChildDirectoryEntry(string cname)
        {
            if (currentHire.EnvironmentConfig_AD_DCselection == "SpecifyDC")
            {
                return new DirectoryEntry("LDAP://" + currentHire.EnvironmentConfig_AD_DC.Replace(" ", "") + "/" + cname);
            }
            else
            {
                return new DirectoryEntry("LDAP://" + cname);
            }
        }

        /// <summary>
        /// Escapes the characters that have meaning in an LDAP search filter into backslash plus
        /// two hex digits, one character at a time. For example, "a*(b" becomes "a\2a\28b". Null
        /// comes back as null and an empty string as empty; all other characters pass through
        /// unchanged.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            if (value == null)
            {
                return value;
            }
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

        public Collection<PSObject> Adutil { get; set; }

    }//end of class

}//end of namespace
