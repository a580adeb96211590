/*
 * Keeps the Exchange configuration held by the AdExchangeManager singleton in the shared cache
 * under one key. Creating the single instance registers it as that manager's config store and
 * loads any cached config. syncExchagneData runs discovery at most once per 24 hours unless a
 * forced run is pending. Both sync methods then write the manager's state back through save.
 */
using System;
using System.Windows;
using ZTerm;
using SelvaTor;

using BelneZo;

namespace FenroNex.AppCode
{
    public class AdExchangeCacheFile : ExchangeCacheStore
    {
        private static AdExchangeCacheFile s_instance = null;

        private System.ComponentModel.BackgroundWorker _worker;

        /// <summary>
        /// Starts at tick zero, so the first syncExchagneData call in each process performs
        /// discovery. The value is kept only in memory.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);

        private AdExchangeCacheFile()
        {
            AdExchangeManager.getInstance().ExchangeConfigStore = this;
            load();

        }

        /// <summary>
        /// The instance is created lazily on the first call, and creating it also loads the cached
        /// configuration.
        /// </summary>
        public static AdExchangeCacheFile getInstance()
        {
            if (AdExchangeCacheFile.s_instance == null)
            {
                AdExchangeCacheFile.s_instance = new AdExchangeCacheFile();
            }

            return AdExchangeCacheFile.s_instance;
        }

        public void load()
        {
            // When the cache has no entry under this key, the manager's configuration is left
            // unchanged.
            var item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_EXCHANGE_CONFIG);
            if (item != null)
            {
                AdExchangeManager.getInstance().parseExchangeConfig(item.Value);
            }
        }

        public void save()
        {
            var mgr = AdExchangeManager.getInstance();

            // Serializes the whole manager state as XML, adds it under the fixed key, and then
            // persists the entire cache.
            CacheItem item = new CacheItem(IdentConstants.CACHED_EXCHANGE_CONFIG, mgr.ToXmlString());

            var cacheMgr = CacheManager.getInstance();

            cacheMgr.addCacheItem(item);

            cacheMgr.save();
        }


        public void updateMailbox(String name, String email, String upn, String dn)
        {
        }

        public bool isDiscoveryRun()
        {
            // True means discovery ran within the last 24 hours and no forced run is requested.
            // For example, a run 3 hours ago gives 3 < 24, which returns true, and callers skip
            // discovery.
            return !DiscoveryManager.getInstance().ForceDiscoveryRun && DateTime.Now.Subtract(this.lastDiscoveryTime).TotalHours < 24;

        }

        public void syncExchagneData()
        {
            if(isDiscoveryRun())
            {
                return;
            }

            // The time is stamped before syncing, so a sync that throws still counts as a run for
            // the next 24 hours.
            this.lastDiscoveryTime = DateTime.Now;
            AdExchangeSync syncEngine = new AdExchangeSync();
            syncEngine.synExchangeConfig();
            this.save();
        }

        public void syncExchagneServerData()
        {
            // Unlike syncExchagneData, this has no 24-hour check and does not update
            // lastDiscoveryTime.
            AdExchangeSync syncEngine = new AdExchangeSync();
            syncEngine.synExchangeServerConfig();
            this.save();
        }

        public System.ComponentModel.BackgroundWorker Worker
        {
            get { return this._worker; }
            set { this._worker = value; }
        }
    }


}
