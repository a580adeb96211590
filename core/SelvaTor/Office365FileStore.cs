/*
 * Keeps the Office 365 directory data held by Office365Manager in a cache entry. The data is
 * loaded when the shared instance is created and written back after each sync step. The sync
 * methods call Office365Sync, save the result and pass failures to the caller. syncOffice365Data
 * runs the steps in sequence and guards against overlapping runs, and isDiscoveryRun uses that
 * run's start time to decide whether another is due.
 */
using BelneZo;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SelvaTor
{
    public class Office365FileStore : Office365Store
    {
        private static Office365FileStore s_instance;

        public static Office365FileStore getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new Office365FileStore();
            }

            return s_instance;
        }

        /// <summary>
        /// Starts at the minimum date, so in auto mode the first check finds no recent run.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);
        private bool discoveryRunning = false;
        /// <summary>
        /// Set only by syncOffice365UPN; syncOffice365Data syncs UPNs too but does not set it. Both
        /// flags live in memory only.
        /// </summary>
        private bool discoveredUPN = false;

        /// <summary>
        /// The cache is read here once; getInstance does not reload it later.
        /// </summary>
        private Office365FileStore() : base()
        {
            load();
        }

        /// <summary>
        /// Read or parse failures are only logged, leaving Office365Manager as it was.
        /// </summary>
        public void load()
        {
            try
            {
                CacheItem o365CacheItem = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_OFFICE365_DATA);

                if (o365CacheItem != null && !String.IsNullOrWhiteSpace(o365CacheItem.Value))
                {
                    Office365Manager.getInstance().parseOffice365Data(o365CacheItem.Value);
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("CAche", "Failed to load Office 365 cache data", e);
            }
        }

        /// <summary>
        /// Replaces the whole office list with the fetched one before saving; errors propagate to
        /// the caller.
        /// </summary>
        public void syncOffice365Offices()
        {
            Office365Sync sync = Office365Sync.getInstance();

            try
            {
                IList<ADOffice> offices = sync.getAllOffices();
                Office365Manager.getInstance().Offices = offices;
                save();
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Blank XML is not written, so an empty manager state never overwrites the cached copy.
        /// Save errors are logged, not thrown, so a sync step still counts as done.
        /// </summary>
        public void save()
        {
            try
            {
                string o365Data = Office365Manager.getInstance().toXmlData();

                if (String.IsNullOrWhiteSpace(o365Data))
                {
                    return;
                }

                var cacheItem = new CacheItem(IdentConstants.CACHED_OFFICE365_DATA, o365Data);
                CacheManager.getInstance().addCacheItem(cacheItem);
                CacheManager.getInstance().save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("CAche", "Failed to save Office 365 cache data", e);
            }
        }

        /// <summary>
        /// Returns true when no run is due. It is always true outside auto mode and false when a
        /// forced run is requested. Otherwise it is true if the last run started under 24 hours
        /// ago: for a run started at 10:00, a check at 09:00 next day gives 23 hours, so true.
        /// </summary>
        public bool isDiscoveryRun()
        {
            if (!PersistSetting.getInstance().isDiscoveryInAutoMode())
            {
                return true;
            }

            if (DiscoveryManager.getInstance().ForceDiscoveryRun)
            {
                return false;
            }

            return (DateTime.Now.Subtract(this.lastDiscoveryTime).TotalHours < 24);
        }

        public bool isDiscoveryUPNRun()
        {
            return this.discoveredUPN;
        }

        public void syncOffice365UPN()
        {
            Office365Sync sync = Office365Sync.getInstance();

            try
            {
                sync.syncUPNs();
                save();

                this.discoveredUPN = true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void syncOffice365Sku()
        {
            Office365Sync sync = Office365Sync.getInstance();

            try
            {
                sync.syncAccountSkuId();
                save();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public IList<string> findOffice365Groups(string gname)
        {
            Office365Sync sync = Office365Sync.getInstance();
            return sync.findOffice365Groups(gname);
        }

        /// <summary>
        /// Each step is saved straight after it succeeds, so data from earlier steps survives a
        /// later failure, and the first failure ends the run. The force flag is not read here. The
        /// running flag is cleared when a step fails or the last step ends, so the guard covers
        /// the whole run.
        /// </summary>
        public void syncOffice365Data(bool force)
        {
            // A call made while a run is in progress returns at once without syncing or throwing.
            if (this.discoveryRunning)
                return;

            this.discoveryRunning = true;
            // The time is taken before any step, so a run that fails still counts as recent for
            // the next 24 hours.
            this.lastDiscoveryTime = DateTime.Now;

            Office365Sync sync = Office365Sync.getInstance();

            try
            {
                sync.syncUPNs();
                save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Office365", "UPN sync failed", e);
                this.discoveryRunning = false;
                throw;
            }

            try
            {
                sync.syncAccountSkuId();
                save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Office365", "Accound sku id sync failed", e);
                this.discoveryRunning = false;
                throw;
            }

            try
            {
                sync.syncRetentionPOlicies();
                save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Office365", "Retention policy sync failed", e);
                this.discoveryRunning = false;
                throw;
            }

            try
            {
                sync.syncExchangeMailboxes();
                save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Office365", "Exchange mailbox sync failed", e);
                this.discoveryRunning = false;
                throw;
            }

            try
            {
                sync.syncAsPolicies();
                save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Office365", "AS policy sync failed", e);
                throw;
            }
            finally
            {
                this.discoveryRunning = false;
            }
        }

        public BackgroundWorker Worker { get; set; }
    }
}
