/*
 * Keeps the Lync configuration held by AdLyncManager in step with the shared cache and with fresh
 * syncs from the server. Building the single lazily created instance loads any cached
 * configuration into AdLyncManager. Each sync method refreshes part or all of that configuration
 * through AdLyncSync and then writes all of it back through save. Every sync method catches and
 * logs its own exceptions, so callers get no error signal.
 */
using System;

using System.Management.Automation;
using System.Management.Automation.Runspaces;


namespace SelvaTor
{
    /// <summary>
    /// Handles reading and writing the config cache to a file on disk
    /// </summary>
    public class AdLyncCacheFile : BelneZo.LyncCacheStore
    {
        private static AdLyncCacheFile s_instance = null;

        public static AdLyncCacheFile getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new AdLyncCacheFile();
            }
            return s_instance;
        }


        /// <summary>
        /// Zero ticks is the first moment of year 1, so the 24-hour check in isDiscoveryRun fails
        /// on the first sync of each instance and a full sync runs. The value is held only in
        /// memory.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);

        private AdLyncCacheFile() : base()
        {
            load();
        }

        public void load()
        {

            // With no cached entry, AdLyncManager is left untouched.
            CacheItem cacheItem = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_LYNC_CONFIG);
            if (cacheItem != null)
            {
                BelneZo.AdLyncManager.getInstance().parseLyncData(cacheItem.Value);
            }

        }

        public void save()
        {
            // Serialises the whole AdLyncManager state, so each partial sync below also writes
            // back the parts it did not refresh.
            CacheItem cacheItem = new CacheItem(IdentConstants.CACHED_LYNC_CONFIG, BelneZo.AdLyncManager.getInstance().ToXmlString());
            CacheManager.getInstance().addCacheItem(cacheItem);
            CacheManager.getInstance().save();

        }


        public bool isDiscoveryRun()
        {
            // True means a full sync ran less than 24 hours ago and no forced run is requested, so
            // synClyncData skips: a sync 23 hours ago gives true, one 25 hours ago gives false.
            return (DiscoveryManager.getInstance().ForceDiscoveryRun == false && DateTime.Now.Subtract(lastDiscoveryTime).TotalHours < 24);
        }

        public void synClyncData()
        {
            try
            {
                if (isDiscoveryRun() == true)
                {
                    return;
                }
                // The time is stamped before the sync runs, so a sync that throws still counts as
                // recent and is not retried within 24 hours unless ForceDiscoveryRun is set.
                lastDiscoveryTime = DateTime.Now;
                BelneZo.AdLyncSync adLyncSync = new BelneZo.AdLyncSync();

                adLyncSync.synLyncConfig();
                save();
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to sync Lync data", ex);
            }


        }

        public void syncLyncCSPoolData()
        {
            try
            {
                BelneZo.AdLyncSync adLyncSync = new BelneZo.AdLyncSync();
                adLyncSync.synLyncCSPool();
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
                // These single-item syncs bypass the 24-hour check and replace just one collection
                // on AdLyncManager with the result for the given cmdlet name.
                BelneZo.AdLyncManager.getInstance().CsConferencingPolicies = new BelneZo.AdLyncSync().synLyncDataByIdentity("Get-CsConferencingPolicy");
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
                BelneZo.AdLyncManager.getInstance().CsSipDomains = new BelneZo.AdLyncSync().synLyncDataByIdentity("Get-CsSipDomain");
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
                BelneZo.AdLyncManager.getInstance().CsExternalAccessPolicies = new BelneZo.AdLyncSync().synLyncDataByIdentity("Get-CsExternalAccessPolicy");
                save();
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to sync Lync external access policy", ex);
            }

        }



    }
}
