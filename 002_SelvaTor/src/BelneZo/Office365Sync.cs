/*
 * Pulls tenant data from Office 365 through PowerShell and publishes it on the shared
 * Office365Manager instance. Each sync method replaces the matching collection there with a new
 * one. Exchange cmdlets such as Get-Mailbox and Get-RetentionPolicy run in a remote runspace
 * opened over WS-Management with Basic authentication. Msol cmdlets run in a local runspace that
 * first imports the MSOnline module and then calls Connect-MsolService. Both kinds of runspace log
 * in with the user ID and encrypted password stored on that same instance. Each public method
 * opens its own runspace inside a using block, runs its pipelines through AdUtil.invokePipeLine
 * and turns the results into strings or small objects, and the sync methods log any failure and
 * rethrow it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using Newtonsoft.Json;
using SelvaTor;
using ZNLogManager;

namespace BelneZo
{
    public class Office365Sync
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(Office365Sync));

        /// <summary>
        /// Replaces Office365AdPolicies with the string form of each ActiveSync mailbox policy.
        /// When the pipeline returns null, the previous collection stays on the instance unchanged.
        /// </summary>
        public void syncAsPolicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 AS Policies");
                var o = Office365Manager.getInstance();

                using (var runspace = openOffice365RemoteRunspace())
                {
                    var CMD = new Command("Get-ActiveSyncMailboxPolicy");

                    using (var pipeline = runspace.CreatePipeline())
                    {
                        pipeline.Commands.Add(CMD);
                        var results = AdUtil.invokePipeLine(pipeline);

                        if (results != null)
                        {
                            // A new collection is built on each run, so policies from an earlier
                            // sync never mix with the current ones.
                            o.Office365AdPolicies = new BlockingCollection<string>();
                            foreach (var psObject in results)
                            {
                                var policy = psObject.ToString();
                                o.Office365AdPolicies.Add(policy);
                            }
                            logger.Debug("Finished to retrieve Office365 AS Policies");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to retrieve Office365 AD policies", ex);
                throw ex;
            }

        }

        /// <summary>
        /// Builds Office365Sku entries from Get-MsolAccountSku in a local Msol runspace. It then
        /// runs one more query per SKU, in that same runspace, to attach the names of its service
        /// plans.
        /// </summary>
        public void syncAccountSkuId()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 SKU IDs");
                var o = Office365Manager.getInstance();
                // This runspace is disposed at the end of the sync, like the remote runspaces
                // used elsewhere.
                using (var runspace = openOffice365Runspace())
                {
                using (var pipeline = runspace.CreatePipeline())
                {
                    var CMD = new Command("Get-MsolAccountSku");
                    pipeline.Commands.Add(CMD);
                    var results = AdUtil.invokePipeLine(pipeline);

                    if (results != null)
                    {
                        LoggerSimple.LogDebug("Office365GetAccountSkuIDCMDResults: ");
                        o.AccountSkuIds = new BlockingCollection<Office365Sku>();

                        LoggerSimple.LogDebug("Total Result Count: " + results.Count);
                        var counter = 1;
                        foreach (var psObject in results)
                        {
                            // AccountSkuId has the form "prefix:part". For example "abc:XYZ" gives
                            // UserName "abc" and SkyID "XYZ", and later lookups use only "XYZ".
                            var SkyID = psObject.Properties["AccountSkuId"].Value.ToString();
                            LoggerSimple.LogDebug("AccountSkuId " + (counter++) + ":" + SkyID);
                            string UserName = null;
                            var index = SkyID.IndexOf(":");
                            // The split happens only when the colon is past position 0. Without a
                            // colon, or with one at the start, UserName stays null and SkyID keeps
                            // the whole text.
                            if (index > 0)
                            {
                                UserName = SkyID.Substring(0, index);
                                SkyID = SkyID.Substring(index + 1);
                            }


                            var activeUnits = psObject.Properties["ActiveUnits"].Value.ToString();
                            var consumedUnits = psObject.Properties["ConsumedUnits"].Value.ToString();
                            // Int32.Parse throws on non-integer unit text, which the catch below
                            // logs and rethrows.
                            var sku = new Office365Sku(SkyID, Int32.Parse(activeUnits), Int32.Parse(consumedUnits));
                            // If UserName is null, the concatenation treats it as empty, so
                            // ProductName starts with ":".
                            sku.ProductName = UserName + ":" + Office365Manager.getProductName(SkyID);
                            sku.AccountSkuUser = UserName;

                            o.AccountSkuIds.Add(sku);
                        }
                        logger.Debug("Finished to retrieve Office365 SKU IDs");
                    }
                    else
                    {
                        LoggerSimple.LogDebug("Result of powershell command Get-MsolAccountSku is null");

                    }
                }
                // This loop sits inside the runspace's using block because each query reuses the
                // same open, connected runspace. It iterates whatever AccountSkuIds the shared
                // instance holds at this point.
                foreach (var skuid in o.AccountSkuIds)
                {
                    var ps = PowerShell.Create();
                    var query =
                        "param($skuPartNumber) Get-MsolAccountSku | Where-Object {$_.SkuPartNumber -eq $skuPartNumber} |" +
                        "ForEach-Object {$_.ServiceStatus}  |ForEach-Object {$_.ServicePlan}";
                    ps.Runspace = runspace;
                    ps.AddScript(query);
                    // The SKU part is bound as a script parameter and compared with -eq against
                    // SkuPartNumber, so its text is not spliced into the script.
                    ps.AddParameter("skuPartNumber", skuid.AccountSkuId);
                    LoggerSimple.LogDebug("Retrieving Office 365 service plan for: "+skuid.AccountSkuId);
                    var plans = ps.Invoke();
                    foreach (var psObject in plans)
                    {
                        LoggerSimple.LogDebug("Office 365 service plan: " + psObject.ToString());
                        var ServiceName = psObject.Properties["ServiceName"].Value.ToString();
                        // Each plan object contributes its ServiceName, so a SKU gains one entry
                        // per service plan returned.
                        skuid.ServicePlans.Add(ServiceName);
                    }
                }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to retrieve Office365 Account SKU IDs", ex);
                throw ex;
            }

        }

        /// <summary>
        /// Returns the string form of each mailbox from a remote Get-Mailbox call without a size
        /// limit. On a null pipeline result it returns an empty list.
        /// </summary>
        public IList<string> getExchangeManagers(string SearchUser)
        {
            logger.Debug("Start to search Office365 Mailboxes");

            IList<string> result = new List<string>();
            try
            {


                using (var runspace = openOffice365RemoteRunspace())
                {
                    var CMD = new Command("Get-Mailbox");
                    CMD.Parameters.Add("ResultSize", "unlimited");
                    // Only the empty string skips the Identity filter. "ann" becomes the wildcard
                    // "*ann*", and null becomes "**".
                    if (SearchUser != "")
                    {
                        CMD.Parameters.Add("Identity", "*" + SearchUser + "*");
                    }

                    var pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(CMD);
                    var results = AdUtil.invokePipeLine(pipeline);

                    if (results != null)
                    {
                        foreach (var psObject in results)
                        {
                            var mailBox = psObject.ToString();
                            result.Add(mailBox);
                        }
                        logger.Debug("Finished to search Office365 mailboxes");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 Exchange managers for user: " + SearchUser, ex);
                throw ex;
            }

            return result;
        }


        /// <summary>
        /// Replaces Mailboxes and CustomAttributes on the shared instance. The first gets one entry
        /// per mailbox; the second gets every distinct non-blank custom attribute value found
        /// across all mailboxes.
        /// </summary>
        public void syncExchangeMailboxes()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 mailboxes");
                using (var runspace = openOffice365RemoteRunspace())
                {
                    var CMD = new Command("Get-Mailbox");
                    CMD.Parameters.Add("ResultSize", "unlimited");
                    var pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(CMD);
                    var results = AdUtil.invokePipeLine(pipeline);
                    
                    if (results != null)
                    {
                        var o = Office365Manager.getInstance();
                        o.Mailboxes = new BlockingCollection<string>();
                        o.CustomAttributes = new BlockingCollection<string>();
                        // The set removes duplicates, so a value used by many mailboxes, or in
                        // several slots, appears once. Its order in CustomAttributes follows the
                        // set's enumeration, not mailbox order.
                        var customAttributeSet = new HashSet<string>();
                        foreach (var psObject in results)
                        {
                            var mailBox = psObject.ToString();
                            o.Mailboxes.Add(mailBox);
                            // Checks CustomAttribute1 through CustomAttribute15 inclusive. A
                            // property that is missing, or whose value is blank or whitespace,
                            // adds nothing.
                            for (var i = 1; i <= 15; i++)
                            {
                                var valueObj = psObject.Properties["CustomAttribute" + i];
                                // A present property with a null Value is skipped.
                                if (valueObj != null && valueObj.Value != null && !string.IsNullOrWhiteSpace(valueObj.Value.ToString()))
                                {
                                    customAttributeSet.Add(valueObj.Value.ToString());
                                }
                            }
                        }

                        // The values are copied only after all mailboxes are read, so
                        // CustomAttributes holds the deduplicated set.
                        foreach (var attr in customAttributeSet)
                        {
                            o.CustomAttributes.Add(attr);
                        }

                        logger.Debug("Finished to retrieve Office365 SKU IDs");
                    }

                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 Exchange mailboxes", ex);
                throw ex;
            }

        }

        /// <summary>
        /// Replaces RetionPolicies with the string form of each retention policy from the remote
        /// runspace.
        /// </summary>
        public void syncRetentionPOlicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 retention policies");
                using (var runspace = openOffice365RemoteRunspace())
                {
                    var CMD = new Command("Get-RetentionPolicy");
                    using (var pipeline = runspace.CreatePipeline())
                    {
                        pipeline.Commands.Add(CMD);
                        var results = AdUtil.invokePipeLine(pipeline);

                        var o = Office365Manager.getInstance();

                        // The collection is reset before the null check. A null pipeline result
                        // therefore leaves it empty, unlike syncAsPolicies, which keeps the old
                        // one.
                        o.RetionPolicies = new BlockingCollection<string>();
                        if (results != null)
                        {
                            foreach (var psObject in results)
                            {
                                var mailBox = psObject.ToString();
                                o.RetionPolicies.Add(mailBox);
                            }
                            logger.Debug("Finished to retrieve Office365 retention policies");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 retiontion policies mailboxes", ex);
                throw ex;
            }

        }

        /// <summary>
        /// Replaces AddressBookPolicies with the string form of each address book policy. As with
        /// retention policies, a null result leaves an empty collection.
        /// </summary>
        public void syncAddressBookPolicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 address book policies");
                using (var runspace = openOffice365RemoteRunspace())
                {
                    var CMD = new Command("Get-AddressBookPolicy");
                    using (var pipeline = runspace.CreatePipeline())
                    {
                        pipeline.Commands.Add(CMD);
                        var results = AdUtil.invokePipeLine(pipeline);

                        var o = Office365Manager.getInstance();

                        o.AddressBookPolicies = new BlockingCollection<string>();
                        if (results != null)
                        {
                            foreach (var psObject in results)
                            {
                                var mailBox = psObject.ToString();
                                o.AddressBookPolicies.Add(mailBox);
                            }
                            logger.Debug("Finished to retrieve Office365 retention policies");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 retiontion policies mailboxes", ex);
                throw ex;
            }

        }

        /// <summary>
        /// Every Get-MsolUser result with an Office value adds one office to the list.
        /// </summary>
        public IList<ADOffice> getAllOffices()
        {
            IList<ADOffice> AllOffices =  new List<ADOffice>();

            // No try/catch here, so failures opening the Msol runspace or running Get-MsolUser
            // reach the caller unlogged.
            using (var runspace = openOffice365Runspace())
            {
                var CMD1 = new Command("Get-MsolUser");
                var pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(CMD1);
                var results = AdUtil.invokePipeLine(pipeline);
                if (results != null)
                {
                    // An empty result adds no office.
                    foreach (var user in results)
                    {
                    // Users without an Office value are skipped. Missing City, state, country,
                    // street or postal values stay unset, and two users with the same office yield
                    // two separate entries.
                    var prop = user.Properties["Office"];
                    if (prop != null && prop.Value != null)
                    {
                        var office = new ADOffice();

                        office.OfficeName = prop.Value.ToString();
                        prop = user.Properties["City"];
                        if (prop != null && prop.Value != null)
                        {
                            office.City = prop.Value.ToString();
                        }

                        prop = user.Properties["StateOrProvince"];
                        if (prop != null && prop.Value != null)
                        {
                            office.State = prop.Value.ToString();
                        }

                        prop = user.Properties["CountryOrRegion"];
                        if (prop != null && prop.Value != null)
                        {
                            office.Country = prop.Value.ToString();
                        }
                        prop = user.Properties["StreetAddress"];
                        if (prop != null && prop.Value != null)
                        {
                            office.StreeAddress = prop.Value.ToString();
                        }
                        prop = user.Properties["PostalCode"];
                        if (prop != null && prop.Value != null)
                        {
                            office.PostalCode = prop.Value.ToString();
                        }
                                                
                        AllOffices.Add(office);
                    }
                    }


                }
            }

            return AllOffices;
      
        }

        /// <summary>
        /// Replaces UPNs with the names of verified Msol domains. Select-Object keeps only Name, so
        /// each result prints as a hashtable-like string.
        /// </summary>
        public void syncUPNs()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 UPNs");
                using (var runspace = openOffice365Runspace())
                {

                    using (var pipeline = runspace.CreatePipeline())
                    {
                        var CMD1 = new Command("Get-MsolDomain");
                        CMD1.Parameters.Add("Status", "Verified");
                        var CMD2 = new Command("Select-Object");
                        CMD2.Parameters.Add("Property", "Name");
                        pipeline.Commands.Add(CMD1);
                        pipeline.Commands.Add(CMD2);
                        var results = AdUtil.invokePipeLine(pipeline);
                        logger.Debug("Parsing Office365 UPN results");
                        if (results != null)
                        {
                            var o = Office365Manager.getInstance();
                            o.UPNs = new BlockingCollection<string>();
                            foreach (var psObject in results)
                            {
                                var tag = psObject.ToString();
                                logger.Debug("Found Office365 UPN:" + tag);
                                // The "Tag:" form is stripped before the plain "@{Name=" form,
                                // because the plain form is its prefix and removing it first would
                                // leave "Tag:" behind. For example "@{Name=abc}" becomes "abc".
                                tag = tag.Replace("@{Name=Tag:", "");
                                tag = tag.Replace("@{Name=", "");
                                tag = tag.Replace("}", "");

                                logger.Debug("Add Office365 UPN as:" + tag);

                                o.UPNs.Add(tag);
                            }
                            logger.Debug("Finished to retrieve Office365 UPNs");
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 UPNs", ex);
                throw ex;
            }

        }

        /// <summary>
        /// Opens a remote runspace to the Exchange PowerShell endpoint with the stored credential.
        /// It allows up to 9 connection redirections. The caller owns the returned open runspace
        /// and must dispose it.
        /// </summary>
        private Runspace openOffice365RemoteRunspace()
        {
            var ivcredentials = getOffice365Credential();

            logger.Debug("Trying to connect to office365 server https://ps.outlook.com/powershell/");
            var ci = new WSManConnectionInfo(new Uri("https://ps.outlook.com/powershell/"),
                "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                    ivcredentials)
            {
                AuthenticationMechanism = AuthenticationMechanism.Basic,
                MaximumConnectionRedirectionCount = 9
            };
            var runspace = RunspaceFactory.CreateRunspace(ci);
            runspace.Open();
            return runspace;
        }

        /// <summary>
        /// Returns null when no user ID is configured. Otherwise it pairs the user ID with the
        /// decrypted password, held as a SecureString.
        /// </summary>
        private static PSCredential getOffice365Credential()
        {
            var o = Office365Manager.getInstance();
            if (String.IsNullOrEmpty(o.Office365UserID))
            {
                return null;
            }
            logger.Debug("Trying to connect to Office365 using user: " + o.Office365UserID);
            var pwd = new SecureString();
            // An empty stored password yields an empty SecureString rather than a null credential.
            if (!string.IsNullOrEmpty(o.Office365Password))
            {
                var pwdCleartext = Crypto.decrypt(o.Office365Password);
                foreach (var c in pwdCleartext.ToCharArray())
                {
                    pwd.AppendChar(c);
                }
            }

            return new PSCredential(o.Office365UserID, pwd);
        }

        /// <summary>
        /// Opens a local runspace for Msol cmdlets. The MSOnline module must be imported before
        /// Connect-MsolService can run, and later pipelines on this runspace rely on that
        /// connection.
        /// </summary>
        private static Runspace openOffice365Runspace()
        {


            logger.Debug("Trying to open runspace for Office365");
            // This sets TLS 1.2 for the whole process, so it also affects every later network
            // connection made through ServicePointManager.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            var config = RunspaceConfiguration.Create();
            var runspace = RunspaceFactory.CreateRunspace(config);
            
            runspace.Open();

            using (var pipeline = runspace.CreatePipeline())
            {
                logger.Debug("Trying to import MSOnLine module");
                var CMD2 = new Command("Import-Module");
                CMD2.Parameters.Add("Name", "MSOnline");
                pipeline.Commands.Add(CMD2);
                var results = AdUtil.invokePipeLine(pipeline);
            }

            // The credential is read again here, so its values reflect the shared instance at the
            // time this runspace opens.
            var credential = getOffice365Credential();

            using (var pipeline = runspace.CreatePipeline())
            {
                logger.Debug("Trying to connect MsolService");
                var CMD3 = new Command("Connect-MsolService");
                CMD3.Parameters.Add("Credential", credential);
                pipeline.Commands.Add(CMD3);
                var results = AdUtil.invokePipeLine(pipeline);
            }

            return runspace;
        }

        /// <summary>
        /// Lists the display names of all Msol groups. A null or whitespace search returns all of
        /// them; otherwise it keeps names that contain the search text, ignoring case under the
        /// current culture.
        /// </summary>
        internal IList<string> findOffice365Groups(string SearchUser)
        {
            IList<string> result = new List<string>();
            using (var runspace = openOffice365Runspace())
            {
                using (var pipeline = runspace.CreatePipeline())
                {
                    var CMD = new Command("Get-MsolGroup");
                    // Adding "All" with no value passes it as a switch, so Get-MsolGroup returns
                    // every group instead of a default-sized page.
                    CMD.Parameters.Add("All");
                    pipeline.Commands.Add(CMD);
                    CMD = new Command("select");
                    CMD.Parameters.Add("Property", "DisplayName");
                    pipeline.Commands.Add(CMD);
                    var results = AdUtil.invokePipeLine(pipeline);
                    if (results != null)
                    {
                        foreach (var psObject in results)
                        {
                            // Select keeps only DisplayName, so each result object carries just
                            // that property.
                            var group = psObject.Properties["DisplayName"].Value.ToString();
                            if (string.IsNullOrWhiteSpace(SearchUser))
                            {
                                result.Add(group);
                            }
                            else
                            {
                                if (group.IndexOf(SearchUser, StringComparison.CurrentCultureIgnoreCase) > -1)
                                {
                                    result.Add(group);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
