/*
 * Keeps a table from names to relative lookup URLs, and answers lookup requests by listing values
 * from a domain's AD configuration or from the country list. Callers get the single instance
 * through getInstance, and its first call fills the default entries. The table is static, so an
 * entry added through any reference is seen by all callers.
 */
using ZNLogManager;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace SelvaTor {
	public class LookupUrlManager {
		private static LookupUrlManager s_instance;
		private static ILogger logger = LoggerManager.getLogger(typeof(LookupUrlManager));

		/// <summary>
		/// The private constructor fills this table, so it holds no defaults until getInstance has
		/// run once.
		/// </summary>
		private static IDictionary<string, string> lookupTable
										= new SortedList<string, string>();

		public static LookupUrlManager getInstance() {
			if (s_instance == null) {
				s_instance = new LookupUrlManager();
			}
			return s_instance;
		}

		private LookupUrlManager() {
			lookupTable["UserConfig_AD_Office"] = "/lookup?category=ad&item=office";
			lookupTable["UserConfig_AD_Company"] = "/lookup?category=ad&item=company";
			lookupTable["UserConfig_AD_OU"] = "/lookup?category=ad&item=ou";
			lookupTable["UserConfig_AD_Country"] = "/lookup?category=country&item=country";
			lookupTable["UserConfig_AD_Manager"] = "/lookup?category=ad&item=manager";
		}

		public string getLookupUrl(string name) {
			// The dictionary indexer throws KeyNotFoundException for a name that isn't in the
			// table, so check hasLookupUrl first.
			return lookupTable[name];
		}

		public void addLookupUrl(string name, string url) {
			// Overwrites any existing entry with the same name.
			lookupTable[name] = url;
		}

		internal bool hasLookupUrl(string name) {
			return lookupTable.ContainsKey(name);
		}

		/// lookup?category=ad&item=office
		/// item = "office"|"company"|"ou"|"manager"
		/// cat = "country" or "ad"
		/// the "ad" cat have to add domain = %domain% in each urls
		///
		public IList<string> getLookupValues(string item, string category, NameValueCollection  parameters) {
			// Returns null when the domain is missing or unknown, or when the category is unknown;
			// otherwise it returns a list, which may be empty.
			IList<string> results = new List<string>();

			if (category == "ad") {
				string domain = parameters["domain"];
				if (string.IsNullOrWhiteSpace(domain)) {
					logger.ErrorFormat("Invalid parameter for lookup URL, missing domain for AD lookup: {0}", item);
					return null;
				}
				// The single domain parameter is passed as all three arguments of getDomain.
				AdDomainConfig domainConfig = AdDomainManager.getInstance().getDomain(domain, domain, domain);
				if (domainConfig == null) {
					logger.ErrorFormat("Invalid parameter for lookup URL, invalid domain name: {0}", domain);
					return null;
				}
				
				// An item not listed in this switch adds nothing, so an unknown AD item returns an
				// empty list rather than null.
				switch (item) {
					case "office":
						foreach (ADOffice o in domainConfig.Offices) {
							results.Add(o.OfficeName);
						}
						break;
					case "company":
						foreach (string o in domainConfig.Companies) {
							results.Add(o);
						}
						break;
					case "ou":
						foreach (AdOuOrContainer ou in domainConfig.OrgUnitsOrContainer.ChildOuOrgainzations) {
							results.Add(ou.Name);
						}
						break;
					case "manager":
						foreach (string manager in domainConfig.Managers) {
							// A manager entry that resolves to no user is skipped.
							AdUser mgrUser = domainConfig.getUserBySamAccountName(manager);
							if (mgrUser != null)
								results.Add(mgrUser.FirstName + " " + mgrUser.LastName);
						}
						break;
				}
				return results;
			}
			// A country lookup ignores item and parameters and returns the name of every country
			// from CountryList.
			if (category == "country") {
				IList<string> ctrs = new List<string>();
				foreach(Country c in CountryList.getCountryList()) {
					ctrs.Add(c.Name);
				}
				return ctrs;
			}
			logger.ErrorFormat("Invalid parameter for lookup URL, unknown category: {0}", category);
			return null;
		}
	}
}
