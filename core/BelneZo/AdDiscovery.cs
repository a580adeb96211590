/*
 * Runs background Active Directory discovery as a single shared instance. start launches one
 * supervisor thread. On each update interval, that thread reads the configured domains from
 * AdDomainManager and starts one long-lived thread for each domain name it has not seen before. It
 * also starts a single Exchange thread once AdExchangeManager has a server name. Each domain
 * thread alternates full syncs (UPN suffixes, OUs, groups, users) with lighter user-only updates,
 * and all loops share ShouldRunDiscovery and the two intervals read in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelvaTor;
using ZNLogManager;

namespace BelneZo
{
    /// <summary>
    /// This class provide functions for retrieving AD data: domains, UPN, OU, user, group
    /// </summary>
    public class AdDiscovery
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(AdDiscovery));

        private static AdDiscovery s_instance;
        /// <summary>
        /// Shared stop flag for every loop in this class; clearing it does not wake a sleeping
        /// thread, so each loop ends only after its current sleep.
        /// </summary>
        public bool ShouldRunDiscovery { get; set; }
        /// <summary>
        /// A domain thread runs a full sync once more than this many seconds have passed since its
        /// last one; the default is one day.
        /// </summary>
        private long discoveryFullSyncInterval = 3600 * 24; // in seconds
        /// <summary>
        /// Also the sleep between passes of every loop, so a full-sync interval shorter than this
        /// still waits at least one sleep.
        /// </summary>
        private long discoveryUpdateSyncInterval = 300; // What time interval to sync AD discovery data
        private Thread exchangeDiscoveryThread;
        private Thread disThread;
        /// <summary>
        /// Keyed by domain ConfiguredName and touched only by the supervisor thread; entries are
        /// added but never removed, so each domain gets at most one thread for the life of this
        /// instance.
        /// </summary>
        IDictionary<string, Thread> domainDiscoveryThreads = new SortedList<string, Thread>();

        private AdDiscovery()
        {
            ShouldRunDiscovery = true;

            // A value that is not an integer makes int.Parse throw, and the exception escapes the
            // constructor and getInstance.
            String syncInterval = System.Configuration.ConfigurationManager.AppSettings["AdDiscoveryFullSyncIntervalInSeconds"];
            if (!string.IsNullOrEmpty(syncInterval))
            {
                discoveryFullSyncInterval = int.Parse(syncInterval);
            }
            logger.Info("Discovery: Sync AD data every " + discoveryFullSyncInterval + " seconds");

            syncInterval = System.Configuration.ConfigurationManager.AppSettings["AdDiscoveryUpdateSyncIntervalInSeconds"];
            if (!string.IsNullOrEmpty(syncInterval))
            {
                discoveryUpdateSyncInterval = int.Parse(syncInterval);
            }
            logger.Info("Discovery: Update AD discovery every " + discoveryUpdateSyncInterval + " seconds");
        }

        private Object disLock = new Object();
        /// <summary>
        /// The lock and null check allow only one supervisor thread, and disThread is never reset,
        /// so later calls return at once even after the loops have stopped.
        /// </summary>
        public void start()
        {
            lock (disLock)
            {
                if (disThread != null)
                {
                    return;
                }
                disThread = new Thread(start0);
                disThread.Start();
            }

        }

        private void start0(object param)
        {
            logger.Debug("Starting AD discovery");

            AdDomainManager mgr = AdDomainManager.getInstance();
            while (ShouldRunDiscovery)
            {
                IList<AdDomainConfig> domains = mgr.getDomains();
                foreach (AdDomainConfig domainConfig in domains)
                {
                    // Domains that already have a thread are skipped, so a domain added to
                    // configuration later is picked up on the next pass.
                    if (!domainDiscoveryThreads.ContainsKey(domainConfig.ConfiguredName))
                    {
                        try
                        {
                            Thread domainDiscoveryThread = new Thread(doDiscovery);
                            logger.Info("Starting AD discovery thread for domain: " + domainConfig.ConfiguredName);
                            // The thread is registered before Start, so a domain whose Start
                            // throws still counts as handled and is not retried.
                            domainDiscoveryThreads[domainConfig.ConfiguredName] = domainDiscoveryThread;
                            domainDiscoveryThread.Start(domainConfig);
                        }
                        catch (Exception ex)
                        {
                            logger.Error("AD discovery failed for domain: " + domainConfig.ConfiguredName, ex);
                        }
                    }
                }

                // The Exchange thread is created once, and only after a non-blank server name is
                // configured; until then this check repeats on every pass.
                if( AdExchangeManager.getInstance().ExchangeServerConfig!=null && !string.IsNullOrWhiteSpace(AdExchangeManager.getInstance().ExchangeServerConfig.ServerName)) { 
                    try {
                        if (exchangeDiscoveryThread == null)
                        {
                            exchangeDiscoveryThread = new Thread(doExDiscovery);
                            exchangeDiscoveryThread.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Exchange discovery failed", ex);
                    }
                }

                Thread.Sleep(TimeSpan.FromSeconds(discoveryUpdateSyncInterval));
            }
        }

        private void doExDiscovery(object param)
        {
            logger.Debug("Starting Exchange discovery");
            AdExchangeSync sync = new AdExchangeSync();
            // Each pass re-reads servers from AD and refreshes every Exchange list. A pass that
            // throws out of synExchangeConfig1 is logged and the next pass runs after the interval.
            while (ShouldRunDiscovery)
            {
                try
                {
                    sync.synExchangeConfig1();
                }
                catch (Exception ex)
                {
                    logger.Error("Exchange discovery failed", ex);
                }
                Thread.Sleep(TimeSpan.FromSeconds(discoveryUpdateSyncInterval));
            }
        }

        private void doDiscovery(object param)
        {
            AdDomainConfig domainConfig = (AdDomainConfig)param;

            logger.Info("Running AD discovery for domain: " + domainConfig.ToString());
            // Year-one start values make the first pass a full sync.
            DateTime lastFullSyncTime = new DateTime(0);
            DateTime lastUpdateSyncTime = new DateTime(0);
            AdDomainDataRetriever retriever = new AdDomainDataRetriever(domainConfig);
            while (ShouldRunDiscovery)
            {
                try
                {
                // With defaults (full 86400, update 300): the first pass does a full sync. The
                // next pass, about 300 seconds later, finds the update timestamp still at its
                // start value and runs a user update. Later passes update whenever more than 300
                // seconds have passed, until a day is up and a full sync takes that pass instead.
                if (DateTime.Now.Subtract(lastFullSyncTime).TotalSeconds > discoveryFullSyncInterval)
                {
                    // The timestamp is set before the sync, so a failing full sync is not retried
                    // for a whole interval; update passes run meanwhile.
                    lastFullSyncTime = DateTime.Now;
                    doFullDomainSync(retriever);
                }
                else if (DateTime.Now.Subtract(lastUpdateSyncTime).TotalSeconds > discoveryUpdateSyncInterval)
                {
                    lastUpdateSyncTime = DateTime.Now;
                    doUpddateDomainSync(retriever);
                }
                }
                catch (Exception ex)
                {
                    logger.Error("AD discovery failed for domain: " + domainConfig.ConfiguredName, ex);
                }
                
                Thread.Sleep(TimeSpan.FromSeconds(discoveryUpdateSyncInterval));
            }
        }

        private void doUpddateDomainSync(AdDomainDataRetriever addata)
        {
            logger.Info("Discover is updating domain: " + addata.DomainConfig.ToString());
            addata.syncDomainUsers();
        }

        /// <summary>
        /// Each import on the retriever is followed by the matching save through AdDomainManager.
        /// The order is UPN suffixes with the domain config, then OUs, groups and users. An
        /// exception stops the remaining steps and is logged by doDiscovery.
        /// </summary>
        private void doFullDomainSync(AdDomainDataRetriever addata)
        {
            logger.Info("Discovery is doing full sync of  domain: " + addata.DomainConfig.ToString());
            AdDomainManager mgr = AdDomainManager.getInstance();
            addata.importUpnSuffixes();
            mgr.addOrUpdateDomainConfig(addata.DomainConfig);
            addata.importOUS();
            mgr.saveDomainOUs(addata.DomainConfig);
            addata.importGroups();
            mgr.saveDomainGroups(addata.DomainConfig);
            addata.importUsers(null);
            mgr.saveDomainUsers(addata.DomainConfig);
        }

        public static AdDiscovery getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new AdDiscovery();
            }
            return s_instance;
        }



    }
}
