/*
 * Keeps one cache per domain name, each a sorted name-to-CacheItem map mirrored in
 * data\<domain>\cached_data.xml under the application base directory. getInstance creates the
 * manager on the first request for a domain, and the constructor loads the file at once. Items are
 * then added or read in memory, and save writes the whole map back, overwriting the file. Load and
 * save errors are logged rather than thrown, so a missing or unreadable file leaves an empty or
 * partial cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace SelvaTor
{
    public class CacheManager
    {
        string currentDomain;
        /// <summary>
        /// Keyed by domain name; entries are never removed, so each domain's manager lives for the
        /// whole process.
        /// </summary>
        private static SortedList<string, CacheManager> s_instanceMap = new SortedList<string,CacheManager>();
        
        public static CacheManager getInstance(string domain)
        {          

            // The parameterless overload substitutes "global" when the work domain is null.
            if (!s_instanceMap.ContainsKey(domain))
            {
                s_instanceMap[domain] = new CacheManager(domain);
            }
            return s_instanceMap[domain];
        }

        SortedList<string, CacheItem> cacheItems = new SortedList<string, CacheItem>();

        
        private CacheManager(string domain)
        {

            try
            {
                this.currentDomain = domain;


                LoggerSimple.LogInfo("Creating cache manager for domain: " + domain);

              
                load();
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Failed to create directory for local cache: " + ex.Message);
            }
        }

       

        internal static CacheManager getInstance()
        {
            return getInstance(AdDomainManager.getInstance().WorkDomain == null ? "global" : AdDomainManager.getInstance().WorkDomain);
        }

        public void addCacheItem(CacheItem item)
        {
            // Adding the same name again overwrites the earlier item rather than creating a
            // duplicate.
            cacheItems[item.Name] = item;
        }

        public void addCacheItem(string name, string val)
        {
            cacheItems[name] = new CacheItem(name, val);
        }

        public CacheItem getCacheItem(string  name)
        {
            if(cacheItems.ContainsKey(name))
            {
                return cacheItems[name];
            }
            return null;
        }


        public void save()
        {

            try
            {
                var rele = new XElement(IdentConstants.CACHE_DATA);
                // Items are written in key order because the map is a SortedList.
                foreach (var item in cacheItems.Values)
                {
                   rele.Add(item.toXml());
                }
                var cacheFileName = getCacheFileName();
                File.WriteAllText(cacheFileName , rele.ToString());
            }catch(Exception ex)
            {
                LoggerSimple.LogError("Failed to save local cache: " + ex.Message);
            }

        }

        private string getCacheFileName()
        {
            var dataDir = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data");


            // Creates the directory on demand, so both load and save can call this before any file
            // exists.
            var repDir = dataDir + "\\" + currentDomain;
            if(!Directory.Exists(repDir))
            {
                Directory.CreateDirectory(repDir);
            }


            var cacheFileName = System.IO.Path.Combine(repDir, "cached_data.xml");
            return cacheFileName;
        }
        private void load()
        {
            try
            {
                cacheItems.Clear();
                var cacheFileName = getCacheFileName();
                if (!File.Exists(cacheFileName))
                {

                    LoggerSimple.LogWarn("Cache file does not exist");
                    return;
                }


                var fileContent = File.ReadAllText(cacheFileName);
                // A whitespace-only file is treated as an empty cache and is not parsed.
                if (!string.IsNullOrWhiteSpace(fileContent))
                {
                    var cacheEle = XElement.Parse(fileContent);

                    foreach (var ele in cacheEle.Elements())
                    {
                        // An item without a Name attribute or a Value element throws here and ends
                        // the load, keeping the items read so far.
                        var key = ele.Attribute("Name").Value;
                        var valEle = ele.Element(IdentConstants.Value);
                        // Text content is taken as the raw string and nested XML as its markup,
                        // which reverses CacheItem.toXml: a Value holding text 42 gives "42", and
                        // a Value holding an empty element A gives "<A />".
                        var firstNode = valEle.FirstNode;
                        var cacheItem = new CacheItem(key, firstNode == null ? string.Empty
                            : (firstNode is XText ? ((XText)firstNode).Value : firstNode.ToString()));
                        addCacheItem(cacheItem);
                    }




                }
            }catch(Exception ex)
            {
                LoggerSimple.LogError("CACHE" , "Failed to load cached data" ,ex );
            }
            }

            
        }
    
}
