/*
 * Keeps one in-memory string cache per domain, each backed by an XML file under the application's
 * data folder. getInstance creates a domain's manager on the first request, and creating it loads
 * the file at once; later calls return the same object. The parameterless getInstance uses
 * WorkDomain, or global when none is set. Items stay in memory by name until save rewrites the
 * whole file from CacheItem.toXml, and load reads that format back. Load and save failures are
 * logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace SelvaTor
{
    public class CacheManager
    {
        /// <summary>
        /// One manager per domain key; the map is static, so instances live for the whole process.
        /// </summary>
        private static SortedList<string, CacheManager> s_instanceMap = new SortedList<string, CacheManager>();
        private SortedList<string, CacheItem> cacheItems = new SortedList<string, CacheItem>();
        private string currentDomain = null;
        private CacheManager(string domain)
        {
            try
            {
                currentDomain = domain;
                LoggerSimple.LogInfo("Creating cache manager for domain: " + domain);
               
                load();
            }
            catch (Exception err)
            {
                LoggerSimple.LogError("Failed to create directory for local cache: " + err.Message);
            }
        }

        public static CacheManager getInstance(string domain)
        {

            if (!s_instanceMap.ContainsKey(domain))
            {
                s_instanceMap[domain] = new CacheManager(domain);
            }
            return s_instanceMap[domain];
        }


        public static CacheManager getInstance()
        {
            return getInstance(AdDomainManager.getInstance().WorkDomain == null ? "global" : AdDomainManager.getInstance().WorkDomain);
        }
        public void addCacheItem(CacheItem item)
        {
            // Replaces any existing item with the same name.
            cacheItems[item.Name] = item;
        }
        public void addCacheItem(string name, string val)
        {
            cacheItems[name] = new CacheItem(name, val);
        }
        public CacheItem getCacheItem(string name)
        {
            if (cacheItems.ContainsKey(name))
                return cacheItems[name];
            return null;
        }
        public void save()
        {
            try
            {
                XElement xmlRoot = new XElement(IdentConstants.CACHE_DATA);
                // SortedList keeps the items ordered by name, so the file is written in name
                // order.
                foreach (CacheItem item in cacheItems.Values)
                {
                    xmlRoot.Add(item.toXml());
                }
                File.WriteAllText(getCacheFileName(), xmlRoot.ToString());
            }
            catch (Exception err)
            {
                LoggerSimple.LogError("Failed to save local cache: " + err.Message);
            }
        }

        /// <summary>
        /// Builds the path base\data\domain\cached_data.xml and creates the folder first, so a save
        /// never fails because the folder is missing.
        /// </summary>
        private string getCacheFileName()
        {
            string cacheDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data") + "\\" + currentDomain;
            
            if (!Directory.Exists(cacheDir))
            {
                Directory.CreateDirectory(cacheDir);
            }
            return Path.Combine(cacheDir, "cached_data.xml");
        }

        /// <summary>
        /// Clears memory, then reads each Item's Name attribute and the first node inside its
        /// Value. A text node gives its text, so 42 round-trips as 42; an element gives its XML
        /// string, so nested XML round-trips as markup. An empty Value gives an empty string, and a
        /// missing file leaves the cache empty. An error part way through keeps the items read
        /// before it.
        /// </summary>
        private void load()
        {
            try
            {
                cacheItems.Clear();
                string fName = getCacheFileName();
                if (!File.Exists(fName))
                {
                    LoggerSimple.LogWarn("Cache file does not exist");
                    return;
                }

                string data = File.ReadAllText(fName);
                if (!string.IsNullOrWhiteSpace(data))
                {
                    XElement xmlRoot = XElement.Parse(data);
                    foreach (XElement item in xmlRoot.Elements())
                    {
                        string name = item.Attribute("Name").Value;
                        XElement xval = item.Element(IdentConstants.Value);
                        XNode firstNode = xval.FirstNode;
                        string val = firstNode == null ? string.Empty
                            : (firstNode is XText ? ((XText)firstNode).Value : firstNode.ToString());
                        CacheItem cacheItem = new CacheItem(name, val);
                        addCacheItem(cacheItem);
                    }
                }
               
            }
            catch (Exception err)
            {
                LoggerSimple.LogError("CACHE","Failed to load cached data",err);
            }
        }
    }
}
