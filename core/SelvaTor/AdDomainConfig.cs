/*
 * NISDomainData holds one NIS domain's highest UID and its group-to-GID map. AdDomainConfig holds
 * a domain's names, naming contexts and the collections that imports fill. It builds LDAP URLs,
 * matches domain names without regard to case and scans users and groups. It keeps group-to-role
 * pairs and hands out NIS UIDs and GIDs, throwing when a NIS domain or group has no match.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using ZNLogManager;

namespace SelvaTor
{
    public class NISDomainData
    {
        public string NisDomainName { get; set; }
        public int UidMax { get; set; }
        /// <summary>
        /// Maps group name to GID number. getNisGidNumber finds entries by exact key with
        /// ContainsKey.
        /// </summary>
        public SortedList<string, int> NisGroups { get; set; }

        public NISDomainData()
        {
            NisGroups = new SortedList<string, int>();
        }

        public string DirectoryURL { get; set; }
    }
    public class AdDomainConfig : IComparable<AdDomainConfig>
    {
        /// <summary>
        /// Taken only by the two URL builders; no other member locks it.
        /// </summary>
        private object domainLock = new Object();
        /// <summary>
        /// Each entry is one group-role pair, so a group can carry several roles and a role can
        /// belong to several groups.
        /// </summary>
        private ISet<KeyValuePair<string, BralafenRole>> adGroupRoleMap = new HashSet<KeyValuePair<string, BralafenRole>>();

        public AdDomainConfig()
        {
            reset();
        }

        /// <summary>
        /// Replaces each collection with a new empty one, so earlier enumerations keep the old
        /// data. DomainAlias is not touched and stays null unless set elsewhere.
        /// </summary>
        public void reset()
        {
            Groups = new BlockingCollection<AdGroup>();
            Users = new BlockingCollection<AdUser>();
            UpnSuffixes = new BlockingCollection<string>();
            OrgUnitsOrContainer = new AdOuOrContainer();
            Offices = new BlockingCollection<ADOffice>();
            Companies = new BlockingCollection<string>();
            Managers = new BlockingCollection<string>();
            Departments = new BlockingCollection<string>();
            NisDomains = new BlockingCollection<NISDomainData>();
        }

        public int Id { get; set; }
        public BlockingCollection<AdGroup> Groups { get; set; }

        public string AdminUserName { get; set; }
        public string AdminUserPassword { get; set; }
        public string DomainFQDN { get; set; }
        public string ConfiguredName { get; set; }
        public BlockingCollection<string> DomainAlias { get; set; }
        public BlockingCollection<string> Departments { get; set; }
        public string DomainNetbiosName { get; set; }
        public string DomainController { get; set; }

        public BlockingCollection<string> UpnSuffixes { get; set; }
        public AdOuOrContainer OrgUnitsOrContainer { get; set; }
        public BlockingCollection<ADOffice> Offices { get; set; }
        public BlockingCollection<AdUser> Users { get; set; }
        public BlockingCollection<string> Companies { get; set; }
        public BlockingCollection<string> Managers { get; set; }
        public String DefaultNamingContext { get; set; }
        public String ConfigurationNamingContext { get; set; }
        public BlockingCollection<NISDomainData> NisDomains { get; set; }

        private static ILogger logger = LoggerManager.getLogger(typeof(AdDomainConfig));
        public string getDomainContextURL()
        {
            lock (domainLock)
            {
                if (String.IsNullOrWhiteSpace(DefaultNamingContext))
                {
                    logger.ErrorFormat("Domain context is not yet initialized for domain: {0}", ToString());
                    return null;
                }
                return "LDAP://" + (String.IsNullOrEmpty(DomainController) ? DefaultNamingContext : DomainController + "/" + DefaultNamingContext);
            }
        }
        /// <summary>
        /// Same shape as getDomainContextURL but uses ConfigurationNamingContext, and also returns
        /// null with a log entry when that context is blank.
        /// </summary>
        public string getConfigurationContextURL()
        {
            lock (domainLock)
            {
                if (String.IsNullOrWhiteSpace(ConfigurationNamingContext))
                {
                    logger.ErrorFormat("Domain configuration context is not yet initialized for domain: {0}", ToString());
                    return null;
                }
                return "LDAP://" + (String.IsNullOrEmpty(DomainController) ? ConfigurationNamingContext : DomainController + "/" + ConfigurationNamingContext);
            }
        }

        public override string ToString()
        {
            // Never returns null, so it is safe to use inside log messages.
            return ConfiguredName != null ? ConfiguredName : "";
        }

        /// <summary>
        /// Checks FQDN, then NetBIOS name, then aliases, ignoring case. String.Compare treats two
        /// nulls as equal, so a null name matches when the compared field is also null.
        /// </summary>
        public bool isSameDomain(string domainName)
        {
            if (String.Compare(domainName, DomainFQDN, true) == 0)
                return true;
            if (String.Compare(domainName, DomainNetbiosName, true) == 0)
                return true;
            if (DomainAlias != null)
            {
                foreach (string alias in DomainAlias)
                {
                    if (String.Compare(domainName, alias, true) == 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Exact, case-sensitive match on the account name. Returns the first match, or null when
        /// there is none.
        /// </summary>
        public AdUser getUserBySamAccountName(string accountName)
        {
            foreach (AdUser d in Users)
            {
                if (d.SAMAccountName == accountName)
                    return d;
            }
            return null;
        }

        /// <summary>
        /// Matches a case-insensitive substring in account, first or last name; "ann" matches
        /// "Joanna". Results keep collection order.
        /// </summary>
        public IList<AdUser> findUsersByName(string name)
        {
            IList<AdUser> users = new List<AdUser>();
            foreach (AdUser d in Users)
            {
                if (d.SAMAccountName.IndexOf(name, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                    d.FirstName.IndexOf(name, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                    d.LastName.IndexOf(name, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    users.Add(d);
            }
            return users;
        }

        /// <summary>
        /// Returns the live set, so changes made by callers change this config's mapping.
        /// </summary>
        public ISet<KeyValuePair<string, BralafenRole>> getMappedGroupRoles()
        {
            return this.adGroupRoleMap;
        }
        /// <summary>
        /// Collects every role paired with the exact group name. The result is empty when there is
        /// none.
        /// </summary>
        public IList<BralafenRole> getGroupRole(string groupName)
        {
            IList<BralafenRole> roles = new List<BralafenRole>();
            foreach (var group in adGroupRoleMap)
            {
                if (group.Key == groupName)
                {
                    roles.Add(group.Value);
                }
            }
            return roles;
        }
        public void addRoleToGroup(string groupName, BralafenRole role)
        {
            adGroupRoleMap.Add(new KeyValuePair<string, BralafenRole>(groupName, role));
        }
        public void deleteRoleForGroup(string groupName, BralafenRole role)
        {
            adGroupRoleMap.Remove(new KeyValuePair<string, BralafenRole>(groupName, role));
        }

        /// <summary>
        /// Returns the CN of each group whose CN contains the text, ignoring case.
        /// </summary>
        public IList<string> findGroups(string partialGroupName)
        {
            IList<string> groupNames = new List<string>();
            foreach (AdGroup d in Groups)
            {
                if (d.CN.IndexOf(partialGroupName, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    groupNames.Add(d.CN);
            }
            return groupNames;
        }

        /// <summary>
        /// Reverse of getGroupRole: collects every group name paired with the given role.
        /// </summary>
        public IList<string> getMappedGroups(BralafenRole role)
        {
            IList<string> groups = new List<string>();
            foreach (var c in adGroupRoleMap)
            {
                if (c.Value == role)
                    groups.Add(c.Key);
            }
            return groups;
        }

        /// <summary>
        /// Equal when any one of FQDN, NetBIOS name or configured name matches and is non-null on
        /// the other config. Two configs with the same FQDN are equal even if their configured
        /// names differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is AdDomainConfig))
                return false;
            if (obj == null)
                return false;
            AdDomainConfig other = (AdDomainConfig)obj;
            if (other.DomainFQDN != null && other.DomainFQDN == DomainFQDN)
                return true;
            if (other.DomainNetbiosName != null && other.DomainNetbiosName == DomainNetbiosName)
                return true;
            if (other.ConfiguredName != null && other.ConfiguredName == ConfiguredName)
                return true;
            return false;
        }

        /// <summary>
        /// Returns 0 for configs that Equals accepts. Otherwise it orders by ConfiguredName with
        /// the culture-sensitive string CompareTo.
        /// </summary>
        public int CompareTo(AdDomainConfig other)
        {
            if (this.Equals(other))
                return 0;
            return ConfiguredName.CompareTo(other.ConfiguredName);
        }

        /// <summary>
        /// Returns the GID from the first NIS domain with this name that also contains the group.
        /// It throws if none does.
        /// </summary>
        public int getNisGidNumber(string nisDomain, string group)
        {
            foreach ( var n in NisDomains )
            {
                if ( n.NisDomainName==nisDomain && n.NisGroups.ContainsKey( group ) )
                {
                    return n.NisGroups[group];
                }
            }
            throw new Exception("Cannot find GID for group: " + group + " in NIS Domain:" + nisDomain);
        }
        /// <summary>
        /// Returns one above the stored maximum, so UidMax 10000 gives 10001. UidMax is not changed
        /// here, so repeated calls return the same number until it is updated.
        /// </summary>
        public int getNisUidNumber( string nisDomain )
        {
            foreach ( var n in NisDomains )
            {
                if ( n.NisDomainName == nisDomain )
                {
                    return n.UidMax + 1;
                }
            }
            throw new Exception("Cannot find Maximum UID for NIS Domain:" + nisDomain);
        }
    }
}
