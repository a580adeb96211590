/*
 * Fetches Office 365 tenant data (ActiveSync, retention and address book policies, license SKUs,
 * mailboxes, offices, verified domains and groups) and publishes most of it by assigning new
 * collections on the object returned by Office365Manager.getInstance. getInstance picks one of two
 * implementations once, from the UseGraph app setting, and caches it. The Graph-based class gets
 * licenses, user data, domains and groups from OAuthHelper tasks and waits on them, but still
 * reads policies over a remote Exchange PowerShell session. The PowerShell-based class uses either
 * that remote session or a local runspace that imports MSOnline and runs Connect-MsolService.
 * Every session rereads the user ID and encrypted password from the manager, so those must be set
 * first, and most methods log a failure and rethrow it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Security;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.Concurrent;
using ZNLogManager;
using SelvaTor;
using SelvaTor.AppCode.OAuth;

namespace BelneZo
{
    public abstract class Office365Sync
    {
        /// <summary>
        /// All three classes create their logger with typeof(Office365Sync), so entries from either
        /// implementation appear under the same logger name.
        /// </summary>
        private static ILogger logger = ZNLogManager.LoggerManager.getLogger(typeof(Office365Sync));

        /// <summary>
        /// Null until the first getInstance call, which stores the chosen implementation here;
        /// later calls return it without reading the configuration again.
        /// </summary>
        private static Office365Sync s_instance = null;

        /// <summary>
        /// The sync methods return nothing and publish their results by assigning collections on
        /// the manager, while getAllOffices and findOffice365Groups return their results to the
        /// caller.
        /// </summary>
        public abstract void syncAsPolicies();
        public abstract void syncAccountSkuId();
        public abstract void syncExchangeMailboxes();
        public abstract void syncRetentionPOlicies();
        public abstract void syncAddressBookPolicies();
        public abstract IList<ADOffice> getAllOffices();
        public abstract void syncUPNs();
        public abstract IList<string> findOffice365Groups(string SearchUser);

        public static Office365Sync getInstance()
        {
            if (s_instance == null)
            {
                // check if graph is enable, priority from app.config
                string graphEnable = ConfigurationManager.AppSettings["UseGraph"];

                // A missing UseGraph setting selects the PowerShell class. Boolean.Parse ignores
                // case and surrounding whitespace, so " True " selects Graph, but a value such as
                // "yes" throws a FormatException out of getInstance.
                if (graphEnable != null && Boolean.Parse(graphEnable))
                {
                    s_instance = new Office365SyncGraph();
                }
                else
                {
                    s_instance = new Office365SyncPS();
                }
            }

            return s_instance;
        }
    }

    /// <summary>
    /// Licenses, user data, domains and groups come from OAuthHelper tasks that are awaited with
    /// .Result, which blocks the calling thread. The three policy methods open the same remote
    /// Exchange PowerShell session as the PowerShell class.
    /// </summary>
    public class Office365SyncGraph : Office365Sync
    {
        private static ILogger logger = ZNLogManager.LoggerManager.getLogger(typeof(Office365Sync));

        public override void syncAsPolicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 AS Policies");
                Office365Manager manager = Office365Manager.getInstance();

                using (Runspace runspace = openOffice365RemoteRunspace())
                {
                    Command c1 = new Command("Get-ActiveSyncMailboxPolicy");
                    using (Pipeline pipeline1 = runspace.CreatePipeline())
                    {
                        pipeline1.Commands.Add(c1);
                        // A null result skips the block, so the manager keeps its previous policy
                        // collection unchanged.
                        Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                        if (pipeLineObjects != null)
                        {
                            // A fresh collection replaces the old one, so code still holding the
                            // old reference keeps the old contents; each output object is stored
                            // by its string form.
                            manager.Office365AdPolicies = new BlockingCollection<string>();
                            foreach (PSObject outputItem in pipeLineObjects)
                            {
                                String result = outputItem.ToString();
                                manager.Office365AdPolicies.Add(result);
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

        public override void syncAccountSkuId()
        {
            try
            {
                // .Result blocks until the task finishes; a faulted task surfaces as an
                // AggregateException, which the catch below logs and rethrows.
                var result =  OAuthHelper.getAllLicenses().Result;

                Office365Manager manager = Office365Manager.getInstance();
                manager.AccountSkuIds = result;
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 UPNs", ex);
                throw ex;
            }
        }

        public override void syncExchangeMailboxes()
        {
            try
            {
                // One call fills both out lists, so offices and mailboxes always come from the
                // same fetch.
                OAuthHelper.getAllUserData(out IList<ADOffice> AllOffices, out IList<string> AllMailbox) ;

                Office365Manager manager = Office365Manager.getInstance();
                manager.Offices = AllOffices;
                // Seeding a ConcurrentQueue keeps the list's order, so items are taken from the
                // BlockingCollection in that order.
                manager.Mailboxes = new BlockingCollection<string>(new ConcurrentQueue<string>(AllMailbox));
            }
            catch (Exception ex)
            {
                logger.Error("Failed to sync Office365 user data", ex);
                throw ex;
            }
        }
 
        public override void syncRetentionPOlicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 retention policies");

                using (Runspace runspace = openOffice365RemoteRunspace())
                {
                    Command c1 = new Command("Get-RetentionPolicy");
                    using (Pipeline pipeline1 = runspace.CreatePipeline())
                    {
                        pipeline1.Commands.Add(c1);
                        Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                        Office365Manager manager = Office365Manager.getInstance();
                        // Unlike syncAsPolicies, the collection is reset before the null check, so
                        // a null result leaves the manager with an empty retention policy
                        // collection.
                        manager.RetionPolicies = new BlockingCollection<string>();
                        if (pipeLineObjects != null)
                        {                            
                            foreach (PSObject outputItem in pipeLineObjects)
                            {
                                String result = outputItem.ToString();
                                manager.RetionPolicies.Add(result);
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

        public override void syncAddressBookPolicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 address book policies");

                using (Runspace runspace = openOffice365RemoteRunspace())
                {
                    Command c1 = new Command("Get-AddressBookPolicy");
                    using (Pipeline pipeline1 = runspace.CreatePipeline())
                    {
                        pipeline1.Commands.Add(c1);
                        Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                        Office365Manager manager = Office365Manager.getInstance();
                        // As with retention policies, the reset comes first, so a null result
                        // leaves an empty address book policy collection.
                        manager.AddressBookPolicies = new BlockingCollection<string>();
                        if (pipeLineObjects != null)
                        {
                            foreach (PSObject outputItem in pipeLineObjects)
                            {
                                String result = outputItem.ToString();
                                manager.AddressBookPolicies.Add(result);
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
        /// Besides returning the offices, this refreshes both the manager's offices and its
        /// mailboxes, exactly as syncExchangeMailboxes does.
        /// </summary>
        public override IList<ADOffice> getAllOffices()
        {            
            try
            {
                OAuthHelper.getAllUserData(out IList<ADOffice> AllOffices, out IList<string> AllMailbox);

                Office365Manager manager = Office365Manager.getInstance();
                manager.Offices = AllOffices;
                manager.Mailboxes = new BlockingCollection<string>(new ConcurrentQueue<string>(AllMailbox));

                return manager.Offices;
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 offices", ex);
                throw ex;
            }
        }

        public override void syncUPNs()
        {
            try
            {
                Office365Manager manager = Office365Manager.getInstance();
                var result = OAuthHelper.getUpnList().Result; ;

                manager.UPNs = result;
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 UPNs", ex);
                throw ex;
            }
        }

        /// <summary>
        /// The caller owns the returned session and must dispose it; the session is already open.
        /// If no user ID is set, the credential passed here is null.
        /// </summary>
        private Runspace openOffice365RemoteRunspace()
        {
            PSCredential office365Cred = getOffice365Credential();
            logger.Debug("Trying to connect to office365 server https://ps.outlook.com/powershell/");
            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://ps.outlook.com/powershell/"), @"http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                    office365Cred);
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Basic;
            // The connection is allowed to follow up to 9 redirects from the endpoint before
            // giving up.
            connectionInfo.MaximumConnectionRedirectionCount = 9;
            Runspace runspace1 = RunspaceFactory.CreateRunspace(connectionInfo);
            runspace1.Open();
            return runspace1;
        }

        /// <summary>
        /// Returns null when no user ID is stored. An empty stored password gives an empty
        /// SecureString; otherwise the stored value is passed through Crypto.decrypt and each
        /// character is appended.
        /// </summary>
        private static PSCredential getOffice365Credential()
        {
            Office365Manager manager = Office365Manager.getInstance();
            if (String.IsNullOrEmpty(manager.Office365UserID))
            {
                return null;
            }
            logger.Debug("Trying to connect to Office365 using user: " + manager.Office365UserID);
            SecureString securePw = new SecureString();
            if (!String.IsNullOrEmpty(manager.Office365Password))
            {
                foreach (char c in Crypto.decrypt(manager.Office365Password).ToCharArray())
                {
                    securePw.AppendChar(c);
                }
            }
            PSCredential office365Cred = new PSCredential(manager.Office365UserID, securePw);
            return office365Cred;
        }

        private static Runspace openOffice365Runspace()
        {

            logger.Debug("Trying to open runspace for Office365");
            Runspace runspace1 = RunspaceFactory.CreateRunspace(RunspaceConfiguration.Create());
            runspace1.Open();
            using (Pipeline pipeline1 = runspace1.CreatePipeline())
            {
                logger.Debug("Trying to import MSOnLine module");
                Command importModule = new Command("Import-Module");
                importModule.Parameters.Add("Name", "MSOnline");
                pipeline1.Commands.Add(importModule);
                AdUtil.invokePipeLine(pipeline1);
            }
            PSCredential office365Cred = getOffice365Credential();
            using (Pipeline pipeline2 = runspace1.CreatePipeline())
            {
                logger.Debug("Trying to connect MsolService");
                Command connectModule = new Command("Connect-MsolService");
                connectModule.Parameters.Add("Credential", office365Cred);
                pipeline2.Commands.Add(connectModule);
                AdUtil.invokePipeLine(pipeline2);
            }
            return runspace1;
        }

        /// <summary>
        /// A blank or whitespace search returns every group name. Otherwise matching is a
        /// case-insensitive substring test under the current culture, so "sales" matches "Global
        /// Sales Team".
        /// </summary>
        public override IList<string> findOffice365Groups(string SearchUser)
        {
            IList<string> result = new List<string>();
            try
            {
                Office365Manager manager = Office365Manager.getInstance();

                foreach (string displayName in OAuthHelper.getOffice365Groups().Result)
                {
                    if (String.IsNullOrWhiteSpace(SearchUser) || displayName.IndexOf(SearchUser, StringComparison.CurrentCultureIgnoreCase) > -1)
                    {
                        result.Add(displayName);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                logger.Error("Failed to get Office365 groups", ex);
                throw ex;
            }
        }
    }

    /// <summary>
    /// Gets everything through PowerShell: policies and mailboxes from the remote Exchange session,
    /// and SKUs, users, domains and groups from a local runspace signed in with
    /// Connect-MsolService.
    /// </summary>
    public class Office365SyncPS : Office365Sync
    {
        private static ILogger logger = ZNLogManager.LoggerManager.getLogger(typeof(Office365Sync));

        public override void syncAsPolicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 AS Policies");
                Office365Manager manager = Office365Manager.getInstance();

                using (Runspace runspace = openOffice365RemoteRunspace())
                {
                    Command c1 = new Command("Get-ActiveSyncMailboxPolicy");
                    using (Pipeline pipeline1 = runspace.CreatePipeline())
                    {
                        pipeline1.Commands.Add(c1);
                        Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                        if (pipeLineObjects != null)
                        {
                            manager.Office365AdPolicies = new BlockingCollection<string>();
                            foreach (PSObject outputItem in pipeLineObjects)
                            {
                                String result = outputItem.ToString();
                                manager.Office365AdPolicies.Add(result);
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
        /// Runs in two phases on one local runspace: first it builds the SKU list from
        /// Get-MsolAccountSku, then it runs a per-SKU script to fill each SKU's service plans.
        /// </summary>
        public override void syncAccountSkuId()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 SKU IDs");
                Office365Manager manager = Office365Manager.getInstance();
                // This runspace stays open for the service-plan queries below, which reuse it, and
                // is disposed after them.
                using (Runspace runspace = openOffice365Runspace())
                {
                using (Pipeline pipeline1 = runspace.CreatePipeline())
                {
                    Command additionalOptions = new Command("Get-MsolAccountSku");

                    pipeline1.Commands.Add(additionalOptions);
                    Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                    if (pipeLineObjects != null)
                    {
                        LoggerSimple.LogDebug("Office365GetAccountSkuIDCMDResults: ");
                        manager.AccountSkuIds = new BlockingCollection<Office365Sku>();
                        LoggerSimple.LogDebug("Total Result Count: " + pipeLineObjects.Count);
                        int i = 1;
                        foreach (PSObject outputItem in pipeLineObjects)
                        {
                            string accountSkuId = outputItem.Properties["AccountSkuId"].Value.ToString();
                            LoggerSimple.LogDebug("AccountSkuId " + (i++) + ":" + accountSkuId);
                            string accountSkuUser = null;
                            // Splits on the first colon, so "tenant:ENTERPRISEPACK" becomes user
                            // "tenant" and id "ENTERPRISEPACK". With no colon, or a colon at index
                            // 0, the whole string stays as the id and the user stays null.
                            int idx = accountSkuId.IndexOf(":");
                            if (idx > 0)
                            {
                                accountSkuUser = accountSkuId.Substring(0, idx);
                                accountSkuId = accountSkuId.Substring(idx + 1);
                            }
                            String activeUnits = outputItem.Properties["ActiveUnits"].Value.ToString();
                            String consumedUnits = outputItem.Properties["ConsumedUnits"].Value.ToString();
                            // int.Parse throws on a non-integer unit count; the catch logs and
                            // rethrows, leaving the manager with the SKUs added so far.
                            Office365Sku sku = new Office365Sku(accountSkuId, int.Parse(activeUnits), int.Parse(consumedUnits));
                            sku.AccountSkuUser = accountSkuUser;
                            manager.AccountSkuIds.Add(sku);
                        }
                        logger.Debug("Finished to retrieve Office365 SKU IDs");
                    } else
                    {
                        LoggerSimple.LogDebug("Result of powershell command Get-MsolAccountSku is null");
                    }
                }
                // If the first query returned null, the collection was not replaced, so this loop
                // runs over whatever SKU collection the manager already held.
                foreach (Office365Sku sku in manager.AccountSkuIds)
                {
                    PowerShell p1 = PowerShell.Create();
                    // Doubling single quotes keeps the id inside the single-quoted PowerShell
                    // literal, so O'X becomes 'O''X'. A null id becomes an empty string.
                    String skuLiteral = (sku.AccountSkuId ?? String.Empty).Replace("'", "''");
                    // Reruns Get-MsolAccountSku, keeps the SKU whose SkuPartNumber equals the id
                    // left after the colon split, and unrolls its ServiceStatus entries into their
                    // ServicePlan objects. The doubled braces are String.Format escapes that
                    // produce literal braces.
                    String cmd = String.Format(@"Get-MsolAccountSku | Where-Object {{$_.SkuPartNumber -eq '{0}'}} |ForEach-Object {{$_.ServiceStatus}}  |ForEach-Object {{$_.ServicePlan}}", skuLiteral);

                    // Attaching the open runspace reuses the MSOnline sign-in from the first phase
                    // instead of connecting again for each SKU.
                    p1.Runspace = runspace;
                    p1.AddScript(cmd);
                    LoggerSimple.LogDebug("Retrieving Office 365 service plan for: " + sku.AccountSkuId);
                    foreach (PSObject outputItem in p1.Invoke())
                    {
                        LoggerSimple.LogDebug("Office 365 service plan: " + outputItem.ToString());
                        // Each plan's ServiceName is appended to this SKU's ServicePlans; the SKU
                        // objects were newly created in the first phase, so no earlier plans are
                        // mixed in.
                        string draftService = outputItem.Properties["ServiceName"].Value.ToString();
                        sku.ServicePlans.Add(draftService);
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

        public override void syncExchangeMailboxes()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 mailboxes");

                using (Runspace runspace = openOffice365RemoteRunspace())
                {
                    Command c1 = new Command("Get-Mailbox");
                    Pipeline pipeline1 = runspace.CreatePipeline();
                    pipeline1.Commands.Add(c1);
                    Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                    if (pipeLineObjects != null)
                    {
                        Office365Manager manager = Office365Manager.getInstance();
                        // Mailboxes and custom attributes are replaced only when the query
                        // returned a result; a null result leaves both previous collections in
                        // place.
                        manager.Mailboxes = new BlockingCollection<string>();
                        manager.CustomAttributes = new BlockingCollection < String>();

                        // Gathers distinct values across every mailbox and slot. Two mailboxes
                        // holding "HR" in CustomAttribute3 and CustomAttribute7 yield one "HR".
                        // The default comparer is case-sensitive, so "hr" would be kept
                        // separately.
                        HashSet<string> allCustomAttribute = new HashSet<string>();
                        foreach (PSObject outputItem in pipeLineObjects)
                        {
                            string result = outputItem.ToString();
                            manager.Mailboxes.Add(result);

                            // Reads slots CustomAttribute1 through CustomAttribute15 inclusive.
                            for (int i = 1; i <= 15; i++)
                            {
                                // The indexer returns null for a property the object lacks, which
                                // the check below also covers.
                                PSPropertyInfo attribute = outputItem.Properties["CustomAttribute" + i.ToString()];
                                // A property that exists but has a null value is skipped.
                                if (attribute != null && attribute.Value != null && !String.IsNullOrWhiteSpace(attribute.Value.ToString()))
                                {
                                    allCustomAttribute.Add(attribute.Value.ToString());
                                }
                            }
                        }

                        // CustomAttributes is filled only after all mailboxes are read, and in the
                        // set's enumeration order rather than the order in which values were
                        // found.
                        foreach(String attribute in allCustomAttribute)
                        {
                            manager.CustomAttributes.Add(attribute);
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

        public override void syncRetentionPOlicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 retention policies");

                using (Runspace runspace = openOffice365RemoteRunspace())
                {
                    Command c1 = new Command("Get-RetentionPolicy");
                    using (Pipeline pipeline1 = runspace.CreatePipeline())
                    {
                        pipeline1.Commands.Add(c1);
                        Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                        Office365Manager manager = Office365Manager.getInstance();
                        manager.RetionPolicies = new BlockingCollection<string>();
                        if (pipeLineObjects != null)
                        {
                            foreach (PSObject outputItem in pipeLineObjects)
                            {
                                String result = outputItem.ToString();
                                manager.RetionPolicies.Add(result);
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

        public override void syncAddressBookPolicies()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 address book policies");

                using (Runspace runspace = openOffice365RemoteRunspace())
                {
                    Command c1 = new Command("Get-AddressBookPolicy");
                    using (Pipeline pipeline1 = runspace.CreatePipeline())
                    {
                        pipeline1.Commands.Add(c1);
                        Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                        Office365Manager manager = Office365Manager.getInstance();
                        manager.AddressBookPolicies = new BlockingCollection<string>();
                        if (pipeLineObjects != null)
                        {
                            foreach (PSObject outputItem in pipeLineObjects)
                            {
                                String result = outputItem.ToString();
                                manager.AddressBookPolicies.Add(result);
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
        /// Builds one office per distinct office name among the users returned. Properties that
        /// are missing or null are left unset.
        /// </summary>
        public override IList<ADOffice> getAllOffices()
        {
            // Has no catch, so failures propagate unlogged. Unlike the Graph version, it does not
            // update the manager.
            IList<ADOffice> result = new List<ADOffice>();
            using (Runspace runspace = openOffice365Runspace())
            {
                Command c1 = new Command("Get-MsolUser");
                Pipeline pipeline1 = runspace.CreatePipeline();
                pipeline1.Commands.Add(c1);
                Collection<PSObject> returnedUsers = AdUtil.invokePipeLine(pipeline1);
                if (returnedUsers != null)
                {
                    // HashSet.Add returns false for a name already seen, case-sensitively. With
                    // users in offices "A", "A" and "B", two offices result, each filled from the
                    // first user with that name.
                    HashSet<string> officeNames = new HashSet<string>();
                    foreach (PSObject user in returnedUsers)
                    {
                    PSPropertyInfo Office = user.Properties["Office"];
                    // Users with no office, or with an office already listed, are skipped.
                    if (Office != null && Office.Value != null && officeNames.Add(Office.Value.ToString()))
                    {
                        ADOffice a = new ADOffice();
                        a.OfficeName = Office.Value.ToString();

                        // The same variable is reused for each address property; each one is
                        // copied only when present and non-null.
                        Office = user.Properties["City"];
                        if (Office != null && Office.Value != null)
                        {
                            a.City = Office.Value.ToString();
                        }
                        Office = user.Properties["StateOrProvince"];
                        if (Office != null && Office.Value != null)
                        {
                            a.State = Office.Value.ToString();
                        }
                        Office = user.Properties["CountryOrRegion"];
                        if (Office != null && Office.Value != null)
                        {
                            a.Country = Office.Value.ToString();
                        }
                        Office = user.Properties["StreetAddress"];
                        if (Office != null && Office.Value != null)
                        {
                            a.StreeAddress = Office.Value.ToString();
                        }
                        Office = user.Properties["PostalCode"];
                        if (Office != null && Office.Value != null)
                        {
                            a.PostalCode = Office.Value.ToString();
                        }
                        result.Add(a);
                    }
                    }
                }
            }
            return result;
        }

        public override void syncUPNs()
        {
            try
            {
                logger.Debug("Start to retrieve Office365 UPNs");

                using (Runspace runspace = openOffice365Runspace())
                {
                    using (Pipeline pipeline1 = runspace.CreatePipeline())
                    {
                        Command c1 = new Command("Get-MsolDomain");
                        // Only verified domains are listed, and Select-Object keeps just their
                        // Name property.
                        c1.Parameters.Add("Status", "Verified");
                        Command c2 = new Command("Select-Object");
                        c2.Parameters.Add("Property", "Name");

                        pipeline1.Commands.Add(c1);
                        pipeline1.Commands.Add(c2);
                        Collection<PSObject> pipeLineObjects = AdUtil.invokePipeLine(pipeline1);
                        logger.Debug("Parsing Office365 UPN results");
                        if (pipeLineObjects != null)
                        {
                            Office365Manager manager = Office365Manager.getInstance();
                            manager.UPNs = new BlockingCollection<string>();
                            foreach (PSObject outputItem in pipeLineObjects)
                            {
                                // A Select-Object result renders as "@{Name=example.com}".
                                String result = outputItem.ToString();
                                logger.Debug("Found Office365 UPN:" + result);

                                // The "Tag:" form must be removed before the plain "@{Name=" form,
                                // or a "Tag:" prefix would remain. The final Replace removes every
                                // closing brace, not just the trailing one.
                                result = result.Replace(@"@{Name=Tag:", "");
                                result = result.Replace(@"@{Name=", "");
                                result = result.Replace(@"}", "");
                                
                                logger.Debug("Add Office365 UPN as:" + result);

                                manager.UPNs.Add(result);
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
        /// Opens the same kind of remote Exchange session as the Graph class; the caller must
        /// dispose it.
        /// </summary>
        private Runspace openOffice365RemoteRunspace()
        {
            PSCredential office365Cred = getOffice365Credential();
            logger.Debug("Trying to connect to office365 server https://ps.outlook.com/powershell/");
            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://ps.outlook.com/powershell/"),  @"http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                    office365Cred);
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Basic;
            connectionInfo.MaximumConnectionRedirectionCount = 9;
            Runspace runspace1 = RunspaceFactory.CreateRunspace(connectionInfo);
            runspace1.Open();
            return runspace1;
        }

        /// <summary>
        /// Returns null when no user ID is stored; otherwise it builds the credential from the user
        /// ID and the decrypted password, which may be empty.
        /// </summary>
        private static PSCredential getOffice365Credential()
        {
            Office365Manager manager = Office365Manager.getInstance();
            if (String.IsNullOrEmpty(manager.Office365UserID))
            {
                return null;
            }
            logger.Debug("Trying to connect to Office365 using user: " + manager.Office365UserID);
            SecureString securePw = new SecureString();
            if (!String.IsNullOrEmpty(manager.Office365Password))
            {
                foreach (char c in Crypto.decrypt(manager.Office365Password).ToCharArray())
                {
                    securePw.AppendChar(c);
                }
            }
            PSCredential office365Cred = new PSCredential(manager.Office365UserID, securePw);
            return office365Cred;
        }

        /// <summary>
        /// The module must be imported before Connect-MsolService can run; the returned runspace
        /// stays signed in for later pipelines and is owned by the caller.
        /// </summary>
        private static Runspace openOffice365Runspace()
        {

            logger.Debug("Trying to open runspace for Office365");
            Runspace runspace1 = RunspaceFactory.CreateRunspace(RunspaceConfiguration.Create());
            runspace1.Open();
            using (Pipeline pipeline1 = runspace1.CreatePipeline())
            {
                logger.Debug("Trying to import MSOnLine module");
                Command importModule = new Command("Import-Module");
                importModule.Parameters.Add("Name", "MSOnline");
                pipeline1.Commands.Add(importModule);
                AdUtil.invokePipeLine(pipeline1);
            }
            PSCredential office365Cred = getOffice365Credential();
            using (Pipeline pipeline2 = runspace1.CreatePipeline())
            {
                logger.Debug("Trying to connect MsolService");
                Command connectModule = new Command("Connect-MsolService");
                connectModule.Parameters.Add("Credential", office365Cred);
                pipeline2.Commands.Add(connectModule);
                AdUtil.invokePipeLine(pipeline2);
            }
            return runspace1;
        }

        /// <summary>
        /// Has no catch, so failures propagate unlogged. A blank search returns all names;
        /// otherwise it keeps names containing the search text, ignoring case under the current
        /// culture.
        /// </summary>
        public override IList<string> findOffice365Groups(string SearchUser)
        {
            IList<string> result = new List<string>();
            using (Runspace runspace = openOffice365Runspace())
            {
                using (Pipeline pipeline1 = runspace.CreatePipeline())
                {
                    Command additionalOptions = new Command("Get-MsolGroup");
                    // Adding a parameter with no value passes All as a switch.
                    additionalOptions.Parameters.Add("All");
                    pipeline1.Commands.Add(additionalOptions);

                    // "select" is the built-in alias for Select-Object and keeps only DisplayName.
                    additionalOptions = new Command("select");
                    additionalOptions.Parameters.Add("Property", "DisplayName");
                    pipeline1.Commands.Add(additionalOptions);

                    Collection<PSObject> allGroups = AdUtil.invokePipeLine(pipeline1);
                    if (allGroups != null)
                    {
                        foreach (PSObject group in allGroups)
                        {

                            string displayName = group.Properties["DisplayName"].Value.ToString();

                            if (String.IsNullOrWhiteSpace(SearchUser))
                            {
                                result.Add(displayName);
                            }
                            else
                             if (displayName.IndexOf(SearchUser, StringComparison.CurrentCultureIgnoreCase) > -1)
                            {
                                result.Add(displayName);
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
