/*
 * Keeps the Lync configuration in the shared cache. A single instance is created lazily, and its
 * constructor loads the cached XML into AdLyncManager. synClyncData runs an AdLyncSync at most
 * once per 24 hours, unless DiscoveryManager forces a run. After syncing, it writes
 * AdLyncManager's XML back to the cache and saves it.
 */
using System;
using BelneZo;
using SelvaTor;
using System.ComponentModel;

namespace FenroNex.AppCode
{
    public class AdLyncCacheFile : LyncCacheStore
    {
        private static AdLyncCacheFile s_instance;

        public static AdLyncCacheFile getInstance()
        {
            // The instance is created on the first call, so the constructor's load runs for that
            // first caller.
            if (s_instance == null)
            {
                s_instance = new AdLyncCacheFile();
            }

            return s_instance;
        }

        /// <summary>
        /// This starts at tick zero, so the first isDiscoveryRun check sees a gap of thousands of
        /// years and lets the first sync go ahead.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);

        private AdLyncCacheFile()
        {            
            load();
        }

        public void load()
        {
            CacheItem item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_LYNC_CONFIG);
            // When nothing is cached under the key, AdLyncManager is left as it is.
            if (item != null)
            {
                AdLyncManager.getInstance().parseLyncData(item.Value);
            }
        }

        public void save()
        {
            CacheItem item = new CacheItem(IdentConstants.CACHED_LYNC_CONFIG, AdLyncManager.getInstance().ToXmlString());
            CacheManager.getInstance().addCacheItem(item);
            CacheManager.getInstance().save();
        }

        public bool isDiscoveryRun()
        {
            if (DiscoveryManager.getInstance().ForceDiscoveryRun)
            {
                return false;
            }

            // True means a sync ran less than 24 hours ago; for example, a run 10 hours ago gives
            // 10 < 24, so synClyncData skips.
            return DateTime.Now.Subtract(lastDiscoveryTime).TotalHours < 24;
        }

        public void synClyncData()
        {
            if (isDiscoveryRun())
            {
                return;
            }

            // The time is stamped before syncing, so a sync that throws still blocks further
            // unforced runs for 24 hours.
            lastDiscoveryTime = DateTime.Now;

            AdLyncSync sync = new AdLyncSync();
            sync.synLyncConfig();
            this.save();
        }

        public BackgroundWorker Worker
        {
            get;
            set;
        }
    }
}
