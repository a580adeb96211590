/*
 * Runs a whole account-termination job for one user on a BackgroundWorker thread. DoWork unpacks a
 * NewTerm settings object and then walks a fixed sequence of optional steps, each gated by flags
 * from that object. The order is: a custom script at start, Salesforce deactivation, XML export of
 * the user's AD, Exchange and Lync settings with home-folder and profile moves, Lync disable,
 * Exchange 2010/2013 or 2007 mailbox changes through PowerShell runspaces, AD attribute, group and
 * account changes through System.DirectoryServices, Office 365 and Exchange Online changes, and a
 * custom script at the end. Most sections catch their own exceptions so later sections still run,
 * while anything uncaught reaches one outer handler that ends the job. EscapeLdapFilterValue is
 * the shared helper that every LDAP filter built here passes its user name, group name or group DN
 * through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Threading;
using System.Management;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using System.Globalization;
using Microsoft.Exchange.WebServices.Data;
using ZTermAccountManager;
using XMLUserSettingsExport = SelvaTor;
using Microsoft.Win32;
using System.Xml;
using ZTerm.Logging;

namespace ZTerm
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        //
        // Escape a value for use inside an LDAP search filter
        //

        private static string EscapeLdapFilterValue(string value)
        {
            // Null input is handed straight back as null instead of an empty string. Because C#
            // string concatenation treats null as empty, a caller that splices the result into a
            // filter gets nothing inserted at that point.
            if (value == null) { return null; }
            // Builds the escaped copy one character at a time. The output is never shorter than
            // the input, since each special character grows from one character to three, for
            // example \ to \5c.
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                // Only the five characters that RFC 4515 requires escaping in a filter value are
                // rewritten, each as a backslash and its two-digit hexadecimal code. Everything
                // else, including letters, spaces, commas, equals signs and non-ASCII text, is
                // copied unchanged. For example a*b(c) becomes a\2ab\28c\29, so the server matches
                // the literal text instead of treating * as a wildcard or the parentheses as
                // filter structure.
                switch (c)
                {
                    // Each input character is visited exactly once, so backslashes that this
                    // method emits are never escaped again. For example a\b becomes a\5cb and not
                    // a\5c5cb. This also means a DN that already holds an escaped comma, such as
                    // CN=a\,b, turns into CN=a\5c,b, which the server reads back as the original
                    // backslash.
                    case '\\': sb.Append(@"\5c"); break;
                    // An asterisk in a filter value would otherwise be read as a wildcard or
                    // presence test, so it becomes the literal-asterisk escape.
                    case '*': sb.Append(@"\2a"); break;
                    // Parentheses delimit filter components, so an unescaped one in a name could
                    // close or open a component. Both are turned into their hexadecimal escapes.
                    case '(': sb.Append(@"\28"); break;
                    case ')': sb.Append(@"\29"); break;
                    // NUL is the fifth character RFC 4515 requires escaping. It becomes the four
                    // characters \00.
                    case '\0': sb.Append(@"\00"); break;
                    // Any character not listed above is appended as it is, with no encoding or
                    // case change.
                    default: sb.Append(c); break;
                }
            }
            // The escaped text is only safe as a filter value, between = and the closing
            // parenthesis. It is not meant as a DN or as an ADsPath.
            return sb.ToString();
        }

        //
        // Run
        //
        
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Outer try around the whole job. Any exception that a section does not catch itself
            // lands in the final catch and ends the run. That includes a null vars when e.Argument
            // is not a NewTerm, and any failure in the Salesforce, AD-tasks or Office 365
            // sections, which have no handler of their own. Every step after the failing one is
            // skipped, including the end-of-run script.
            try
            {
                //
                // Cast Ev Vars
                //
                NewTerm vars = e.Argument as NewTerm;
                // The SAM account name is the single identity used for the rest of the run. It is
                // the LDAP filter value, the -Identity or -Mailbox argument of every PowerShell
                // command, the XML key prefix, the PST and folder name, and the key passed to
                // Logger.
                string termedUserSAMAccountName = vars.UserConfigSamAccountName;
                // The five user-option flags on this line and the next four switch whole sections
                // on or off: AD, Exchange, Lync, file operations and Office 365. Task flags
                // further down only take effect inside their section.
                bool userOptionsAD = vars.UserConfigADAccount;
                bool userOptionsExchange = vars.UserConfigExchangeMailbox;
                bool userOptionsLync = vars.UserConfigLyncAccount;
                bool userOptionsFileOperations = vars.UserConfigFileOperations;
                bool userOptionsOffice365 = vars.UserConfigOffice365;
                string adTermOU = vars.EnvConfigADTermOU;
                // Passed as the single argument of the ADSI SetPassword call in the AD section
                // when the reset flag is set.
                string adResetPasswd = vars.EnvConfigADResetPassword;
                bool adDisableADAccount = vars.TasksADDisableADAccount;
                bool ADResetADPassword = vars.TasksADResetADPassword;
                bool adMoveToTermedOU = vars.TasksADMoveToTermedOU;
                bool adRemoveGroups = vars.TasksADRemoveGroups;
                bool adClearManager = vars.TasksADClearManager;
                // A null description skips the description step. Any non-null string, including an
                // empty one, is written.
                string adDescription = vars.TasksADDescription;
                string adNotes = vars.TasksADNotes;
                bool adRemoveAccount = vars.TasksADRemoveAccount;
                // Compared below against the exact strings "Exchange 2007", "Exchange 2010" and
                // "Exchange 2013". Any other value, including different spacing or letter case,
                // silently skips every Exchange export and change step.
                string exchangeVersion = vars.EnvConfigExchangeVersion;
                // Host name of the Exchange server. Both Exchange 2010/2013 sections place it
                // inside an http URI ending in /PowerShell.
                string exchangeHostName = vars.EnvConfigExchange2010Server;
                // Enumerated as strings in the resource-calendar cleanup. Every element must be a
                // string identity of a resource mailbox, because the foreach casts each element to
                // string.
                ArrayList resourceMailboxList = vars.EnvConfigResourceMailboxList;
                // Despite the CheckBox suffix, this holds the identity of the new owner. A
                // non-null value turns on the distribution-list ownership change in both Exchange
                // branches and is passed as the new ManagedBy value.
                string exchangeDLOwnerCheckBox = vars.TasksExchangeChangeDLOwner;
                // Out-of-office text. A non-null value both sets the text and turns the reply on
                // for internal and external senders.
                string exchange2010OOO = vars.TasksExchange2010SetOOO;
                bool exchange2010ClearOOO = vars.TasksExchange2010ClearOOO;
                bool exchangeRemoveCalItems = vars.TasksExchange2010RemoveCalItems;
                // Forwarding to a fixed address needs this flag and a non-null target below. The
                // manager-forwarding flag two lines down is independent of both.
                bool exchangeForwardEmailCheckBox = vars.TasksExchangeForwardEmailcheckbox;
                string exchangeForwardEmailTo = vars.TasksExchangeForwardEmailto;
                bool exchangeForwardEmailtoADmanagerCheckBox = vars.TasksExchangeForwardEmailtoADmanager;
                // Identity that gets full mailbox access. In the 2010/2013 branch it is used only
                // when manager access is off. In the 2007 branch it is used whenever it is
                // non-null.
                string exchangeGrantFullAccessTo = vars.TasksExchangeGrantFullAccessto;
                bool exchangeGrantADManagerFullAccessCheckBox = vars.TasksExchangeGrantFullAccesstoADManager;
                // When set, Disable-Mailbox runs after the other mailbox-level changes of the same
                // branch.
                bool exchangeDisableMailbox = vars.TasksExchangeDisableMailbox;
                // Turns on New-MailboxExportRequest in the 2010/2013 branch only. The 2007 branch
                // has no export step.
                bool exportToPSTCheckBox = vars.TasksExchangeExportToPST;
                bool exchangeHideFromGALCheckBox = vars.TasksExchangeHideFromGAL;
                // Lync server host name. Used in an https URI ending in /OCSPowerShell for both
                // the Lync export and the Lync disable.
                string lyncHostName = vars.EnvConfigLyncLyncServer;
                bool disableLyncCheckbox = vars.TasksLyncDisableLync;
                // Base folder for moved home folders. The user's SAM name is appended as a
                // subfolder.
                string fileMoveHomeFolderDestinationTextBox = vars.EnvConfigFileHomeFolerDestPath;
                // Base folder for PST exports. Trailing backslashes and newlines are trimmed
                // before the file name is added.
                string filePSTDestinationTextBox = vars.EnvConfigFilePSTDestPath;          
                // Turns on the XML export. The export only happens when file operations are also
                // enabled.
                bool filesApplicationExporttoxmlCheckBox = vars.EnvConfigFileExporttoxml;
                bool moveHomeFolderCheckBox = vars.TasksFileMoveHomeFolder;
                // The custom-script flag. It is honoured at start or end depending on
                // TasksCustomScriptRunAt, and only when file operations are enabled.
                bool runCustomScriptCheckBox = vars.TasksFileRunCustomScript;
                string customScriptPath = vars.TasksFileCustomScriptPath;
                // The argument string for the custom script. The literal value "novalue" means no
                // argument.
                string scriptArgument = vars.TasksFileScriptArgument;
                // Office 365 admin user name and password. They are built into one PSCredential
                // used both for Connect-MsolService and for the Exchange Online remote session.
                string Office365User = vars.EnvConfigOffice365UserID;
                string Office365Password = vars.EnvConfigOffice365Password;
                // Suffix used to build each Msol user principal name. The SAM name, an at sign and
                // this suffix are joined to form it.
                string Office365UPNsuffix = vars.EnvConfigOffice365UPNsuffix;
                // The licence SKU identifier passed to -RemoveLicenses when licence removal is
                // set.
                string Office365AccountSkuId = vars.EnvConfigOffice365AccountSkuId;
                // A non-null value resets the Office 365 password to this value through
                // Set-MsolUserPassword.
                string Office365ResetPassword = vars.TaskConfigOffice365ResetPassword;
                bool Office365RemoveLicense = vars.TaskConfigOffice365RemoveLicense;
                bool Office365RemoveUser = vars.TaskConfigOffice365RemoveUser;
                bool Office365HideUserFromGAL = vars.TaskConfigOffice365HideUserFromGAL;
                // New owner for Exchange Online distribution lists that the user manages. A
                // non-null value turns the change on.
                string Office356DLOwnerTo = vars.TaskConfigOffice365ChangeDLOwnerto;
                string Office365SetCustomAttribute5To = vars.TaskConfigOffice365SetCustomAttribute5to;
                string Office365SetOOOTo = vars.TaskConfigOffice365SetOOOto;
                string Office365ForwardEmailTo = vars.TaskConfigOffice365ForwardEmailTo;
                bool Office365ClearOOO = vars.TaskConfigOffice365ClearOOO;
                // Turns on deletion of this user's meeting items from every room mailbox in
                // Exchange Online.
                bool Offffice365RemoveCalendarItems = vars.TaskConfigOffice365RemoveCalendarItems;
                string Office365GrantFullAccessPermissionTo = vars.TaskConfigOffice365GrantFullAccessPermissionTo;

                //
                // Run Custom scrpt if Start
                //

                if ((vars.TasksCustomScriptRunAt == "Start") && (userOptionsFileOperations == true))
                {
                    // Has its own handler, so a failing script is reported and the job goes on to
                    // Salesforce and everything after it.
                    try
                    {
                        // Both the flag and a non-null path are required. A null path skips the
                        // script without any log line or message.
                        if (runCustomScriptCheckBox && customScriptPath != null)
                        {
                            // BackgroundWorker.ReportProgress throws InvalidOperationException
                            // unless WorkerReportsProgress is enabled on backgroundWorker. Every
                            // progress call in this method depends on that setting. The
                            // percentages are fixed per step and are not in rising order across
                            // the run.
                            backgroundWorker.ReportProgress(10); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Running custom script …");
                            string customarguments = "";
                            // "novalue" is the marker for no argument, e.g. path "C:\s.ps1" with
                            // argument "-u jdoe" runs "& 'C:\s.ps1' -u jdoe", while "novalue" runs
                            // just "& 'C:\s.ps1'". The quoted path may contain spaces.
                            if (scriptArgument != "novalue")
                            {
                                // Any value other than the marker is passed through unchanged,
                                // including an empty string or null.
                                customarguments = scriptArgument;
                            }
                            // The call runs on this worker thread, so later steps do not start
                            // until it returns or throws.
                            ZTermFunctions.CustomScriptSystem.RunCustomPSscriptInteractive(customScriptPath, customarguments);
                      }
                    }
                    catch (Exception ex)
                    {
                        // Shows the error in a message box from the worker thread and logs the
                        // message under the SAM name. The inner exception and stack trace are
                        // logged under a blank name, and the job then continues with the next
                        // section.
                        MessageBox.Show(ex.Message, "Bralafen Error",MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        Logger.Log(termedUserSAMAccountName, "Error: " + ex.Message);
                        if (ex.InnerException != null) { Logger.Log(" ", "ERROR InnerException: " + ex.InnerException.ToString()); }
                        if (ex.StackTrace != null) { Logger.Log(" ", "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                    }
                }


                //
                // Disable SalesForce ID
                //

                if (vars.UserConfigSalesForce == true)
                {
                    // Salesforce log lines are keyed by the Salesforce username, not the SAM name,
                    // so they appear under a different key than the rest of this run.
                    Logger.Log(vars.TaskConfigSalesForceUsername, "Disable SalesForce User");
                    // The admin login user for the Salesforce SOAP API. It is read from settings
                    // and never from the termed user.
                    string adminEmail = vars.EnvConfigSalesForceAdminUser;
                    // The login password is the admin password with every space removed, followed
                    // by the security token with every space removed, because the Salesforce API
                    // takes the token appended to the password. For example, password "abc d" and
                    // token "XY Z" give "abcdXYZ". A null password or token throws here, and the
                    // failure goes to the outer handler.
                    string adminPassword = vars.EnvConfigSalesForceAdminPassword.Replace(" ", "") + vars.EnvConfigSalesForceSecurityToken.Replace(" ", "");
                    // A generated SOAP client for the Salesforce API. It keeps the server URL,
                    // session header and query options on the instance, so all calls below must
                    // use this one object.
                    zsales.SforceService sfk = new zsales.SforceService();
                    // Timeout is in milliseconds, so each SOAP call may run up to 60 seconds
                    // before it fails with a WebException.
                    sfk.Timeout = 60000;
                    zsales.LoginResult lr = null;
                    // Only SoapException is caught around login. Network or timeout failures reach
                    // the outer handler instead.
                    try
                    {
                        Logger.Log(vars.TaskConfigSalesForceUsername, "Connecting to SalesForce");
                        // login returns the instance-specific server URL and a session id. Both
                        // are copied onto the client below, and later calls depend on them.
                        lr = sfk.login(adminEmail, adminPassword);
                    }
                    catch (System.Web.Services.Protocols.SoapException ex)
                    {
                        // Shows and logs the SOAP fault code, then the message, then the stack
                        // trace, so the operator sees three separate boxes.
                        MessageBox.Show(ex.Code.ToString());
                        Logger.Log(vars.TaskConfigSalesForceUsername, ex.Code.ToString());
                        MessageBox.Show("An unexpected error has occurred: " + ex.Message + ". See log for more information");
                        Logger.Log(vars.TaskConfigSalesForceUsername, "An unexpected error has occurred: " + ex.Message + ". See log for more information");
                        MessageBox.Show(ex.StackTrace);
                        Logger.Log(vars.TaskConfigSalesForceUsername, ex.StackTrace.ToString());
                    }

                    // An expired admin password is reported to the operator. The code then carries
                    // on and sets up the session as usual.
                    if (lr.passwordExpired)
                    {
                        MessageBox.Show("An error has occurred. Your password has expired.");
                    }

                    // Points all later calls at the server URL returned by login and attaches the
                    // session id as a SOAP header. The query and update below depend on both being
                    // set first.
                    sfk.Url = lr.serverUrl;
                    sfk.SessionHeaderValue = new zsales.SessionHeader();
                    sfk.SessionHeaderValue.sessionId = lr.sessionId;

                    // Deactivation is a separate flag from the Salesforce option, so the option
                    // alone only logs in.
                    if (vars.TaskConfigSalesForceDisableUser == true)
                    {
                        // sObject carries its field values as raw XML elements in its Any array.
                        // The IsActive field with text false is therefore built as an XmlElement,
                        // not set through a typed property.
                        XmlDocument xDoc = new XmlDocument();
                        XmlElement xEl = xDoc.CreateElement("IsActive");
                        xEl.InnerText = "false";
                        zsales.QueryResult qr = null;
                        // batchSize limits how many records a query batch returns, here up to 250.
                        // Only the first record of the result is used.
                        sfk.QueryOptionsValue = new zsales.QueryOptions();
                        sfk.QueryOptionsValue.batchSize = 250;
                        sfk.QueryOptionsValue.batchSizeSpecified = true;
                        // Builds the SOQL string by hand. Spaces are stripped from the username,
                        // then each backslash is doubled, then each single quote gets a backslash
                        // in front. This order keeps the added backslashes from being doubled
                        // again. For example, the username ab'c becomes the literal 'ab\'c' inside
                        // the WHERE clause.
                        string q = "SELECT Id FROM User WHERE username = '" + vars.TaskConfigSalesForceUsername.Replace(" ", "").Replace("\\", "\\\\").Replace("'", "\\'") + "'";
                        // Runs on the session and server URL set after login. The SELECT asks only
                        // for Id.
                        qr = sfk.query(q);
                        // Replaces the Any contents of the first returned User record with the
                        // IsActive element, and that record is then sent back as the update. If no
                        // user matched, there is no first record, and the failure goes to the
                        // outer handler.
                        qr.records[0].Any = new XmlElement[] { xEl };
                        // update takes an array, so the single record is wrapped in a one-element
                        // array.
                        zsales.sObject[] mySobjects = new zsales.sObject[1];
                        mySobjects[0] = qr.records[0];
                        zsales.SaveResult[] saveResults = new zsales.SaveResult[1];
                        try
                        {
                            // The save results are not examined, so a record-level rejection does
                            // not raise an error here. Only SOAP faults are caught.
                            saveResults = sfk.update(mySobjects);
                        }
                        catch (System.Web.Services.Protocols.SoapException ex)
                        {
                            // A fault from update is shown and logged with its stack trace in one
                            // line, and the completion message below is still logged afterwards.
                            MessageBox.Show("An unexpected error has occurred: " + ex.Message + "\n" + ex.StackTrace);
                            Logger.Log(vars.TaskConfigSalesForceUsername, "An unexpected error has occurred: " + ex.Message + "\n" + ex.StackTrace);
                        }
                        Logger.Log(vars.TaskConfigSalesForceUsername, "Disable SalesForce User - completed");
                    }
                }



                //
                // Create Objects
                //

                DirectoryEntry RootDSE = new DirectoryEntry("LDAP://RootDSE");
                // Reads the domain's root DN from RootDSE, for example DC=example,DC=org, and
                // binds to it. That root entry is the search base for every DirectorySearcher in
                // this method. No credentials are given, so both binds use the Windows identity of
                // this process.
                string dn = RootDSE.Properties["defaultNamingContext"].Value.ToString();
                // Shared by the export, folder-move and AD-task lookups below. Each lookup creates
                // its own searcher on it.
                DirectoryEntry directoryObject = new DirectoryEntry("LDAP://" + dn);


                //
                // Export settings if option selected
                //

                
                if (userOptionsFileOperations == true)
                {

                    //
                    // export settings to xml
                    //

                    try
                    {
                        // The AD, Exchange and Lync parts of the export share one try. An error in
                        // one part skips the parts after it, but not the home-folder, profile or
                        // later sections.
                        if (filesApplicationExporttoxmlCheckBox)
                        {
                            // Export progress is 5, reported after the start script's 10, so the
                            // bar can move backwards.
                            backgroundWorker.ReportProgress(5); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Exporting settings to XML …");
                            // Every setting is written under a slash-separated key of the form
                            // SAM/Section/Name, for example user1/ActiveDirectory/title. Whatever
                            // reads the export must use the same section and name spellings.
                            XMLUserSettingsExport.ExportSettings xmlSettings = new XMLUserSettingsExport.ExportSettings();
                                                        
                            //
                            // Export AD
                            //

                            if (userOptionsAD == true)
                            {
                                // Searches the whole subtree below the domain root for an exact
                                // SAM account name. FindOne returns the first match or null.
                                // PageSize has no effect on a single-result lookup, and
                                // CacheResults false keeps the result out of the client-side
                                // cache.
                                DirectorySearcher search = new DirectorySearcher(directoryObject);
                                SearchResult result = null;
                                // The SAM name goes through EscapeLdapFilterValue, so characters
                                // such as * or ( in it are matched literally instead of changing
                                // the filter.
                                search.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(termedUserSAMAccountName) + "))";
                                search.PageSize = 999999;
                                search.CacheResults = false;
                                result = search.FindOne();

                                // The export of AD attributes happens only when the user is found.
                                // The not-found case is handled by the separate check further
                                // down.
                                if (result != null)
                                {
                                    //
                                    // Else we do have a user load their directory entry
                                    //
                                    DirectoryEntry de = result.GetDirectoryEntry();

                                    //
                                    // Write it to XML
                                    //

                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/SamAccountName", termedUserSAMAccountName);

                                    // Each single-valued attribute is written only when present,
                                    // using its first value. An absent attribute leaves no key at
                                    // all rather than an empty one, so readers must treat a
                                    // missing key as unset.
                                    if (de.Properties["displayName"].Value != null)
                                    {
                                        // Value is non-null only when at least one value exists,
                                        // which is what makes index [0] safe here.
                                        string displayName = de.Properties["displayName"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/displayName", displayName);
                                    }

                                    if (de.Properties["givenName"].Value != null)
                                    {
                                        string givenName = de.Properties["givenName"][0].ToString();
                                        // givenName, sn and mail are stored as FirstName, LastName
                                        // and Email. For these three the XML key names differ from
                                        // the LDAP attribute names, while the other keys keep the
                                        // attribute name.
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/FirstName", givenName);
                                    }
                                    if (de.Properties["sn"].Value != null)
                                    {
                                        string sn = de.Properties["sn"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/LastName", sn);
                                    }
                                    if (de.Properties["description"].Value != null)
                                    {
                                        string description = de.Properties["description"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/description", description);
                                    }
                                    if (de.Properties["mail"].Value != null)
                                    {
                                        string mail = de.Properties["mail"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/Email", mail);
                                    }


                                    // proxyAddresses is multi-valued, so the count is stored first
                                    // and each value follows as ProxyAddress1, ProxyAddress2 and
                                    // so on, numbered from 1. A user with three addresses gives
                                    // ProxyAddressCount 3 and ProxyAddress1 to ProxyAddress3. With
                                    // none, a count of 0 is still written and no numbered keys
                                    // follow.
                                    PropertyValueCollection pvc = de.Properties["proxyAddresses"];
                                    int ProxyAddressescount = pvc.Count;
                                    // The count is passed as an int, not a string. The other AD
                                    // settings are stored from strings.
                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/ProxyAddressCount", ProxyAddressescount);
                                    int i2 = 1;
                                    // foreach casts each value to string, which holds for
                                    // proxyAddresses because its values are strings.
                                    foreach (string property in pvc)
                                    {
                                        string key2 = termedUserSAMAccountName + "/ActiveDirectory/ProxyAddress" + i2.ToString();
                                        xmlSettings.PutSetting(key2, property);
                                        // The counter starts at 1 and rises once per value, so the
                                        // last key number always equals the stored count.
                                        i2 = i2 + 1;
                                    }

                                    if (de.Properties["manager"].Value != null)
                                    {
                                        // Stored as the manager's distinguished name exactly as AD
                                        // holds it, not as a display name or account name.
                                        string manager = de.Properties["manager"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/manager", manager);
                                    }

                                    if (de.Properties["department"].Value != null)
                                    {
                                        string department = de.Properties["department"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/department", department);
                                    }
                                    if (de.Properties["employeeID"].Value != null)
                                    {
                                        // employeeID and employeeNumber are separate AD
                                        // attributes, and each gets its own key when present.
                                        string employeeID = de.Properties["employeeID"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/employeeID", employeeID);
                                    }
                                    if (de.Properties["employeeNumber"].Value != null)
                                    {
                                        string employeeNumber = de.Properties["employeeNumber"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/employeeNumber", employeeNumber);
                                    }
                                    if (de.Properties["homeMDB"].Value != null)
                                    {
                                        // homeMDB and homeMTA are stored as the DN strings held on
                                        // the user object.
                                        string homeMDB = de.Properties["homeMDB"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/homeMDB", homeMDB);
                                    }
                                    if (de.Properties["homeMTA"].Value != null)
                                    {
                                        string homeMTA = de.Properties["homeMTA"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/homeMTA", homeMTA);
                                    }
                                    if (de.Properties["mobile"].Value != null)
                                    {
                                        string mobile = de.Properties["mobile"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/mobile", mobile);
                                    }
                                    if (de.Properties["telephoneNumber"].Value != null)
                                    {
                                        string telephoneNumber = de.Properties["telephoneNumber"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/telephoneNumber", telephoneNumber);
                                    }
                                    if (de.Properties["title"].Value != null)
                                    {
                                        string title = de.Properties["title"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/title", title);
                                    }
                                    if (de.Properties["userPrincipalName"].Value != null)
                                    {
                                        string userPrincipalName = de.Properties["userPrincipalName"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/userPrincipalName", userPrincipalName);
                                    }
                                    if (de.Properties["whenCreated"].Value != null)
                                    {
                                        // whenCreated arrives as a DateTime, so ToString formats
                                        // it with the current culture. The stored text therefore
                                        // depends on the regional settings of the machine running
                                        // the job.
                                        string whenCreated = de.Properties["whenCreated"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/whenCreated", whenCreated);
                                    }
                                    if (de.Properties["homeDirectory"].Value != null)
                                    {
                                        // The same homeDirectory value is read again later by the
                                        // home-folder move, which looks the user up afresh.
                                        string homeDirectory = de.Properties["homeDirectory"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/homeDirectory", homeDirectory);

                                    }
                                    if (de.Properties["homeDrive"].Value != null)
                                    {
                                        string homeDrive = de.Properties["homeDrive"][0].ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/homeDrive", homeDrive);
                                    }

                                    // memberOf follows the same count-then-numbered pattern as
                                    // proxyAddresses, under GroupsListcount and Group1 to GroupN.
                                    // It lists group DNs and, as AD defines memberOf, leaves out
                                    // the primary group.
                                    PropertyValueCollection memberOf = de.Properties["memberOf"];
                                    int GroupsListCount = memberOf.Count;
                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/ActiveDirectory/GroupsListcount", GroupsListCount);
                                    int i = 1;
                                    foreach (string property in memberOf)
                                    {
                                        string key = termedUserSAMAccountName + "/ActiveDirectory/Group" + i.ToString();
                                        xmlSettings.PutSetting(key, property);
                                        i = i + 1;
                                    }
                                    // The directory entry is disposed only on the found path. The
                                    // searcher is disposed after both paths.
                                    de.Dispose();
                                }
                                if (result == null)
                                {
                                    // When no user matches, the AD part is skipped with a message,
                                    // but the Exchange and Lync parts below still export.
                                    MessageBox.Show("Unable to find User in AD. Ensure SamAccountName is correct. Settings will not be exported to xml", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation); 
                                }
                                search.Dispose();
                            }
                            //
                            // Export Exchange 2010
                            //
                            if (userOptionsExchange == true)
                            {                               
                                // Exchange 2010 and 2013 share the remote PowerShell path, and
                                // both write under the Exchange2010 key section.
                                if (exchangeVersion == "Exchange 2010" || exchangeVersion == "Exchange 2013")
                                {
                                    // A missing host name only shows a message and skips the
                                    // Exchange part of the export. The second null test below is
                                    // the exact complement of this one.
                                    if (exchangeHostName == null) { 
                                        MessageBox.Show("Exchange hostname missing","Bralafen Error",MessageBoxButton.OK, MessageBoxImage.Exclamation); 
                                    }
                                    if (exchangeHostName != null){
                                        // With null credentials and Kerberos authentication, the
                                        // remote session runs as the Windows identity of this
                                        // process, so that account needs Exchange management
                                        // rights.
                                        PSCredential credentials = null;
                                        string computerName = exchangeHostName;
                                        // Connects to the server's /PowerShell endpoint over http
                                        // with the Microsoft.Exchange shell URI, which selects the
                                        // Exchange management session on that server.
                                        WSManConnectionInfo connectionInfo = new WSManConnectionInfo(
                                            new Uri("http://" + computerName + "/PowerShell"),
                                            "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                                            credentials);
                                        connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                                        // The using block disposes the runspace when the export
                                        // part finishes, whether it finishes normally or by
                                        // exception.
                                        using (Runspace myRunSpace = RunspaceFactory.CreateRunspace(connectionInfo))
                                        {
                                            Command cmd1 = new Command("Get-Mailbox");
                                            // Get-Mailbox takes the SAM name as its identity, and
                                            // only the first object returned is read below.
                                            cmd1.Parameters.Add("Identity", termedUserSAMAccountName);
                                            myRunSpace.Open();
                                            Pipeline pipeLine1 = myRunSpace.CreatePipeline();
                                            pipeLine1.Commands.Add(cmd1);
                                            // Invoke runs the pipeline synchronously on this
                                            // worker thread and returns the output objects for
                                            // reading.
                                            Collection<PSObject> pso1 = pipeLine1.Invoke();

                                            // Each property of the first returned mailbox is
                                            // stored with ToString, only when not null, under
                                            // SAM/Exchange2010/ and the property name. A property
                                            // absent from the object makes Properties[...] return
                                            // null, and reading .Value on it throws into the
                                            // export catch.
                                            if (pso1 != null)
                                            {
                                                // Database is stored as the text form of the mailbox
                                                // database identity.
                                                if (pso1[0].Properties["Database"].Value != null)
                                                {
                                                    string Database = pso1[0].Properties["Database"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/Database", Database);
                                                }
                                                // The retention and hold settings from here on are
                                                // stored as text, so booleans become True or False.
                                                if (pso1[0].Properties["UseDatabaseRetentionDefaults"].Value != null)
                                                {
                                                    string UseDatabaseRetentionDefaults = pso1[0].Properties["UseDatabaseRetentionDefaults"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/UseDatabaseRetentionDefaults", UseDatabaseRetentionDefaults);
                                                }
                                                if (pso1[0].Properties["RetainDeletedItemsUntilBackup"].Value != null)
                                                {
                                                    string RetainDeletedItemsUntilBackup = pso1[0].Properties["RetainDeletedItemsUntilBackup"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RetainDeletedItemsUntilBackup", RetainDeletedItemsUntilBackup);
                                                }
                                                if (pso1[0].Properties["DeliverToMailboxAndForward"].Value != null)
                                                {
                                                    string DeliverToMailboxAndForward = pso1[0].Properties["DeliverToMailboxAndForward"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/DeliverToMailboxAndForward", DeliverToMailboxAndForward);
                                                }
                                                if (pso1[0].Properties["LitigationHoldEnabled"].Value != null)
                                                {
                                                    string LitigationHoldEnabled = pso1[0].Properties["LitigationHoldEnabled"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/LitigationHoldEnabled", LitigationHoldEnabled);
                                                }
                                                if (pso1[0].Properties["SingleItemRecoveryEnabled"].Value != null)
                                                {
                                                    string SingleItemRecoveryEnabled = pso1[0].Properties["SingleItemRecoveryEnabled"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/SingleItemRecoveryEnabled", SingleItemRecoveryEnabled);
                                                }
                                                if (pso1[0].Properties["RetentionHoldEnabled"].Value != null)
                                                {
                                                    string RetentionHoldEnabled = pso1[0].Properties["RetentionHoldEnabled"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RetentionHoldEnabled", RetentionHoldEnabled);
                                                }
                                                // Dates are stored through ToString, so their text
                                                // depends on the current culture, as with the AD
                                                // whenCreated value.
                                                if (pso1[0].Properties["EndDateForRetentionHold"].Value != null)
                                                {
                                                    string EndDateForRetentionHold = pso1[0].Properties["EndDateForRetentionHold"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/EndDateForRetentionHold", EndDateForRetentionHold);
                                                }
                                                if (pso1[0].Properties["StartDateForRetentionHold"].Value != null)
                                                {
                                                    string StartDateForRetentionHold = pso1[0].Properties["StartDateForRetentionHold"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/StartDateForRetentionHold", StartDateForRetentionHold);
                                                }
                                                if (pso1[0].Properties["RetentionComment"].Value != null)
                                                {
                                                    string RetentionComment = pso1[0].Properties["RetentionComment"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RetentionComment", RetentionComment);
                                                }
                                                if (pso1[0].Properties["RetentionUrl"].Value != null)
                                                {
                                                    string RetentionUrl = pso1[0].Properties["RetentionUrl"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RetentionUrl", RetentionUrl);
                                                }
                                                if (pso1[0].Properties["LitigationHoldDate"].Value != null)
                                                {
                                                    string LitigationHoldDate = pso1[0].Properties["LitigationHoldDate"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/LitigationHoldDate", LitigationHoldDate);
                                                }
                                                if (pso1[0].Properties["LitigationHoldOwner"].Value != null)
                                                {
                                                    string LitigationHoldOwner = pso1[0].Properties["LitigationHoldOwner"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/LitigationHoldOwner", LitigationHoldOwner);
                                                }
                                                if (pso1[0].Properties["ManagedFolderMailboxPolicy"].Value != null)
                                                {
                                                    string ManagedFolderMailboxPolicy = pso1[0].Properties["ManagedFolderMailboxPolicy"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ManagedFolderMailboxPolicy", ManagedFolderMailboxPolicy);
                                                }
                                                if (pso1[0].Properties["RetentionPolicy"].Value != null)
                                                {
                                                    string RetentionPolicy = pso1[0].Properties["RetentionPolicy"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RetentionPolicy", RetentionPolicy);
                                                }
                                                if (pso1[0].Properties["ExchangeUserAccountControl"].Value != null)
                                                {
                                                    string ExchangeUserAccountControl = pso1[0].Properties["ExchangeUserAccountControl"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ExchangeUserAccountControl", ExchangeUserAccountControl);
                                                }
                                                if (pso1[0].Properties["MessageTrackingReadStatusEnabled"].Value != null)
                                                {
                                                    string MessageTrackingReadStatusEnabled = pso1[0].Properties["MessageTrackingReadStatusEnabled"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/MessageTrackingReadStatusEnabled", MessageTrackingReadStatusEnabled);
                                                }
                                                if (pso1[0].Properties["ExternalOofOptions"].Value != null)
                                                {
                                                    string ExternalOofOptions = pso1[0].Properties["ExternalOofOptions"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ExternalOofOptions", ExternalOofOptions);
                                                }
                                                // The key for ForwardingAddress is written with a
                                                // triple s, so any reader of the export must use
                                                // that exact spelling to find it.
                                                if (pso1[0].Properties["ForwardingAddress"].Value != null)
                                                {
                                                    string ForwardingAddress = pso1[0].Properties["ForwardingAddress"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ForwardingAddresss", ForwardingAddress);
                                                }
                                                if (pso1[0].Properties["ForwardingSmtpAddress"].Value != null)
                                                {
                                                    string ForwardingSmtpAddress = pso1[0].Properties["ForwardingSmtpAddress"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ForwardingSmtpAddress", ForwardingSmtpAddress);
                                                }
                                                if (pso1[0].Properties["RetainDeletedItemsFor"].Value != null)
                                                {
                                                    string RetainDeletedItemsFor = pso1[0].Properties["RetainDeletedItemsFor"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RetainDeletedItemsFor", RetainDeletedItemsFor);
                                                }
                                                // Quota values are stored in whatever text form
                                                // ToString gives for the returned object. Nothing is
                                                // converted to a number.
                                                if (pso1[0].Properties["ProhibitSendQuota"].Value != null)
                                                {
                                                    string ProhibitSendQuota = pso1[0].Properties["ProhibitSendQuota"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ProhibitSendQuota", ProhibitSendQuota);
                                                }
                                                if (pso1[0].Properties["ProhibitSendReceiveQuota"].Value != null)
                                                {
                                                    string ProhibitSendReceiveQuota = pso1[0].Properties["ProhibitSendReceiveQuota"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ProhibitSendReceiveQuota", ProhibitSendReceiveQuota);
                                                }
                                                if (pso1[0].Properties["RecoverableItemsQuota"].Value != null)
                                                {
                                                    string RecoverableItemsQuota = pso1[0].Properties["RecoverableItemsQuota"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RecoverableItemsQuota", RecoverableItemsQuota);
                                                }
                                                if (pso1[0].Properties["RecoverableItemsWarningQuota"].Value != null)
                                                {
                                                    string RecoverableItemsWarningQuota = pso1[0].Properties["RecoverableItemsWarningQuota"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RecoverableItemsWarningQuota", RecoverableItemsWarningQuota);
                                                }
                                                if (pso1[0].Properties["RecipientLimits"].Value != null)
                                                {
                                                    string RecipientLimits = pso1[0].Properties["RecipientLimits"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RecipientLimits", RecipientLimits);
                                                }
                                                if (pso1[0].Properties["IsResource"].Value != null)
                                                {
                                                    string IsResource = pso1[0].Properties["IsResource"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/IsResource", IsResource);
                                                }
                                                if (pso1[0].Properties["IsLinked"].Value != null)
                                                {
                                                    string IsLinked = pso1[0].Properties["IsLinked"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/IsLinked", IsLinked);
                                                }
                                                if (pso1[0].Properties["IsShared"].Value != null)
                                                {
                                                    string IsShared = pso1[0].Properties["IsShared"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/IsShared", IsShared);
                                                }
                                                if (pso1[0].Properties["LinkedMasterAccount"].Value != null)
                                                {
                                                    string LinkedMasterAccount = pso1[0].Properties["LinkedMasterAccount"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/LinkedMasterAccount", LinkedMasterAccount);
                                                }
                                                if (pso1[0].Properties["ResourceCapacity"].Value != null)
                                                {
                                                    string ResourceCapacity = pso1[0].Properties["ResourceCapacity"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ResourceCapacity", ResourceCapacity);
                                                }
                                                if (pso1[0].Properties["ResourceType"].Value != null)
                                                {
                                                    string ResourceType = pso1[0].Properties["ResourceType"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ResourceType", ResourceType);
                                                }
                                                if (pso1[0].Properties["ServerLegacyDN"].Value != null)
                                                {
                                                    string ServerLegacyDN = pso1[0].Properties["ServerLegacyDN"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ServerLegacyDN", ServerLegacyDN);
                                                }
                                                if (pso1[0].Properties["ServerName"].Value != null)
                                                {
                                                    string ServerName = pso1[0].Properties["ServerName"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ServerName", ServerName);
                                                }
                                                if (pso1[0].Properties["UseDatabaseQuotaDefaults"].Value != null)
                                                {
                                                    string UseDatabaseQuotaDefaults = pso1[0].Properties["UseDatabaseQuotaDefaults"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/UseDatabaseQuotaDefaults", UseDatabaseQuotaDefaults);
                                                }
                                                if (pso1[0].Properties["IssueWarningQuota"].Value != null)
                                                {
                                                    string IssueWarningQuota = pso1[0].Properties["IssueWarningQuota"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/IssueWarningQuota", IssueWarningQuota);
                                                }
                                                if (pso1[0].Properties["ThrottlingPolicy"].Value != null)
                                                {
                                                    string ThrottlingPolicy = pso1[0].Properties["ThrottlingPolicy"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ThrottlingPolicy", ThrottlingPolicy);
                                                }
                                                if (pso1[0].Properties["RoleAssignmentPolicy"].Value != null)
                                                {
                                                    string RoleAssignmentPolicy = pso1[0].Properties["RoleAssignmentPolicy"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RoleAssignmentPolicy", RoleAssignmentPolicy);
                                                }
                                                if (pso1[0].Properties["SharingPolicy"].Value != null)
                                                {
                                                    string SharingPolicy = pso1[0].Properties["SharingPolicy"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/SharingPolicy", SharingPolicy);
                                                }
                                                if (pso1[0].Properties["ArchiveDatabase"].Value != null)
                                                {
                                                    string ArchiveDatabase = pso1[0].Properties["ArchiveDatabase"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ArchiveDatabase", ArchiveDatabase);
                                                }
                                                if (pso1[0].Properties["ArchiveGuid"].Value != null)
                                                {
                                                    string ArchiveGuid = pso1[0].Properties["ArchiveGuid"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ArchiveGuid", ArchiveGuid);
                                                }
                                                if (pso1[0].Properties["ArchiveQuota"].Value != null)
                                                {
                                                    string ArchiveQuota = pso1[0].Properties["ArchiveQuota"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ArchiveQuota", ArchiveQuota);
                                                }
                                                if (pso1[0].Properties["ArchiveWarningQuota"].Value != null)
                                                {
                                                    string ArchiveWarningQuota = pso1[0].Properties["ArchiveWarningQuota"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ArchiveWarningQuota", ArchiveWarningQuota);
                                                }
                                                // Multi-valued properties such as this one and
                                                // EmailAddresses are stored as one string produced
                                                // by ToString. They are not written as numbered
                                                // entries like the AD proxyAddresses and memberOf
                                                // values.
                                                if (pso1[0].Properties["AcceptMessagesOnlyFrom"].Value != null)
                                                {
                                                    string AcceptMessagesOnlyFrom = pso1[0].Properties["AcceptMessagesOnlyFrom"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/AcceptMessagesOnlyFrom", AcceptMessagesOnlyFrom);
                                                }
                                                if (pso1[0].Properties["AcceptMessagesOnlyFromDLMembers"].Value != null)
                                                {
                                                    string AcceptMessagesOnlyFromDLMembers = pso1[0].Properties["AcceptMessagesOnlyFromDLMembers"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/AcceptMessagesOnlyFromDLMembers", AcceptMessagesOnlyFromDLMembers);
                                                }
                                                if (pso1[0].Properties["AcceptMessagesOnlyFromSendersOrMembers"].Value != null)
                                                {
                                                    string AcceptMessagesOnlyFromSendersOrMembers = pso1[0].Properties["AcceptMessagesOnlyFromSendersOrMembers"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/AcceptMessagesOnlyFromSendersOrMembers", AcceptMessagesOnlyFromSendersOrMembers);
                                                }
                                                if (pso1[0].Properties["OrganizationalUnit"].Value != null)
                                                {
                                                    string OrganizationalUnit = pso1[0].Properties["OrganizationalUnit"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/OrganizationalUnit", OrganizationalUnit);
                                                }
                                                // CustomAttribute1 to CustomAttribute15 are each
                                                // stored only when set, so an export holds only the
                                                // attributes that had values.
                                                if (pso1[0].Properties["CustomAttribute1"].Value != null)
                                                {
                                                    string CustomAttribute1 = pso1[0].Properties["CustomAttribute1"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute1", CustomAttribute1);
                                                }
                                                if (pso1[0].Properties["CustomAttribute2"].Value != null)
                                                {
                                                    string CustomAttribute2 = pso1[0].Properties["CustomAttribute2"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute2", CustomAttribute2);
                                                }
                                                if (pso1[0].Properties["CustomAttribute3"].Value != null)
                                                {
                                                    string CustomAttribute3 = pso1[0].Properties["CustomAttribute3"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute3", CustomAttribute3);
                                                }
                                                if (pso1[0].Properties["CustomAttribute4"].Value != null)
                                                {
                                                    string CustomAttribute4 = pso1[0].Properties["CustomAttribute4"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute4", CustomAttribute4);
                                                }
                                                if (pso1[0].Properties["CustomAttribute5"].Value != null)
                                                {
                                                    string CustomAttribute5 = pso1[0].Properties["CustomAttribute5"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute5", CustomAttribute5);
                                                }
                                                if (pso1[0].Properties["CustomAttribute6"].Value != null)
                                                {
                                                    string CustomAttribute6 = pso1[0].Properties["CustomAttribute6"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute6", CustomAttribute6);
                                                }
                                                if (pso1[0].Properties["CustomAttribute7"].Value != null)
                                                {
                                                    string CustomAttribute7 = pso1[0].Properties["CustomAttribute7"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute7", CustomAttribute7);
                                                }
                                                if (pso1[0].Properties["CustomAttribute8"].Value != null)
                                                {
                                                    string CustomAttribute8 = pso1[0].Properties["CustomAttribute8"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute8", CustomAttribute8);
                                                }
                                                if (pso1[0].Properties["CustomAttribute9"].Value != null)
                                                {
                                                    string CustomAttribute9 = pso1[0].Properties["CustomAttribute9"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute9", CustomAttribute9);
                                                }
                                                if (pso1[0].Properties["CustomAttribute10"].Value != null)
                                                {
                                                    string CustomAttribute10 = pso1[0].Properties["CustomAttribute10"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute10", CustomAttribute10);
                                                }
                                                if (pso1[0].Properties["CustomAttribute11"].Value != null)
                                                {
                                                    string CustomAttribute11 = pso1[0].Properties["CustomAttribute11"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute11", CustomAttribute11);
                                                }
                                                if (pso1[0].Properties["CustomAttribute12"].Value != null)
                                                {
                                                    string CustomAttribute12 = pso1[0].Properties["CustomAttribute12"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute12", CustomAttribute12);
                                                }
                                                if (pso1[0].Properties["CustomAttribute13"].Value != null)
                                                {
                                                    string CustomAttribute13 = pso1[0].Properties["CustomAttribute13"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute13", CustomAttribute13);
                                                }
                                                if (pso1[0].Properties["CustomAttribute14"].Value != null)
                                                {
                                                    string CustomAttribute14 = pso1[0].Properties["CustomAttribute14"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute14", CustomAttribute14);
                                                }
                                                if (pso1[0].Properties["CustomAttribute15"].Value != null)
                                                {
                                                    string CustomAttribute15 = pso1[0].Properties["CustomAttribute15"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/CustomAttribute15", CustomAttribute15);
                                                }
                                                // EmailAddresses is the Exchange view of the
                                                // addresses. The AD section above stores
                                                // proxyAddresses separately as numbered keys, so
                                                // both forms can appear for the same user.
                                                if (pso1[0].Properties["EmailAddresses"].Value != null)
                                                {
                                                    string EmailAddresses = pso1[0].Properties["EmailAddresses"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/EmailAddresses", EmailAddresses);
                                                }
                                                if (pso1[0].Properties["GrantSendOnBehalfTo"].Value != null)
                                                {
                                                    string GrantSendOnBehalfTo = pso1[0].Properties["GrantSendOnBehalfTo"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/GrantSendOnBehalfTo", GrantSendOnBehalfTo);
                                                }
                                                if (pso1[0].Properties["HiddenFromAddressListsEnabled"].Value != null)
                                                {
                                                    string HiddenFromAddressListsEnabled = pso1[0].Properties["HiddenFromAddressListsEnabled"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/HiddenFromAddressListsEnabled", HiddenFromAddressListsEnabled);
                                                }
                                                if (pso1[0].Properties["EmailAddressPolicyEnabled"].Value != null)
                                                {
                                                    string EmailAddressPolicyEnabled = pso1[0].Properties["EmailAddressPolicyEnabled"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/EmailAddressPolicyEnabled", EmailAddressPolicyEnabled);
                                                }
                                                // RecipientType and RecipientTypeDetails tell a
                                                // reader whether the saved mailbox was a user,
                                                // shared, room or equipment mailbox.
                                                if (pso1[0].Properties["RecipientType"].Value != null)
                                                {
                                                    string RecipientType = pso1[0].Properties["RecipientType"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RecipientType", RecipientType);
                                                }
                                                if (pso1[0].Properties["RecipientTypeDetails"].Value != null)
                                                {
                                                    string RecipientTypeDetails = pso1[0].Properties["RecipientTypeDetails"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RecipientTypeDetails", RecipientTypeDetails);
                                                }
                                                if (pso1[0].Properties["RejectMessagesFrom"].Value != null)
                                                {
                                                    string RejectMessagesFrom = pso1[0].Properties["RejectMessagesFrom"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RejectMessagesFrom", RejectMessagesFrom);
                                                }
                                                if (pso1[0].Properties["RejectMessagesFromDLMembers"].Value != null)
                                                {
                                                    string RejectMessagesFromDLMembers = pso1[0].Properties["RejectMessagesFromDLMembers"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RejectMessagesFromDLMembers", RejectMessagesFromDLMembers);
                                                }
                                                if (pso1[0].Properties["RequireSenderAuthenticationEnabled"].Value != null)
                                                {
                                                    string RequireSenderAuthenticationEnabled = pso1[0].Properties["RequireSenderAuthenticationEnabled"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/RequireSenderAuthenticationEnabled", RequireSenderAuthenticationEnabled);
                                                }
                                                // This is the mailbox object's ExchangeVersion
                                                // property read from the server. It is not the
                                                // exchangeVersion setting used to pick the branch.
                                                if (pso1[0].Properties["ExchangeVersion"].Value != null)
                                                {
                                                    string ExchangeVersion = pso1[0].Properties["ExchangeVersion"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/ExchangeVersion", ExchangeVersion);
                                                }
                                                if (pso1[0].Properties["WhenChanged"].Value != null)
                                                {
                                                    string WhenChanged = pso1[0].Properties["WhenChanged"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/WhenChanged", WhenChanged);
                                                }
                                                if (pso1[0].Properties["WhenCreated"].Value != null)
                                                {
                                                    string WhenCreated = pso1[0].Properties["WhenCreated"].Value.ToString();
                                                    xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2010/WhenCreated", WhenCreated);
                                                }
                                            }
                                        }
                                    }                                        
                                }

                                // Exchange 2007 is handled in process instead of by remoting. The
                                // Exchange 2007 admin snap-in is loaded into a local runspace, so
                                // this machine needs the Exchange 2007 management tools installed.
                                if (exchangeVersion == "Exchange 2007")
                                {
                                    Runspace myRunSpace;
                                    RunspaceConfiguration rsConfig1 = RunspaceConfiguration.Create();
                                    PSSnapInException snapInException1 = null;
                                    // If the snap-in is not registered, AddPSSnapIn throws, and
                                    // the export catch reports it. Warnings from loading come back
                                    // through snapInException.
                                    PSSnapInInfo info1 = rsConfig1.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out snapInException1);
                                    myRunSpace = RunspaceFactory.CreateRunspace(rsConfig1);
                                    // The local runspace runs the Exchange cmdlets as the Windows
                                    // identity of this process.
                                    myRunSpace.Open();
                                    Pipeline pipeLine1 = myRunSpace.CreatePipeline();
                                    Command cmd1 = new Command("get-mailbox");
                                    // The 2007 branch uses the lower-case cmdlet name. PowerShell
                                    // resolves command names without regard to case.
                                    cmd1.Parameters.Add("Identity", termedUserSAMAccountName);
                                    pipeLine1.Commands.Add(cmd1);
                                    Collection<PSObject> pso1 = pipeLine1.Invoke();

                                    
                                    // Same pattern as the 2010/2013 branch, written under
                                    // SAM/Exchange2007/. The property set differs, with extras
                                    // such as ExchangeGuid, OfflineAddressBook, RulesQuota, Alias
                                    // and SamAccountName.
                                    if (pso1 != null)
                                    {
                                        if (pso1[0].Properties["Database"].Value != null)
                                        {
                                            string Database = pso1[0].Properties["Database"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/Database", Database);
                                        }
                                        if (pso1[0].Properties["DeliverToMailboxAndForward"].Value != null)
                                        {
                                            string DeliverToMailboxAndForward = pso1[0].Properties["DeliverToMailboxAndForward"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/DeliverToMailboxAndForward", DeliverToMailboxAndForward);
                                        }
                                        if (pso1[0].Properties["RetentionHoldEnabled"].Value != null)
                                        {
                                            string RetentionHoldEnabled = pso1[0].Properties["RetentionHoldEnabled"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RetentionHoldEnabled", RetentionHoldEnabled);
                                        }
                                        if (pso1[0].Properties["EndDateForRetentionHold"].Value != null)
                                        {
                                            string EndDateForRetentionHold = pso1[0].Properties["EndDateForRetentionHold"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/EndDateForRetentionHold", EndDateForRetentionHold);
                                        }
                                        if (pso1[0].Properties["StartDateForRetentionHold"].Value != null)
                                        {
                                            string StartDateForRetentionHold = pso1[0].Properties["StartDateForRetentionHold"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/StartDateForRetentionHold", StartDateForRetentionHold);
                                        }
                                        if (pso1[0].Properties["ManagedFolderMailboxPolicy"].Value != null)
                                        {
                                            string ManagedFolderMailboxPolicy = pso1[0].Properties["ManagedFolderMailboxPolicy"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ManagedFolderMailboxPolicy", ManagedFolderMailboxPolicy);
                                        }
                                        if (pso1[0].Properties["ExchangeGuid"].Value != null)
                                        {
                                            string ExchangeGuid = pso1[0].Properties["ExchangeGuid"].Value.ToString();
                                            // ExchangeGuid identifies the mailbox itself, which
                                            // makes it useful for matching an export to a mailbox
                                            // later.
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ExchangeGuid", ExchangeGuid);
                                        }
                                        if (pso1[0].Properties["ForwardingAddress"].Value != null)
                                        {
                                            string ForwardingAddress = pso1[0].Properties["ForwardingAddress"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ForwardingAddress", ForwardingAddress);
                                        }
                                        if (pso1[0].Properties["RetainDeletedItemsFor"].Value != null)
                                        {
                                            string RetainDeletedItemsFor = pso1[0].Properties["RetainDeletedItemsFor"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RetainDeletedItemsFor", RetainDeletedItemsFor);
                                        }
                                        if (pso1[0].Properties["OfflineAddressBook"].Value != null)
                                        {
                                            string OfflineAddressBook = pso1[0].Properties["OfflineAddressBook"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/OfflineAddressBook", OfflineAddressBook);
                                        }
                                        if (pso1[0].Properties["ProhibitSendQuota"].Value != null)
                                        {
                                            string ProhibitSendQuota = pso1[0].Properties["ProhibitSendQuota"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ProhibitSendQuota", ProhibitSendQuota);
                                        }
                                        if (pso1[0].Properties["ProhibitSendReceiveQuota"].Value != null)
                                        {
                                            string ProhibitSendReceiveQuota = pso1[0].Properties["ProhibitSendReceiveQuota"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ProhibitSendReceiveQuota", ProhibitSendReceiveQuota);
                                        }
                                        if (pso1[0].Properties["IssueWarningQuota"].Value != null)
                                        {
                                            string IssueWarningQuota = pso1[0].Properties["IssueWarningQuota"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/IssueWarningQuota", IssueWarningQuota);
                                        }
                                        if (pso1[0].Properties["RecipientLimits"].Value != null)
                                        {
                                            string RecipientLimits = pso1[0].Properties["RecipientLimits"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RecipientLimits", RecipientLimits);
                                        }
                                        // For 2007 this is stored under the name
                                        // UserAccountControl. The 2010/2013 branch stores
                                        // ExchangeUserAccountControl instead.
                                        if (pso1[0].Properties["UserAccountControl"].Value != null)
                                        {
                                            string UserAccountControl = pso1[0].Properties["UserAccountControl"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/UserAccountControl", UserAccountControl);
                                        }
                                        if (pso1[0].Properties["IsResource"].Value != null)
                                        {
                                            string IsResource = pso1[0].Properties["IsResource"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/IsResource", IsResource);
                                        }
                                        if (pso1[0].Properties["IsLinked"].Value != null)
                                        {
                                            string IsLinked = pso1[0].Properties["IsLinked"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/IsLinked", IsLinked);
                                        }
                                        if (pso1[0].Properties["IsShared"].Value != null)
                                        {
                                            string IsShared = pso1[0].Properties["IsShared"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/IsShared", IsShared);
                                        }
                                        if (pso1[0].Properties["LinkedMasterAccount"].Value != null)
                                        {
                                            string LinkedMasterAccount = pso1[0].Properties["LinkedMasterAccount"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/LinkedMasterAccount", LinkedMasterAccount);
                                        }
                                        if (pso1[0].Properties["ResourceCapacity"].Value != null)
                                        {
                                            string ResourceCapacity = pso1[0].Properties["ResourceCapacity"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ResourceCapacity", ResourceCapacity);
                                        }
                                        if (pso1[0].Properties["ResourceType"].Value != null)
                                        {
                                            string ResourceType = pso1[0].Properties["ResourceType"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ResourceType", ResourceType);
                                        }
                                        if (pso1[0].Properties["ResourceType"].Value != null)
                                        {
                                            string ResourceType = pso1[0].Properties["ResourceType"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ResourceType", ResourceType);
                                        }
                                        // The SamAccountName reported by Exchange is stored next
                                        // to the SAM name that was looked up, and both can be
                                        // compared in the export.
                                        if (pso1[0].Properties["SamAccountName"].Value != null)
                                        {
                                            string SamAccountName = pso1[0].Properties["SamAccountName"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/SamAccountName", SamAccountName);
                                        }
                                        if (pso1[0].Properties["ServerName"].Value != null)
                                        {
                                            string ServerName = pso1[0].Properties["ServerName"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ServerName", ServerName);
                                        }
                                        if (pso1[0].Properties["RulesQuota"].Value != null)
                                        {
                                            string RulesQuota = pso1[0].Properties["RulesQuota"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RulesQuota", RulesQuota);
                                        }
                                        if (pso1[0].Properties["Extensions"].Value != null)
                                        {
                                            string Extensions = pso1[0].Properties["Extensions"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/Extensions", Extensions);
                                        }
                                        if (pso1[0].Properties["AcceptMessagesOnlyFrom"].Value != null)
                                        {
                                            string AcceptMessagesOnlyFrom = pso1[0].Properties["AcceptMessagesOnlyFrom"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/AcceptMessagesOnlyFrom", AcceptMessagesOnlyFrom);
                                        }
                                        if (pso1[0].Properties["AcceptMessagesOnlyFromDLMembers"].Value != null)
                                        {
                                            string AcceptMessagesOnlyFromDLMembers = pso1[0].Properties["AcceptMessagesOnlyFromDLMembers"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/AcceptMessagesOnlyFromDLMembers", AcceptMessagesOnlyFromDLMembers);
                                        }
                                        if (pso1[0].Properties["Alias"].Value != null)
                                        {
                                            string Alias = pso1[0].Properties["Alias"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/Alias", Alias);
                                        }
                                        if (pso1[0].Properties["OrganizationalUnit"].Value != null)
                                        {
                                            string OrganizationalUnit = pso1[0].Properties["OrganizationalUnit"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/OrganizationalUnit", OrganizationalUnit);
                                        }
                                        if (pso1[0].Properties["CustomAttribute1"].Value != null)
                                        {
                                            string CustomAttribute1 = pso1[0].Properties["CustomAttribute1"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute1", CustomAttribute1);
                                        }
                                        if (pso1[0].Properties["CustomAttribute2"].Value != null)
                                        {
                                            string CustomAttribute2 = pso1[0].Properties["CustomAttribute2"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute2", CustomAttribute2);
                                        }
                                        if (pso1[0].Properties["CustomAttribute3"].Value != null)
                                        {
                                            string CustomAttribute3 = pso1[0].Properties["CustomAttribute3"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute3", CustomAttribute3);
                                        }
                                        if (pso1[0].Properties["CustomAttribute4"].Value != null)
                                        {
                                            string CustomAttribute4 = pso1[0].Properties["CustomAttribute4"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute4", CustomAttribute4);
                                        }
                                        if (pso1[0].Properties["CustomAttribute5"].Value != null)
                                        {
                                            string CustomAttribute5 = pso1[0].Properties["CustomAttribute5"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute5", CustomAttribute5);
                                        }
                                        if (pso1[0].Properties["CustomAttribute6"].Value != null)
                                        {
                                            string CustomAttribute6 = pso1[0].Properties["CustomAttribute6"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute6", CustomAttribute6);
                                        }
                                        if (pso1[0].Properties["CustomAttribute7"].Value != null)
                                        {
                                            string CustomAttribute7 = pso1[0].Properties["CustomAttribute7"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute7", CustomAttribute7);
                                        }
                                        if (pso1[0].Properties["CustomAttribute8"].Value != null)
                                        {
                                            string CustomAttribute8 = pso1[0].Properties["CustomAttribute8"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute8", CustomAttribute8);
                                        }
                                        if (pso1[0].Properties["CustomAttribute9"].Value != null)
                                        {
                                            string CustomAttribute9 = pso1[0].Properties["CustomAttribute9"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute9", CustomAttribute9);
                                        }
                                        if (pso1[0].Properties["CustomAttribute10"].Value != null)
                                        {
                                            string CustomAttribute10 = pso1[0].Properties["CustomAttribute10"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute10", CustomAttribute10);
                                        }
                                        if (pso1[0].Properties["CustomAttribute11"].Value != null)
                                        {
                                            string CustomAttribute11 = pso1[0].Properties["CustomAttribute11"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute11", CustomAttribute11);
                                        }
                                        if (pso1[0].Properties["CustomAttribute12"].Value != null)
                                        {
                                            string CustomAttribute12 = pso1[0].Properties["CustomAttribute12"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute12", CustomAttribute12);
                                        }
                                        if (pso1[0].Properties["CustomAttribute13"].Value != null)
                                        {
                                            string CustomAttribute13 = pso1[0].Properties["CustomAttribute13"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute13", CustomAttribute13);
                                        }
                                        if (pso1[0].Properties["CustomAttribute14"].Value != null)
                                        {
                                            string CustomAttribute14 = pso1[0].Properties["CustomAttribute14"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute14", CustomAttribute14);
                                        }
                                        if (pso1[0].Properties["CustomAttribute15"].Value != null)
                                        {
                                            string CustomAttribute15 = pso1[0].Properties["CustomAttribute15"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/CustomAttribute15", CustomAttribute15);
                                        }
                                        if (pso1[0].Properties["EmailAddresses"].Value != null)
                                        {
                                            string EmailAddresses = pso1[0].Properties["EmailAddresses"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/EmailAddresses", EmailAddresses);
                                        }
                                        if (pso1[0].Properties["GrantSendOnBehalfTo"].Value != null)
                                        {
                                            string GrantSendOnBehalfTo = pso1[0].Properties["GrantSendOnBehalfTo"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/GrantSendOnBehalfTo", GrantSendOnBehalfTo);
                                        }
                                        if (pso1[0].Properties["HiddenFromAddressListsEnabled"].Value != null)
                                        {
                                            string HiddenFromAddressListsEnabled = pso1[0].Properties["HiddenFromAddressListsEnabled"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/HiddenFromAddressListsEnabled", HiddenFromAddressListsEnabled);
                                        }
                                        if (pso1[0].Properties["EmailAddressPolicyEnabled"].Value != null)
                                        {
                                            string EmailAddressPolicyEnabled = pso1[0].Properties["EmailAddressPolicyEnabled"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/EmailAddressPolicyEnabled", EmailAddressPolicyEnabled);
                                        }
                                        if (pso1[0].Properties["RecipientType"].Value != null)
                                        {
                                            string RecipientType = pso1[0].Properties["RecipientType"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RecipientType", RecipientType);
                                        }
                                        if (pso1[0].Properties["RecipientTypeDetails"].Value != null)
                                        {
                                            string RecipientTypeDetails = pso1[0].Properties["RecipientTypeDetails"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RecipientTypeDetails", RecipientTypeDetails);
                                        }
                                        if (pso1[0].Properties["RejectMessagesFrom"].Value != null)
                                        {
                                            string RejectMessagesFrom = pso1[0].Properties["RejectMessagesFrom"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RejectMessagesFrom", RejectMessagesFrom);
                                        }
                                        if (pso1[0].Properties["RejectMessagesFromDLMembers"].Value != null)
                                        {
                                            string RejectMessagesFromDLMembers = pso1[0].Properties["RejectMessagesFromDLMembers"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RejectMessagesFromDLMembers", RejectMessagesFromDLMembers);
                                        }
                                        if (pso1[0].Properties["RequireSenderAuthenticationEnabled"].Value != null)
                                        {
                                            string RequireSenderAuthenticationEnabled = pso1[0].Properties["RequireSenderAuthenticationEnabled"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/RequireSenderAuthenticationEnabled", RequireSenderAuthenticationEnabled);
                                        }
                                        if (pso1[0].Properties["ExchangeVersion"].Value != null)
                                        {
                                            string ExchangeVersion = pso1[0].Properties["ExchangeVersion"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/ExchangeVersion", ExchangeVersion);
                                        }
                                        if (pso1[0].Properties["WhenChanged"].Value != null)
                                        {
                                            string WhenChanged = pso1[0].Properties["WhenChanged"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/WhenChanged", WhenChanged);
                                        }
                                        if (pso1[0].Properties["WhenCreated"].Value != null)
                                        {
                                            string WhenCreated = pso1[0].Properties["WhenCreated"].Value.ToString();
                                            xmlSettings.PutSetting(termedUserSAMAccountName + "/Exchange2007/WhenCreated", WhenCreated);
                                        }
                                    }                                        
                                
                                }
                            }

                            //
                            // Export lync
                            //

                            if (userOptionsLync == true)
                            {
                                // The Lync export connects to the server's /OCSPowerShell endpoint
                                // over https. It uses the default PowerShell shell URI and
                                // NegotiateWithImplicitCredential, so it also runs as the Windows
                                // identity of this process.
                                PSCredential Latecredentials = null;
                                WSManConnectionInfo connectionLateInfo = new WSManConnectionInfo(new Uri("https://" + lyncHostName + "/OCSPowerShell"),
                                "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", 
                                Latecredentials);
                                connectionLateInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;
                                // Opened synchronously, and a connection or authentication failure
                                // throws into the export catch.
                                Runspace myLateRunSpace = RunspaceFactory.CreateRunspace(connectionLateInfo);
                                myLateRunSpace.Open();
                                
                                // Get-CsUser takes the SAM name as its identity, and each non-null
                                // property of the first returned user goes under SAM/Lync2010/.
                                Command cmd1 = new Command("Get-CsUser");
                                cmd1.Parameters.Add("Identity", termedUserSAMAccountName);
                                Pipeline pipeLine1 = myLateRunSpace.CreatePipeline();
                                pipeLine1.Commands.Add(cmd1);
                                Collection<PSObject> pso1 = pipeLine1.Invoke();

                                if (pso1 != null)
                                {
                                    // The Lync Identity is stored under the key name lyncIdentity,
                                    // not Identity.
                                    if (pso1[0].Properties["Identity"].Value != null)
                                    {
                                        string lyncIdentity = pso1[0].Properties["Identity"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/lyncIdentity", lyncIdentity);
                                    }
                                    // The policy values from here on are stored as the text of
                                    // each assigned policy, and unassigned policies come back null
                                    // and are skipped.
                                    if (pso1[0].Properties["VoicePolicy"].Value != null)
                                    {
                                        string VoicePolicy = pso1[0].Properties["VoicePolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/VoicePolicy", VoicePolicy);
                                    }
                                    if (pso1[0].Properties["ConferencingPolicy"].Value != null)
                                    {
                                        string ConferencingPolicy = pso1[0].Properties["ConferencingPolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/ConferencingPolicy", ConferencingPolicy);
                                    }
                                    if (pso1[0].Properties["PresencePolicy"].Value != null)
                                    {
                                        string PresencePolicy = pso1[0].Properties["PresencePolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/PresencePolicy", PresencePolicy);
                                    }
                                    if (pso1[0].Properties["DialPlan"].Value != null)
                                    {
                                        string DialPlan = pso1[0].Properties["DialPlan"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/DialPlan", DialPlan);
                                    }
                                    if (pso1[0].Properties["LocationPolicy"].Value != null)
                                    {
                                        string LocationPolicy = pso1[0].Properties["LocationPolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/LocationPolicy", LocationPolicy);
                                    }
                                    if (pso1[0].Properties["ClientPolicy"].Value != null)
                                    {
                                        string ClientPolicy = pso1[0].Properties["ClientPolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/ClientPolicy", ClientPolicy);
                                    }
                                    if (pso1[0].Properties["ClientVersionPolicy"].Value != null)
                                    {
                                        string ClientVersionPolicy = pso1[0].Properties["ClientVersionPolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/ClientVersionPolicy", ClientVersionPolicy);
                                    }
                                    if (pso1[0].Properties["ArchivingPolicy"].Value != null)
                                    {
                                        string ArchivingPolicy = pso1[0].Properties["ArchivingPolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/ArchivingPolicy", ArchivingPolicy);
                                    }
                                    if (pso1[0].Properties["PinPolicy"].Value != null)
                                    {
                                        string PinPolicy = pso1[0].Properties["PinPolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/PinPolicy", PinPolicy);
                                    }
                                    if (pso1[0].Properties["ExternalAccessPolicy"].Value != null)
                                    {
                                        string ExternalAccessPolicy = pso1[0].Properties["ExternalAccessPolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/ExternalAccessPolicy", ExternalAccessPolicy);
                                    }
                                    if (pso1[0].Properties["HostedVoiceMail"].Value != null)
                                    {
                                        string HostedVoiceMail = pso1[0].Properties["HostedVoiceMail"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/HostedVoiceMail", HostedVoiceMail);
                                    }
                                    if (pso1[0].Properties["HostedVoicemailPolicy"].Value != null)
                                    {
                                        string HostedVoicemailPolicy = pso1[0].Properties["HostedVoicemailPolicy"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/HostedVoicemailPolicy", HostedVoicemailPolicy);
                                    }
                                    if (pso1[0].Properties["HostingProvider"].Value != null)
                                    {
                                        string HostingProvider = pso1[0].Properties["HostingProvider"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/HostingProvider", HostingProvider);
                                    }
                                    if (pso1[0].Properties["RegistrarPool"].Value != null)
                                    {
                                        string RegistrarPool = pso1[0].Properties["RegistrarPool"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/RegistrarPool", RegistrarPool);
                                    }
                                    // SipAddress and LineURI are the values needed to restore the
                                    // user's Lync address and phone number later.
                                    if (pso1[0].Properties["SipAddress"].Value != null)
                                    {
                                        string SipAddress = pso1[0].Properties["SipAddress"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/SipAddress", SipAddress);
                                    }
                                    if (pso1[0].Properties["LineURI"].Value != null)
                                    {
                                        string LineURI = pso1[0].Properties["LineURI"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/LineURI", LineURI);
                                    }
                                    if (pso1[0].Properties["EnterpriseVoiceEnabled"].Value != null)
                                    {
                                        string EnterpriseVoiceEnabled = pso1[0].Properties["EnterpriseVoiceEnabled"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/EnterpriseVoiceEnabled", EnterpriseVoiceEnabled);
                                    }
                                    if (pso1[0].Properties["HomeServer"].Value != null)
                                    {
                                        string HomeServer = pso1[0].Properties["HomeServer"].Value.ToString();
                                        xmlSettings.PutSetting(termedUserSAMAccountName + "/Lync2010/HomeServer", HomeServer);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // One handler covers the whole export. The failing part's message is shown
                        // and logged, then the job continues with the home-folder move.
                        MessageBox.Show(ex.Message,"Bralafen Error",MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        Logger.Log(termedUserSAMAccountName, "Error: " + ex.Message);
                        if (ex.InnerException != null) { Logger.Log(" ", "ERROR InnerException: " + ex.InnerException.ToString()); }
                        if (ex.StackTrace != null) { Logger.Log(" ", "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                    }


                
                    //
                    // Move Home folder with data if selected
                    //

                    if (moveHomeFolderCheckBox)
                    {
                        // Has its own handler, separate from the export. A failed move does not
                        // stop the profile step or later sections.
                        try
                        {
                            backgroundWorker.ReportProgress(15); // Update the progress bar
                            string destination = fileMoveHomeFolderDestinationTextBox + @"\" + termedUserSAMAccountName;
                            Logger.Log(termedUserSAMAccountName, "Info: Moving home folderto " + destination);
                            DirectorySearcher search = new DirectorySearcher(directoryObject);
                            SearchResult result = null;
                            // This lookup does not check for null, so a missing user makes
                            // GetDirectoryEntry throw and the catch below reports it.
                            search.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(termedUserSAMAccountName) + "))";
                            search.PageSize = 999999;
                            search.CacheResults = false;
                            result = search.FindOne();
                            DirectoryEntry de = result.GetDirectoryEntry();
                    
                            // The two if statements are exact complements: the folder is moved
                            // when homeDirectory is set, and the operator is told when it is not.
                            if (de.Properties["homeDirectory"].Value != null)
                            {
                                string homeDirectory = de.Properties["homeDirectory"][0].ToString();
                                // Passes the SAM name, the source path from AD and the destination
                                // to the shared DirectoryMove helper.
                                Utils.DirectoryMove(termedUserSAMAccountName, homeDirectory, destination);
                            }

                            if (de.Properties["homeDirectory"].Value == null)
                            {
                                MessageBox.Show("Home directory is not set on " + termedUserSAMAccountName + ". Data will not be copied.");
                            }

                            // Only the searcher is disposed. The directory entry is left to the
                            // garbage collector.
                            search.Dispose();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Bralafen Error",MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            Logger.Log(termedUserSAMAccountName, "Error: " + ex.Message);
                            if (ex.InnerException != null) { Logger.Log(" ", "ERROR InnerException: " + ex.InnerException.ToString()); }
                            if (ex.StackTrace != null) { Logger.Log(" ", "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                        }
                    }
                    
                    
                    //
                    // Copy profile path if selected
                    //

                    if (vars.TaskscheckBoxCopyProfilePathto && vars.TaskstextBoxCopyProfilePathto != null)
                    {
                        // Runs only when its check box is set and a destination is given. Like the
                        // home-folder move, it sits inside the file-operations option.
                        try
                        {
                            backgroundWorker.ReportProgress(15); // Update the progress bar
                            // Built the same way as the home-folder destination: configured base,
                            // backslash, SAM name.
                            string destination = vars.TaskstextBoxCopyProfilePathto + @"\" + termedUserSAMAccountName;
                            Logger.Log(termedUserSAMAccountName, "Info: copying profile path to " + destination);
                            DirectorySearcher search = new DirectorySearcher(directoryObject);
                            SearchResult result = null;
                            search.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(termedUserSAMAccountName) + "))";
                            search.PageSize = 999999;
                            search.CacheResults = false;
                            // Looks the user up again by SAM name instead of reusing the earlier
                            // result, because each step runs on its own.
                            result = search.FindOne();
                            DirectoryEntry de = result.GetDirectoryEntry();
                    
                            if (de.Properties["profilePath"].Value != null)
                            {
                                string profilePath = de.Properties["profilePath"][0].ToString();
                                // Uses the same DirectoryMove helper as the home-folder step, with
                                // the profile path as the source.
                                Utils.DirectoryMove(termedUserSAMAccountName, profilePath, destination);
                            }

                            if (de.Properties["profilePath"].Value == null)
                            {
                                // When profilePath is empty, the step only shows a message.
                                // Nothing is written to the log.
                                MessageBox.Show("Profile path is not set on " + termedUserSAMAccountName + ". Data will not be copied.");
                            }

                            search.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // Shows and logs a profile-step failure, then continues with the Lync
                            // section.
                            MessageBox.Show(ex.Message,"Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            Logger.Log(termedUserSAMAccountName, "Error: " + ex.Message);
                            if (ex.InnerException != null) { Logger.Log(" ", "ERROR InnerException: " + ex.InnerException.ToString()); }
                            if (ex.StackTrace != null) { Logger.Log(" ", "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                        }
                    }

                    //
                    // END Export of User Settings
                    //
                }



                //
                // Disable Lync
                //

                if (userOptionsLync == true)
                {
                    // Gated by the Lync option and the disable check box. When the export is
                    // enabled it has already captured the Lync settings before they are removed
                    // here.
                    try
                    {
                        if (disableLyncCheckbox)
                        {
                            backgroundWorker.ReportProgress(25); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Running Disabe-CSUser …");
                            PSCredential Lyncredentials = null;
                            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://" + lyncHostName + "/OCSPowerShell"),
                            "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", 
                            Lyncredentials);
                            // Uses the same endpoint and authentication as the Lync export, but
                            // creates a new runspace, because the export's runspace is local to
                            // that block.
                            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;
                            // Disable-CSUser takes the SAM name as its identity.
                            Command cmd1 = new Command("Disable-CSUser");
                            cmd1.Parameters.Add("Identity", termedUserSAMAccountName);
                            // The using block closes the remote session even if Invoke throws.
                            using (Runspace myRunSpace = RunspaceFactory.CreateRunspace(connectionInfo))
                            {
                                myRunSpace.Open();
                                Pipeline pipeLine1 = myRunSpace.CreatePipeline();
                                pipeLine1.Commands.Add(cmd1);
                                pipeLine1.Invoke();
                                pipeLine1.Dispose();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Shows a Lync failure and logs it with a pointer to the log, then
                        // continues with Exchange.
                        MessageBox.Show(ex.Message,"Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        Logger.Log(termedUserSAMAccountName, "Error: " + ex.Message + ". See log for more information");
                        if (ex.InnerException != null) { Logger.Log(" ", "ERROR InnerException: " + ex.InnerException.ToString()); }
                        if (ex.StackTrace != null) { Logger.Log(" ", "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                    }
                }


                //
                // Disable Exchange
                // Grant Full Permission to manager
                // Forward eamil to 
                // Set Out of office
                //

                if (userOptionsExchange == true)
                {
                    try
                    {
                        // Both Exchange branches sit inside this option check: 2010/2013 in this
                        // try and 2007 in the second. Because only one version string can match,
                        // at most one branch does work.
                        if (exchangeVersion == "Exchange 2010" || exchangeVersion == "Exchange 2013")
                        {
                            //
                            // get Exchange 2010 Management Shell
                            //


                            PSCredential credentials = null;
                            // No null check on the host name here. A missing name makes the URI or
                            // the connection fail, and the catch below reports it.
                            string computerName = exchangeHostName;
                            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + computerName + "/PowerShell"),
                            "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                            credentials);
                            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

                            // One runspace serves every Exchange 2010/2013 step below, and each
                            // step creates its own pipeline on it. The steps therefore run one
                            // after another in the order written, and an exception in any of them
                            // skips every later step in this block.
                            Runspace myRunSpace3 = RunspaceFactory.CreateRunspace(connectionInfo);
                            myRunSpace3.Open();


                            //
                            // Export user mailbox to PST on network share
                            //
                            if (exportToPSTCheckBox)
                            {
                                // The PST export is the first mailbox step, so it is queued before
                                // any forwarding, permission or disable change.
                                backgroundWorker.ReportProgress(20); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Exporting mailbox to PST …");
                                Command cmd20 = new Command("New-MailboxExportRequest");
                                cmd20.Parameters.Add("mailbox", termedUserSAMAccountName);
                                // Passing confirm as false suppresses the confirmation prompt,
                                // which this non-interactive pipeline cannot answer.
                                cmd20.Parameters.Add("confirm", false);
                                // BadItemLimit 999 lets the export skip up to 999 corrupt items.
                                // Exchange requires AcceptLargeDataLoss when the limit is set this
                                // high.
                                cmd20.Parameters.Add("BadItemLimit", 999);
                                cmd20.Parameters.Add("AcceptLargeDataLoss", true);
                                string PSTDestination = filePSTDestinationTextBox;
                                // Only the end of the path is trimmed. Trailing backslashes and
                                // newlines are removed and interior ones are kept.
                                char[] charsToTrim = { '\\', '\n' };
                                string PSTDestination2 = filePSTDestinationTextBox.TrimEnd(charsToTrim);
                                string PSTexportLocationAndName2 =  PSTDestination2 + @"\"+ termedUserSAMAccountName + ".pst";
                                cmd20.Parameters.Add("FilePath", PSTexportLocationAndName2);
                                Pipeline pipeLine20 = myRunSpace3.CreatePipeline();
                                pipeLine20.Commands.Add(cmd20);
                                // New-MailboxExportRequest only creates a request that the
                                // Exchange server works through later. The PST is written by the
                                // server, so its account needs access to the share.
                                Collection<PSObject> pso20 = pipeLine20.Invoke();
                                pipeLine20.Dispose();

                            }

                            //
                            // Remove mobible phone partership
                            //

                            if (vars.TasksExchangeRemoveMobiblePhonePartership)
                            {
                                // The log line records the equivalent one-line PowerShell command
                                // for the operator.
                                Logger.Log(termedUserSAMAccountName, "Info: Remove mobible phone partership...command is Get-ActiveSyncDeviceStatistics -Mailbox " + termedUserSAMAccountName + " | Remove-ActiveSyncDevice -confirm:$false");
                                // Builds a two-command pipeline. Every device found by
                                // Get-ActiveSyncDeviceStatistics for the mailbox is piped into
                                // Remove-ActiveSyncDevice, so all partnerships go in one invoke,
                                // and a mailbox with no devices removes nothing.
                                Command cmdMobbile = new Command("Get-ActiveSyncDeviceStatistics");
                                cmdMobbile.Parameters.Add("Mailbox",termedUserSAMAccountName);
                                Pipeline pipeLineMobbile = myRunSpace3.CreatePipeline();
                                pipeLineMobbile.Commands.Add(cmdMobbile);
                                Command cmd2Mobile = new Command("Remove-ActiveSyncDevice");
                                // Confirm false keeps Remove-ActiveSyncDevice from prompting for
                                // each device.
                                cmd2Mobile.Parameters.Add("Confirm", false);
                                pipeLineMobbile.Commands.Add(cmd2Mobile);
                                Collection<PSObject> psoMobile = pipeLineMobbile.Invoke();
                                pipeLineMobbile.Dispose();
                            }

                            //
                            // Perform remote wipe
                            //

                            if (vars.TasksExchangePerformaRemoteWipe)
                            {
                                // Same pipeline shape as the partnership removal, but each device
                                // is piped into Clear-ActiveSyncDevice, which issues a remote wipe
                                // to every device of the mailbox.
                                Logger.Log(termedUserSAMAccountName, "Info: Perform a remote wipe...command is Get-ActiveSyncDeviceStatistics -Mailbox " + termedUserSAMAccountName + " | Clear-ActiveSyncDevice -confirm:$false");
                                Command cmdMobbile = new Command("Get-ActiveSyncDeviceStatistics");
                                cmdMobbile.Parameters.Add("Mailbox", termedUserSAMAccountName);
                                Pipeline pipeLineMobbile = myRunSpace3.CreatePipeline();
                                pipeLineMobbile.Commands.Add(cmdMobbile);
                                Command cmd2Mobile = new Command("Clear-ActiveSyncDevice");
                                cmd2Mobile.Parameters.Add("Confirm", false);
                                pipeLineMobbile.Commands.Add(cmd2Mobile);
                                Collection<PSObject> psoMobile = pipeLineMobbile.Invoke();
                                pipeLineMobbile.Dispose();
                            }
                       

                            //
                            // Remove Calendar Items in Shared resources
                            //
                         

                            if (exchangeRemoveCalItems)
                            {
                                // The resource-calendar cleanup first reads the user's primary
                                // SMTP address, because the search query matches on sender
                                // address.
                                backgroundWorker.ReportProgress(30); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Removing calendar items from resource mailboxes …");
                                string primarySMTPAddress = null;
                                Command cmd1 = new Command("Get-Mailbox");
                                cmd1.Parameters.Add("Identity", termedUserSAMAccountName);
                                Pipeline pipeLine1 = myRunSpace3.CreatePipeline();
                                pipeLine1.Commands.Add(cmd1);
                                Collection<PSObject> pso1 = pipeLine1.Invoke();

                                if (pso1 != null)
                                {
                                    // Only the first returned mailbox is read. Without a primary
                                    // address the cleanup is skipped with no message.
                                    if (pso1[0].Properties["PrimarySmtpAddress"].Value != null)
                                    {
                                        primarySMTPAddress = pso1[0].Properties["PrimarySmtpAddress"].Value.ToString();

                                        // The search is an AQS query that matches items sent from
                                        // the user's address that are meetings, for example
                                        // from:<address> kind:meetings.
                                        string search = "from:" + primarySMTPAddress + " kind:meetings";

                                        // One Search-Mailbox run per configured resource mailbox,
                                        // in list order. An empty list makes this step do nothing.
                                        foreach (string resourceMailbox in resourceMailboxList)
                                        {
                                            Command cmd2 = new Command("search-mailbox");
                                            cmd2.Parameters.Add("identity", resourceMailbox);
                                            cmd2.Parameters.Add("SearchQuery", search);
                                            // DeleteContent removes the matching items instead of
                                            // copying them. Force suppresses the confirmation
                                            // prompt.
                                            cmd2.Parameters.Add("DeleteContent", true);
                                            cmd2.Parameters.Add("Force", true);

                                            Pipeline pipeLine2 = myRunSpace3.CreatePipeline();
                                            pipeLine2.Commands.Add(cmd2);
                                            Collection<PSObject> pso2 = pipeLine2.Invoke();
                                            pipeLine2.Dispose();

                                        }
                                    }
                                }
                            }

                            // Meeting cancellation goes through Exchange Web Services, not
                            // PowerShell. PowerShell is used only to find the user's address.
                            if (vars.TasksExchange2010CancelMeetings == true)
                            {
                                Logger.Log(termedUserSAMAccountName, "Info: Exchange: Cancel Meetings via EWS. Autodiscover must be configured for this to work. ");
                                Command csEWS = new Command("Get-Mailbox");
                                csEWS.Parameters.Add("Identity", termedUserSAMAccountName);
                                Pipeline pipeLineEWS1 = myRunSpace3.CreatePipeline();
                                pipeLineEWS1.Commands.Add(csEWS);
                                Collection<PSObject> psoEWS1 = pipeLineEWS1.Invoke();
                                // An empty Get-Mailbox result is logged as user not found instead
                                // of throwing.
                                if (psoEWS1.Count != 0)
                                {
                                    // WindowsEmailAddress is the address passed to the EWS helper.
                                    // This step does not use PrimarySmtpAddress.
                                    string smptaddress = psoEWS1[0].Properties["WindowsEmailAddress"].Value.ToString();                                   
                                    string messageBox = "Meeting cancelled by Bralafen Z-Term.";
                                    // A non-null configured message replaces the built-in default
                                    // cancellation text.
                                    if (vars.TasksExchange2010MeetingCancelationMessage != null) { messageBox = vars.TasksExchange2010MeetingCancelationMessage; }
                                    // The version name is passed without its space, as
                                    // Exchange2010 or Exchange2013. Each of the two checks matches
                                    // only its own version, so at most one call runs.
                                    if (exchangeVersion == "Exchange 2010") { ZTermFunctions.ExchangeTasks.CancelAllMeetings(smptaddress, messageBox, "Exchange2010"); }                                 
                                    if (exchangeVersion == "Exchange 2013") { ZTermFunctions.ExchangeTasks.CancelAllMeetings(smptaddress, messageBox, "Exchange2013"); }                                  
                                    Logger.Log(termedUserSAMAccountName, "Info: Exchange: User SMTP Address is " + smptaddress);
                                }
                                if (psoEWS1.Count == 0) { Logger.Log(termedUserSAMAccountName, "Error: User not found. "); }

                            }

                            //
                            // Grant Manager full access to users mailbox
                            //

                            if (exchangeGrantADManagerFullAccessCheckBox)
                            {


                                // Manager access reads the Manager property from Get-User and
                                // grants that identity full access.
                                backgroundWorker.ReportProgress(35); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Granting full access …");
                                Command cmd4b = new Command("Get-User");
                                cmd4b.Parameters.Add("Identity", termedUserSAMAccountName);
                                Pipeline pipeLine4b = myRunSpace3.CreatePipeline();
                                pipeLine4b.Commands.Add(cmd4b);
                                Collection<PSObject> pso4b = pipeLine4b.Invoke();

                                if (pso4b != null)
                                {
                                    // The manager identity is taken as the text of the Manager
                                    // value. A user with no manager makes Value null, and ToString
                                    // throws into the Exchange catch.
                                    string manager = pso4b[0].Properties["Manager"].Value.ToString();
                                    Command cmd4 = new Command("Add-mailboxpermission");
                                    cmd4.Parameters.Add("identity", termedUserSAMAccountName);
                                    cmd4.Parameters.Add("User", manager);
                                    // AccessRights fullaccess gives the manager full mailbox
                                    // access. Exchange reads the value without regard to case.
                                    cmd4.Parameters.Add("AccessRights", "fullaccess");
                                    Pipeline pipeLine4 = myRunSpace3.CreatePipeline();
                                    pipeLine4.Commands.Add(cmd4);
                                    Collection<PSObject> pso4 = pipeLine4.Invoke();
                                    pipeLine4.Dispose();
                                }
                            }

                            // The explicit full-access grant is the alternative to manager access
                            // in this branch. It runs only when manager access is off and a user
                            // is named.
                            if (exchangeGrantADManagerFullAccessCheckBox == false && exchangeGrantFullAccessTo != null)
                            {
                                Command cmd4 = new Command("Add-mailboxpermission");
                                cmd4.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd4.Parameters.Add("User", exchangeGrantFullAccessTo);
                                cmd4.Parameters.Add("AccessRights", "fullaccess");
                                Pipeline pipeLine4 = myRunSpace3.CreatePipeline();
                                pipeLine4.Commands.Add(cmd4);
                                Collection<PSObject> pso4 = pipeLine4.Invoke();
                                pipeLine4.Dispose();
                            }

                            //
                            // Set Out of office reply text
                            //
                            if (exchange2010OOO != null)
                            {
                                // Sets the auto-reply text and state in one call. Once it runs,
                                // the reply is on.
                                backgroundWorker.ReportProgress(40); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting out of office reply …");
                                Command cmd5 = new Command("Set-MailboxAutoReplyConfiguration");
                                cmd5.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd5.Parameters.Add("InternalMessage", exchange2010OOO);
                                // The same text goes to internal and external senders, and
                                // ExternalAudience All means every external sender receives it.
                                cmd5.Parameters.Add("ExternalMessage", exchange2010OOO);
                                cmd5.Parameters.Add("ExternalAudience", "All");
                                cmd5.Parameters.Add("AutoReplyState", "Enabled");
                                Pipeline pipeLine5 = myRunSpace3.CreatePipeline();
                                pipeLine5.Commands.Add(cmd5);
                                Collection<PSObject> pso5 = pipeLine5.Invoke();
                                pipeLine5.Dispose();
                            }

                            //
                            // Clear Out of office
                            //
                            if (exchange2010ClearOOO)
                            {
                                // If both setting and clearing are selected, clearing runs second,
                                // so the reply ends up off.
                                backgroundWorker.ReportProgress(45); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Clearing out of office reply …");
                                Command cmd5 = new Command("Set-MailboxAutoReplyConfiguration");
                                cmd5.Parameters.Add("identity", termedUserSAMAccountName);
                                // The integer 0 is converted by PowerShell parameter binding to
                                // the AutoReplyState value for a disabled reply. The setting step
                                // uses the string "Enabled".
                                cmd5.Parameters.Add("AutoReplyState", 0);
                                Pipeline pipeLine5 = myRunSpace3.CreatePipeline();
                                pipeLine5.Commands.Add(cmd5);
                                Collection<PSObject> pso5 = pipeLine5.Invoke();
                                pipeLine5.Dispose();
                            }

                            //
                            // Forward email
                            //
                            if (exchangeForwardEmailCheckBox && exchangeForwardEmailTo != null)
                            {
                                // Needs both the flag and a non-null target.
                                backgroundWorker.ReportProgress(50); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting email forward to " + exchangeForwardEmailTo);
                                Command cmd6 = new Command("Set-Mailbox");
                                cmd6.Parameters.Add("identity", termedUserSAMAccountName);
                                // forwardingaddress takes a recipient identity known to Exchange.
                                // An external SMTP address without a matching recipient fails.
                                cmd6.Parameters.Add("forwardingaddress", exchangeForwardEmailTo);
                                Pipeline pipeLine6 = myRunSpace3.CreatePipeline();
                                pipeLine6.Commands.Add(cmd6);
                                Collection<PSObject> pso6 = pipeLine6.Invoke();
                                pipeLine6.Dispose();
                            }

                            //
                            // Forawr email to AD Manager
                            //

                            if (exchangeForwardEmailtoADmanagerCheckBox)
                            {
                                // Reads the manager the same way as the full-access step. If both
                                // forwarding flags are set, this step runs later, and its value
                                // replaces the fixed forwarding target.
                                Command cmd3a = new Command("Get-User");
                                cmd3a.Parameters.Add("Identity", termedUserSAMAccountName);
                                Pipeline pipeLine3a = myRunSpace3.CreatePipeline();
                                pipeLine3a.Commands.Add(cmd3a);
                                Collection<PSObject> pso3a = pipeLine3a.Invoke();

                                if (pso3a != null)
                                {
                                    // With no manager set, Value is null and ToString throws,
                                    // which ends the remaining Exchange steps through the catch.
                                    string manager = pso3a[0].Properties["Manager"].Value.ToString();
                                    Command cmd3 = new Command("Set-Mailbox");
                                    cmd3.Parameters.Add("identity", termedUserSAMAccountName);
                                    cmd3.Parameters.Add("forwardingaddress", manager);
                                    Pipeline pipeLine3 = myRunSpace3.CreatePipeline();
                                    pipeLine3.Commands.Add(cmd3);
                                    Collection<PSObject> pso3 = pipeLine3.Invoke();
                                    pipeLine3.Dispose();
                                }
                            }

                            //
                            // Custom Attribute 1
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute1 != null)
                            {
                                // Custom attributes 1 to 15 each get their own Set-Mailbox call
                                // when the matching value is non-null. Progress stays at 55
                                // throughout these steps.
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                // The log records the value written to each attribute.
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute1 to " + vars.TasksExchange2010ExchangeCustomAttribute1);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                // The parameter name is built from the attribute number. Only
                                // non-null values are sent, so a null leaves the existing
                                // attribute untouched.
                                cmd7.Parameters.Add("CustomAttribute1", vars.TasksExchange2010ExchangeCustomAttribute1);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 2
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute2 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute2 to " + vars.TasksExchange2010ExchangeCustomAttribute2);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute2", vars.TasksExchange2010ExchangeCustomAttribute2);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 3
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute3 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute3 to " + vars.TasksExchange2010ExchangeCustomAttribute3);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute3", vars.TasksExchange2010ExchangeCustomAttribute3);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 4
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute4 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute4 to " + vars.TasksExchange2010ExchangeCustomAttribute4);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute4", vars.TasksExchange2010ExchangeCustomAttribute4);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 5
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute5 != null)
                            {
                                // CustomAttribute5 on Exchange Online has its own separate setting
                                // in the Office 365 section.
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute5 to " + vars.TasksExchange2010ExchangeCustomAttribute5);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute5", vars.TasksExchange2010ExchangeCustomAttribute5);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 6
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute6 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute6 to " + vars.TasksExchange2010ExchangeCustomAttribute6);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute6", vars.TasksExchange2010ExchangeCustomAttribute6);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 7
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute7 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute7 to " + vars.TasksExchange2010ExchangeCustomAttribute7);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute7", vars.TasksExchange2010ExchangeCustomAttribute7);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 8
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute8 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute8 to " + vars.TasksExchange2010ExchangeCustomAttribute8);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute8", vars.TasksExchange2010ExchangeCustomAttribute8);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 9
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute9 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute9 to " + vars.TasksExchange2010ExchangeCustomAttribute9);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute9", vars.TasksExchange2010ExchangeCustomAttribute9);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 10
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute10 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute10 to " + vars.TasksExchange2010ExchangeCustomAttribute10);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute10", vars.TasksExchange2010ExchangeCustomAttribute10);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 11
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute11 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute11 to " + vars.TasksExchange2010ExchangeCustomAttribute11);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute11", vars.TasksExchange2010ExchangeCustomAttribute11);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 12
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute12 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute12 to " + vars.TasksExchange2010ExchangeCustomAttribute12);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute12", vars.TasksExchange2010ExchangeCustomAttribute12);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 13
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute13 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute13 to " + vars.TasksExchange2010ExchangeCustomAttribute13);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute13", vars.TasksExchange2010ExchangeCustomAttribute13);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 14
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute14 != null)
                            {
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute14 to " + vars.TasksExchange2010ExchangeCustomAttribute14);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute14", vars.TasksExchange2010ExchangeCustomAttribute14);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            //
                            // Custom Attribute 15
                            //

                            if (vars.TasksExchange2010ExchangeCustomAttribute15 != null)
                            {
                                // The last custom attribute step. A run that sets all fifteen
                                // makes fifteen separate remote calls.
                                backgroundWorker.ReportProgress(55); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting CustomAttribute15 to " + vars.TasksExchange2010ExchangeCustomAttribute15);
                                Command cmd7 = new Command("Set-Mailbox");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("CustomAttribute15", vars.TasksExchange2010ExchangeCustomAttribute15);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }


                            //
                            // Hide from GAL
                            //

                            if (exchangeHideFromGALCheckBox == true)
                            {
                                // Hiding from the address lists writes no log line. Only progress
                                // is reported.
                                backgroundWorker.ReportProgress(65); // Update the progress bar
                                Command cmd44 = new Command("Set-Mailbox");
                                cmd44.Parameters.Add("identity", termedUserSAMAccountName);
                                // True hides the mailbox from every address list.
                                cmd44.Parameters.Add("HiddenFromAddressListsEnabled", true);
                                Pipeline pipeLine44 = myRunSpace3.CreatePipeline();
                                pipeLine44.Commands.Add(cmd44);
                                Collection<PSObject> pso44 = pipeLine44.Invoke();
                                pipeLine44.Dispose();
                            }

                            //
                            // Change DL ownership
                            //

                            if (exchangeDLOwnerCheckBox != null)
                            {
                                // Transfers distribution-list ownership in one pipeline. Every
                                // group whose ManagedBy includes the user is piped into
                                // Set-DistributionGroup, which sets ManagedBy to the new owner.
                                // The previous owner list on each group is replaced, not added to.
                                backgroundWorker.ReportProgress(60); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Changing distribution list ownership to " + exchangeDLOwnerCheckBox);
                                Command cmd4a = new Command("get-distributiongroup");
                                cmd4a.Parameters.Add("managedby", termedUserSAMAccountName);
                                Pipeline pipeLine4a = myRunSpace3.CreatePipeline();
                                pipeLine4a.Commands.Add(cmd4a);
                                Command cmd44B = new Command("set-distributiongroup");
                                // The new owner identity comes from the setting held in
                                // exchangeDLOwnerCheckBox.
                                cmd44B.Parameters.Add("managedby", exchangeDLOwnerCheckBox);
                                pipeLine4a.Commands.Add(cmd44B);
                                Collection<PSObject> pso4a = pipeLine4a.Invoke();
                                pipeLine4a.Dispose();
                            }

                            //
                            // Disable Outloow WebApp
                            //
                            if (vars.TasksExchange2010DisableOutlookWebApp)
                            {
                                // Each client-access protocol is switched off by a separate
                                // Set-CASMailbox call, so every selected protocol costs one remote
                                // round trip.
                                Logger.Log(termedUserSAMAccountName, "Info: Disable Outlook WebApp ");
                                Command cmd440 = new Command("Set-CASMailbox");
                                cmd440.Parameters.Add("identity", termedUserSAMAccountName);
                                // OWAEnabled false switches off Outlook on the web for the
                                // mailbox.
                                cmd440.Parameters.Add("OWAEnabled", false);
                                Pipeline pipeLine440 = myRunSpace3.CreatePipeline();
                                pipeLine440.Commands.Add(cmd440);
                                Collection<PSObject> pso440 = pipeLine440.Invoke();
                                pipeLine440.Dispose();
                            }

                            //
                            // Disable Exchange ActiveSync
                            //
                            if (vars.TasksExchange2010DisableExchangeActiveSync)
                            {
                                Logger.Log(termedUserSAMAccountName, "Info: Disable Exchange ActiveSync ");
                                Command cmd440 = new Command("Set-CASMailbox");
                                cmd440.Parameters.Add("identity", termedUserSAMAccountName);
                                // ActiveSyncEnabled false blocks new mobile synchronisation.
                                // Partnership removal and wipe are separate steps above.
                                cmd440.Parameters.Add("ActiveSyncEnabled", false);
                                Pipeline pipeLine440 = myRunSpace3.CreatePipeline();
                                pipeLine440.Commands.Add(cmd440);
                                Collection<PSObject> pso440 = pipeLine440.Invoke();
                                pipeLine440.Dispose();
                            }

                            //
                            // Disable MAPI
                            //
                            if (vars.TasksExchange2010DisableMAPI)
                            {
                                Logger.Log(termedUserSAMAccountName, "Info: Disable MAPI ");
                                Command cmd440 = new Command("Set-CASMailbox");
                                cmd440.Parameters.Add("identity", termedUserSAMAccountName);
                                // MAPIEnabled false blocks Outlook MAPI access to the mailbox.
                                cmd440.Parameters.Add("MAPIEnabled", false);
                                Pipeline pipeLine440 = myRunSpace3.CreatePipeline();
                                pipeLine440.Commands.Add(cmd440);
                                Collection<PSObject> pso440 = pipeLine440.Invoke();
                                pipeLine440.Dispose();
                            }

                            //
                            // Disable POP3
                            //
                            if (vars.TasksExchange2010DisablePOP3)
                            {
                                Logger.Log(termedUserSAMAccountName, "Info: Disable POP3 ");
                                Command cmd440 = new Command("Set-CASMailbox");
                                cmd440.Parameters.Add("identity", termedUserSAMAccountName);
                                // Parameter names are not case-sensitive in PowerShell, so
                                // popEnabled binds to the POP access setting.
                                cmd440.Parameters.Add("popEnabled", false);
                                Pipeline pipeLine440 = myRunSpace3.CreatePipeline();
                                pipeLine440.Commands.Add(cmd440);
                                Collection<PSObject> pso440 = pipeLine440.Invoke();
                                pipeLine440.Dispose();
                            }

                            //
                            // Disable IMAP4
                            //
                            if (vars.TasksExchange2010DisableIMAP4)
                            {
                                Logger.Log(termedUserSAMAccountName, "Info: Disable IMAP ");
                                Command cmd440 = new Command("Set-CASMailbox");
                                cmd440.Parameters.Add("identity", termedUserSAMAccountName);
                                // IMAPEnabled false switches off IMAP4 access for the mailbox.
                                cmd440.Parameters.Add("IMAPEnabled", false);
                                Pipeline pipeLine440 = myRunSpace3.CreatePipeline();
                                pipeLine440.Commands.Add(cmd440);
                                Collection<PSObject> pso440 = pipeLine440.Invoke();
                                pipeLine440.Dispose();
                            }

                            


                            //
                            // Move Mailbox
                            //
                            if (vars.TasksExchange2010MoveMailboxTo != null)
                            {
                                // A non-null target database creates a move request. The move
                                // itself is carried out later by the server.
                                Logger.Log(termedUserSAMAccountName, "Info: Requesting mailbox move request to " + vars.TasksExchange2010MoveMailboxTo);
                                Command cmd440 = new Command("New-MoveRequest");
                                cmd440.Parameters.Add("Identity", termedUserSAMAccountName);
                                // The target database name is passed as given. An unknown name
                                // makes New-MoveRequest fail into the catch.
                                cmd440.Parameters.Add("TargetDatabase", vars.TasksExchange2010MoveMailboxTo);
                                cmd440.Parameters.Add("confirm", false);
                                // Uses the same BadItemLimit and AcceptLargeDataLoss pair as the
                                // PST export.
                                cmd440.Parameters.Add("BadItemLimit", 999);
                                cmd440.Parameters.Add("AcceptLargeDataLoss", true);
                                Pipeline pipeLine440 = myRunSpace3.CreatePipeline();
                                pipeLine440.Commands.Add(cmd440);
                                Collection<PSObject> pso440 = pipeLine440.Invoke();
                                pipeLine440.Dispose();
                            }


                            //
                            // Disable Exchange Account
                            //

                            if (exchangeDisableMailbox)
                            {
                                // Disable-Mailbox comes after the export, permission, forwarding,
                                // attribute, protocol and move steps of this block, so those steps
                                // run while the mailbox is still mail-enabled.
                                backgroundWorker.ReportProgress(70); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Disable Mailbox");
                                Command cmd4 = new Command("Disable-Mailbox");
                                cmd4.Parameters.Add("identity", termedUserSAMAccountName);
                                // Confirm false suppresses the prompt that Disable-Mailbox would
                                // otherwise raise.
                                cmd4.Parameters.Add("confirm", false);
                                Pipeline pipeLine4 = myRunSpace3.CreatePipeline();
                                pipeLine4.Commands.Add(cmd4);
                                Collection<PSObject> pso4 = pipeLine4.Invoke();
                                pipeLine4.Dispose();
                            }

                            //
                            // Reset UM pin
                            //


                            if (vars.TasksExchange2010ExchangeUMPIN != null)
                            {

                                // A non-null PIN sets a new Unified Messaging PIN for the mailbox.
                                Command cmd7 = new Command("Set-UMMailboxPIN");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd7.Parameters.Add("Pin", vars.TasksExchange2010ExchangeUMPIN);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();

                            }

                            //
                            // Expire UM Pin
                            //

                            if (vars.TasksExchange2010ExchangeUMPINExpired)
                            {
                                Command cmd7 = new Command("Set-UMMailboxPIN");
                                cmd7.Parameters.Add("identity", termedUserSAMAccountName);
                                // PINExpired true forces a PIN change at the next UM sign-in.
                                cmd7.Parameters.Add("PINExpired", true);
                                Pipeline pipeLine7 = myRunSpace3.CreatePipeline();
                                pipeLine7.Commands.Add(cmd7);
                                Collection<PSObject> pso7 = pipeLine7.Invoke();
                                pipeLine7.Dispose();
                            }

                            // The runspace is disposed only when every step above succeeds.
                            myRunSpace3.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // An Exchange failure is shown and logged, and the job then moves on to
                        // the 2007 try and the AD section.
                        MessageBox.Show(ex.Message,"Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        Logger.Log(termedUserSAMAccountName, "Error: " + ex.Message + ". See Log for more information");
                        if (ex.InnerException != null) { Logger.Log(" ", "ERROR InnerException: " + ex.InnerException.ToString()); }
                        if (ex.StackTrace != null) { Logger.Log(" ", "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                    }


                    //
                    // Exchange 2007 Section
                    //


                    try
                    {
                        // The 2007 branch covers a smaller task set: manager and named full
                        // access, forwarding, hiding, DL ownership and disable. It has no PST
                        // export, mobile device or protocol steps.
                        if (exchangeVersion == "Exchange 2007")
                        {

                            RunspaceConfiguration rsConfig = RunspaceConfiguration.Create();
                            PSSnapInException snapInException = null;
                            // Loads the Exchange 2007 admin snap-in into a new local runspace. The
                            // export section's runspace is not reused.
                            PSSnapInInfo info = rsConfig.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out snapInException);
                            Runspace myRunSpace = RunspaceFactory.CreateRunspace(rsConfig);
                            myRunSpace.Open();



                            //
                            // Grant Manager full access to users mailbox
                            //

                            if (exchangeGrantADManagerFullAccessCheckBox == true)
                            {
                                // Same Get-User manager lookup as in the 2010 branch, with the
                                // same outcome when no manager is set.
                                backgroundWorker.ReportProgress(35); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Granting full access to manager in AD");
                                Command cmd4b = new Command("Get-User");
                                cmd4b.Parameters.Add("Identity", termedUserSAMAccountName);
                                Pipeline pipeLine4b = myRunSpace.CreatePipeline();
                                pipeLine4b.Commands.Add(cmd4b);
                                Collection<PSObject> pso4b = pipeLine4b.Invoke();

                                if (pso4b != null)
                                {
                                    string manager = pso4b[0].Properties["Manager"].Value.ToString();
                                    Command cmd4 = new Command("Add-mailboxpermission");
                                    cmd4.Parameters.Add("identity", termedUserSAMAccountName);
                                    cmd4.Parameters.Add("User", manager);
                                    cmd4.Parameters.Add("AccessRights", "fullaccess");
                                    Pipeline pipeLine4 = myRunSpace.CreatePipeline();
                                    pipeLine4.Commands.Add(cmd4);
                                    Collection<PSObject> pso4 = pipeLine4.Invoke();
                                    pipeLine4.Dispose();
                                }
                            }

                            // Unlike the 2010/2013 branch, the named full-access grant here runs
                            // whenever a user is named, even if manager access was also granted.
                            if (exchangeGrantFullAccessTo != null)
                            {
                                Command cmd4 = new Command("Add-mailboxpermission");
                                cmd4.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd4.Parameters.Add("User", exchangeGrantFullAccessTo);
                                cmd4.Parameters.Add("AccessRights", "fullaccess");
                                Pipeline pipeLine4 = myRunSpace.CreatePipeline();
                                pipeLine4.Commands.Add(cmd4);
                                Collection<PSObject> pso4 = pipeLine4.Invoke();
                                pipeLine4.Dispose();
                            }

                            //
                            // Forward email
                            //
                            if (exchangeForwardEmailCheckBox && exchangeForwardEmailTo != null)
                            {
                                // Same forwarding rule as the 2010 branch: the flag and a non-null
                                // target are both needed.
                                backgroundWorker.ReportProgress(50); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Setting email forward to " + exchangeForwardEmailTo);
                                Command cmd6 = new Command("Set-Mailbox");
                                cmd6.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd6.Parameters.Add("forwardingaddress", exchangeForwardEmailTo);
                                Pipeline pipeLine6 = myRunSpace.CreatePipeline();
                                pipeLine6.Commands.Add(cmd6);
                                Collection<PSObject> pso6 = pipeLine6.Invoke();
                                pipeLine6.Dispose();
                            }

                            //
                            // Forawr email to AD Manager
                            //

                            if (exchangeForwardEmailtoADmanagerCheckBox)
                            {
                                // Runs after the fixed forwarding step, so the manager's address
                                // wins if both are selected.
                                backgroundWorker.ReportProgress(50); // Update the progress bar
                                Command cmd3a = new Command("Get-User");
                                cmd3a.Parameters.Add("Identity", termedUserSAMAccountName);
                                Pipeline pipeLine3a = myRunSpace.CreatePipeline();
                                pipeLine3a.Commands.Add(cmd3a);
                                Collection<PSObject> pso3a = pipeLine3a.Invoke();

                                if (pso3a != null)
                                {
                                    string manager = pso3a[0].Properties["Manager"].Value.ToString();
                                    Command cmd3 = new Command("Set-Mailbox");
                                    cmd3.Parameters.Add("identity", termedUserSAMAccountName);
                                    cmd3.Parameters.Add("forwardingaddress", manager);
                                    Pipeline pipeLine3 = myRunSpace.CreatePipeline();
                                    pipeLine3.Commands.Add(cmd3);
                                    Collection<PSObject> pso3 = pipeLine3.Invoke();
                                    pipeLine3.Dispose();
                                }
                            }

                            //
                            // Hide from GAL
                            //

                            if (exchangeHideFromGALCheckBox == true)
                            {
                                // Hiding from the address lists uses the same Set-Mailbox
                                // parameter as the 2010 branch.
                                backgroundWorker.ReportProgress(65); // Update the progress bar
                                Command cmd44 = new Command("Set-Mailbox");
                                cmd44.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd44.Parameters.Add("HiddenFromAddressListsEnabled", true);
                                Pipeline pipeLine44 = myRunSpace.CreatePipeline();
                                pipeLine44.Commands.Add(cmd44);
                                Collection<PSObject> pso44 = pipeLine44.Invoke();
                                pipeLine44.Dispose();
                            }

                            //
                            // Change DL ownership
                            //

                            if (exchangeDLOwnerCheckBox != null)
                            {
                                // Same pipeline as the 2010 branch: each group managed by the user
                                // gets the new owner as ManagedBy.
                                backgroundWorker.ReportProgress(60); // Update the progress bar
                                Logger.Log(termedUserSAMAccountName, "Info: Changing distribution list ownership to " + exchangeDLOwnerCheckBox);
                                Command cmd4a = new Command("get-distributiongroup");
                                cmd4a.Parameters.Add("managedby", termedUserSAMAccountName);
                                Pipeline pipeLine4a = myRunSpace.CreatePipeline();
                                pipeLine4a.Commands.Add(cmd4a);
                                Command cmd44B = new Command("set-distributiongroup");
                                cmd44B.Parameters.Add("managedby", exchangeDLOwnerCheckBox);
                                pipeLine4a.Commands.Add(cmd44B);
                                Collection<PSObject> pso4a = pipeLine4a.Invoke();
                                pipeLine4a.Dispose();
                            }

                            //
                            // Disable Exchange Account
                            //

                            if (exchangeDisableMailbox)
                            {
                                // Runs last among the 2007 mailbox steps, after the changes that
                                // need the mailbox.
                                backgroundWorker.ReportProgress(70); // Update the progress bar
                                Command cmd4 = new Command("Disable-Mailbox");
                                cmd4.Parameters.Add("identity", termedUserSAMAccountName);
                                cmd4.Parameters.Add("confirm", false);
                                Pipeline pipeLine4 = myRunSpace.CreatePipeline();
                                pipeLine4.Commands.Add(cmd4);
                                Collection<PSObject> pso4 = pipeLine4.Invoke();
                                pipeLine4.Dispose();
                            }

                            // Disposed only on the success path, as in the 2010 branch.
                            myRunSpace.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike most handlers in this method, this one logs the inner exception
                        // and stack trace under the SAM name instead of a blank name.
                        MessageBox.Show(ex.Message,"Bralafen Error",MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        Logger.Log(termedUserSAMAccountName, "Error: " + ex.Message);
                        if (ex.InnerException != null) { Logger.Log(termedUserSAMAccountName, "ERROR InnerException: " + ex.InnerException.ToString()); }
                        if (ex.StackTrace != null) { Logger.Log(termedUserSAMAccountName, "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                    }
                }

    


                //
                // AD Tasks
                //

                if (userOptionsAD == true)
                {
                    // The AD section has no try of its own. Any failure here other than a group
                    // add or removal goes to the outer handler and skips Office 365 and the
                    // end-of-run script.
                    DirectorySearcher search = new DirectorySearcher(directoryObject);
                    // SearchRoot is set to the same domain root already passed to the constructor.
                    search.SearchRoot = directoryObject;
                    search.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(termedUserSAMAccountName) + "))";
                    search.PageSize = 9999999;
                    SearchResult result = null;
                    // Looks the user up by escaped SAM name, like every other lookup in this
                    // method.
                    result = search.FindOne();

                    if (result != null)
                    {
                    
                        // This one entry receives every attribute change below, and each change is
                        // committed right after it is set.
                        DirectoryEntry de = result.GetDirectoryEntry();
    

                        //
                        // Add Description
                        //

                        if (adDescription != null)
                        {
                            backgroundWorker.ReportProgress(75); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Setting AD description field to " + adDescription);
                            // Replaces the whole description with the configured text and commits
                            // at once, so a later failure leaves this change in place.
                            de.Properties["Description"].Value = adDescription;
                            de.CommitChanges();
                        }

                        //
                        // Add Notes
                        //

                        if (adNotes != null)
                        {
                            backgroundWorker.ReportProgress(80); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Setting AD Notes field to " + adNotes);
                            // The info attribute is the Notes field shown on the user object. The
                            // configured text replaces its whole content.
                            de.Properties["info"].Value = adNotes;
                            de.CommitChanges();
                        }

                        //
                        // Clear Manager
                        //

                        if (adClearManager)
                        {
                            backgroundWorker.ReportProgress(82); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Setting AD mananger field to null");
                            // Clearing the property collection and committing removes the manager
                            // attribute from the user.
                            de.Properties["manager"].Clear();
                            de.CommitChanges();
                        }


                        //
                        // Remove Groups 
                        //
                        if (adRemoveGroups)
                        {
                            backgroundWorker.ReportProgress(85); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Removing AD groups …");
                            // memberOf is read from the entry's property cache. Removing the user
                            // from groups does not change this collection during the loop, so each
                            // original group is visited exactly once.
                            PropertyValueCollection pvc = de.Properties["memberOf"];

                            // Each value is a group DN. As with the export, the primary group is
                            // not in memberOf, so membership in it stays.
                            foreach (string property in pvc)
                            { 
                            
                                // The per-group try lets one failed removal be logged while the
                                // loop goes on with the remaining groups.
                                try
                                {
                                DirectorySearcher search2 = new DirectorySearcher(directoryObject);
                                search.SearchRoot = directoryObject;
                                SearchResult result2 = null;
                                // Finds the group by exact DN. The DN is escaped first, so a group
                                // such as CN=Sales (West),OU=Groups has its parentheses sent as
                                // \28 and \29.
                                search2.Filter = "(distinguishedname="+EscapeLdapFilterValue(property)+")";
                                result2 = search2.FindOne();
                                DirectoryEntry directoryObject3 = result2.GetDirectoryEntry();
                                // Calls the ADSI group Remove method with the user's ADsPath,
                                // which removes the user as a member of that group.
                                directoryObject3.Invoke("remove", new object[] { de.Path.ToString() });
                                }
                                catch (Exception ex)
                                {
                                    // Removal failures are logged only. The operator gets no
                                    // message box here, unlike the group-add failures below.
                                    Logger.Log(termedUserSAMAccountName, "ERROR Message: Unable to remove group " + property + ": " + ex.Message);
                                    if (ex.InnerException != null) { Logger.Log(termedUserSAMAccountName, "ERROR InnerException: " + ex.InnerException.ToString()); }
                                }
                            }
                        }


                        //
                        // Disable AD Account
                        //

                        if (adDisableADAccount)
                        {
                            // Writes userAccountControl as 514, which is the normal-account flag
                            // 512 plus the account-disabled flag 2. This replaces the whole value,
                            // so any other flags on the account are overwritten.
                            backgroundWorker.ReportProgress(95); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Disable AD Account");
                            de.Invoke("Put", new object[] { "userAccountControl", 514 });
                            de.CommitChanges();
                        }

                        //
                        // Reset AD Password
                        //

                        if (ADResetADPassword)
                        {
                            Logger.Log(termedUserSAMAccountName, "Info: Resting AD Password");
                            // Calls the ADSI SetPassword method with the configured reset
                            // password. It sets the password directly, with no old password.
                            de.Invoke("SetPassword", new object[] { adResetPasswd });
                            de.CommitChanges();
                        }

                        //
                        // Move User
                        //

                        if (adMoveToTermedOU && !adRemoveAccount)
                        {
                            // The move is skipped when the account is to be deleted, since
                            // deletion below removes it from its current container.
                            backgroundWorker.ReportProgress(90); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Moving user to " + adTermOU);
                            DirectoryEntry directoryObject2 = new DirectoryEntry("LDAP://" + adTermOU);
                            // MoveTo updates the entry's own Path to the new location, so the
                            // group adds below use the moved path.
                            de.MoveTo(directoryObject2);
                            de.CommitChanges();
                        }


                        de.Close();

        
                        //
                        // Set Groups if exist
                        //



                        if (vars.TaskADGroups != null)
                        {  
                        // Group adds run after the moves and removals above. Groups from
                        // TaskADGroups are added even if the remove-groups step just took the user
                        // out of them.
                        Logger.Log(termedUserSAMAccountName, "Info: Setting Active Directory groups ");

                            

                        // Each configured group name is processed on its own, and a failure moves
                        // on to the next name.
                        foreach (string group in vars.TaskADGroups)
                        {
                            // Domain Users is skipped by an exact, case-sensitive comparison, so a
                            // differently cased name is still processed.
                            if (group != "Domain Users")
                            {
                                try
                                {
                                    Logger.Log(termedUserSAMAccountName, "Info: Adding user to Active Directory group: " + group);
                                    DirectorySearcher search2 = new DirectorySearcher(directoryObject);
                                    search2.SearchRoot = directoryObject;
                                    // Finds the group by common name, not by DN or SAM name. If
                                    // more than one group has that cn, FindOne returns the first
                                    // match.
                                    search2.Filter = "(&(objectClass=group)(cn=" + EscapeLdapFilterValue(group) + "))";
                                    search2.PageSize = 9999999;
                                    SearchResult result2 = null;
                                    result2 = search2.FindOne();
                                    DirectoryEntry directoryObject3 = result2.GetDirectoryEntry();
                                    // Calls the ADSI group Add method with the user's current
                                    // ADsPath, which is the moved path if the move ran.
                                    directoryObject3.Invoke("Add", new object[] { de.Path.ToString() });
                                    directoryObject3.Close();
                                }
                                catch (Exception ex)
                                {
                                    // Unlike removals, a failed add is shown to the operator and
                                    // logged with its message, inner exception and stack trace.
                                    MessageBox.Show(ex.Message + " Please see log file for more information.","Bralafen Error",MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                    if (ex.Message != null) { Logger.Log(termedUserSAMAccountName, "ERROR Message: " + ex.Message.ToString()); }
                                    if (ex.InnerException != null) { Logger.Log(termedUserSAMAccountName, "ERROR InnerException: " + ex.InnerException.ToString()); }
                                    if (ex.StackTrace != null) { Logger.Log(termedUserSAMAccountName, "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                                }
                            }
                        }
                        }




                        // A final commit on the user entry after the group steps.
                        de.CommitChanges();



                        // Remove AD Account
                        if (adRemoveAccount)
                        {

                            // Deletion is the last AD step, so every earlier AD change has already
                            // been committed on the entry.
                            backgroundWorker.ReportProgress(99); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Removing AD Account …");
                            // Deletes the user through its parent container's Children collection,
                            // then commits on the parent.
                            DirectoryEntry parent = de.Parent;
                            parent.Children.Remove(de);
                            parent.CommitChanges();
                            parent.Close();
                        }
                    }

                    if (result == null)
                    {
                        // A user who cannot be found skips every AD change with one message. The
                        // job then goes on to Office 365.
                        MessageBox.Show("Unable to find User in AD.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }


                //
                // Office365 Actions
                //

                if (userOptionsOffice365 == true)
                {

                    //
                    // Get Password into encrypted string 
                    //

                    SecureString SecurePassword = new SecureString();
                    // Copies the plain password into a SecureString one character at a time,
                    // because PSCredential needs a SecureString. A null password throws here into
                    // the outer handler.
                    foreach (char currentChar in Office365Password.ToCharArray())
                        SecurePassword.AppendChar(currentChar);

                    //
                    // Get Credentials
                    //

                    PSCredential Msolcredentials = new PSCredential(Office365User, SecurePassword);


                    //
                    // Import MSOnline module, warn if it is not installed
                    //

                    string officeDLLfile = "C:\\Windows\\System32\\WindowsPowerShell\\v1.0\\Modules\\MSOnline\\Microsoft.Online.Administration.Automation.PSModule.dll";
                    // The file test only warns. The import below is still attempted, and a missing
                    // module makes it fail there.
                    bool officeDLLisfile = File.Exists(officeDLLfile);
                    if (officeDLLisfile == false)
                    {
                        MessageBox.Show("Microsoft Online Services Module for PowerShell is NOT installed.");
                    }

                    

                    // A plain local runspace is used, because the MSOnline module is imported into
                    // it by the next pipeline.
                    RunspaceConfiguration rsConfig = RunspaceConfiguration.Create();
                    Runspace myRunSpace = RunspaceFactory.CreateRunspace(rsConfig);
                    myRunSpace.Open();

                    Pipeline pipeLine = myRunSpace.CreatePipeline();
                    // Import-Module runs in its own pipeline first, so the module's cmdlets exist
                    // in this runspace for every later pipeline.
                    Command cmd1 = new Command(@"Import-Module");
                    cmd1.Parameters.Add("Name", @"MSOnline");
                    pipeLine.Commands.Add(cmd1);
                    Collection<PSObject> pso1 = pipeLine.Invoke();
                    pipeLine.Dispose();

                    Pipeline pipeLine2 = myRunSpace.CreatePipeline();
                    // Connect-MsolService holds the sign-in for this runspace, so the Msol cmdlets
                    // that follow must run on this same runspace.
                    Command cmd2 = new Command(@"Connect-MsolService");
                    cmd2.Parameters.Add("Credential", Msolcredentials);
                    pipeLine2.Commands.Add(cmd2);
                    Collection<PSObject> pso2 = pipeLine2.Invoke();

                    //
                    // Change Password if entered
                    //

                    if (Office365ResetPassword != null)
                    {
                        Pipeline pipeLine3 = myRunSpace.CreatePipeline();
                        Command cmd3 = new Command(@"Set-MsolUserPassword");
                        // The user principal name is the SAM name, an at sign and the configured
                        // suffix. Users whose cloud UPN differs from that pattern are not matched.
                        cmd3.Parameters.Add("UserPrincipalName",termedUserSAMAccountName + "@" + Office365UPNsuffix);
                        cmd3.Parameters.Add("NewPassword", Office365ResetPassword);
                        pipeLine3.Commands.Add(cmd3);
                        Collection<PSObject> pso3 = pipeLine3.Invoke();
                        pipeLine3.Dispose();
                    }

                    if (Office365RemoveLicense == true)
                    {
                        Pipeline pipeLine4 = myRunSpace.CreatePipeline();
                        Command cmd4 = new Command("Set-MsolUserLicense");
                        cmd4.Parameters.Add("UserPrincipalName", termedUserSAMAccountName + "@" + Office365UPNsuffix);
                        // Removes only the one configured licence SKU. Other licences on the user
                        // stay.
                        cmd4.Parameters.Add("RemoveLicenses",Office365AccountSkuId);
                        pipeLine4.Commands.Add(cmd4);
                        Collection<PSObject> pso4 = pipeLine4.Invoke();
                        pipeLine4.Dispose();
                    }


                    if (Office365RemoveUser == true)
                    {
                        Pipeline pipeLine5 = myRunSpace.CreatePipeline();
                        Command cmd5 = new Command("Remove-MsolUser");
                        cmd5.Parameters.Add("UserPrincipalName", termedUserSAMAccountName + "@" + Office365UPNsuffix);
                        // Adding a parameter with no value passes Force as a switch, which
                        // suppresses the removal prompt.
                        cmd5.Parameters.Add("Force");
                        pipeLine5.Commands.Add(cmd5);
                        Collection<PSObject> pso5 = pipeLine5.Invoke();
                        pipeLine5.Dispose();
                    }

                    // The Msol runspace is closed before the Exchange Online session opens. The
                    // two sessions are separate.
                    myRunSpace.Dispose();


                    //
                    // Exchange Online Tasks
                    //

                    
                    WSManConnectionInfo cInfo = new WSManConnectionInfo(new Uri("https://ps.outlook.com/powershell/"),
                    @"http://schemas.microsoft.com/powershell/Microsoft.Exchange", Msolcredentials);
                        // Exchange Online remoting authenticates with Basic and the same Office
                        // 365 credential used for Msol.
                        cInfo.AuthenticationMechanism = AuthenticationMechanism.Basic;
                        // Allows up to 9 connection redirects, so the session can follow the
                        // service's redirect to the tenant's own endpoint.
                        cInfo.MaximumConnectionRedirectionCount = 9;
                        Runspace myRunSpace2 = RunspaceFactory.CreateRunspace(cInfo);
                        // Opening the session signs in, and a failure here goes to the outer
                        // handler.
                        myRunSpace2.Open();

                        // The mailbox steps below run in order on the one remote session, and each
                        // one creates and disposes its own pipeline.
                        if (Office365HideUserFromGAL == true)
                        {
                            Command cmd21 = new Command("Set-Mailbox");
                            cmd21.Parameters.Add("Identity", termedUserSAMAccountName);
                            cmd21.Parameters.Add("HiddenFromAddressListsEnabled", true);
                            Pipeline pipeLine11 = myRunSpace2.CreatePipeline();
                            pipeLine11.Commands.Add(cmd21);
                            Collection<PSObject> pso11 = pipeLine11.Invoke();
                            pipeLine11.Dispose();
                        }

                        // Same pipeline shape as on premises: every group managed by the user is
                        // piped into Set-DistributionGroup with the new owner as ManagedBy.
                        if (Office356DLOwnerTo != null)
                        {
                                Command cmd22 = new Command("get-distributiongroup");
                                cmd22.Parameters.Add("managedby", termedUserSAMAccountName);
                                Command cmd23 = new Command("set-distributiongroup");
                                cmd23.Parameters.Add("managedby", Office356DLOwnerTo);
                                Pipeline pipeLine12 = myRunSpace2.CreatePipeline();
                                pipeLine12.Commands.Add(cmd22);
                                pipeLine12.Commands.Add(cmd23);
                                Collection<PSObject> pso12 = pipeLine12.Invoke();
                                pipeLine12.Dispose();
                        }

                        // Only CustomAttribute5 can be set on Exchange Online in this section.
                        if (Office365SetCustomAttribute5To != null)
                        {    
                                Command cmd24 = new Command("Set-Mailbox");
                                cmd24.Parameters.Add("Identity", termedUserSAMAccountName);
                                cmd24.Parameters.Add("CustomAttribute5", Office365SetCustomAttribute5To);
                                Pipeline pipeLine13 = myRunSpace2.CreatePipeline();
                                pipeLine13.Commands.Add(cmd24);
                                Collection<PSObject> pso13 = pipeLine13.Invoke();
                                pipeLine13.Dispose();
                        }

                        // Sets the same reply text for internal and external senders and turns the
                        // reply on.
                        if (Office365SetOOOTo != null)
                        { 
                                Command cmd25 = new Command("Set-MailboxAutoReplyConfiguration");
                                cmd25.Parameters.Add("Identity", termedUserSAMAccountName);
                                cmd25.Parameters.Add("InternalMessage", Office365SetOOOTo);
                                cmd25.Parameters.Add("ExternalMessage", Office365SetOOOTo);
                                cmd25.Parameters.Add("ExternalAudience", "All");
                                // The integer 1 is bound by PowerShell to the enabled
                                // AutoReplyState value. The clear step below uses 0.
                                cmd25.Parameters.Add("AutoReplyState",1);
                                Pipeline pipeLine14 = myRunSpace2.CreatePipeline();
                                pipeLine14.Commands.Add(cmd25);
                                Collection<PSObject> pso14 = pipeLine14.Invoke();
                                pipeLine14.Dispose();
                        }

                        if (Office365ForwardEmailTo != null)
                        {
                                // Picks the parameter by looking for an at sign. For example, a
                                // value with an at sign sets ForwardingSmtpAddress to that SMTP
                                // address, while a value without one, such as an alias, sets
                                // ForwardingAddress to that recipient.
                                bool containsEmailaddress = Office365ForwardEmailTo.Contains("@");
                                Command cmd26 = new Command("Set-Mailbox");
                                cmd26.Parameters.Add("Identity", termedUserSAMAccountName);
                                if (containsEmailaddress) { cmd26.Parameters.Add("ForwardingSmtpAddress", Office365ForwardEmailTo); }
                                if (!containsEmailaddress) { cmd26.Parameters.Add("ForwardingAddress", Office365ForwardEmailTo); }

                                Pipeline pipeLine15 = myRunSpace2.CreatePipeline();
                                pipeLine15.Commands.Add(cmd26);
                                Collection<PSObject> pso15 = pipeLine15.Invoke();
                                pipeLine15.Dispose();
                        }

                        // Grants the named user full access. This section has no option to grant
                        // the manager access.
                        if (Office365GrantFullAccessPermissionTo != null)
                        {
                                Command cmd27 = new Command("Add-MailboxPermission");
                                cmd27.Parameters.Add("Identity", termedUserSAMAccountName);
                                cmd27.Parameters.Add("User", Office365GrantFullAccessPermissionTo);
                                cmd27.Parameters.Add("AccessRights", "FullAccess");
                                Pipeline pipeLine16 = myRunSpace2.CreatePipeline();
                                pipeLine16.Commands.Add(cmd27);
                                Collection<PSObject> pso16 = pipeLine16.Invoke();
                                pipeLine16.Dispose();
                        }

                 
                        // Clearing runs after setting, so choosing both leaves the reply off.
                        if (Office365ClearOOO == true)
                        {
                                Command cmd28 = new Command("Set-MailboxAutoReplyConfiguration");
                                cmd28.Parameters.Add("Identity", termedUserSAMAccountName);
                                cmd28.Parameters.Add("AutoReplyState",0);
                                Pipeline pipeLine17 = myRunSpace2.CreatePipeline();
                                pipeLine17.Commands.Add(cmd28);
                                Collection<PSObject> pso17 = pipeLine17.Invoke();
                                pipeLine17.Dispose();
                        }

                        // Finds the user's primary SMTP address first, because the search matches
                        // meetings by sender.
                        if (Offffice365RemoveCalendarItems == true)
                        {
                                string primarySMTPAddress = null;
                                Command cmd29 = new Command("Get-Mailbox");
                                cmd29.Parameters.Add("Identity", termedUserSAMAccountName);
                                Pipeline pipeLine18 = myRunSpace2.CreatePipeline();
                                pipeLine18.Commands.Add(cmd29);
                                Collection<PSObject> pso18 = pipeLine18.Invoke();

                                if (pso18 != null)
                                {
                                    if (pso18[0].Properties["PrimarySmtpAddress"].Value != null)
                                    {
                                        primarySMTPAddress = pso18[0].Properties["PrimarySmtpAddress"].Value.ToString();


                                        Command cmd291 = new Command("Get-Mailbox");
                                        // Pipes every mailbox whose RecipientTypeDetails is
                                        // RoomMailbox into Search-Mailbox, so all room mailboxes
                                        // are searched in one invoke. The on-premises section uses
                                        // a configured list instead.
                                        cmd291.Parameters.Add("RecipientTypeDetails", "RoomMailbox");
                                        // Same AQS query as on premises: meeting items sent from
                                        // the user's primary address.
                                        string search = "from:" + primarySMTPAddress + " kind:meetings";
                                        Command cmd292 = new Command("search-mailbox");
                                        cmd292.Parameters.Add("SearchQuery", search);
                                        cmd292.Parameters.Add("DeleteContent", true);
                                        cmd292.Parameters.Add("Force", true);
                                        Pipeline pipeLine19 = myRunSpace2.CreatePipeline();
                                        pipeLine19.Commands.Add(cmd291);
                                        pipeLine19.Commands.Add(cmd292);
                                        Collection<PSObject> pso19 = pipeLine19.Invoke();
                                        pipeLine19.Dispose();
                                    }
                                }
                        }


                    // Disposed on the success path at the end of the Office 365 steps.
                    myRunSpace2.Dispose();
                }




            // The condition is inverted: the empty branch does nothing, and the else runs only
            // when the run-at value is exactly "End" and file operations are enabled.
            if (!(vars.TasksCustomScriptRunAt == "End") || userOptionsFileOperations == false) { }
                else
                {
                    try
                    {
                        // Same rules as the start-of-run script: the flag and a non-null path are
                        // both needed.
                        if (runCustomScriptCheckBox && customScriptPath != null)
                        {
                            // Reports progress 10 even though this is the last step, so the bar
                            // falls back from its last value.
                            backgroundWorker.ReportProgress(10); // Update the progress bar
                            Logger.Log(termedUserSAMAccountName, "Info: Running custom script …");

                            string customarguments = "";
                            // The same "novalue" marker as at start means the script gets no
                            // argument.
                            if (scriptArgument != "novalue")
                            {
                                customarguments = scriptArgument;
                            }



                            // Runs only if no earlier failure reached the outer handler, so a
                            // failure in the AD or Office 365 sections means this script never
                            // runs.
                            ZTermFunctions.CustomScriptSystem.RunCustomPSscriptInteractive(customScriptPath, customarguments);



                        }
                    }
                    catch (Exception ex)
                    {
                        // A script failure is shown and logged. Nothing runs after this step.
                        MessageBox.Show(ex.Message, "Bralafen Error",MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        Logger.Log(termedUserSAMAccountName, "Error: " + ex.Message);
                        if (ex.InnerException != null) { Logger.Log(" ", "ERROR InnerException: " + ex.InnerException.ToString()); }
                        if (ex.StackTrace != null) { Logger.Log(" ", "ERROR StackTrace: " + ex.StackTrace.ToString()); }
                    }
                }

            //
            // END Actions
            //


            }
            catch (Exception ex)
            {          
                // The last-resort handler shows and logs any failure that no inner handler caught.
                // All steps after the failing one have already been skipped by this point.
                MessageBox.Show(ex.Message, "Bralafen Error",MessageBoxButton.OK, MessageBoxImage.Exclamation);
                Logger.Log("Line2523", "Error: " + ex.Message);
                if (ex.InnerException != null) { Logger.Log(" ", "ERROR InnerException: " + ex.InnerException.ToString()); }
                if (ex.StackTrace != null) { Logger.Log(" ", "ERROR StackTrace: " + ex.StackTrace.ToString()); }
            }
          
            
        }
    }

   
}
