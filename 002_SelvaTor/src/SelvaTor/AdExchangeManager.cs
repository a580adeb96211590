/*
 * Keeps one process-wide cache of Exchange environment data: the admin server settings, the known
 * servers with their versions, the databases and several policy name lists. ToXmlString flattens
 * that state into one XML element and parseExchangeConfig rebuilds it from such text, so the two
 * must agree on element names. getInstance creates the single instance on its first call. The
 * constructor starts every list empty, so serialization works before any parse. Loading, saving
 * and mailbox updates are handed to ExchangeConfigStore and skipped without error while that store
 * is unset.
 */
using System;
using System.Xml.Linq;
using System.Collections.Concurrent;

namespace SelvaTor
{
    public class AdExchangeManager
    {
        private static ZNLogManager.ILogger logger=ZNLogManager.LoggerManager.getLogger(typeof(AdExchangeManager));

        /// <summary>
        /// Created lazily by getInstance and then reused for the life of the process.
        /// </summary>
        static private AdExchangeManager s_instace;

        /// <summary>
        /// Must be assigned from outside before loadExchangeConfig, save or updateMailbox do
        /// anything; while it is null, they return at once.
        /// </summary>
        public ExchangeCacheStore ExchangeConfigStore { get; set; }

        /// <summary>
        /// Holds the admin connection settings; ToXmlString writes its three fields only when it is
        /// non-null.
        /// </summary>
        public AdExchangeConfig ExchangeServerConfig { get; set; }
        /// <summary>
        /// Searched by getServerConfig and enumerated by ToXmlString, which needs it to be
        /// non-null; the constructor and parseExchangeConfig both assign it.
        /// </summary>
        public BlockingCollection<AdExchangeConfig> Servers { get; set; }
        public BlockingCollection<string> ExchangeDatabases { get; set; }
        public BlockingCollection<string> ActiveSyncMailboxPolicies { get; set; }
        public BlockingCollection<string> OwaPolicies { get; set; }
        public BlockingCollection<string> ManagedFolderMailboxPolicies { get; set; }
        public BlockingCollection<string> AddressBookPolicies { get; set; }
        public BlockingCollection<string> RetentionPolicies { get; set; }
        public BlockingCollection<string> UMMailboxPolicies { get; set; }
        public BlockingCollection<string> ResourceMailboxes { get; set; }

        /// <summary>
        /// Builds a tree rooted at the ExchangeEnv name with one child section per kind of data.
        /// Each list section is added even when its list is empty or null, so a reader always finds
        /// the container. foreach over a BlockingCollection reads items without taking them out, so
        /// serializing leaves the cache intact.
        /// </summary>
        public String ToXmlString()
        {
            XElement cacheElem = new XElement(IdentConstants.ExchangeEnv);
            XElement serverConfigElem = new XElement(IdentConstants.ServerConfig);
            cacheElem.Add(serverConfigElem);
            
            // The admin name and password fall back to empty text, so their elements are always
            // present; ServerName is written as-is.
            if (this.ExchangeServerConfig != null)
            {
                serverConfigElem.Add(new XElement(IdentConstants.ServerName,this.ExchangeServerConfig.ServerName));
                serverConfigElem.Add(new XElement(IdentConstants.AdminUserName,this.ExchangeServerConfig.ExchangeAdminUserName??""));
                serverConfigElem.Add(new XElement(IdentConstants.AdminUserPassword, this.ExchangeServerConfig.ExchangeAdminUserPassword??""));
            }

            // The same variable is reused for the server-name section. Each server becomes a child
            // with Name and Value, where Value is the enum name from Version.ToString, the form
            // Enum.Parse reads back in parseExchangeConfig.
            serverConfigElem = new XElement(IdentConstants.ExchnageServerNames);
            cacheElem.Add(serverConfigElem);
            foreach (AdExchangeConfig server in this.Servers)
            {
                XElement serverNameElem = new XElement(IdentConstants.ExchnageServerName);
                serverNameElem.Add(new XElement("Name", server.ServerName));
                serverNameElem.Add(new XElement(IdentConstants.Value, server.Version.ToString()));
                serverConfigElem.Add(serverNameElem);
            }

            // The remaining sections follow one pattern: the container is always added, and it
            // gets one child per name only when the list is non-null.
            XElement dbElem = new XElement(IdentConstants.Databases);
            cacheElem.Add(dbElem);
            if (ExchangeDatabases!=null)
            {
                foreach (string dbname in ExchangeDatabases)
                {
                    dbElem.Add(new XElement(IdentConstants.Database, dbname));
                }
            }

            dbElem = new XElement(IdentConstants.ActiveSyncMailboxPolicies);
            cacheElem.Add(dbElem);
            if (ActiveSyncMailboxPolicies != null)
            {
                foreach (string dbname in ActiveSyncMailboxPolicies)
                {
                    dbElem.Add(new XElement(IdentConstants.ActiveSyncMailboxPolicy, dbname));
                }
            }

            dbElem = new XElement(IdentConstants.OwaPolicies);
            cacheElem.Add(dbElem);
            if (OwaPolicies != null)
            {
                foreach (string dbname in OwaPolicies)
                {
                    dbElem.Add(new XElement(IdentConstants.OwaPolicy, dbname));
                }
            }

            dbElem = new XElement(IdentConstants.ManagedFolderMailboxPolicies);
            cacheElem.Add(dbElem);
            if (ManagedFolderMailboxPolicies != null)
            {
                foreach (string dbname in ManagedFolderMailboxPolicies)
                {
                    dbElem.Add(new XElement(IdentConstants.ManagedFolderMailboxPolicy, dbname));
                }
            }           

            dbElem = new XElement(IdentConstants.AddressBookPolicies);
            cacheElem.Add(dbElem);
            if (AddressBookPolicies != null)
            {
                foreach (string dbname in AddressBookPolicies)
                {
                    dbElem.Add(new XElement(IdentConstants.AddressBookPolicy, dbname));
                }
            }

            dbElem = new XElement(IdentConstants.RetentionPolicies);
            cacheElem.Add(dbElem);
            if (RetentionPolicies != null)
            {
                foreach (string dbname in RetentionPolicies)
                {
                    dbElem.Add(new XElement(IdentConstants.RetentionPolicy, dbname));
                }
            }

            dbElem = new XElement(IdentConstants.UMMailboxPolicies);
            cacheElem.Add(dbElem);
            if (UMMailboxPolicies != null)
            {
                foreach (string dbname in UMMailboxPolicies)
                {
                    dbElem.Add(new XElement(IdentConstants.UMMailboxPolicy, dbname));
                }
            }

            return cacheElem.ToString();
        }

