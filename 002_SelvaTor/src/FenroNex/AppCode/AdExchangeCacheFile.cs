/*
 * Keeps the exchange configuration held by AdExchangeManager in step with a cache entry. One
 * shared instance registers itself as the manager's config store, loads any cached XML when it is
 * created, and writes the manager's XML back after each sync. Directory syncs run at most once per
 * 24 hours unless discovery is forced, while server syncs run on every call.
 */
using System;
using System.ComponentModel;
using System.Management.Automation.Runspaces;
using System.Xml.XPath;
using FenroNex.AppCode;
using BelneZo;
using SelvaTor;

namespace FenroNex.AppCode
{
    public class AdExchangeCacheFile : ExchangeCacheStore
    {
        private static AdExchangeCacheFile s_instance;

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

        public void load()
        {
            CacheItem item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_EXCHANGE_CONFIG);


            // With no cached entry the manager's configuration is left as it was.
            if (item != null)
            {
                AdExchangeManager.getInstance().parseExchangeConfig(item.Value);
            }
        }

        public void save()
        {
            AdExchangeManager exchManMan = AdExchangeManager.getInstance();

            CacheItem cacheItem = new CacheItem(IdentConstants.CACHED_EXCHANGE_CONFIG, exchManMan.ToXmlString());
            CacheManager.getInstance().addCacheItem(cacheItem);
            CacheManager.getInstance().save();
        }

        /// <summary>
        /// Starts at DateTime(0), so the first isDiscoveryRun check sees a gap of far more than 24
        /// hours.
        /// </summary>
        DateTime lastDiscoveryTime = new DateTime(0);
        public Boolean isDiscoveryRun()
        {
            if (DiscoveryManager.getInstance().ForceDiscoveryRun)
                return false;
            // Example: a last run at 09:00 checked at 08:59 the next day gives 23.98 hours, so
            // this returns true and the caller skips the sync.
            return (DateTime.Now.Subtract(this.lastDiscoveryTime).TotalHours < 24);
        }

        public void syncExchagneData()
        {
            if (isDiscoveryRun())
                return;
            // The time is recorded before the sync runs, so a sync that throws still starts a new
            // 24-hour window.
            this.lastDiscoveryTime = System.DateTime.Now;
            AdExchangeSync exchangeManager = new AdExchangeSync();
            exchangeManager.synExchangeConfig();
            this.save();

        }

        public void syncExchagneServerData()
        {
            AdExchangeSync exchangeManager = new AdExchangeSync();
            // This sync has no 24-hour check.
            exchangeManager.synExchangeServerConfig();
            this.save();

        }


        public BackgroundWorker Worker
        {
            get;
            set;
        }
    }
}
