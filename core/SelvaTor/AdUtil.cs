/*
 * Static helpers that connect the app to Active Directory, Exchange remote PowerShell and the
 * local Windows session. Directory lookups get a base naming context from getDNForDomain, which
 * prefers the forest domain named by AdDomainManager's WorkDomain (set by setDefaultDomain) and
 * otherwise falls back to RootDSE. They then search users by sAMAccountName or userPrincipalName,
 * passing each search value through escapeLdapFilterValue. Exchange work opens a Kerberos WSMan
 * runspace with openExchangeRunspace and runs pipelines through invokePipeLine, which turns
 * PowerShell error output into an exception. The rest covers password checks through LogonUser,
 * office-list XML round trips, map and string conversions, and relaunching the app elevated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Xml.Linq;
using ZNLogManager;

namespace SelvaTor
{
    public class AdUtil
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(AdUtil));

        /// <summary>
        /// Logon type and provider passed to LogonUser in verifyAdUser: a network logon (type 3)
        /// with the system default provider.
        /// </summary>
        const int LOGON32_PROVIDER_DEFAULT = 0;
        const int LOGON32_LOGON_NETWORK = 3;



        /// <summary>
        /// SetLastError lets verifyAdUser read the Win32 failure code through
        /// Marshal.GetLastWin32Error after a false return.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool LogonUser(String lpszUsername, String lpszDomain, String lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// Releases the token handle that a successful LogonUser call returns.
        /// </summary>
        [DllImport("kernel32.dll",
                 CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);


        /// <summary>
        /// Opens a remote PowerShell runspace on the Exchange server's /PowerShell endpoint over
        /// HTTP, authenticating with Kerberos. When ExchangeAdminUserName is blank no explicit
        /// credential is passed. Otherwise the stored password is decrypted with Crypto.decrypt and
        /// copied character by character into a SecureString, and a null decrypt result leaves that
        /// SecureString empty. Any failure is logged and returns null, so callers must check the
        /// result. The opened runspace belongs to the caller, who must close it.
        /// </summary>
        public static Runspace openExchangeRunspace(AdExchangeConfig adExchangeConfig)
        {
            try
            {
                LoggerSimple.LogInfo("Trying to open runSpace for Exchange server: "  + adExchangeConfig.ServerName);
                logger.DebugFormat("Discovery to open PS runspace using server: {0}", adExchangeConfig.ServerName);
                PSCredential psCred = null;
                if (!string.IsNullOrWhiteSpace(adExchangeConfig.ExchangeAdminUserName))
                {
                    SecureString securePassword = new SecureString();
                    string exchangePass = Crypto.decrypt(adExchangeConfig.ExchangeAdminUserPassword);
                    if (exchangePass != null)
                        foreach (char c in exchangePass.ToCharArray())
                            securePassword.AppendChar(c);
                    psCred = new PSCredential(adExchangeConfig.ExchangeAdminUserName, securePassword);
                }
                // Example: ServerName ex01 gives a URI with host ex01 and path /PowerShell. The
                // second argument is the Exchange shell URI, which selects the Exchange command
                // set on that endpoint.
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + adExchangeConfig.ServerName + "/PowerShell")
                            , "http://schemas.microsoft.com/powershell/Microsoft.Exchange"
                             , psCred);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                runspace.Open();
                return runspace;
            }
            catch (Exception err)
            {
                logger.ErrorFormat("Failed open PS runspace. Server: {0}. Error: {1}",
                     adExchangeConfig.ServerName, err.Message);
                return null;
            }
        }



        /// <summary>
        /// Runs a pipeline and returns its output, throwing when the pipeline wrote to its error
        /// stream. At debug level each command and each parameter name and value are logged before
        /// the call. Errors come from the pipeline's error reader: a Collection&lt;ErrorRecord&gt;
        /// is flattened into one message with each record on its own line, and any other object is
        /// appended through ToString. The whole message is logged and then thrown as a plain
        /// Exception, so callers such as getManager see PowerShell errors as exceptions.
        /// </summary>
        public static Collection<PSObject> invokePipeLine(Pipeline pipeLine)
        {
            Collection<PSObject> result;
            if (LoggerSimple.getLevel() == LogLevel.DEBUG)
            {
                LoggerSimple.LogDebug("Trying to invoke PowerShell commands");
                foreach (Command cmd in pipeLine.Commands)
                {
                    LoggerSimple.LogDebug("Command: " + cmd.CommandText);
                    foreach (CommandParameter param in cmd.Parameters)
                    {
                        LoggerSimple.LogDebug("Parameter: " + param.Name + (param.Value != null ? "=" + param.Value?.ToString() : ""));
                    }
                }
            }
            result = pipeLine.Invoke();
            logger.Debug("PS returned state: " + pipeLine.PipelineStateInfo.State.ToString());
            if (pipeLine.Error != null && pipeLine.Error.Count > 0)
            {
                String errorMsg = "PowerShell command failed. ";
                Object errCollection = pipeLine.Error.Read();
                if (errCollection is Collection<ErrorRecord>)
                {
                    foreach (ErrorRecord err in (Collection<ErrorRecord>)errCollection)
                    {
                        errorMsg += err.ToString();
                        errorMsg += "\r\n";
                    }
                }
                else
                    errorMsg += errCollection.ToString();



                logger.Error(errorMsg);



                throw new Exception(errorMsg);
            }
            return result;

        }


        /// <summary>
        /// Sets WorkDomain to the first domain listed in the current forest. Outside a domain, or
        /// when the forest can't be reached, the error is only logged and WorkDomain keeps its
        /// previous value.
        /// </summary>
        public static void setDefaultDomain()
        {

            try
            {
                using (Forest currentForest = Forest.GetCurrentForest())
                {
                    AdDomainManager.getInstance().WorkDomain = currentForest.Domains[0].Name;
                }

            }
            catch (Exception)
            {
                LoggerSimple.LogError("Cannot get AD Domain informatiton. Make sure you are running in an AD domain.");
            }
        }

        /// <summary>
        /// Returns the distinguished name of the working domain. With WorkDomain set, the forest's
        /// domains are scanned for a case-sensitive exact name match, and that domain's
        /// distinguishedName is read; for example corp.example.com gives DC=corp,DC=example,DC=com.
        /// With WorkDomain blank, or after an exception in the forest lookup, the RootDSE
        /// defaultNamingContext of the machine's own domain is returned instead.
        /// </summary>
        public static string getDNForDomain()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(AdDomainManager.getInstance().WorkDomain))
                {
                    using (Forest currentForest = Forest.GetCurrentForest())
                    {
                        foreach (Domain domain in currentForest.Domains)
                        {
                            if (domain.Name == AdDomainManager.getInstance().WorkDomain)
                            {
                                using (DirectoryEntry ldaproot = domain.GetDirectoryEntry())
                                {
                                     return ldaproot.Properties["distinguishedName"][0].ToString();
                                }
                            }
                        }
                    }
                    // Reached only when no forest domain matched WorkDomain; this null is returned
                    // as is, not replaced by the RootDSE fallback below.
                    return null;
                }
            }
            catch (Exception err)
            {
                LoggerSimple.LogError("AD","Cannot get AD Domain informatiton. Make sure you are running in an AD domain.",err);
            }
            // Fallback used for a blank WorkDomain or a failed forest lookup.
            DirectoryEntry entryRootDSE = new DirectoryEntry("LDAP://RootDSE");
            return entryRootDSE.Properties["defaultNamingContext"].Value.ToString();
        }

       

        /// <summary>
        /// Runs Exchange Get-User for the account on an already open runspace. Returns the string
        /// form of the first result's Manager property, or null when that property is missing or
        /// empty. Exceptions thrown by invokePipeLine reach the caller.
        /// </summary>
        public static string getManager(string accountName, Runspace runspace)
        {
            string managerPath = null;

            Command getUserCmd = new Command("Get-User");
            getUserCmd.Parameters.Add("Identity", accountName);
            Pipeline pipeLine = runspace.CreatePipeline();
            pipeLine.Commands.Add(getUserCmd);
            Collection<PSObject> users = invokePipeLine(pipeLine);

            if (users != null)
            {
                PSPropertyInfo manager = users[0].Properties["Manager"];
                if (manager != null && manager.Value != null)
                {
                    managerPath = manager.Value.ToString();
                }
            }
            return managerPath;
        }

        public static string getUserDNFromSamAccountName(string samAccountName, AdDomainConfig domainCOnfig)
        {
            DirectoryEntry ldapConnection = null;
            if (domainCOnfig == null || domainCOnfig.DefaultNamingContext == null)
            {
                using (DirectoryEntry directoryEntry = new DirectoryEntry("LDAP://RootDSE"))
                {
                    String distngName = directoryEntry.Properties["defaultNamingContext"].Value.ToString();
                    ldapConnection = new DirectoryEntry("LDAP://" + distngName);
                }
            }
            else
            {
                ldapConnection = new DirectoryEntry(domainCOnfig.getDomainContextURL(), domainCOnfig.AdminUserName, domainCOnfig.AdminUserPassword);
            }
            // Disposes whichever of the two connections was created, so both branches release
            // their binding.
            using (ldapConnection)
            {
                DirectorySearcher dssearch = new DirectorySearcher(ldapConnection);
                dssearch.SearchRoot = ldapConnection;
                dssearch.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(samAccountName) + "))";
                dssearch.SizeLimit = 9999999;
                SearchResult sResult = null;
                sResult = dssearch.FindOne();
                if (sResult != null)
                {
                    return sResult.Path;
                }   
            }
            return null;
        }

        /**
         * retrieve a user attribute from Active directory
         * @param attrName: the LDAP attribute name
         * @param samAccountNane: the user account in the domain
         **/
        public static string getUserAttrFromSamAccountName(string attrName, string samAccountName)
        {
            // Searches from the working domain's root (via getDomainDirectoryEntry) and returns
            // the attribute's first value; other values of a multi-valued attribute are not
            // returned. A blank account yields an empty string, while an unknown user or a missing
            // attribute yields null.
            logger.Debug("Querying AD propery: " + attrName + " for user: " + samAccountName);
            if (string.IsNullOrWhiteSpace(samAccountName))
            {
                return "";
            }
            DirectoryEntry ldapConnection = getDomainDirectoryEntry();
            DirectorySearcher dssearch = new DirectorySearcher(ldapConnection);

            dssearch.SearchRoot = ldapConnection;
            dssearch.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(samAccountName) + "))";
            dssearch.SizeLimit = 9999999;
            SearchResult sResult = null;
            sResult = dssearch.FindOne();
            if (sResult != null)
            {
                ResultPropertyValueCollection valueCol = sResult.Properties[attrName];
                if (valueCol != null && valueCol.Count > 0)
                    return valueCol[0].ToString();
                else
                    logger.Debug("No AD propery: " + attrName + " for user: " + samAccountName);
            }else
            {
                logger.Debug("Failed to find user while querying AD propery: " + attrName + " for user: " + samAccountName); 
            }

            return null;
        }

        public static string getUserAttrFromDN(string attrName, string dn)
        {
            DirectoryEntry entry = new DirectoryEntry("LDAP://" + dn);
            PropertyValueCollection valueCol = entry.Properties[attrName];
            if (valueCol != null && valueCol.Value != null)
            {
                return valueCol.Value.ToString();
            }
            return null;
        }

        /// <summary>
        /// Builds an entry for the root of the working domain from getDNForDomain; the caller owns
        /// the returned entry.
        /// </summary>
        public static DirectoryEntry getDomainDirectoryEntry()
        {
            string domainDN;
            domainDN = domainDN = getDNForDomain();

            return new DirectoryEntry("LDAP://" + domainDN);
        }
        /**
         * retreives user attribute value from the UPN
         * UPN example: user@domain.example
         **/
        public static string getUserAttrFromUPN(string attrName, string upn)
        {
            logger.Debug("Querying AD propery: " + attrName + " for upn: " + upn);
            if (string.IsNullOrWhiteSpace(upn))
            {
                return "";
            }
            string distngName = getDNForDomain();

            DirectoryEntry ldapConnection = new DirectoryEntry("LDAP://" + distngName);
            DirectorySearcher dssearch = new DirectorySearcher(ldapConnection);

            dssearch.SearchRoot = ldapConnection;
            dssearch.Filter = "(&(objectClass=user)(userPrincipalName=" + escapeLdapFilterValue(upn) + "))";
            dssearch.SizeLimit = 9999999;
            SearchResult sResult = null;
            sResult = dssearch.FindOne();
            if (sResult != null)
            {
                ResultPropertyValueCollection valueCol = sResult.Properties[attrName];
                if (valueCol != null && valueCol.Count > 0)
                    return valueCol[0].ToString();
                else
                    logger.Debug("No AD propery: " + attrName + " for upn: " + upn);
            }
            else
            {
                logger.Debug("Failed to find user while querying AD propery: " + attrName + " for user: " + upn);
            }
            return null;
        }

        /// <summary>
        /// Overload that can search another domain. With a config it binds to the config's domain
        /// context URL using its admin credentials. Without one it searches the working domain,
        /// using RootDSE when WorkDomain is blank and getDNForDomain otherwise. Return values match
        /// the two-argument version: an empty string for a blank account, and null when the user or
        /// the attribute is missing.
        /// </summary>
        public static string getUserAttrFromSamAccountName(string attrName, string samAccountName, AdDomainConfig domainCOnfig)
        {
            logger.Debug("Querying AD propery: " + attrName + " for user: " + samAccountName);
            if (string.IsNullOrWhiteSpace(samAccountName))
            {
                return "";
            }
            DirectoryEntry ldapConnection = null;
            if (domainCOnfig == null)
            {
                string distngName = null;
                if (string.IsNullOrWhiteSpace(AdDomainManager.getInstance().WorkDomain))
                {
                    DirectoryEntry directoryEntry = new DirectoryEntry("LDAP://RootDSE");
                    distngName = directoryEntry.Properties["defaultNamingContext"].Value.ToString();
                }
                else
                {
                    distngName = getDNForDomain();
                }
                ldapConnection = new DirectoryEntry("LDAP://" + distngName);
            }
            else
            {
                ldapConnection = new DirectoryEntry(domainCOnfig.getDomainContextURL(), domainCOnfig.AdminUserName, domainCOnfig.AdminUserPassword);
            }
            using (ldapConnection)
            {
                DirectorySearcher dssearch = new DirectorySearcher(ldapConnection);

                dssearch.SearchRoot = ldapConnection;
                dssearch.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(samAccountName) + "))";
                dssearch.SizeLimit = 9999999;
                SearchResult sResult = null;
                sResult = dssearch.FindOne();
                if (sResult != null)
                {
                    ResultPropertyValueCollection valueCol = sResult.Properties[attrName];
                    if (valueCol != null && valueCol.Count > 0)
                        return valueCol[0].ToString();
                    else
                        logger.Debug("No AD propery: " + attrName + " for user: " + samAccountName);
                }
                else
                {
                    logger.Debug("Failed to find user while querying AD propery: " + attrName + " for user: " + samAccountName);
                }   
            }
            return null;
        }

        /// <summary>
        /// Checks a domain config by having AdDomainDataRetriever call ensureDomainContext, then
        /// requires both DomainFQDN and DomainNetbiosName on the config to be non-null. Exceptions
        /// are logged and rethrown, so an unreachable domain shows up as an exception rather than
        /// as false.
        /// </summary>
        public static bool validateDomainConfig( AdDomainConfig domainConfig)
        {
            try
            {
                AdDomainDataRetriever domainManager = new AdDomainDataRetriever(domainConfig);
                domainManager.ensureDomainContext();
                return domainConfig.DomainFQDN != null && domainConfig.DomainNetbiosName != null;
            }
            catch (Exception err)
            {
                logger.Error("Failed to validatate domain config", err);
                throw;
            }
        }

        /// <summary>
        /// A missing key or a null value yields defaultVal. The map holds strings, so any non-null
        /// value is returned as is. The two-argument overload below uses an empty string as the
        /// default.
        /// </summary>
        public static string getDataAsString(IDictionary<AdUserProperty, string> map,
                   AdUserProperty key,
                   string defaultVal)
        {
            if (map.ContainsKey(key))
            {
                var val = map[key];
                if (val == null)
                    return defaultVal;
                else if (val is string)
                    return (string)val;
                else
                    return val.ToString();
            }
            return defaultVal;
        }

        public static string getDataAsString(IDictionary<AdUserProperty, string> map,
            AdUserProperty key)
        {
            return getDataAsString(map, key, "");
        }

        /// <summary>
        /// A missing key or a null value yields new DateTime(0), the zero-tick minimum date.
        /// Anything else is parsed from its string form with DateTime.Parse under the current
        /// culture, so unparseable text throws FormatException.
        /// </summary>
        public static DateTime getDataAsDateTime(IDictionary<AdUserProperty, object> map,
                  AdUserProperty key)
        {
            if (map.ContainsKey(key))
            {
                var val = map[key];
                if (val == null)
                    return new DateTime(0);
                else if (val is string)
                    return DateTime.Parse((string)val);
                else
                    return DateTime.Parse(val.ToString());
            }
            return new DateTime(0);
        }

        /// <summary>
        /// Resolves the name first through IdentConstants.convertToAdProperty and, only when that
        /// gives NOT_VALID, through AdUserPropertyHelper by name; if both give NOT_VALID, that
        /// value is returned.
        /// </summary>
        public static AdUserProperty convertStringToAdProperty(string kk)
        {
            AdUserProperty adAtt = IdentConstants.convertToAdProperty(kk);
            if (adAtt == AdUserProperty.NOT_VALID)
                adAtt = AdUserPropertyHelper.getAdUserPropertyByName(kk);
            return adAtt;
        }

       /// <summary>
       /// Lists the CNs of groups under the config's default naming context whose CN contains the
       /// given text, sorted ascending and bound under the current identity. The text is escaped,
       /// so sales becomes the filter (CN=*sales*), and an asterisk typed in the input matches only
       /// a literal asterisk. Results are capped at 99999 and not cached. Any failure is logged,
       /// and the groups collected so far, possibly none, are returned.
       /// </summary>
       public static IList<string> findGorups(AdDomainConfig sysdomain, string group)
        {
            var foundGroups = new List<string>();
            try
            {
                using (var domainEntry = new DirectoryEntry("LDAP://" + sysdomain.DefaultNamingContext))
                {
                    var dirSearch = new DirectorySearcher(domainEntry);
                    dirSearch.SizeLimit = 99999;
                    dirSearch.CacheResults = false;
                    dirSearch.Sort = new SortOption("cn", SortDirection.Ascending);
                    dirSearch.Filter = "(&(objectClass=group)(CN=*" + escapeLdapFilterValue(group) + "*))";



                    foreach (SearchResult resEnt in dirSearch.FindAll())
                    {
                        string cn = resEnt.Properties["cn"][0].ToString();
                        foundGroups.Add(cn);

                    }
                }
            }
            catch (Exception err)
            {
                logger.Error("Failed to search for AD group: " + group, err);
            }
            return foundGroups;
        }

        /// <summary>
        /// Returns the value of the first component of a DN: CN=Some Group,OU=Groups,DC=corp gives
        /// Some Group. Text without a comma is treated as one component, and a component with no
        /// equals sign after its first character is returned whole.
        /// </summary>
        public static string getCnFromDn(string dn)
        {
            string id = null;
            int index = dn.IndexOf(',');
            if (index > 0)
                id = dn.Substring(0, index);
            else
                id = dn;


            index = id.IndexOf('=');
            if (index > 0)
                id = id.Substring(index + 1);
            return id;
        }

        /** throws exception when the credential does not work*/
        public static void verifyAdUser(string uname, string password)
        {
            IntPtr tokenHandle = new IntPtr(0);
            tokenHandle = IntPtr.Zero;
            string domain = null;

            // Use the domain of the username if possible..domain\user or user@domain
            if (string.IsNullOrWhiteSpace(uname))
                throw new Exception("Username cannot be empty");

            try
            {
                int index = uname.IndexOf('\\');
                if (index > 0)
                {
                    domain = uname.Substring(0, index);
                    uname = uname.Substring(index + 1);
                }
                else
                {
                    index = uname.IndexOf("@");
                    if (index > 0)
                    {
                        domain = uname.Substring(index + 1);
                        uname = uname.Substring(0, index);
                    }
                }

            }
            catch (Exception)
            {
                //Forget about it, just use an empty domain.
            }


            // The token is only used to prove the logon worked and is closed right after.
            bool returnValue = LogonUser(uname, domain, password, LOGON32_LOGON_NETWORK,
                LOGON32_PROVIDER_DEFAULT, ref tokenHandle);

            // On failure the Win32 error code from the failed logon is put into the exception
            // message.
            if (false == returnValue)
            {
                int ret = Marshal.GetLastWin32Error();
                throw new Exception("Invalid username or password. Error code: " + ret.ToString());


            }

            CloseHandle(tokenHandle);
        }

        public static bool isValidEmailAddress(string mail)
        {
            if (mail == null || mail.Length < 5)
                return false;
            if (mail.IndexOf("@") < 1)
                return false;
            if (mail.IndexOf(".") < 1)
                return false;
            return true;
        }

        /// <summary>
        /// Today's local date as a four-digit year, a two-digit month and a two-digit day joined by
        /// underscores, so names built from it sort by date.
        /// </summary>
        public static string generateCurrentDateString()
        {
            DateTime dt = DateTime.Today;
            return dt.ToString("yyyy_MM_dd");
        }

        /// <summary>
        /// Looks up the user's directory entry and overwrites SAMAccountName and PrincipalName with
        /// the directory's values, so a user known by either name gets both filled in.
        /// </summary>
        public static void populateAdUserData(AdUser currentTermUser)
        {
            using (DirectoryEntry userEntry = getUserDirectoryEntry(currentTermUser))
            {

                currentTermUser.SAMAccountName = userEntry.Properties["samAccountName"][0].ToString();
                currentTermUser.PrincipalName = userEntry.Properties["userPrincipalName"][0].ToString();
            }
        }
        /// <summary>
        /// Finds the user's entry in the working domain, matching userPrincipalName when
        /// PrincipalName is set and sAMAccountName otherwise. When nothing matches or the search
        /// throws, it logs and returns null. A returned entry belongs to the caller.
        /// </summary>
        public static DirectoryEntry getUserDirectoryEntry(AdUser currentTermUser)
        {
            DirectoryEntry userDir = null;
            try
            {
                DirectoryEntry ldapConnection = getDomainDirectoryEntry();
                DirectorySearcher dssearch = new DirectorySearcher(ldapConnection);

                dssearch.SearchRoot = ldapConnection;
                if (!string.IsNullOrWhiteSpace(currentTermUser.PrincipalName))
                {
                    dssearch.Filter = "(&(objectClass=user)(UserPrincipalName=" + escapeLdapFilterValue(currentTermUser.PrincipalName) + "))";
                }
                else if (!string.IsNullOrWhiteSpace(currentTermUser.SAMAccountName))
                {
                    dssearch.Filter = "(&(objectClass=user)(samAccountName=" + escapeLdapFilterValue(currentTermUser.SAMAccountName) + "))";
                }
                dssearch.PageSize = 9999999;
                SearchResult sResult = null;
                sResult = dssearch.FindOne();
                if (sResult != null)
                    userDir = sResult.GetDirectoryEntry();
                else
                    LoggerSimple.LogError("Cannot find user: " + currentTermUser.SAMAccountName + " in AD");
            }
            catch (Exception err)
            {
                LoggerSimple.LogError(currentTermUser.SAMAccountName, "Failed to find AD user", err);
            }
            return userDir;
        }

        /// <summary>
        /// Serializes offices for caching. Each office becomes a CACHED_OFFICE element with child
        /// elements for name, city, country, postal code, state and street address. The name child
        /// reuses the CACHED_OFFICE element name, and parseOfficeData relies on that to read the
        /// name back.
        /// </summary>
        public static string officesToXmlString(IList<ADOffice> adREsults)
        {
            XElement xmlRoot = new XElement(IdentConstants.CACHED_OFFICES);
            foreach (ADOffice office in adREsults)
            {
               XElement xoffice = new XElement(IdentConstants.CACHED_OFFICE);
                xmlRoot.Add(xoffice);
      
                // This child has the same name as its parent; the Element lookup in
                // parseOfficeData finds this child, not the outer element.
                XElement xelem = new XElement(IdentConstants.CACHED_OFFICE, office.OfficeName);
                xoffice.Add(xelem);
                xelem = new XElement(IdentConstants.CACHED_CITY, office.City);
                xoffice.Add(xelem);
                xelem = new XElement(IdentConstants.CACHED_COUNTRY, office.Country);
                xoffice.Add(xelem);
                xelem = new XElement(IdentConstants.CACHED_POSTALCODE, office.PostalCode);
                xoffice.Add(xelem);
                xelem = new XElement(IdentConstants.CACHED_STATE, office.State);
                xoffice.Add(xelem);
                xelem = new XElement(IdentConstants.CACHED_STREET_ADDRESS, office.StreeAddress);
                xoffice.Add(xelem);
               
            }
            return xmlRoot.ToString();
        }
        /// <summary>
        /// Reverses officesToXmlString: each child of the root becomes one ADOffice. A missing
        /// child element converts to a null string rather than failing, while malformed XML makes
        /// XElement.Parse throw to the caller.
        /// </summary>
        public static IList<ADOffice> parseOfficeData(string odata)
        {
            IList<ADOffice> offices = new List<ADOffice>();

            XElement xmlRoot = XElement.Parse(odata);
            foreach (XElement office in xmlRoot.Elements())
            {
                ADOffice adOffce = new ADOffice();
                adOffce.StreeAddress = (string)office.Element(IdentConstants.CACHED_STREET_ADDRESS);
                adOffce.State = (string)office.Element(IdentConstants.CACHED_STATE);
                adOffce.OfficeName = (string)office.Element(IdentConstants.CACHED_OFFICE);
                adOffce.City = (string)office.Element(IdentConstants.CACHED_CITY);
                adOffce.Country = (string)office.Element(IdentConstants.CACHED_COUNTRY);
                adOffce.PostalCode = (string)office.Element(IdentConstants.CACHED_POSTALCODE);
                offices.Add(adOffce);
            }
            return offices;
        }
        /// <summary>
        /// If the process lacks administrator rights, it shows a message, starts the entry assembly
        /// again with the runas verb (which raises the elevation prompt), and shuts the current WPF
        /// application down. If the new process can't be started, for instance when the prompt is
        /// declined, the error is logged and the app keeps running without elevation.
        /// </summary>
        public static void AdminRelauncher()
        {

            if (!IsAdministrator())
            {
                System.Windows.MessageBox.Show("The app must run as administrator to Schedule tasks. The app will restart to run as adminstrator.");
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.UseShellExecute = true;
                startInfo.WorkingDirectory = System.Environment.CurrentDirectory;
                startInfo.FileName = System.Reflection.Assembly.GetEntryAssembly().CodeBase;
                startInfo.Verb = "runas";
                try
                {
                    System.Diagnostics.Process.Start(startInfo);
                    System.Windows.Application.Current.Shutdown();
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogInfo("This program must be run as an administrator! \n\n" + ex.ToString());
                }
            }
        }
        /// <summary>
        /// True when the current Windows identity is in the built-in Administrators role. Under UAC
        /// a non-elevated process reports false, which makes AdminRelauncher restart the app.
        /// </summary>
        public static bool IsAdministrator()
        {
            System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Escapes the characters that have meaning in an LDAP search filter as a backslash plus
        /// two hex digits, so the value matches literally: a*b becomes a\2ab and (x) becomes
        /// \28x\29. Each input character is handled once, so backslashes added here are never
        /// escaped again. Null or empty input is returned unchanged.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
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
    }
}
