/*
 * Collects Exchange data for AdExchangeManager from two sources: an LDAP search of the Active
 * Directory configuration naming context for Exchange server objects, and Exchange cmdlets run
 * over remote PowerShell runspaces opened through AdUtil. synExchangeConfig1 is the full pass. It
 * first rebuilds the server list from AD, which may also fill the manager's default server name.
 * Then, when a name exists, it replaces each policy and database list and feeds mailboxes to the
 * manager. The other public methods run one of those steps alone, and each step logs its own
 * failures.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.DirectoryServices;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using SelvaTor;
using ZNLogManager;

namespace BelneZo
{
    public class AdExchangeSync
    {

        private static ILogger logger = LoggerManager.getLogger(typeof(AdExchangeSync));

        public AdExchangeSync()
        {
        }

        /// <summary>
        /// Refreshes only the AD-derived server list; it needs no configured server name, because
        /// this search is what can set one.
        /// </summary>
        public void synExchangeServers()
        {
            getExchangeFromConfigurationNamingContext();
        }

        public void synExchangeDatabases()
        {
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            // Only a null name skips. If the cmdlet fails, getList returns an empty collection, so
            // the manager's database list is replaced by an empty one rather than kept.
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            mgr.ExchangeDatabases = this.getList(mgr.ExchangeServerConfig, "Get-MailboxDatabase");
        }



        public void synExchangeMailboxes()
        {
            logger.Debug("Start to discover Exchange mailboxes");
            // Mailboxes are not replaced as a collection; each one is passed to the manager's
            // updateMailbox.
            if (AdExchangeManager.getInstance().ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            initMailboxes();
        }

        public void synExchangeFolderPolicies()
        {
            logger.Debug("Start to discover Exchange folder policies");
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            // Same rule as the database list: a failed Get-ManagedFolderMailboxPolicy leaves the
            // manager with an empty policy list.
            mgr.ManagedFolderMailboxPolicies = getList(mgr.ExchangeServerConfig, "Get-ManagedFolderMailboxPolicy");
        }

        public void synExchangeAddressBookPolicies()
        {
            logger.Debug("Start to discover Exchange address book policies");
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            mgr.AddressBookPolicies = getList(mgr.ExchangeServerConfig, "Get-AddressBookPolicy");
        }

        public void synExchangeActiveSyncPolicies()
        {
            logger.Debug("Start to discover Exchange ActiveSync policies");
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            mgr.ActiveSyncMailboxPolicies = getList(mgr.ExchangeServerConfig, "Get-ActiveSyncMailboxPolicy");
        }

        public void synExchangeOwaPolicies()
        {
            logger.Debug("Start to discover Exchange OWA policies");
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            mgr.OwaPolicies = getList(mgr.ExchangeServerConfig, "Get-OwaMailboxPolicy");
        }

        public void synExchangeRetentionPolicies()
        {
            logger.Debug("Start to discover Exchange retention mailboxes");
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            mgr.RetentionPolicies = getList(mgr.ExchangeServerConfig, "Get-RetentionPolicy");
        }

        public void synExchangeUMMailboxSyncPolicies()
        {
            logger.Debug("Start to discover Exchange UM mailbox policies");
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            mgr.UMMailboxPolicies = getList(mgr.ExchangeServerConfig, "Get-UMMailboxPolicy");
        }

        public void synExchangeResourceMailboxes()
        {
            logger.Debug("Start to discover Exchange resource mailboxes");
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            // Resource mailboxes use their own routine because they need two filtered Get-Mailbox
            // calls.
            this.syncResourceMailboxes(mgr);
        }

        /// <summary>
        /// Server discovery runs first because it can set ExchangeServerConfig.ServerName, which
        /// every later step uses to choose the server its runspace connects to. If no name was
        /// configured and no server taken as Exchange_2010 is found, the pass stops after the
        /// server list.
        /// </summary>
        public void synExchangeConfig1()
        {
            logger.Debug("Start to discover Exchange server data");
            AdExchangeManager mgr = AdExchangeManager.getInstance();
            this.getExchangeFromConfigurationNamingContext();
            if (mgr.ExchangeServerConfig.ServerName == null)
            {
                logger.Debug("No exchange server is configured. Skip Exchange discovery");
                return;
            }
            // getList builds each list in full before the assignment, so readers of the manager
            // see the old or the new collection, never one still being filled.
            mgr.ExchangeDatabases = this.getList(mgr.ExchangeServerConfig, "Get-MailboxDatabase");
            this.initMailboxes();
            mgr.ManagedFolderMailboxPolicies = getList(mgr.ExchangeServerConfig, "Get-ManagedFolderMailboxPolicy");
            mgr.ActiveSyncMailboxPolicies = getList(mgr.ExchangeServerConfig, "Get-ActiveSyncMailboxPolicy");
            mgr.OwaPolicies = getList(mgr.ExchangeServerConfig, "Get-OwaMailboxPolicy");
            mgr.RetentionPolicies = getList(mgr.ExchangeServerConfig, "Get-RetentionPolicy");
            mgr.UMMailboxPolicies = getList(mgr.ExchangeServerConfig, "Get-UMMailboxPolicy");
            this.syncResourceMailboxes(mgr);
        }

        /// <summary>
        /// Rebuilds mgr.ResourceMailboxes from room mailboxes and then equipment mailboxes, storing
        /// each result's ToString text rather than a named property. The new collection is assigned
        /// before the first cmdlet runs, so readers can see it while it fills. If the runspace
        /// fails to open, the previous collection stays; if a cmdlet fails later, the new one keeps
        /// what was added before the failure.
        /// </summary>
        private void syncResourceMailboxes(AdExchangeManager mgr)
        {

            try
            {
                PSCredential psCred = null;

                WSManConnectionInfo wsManConnectionInfo = new WSManConnectionInfo(
                        new Uri("http://" + mgr.ExchangeServerConfig.ServerName + "/PowerShell"),
                        "http://schemas.microsoft.com/powershell/Microsoft.Exchange", psCred);
                wsManConnectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                // One runspace serves both pipelines, and each pipeline is disposed after its
                // single command.
                using (Runspace runspace = AdUtil.openExchangeRunspace(mgr.ExchangeServerConfig))
                {
                    mgr.ResourceMailboxes = new BlockingCollection<string>();
                    Command roomMailboxCmd = new Command("Get-Mailbox");
                    roomMailboxCmd.Parameters.Add("RecipientTypeDetails", "roommailbox");
                    using (Pipeline pipeline = runspace.CreatePipeline())
                    {
                        pipeline.Commands.Add(roomMailboxCmd);
                        // A null result from AdUtil.invokePipeLine counts as no mailboxes of that
                        // type.
                        Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                        if (results != null)
                        {
                            foreach (PSObject item in results)
                            {
                                string name = item.ToString();
                                mgr.ResourceMailboxes.Add(name);
                            }
                        }
                    }

                    Command equipmentMailboxCmd = new Command("Get-Mailbox");
                    equipmentMailboxCmd.Parameters.Add("RecipientTypeDetails", "equipmentmailbox");
                    using (Pipeline pipeline = runspace.CreatePipeline())
                    {
                        pipeline.Commands.Add(equipmentMailboxCmd);
                        Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                        if (results != null)
                        {
                            foreach (PSObject item in results)
                            {
                                string name = item.ToString();
                                mgr.ResourceMailboxes.Add(name);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to retrieve resource mailboxes", ex);
            }
        }

        /// <summary>
        /// Reads configurationNamingContext from the default RootDSE and searches that subtree for
        /// msExchExchangeServer objects. It replaces mgr.Servers with one AdExchangeConfig per
        /// result, taking the version from serialNumber and assuming Exchange_2010 when it is
        /// missing or unreadable. A failure outside the per-server try, such as a result without a
        /// name, is logged, ends the loop and leaves the servers added so far.
        /// </summary>
        private void getExchangeFromConfigurationNamingContext()
        {
            try
            {
                string path = "LDAP://RootDSE";
                logger.DebugFormat("Trying to connect to: {0} to get context", path);
                using (DirectoryEntry de = new DirectoryEntry(path))
                {
                    string ctx = de.Properties["configurationNamingContext"].Value.ToString();
                    logger.DebugFormat("Found configuration naming context: {0}", ctx);
                    using (DirectoryEntry entry = new DirectoryEntry("LDAP://" + ctx))
                    {
                        using (DirectorySearcher searcher = new DirectorySearcher(entry))
                        {
                            string filter = "(&(ObjectClass=msExchExchangeServer))";


                            searcher.Filter = filter;
                            // A non-zero PageSize makes DirectorySearcher request paged results,
                            // so the search is not cut off after a single page.
                            searcher.SizeLimit = int.MaxValue;
                            searcher.PageSize = int.MaxValue;
                            //Default to whole of subtree
                            searcher.SearchScope = SearchScope.Subtree;
                            SearchResultCollection results = searcher.FindAll();

                            AdExchangeManager mgr = AdExchangeManager.getInstance();
                            // Replaced before the loop, so the list holds only servers from this
                            // search; an empty search leaves it empty.
                            mgr.Servers = new BlockingCollection<AdExchangeConfig>();
                            foreach (SearchResult result in results)
                            {
                                String name = result.Properties["name"][0].ToString();
                                try
                                {
                                    ResultPropertyValueCollection vs = result.Properties["serialNumber"];
                                    if (vs != null && vs.Count > 0)
                                    {
                                        String exVersion = result.Properties["serialNumber"][0].ToString();
                                        AdExchangeConfig config = new AdExchangeConfig();
                                        config.ServerName = name;
                                        // A serialNumber containing "Version 8." maps to
                                        // Exchange_2007; any other text maps to Exchange_2010.
                                        if (exVersion.Contains("Version 8."))
                                        {
                                            config.Version = ExchangeVersion.Exchange_2007;
                                        }
                                        else
                                        {
                                            config.Version = ExchangeVersion.Exchange_2010;
                                            // Only servers taken as Exchange_2010 can become the
                                            // default, and only the first one while no name is
                                            // set; an existing name is never overwritten. With
                                            // results A ("Version 8."), then B, then C, the
                                            // default becomes B.
                                            if (AdExchangeManager.getInstance().ExchangeServerConfig.ServerName == null)
                                            {
                                                AdExchangeManager.getInstance().ExchangeServerConfig.ServerName = name;
                                            }
                                        }
                                        AdExchangeManager.getInstance().Servers.Add(config);
                                    }
                                    else
                                    {
                                        // Handled like an unreadable serialNumber in the catch
                                        // below: the server is taken as Exchange_2010 and can
                                        // become the default.
                                        logger.Warn(string.Format("Cannot decide version of Exchange server {0} from AD", name));
                                        AdExchangeConfig config = new AdExchangeConfig();
                                        config.ServerName = name;
                                        config.Version = ExchangeVersion.Exchange_2010;
                                        if (AdExchangeManager.getInstance().ExchangeServerConfig.ServerName == null)
                                        {
                                            AdExchangeManager.getInstance().ExchangeServerConfig.ServerName = name;
                                        }
                                        AdExchangeManager.getInstance().Servers.Add(config);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    logger.Warn("Failed to query Exchange server from AD", ex);
                                    AdExchangeConfig config = new AdExchangeConfig();
                                    config.ServerName = name;
                                    config.Version = ExchangeVersion.Exchange_2010;
                                    if (AdExchangeManager.getInstance().ExchangeServerConfig.ServerName == null)
                                    {
                                        AdExchangeManager.getInstance().ExchangeServerConfig.ServerName = name;
                                    }
                                    AdExchangeManager.getInstance().Servers.Add(config);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to get Exchange server from AD", ex);
            }
        }

        /// <summary>
        /// Builds the server list from the Get-ExchangeServer cmdlet on the configured server
        /// instead of from AD. An AdminDisplayVersion containing "8." maps to Exchange_2007, and
        /// anything else to Exchange_2010. Servers is replaced only when the pipeline returns a
        /// result. A null or non-string Name or AdminDisplayVersion throws inside the loop, which
        /// is logged and leaves the servers added so far.
        /// </summary>
        private void initExchangeServers()
        {

            logger.DebugFormat("Discovery to init Exchange server list by connecting to server: {0}", AdExchangeManager.getInstance().ExchangeServerConfig.ServerName);
            try
            {
                using (Runspace runspace = AdUtil.openExchangeRunspace(AdExchangeManager.getInstance().ExchangeServerConfig))
                {
                    Command command = new Command("Get-ExchangeServer");
                    Pipeline pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(command);
                    Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                    if (results != null)
                    {
                        AdExchangeManager mgr = AdExchangeManager.getInstance();
                        mgr.Servers = new BlockingCollection<AdExchangeConfig>();

                        foreach (PSObject item in results)
                        {
                            string name = (string)item.Properties["Name"].Value;
                            string fqdn = (string)item.Properties["Fqdn"].Value;
                            string dn = (string)item.Properties["DistinguishedName"].Value;
                            string exversion = (string)item.Properties["AdminDisplayVersion"].Value;
                            AdExchangeConfig config = new AdExchangeConfig();
                            config.ServerName = name;
                            if (exversion.Contains("8."))
                            {
                                config.Version = ExchangeVersion.Exchange_2007;
                            }
                            else
                            {
                                config.Version = ExchangeVersion.Exchange_2010;
                            }
                            mgr.Servers.Add(config);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to run PowerShell command: Get-ExchangeServer. Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Appends each result's ToString text to the manager's existing ActiveSyncMailboxPolicies
        /// without replacing the collection, so entries from earlier runs remain alongside the new
        /// ones.
        /// </summary>
        private void initActiveSyncPolicy()
        {

            logger.DebugFormat("Discovery to init ActiveSync policy list by connecting to server: {0}", AdExchangeManager.getInstance().ExchangeServerConfig.ServerName);
            try
            {
                using (Runspace runspace = AdUtil.openExchangeRunspace(AdExchangeManager.getInstance().ExchangeServerConfig))
                {
                    Command command = new Command("Get-ActiveSyncMailboxPolicy");
                    Pipeline pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(command);
                    Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                    if (results != null)
                    {
                        AdExchangeManager mgr = AdExchangeManager.getInstance();

                        foreach (PSObject item in results)
                        {
                            string name = item.ToString();
                            AdExchangeManager.getInstance().ActiveSyncMailboxPolicies.Add(name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to run PowerShell command: Get-ActiveSyncMailboxPolicy. Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Same pattern against the given server: results are appended as ToString text to the
        /// existing ManagedFolderMailboxPolicies collection.
        /// </summary>
        private void initManagedFolderMailboxPolicy(AdExchangeConfig adExchangeConfig)
        {

            try
            {
                logger.DebugFormat("Discovery to init Exchange managedfolder list by connecting to server: {0}", adExchangeConfig.ServerName);
                using (Runspace runspace = AdUtil.openExchangeRunspace(adExchangeConfig))
                {
                    Command command = new Command("Get-ManagedFolderMailboxPolicy");
                    Pipeline pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(command);
                    Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                    if (results != null)
                    {
                        AdExchangeManager mgr = AdExchangeManager.getInstance();

                        foreach (PSObject item in results)
                        {
                            string name = item.ToString();
                            AdExchangeManager.getInstance().ManagedFolderMailboxPolicies.Add(name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to run PowerShell command: Get-ManagedFolderMailboxPolicy. Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Unlike the two methods above, this swaps in a new RetentionPolicies collection, but only
        /// after the cmdlet has returned a result, and then fills it in place.
        /// </summary>
        private void initRetentionPolicy(AdExchangeConfig adExchangeConfig)
        {
            logger.DebugFormat("Discovery to init Exchange retention policy list by connecting to server: {0}", adExchangeConfig.ServerName);
            try
            {
                using (Runspace runspace = AdUtil.openExchangeRunspace(adExchangeConfig))
                {
                    Command command = new Command("Get-RetentionPolicy");
                    Pipeline pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(command);
                    Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                    if (results != null)
                    {
                        AdExchangeManager mgr = AdExchangeManager.getInstance();
                        mgr.RetentionPolicies = new BlockingCollection<String>();

                        foreach (PSObject item in results)
                        {
                            string name = item.ToString();
                            mgr.RetentionPolicies.Add(name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to run PowerShell command: Get-RetentionPolicy. Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Shorthand that reads each result's Name property.
        /// </summary>
        private BlockingCollection<string> getList(AdExchangeConfig adExchangeConfig, string command)
        {
            return this.getList(adExchangeConfig, command, "Name");
        }

        /// <summary>
        /// Runs one parameterless cmdlet in a fresh runspace on the given server and returns one
        /// entry per result object, read from propName. The return value is never null. A null
        /// pipeline result gives an empty collection. Any failure, including a property value that
        /// is not a string, is logged and returns the entries gathered until then.
        /// </summary>
        private BlockingCollection<string> getList(AdExchangeConfig adExchangeConfig, string command, string propName)
        {
            BlockingCollection<string> objs = new BlockingCollection<string>();
            try
            {
                logger.DebugFormat("Discovery to run PS command {0} using server: {1}", command, adExchangeConfig.ServerName);
                using (Runspace runspace = AdUtil.openExchangeRunspace(adExchangeConfig))
                {
                    Command cmd = new Command(command);

                    Pipeline pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(cmd);
                    Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                    if (results != null)
                    {
                        AdExchangeManager mgr = AdExchangeManager.getInstance();
                        foreach (PSObject item in results)
                        {
                            // A result without the property adds a null entry, so the count still
                            // equals the number of results.
                            string val2 = item.Properties[propName] != null ? (string)item.Properties[propName]?.Value : null;
                            objs.Add(val2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to run PowerShell command: {0}. Error: {1}", command, ex.Message);
            }
            return objs;
        }

        /// <summary>
        /// Runs Get-Mailbox on the configured server and passes each mailbox's name, SMTP address,
        /// UPN and distinguished name to AdExchangeManager.updateMailbox. Nothing is cleared first,
        /// and a failure partway leaves the updates already made in place.
        /// </summary>
        private void initMailboxes()
        {
            try
            {
                logger.DebugFormat("Discovery to retrieve mailbox list using server: {0}", AdExchangeManager.getInstance().ExchangeServerConfig.ServerName);
                using (Runspace runspace = AdUtil.openExchangeRunspace(AdExchangeManager.getInstance().ExchangeServerConfig))
                {
                    Command command = new Command("Get-Mailbox");
                    Pipeline pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(command);
                    Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                    if (results != null)
                    {
                        foreach (PSObject item in results)
                        {
                            // Read without a null check, so a result missing Name throws and ends
                            // the loop through the catch below.
                            string name = (string)item.Properties["Name"].Value;

                            string smtpaddr = item.Properties["UserPrincipalName"] != null ? (string)item.Properties["PrimarySmtpAddress"].Value : null;
                            string upn = item.Properties["UserPrincipalName"] != null ? (string)item.Properties["UserPrincipalName"]?.Value : null;
                            string dn = item.Properties["DistinguishedName"] != null ? (string)item.Properties["DistinguishedName"]?.Value : null;

                            AdExchangeManager.getInstance().updateMailbox(name, smtpaddr, upn, dn);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to retrieve mailboxes by PowerShell. Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Fills a local collection and assigns it only after every result is read, so on failure
        /// the manager keeps its previous ExchangeDatabases. Names are each result's ToString text,
        /// whereas getList reads the Name property.
        /// </summary>
        private void initExchangeDatabase(AdExchangeConfig server)
        {
            try
            {
                using (Runspace runspace = AdUtil.openExchangeRunspace(server))
                {
                    Pipeline pipeline = runspace.CreatePipeline();
                    Command command = new Command("Get-MailboxDatabase");
                    pipeline.Commands.Add(command);
                    Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                    if (results != null)
                    {
                        BlockingCollection<string> names = new BlockingCollection<string>();
                        foreach (PSObject item in results)
                        {
                            string name = item.ToString();
                            names.Add(name);
                        }
                        AdExchangeManager.getInstance().ExchangeDatabases = names;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Failed to retrieve Exchange database for server: {0}. Error: {1}", server.ServerName, ex.Message);
            }
        }


    }
}
