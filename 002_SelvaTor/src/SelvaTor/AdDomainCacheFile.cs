/*
 * Keeps one cache handler per domain name, created lazily by getInstance and held in a static map.
 * Each import method pulls directory data through an AdDomainDataRetriever into the handler's
 * AdDomainConfig, writes it as XML strings into CacheManager items, saves, and stamps
 * lastDiscoveryTime. On failure it logs the error and rethrows. The getter methods read those
 * items back and parse the XML into lists or objects. Progress messages raised by the retriever
 * are passed on to an optional BackgroundWorker.
 */
namespace SelvaTor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.DirectoryServices.ActiveDirectory;
    using System.Linq;
    using System.Xml.Linq;
    /// <summary>
    /// Used to implement a Singleton role
    /// </summary>
    public class AdDomainCacheFile : AdDomainCacheStore
    {
        /// <summary>
        /// Holds one handler per domain key; getInstance fills it on demand and nothing here
        /// removes entries. The default string comparer is case-sensitive, so "corp" and "CORP" get
        /// separate handlers.
        /// </summary>
        private static SortedList<string, AdDomainCacheFile> s_instanceMap = new SortedList<string, AdDomainCacheFile>();
        private AdDomainDataRetriever dataRetriever;

        public AdDomainConfig DomainConfig { get; set; }

        public BackgroundWorker Worker { get; set; }

        /// <summary>
        /// Starts at DateTime.MinValue, so isDiscoveryRun returns false until an import has
        /// succeeded.
        /// </summary>
        DateTime lastDiscoveryTime = new DateTime(0);

        /// <summary>
        /// Private, so instances come only from getInstance. The retriever shares this handler's
        /// DomainConfig, and the listener is attached before any import so its messages can reach
        /// Worker.
        /// </summary>
        private AdDomainCacheFile( string domain)
        {
            LoggerSimple.LogInfo("Creating cache handler for domain: " + domain);
            
            this.DomainConfig = new AdDomainConfig();
            this.DomainConfig.ConfiguredName = domain;
            this.dataRetriever = new AdDomainDataRetriever(this.DomainConfig);
            this.dataRetriever.DataListener += new AdDataUpdateListener(dataRetriever_DataListener);
        }

        public static AdDomainCacheFile getInstance()
        {
            // Uses the work domain from AdDomainManager as the map key.
            return AdDomainCacheFile.getInstance(AdDomainManager.getInstance().WorkDomain);
        }

        public static AdDomainCacheFile getInstance(string domain)
        {
            // Calling getInstance("x") twice returns the same object; the first call builds it.
            if (! s_instanceMap.ContainsKey(domain))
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
                // Set before retrieval, so it stays true even if the import then throws.
                this.DiscoveredUpnSuffixes = true;

                this.dataRetriever.importUpnSuffixes();



                // Each suffix becomes one child element; ["a.com","b.com"] yields a root with two
                // children.
                CacheItem item = new CacheItem(IdentConstants.CACHED_UPNS, upnsToXmlString(this.DomainConfig.UpnSuffixes.ToList<string>()));
                CacheManager.getInstance().addCacheItem(item);
                CacheManager.getInstance().save();
                // Stamped only after the cache has been saved, so a failed import leaves the
                // previous time.
                this.lastDiscoveryTime = DateTime.Now;
            }
            catch (Exception exc)
            {
                LoggerSimple.LogError("Discovery", "Failed to discover UPN suffixes", exc);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

            
        }

        public bool DiscoveredCompanies { get; set; }

        public void importCompanies()
        {
            try
            {
                this.DiscoveredCompanies = true;

                this.dataRetriever.importCompanies();



                // Companies are written with the UPN element names, but getCachedCompanies reads
                // every child regardless of its name.
                CacheItem item = new CacheItem(IdentConstants.CACHED_COMPANIES, upnsToXmlString(this.DomainConfig.Companies.ToList<string>()));
                CacheManager.getInstance().addCacheItem(item);
                CacheManager.getInstance().save();
                this.lastDiscoveryTime = DateTime.Now;
            }
            catch (Exception exc)
            {
                LoggerSimple.LogError("Discovery", "Failed to discover companies", exc);
                throw;
            }


        }


       

        /// <summary>
        /// An empty list yields an empty root element, which the getters parse back into an empty
        /// list.
        /// </summary>
        string upnsToXmlString(IList<string> upns)
        {
            XElement element = new XElement(IdentConstants.CACHED_UPNS);

            foreach (string item in upns)
            {
                element.Add(new XElement(IdentConstants.CACHED_UPN, item));
            }

            return element.ToString();
        }

        /// <summary>
        /// Returns an empty list, not null, when nothing is cached.
        /// </summary>
        public IList<string> getCachedUpnSuffixes()
        {
            IList<string> upns = new List<string>();
            CacheItem item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_UPNS);

            if (item != null)
            {
                string value = item.getValue();

                // XElement.Parse throws XmlException if the stored value is not well-formed XML.
                XElement element = XElement.Parse(value);



                foreach (XElement upnel in element.Elements())
                {
                    // The explicit string cast takes the element's text content.
                    upns.Add((string)upnel);
                }
            }

            return upns;
        }

        public bool DiscoveredOus { get; set; }

        public void importAllOus()
        {
            LoggerSimple.LogDebug("Start to retrieve OUs from AD environment");

            try
            {
                this.DiscoveredOus = true;

                this.dataRetriever.importOUS();

                // The OU tree is serialized through its own toXml, and getCahcedOus reads it back
                // with AdOuOrContainer.fromXml.
                CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_OUS, this.DomainConfig.OrgUnitsOrContainer.toXml().ToString());
                CacheManager.getInstance().save();
                this.lastDiscoveryTime = DateTime.Now;
            }
            catch (Exception exc)
            {
                LoggerSimple.LogError("Discovery", "Failed to discover OUs", exc);
                throw;
            }
        }

        /// <summary>
        /// Reports a fixed 50 percent with the message as user state. The worker needs
        /// WorkerReportsProgress enabled, or ReportProgress throws InvalidOperationException.
        /// </summary>
        void dataRetriever_DataListener(object sender, string e)
        {
            if (this.Worker != null)
            {
                this.Worker.ReportProgress(50, e);
            }
        }

        /// <summary>
        /// Returns null when nothing is cached, unlike the list getters, which return an empty
        /// list.
        /// </summary>
        public AdOuOrContainer getCahcedOus()
        {
            CacheItem item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_OUS);
            if (item == null)
            {
                return null;
            }

            XElement element = XElement.Parse(item.Value);



            return AdOuOrContainer.fromXml(element);
        }

        /// <summary>
        /// Static: the domain list is a single cache item, not one per handler, and it is null when
        /// absent.
        /// </summary>
        public static IList<string> getDomains()
        {
            CacheItem item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_DOMAINS);
            if (item == null)
            {
                return null;
            }

            return AdDomainCacheFile.parseCachedListVale(item.Value);
        }

        /// <summary>
        /// True only when discovery is not forced and the last successful import was under 24 hours
        /// ago. For example, an import at 09:00 checked at 20:00 gives 11 hours, so the result is
        /// true. With ForceDiscoveryRun set, it is always false.
        /// </summary>
        public bool isDiscoveryRun()
        {
            if (!DiscoveryManager.getInstance().ForceDiscoveryRun)
            {
                TimeSpan span = DateTime.Now.Subtract(this.lastDiscoveryTime);

                if (span.TotalHours < 24)
                {
                    return true;
                }
            }

            return false;
        }

        public bool DiscoveredUsers { get; set; }

        /// <summary>
        /// One user import refreshes three cache items at once: companies, departments and offices.
        /// All three come from the DomainConfig lists that the retriever fills.
        /// </summary>
        internal void importUsers(string contextUrl)
        {
            try
            {
                this.DiscoveredUsers = true;

                this.dataRetriever.importUsers(contextUrl);


                // The root element name is the child name plus "s", as built by listToXmlString.
                CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_COMPANIES, listToXmlString(this.DomainConfig.Companies.ToList<string>(),IdentConstants.CACHED_COMPANY));

                CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_DEPARTMENTS, listToXmlString(this.DomainConfig.Departments.ToList<string>(),IdentConstants.CACHED_DEPARTMENT));

                CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_OFFICES, AdUtil.officesToXmlString(this.DomainConfig.Offices.ToList<ADOffice>()));
                CacheManager.getInstance().save();
                this.lastDiscoveryTime = DateTime.Now;
            }
            catch (Exception exc)
            {
                LoggerSimple.LogError("Discovery", "Failed to import users", exc);
                throw;
            }

            
        }

        /// <summary>
        /// Returns null when nothing is cached; otherwise parsing is left to AdUtil.
        /// </summary>
        public IList<ADOffice> getCachedOffices()
        {
            CacheItem item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_OFFICES);


            if (item != null)
            {
                return AdUtil.parseOfficeData(item.Value);

            }

            return null;
        }

        /// <summary>
        /// Wraps each string in an element named cname under a root named cname plus "s".
        /// </summary>
        static string listToXmlString(IList<string> deps, string cname)
        {
            XElement element = new XElement(cname + "s");

            foreach (string item in deps)
            {
                element.Add(new XElement(cname, item));
            }

            return element.ToString();
        }
        
        /// <summary>
        /// Copies the parsed values into a new list, which is empty when nothing is cached.
        /// </summary>
        public IList<string> getCachedDepartments()
        {
            IList<string> deps = new List<string>();
            CacheItem item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_DEPARTMENTS);

            if (item != null)
            {
                IList<string> cdeps = this.parseCacheDepartmentsValue(item.Value);

                foreach (string dep in cdeps)
                {
                    deps.Add(dep);
                }
            }

            return deps;
        }

        private IList<string> parseCacheDepartmentsValue(string p)
        {
            IList<string> output = new List<string>();
            XElement element = XElement.Parse(p);

            foreach (XElement companyel in element.Elements())
            {
                output.Add((string)companyel);
            }
            return output;
        }

        public IList<string> getCachedCompanies()
        {
            IList<string> comps = new List<string>();
            CacheItem item = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_COMPANIES);
            
            if (item != null)
            {
                IList<string> ccomps = AdDomainCacheFile.parseCachedListVale(item.getValue());

                foreach (string comp in ccomps)
                {
                    comps.Add(comp);
                }
            }

            return comps;
        }

        /// <summary>
        /// Reads the text of every direct child, whatever its name, so it can read lists written by
        /// either serializer.
        /// </summary>
        private static  IList<string> parseCachedListVale(string p)
        {
            IList<string> output = new List<string>();
            XElement element = XElement.Parse(p);

            foreach (XElement companyel in element.Elements())
            {
                output.Add((string)companyel);
            }
            return output;
        }

        /// <summary>
        /// Enumerates the domains of the forest this machine belongs to. GetCurrentForest throws if
        /// that forest cannot be reached, and the using block disposes the Forest.
        /// </summary>
        public static void importDomains()
        {
            IList<string> domains = new List<string>();
            using (Forest currentForest = Forest.GetCurrentForest())
            {
                foreach (Domain d in currentForest.Domains)
                {
                    domains.Add(d.Name);
                }
            }

            CacheManager.getInstance().addCacheItem(IdentConstants.CACHED_DOMAINS, listToXmlString(domains,IdentConstants.CACHED_DOMAIN));
        }

        /// <summary>
        /// Delegates to the retriever, which works on this handler's DomainConfig.
        /// </summary>
        internal void refreshUnixMaxUID()
        {
            this.dataRetriever.refreshUnixAttributes();
        }

        /// <summary>
        /// Updates every NIS entry whose name exactly equals nisdomain; if none matches, nothing is
        /// changed.
        /// </summary>
        internal void updateNisMaxUid(string nisdomain, int newMaxUid)
        {
            foreach (NISDomainData niscfg in this.DomainConfig.NisDomains)
            {
                if (niscfg.NisDomainName == nisdomain)
                {
                    this.dataRetriever.updateNisMaxUid(niscfg, newMaxUid);
                }
            }
        }
    }
}