        /// <summary>
        /// Rebuilds the state from text produced by ToXmlString. The root must contain a
        /// ServerConfig element, or the first child lookup throws a NullReferenceException. Casting
        /// a missing child element to String yields null rather than throwing.
        /// </summary>
        public void parseExchangeConfig(String cxml)
        {
            XElement cacheElemt = XElement.Parse(cxml);
            XElement serverNameElemts = cacheElemt.Element(IdentConstants.ServerConfig);
            // ExchangeServerConfig is replaced only when a ServerName child exists; otherwise the
            // previous settings are kept.
            if (serverNameElemts.Element(IdentConstants.ServerName) != null)
            {
                this.ExchangeServerConfig = new AdExchangeConfig();
                this.ExchangeServerConfig.ServerName = (String)serverNameElemts.Element(IdentConstants.ServerName);
                this.ExchangeServerConfig.ExchangeAdminUserName = (String)serverNameElemts.Element(IdentConstants.AdminUserName);
                this.ExchangeServerConfig.ExchangeAdminUserPassword = (String)serverNameElemts.Element(IdentConstants.AdminUserPassword);
            }
            
            // Servers is always reset, so an absent server-name section leaves it empty instead of
            // keeping old entries.
            this.Servers = new BlockingCollection<AdExchangeConfig>();
            XElement serverNamesElemt = cacheElemt.Element(IdentConstants.ExchnageServerNames);
            if (serverNamesElemt != null)
            {
                this.Servers = new BlockingCollection<AdExchangeConfig>();
                foreach (XElement xElem in serverNamesElemt.Elements())
                {
                    // Enum.Parse turns the stored version name back into an ExchangeVersion. A
                    // missing or unknown Value makes it throw, which ends the parse with every
                    // later section unread and the earlier ones already applied.
                    ExchangeVersion exv = (ExchangeVersion)Enum.Parse(typeof(ExchangeVersion),(String)xElem.Element(IdentConstants.Value));
                    AdExchangeConfig cfg=new AdExchangeConfig();
                    cfg.ServerName = (String)xElem.Element("Name");
                    cfg.Version = exv;
                    this.Servers.Add(cfg);
                }
            }
            
            // For databases and most policy lists, an absent section keeps the current collection
            // untouched. A present section replaces it, so an empty section clears it.
            serverNamesElemt = cacheElemt.Element(IdentConstants.Databases);
            if (serverNamesElemt != null)
            {
                this.ExchangeDatabases = new BlockingCollection<string>();
                foreach (XElement xElem in serverNamesElemt.Elements())
                {
                    // Casting the element to String takes its text content, which is what
                    // ToXmlString wrote for each name.
                    this.ExchangeDatabases.Add((String)xElem);
                }
            }
            // mailbox policies
            serverNamesElemt = cacheElemt.Element(IdentConstants.ActiveSyncMailboxPolicies);
            if (serverNamesElemt != null)
            {
                this.ActiveSyncMailboxPolicies = new BlockingCollection<string>();
                foreach (XElement xElem in serverNamesElemt.Elements())
                {
                    this.ActiveSyncMailboxPolicies.Add((String)xElem);
                }
            }

            // mailbox policies
            serverNamesElemt = cacheElemt.Element(IdentConstants.OwaPolicies);
            if (serverNamesElemt != null)
            {
                this.OwaPolicies = new BlockingCollection<string>();
                foreach (XElement xElem in serverNamesElemt.Elements())
                {
                    this.OwaPolicies.Add((String)xElem);
                }
            }
            // mailbox policies
            serverNamesElemt = cacheElemt.Element(IdentConstants.ManagedFolderMailboxPolicies);
            if (serverNamesElemt != null)
            {
                this.ManagedFolderMailboxPolicies = new BlockingCollection<string>();
                foreach (XElement xElem in serverNamesElemt.Elements())
                {
                    this.ManagedFolderMailboxPolicies.Add((String)xElem);
                }
            }

            // mailbox policies
            serverNamesElemt = cacheElemt.Element(IdentConstants.AddressBookPolicies);
            if (serverNamesElemt != null)
            {
                this.AddressBookPolicies = new BlockingCollection<string>();
                foreach (XElement xElem in serverNamesElemt.Elements())
                {
                    this.AddressBookPolicies.Add((String)xElem);
                }
            }

            // mailbox policies
            serverNamesElemt = cacheElemt.Element(IdentConstants.RetentionPolicies);
            // RetentionPolicies is handled differently: it is reset before the check, so an absent
            // section leaves it empty.
            this.RetentionPolicies = new BlockingCollection<string>();
            if (serverNamesElemt != null)
            {
                foreach (XElement xElem in serverNamesElemt.Elements())
                {
                    this.RetentionPolicies.Add((String)xElem);
                }
            }

            // mailbox policies
            serverNamesElemt = cacheElemt.Element(IdentConstants.UMMailboxPolicies);
            if (serverNamesElemt != null)
            {
                this.UMMailboxPolicies = new BlockingCollection<string>();
                foreach (XElement xElem in serverNamesElemt.Elements())
                {
                    this.UMMailboxPolicies.Add((String)xElem);
                }
            }
        }
        /// <summary>
        /// Every caller after the first gets the same object, so state loaded through
        /// parseExchangeConfig is visible to all of them.
        /// </summary>
        static public AdExchangeManager getInstance()
        {
            if (s_instace == null)
            {
                s_instace = new AdExchangeManager();
            }
            return s_instace;
        }

