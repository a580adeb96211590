/*
 * Keeps the process-wide list of AdDomainConfig objects and writes changes through to an optional
 * DomainCacheStore. Lookups search the in-memory list first and fall back to the store. Adds and
 * updates replace any matching entry, append the new one and then persist it. All list work runs
 * under one lock object. populateDomainData fills a config's DefaultNamingContext from the current
 * forest or, failing that, from RootDSE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices;
using ZNLogManager;

namespace SelvaTor
{

    public class AdDomainManager
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(AdDomainManager));

        /// <summary>
        /// When null, every write-through and save is skipped and getDomain searches memory only.
        /// </summary>
        public AdDomainCacheStore DomainCacheStore { get; set; }

        public String WorkDomain { get; set; }

        /// <summary>
        /// getDomains returns this list itself, not a copy, so callers enumerate it outside
        /// adManagerLock.
        /// </summary>
        IList<AdDomainConfig> adDomainConfigs = new List<AdDomainConfig>();

        private static AdDomainManager s_instance = new AdDomainManager();

        /// <summary>
        /// A C# lock is re-entrant per thread, so nested calls such as addDomain,
        /// updateDomainCache, getDomain and getDomainFromCache can each take it again without
        /// deadlocking.
        /// </summary>
        private object adManagerLock = new object();

        private bool initedFromCache = false;

        private AdDomainManager()
        {
        }

        /// <summary>
        /// Returns the in-memory match, else the store's answer for the same keys, else null.
        /// </summary>
        public AdDomainConfig getDomain(String configuredName, String domainFQDN, String domainNetbiosName)
        {

            lock (adManagerLock)
            {
                AdDomainConfig domainConfig = getDomainFromCache(configuredName, domainFQDN, domainNetbiosName);
                if (domainConfig == null && DomainCacheStore != null)
                {

                    domainConfig = DomainCacheStore.getDomain(configuredName, domainFQDN, domainNetbiosName);
                }
                return domainConfig;
            }
        }

        /// <summary>
        /// Key priority: a non-blank configuredName is the only key compared. Otherwise a non-blank
        /// FQDN is the only key. The NetBIOS name counts only when both are blank, and all-blank
        /// input returns null. Example: ("A", "a.local", null) skips a config named "B" even if its
        /// FQDN is "a.local". Comparisons are case-sensitive.
        /// </summary>
        private AdDomainConfig getDomainFromCache(String configuredName, String domainFQDN, String domainNetbiosName)
        {
            lock (adManagerLock)
            {
                foreach (AdDomainConfig adDomainConfig in adDomainConfigs)
                {
                    if (!String.IsNullOrWhiteSpace(configuredName))
                    {
                        if (adDomainConfig.ConfiguredName == configuredName)
                        {
                            return adDomainConfig;
                        }
                        else continue;
                    }
                    if (!String.IsNullOrWhiteSpace(domainFQDN))
                    {
                        if (adDomainConfig.DomainFQDN == domainFQDN)
                        {
                            return adDomainConfig;
                        }
                        else continue;
                    }
                    if (!String.IsNullOrWhiteSpace(domainNetbiosName) && adDomainConfig.DomainNetbiosName == domainNetbiosName)
                    {
                        return adDomainConfig;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Contains uses AdDomainConfig's Equals, so only an equal entry throws; a non-equal config
        /// with the same names replaces the old one through updateDomainCache.
        /// </summary>
        public void addDomain(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                if (adDomainConfigs.Contains(domain))
                {
                    throw new Exception("Cannot add domain config. It exists already");
                }
                updateDomainCache(domain);
                if (DomainCacheStore != null)
                {

                    DomainCacheStore.addOrUpdateDomainConfigData(domain);
                }
            }
        }

        /// <summary>
        /// Works like addDomain, but without the duplicate check.
        /// </summary>
        public void addOrUpdateDomainConfig(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {

                updateDomainCache(domain);
                if (DomainCacheStore != null)
                {
                    DomainCacheStore.addOrUpdateDomainConfigData(domain);
                }
            }
        }

        /// <summary>
        /// Removes the entry getDomain finds for the new config's keys and then appends the config,
        /// so an updated domain moves to the end of the list. A match found only in the store is
        /// not in the list, so Remove does nothing there.
        /// </summary>
        private void updateDomainCache(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                AdDomainConfig existingDomain = getDomain(domain.ConfiguredName, domain.DomainFQDN, domain.DomainNetbiosName);
                if (existingDomain != null)
                {
                    adDomainConfigs.Remove(existingDomain);
                }
                adDomainConfigs.Add(domain);
            }
        }

        /// <summary>
        /// Removes only the first equal entry and deletes it from the store; with no equal entry,
        /// neither the list nor the store changes. The loop walks a ToList copy so that removing
        /// does not break the enumeration.
        /// </summary>
        public void deleteDomain(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                logger.WarnFormat("trying to delete domain: {0}", domain.ToString());
                foreach (AdDomainConfig adDomain in adDomainConfigs.ToList())
                {

                    if (adDomain.Equals(domain))
                    {
                        adDomainConfigs.Remove(adDomain);
                        if (DomainCacheStore != null)
                        {

                            DomainCacheStore.deleteDomain(domain);
                        };
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Persists every in-memory domain through addOrUpdateDomain; returns at once without a
        /// store.
        /// </summary>
        public void saveAllDomainData()
        {
            lock (adManagerLock)
            {
                if (DomainCacheStore == null)
                {
                    return;
                }
                foreach (AdDomainConfig domain in adDomainConfigs)
                {

                    DomainCacheStore.addOrUpdateDomain(domain);
                }
            }
        }

        /// <summary>
        /// These three savers do not lock adManagerLock; they only forward the config to the
        /// store's group, OU or user writer.
        /// </summary>
        public void saveDomainGroups(AdDomainConfig domain)
        {
            if (DomainCacheStore == null)
            {
                return;
            }
            DomainCacheStore.addOrUpdateDomainGroups(domain);
        }

        public void saveDomainOUs(AdDomainConfig domain)
        {
            if (DomainCacheStore == null)
            {
                return;
            }
            DomainCacheStore.addOrUpdateDomainOUs(domain);
        }

        public void saveDomainUsers(AdDomainConfig domain)
        {
            if (DomainCacheStore == null)
            {
                return;
            }
            DomainCacheStore.addOrUpdateDomainUsers(domain);
        }


        public static AdDomainManager getInstance()
        {
            return s_instance;
        }

        public IList<AdDomainConfig> getDomains()
        {
            lock (adManagerLock)
            {
                return adDomainConfigs;
            }
        }

        public AdDomainConfig getDomainForUserr(string name)
        {
            string domainName = null;
            if (name.Contains('@'))
            {
                domainName = name.Substring(name.IndexOf('@') + 1);
            }
            else if (name.Contains('\\'))
            {
                domainName = name.Substring(0, name.IndexOf('\\'));
                String userName = name.Substring(name.IndexOf('\\'));
            }
            else return null;


            lock (adManagerLock)
            {
                AdDomainConfig config = null;
                IList<AdDomainConfig> configs = getDomains();
                foreach (AdDomainConfig config1 in configs)
                {
                    if (config1.isSameDomain(domainName))
                    {
                        config = config1;
                        break;
                    }
                }
                return config;
            }
        }

        /// <summary>
        /// Works like addOrUpdateDomainConfig but persists through addOrUpdateDomain instead.
        /// </summary>
        public void updateDomain(AdDomainConfig domain)
        {
            lock (adManagerLock)
            {
                updateDomainCache(domain);
                if (DomainCacheStore != null)
                {
                    DomainCacheStore.addOrUpdateDomain(domain);
                }
            }
        }

        /// <summary>
        /// Qualifies each group that any domain maps to role as ConfiguredName\group, in list
        /// order; a domain "CORP" mapping "Admins" yields "CORP\Admins".
        /// </summary>
        public IList<String> getAllMappedGroups(BralafenRole role)
        {
            lock (adManagerLock)
            {
                IList<String> groups = new List<string>();
                foreach (AdDomainConfig config in this.getDomains())
                {
                    foreach (String group in config.getMappedGroups(role))
                    {
                        groups.Add(config.ConfiguredName + "\\" + group);
                    }
                }
                return groups;
            }

        }

        public void populateDomainData(AdDomainConfig domainConfig)
        {
            LoggerSimple.LogInfo("Trying to get domain information");
            try
            {
                using (Forest currentForest = Forest.GetCurrentForest())
                {

                    foreach (Domain domain in currentForest.Domains)
                    {

                        LoggerSimple.LogInfo("Found Domain: " + domain.Name);
                        if (domain.Name == domainConfig.ConfiguredName)
                        {
                            using (DirectoryEntry dircdomain = domain.GetDirectoryEntry())
                            {
                                domainConfig.DefaultNamingContext = dircdomain.Properties["distinguishedName"][0].ToString();
                                LoggerSimple.LogInfo("Domain context: " + domainConfig.DefaultNamingContext);
                            }
                        }
                    }
                }
            }
            catch (Exception )
            {
                
            }
            if (String.IsNullOrWhiteSpace(domainConfig.DefaultNamingContext))
            {
                LoggerSimple.LogInfo("Cannot get domain context from forest. Use RootDSE");
                DirectoryEntry nrendpoint = new DirectoryEntry("LDAP://RootDSE");
                domainConfig.DefaultNamingContext = nrendpoint.Properties["defaultNamingContext"].Value.ToString();
            }
        }
    }
}
