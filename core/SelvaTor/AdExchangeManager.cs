/*
 * Holds the process-wide Exchange inventory: one admin server config, the known servers with their
 * versions, and lists of database and policy names. ToXmlString and parseExchangeConfig convert
 * this state to and from one XML document. load, save and updateMailbox delegate to the externally
 * attached ExchangeConfigStore and do nothing without one. The constructor starts every collection
 * empty, so ToXmlString works before any parse.
 */
using System;
using System.Collections.Concurrent;
using System.Xml.Linq;
using ZNLogManager;

namespace SelvaTor
{
    public class AdExchangeManager
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(AdExchangeManager));

        public ExchangeCacheStore ExchangeConfigStore { get; set; }

        public AdExchangeConfig ExchangeServerConfig { get; set; }

        /// <summary>
        /// Each BlockingCollection here is only added to and enumerated. Its default backing is a
        /// ConcurrentQueue, so foreach keeps insertion order and removes nothing.
        /// </summary>
        public BlockingCollection<AdExchangeConfig> Servers { get; set; }

        public BlockingCollection<string> ExchangeDatabases { get; set; }

        public BlockingCollection<string> ActiveSyncMailboxPolicies { get; set; }

        public BlockingCollection<string> OwaPolicies { get; set; }


        public BlockingCollection<string> ManagedFolderMailboxPolicies { get; set; }
        public BlockingCollection<string> AddressBookPolicies { get; set; }
        public BlockingCollection<string> RetentionPolicies { get; set; }

        public BlockingCollection<string> UMMailboxPolicies { get; set; }
        /// <summary>
        /// ResourceMailboxes is neither written by ToXmlString nor read by parseExchangeConfig, so
        /// it is not part of the cached XML.
        /// </summary>
        public BlockingCollection<string> ResourceMailboxes { get; set; }

        /// <summary>
        /// Builds an ExchangeEnv root with, in order: the ServerConfig block, a server list holding
        /// Name and Value (the version's enum name) per server, then one container per name list.
        /// Containers are always emitted, empty when their collection is null or has no items, and
        /// parseExchangeConfig reads those back as empty collections.
        /// </summary>
        public String ToXmlString()
        {
            XElement xEnv = new XElement(IdentConstants.ExchangeEnv);
            XElement xConfig = new XElement(IdentConstants.ServerConfig);
            xEnv.Add(xConfig);
            if (ExchangeServerConfig != null)
            {
                // A null ServerName still writes an empty element, which parseExchangeConfig reads
                // back as "" and treats as a present server config; null credentials are written
                // as empty elements.
                xConfig.Add(new XElement(IdentConstants.ServerName, ExchangeServerConfig.ServerName));
                xConfig.Add(new XElement(IdentConstants.AdminUserName, ExchangeServerConfig.ExchangeAdminUserName ?? ""));
                xConfig.Add(new XElement(IdentConstants.AdminUserPassword, ExchangeServerConfig.ExchangeAdminUserPassword ?? ""));
            }
            // xConfig is reused for the server list container; the ServerConfig element already
            // added stays in the tree.
            xConfig = new XElement(IdentConstants.ExchnageServerNames);
            xEnv.Add(xConfig);
            foreach (AdExchangeConfig config in Servers)
            {
                XElement _xConfig = new XElement(IdentConstants.ExchnageServerName);
                _xConfig.Add(new XElement("Name", config.ServerName));
                _xConfig.Add(new XElement(IdentConstants.Value, config.Version.ToString()));
                xConfig.Add(_xConfig);
            }


            // The same variable is reused for each list container, and each container is attached
            // to the root before being filled.
            XElement xDatabases = new XElement(IdentConstants.Databases);
            xEnv.Add(xDatabases);
            if (ExchangeDatabases != null)
            {
                foreach (string database in ExchangeDatabases)
                {
                    xDatabases.Add(new XElement(IdentConstants.Database, database));
                }
            }
            xDatabases = new XElement(IdentConstants.ActiveSyncMailboxPolicies);
            xEnv.Add(xDatabases);
            if (ActiveSyncMailboxPolicies != null)
            {
                foreach (string policy in ActiveSyncMailboxPolicies)
                {
                    xDatabases.Add(new XElement(IdentConstants.ActiveSyncMailboxPolicy, policy));
                }
            }
            xDatabases = new XElement(IdentConstants.OwaPolicies);
            xEnv.Add(xDatabases);
            if (OwaPolicies != null)
            {
                foreach (string policy in OwaPolicies)
                {
                    xDatabases.Add(new XElement(IdentConstants.OwaPolicy, policy));
                }
            }
            xDatabases = new XElement(IdentConstants.ManagedFolderMailboxPolicies);
            xEnv.Add(xDatabases);
            if (ManagedFolderMailboxPolicies != null)
            {
                foreach (string policy in ManagedFolderMailboxPolicies)
                {
                    xDatabases.Add(new XElement(IdentConstants.ManagedFolderMailboxPolicy, policy));
                }
            }
            xDatabases = new XElement(IdentConstants.AddressBookPolicies);
            xEnv.Add(xDatabases);
            if (AddressBookPolicies != null)
            {
                foreach (string policy in AddressBookPolicies)
                {
                    xDatabases.Add(new XElement(IdentConstants.AddressBookPolicy, policy));
                }
            }
            xDatabases = new XElement(IdentConstants.RetentionPolicies);
            xEnv.Add(xDatabases);
            if (RetentionPolicies != null)
            {
                foreach (string policy in RetentionPolicies)
                {
                    xDatabases.Add(new XElement(IdentConstants.RetentionPolicy, policy));
                }
            }
            xDatabases = new XElement(IdentConstants.UMMailboxPolicies);
            xEnv.Add(xDatabases);
            if (UMMailboxPolicies != null)
            {
                foreach (string policy in UMMailboxPolicies)
                {
                    xDatabases.Add(new XElement(IdentConstants.UMMailboxPolicy, policy));
                }
            }


            return xEnv.ToString();
        }

        /// <summary>
        /// Rebuilds state from XML produced by ToXmlString. A missing ServerConfig element throws
        /// on the null xConfig. ExchangeServerConfig is replaced only when it has a ServerName
        /// child; otherwise the previous value stays. Servers is always reset, while each name list
        /// is replaced only when its container exists, so lists absent from the XML keep their old
        /// items.
        /// </summary>
        public void parseExchangeConfig(String cxml)
        {
            XElement xRoot = XElement.Parse(cxml);
            XElement xConfig = xRoot.Element(IdentConstants.ServerConfig);
            if (xConfig.Element(IdentConstants.ServerName) != null)
            {
                this.ExchangeServerConfig = new AdExchangeConfig();
                // Explicit string casts on XElement return null for a missing element instead of
                // throwing, so absent credentials become null.
                ExchangeServerConfig.ServerName = (string)xConfig.Element(IdentConstants.ServerName);
                ExchangeServerConfig.ExchangeAdminUserName = (string)xConfig.Element(IdentConstants.AdminUserName);
                ExchangeServerConfig.ExchangeAdminUserPassword = (string)xConfig.Element(IdentConstants.AdminUserPassword);
            }
            this.Servers = new BlockingCollection<AdExchangeConfig>();
            XElement xEnvs = xRoot.Element(IdentConstants.ExchnageServerNames);
            if (xEnvs != null)
            {
                Servers = new BlockingCollection<AdExchangeConfig>();
                foreach (XElement xElement in xEnvs.Elements())
                {
                    // A Value that is missing, or is neither an ExchangeVersion name nor a number,
                    // makes Enum.Parse throw. That aborts the parse after earlier fields were
                    // already replaced.
                    ExchangeVersion version = (ExchangeVersion)Enum.Parse(typeof(ExchangeVersion),
                        (string)xElement.Element(IdentConstants.Value));
                    AdExchangeConfig config = new AdExchangeConfig();
                    config.ServerName = (string)(xElement.Element("Name"));
                    config.Version = version;
                    this.Servers.Add(config);
                }


            }
            XElement xServers = xRoot.Element(IdentConstants.Databases);
            if (xServers != null)
            {
                this.ExchangeDatabases = new BlockingCollection<string>();
                foreach (XElement xElement in xServers.Elements())
                {
                    // The cast yields the element's text, so an element containing DB01 adds
                    // "DB01".
                    this.ExchangeDatabases.Add((string)xElement);

                }
            }
            xServers = xRoot.Element(IdentConstants.ActiveSyncMailboxPolicies);
            if (xServers != null)
            {
                this.ActiveSyncMailboxPolicies = new BlockingCollection<string>();
                foreach (XElement xElement in xServers.Elements())
                {
                    this.ActiveSyncMailboxPolicies.Add((string)xElement);
                }
            }
            xServers = xRoot.Element(IdentConstants.OwaPolicies);
            if (xServers != null)
            {
                this.OwaPolicies = new BlockingCollection<string>();
                foreach (XElement xElement in xServers.Elements())
                {
                    this.OwaPolicies.Add((string)xElement);
                }
            }
            xServers = xRoot.Element(IdentConstants.ManagedFolderMailboxPolicies);
            if (xServers != null)
            {
                this.ManagedFolderMailboxPolicies = new BlockingCollection<string>();
                foreach (XElement xElement in xServers.Elements())
                {
                    this.ManagedFolderMailboxPolicies.Add((string)xElement);
                }
            }
            xServers = xRoot.Element(IdentConstants.AddressBookPolicies);
            if (xServers != null)
            {
                this.AddressBookPolicies = new BlockingCollection<string>();
                foreach (XElement xElement in xServers.Elements())
                {
                    this.AddressBookPolicies.Add((string)xElement);
                }
            }
            xServers = xRoot.Element(IdentConstants.RetentionPolicies);
            if (xServers != null)
            {
                this.RetentionPolicies = new BlockingCollection<string>();
                foreach (XElement xElement in xServers.Elements())
                {
                    this.RetentionPolicies.Add((string)xElement);
                }
            }
            xServers = xRoot.Element(IdentConstants.UMMailboxPolicies);
            if (xServers != null)
            {
                this.UMMailboxPolicies = new BlockingCollection<string>();
                foreach (XElement xElement in xServers.Elements())
                {
                    this.UMMailboxPolicies.Add((string)xElement);
                }
            }
        }

        private static AdExchangeManager s_instace;
        /// <summary>
        /// Creates the instance on the first call and returns that same instance afterwards.
        /// </summary>
        public static AdExchangeManager getInstance()
        {
            if (s_instace == null)
            {
                s_instace = new AdExchangeManager();
            }
            return s_instace;
        }

        private AdExchangeManager()
        {
            logger.Debug("Constructing Exchange Manager");

            ExchangeServerConfig = new AdExchangeConfig();
            Servers = new BlockingCollection<AdExchangeConfig>();
            ExchangeDatabases = new BlockingCollection<string>();
            ActiveSyncMailboxPolicies = new BlockingCollection<string>();
            OwaPolicies = new BlockingCollection<string>();
            ManagedFolderMailboxPolicies = new BlockingCollection<string>();
            AddressBookPolicies = new BlockingCollection<string>();
            RetentionPolicies = new BlockingCollection<string>();
            UMMailboxPolicies = new BlockingCollection<string>();
            ResourceMailboxes = new BlockingCollection<string>();

        }

        /// <summary>
        /// Matches ServerName case-insensitively under the current culture and returns the first
        /// match, or null when none matches; an entry with a null ServerName makes the Equals call
        /// throw.
        /// </summary>
        public AdExchangeConfig getServerConfig(string serverName)
        {
            foreach (AdExchangeConfig config in Servers)
            {
                if (config.ServerName.Equals(serverName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return config;
                }
            }
            return null;
        }


        /// <summary>
        /// load, save and updateMailbox return silently when no store is attached;
        /// AdExchangeCacheFile attaches itself in its constructor.
        /// </summary>
        public void loadExchangeConfig()
        {
            if (ExchangeConfigStore == null)
            {
                return;
            }
            logger.Debug("Loading cached Exchange data");
            ExchangeConfigStore.load();

        }

        public void save()
        {
            if (ExchangeConfigStore == null)
            {
                return;
            }
            logger.Debug("Saving to Exchange data cache");
            ExchangeConfigStore.save();
        }

        /// <summary>
        /// Logs all four values at debug level, then forwards them unchanged to the store.
        /// </summary>
        public void updateMailbox(string name, string email, string upn, string dn)
        {
            if (ExchangeConfigStore == null)
            {
                return;
            }
            logger.DebugFormat("Saving mailbox {0} email: {1} upn: {2} dn: {3}", name, email, upn, dn);
            ExchangeConfigStore.updateMailbox(name, email, upn, dn);
        }
    }



}
