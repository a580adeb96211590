/*
 * Stores the AdExchangeManager singleton's state as one XML string in CacheManager under
 * CACHED_EXCHANGE_CONFIG. Constructing the singleton makes it the manager's ExchangeConfigStore
 * and loads any cached XML back into the manager. Each sync method runs one AdExchangeSync step
 * and then saves the whole serialized state.
 */
using System;
using System.ComponentModel;
using BelneZo;


namespace SelvaTor
{
    public partial class AdExchangeCacheFile : ExchangeCacheStore
    {
        private static AdExchangeCacheFile s_instance;

        public BackgroundWorker Worker { get; set; }

        /// <summary>
        /// Starts at tick 0, so isDiscoveryRun sees far more than 24 hours elapsed until this value
        /// is moved forward.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);

        private AdExchangeCacheFile()
        {
            AdExchangeManager.getInstance().ExchangeConfigStore = this;
            this.load();

        }
        public static AdExchangeCacheFile getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new AdExchangeCacheFile();
            }
            return s_instance;
        }


        /// <summary>
        /// Without a cached item the manager keeps its current state; otherwise parseExchangeConfig
        /// rebuilds it from the XML.
        /// </summary>
        public void load()
        {

            CacheItem configItem = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_EXCHANGE_CONFIG);
            if (configItem != null)
            {
                AdExchangeManager.getInstance().parseExchangeConfig(configItem.Value);
            }

        }
        /// <summary>
        /// Serializes the manager, passes the item to addCacheItem and then saves the whole
        /// CacheManager.
        /// </summary>
        public void save()
        {
            AdExchangeManager eman = AdExchangeManager.getInstance();

            CacheItem configItem = new CacheItem(IdentConstants.CACHED_EXCHANGE_CONFIG, eman.ToXmlString());
            CacheManager.getInstance().addCacheItem(configItem);
            CacheManager.getInstance().save();
        }

        /// <summary>
        /// True only when discovery is not forced and under 24 hours have passed since
        /// lastDiscoveryTime: 23.5 hours gives true, while 24 hours or a forced run gives false.
        /// </summary>
        public bool isDiscoveryRun()
        {

            if (!DiscoveryManager.getInstance().ForceDiscoveryRun)
            {
                TimeSpan timeSpan = DateTime.Now.Subtract(lastDiscoveryTime);
                if (timeSpan.TotalHours < 24)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Each sync below creates a fresh AdExchangeSync, so no sync state carries over between
        /// calls, and the save runs only if the sync returns normally.
        /// </summary>
        public void syncExchagneMailboxes()
        {
            new AdExchangeSync().synExchangeMailboxes();
            save();
        }
        public void syncExchagneActiveSyncPolicies()
        {
            new AdExchangeSync().synExchangeActiveSyncPolicies();
            save();
        }
        public void syncExchagneActiveOwaPolicies()
        {
            new AdExchangeSync().synExchangeOwaPolicies();
            save();
        }

        public void syncExchagneFolderPolicies()
        {
            new AdExchangeSync().synExchangeFolderPolicies();
            save();

        }
        public void syncAddressBookPolicies()
        {
            new AdExchangeSync().synExchangeAddressBookPolicies();
            save();

        }
        public void syncExchagneResourceMailboxes()
        {
            new AdExchangeSync().synExchangeResourceMailboxes();
            save();
        }
        public void syncExchagneRetensionPolicies()
        {
            new AdExchangeSync().synExchangeRetentionPolicies();
            save();
        }

        public void syncExchagneUMMailboxPolicies()
        {
            new AdExchangeSync().synExchangeUMMailboxSyncPolicies();
            save();
        }

        public void syncExchagneDatabases()
        {
            new AdExchangeSync().synExchangeDatabases();
            save();

        }
        public void syncExchagneServers()
        {
            new AdExchangeSync().synExchangeServers();
            save();
        }
        public void syncExchagneData1()
        {
            new AdExchangeSync().synExchangeConfig1();
            save();
        }
    }
}
