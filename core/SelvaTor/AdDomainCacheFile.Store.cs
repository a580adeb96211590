using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace SelvaTor
{
    /// <summary>
    /// The AdDomainCacheStore side of the cache file: each domain's configuration, groups, OUs and
    /// users are kept as cache items of that domain's CacheManager, and the configured domain names
    /// in the global cache, so AdDomainManager can read a domain back after a restart.
    /// </summary>
    public partial class AdDomainCacheFile
    {
        /// <summary>
        /// The global cache holds a JSON array under this key, listing each configured name whose
        /// cache holds a domain. getDomain only looks at domains listed here.
        /// </summary>
        private const string STORED_DOMAINS = "STORED_DOMAINS";
        private const string DOMAIN_CONFIG = "DOMAIN_CONFIG";
        private const string DOMAIN_GROUPS = "DOMAIN_GROUPS";
        private const string DOMAIN_USERS = "DOMAIN_USERS";

        /// <summary>
        /// This is the JSON shape of the DOMAIN_CONFIG item. Property names become JSON field
        /// names, so renaming one leaves that field null when items written before the rename are
        /// read.
        /// </summary>
        private class StoredDomain
        {
            public int Id { get; set; }
            public string ConfiguredName { get; set; }
            public string DomainFQDN { get; set; }
            public string DomainNetbiosName { get; set; }
            public string DomainController { get; set; }
            public string AdminUserName { get; set; }
            public string AdminUserPassword { get; set; }
            public string DefaultNamingContext { get; set; }
            public string ConfigurationNamingContext { get; set; }
            public List<string> UpnSuffixes { get; set; }
        }

        /// <summary>
        /// A domain with no configured name is stored in the "global" cache, the same cache that
        /// holds the STORED_DOMAINS list. addOrUpdateDomainConfigData and deleteDomain apply the
        /// same fallback, and all three must agree.
        /// </summary>
        private static CacheManager cacheOf(AdDomainConfig domain)
        {
            return CacheManager.getInstance(domain.ConfiguredName ?? "global");
        }

        private static List<string> storedDomainNames()
        {
            CacheItem ci = CacheManager.getInstance("global").getCacheItem(STORED_DOMAINS);
            // When no list is stored yet this gives an empty list, so the first save starts a new
            // one.
            return ci == null ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(ci.Value);
        }

        private static void saveStoredDomainNames(List<string> names)
        {
            // The whole list is serialized and written back on every change.
            CacheManager.getInstance("global").addCacheItem(STORED_DOMAINS, JsonConvert.SerializeObject(names));
            CacheManager.getInstance("global").save();
        }

        /// <summary>
        /// Returns the first stored domain whose configured name, FQDN or NetBIOS name equals a
        /// non-null argument, ignoring case. Null arguments take no part, and three nulls give
        /// null. Domains are tried in list order, so when two stored domains each match a different
        /// argument, the one listed first wins. Each call builds a new AdDomainConfig.
        /// </summary>
        public AdDomainConfig getDomain(string configuredName, string domainFQDN, string domainNetbiosName)
        {
            foreach (string name in storedDomainNames())
            {
                CacheItem ci = CacheManager.getInstance(name).getCacheItem(DOMAIN_CONFIG);
                // A listed name whose cache has no configuration item is skipped, and the search
                // goes on.
                if (ci == null)
                {
                    continue;
                }
                StoredDomain sd = JsonConvert.DeserializeObject<StoredDomain>(ci.Value);
                // For example, configuredName "Corp" matches a stored "CORP". A null FQDN argument
                // never matches a stored null FQDN.
                bool same = (configuredName != null && string.Equals(sd.ConfiguredName, configuredName, StringComparison.OrdinalIgnoreCase))
                    || (domainFQDN != null && string.Equals(sd.DomainFQDN, domainFQDN, StringComparison.OrdinalIgnoreCase))
                    || (domainNetbiosName != null && string.Equals(sd.DomainNetbiosName, domainNetbiosName, StringComparison.OrdinalIgnoreCase));
                if (same)
                {
                    return readDomain(name, sd);
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds a domain from its cache items. A missing groups, OUs or users item leaves that
        /// part as the new AdDomainConfig has it. A missing suffix list gives an empty collection.
        /// </summary>
        private static AdDomainConfig readDomain(string name, StoredDomain sd)
        {
            AdDomainConfig domain = new AdDomainConfig();
            domain.Id = sd.Id;
            domain.ConfiguredName = sd.ConfiguredName;
            domain.DomainFQDN = sd.DomainFQDN;
            domain.DomainNetbiosName = sd.DomainNetbiosName;
            domain.DomainController = sd.DomainController;
            domain.AdminUserName = sd.AdminUserName;
            domain.AdminUserPassword = sd.AdminUserPassword;
            domain.DefaultNamingContext = sd.DefaultNamingContext;
            domain.ConfigurationNamingContext = sd.ConfigurationNamingContext;
            domain.UpnSuffixes = new BlockingCollection<string>();
            foreach (string s in sd.UpnSuffixes ?? new List<string>())
            {
                domain.UpnSuffixes.Add(s);
            }
            CacheManager cm = CacheManager.getInstance(name);
            CacheItem groups = cm.getCacheItem(DOMAIN_GROUPS);
            if (groups != null)
            {
                foreach (AdGroup g in JsonConvert.DeserializeObject<List<AdGroup>>(groups.Value))
                {
                    domain.Groups.Add(g);
                }
            }
            // OUs are stored as XML, not JSON, under the shared CACHED_OUS key, matching
            // addOrUpdateDomainOUs.
            CacheItem ous = cm.getCacheItem(IdentConstants.CACHED_OUS);
            if (ous != null)
            {
                domain.OrgUnitsOrContainer = AdOuOrContainer.fromXml(XElement.Parse(ous.Value));
            }
            CacheItem users = cm.getCacheItem(DOMAIN_USERS);
            if (users != null)
            {
                foreach (AdUser u in JsonConvert.DeserializeObject<List<AdUser>>(users.Value))
                {
                    domain.Users.Add(u);
                }
            }
            return domain;
        }

        /// <summary>
        /// Each step saves on its own, so an exception part way leaves the earlier parts saved. The
        /// configuration step runs first because it lists the name in STORED_DOMAINS, and getDomain
        /// reaches the other items only through that list.
        /// </summary>
        public void addOrUpdateDomain(AdDomainConfig domain)
        {
            addOrUpdateDomainConfigData(domain);
            addOrUpdateDomainGroups(domain);
            addOrUpdateDomainOUs(domain);
            addOrUpdateDomainUsers(domain);
        }

        public void addOrUpdateDomainConfigData(AdDomainConfig domain)
        {
            // Suffixes are copied into a List for serialization. A null collection is stored as an
            // empty list and reads back as an empty collection.
            StoredDomain sd = new StoredDomain
            {
                Id = domain.Id,
                ConfiguredName = domain.ConfiguredName,
                DomainFQDN = domain.DomainFQDN,
                DomainNetbiosName = domain.DomainNetbiosName,
                DomainController = domain.DomainController,
                AdminUserName = domain.AdminUserName,
                AdminUserPassword = domain.AdminUserPassword,
                DefaultNamingContext = domain.DefaultNamingContext,
                ConfigurationNamingContext = domain.ConfigurationNamingContext,
                UpnSuffixes = domain.UpnSuffixes == null ? new List<string>() : domain.UpnSuffixes.ToList()
            };
            CacheManager cm = cacheOf(domain);
            cm.addCacheItem(DOMAIN_CONFIG, JsonConvert.SerializeObject(sd));
            cm.save();
            // The name is listed only once. List.Contains is case sensitive while getDomain
            // ignores case, so "Corp" and "corp" become two entries.
            List<string> names = storedDomainNames();
            string name = domain.ConfiguredName ?? "global";
            if (!names.Contains(name))
            {
                names.Add(name);
                saveStoredDomainNames(names);
            }
        }

        public void addOrUpdateDomainGroups(AdDomainConfig domain)
        {
            CacheManager cm = cacheOf(domain);
            // A null Groups collection is written as an empty list and replaces any groups stored
            // before.
            cm.addCacheItem(DOMAIN_GROUPS, JsonConvert.SerializeObject(domain.Groups == null ? new List<AdGroup>() : domain.Groups.ToList()));
            cm.save();
        }

        public void addOrUpdateDomainOUs(AdDomainConfig domain)
        {
            // Unlike groups and users, a null OU tree writes nothing, so OUs stored earlier stay
            // in the cache.
            if (domain.OrgUnitsOrContainer == null)
            {
                return;
            }
            CacheManager cm = cacheOf(domain);
            cm.addCacheItem(IdentConstants.CACHED_OUS, domain.OrgUnitsOrContainer.toXml().ToString());
            cm.save();
        }

        public void addOrUpdateDomainUsers(AdDomainConfig domain)
        {
            CacheManager cm = cacheOf(domain);
            cm.addCacheItem(DOMAIN_USERS, JsonConvert.SerializeObject(domain.Users == null ? new List<AdUser>() : domain.Users.ToList()));
            cm.save();
        }

        /// <summary>
        /// Removes only the name, and only its first occurrence, from STORED_DOMAINS. The domain's
        /// own cache items stay, but getDomain no longer reaches them.
        /// </summary>
        public void deleteDomain(AdDomainConfig domain)
        {
            List<string> names = storedDomainNames();
            if (names.Remove(domain.ConfiguredName ?? "global"))
            {
                saveStoredDomainNames(names);
            }
        }

        /// <summary>
        /// Searches the stored copy of the domain, or userDomain itself when nothing is stored. The
        /// first user whose sAMAccountName or UPN equals a non-null argument, ignoring case,
        /// supplies the groups. No match, or a match with a null MemberOf, gives an empty list.
        /// </summary>
        public IList<string> getUserGroups(AdDomainConfig userDomain, string sname, string upn)
        {
            AdDomainConfig domain = getDomain(userDomain.ConfiguredName, userDomain.DomainFQDN, userDomain.DomainNetbiosName) ?? userDomain;
            foreach (AdUser user in domain.Users)
            {
                if ((sname != null && string.Equals(user.SAMAccountName, sname, StringComparison.OrdinalIgnoreCase))
                    || (upn != null && string.Equals(user.PrincipalName, upn, StringComparison.OrdinalIgnoreCase)))
                {
                    return user.MemberOf ?? new List<string>();
                }
            }
            return new List<string>();
        }
    }
}
