/*
 * Keeps one cache handler per domain name and fills its domain config with directory data through
 * a retriever. Each import writes the results as XML strings into cache items and saves them
 * through CacheManager. Each import sets its Discovered flag before retrieving. It records the
 * time only after the save succeeds, and logs and rethrows on failure. The getters read the cache
 * items back and parse them into lists or objects. Progress messages from the retriever are passed
 * to an optional BackgroundWorker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Xml.Linq;

namespace SelvaTor
{
    public partial class AdDomainCacheFile : AdDomainCacheStore
    {
        /// <summary>
        /// Built with the same DomainConfig instance, so its imports fill the collections that the
        /// import methods then serialize.
        /// </summary>
        private AdDomainDataRetriever dataRetriever;
        public AdDomainConfig DomainConfig { get; set; }
        /// <summary>
        /// Set only after an import and its save both succeed, so a failed import leaves the
        /// previous time in place.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);

        /// <summary>
        /// Optional; while null, progress messages from the retriever are dropped.
        /// </summary>
        public BackgroundWorker Worker { get; set; }

        /// <summary>
        /// Handlers are keyed by domain name with the default string comparer, which is
        /// case-sensitive, so "Corp" and "corp" get separate handlers.
        /// </summary>
        private static SortedList<string, AdDomainCacheFile> s_instanceMap = new SortedList<string, AdDomainCacheFile>();
        /// <summary>
        /// Private, so handlers come only from getInstance. The listener is subscribed here, so
        /// progress flows from the first import on.
        /// </summary>
        private AdDomainCacheFile(string domain)
        {
            LoggerSimple.LogInfo("Creating cache handler for domain: " + domain);
            DomainConfig = new AdDomainConfig();
            DomainConfig.ConfiguredName = domain;
            dataRetriever = new AdDomainDataRetriever(DomainConfig);
            dataRetriever.DataListener += new AdDataUpdateListener(dataRetriever_DataListener);
        }
        public static AdDomainCacheFile getInstance()
        {
            // Resolves the current work domain from AdDomainManager, which may be null and then
            // maps to the shared default key.
            return getInstance(AdDomainManager.getInstance().WorkDomain);
        }
        public static AdDomainCacheFile getInstance(string domain)
        {
            // A null name maps to one shared key, and that key also becomes the handler's
            // ConfiguredName.
            if (domain == null)
                domain = "__default";
            if (!s_instanceMap.ContainsKey(domain))
            {
                s_instanceMap[domain] = new AdDomainCacheFile(domain);
            }
            return s_instanceMap[domain];
        }
        public bool DiscoveredUpnSuffixes { get; set; }

        public void importUpnSuffixes()
        {
            try
            {
                // The flag is set before retrieval, so it stays true even when the import throws.
                DiscoveredUpnSuffixes = true;
                dataRetriever.importUpnSuffixes();
                //Save
                CacheItem ci = new CacheItem(IdentConstants.CACHED_UPNS, upnsToXmlString(DomainConfig.UpnSuffixes.ToList()));
                CacheManager.getInstance().addCacheItem(ci);
                CacheManager.getInstance().save();
                lastDiscoveryTime = DateTime.Now;
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Discovery", "Failed to discover UPN suffixes", e);
                // The bare throw keeps the original stack trace for the caller after logging.
                throw;
            }
        }

        public bool DiscoveredCompanies { get; set; }

        public void importCompanies()
        {
            try
            {
                DiscoveredCompanies = true;
                dataRetriever.importCompanies();
                // Save
                CacheItem ci = new CacheItem(IdentConstants.CACHED_COMPANIES, upnsToXmlString(DomainConfig.Companies.ToList()));
                CacheManager.getInstance().addCacheItem(ci);
                CacheManager.getInstance().save();
                lastDiscoveryTime = DateTime.Now;
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Discovery", "Failed to discover companies", e);
                throw;
            }
        }

        private string upnsToXmlString(IList<string> upns)
        {
            XElement xe = new XElement(IdentConstants.CACHED_UPNS);
            foreach (string upn in upns)
            {
                xe.Add(new XElement(IdentConstants.CACHED_UPN, upn));
            }
            return xe.ToString();
        }

        public IList<string> getCachedUpnSuffixes()
        {
            // Returns an empty list, not null, when nothing is cached.
            IList<string> ret = new List<string>();
            CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_UPNS);
            if (ci != null)
            {
                // Takes the text of each direct child and ignores element names. An empty root
                // yields an empty list.
                foreach (XElement x in XElement.Parse(ci.getValue()).Elements())
                {
                    ret.Add((string)x);
                }
            }
            return ret;
        }

        public bool DiscoveredOus { get; set; }

        public void importAllOus()
        {
            LoggerSimple.LogDebug("Start to retrieve OUs from AD environment");
            try
            {
                DiscoveredOus = true;
                dataRetriever.importOUS();
                //Save
                CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_OUS, DomainConfig.OrgUnitsOrContainer.toXml().ToString());
                CacheManager.getInstance().save();
                lastDiscoveryTime = DateTime.Now;
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Discovery", "Failed to discover OUs", e);
                throw;
            }
        }

        /// <summary>
        /// Reports a fixed 50 percent with the message as the user state.
        /// BackgroundWorker.ReportProgress throws if the worker does not have WorkerReportsProgress
        /// enabled.
        /// </summary>
        void dataRetriever_DataListener(object sender, string e)
        {
            if (Worker != null)
                Worker.ReportProgress(50, e);
        }
        /// <summary>
        /// Returns null when no OUs are cached, unlike the list getters, which return empty lists.
        /// </summary>
        public AdOuOrContainer getCahcedOus()
        {
            CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_OUS);
            if (ci == null)
                return null;
            return AdOuOrContainer.fromXml(XElement.Parse(ci.Value));
        }
        /// <summary>
        /// Static because the domain list comes from the forest, not from one handler. Returns null
        /// when importDomains has not stored a list.
        /// </summary>
        public static IList<string> getDomains()
        {
            CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_DOMAINS);
            if (ci == null)
                return null;
            XElement xe = XElement.Parse(ci.Value);
            return parseCachedListVale(ci.Value);
        }

        /// <summary>
        /// True when no run is forced and an import completed less than 24 hours ago.
        /// lastDiscoveryTime starts at tick zero, so this returns false until an import completes.
        /// </summary>
        public bool isDiscoveryRun()
        {
            if( DiscoveryManager.getInstance().ForceDiscoveryRun)
            {
                return false;
            }
            // For an import at 09:00, this is true until 08:59 the next day and false from 09:00
            // on.
            return ((DateTime.Now.Subtract(lastDiscoveryTime).TotalHours < 24));
        }

        public bool DiscoveredUsers { get; set; }

        /// <summary>
        /// contextUrl is passed straight to the retriever. Companies, departments and offices
        /// collected during the user import are then stored together and saved once.
        /// </summary>
        public void importUsers(string contextUrl)
        {
            try
            {
                DiscoveredUsers = true;

                dataRetriever.importUsers(contextUrl);
                // Save data
                CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_COMPANIES, listToXmlString(DomainConfig.Companies.ToList(), IdentConstants.CACHED_COMPANY));
                CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_DEPARTMENTS, listToXmlString(DomainConfig.Departments.ToList(), IdentConstants.CACHED_DEPARTMENT));
                // Office serialization belongs to AdUtil and pairs with AdUtil.parseOfficeData in
                // getCachedOffices.
                CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_OFFICES, AdUtil.officesToXmlString(DomainConfig.Offices.ToList()));
                CacheManager.getInstance().save();
                lastDiscoveryTime = DateTime.Now;
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Discovery", "Failed to import users", e);
                throw;
            }
        }

        /// <summary>
        /// Returns null when no offices are cached.
        /// </summary>
        public IList<ADOffice> getCachedOffices()
        {
            CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_OFFICES);
            if (ci != null)
            {
                return AdUtil.parseOfficeData(ci.Value);
            }
            return null;
        }

        private static string listToXmlString(IList<string> deps, string cname)
        {
            // The root name is cname plus "s": cname "item" gives a root "items" with one "item"
            // child per entry.
            XElement xe = new XElement(cname + "s");
            foreach (string dep in deps)
            {
                xe.Add(new XElement(cname, dep));
            }
            return xe.ToString();
        }

        /// <summary>
        /// Copies the parsed values into a new list and returns an empty list when nothing is
        /// cached.
        /// </summary>
        public IList<string> getCachedDepartments()
        {
            IList<string> ret = new List<string>();
            CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_DEPARTMENTS);
            if (ci != null)
            {
                foreach (string val in parseCacheDepartmentsValue(ci.Value))
                {
                    ret.Add(val);
                }
            }
            return ret;
        }

        private IList<string> parseCacheDepartmentsValue(string p)
        {
            IList<string> ret = new List<string>();
            foreach (XElement x in XElement.Parse(p).Elements())
            {
                ret.Add((string)x);
            }
            return ret;
        }

        public IList<string> getCachedCompanies()
        {
            IList<string> ret = new List<string>();
            CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_COMPANIES);
            if (ci != null)
            {
                foreach (string val in parseCachedListVale(ci.getValue()))
                {
                    ret.Add(val);
                }
            }
            return ret;
        }

        private static IList<string> parseCachedListVale(string p)
        {
            IList<string> ret = new List<string>();
            foreach (XElement x in XElement.Parse(p).Elements())
            {
                ret.Add((string)x);
            }
            return ret;
        }

        /// <summary>
        /// Lists every domain of the current forest. The forest object is disposed by the using
        /// block. No save() is called here, unlike the instance imports.
        /// </summary>
        public static void importDomains()
        {
            IList<string> domains = new List<string>();
            using (var forest = Forest.GetCurrentForest())
            {
                foreach (Domain d in forest.Domains)
                {
                    domains.Add(d.Name);
                }
            }
            CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_DOMAINS, listToXmlString(domains, IdentConstants.CACHED_DOMAIN));
        }

        public void refreshUnixMaxUID()
        {
            dataRetriever.refreshUnixAttributes();
        }

        /// <summary>
        /// Compares names exactly and case-sensitively. Every matching NIS domain entry is updated,
        /// and no match does nothing.
        /// </summary>
        public void updateNisMaxUid(string nisdomain, int newMaxUid)
        {
            foreach(var x in DomainConfig.NisDomains)
            {
                if( x.NisDomainName == nisdomain )
                {
                    dataRetriever.updateNisMaxUid(x, newMaxUid);
                }
            }
        }
    }
}
