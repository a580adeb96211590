/*
 * Keeps Office 365 discovery data in one shared instance backed by the application cache:
 * construction loads the cached XML into Office365Manager, and save writes that manager's XML
 * back. syncOffice365Data runs the discovery steps in a fixed order through one Office365Sync and
 * saves after each successful step, so results from earlier steps survive a later failure. The
 * fields lastDiscoveryTime and discoveryRunning are shared across calls. The first lets
 * isDiscoveryRun report whether discovery is due, and the second makes an overlapping call to
 * syncOffice365Data return at once. syncOffice365UPN runs only the UPN step and records that it
 * completed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using BelneZo;
using SelvaTor;

namespace FenroNex.AppCode
{
    public class Office365FileStore : Office365Store
    {
        /// <summary>
        /// Created lazily by getInstance; the constructor runs load, so the first access restores
        /// the cached data into Office365Manager.
        /// </summary>
        private static Office365FileStore s_instance = null;
        /// <summary>
        /// DateTime(0) is year 1, so the elapsed time from it is far above 24 hours and
        /// isDiscoveryRun treats discovery as due until a run starts.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);
        private bool discoveryRunning = false;
        /// <summary>
        /// Only syncOffice365UPN sets this; syncOffice365Data does not change it.
        /// </summary>
        private bool discoveredUPN = false;

        public static Office365FileStore getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new Office365FileStore();
            }
            return s_instance;
        }

        private Office365FileStore()
        {
            load();
        }

        public void load()
        {
            try
            {
                // A missing item or a blank value leaves Office365Manager unchanged; any exception
                // from reading or parsing is logged and swallowed, so construction never fails
                // here.
                CacheItem cacheItem = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_OFFICE365_DATA);
                if ((cacheItem != null) && !String.IsNullOrWhiteSpace(cacheItem.Value))
                {
                    Office365Manager.getInstance().parseOffice365Data(cacheItem.Value);
                }
            }
            catch(Exception e)
            {
                LoggerSimple.LogError("CAche", "Failed to load Office 365 cache data", e);
            }
        }

        public void save()
        {
            try
            {
                // An empty serialization returns before the cache is touched, so an existing
                // cached entry is not replaced by empty data.
                String xmlData = Office365Manager.getInstance().toXmlData();
                if (String.IsNullOrWhiteSpace(xmlData))
                {
                    return;
                }
                CacheItem cacheItem = new CacheItem(IdentConstants.CACHED_OFFICE365_DATA, xmlData);
                // The item is added to CacheManager first and then persisted with save; without
                // the second call the new value would stay in memory only.
                CacheManager.getInstance().addCacheItem(cacheItem);
                CacheManager.getInstance().save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Cache", "Failed to save Office 365 cache data", e);
            }
        }

        /// <summary>
        /// Returns true when discovery need not run now. In manual mode it is always true. In auto
        /// mode without a forced run, it is true only if the last start was under 24 hours ago: 10
        /// hours ago gives 10 &lt; 24, so true; after a failure reset, the elapsed time is huge, so
        /// false. A forced run always gives false.
        /// </summary>
        public bool isDiscoveryRun()
        {
            if (!PersistSetting.getInstance().isDiscoveryInAutoMode())
            {
                return true;        //---no need to run when in manual mode
            }

            if (!DiscoveryManager.getInstance().ForceDiscoveryRun)
            {
                return DateTime.Now.Subtract(this.lastDiscoveryTime).TotalHours < 24;
            }
            return false;
        }

        public bool isDiscoveryUPNRun()
        {
            return this.discoveredUPN;
        }
        //---discover UPNs---
        public void syncOffice365UPN()
        {
            Office365Sync sync = new Office365Sync();
            try
            {
                // UPNs are synced and saved before the flag is set, so the flag is true only after
                // both succeed; any exception is rethrown and leaves it unchanged.
                sync.syncUPNs();
                save();
                this.discoveredUPN = true;
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        public IList<String> findOffice365Groups(String gname)
        {
            Office365Sync sync = new Office365Sync();
            return sync.findOffice365Groups(gname);
        }

        /**
         * discover UPNs, account SKUs, retention policies, mailboxes and ActiveSync policies;
         * any failure resets the discovery time so that discovery is retried
         */
        public void syncOffice365Data(bool force)
        {
            // A second call made while a run is active returns without error and without running
            // anything.
            if (discoveryRunning)
            {
                return;
            }

            discoveryRunning = true;
            //---update so that other thread calls wait---
            this.lastDiscoveryTime = DateTime.Now;
            Office365Sync sync = new Office365Sync();

            // Each step has its own try, so a failure stops the later steps. The catch resets the
            // time, clears the running flag and rethrows to the caller.
            try
            {
                sync.syncUPNs();
                save();
            }
            catch(Exception e)
            {
                // Resetting to DateTime(0) makes isDiscoveryRun return false in auto mode, so the
                // next check allows another attempt.
                this.lastDiscoveryTime = new DateTime(0);   //--allow retries to discovery we need these UPN to work
                discoveryRunning = false;
                throw;
            }

            try
            {
                sync.syncAccountSkuId();
                save();
            }
            catch (Exception e)
            {
                this.lastDiscoveryTime = new DateTime(0);      //--retry will be allowed
                discoveryRunning = false;
                throw;
            }

            try
            {
                sync.syncRetentionPOlicies();
                save();
            }
            catch (Exception e)
            {
                this.lastDiscoveryTime = new DateTime(0);      //--retry will be allowed
                discoveryRunning = false;
                throw;
            }


            try
            {
                sync.syncExchangeMailboxes();            
                save();
            }
            catch (Exception e)
            {
                this.lastDiscoveryTime = new DateTime(0);      //--retry will be allowed
                discoveryRunning = false;
                throw;
            }

            // For this last step the flag is cleared in finally, which covers both success and
            // failure.
            try
            {
                sync.syncAsPolicies();
                save();
            }
            catch (Exception e)
            {
                this.lastDiscoveryTime = new DateTime(0);      //--retry will be allowed
                throw;
            }
            finally
            {
                discoveryRunning = false;
            }
        }

        public BackgroundWorker Worker { get; set; }
    }
}
