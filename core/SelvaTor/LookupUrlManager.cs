/*
 * Keeps a table of named lookup URLs and answers lookup requests by category and item. For the ad
 * category it reads offices, companies, child organizational units or managers from an AD domain
 * configuration; for the country category it reads country names from CountryList. The URLs seeded
 * by the constructor carry the same category and item values that getLookupValues switches on.
 * getLookupValues returns null for an unknown category or a missing or unknown domain, and a list
 * otherwise.
 */
using System.Collections.Generic;
using ZNLogManager;
using FenroNex.AppCode;

namespace SelvaTor
{
    public class LookupUrlManager
    {
        static ILogger logger = LoggerManager.getLogger(typeof(LookupUrlManager));
        /// <summary>
        /// Static, so every instance shares it. The private constructor fills it, and through
        /// getInstance that happens once.
        /// </summary>
        static IDictionary<string, string> lookupTable = new SortedList<string, string>();

        static LookupUrlManager s_instance;
        public static LookupUrlManager getInstance()
        {
            // Created lazily on the first call; later calls return the same instance.
            if (s_instance == null)
                s_instance = new LookupUrlManager();
            return s_instance;
        }

        private LookupUrlManager()
        {
            lookupTable["UserConfig_AD_Office"] = "/lookup?category=ad&item=office";
            lookupTable["UserConfig_AD_Company"] = "/lookup?category=ad&item=company";
            lookupTable["UserConfig_AD_OU"] = "/lookup?category=ad&item=ou";
            lookupTable["UserConfig_AD_Country"] = "/lookup?category=country&item=country";
            lookupTable["UserConfig_AD_Manager"] = "/lookup?category=ad&item=manager";
        }

        /// <summary>
        /// Uses the indexer, so an unknown name throws KeyNotFoundException. hasLookupUrl can check
        /// first.
        /// </summary>
        public string getLookupUrl(string name)
        {
            return lookupTable[name];
        }

        /// <summary>
        /// Adds a name, or replaces the URL already stored under it.
        /// </summary>
        public void addLookupUrl(string name, string url)
        {
            lookupTable[name] = url;
        }

        internal bool hasLookupUrl(string name)
        {
            return lookupTable.ContainsKey(name);
        }

        public IList<string> getLookupValues(string item, string category, System.Collections.Specialized.NameValueCollection parameters)
        {
            if (category == "ad")
            {
                string domain = parameters["domain"];
                if (string.IsNullOrWhiteSpace(domain))
                {
                    logger.ErrorFormat("Invalid parameter for lookup URL, missing domain for AD lookup: {0}", item);
                    return null;
                }

                // The domain string is passed as all three arguments, and a null result makes the
                // whole lookup return null.
                AdDomainConfig dc = AdDomainManager.getInstance().getDomain(domain, domain, domain);
                if (dc == null)
                {
                    logger.ErrorFormat("Invalid parameter for lookup URL, invalid domain name: {0}", domain);
                    return null;
                }

                IList<string> re = new List<string>();
                // An item other than the four cases leaves the list empty, so the caller gets an
                // empty list rather than null.
                switch(item)
                {
                    case "office":
                        foreach (var o in dc.Offices)
                        {
                            re.Add(o.OfficeName);
                        }
                        break;
                    case "company":
                        foreach (var o in dc.Companies)
                        {
                            re.Add(o);
                        }
                        break;
                    case "ou":
                        foreach (var o in dc.OrgUnitsOrContainer.ChildOuOrgainzations)
                        {
                            re.Add(o.Name);
                        }
                        break;
                    case "manager":
                        foreach (var o in dc.Managers)
                        {
                            // Managers are held as sAMAccountNames and shown as "First Last". A
                            // manager with no matching user makes y null and is skipped.
                            var y = dc.getUserBySamAccountName(o);
                            if (y != null)
                                re.Add(y.FirstName + " " + y.LastName);
                        }
                        break;
                }
                return re;
            }
            else if (category == "country")
            {
                IList<string> getCountries = new List<string>();
                // The country category ignores item and parameters and returns every country name
                // in the order CountryList gives them.
                foreach(var i in CountryList.getCountryList())
                {
                    getCountries.Add(i.Name);
                }
                return getCountries;
            }
            else
            {
                logger.ErrorFormat("Invalid parameter for lookup URL, unknown category: {0}", category);
                return null;
            }
        }
    }
}
