/*
 * Keeps the process-wide list of configured directory domains and mirrors changes to an optional
 * AdDomainCacheStore. A single instance is created at type load and reached through getInstance.
 * Lookups check the in-memory list first and then fall back to the store. The add, update and
 * delete methods change the list and then write through to the store when one is set. Methods that
 * touch the list take adManagerLock; because C# locks are re-entrant, they can call each other
 * while holding it. The class also maps user names to domains, collects role-mapped groups with a
 * domain prefix, and reads a domain's naming context from the current forest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices;
using ZNLogManager;
using System.Xml.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Singleton class. AD domian manager
    /// </summary>
    public class AdDomainManager
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(AdDomainManager));

        /// <summary>
        /// When this is null, lookups use only the in-memory list and the save methods return
        /// without doing anything.
        /// </summary>
        public AdDomainCacheStore DomainCacheStore { get; set; }
        private bool initedFromCache = false;

        /// <summary>
        /// Created eagerly during type initialization, so getInstance needs no locking.
        /// </summary>
        private static AdDomainManager s_instance = new AdDomainManager();
        private IList<AdDomainConfig> adDomainConfigs = new List<AdDomainConfig>();
        private object adManagerLock = new object();

        public string WorkDomain { get; set; }

        private AdDomainManager()
        {
           
        }
         
       
        /// <summary>
        /// Returns the in-memory match if there is one; otherwise it asks the store with the same
        /// three keys. The result is null when neither has the domain, or when the store is unset
        /// and the list has no match.
        /// </summary>
        public AdDomainConfig getDomain(string configuredName, string domainFQDN, string domainNetbiosName)
        {
            lock (adManagerLock)
            {
                AdDomainConfig dominInCache = getDomainFromCache(configuredName, domainFQDN, domainNetbiosName);
                if (dominInCache == null && DomainCacheStore != null)
                {
                    dominInCache = DomainCacheStore.getDomain(configuredName, domainFQDN, domainNetbiosName);
                }
                return dominInCache;
            }
        }
       
              
        
        /// <summary>
        /// Each call uses only one key, in priority order. A non-blank configuredName is matched on
        /// its own, then domainFQDN, then domainNetbiosName. For example, configuredName "A"
        /// matches only an entry whose ConfiguredName is "A", even if another entry has the given
        /// FQDN. Comparisons are exact and case-sensitive, and if all keys are blank the method
        /// returns null.
        /// </summary>
        private AdDomainConfig getDomainFromCache(string configuredName, string domainFQDN, string domainNetbiosName)
        {
            lock (adManagerLock)
            {
                foreach (AdDomainConfig domainConfig in adDomainConfigs)
                {
                    if (!string.IsNullOrWhiteSpace(configuredName))
                    {
                        if (domainConfig.ConfiguredName == configuredName)
                            return domainConfig;
                        else
                            continue;
                    }
                    if (!string.IsNullOrWhiteSpace(domainFQDN))
                    {
                        if (domainConfig.DomainFQDN == domainFQDN)
                            return domainConfig;
                        else
                            continue;
                    }
                    if (!string.IsNullOrWhiteSpace(domainNetbiosName))
                    {
                        if (domainConfig.DomainNetbiosName == domainNetbiosName)
                            return domainConfig;
                    }
                }
                return null;
            }
            
        }
        
        /// <summary>
        /// Rejects a config that is already in the list by AdDomainConfig equality. Otherwise it
        /// replaces any entry found under the same names and saves the config to the store.
        /// </summary>
        public void addDomain(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                if (adDomainConfigs.Contains(domain))
                    throw new Exception("Cannot add domain config. It exists already");
                updateDomainCache(domain);
                if (DomainCacheStore != null)
                    DomainCacheStore.addOrUpdateDomainConfigData(domain);
            }
            
        }
        /// <summary>
        /// Does the same as addDomain but skips the duplicate check, so an existing entry is
        /// replaced instead of raising an error.
        /// </summary>
        public void addOrUpdateDomainConfig(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                updateDomainCache(domain);
                if (DomainCacheStore != null)
                    DomainCacheStore.addOrUpdateDomainConfigData(domain);
            }
        }

       
        /// <summary>
        /// Removes whatever getDomain finds for the new config's names before adding it, so a
        /// config re-added under the same names replaces the old entry instead of sitting beside
        /// it. Re-entering adManagerLock through getDomain works because this thread already holds
        /// the lock.
        /// </summary>
        private void updateDomainCache(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                AdDomainConfig existingDomain = getDomain(domain.ConfiguredName, domain.DomainFQDN, domain.DomainNetbiosName);
                if (existingDomain != null)
                    adDomainConfigs.Remove(existingDomain);
                adDomainConfigs.Add(domain);
            }
            
        }
        /// <summary>
        /// Removes the first entry equal to the given config and deletes that config from the
        /// store; nothing happens when no entry matches.
        /// </summary>
        public void deleteDomain(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                logger.WarnFormat("trying to delete domain: {0}", domain.ToString());
                // Iterates over a copy so that removing from adDomainConfigs inside the loop does
                // not invalidate the enumerator.
                foreach (AdDomainConfig config in adDomainConfigs.ToList())
                {
                    if (config.Equals(domain))
                    {
                        adDomainConfigs.Remove(config);
                        if (DomainCacheStore != null)
                            DomainCacheStore.deleteDomain(domain);
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes every in-memory config to the store through addOrUpdateDomain; does nothing when
        /// there is no store.
        /// </summary>
        public void saveAllDomainData()
        {
            lock (adManagerLock)
            {
                if (DomainCacheStore == null)
                    return;
                foreach (AdDomainConfig domainToSave in adDomainConfigs)
                {
                    DomainCacheStore.addOrUpdateDomain(domainToSave);
                }
            }
        }
       
        /// <summary>
        /// Saves only the groups part of the config, leaving the rest of the stored domain data as
        /// it is.
        /// </summary>
        public void saveDomainGroups(AdDomainConfig domain)
        {
            if (DomainCacheStore == null)
                return;
            DomainCacheStore.addOrUpdateDomainGroups(domain);
        }
        public void saveDomainOUs(AdDomainConfig domain)
        {
            if (DomainCacheStore == null)
                return;
            DomainCacheStore.addOrUpdateDomainOUs(domain);
        }
        public void saveDomainUsers(AdDomainConfig domain)
        {
            if (DomainCacheStore == null)
                return;
            DomainCacheStore.addOrUpdateDomainUsers(domain);
        }

        public static AdDomainManager getInstance()
        {
            return s_instance;
        }

        /// <summary>
        /// Returns the live list itself, so callers see later changes, and any change a caller
        /// makes alters the manager's state.
        /// </summary>
        public IList<AdDomainConfig> getDomains()
        {
            lock (adManagerLock)
            {
                return adDomainConfigs;
            }
        }

        public AdDomainConfig getDomainForUserr(string name)
        {
            //check the type of the user name
            //1. userPrincipalName
            //2. windows login
            string domainFQDN = null;
            string domainNetbiosName = null;
            string domainConfiguredName = null;

            // A name containing both characters is treated as a UPN, because '@' is checked first.
            if (name.Contains('@'))
            {//We are dealling with UPN
                domainFQDN = name.Substring(name.IndexOf('@') + 1);
                domainConfiguredName = name; //reusing this 
            }
            else if (name.Contains('\\'))
            {
                domainFQDN = name.Substring(0, name.IndexOf('\\'));
                domainNetbiosName = name.Substring(name.IndexOf('\\'));
            }
            else
            {
                return null;
            }
            lock (adManagerLock)
            {
                AdDomainConfig resultConfig = null;
                foreach (AdDomainConfig domainConfig in this.getDomains())
                {
                    if (domainConfig.isSameDomain(domainFQDN))
                    {
                        resultConfig = domainConfig;
                        break;
                    }
                }
                return resultConfig;
            }
        }
        public void updateDomain(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                updateDomainCache(domain);
                if (DomainCacheStore != null)
                    DomainCacheStore.addOrUpdateDomain(domain);
            }
            
        }
        
        /// <summary>
        /// Collects each domain's groups mapped to the role, prefixed with the domain's configured
        /// name. For example, group "Admins" in domain "A" becomes "A\Admins". Domains are visited
        /// in list order.
        /// </summary>
        public IList<string> getAllMappedGroups(BralafenRole role)
        {
            lock (adManagerLock)
            {
                IList<string> mappedGroups = new List<string>();
                foreach (AdDomainConfig config in getDomains())
                {
                    IList<string> currentMappedGroups = config.getMappedGroups(role);
                    foreach (string mappedGroup in currentMappedGroups)
                    {
                        mappedGroups.Add(config.ConfiguredName + @"\" + mappedGroup);
                    }
                }
                return mappedGroups;
            }
        }

        internal void populateDomainData(AdDomainConfig domainConfig)
        {
            LoggerSimple.LogInfo("Trying to get domain information");
            using (Forest forest = Forest.GetCurrentForest())
            {
                foreach (Domain domain in forest.Domains)
                {
                    LoggerSimple.LogInfo("Found Domain: " + domain.Name);
                    if (domain.Name == domainConfig.ConfiguredName)
                    {
                        using (DirectoryEntry deDomain = domain.GetDirectoryEntry())
                        {
                            domainConfig.DefaultNamingContext = deDomain.Properties["distinguishedName"][0].ToString();
                            LoggerSimple.LogInfo("Domain context: " + domainConfig.DefaultNamingContext);
                        }
                    }
                }
            }
            if (string.IsNullOrWhiteSpace(domainConfig.DefaultNamingContext))
            {
                LoggerSimple.LogInfo("Cannot get domain context from forest. Use RootDSE");
                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                domainConfig.DefaultNamingContext = rootDSE.Properties["defaultNamingContext"].Value.ToString();
            }
        }
    }
}