        /// <summary>
        /// Private, so instances come only from getInstance. Every collection starts empty,
        /// including ResourceMailboxes, which neither ToXmlString nor parseExchangeConfig reads or
        /// writes.
        /// </summary>
        private AdExchangeManager()
        {
            logger.Debug("Constructing Exchange Manager");
            this.ExchangeServerConfig = new AdExchangeConfig();
            this.Servers = new BlockingCollection<AdExchangeConfig>();
            this.ExchangeDatabases = new BlockingCollection<string>();
            this.ActiveSyncMailboxPolicies = new BlockingCollection<string>();
            this.OwaPolicies = new BlockingCollection<string>();
            this.ManagedFolderMailboxPolicies = new BlockingCollection<string>();
            this.AddressBookPolicies = new BlockingCollection<string>();
            this.RetentionPolicies = new BlockingCollection<string>();
            this.UMMailboxPolicies = new BlockingCollection<string>();
            this.ResourceMailboxes = new BlockingCollection<string>();
        }

        /// <summary>
        /// Does a linear search by name using a current-culture, case-insensitive comparison. The
        /// first match wins, and null means no server of that name is cached.
        /// </summary>
        public AdExchangeConfig getServerConfig(String serverName)
        {
            foreach (AdExchangeConfig cfg in this.Servers)
            {
                if (cfg.ServerName.Equals(serverName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return cfg;
                }
            }
            return null;
        }

        /// <summary>
        /// Delegates to the store's load and returns without logging when no store is assigned.
        /// </summary>
        public void loadExchangeConfig()
        {
            if (ExchangeConfigStore == null)
            {
                return;
            }
            logger.Debug("Loading cached Exchange data");
            this.ExchangeConfigStore.load();
        }

        /// <summary>
        /// Returns without error when no store is assigned, so nothing is persisted and the caller
        /// is not told.
        /// </summary>
        public void save()
        {
            if (ExchangeConfigStore == null)
            {
                return;
            }
            logger.Debug("Saving to Exchange data cache");
            this.ExchangeConfigStore.save();
        }

        /// <summary>
        /// Used between cache saves
        /// </summary>
        public void updateMailbox(String name, String email, String upn, String dn)
        {
            // Uses the same guard as load and save: without a store, the mailbox details are
            // dropped after no logging.
            if (ExchangeConfigStore == null) {
                return;
            }
            logger.DebugFormat("Saving mailbox {0} email: {1} upn: {2} dn: {3}", name, email, upn, dn);
            this.ExchangeConfigStore.updateMailbox(name, email, upn, dn);
        }
    }
}
