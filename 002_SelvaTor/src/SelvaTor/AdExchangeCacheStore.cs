/*
 * Keeps the Exchange configuration held by AdExchangeManager in one cached entry. The single
 * instance registers itself as the manager's config store and loads the cached XML when it is
 * created. Each sync method runs one AdExchangeSync pass and then writes the manager's XML back
 * through CacheManager. A 24-hour window, which DiscoveryManager can override, decides whether
 * discovery counts as recently run.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    public class AdExchangeCacheFile : ExchangeCacheStore
    {
        /// <summary>
        /// Starts at tick 0, so until it is set, the elapsed time in isDiscoveryRun is thousands of
        /// years and the check returns false.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);

        private static AdExchangeCacheFile s_instance = null;

        public System.ComponentModel.BackgroundWorker Worker { get; set; }


        /// <summary>
        /// Registration happens before load(), so the manager already points at this store when the
        /// cached config is parsed into it.
        /// </summary>
        private AdExchangeCacheFile()
        {
            AdExchangeManager ae = AdExchangeManager.getInstance();
            ae.ExchangeConfigStore = this;

            load();
        }

        /// <summary>
        /// The first call creates the instance, which also loads the cached config; later calls
        /// return that same object.
        /// </summary>
        public static AdExchangeCacheFile getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new AdExchangeCacheFile();
            }
            return s_instance;
        }

       
        /// <summary>
        /// If nothing is cached under the key, nothing is parsed and the manager keeps its current
        /// config.
        /// </summary>
        public void load()
        {
            CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_EXCHANGE_CONFIG);
            if(ci != null)
                AdExchangeManager.getInstance().parseExchangeConfig(ci.Value);
        }

        /// <summary>
        /// Serializes the whole manager state to XML under the key load() reads, then persists the
        /// cache so a later load sees it.
        /// </summary>
        public void save()
        {
            AdExchangeManager  ae = AdExchangeManager.getInstance();
            CacheItem ci = new CacheItem(IdentConstants.CACHED_EXCHANGE_CONFIG, ae.ToXmlString());

            CacheManager.getInstance().addCacheItem(ci);  
            CacheManager.getInstance().save();
        }


        /// <summary>
        /// A forced run always gives false; otherwise the result is true only under 24 hours, e.g.
        /// 23.5 hours since the last discovery gives true and 24 gives false.
        /// </summary>
        public bool isDiscoveryRun()
        {
           
            if (DiscoveryManager.getInstance().ForceDiscoveryRun)
            {
                return false;
            }
                
            return DateTime.Now.Subtract(this.lastDiscoveryTime).TotalHours < 24;
        }
        

        /// <summary>
        /// Every sync method follows this pattern: a fresh AdExchangeSync runs one kind of sync,
        /// then save() writes the resulting manager state to the cache.
        /// </summary>
        public void syncExchagneMailboxes()
        {   
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeMailboxes();
            save();

        }

        public void syncExchagneActiveSyncPolicies()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeActiveSyncPolicies();
            save();

        }

        public void syncExchagneActiveOwaPolicies()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeOwaPolicies();
            save();

        }


        public void syncExchagneFolderPolicies()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeFolderPolicies();
            save();
        }

        public void syncAddressBookPolicies()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeAddressBookPolicies();
            save();
        }

        public void syncExchagneResourceMailboxes()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeResourceMailboxes();
            save();
        }


        public void syncExchagneRetensionPolicies()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeRetentionPolicies();
            save();

        }

        public void syncExchagneUMMailboxPolicies()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeUMMailboxSyncPolicies();
            save();

        }

        public void syncExchagneDatabases()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeDatabases();
            save();

        }

        public void syncExchagneServers()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeServers();
            save();

        }

        public void syncExchagneData1()
        {
            BelneZo.AdExchangeSync mailboxSync = new BelneZo.AdExchangeSync();
            mailboxSync.synExchangeConfig1();
            save();

        }


    }

    class TempUser
    {
        public List<string> UserData { get; set; }
    }
}
