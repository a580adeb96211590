/*
 * Persists the Lync configuration held by AdLyncManager into the per-domain CacheManager and
 * limits how often a full discovery runs. The single instance loads the cached XML into
 * AdLyncManager when it is first created. Each sync method then builds a new AdLyncSync and lets
 * it refresh part of AdLyncManager's data. It then calls save, which serializes all of
 * AdLyncManager back into one cache item and writes the cache file. Failures in any sync are
 * logged under "Discovery" and swallowed, so callers never get an exception from these methods.
 */
using System;
using BelneZo;

namespace SelvaTor
{
    public class AdLyncCacheFile :LyncCacheStore
    {
        /// <summary>
        /// Created lazily on the first getInstance call, so the constructor's load runs at that
        /// moment.
        /// </summary>
        private static AdLyncCacheFile s_instance;
        public static AdLyncCacheFile getInstance()
        {
            if(s_instance == null)
            {
                s_instance = new AdLyncCacheFile();
            }

            return s_instance;
        }

        /// <summary>
        /// Time at which synClyncData last started a full sync; zero ticks means none has run yet,
        /// so the first check always allows discovery.
        /// </summary>
        DateTime lastDiscoveryTime = new DateTime(0);
        private AdLyncCacheFile()
        {
           load();
        }

        public void load()
        {
            // CacheManager.getInstance() picks the cache for the current work domain, so which
            // item is read depends on AdDomainManager at call time.
            var val = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_LYNC_CONFIG);
            
            if (val != null)
            {
                
                AdLyncManager.getInstance().parseLyncData(val.Value);
            }
          

        }
        public void save()
        {

          

            // Replaces any earlier item under the same key, then writes every item of that
            // domain's cache to disk.
            CacheItem ci = new CacheItem(IdentConstants.CACHED_LYNC_CONFIG, AdLyncManager.getInstance().ToXmlString());
            CacheManager.getInstance().addCacheItem(ci);
            CacheManager.getInstance().save();

        }
        /// <summary>
        /// Returns true when a full sync ran less than 24 hours ago and no forced run is requested.
        /// For example, last run at 08:00 and a check at 20:00 gives 12 hours, so true.
        /// ForceDiscoveryRun makes it false regardless of time.
        /// </summary>
        public  bool isDiscoveryRun()
        {
            if (DiscoveryManager.getInstance().ForceDiscoveryRun == false)
            {

                return DateTime.Now.Subtract(lastDiscoveryTime).TotalHours < 24;
            }

            return false;
        }
        public void synClyncData()
        {
            try
            {
                if (isDiscoveryRun())
                {
                    return;
                }
                // The time is stamped before the sync, so a sync that throws still counts as a run
                // and is not retried for 24 hours.
                lastDiscoveryTime = DateTime.Now;
                AdLyncSync adSync = new AdLyncSync();
                adSync.synLyncConfig();
                save();
            }catch(Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to sync Lync data", ex);
            }
        }

        /// <summary>
        /// Unlike synClyncData, this method and the policy and domain methods below ignore the
        /// 24-hour limit.
        /// </summary>
        public void syncLyncCSPoolData()
        {
            try
            {
                AdLyncSync adSync = new AdLyncSync();
                adSync.synLyncCSPool();
                save();
            }
            catch (Exception ex)
            {
                
                LoggerSimple.LogError("Discovery", "Failed to sync Lync CS Pool data", ex);
            }

        }

        public void synLyncExtrernalConferencePolic()
        {
            try
            {
                AdLyncSync adSync = new AdLyncSync();
                // The command name string goes to synLyncDataByIdentity, and its result replaces
                // the whole property before everything is saved.
                AdLyncManager.getInstance().CsConferencingPolicies = adSync.synLyncDataByIdentity("Get-CsConferencingPolicy");
                save();
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to sync Lync conferencing policy", ex);
            }
        }

        public void synLyncSipDomain()
        {
            try
            {
                AdLyncSync adSync = new AdLyncSync();
                AdLyncManager.getInstance().CsSipDomains = adSync.synLyncDataByIdentity("Get-CsSipDomain");
                save();
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to sync Lync SIP Domain", ex);
            }
        }

        public void synLyncExternalAccessPolicy()
        {
            try
            {
                AdLyncSync adSync = new AdLyncSync();
                AdLyncManager.getInstance().CsExternalAccessPolicies = adSync.synLyncDataByIdentity("Get-CsExternalAccessPolicy");
                save();
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to sync Lync external access policy", ex);
            }
        }
    }
}
