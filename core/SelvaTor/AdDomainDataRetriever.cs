/*
 * Reads Active Directory data for one configured domain into its AdDomainConfig. The data covers
 * naming contexts, DNS and NetBIOS names, the domain controller, NIS domains with their group
 * GIDs, groups, users with the company, manager, department and office lists derived from them,
 * the OU/container tree and UPN suffixes. The constructor resolves the domain context
 * synchronously under adlock. It resolves the configuration context first, then the crossRef
 * names, then the RootDSE fallback, then the NIS data, because each step builds its LDAP paths
 * from values the earlier steps stored. The import methods then read from that context and write
 * their results back into DomainConfig, and progress text goes out through DataListener. Every
 * bind goes through getDomainDirectoryEntry, which adds the configured admin credentials when an
 * admin user name is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.DirectoryServices;
using ZNLogManager;
using System.DirectoryServices.ActiveDirectory;
using System.Collections.Concurrent;
using DirectoryEntry = System.DirectoryServices.DirectoryEntry;
using DirectorySearcher = System.DirectoryServices.DirectorySearcher;
using SearchResult = System.DirectoryServices.SearchResult;
using Domain = System.DirectoryServices.ActiveDirectory.Domain;

namespace SelvaTor
{
    /// <summary>
    /// One instance serves one AdDomainConfig. The context-initialization methods and the import
    /// methods all read and write the same DomainConfig object, so the context must be resolved
    /// before any import.
    /// </summary>
    public class AdDomainDataRetriever
    {
        /// <summary>
        /// Shared by all instances, since it is static.
        /// </summary>
        private static ILogger logger = LoggerManager.getLogger(typeof(AdDomainDataRetriever));
        /// <summary>
        /// Holds the most recent thread started by ensureDomainContext. Nothing in this class waits
        /// on it.
        /// </summary>
        private Thread initThread;
        /// <summary>
        /// Receives progress messages through reportProgress, with this retriever as the sender.
        /// When no handler is attached, the messages are dropped.
        /// </summary>
        public event AdDataUpdateListener DataListener;
        /// <summary>
        /// Serializes context initialization between the constructor and any background threads.
        /// This way the DefaultNamingContext check and the init steps that fill it run as one unit.
        /// </summary>
        private object adlock = new object();
        public AdDomainConfig DomainConfig { get; set; }

        private static String[] knownProperties = new String[] { "sAMAccountName", "displayName", "givenName", "sn", "title", "department" };
        /// <summary>
        /// Matches only objects whose objectCategory is Person and whose objectClass is user. In AD
        /// this leaves out computer accounts and contacts. It is used by both the user import and
        /// the company import.
        /// </summary>
        private String USER_FILTER = "(&(objectCategory=Person)(objectClass=user))";
        private const String GROUP_FILTER = "(&(objectClass=group))";
        /// <summary>
        /// Matches either organizational units or generic containers. LDAP attribute names are
        /// case-insensitive, so ObjectClass works the same as objectClass.
        /// </summary>
        private const String OU_AND_CONTAINER_FILTER = "(|(ObjectClass=organizationalUnit)(ObjectClass=Container))";

        /// <summary>
        /// Blocks until context resolution finishes. Each init step catches and logs its own
        /// exceptions, so an unreachable domain leaves the context fields empty instead of making
        /// construction throw.
        /// </summary>
        public AdDomainDataRetriever(AdDomainConfig adDomainConfig)
        {
            DomainConfig = adDomainConfig;
            //No longer sync in the background
            ensureDomainContextBackground();
        }


        /// <summary>
        /// Returns without work in a cloud-only environment or when the naming context is already
        /// known. Otherwise it starts a new thread and returns at once, so callers cannot assume
        /// the context is filled when this returns. Extra calls made while a thread is running can
        /// start more threads; each rechecks under adlock and returns early once the first has
        /// stored the context.
        /// </summary>
        public void ensureDomainContext()
        {
            if (PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {
                return;
            }
            lock (adlock)
            {
                if (!string.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
                {
                    //Already have the context
                    return;
                }
                initThread = new Thread(ensureDomainContextBackground);
                initThread.Start();
            }
        }

        /// <summary>
        /// Rechecks DefaultNamingContext under the lock, so only the first caller does the lookups.
        /// The init order matters because each step builds URLs from fields the previous one
        /// stored.
        /// </summary>
        private void ensureDomainContextBackground()
        {
            lock (adlock)
            {
                if (!string.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
                {
                    //Do not need to init this.For the second time
                    return;
                }
                // Must run first: initDomainContextData builds its cn=Partitions URL from
                // ConfigurationNamingContext.
                initConfigurationContext();
                // Looks up the crossRef for ConfiguredName and can fill DomainFQDN,
                // DomainNetbiosName and DefaultNamingContext (from nCName).
                initDomainContextData();
                // Falls back to the RootDSE defaultNamingContext when the crossRef lookup left it
                // empty. It also discovers the domain controller when none was configured.
                initDomainContext();
                try
                {
                    // Needs DefaultNamingContext for the ypservers path. Failures are only
                    // warnings because a domain without NIS support has no such container.
                    initUnixAttributes();
                }
                catch (Exception ec)
                {
                    logger.Warn("Failed to get NIS data, please ignore if NIS is not supported in the environment", ec);
                }
            }
        }


        //Unix attributes support.
        private void initUnixAttributes()
        {
            // Empties the NIS list first, so a refresh replaces the earlier results instead of
            // appending to them.
            Util.clearConcurrentList(this.DomainConfig.NisDomains);
            //1. get NIS domains. There could be multiple NIS domains associated with this AD domain
            var nisServers = "LDAP://CN=ypservers,CN=ypServ30,CN=RpcServices,CN=System," + this.DomainConfig.DefaultNamingContext;
            logger.Debug("Querying " + nisServers + " for NIS domain data");
            using (var nisServerConfigEntry = getDomainDirectoryEntry(nisServers, this.DomainConfig))
            {
                // Each child entry of ypservers is one NIS domain, so a single AD domain can yield
                // several NISDomainData objects.
                foreach (DirectoryEntry nisDomain in nisServerConfigEntry.Children)
                {
                    String nisDomainName = nisDomain.Properties["cn"].Value.ToString();
                    //skip the following predefined directories
                    if (nisDomainName == "bydefaults")
                    {
                        // The predefined "bydefaults" entry is not a NIS domain and is skipped.
                        continue;
                    }
                    logger.Debug("Found NIS domain: " + nisDomainName);
                    NISDomainData data = new NISDomainData();
                    var nisMaxUid = nisDomain.Properties["msSFU30MaxUidNumber"].Value.ToString();
                    logger.Debug("Current NIS max UID: " + nisMaxUid);
                    // A missing or non-numeric msSFU30MaxUidNumber throws here and ends the whole
                    // refresh. During construction, ensureDomainContextBackground then logs it as
                    // a warning.
                    data.UidMax = int.Parse(nisMaxUid);
                    data.NisDomainName = nisDomainName;
                    // The entry path is kept so updateNisMaxUid can later bind the same object and
                    // write a new maximum.
                    data.DirectoryURL = nisDomain.Path;
                    this.DomainConfig.NisDomains.Add(data);
                }
            }

            //2. Get all GIDs for every NIS domains
            foreach (var nisDomainData in this.DomainConfig.NisDomains)
            {
                // The second pass runs one subtree search over the whole domain for each NIS
                // domain found in the first pass.
                var domainSearchPath = this.DomainConfig.getDomainContextURL();
                logger.DebugFormat("Connecting to: {0} as user: {1}", domainSearchPath, this.DomainConfig.AdminUserName);

                DirectorySearcher d = new DirectorySearcher(getDomainDirectoryEntry(domainSearchPath, this.DomainConfig));
                // Selects groups whose msSFU30NisDomain equals this NIS domain's name. Only cn and
                // gidNumber are loaded.
                d.Filter = String.Format("(&(objectClass=group)(msSFU30NisDomain={0}))", nisDomainData.NisDomainName);
                d.SearchScope = SearchScope.Subtree;
                d.PropertiesToLoad.Add("cn");
                d.PropertiesToLoad.Add("gidNumber");
                var nisGroups = d.FindAll();
                foreach (SearchResult u in nisGroups)
                {
                    string groupName = getStringValue(u, "cn");
                    // Takes the first gidNumber value and casts it to int. A group without
                    // gidNumber throws here.
                    int gidNum = (int)u.Properties["gidNumber"][0];
                    logger.DebugFormat("Found NIS group: {0}", groupName);
                    // The map is keyed by cn and assigned through the indexer. Two groups with the
                    // same cn therefore keep the gid of the one seen last, and no exception is
                    // raised.
                    nisDomainData.NisGroups[groupName] = gidNum;
                }
            }
        }

        private void initDomainContext()
        {
            try
            {
                if (!string.IsNullOrEmpty(DomainConfig.DomainController) && !string.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
                {
                    return;
                }
                string url = null;
                if (!string.IsNullOrEmpty(DomainConfig.DomainController))
                {
                    url = "LDAP://" + DomainConfig.DomainController;
                    url += "/RootDSE";
                }
                else
                {
                    url = "LDAP://RootDSE";
                }
                logger.DebugFormat("Trying to connect to: {0} to get this.context", url);
                using (DirectoryEntry searchRoot = getDomainDirectoryEntry(url, DomainConfig))
                {
                    // Only fills DefaultNamingContext when it is still empty, so an nCName found
                    // through the crossRef lookup takes precedence.
                    if (string.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
                    {
                        this.DomainConfig.DefaultNamingContext = searchRoot.Properties["defaultNamingContext"]
                            .Value.ToString();
                    }
                    // Unlike the default context, the configuration context is always overwritten
                    // with the RootDSE value.
                    this.DomainConfig.ConfigurationNamingContext = searchRoot.Properties["configurationNamingContext"].Value.ToString();
                    logger.DebugFormat("Found default naming context: {0}", DomainConfig.DefaultNamingContext);

                    // Without a configured DC, the code reads dNSHostName from the RootDSE of the
                    // server that answered the serverless bind. That name is stored as
                    // DomainController, so later URLs target it directly.
                    if (string.IsNullOrEmpty(DomainConfig.DomainController))
                    {
                        var beginOfDC = searchRoot.Properties["serverName"].Value.ToString();

                        logger.DebugFormat("Trying to connect to: {0} to get this.controller", beginOfDC);
                        using (getDomainDirectoryEntry("LDAP://" + url, DomainConfig))
                        {
                            // The host name is read from the RootDSE entry searchRoot, not from
                            // the entry opened in the using statement above.
                            this.DomainConfig.DomainController = searchRoot.Properties["dNSHostName"].Value.ToString();
                            reportProgress("Found domain controller: " + DomainConfig.DomainController);
                        }

                        if (string.IsNullOrWhiteSpace(DomainConfig.ConfiguredName))
                        {
                            // With no ConfiguredName, the name attribute of the domain head object
                            // becomes both DomainNetbiosName and ConfiguredName. For
                            // "DC=corp,DC=example" that value is "corp". initDomainContextData is
                            // then rerun; it returned early before because ConfiguredName was
                            // empty, and now it can find the crossRef and fill DomainFQDN.
                            using (var domainDE = getDomainDirectoryEntry("LDAP://" + DomainConfig.DefaultNamingContext, DomainConfig))
                            {
                                DomainConfig.DomainNetbiosName = domainDE.Properties["name"].Value.ToString();
                                DomainConfig.ConfiguredName = DomainConfig.DomainNetbiosName;
                            }
                            initDomainContextData();
                        }
                    }
                }

                // Only a null context is treated as fatal. This throw is caught by the handler at
                // the end of this method and logged, so callers see unset fields and no exception.
                if (DomainConfig.DefaultNamingContext == null)
                {
                    logger.ErrorFormat("Failed to get this LDAP path for this. {0}. Netbios name: {1}. DC: {2}",
                        DomainConfig.DomainFQDN,
                        DomainConfig.DomainNetbiosName,
                        DomainConfig.DomainController);

                    reportProgress("Failed to find domain default naming context");
                    throw new Exception("this.data is not valid, missing or invalid domainName and DomainController");
                }
                logger.DebugFormat("Found this.default naming context path: {0}. Configurtion context: {1} ", DomainConfig.DefaultNamingContext, DomainConfig.ConfigurationNamingContext);
            }
            catch (Exception ec)
            {
                logger.ErrorFormat("Failed to init AD domain context. Name: {0}, Admin user: {1}. DC: {2}. Error: {3}",
                     DomainConfig.ConfiguredName, DomainConfig.DomainController, DomainConfig.AdminUserName, ec.Message);
            }

        }



        /// <summary>
        /// Skips all work once the configuration context is known. Otherwise it reads
        /// configurationNamingContext from the RootDSE of the configured DC, or from a serverless
        /// bind, in the same way as initDomainContext.
        /// </summary>
        private void initConfigurationContext()
        {
            try
            {
                if (!string.IsNullOrEmpty(DomainConfig.ConfigurationNamingContext))
                {
                    return;
                }

                string url = null;
                if (!string.IsNullOrEmpty(DomainConfig.DomainController))
                {
                    url = "LDAP://" + DomainConfig.DomainController;
                    url += "/RootDSE";
                }
                else
                {
                    url = "LDAP://RootDSE";
                }
                logger.DebugFormat("Trying to connect to: {0} to get this.context", url);
                using (DirectoryEntry searchRoot = getDomainDirectoryEntry(url, DomainConfig))
                {
                    // A typical value has the form "CN=Configuration,DC=corp,DC=example".
                    // initDomainContextData appends it after "cn=Partitions,".
                    this.DomainConfig.ConfigurationNamingContext = searchRoot.Properties["configurationNamingContext"].Value.ToString();
                    logger.DebugFormat("Found Configuration naming context: {0}", DomainConfig.ConfigurationNamingContext);
                }

                logger.DebugFormat("Found Configurtion context: {0} ", DomainConfig.ConfigurationNamingContext);
            }
            catch (Exception ec)
            {
                logger.ErrorFormat("Failed to init AD domain context. Name: {0}, Admin user: {1}. DC: {2}. Error: {3}",
                     DomainConfig.ConfiguredName, DomainConfig.DomainController, DomainConfig.AdminUserName, ec.Message);
            }
        }

        public void importGroups()
        {
            logger.DebugFormat("Start to sync groups for domain: {0}", DomainConfig.ConfiguredName);
            reportProgress("Group discovery started");
            // Without a default naming context there is no search base, so the import stops before
            // touching Groups.
            if (string.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
            {
                //We could not query this domain. Err
                logger.ErrorFormat("Failed to query for domain context for domain: {0}", DomainConfig.ConfiguredName);
                return;
            }

            // A new collection replaces the old one on each run. Code holding the previous
            // reference keeps the previous result set.
            DomainConfig.Groups = new BlockingCollection<AdGroup>();
            try
            {
                var domainSearchPath = DomainConfig.getDomainContextURL();
                logger.DebugFormat("Connecting to: {0} as user: {1}", domainSearchPath, DomainConfig.AdminUserName);

                DirectorySearcher d = new DirectorySearcher(getDomainDirectoryEntry(domainSearchPath, DomainConfig));
                d.Filter = GROUP_FILTER;
                // A non-zero PageSize makes the searcher page through results, so domains with
                // more groups than the server's per-query limit are still fully listed.
                d.PageSize = 1000;
                d.SearchScope = SearchScope.Subtree;
                // Only the DN is fetched by the subtree search. The other attributes are read per
                // group through RefreshCache below.
                d.PropertiesToLoad.Add("distinguishedName");
                var result = d.FindAll();
                foreach (SearchResult res in result)
                {
                    try
                    {
                        var groupdn = getStringValue(res, "distinguishedName");
                        logger.DebugFormat("Found group: {0}", groupdn);

                        int primaryToken = 0;

                        DirectoryEntry entry = res.GetDirectoryEntry();
                        // primaryGroupToken is a constructed attribute that AD only returns on a
                        // base-level read of the object. It is therefore requested explicitly here
                        // together with member and cn.
                        entry.RefreshCache(new string[] { "primaryGroupToken", "member", "cn" });

                        PropertyValueCollection pvc = entry.Properties["primaryGroupToken"];
                        // A group without a token keeps 0. A group's token equals the
                        // primaryGroupID of users whose primary group it is, and the user import
                        // records that ID.
                        if (pvc.Value != null)
                        {
                            primaryToken = Int32.Parse(pvc.Value.ToString());
                        }

                        var groupName = getStringValue(entry, "cn");
                        // Member DNs are kept as separate array entries rather than joined,
                        // because the DNs themselves contain commas.
                        var members = getStringValues(entry, "member");
                        DomainConfig.Groups.Add(new AdGroup(groupdn, groupName, members, primaryToken));
                    }
                    catch (Exception ec)
                    {
                        // A failure on one group is logged and skipped, and the loop continues
                        // with the next result.
                        logger.ErrorFormat("Failed to sync one group for domain: {0}. Error: {1}", DomainConfig.ConfiguredName, ec.Message);
                    }
                }
                // The count reflects only the groups that were added successfully.
                reportProgress("Group discovery finished. Found: " + DomainConfig.Groups.Count);
            }
            catch (Exception ec)
            {
                logger.ErrorFormat("Failed to import groups for domain: {0}. Error: {1}", DomainConfig.DomainFQDN ?? DomainConfig.DomainNetbiosName, ec.Message);
            }
        }

        private void initDomainContextData()
        {
            //We configured this using just a short name. This API only works for FQDN. So we need to get the full name
            try
            {
                // Without a configured name there is nothing to match a crossRef against.
                if (string.IsNullOrWhiteSpace(this.DomainConfig.ConfiguredName))
                {
                    return;
                }
                // Skips the lookup when both names are already known. If only one is known, the
                // search still runs and can fill the other along with DefaultNamingContext.
                if (!string.IsNullOrEmpty(DomainConfig.DomainNetbiosName) && !string.IsNullOrEmpty(DomainConfig.DomainFQDN))
                {
                    return;
                }
                string url = null;
                if (!string.IsNullOrEmpty(this.DomainConfig.DomainController))
                {
                    // When ConfigurationNamingContext is still empty, for example after
                    // initConfigurationContext failed, this URL points at no real object. The bind
                    // then fails and is logged by this method's handler.
                    url = "LDAP://" + this.DomainConfig.DomainController + "/cn=Partitions," + this.DomainConfig.ConfigurationNamingContext;
                }
                else
                {
                    url = "LDAP://cn=Partitions," + this.DomainConfig.ConfigurationNamingContext;
                }

                logger.DebugFormat("Trying to connect to: {0} to init this.configuration context", url);
                using (DirectoryEntry searchRoot = getDomainDirectoryEntry(url, this.DomainConfig))
                {
                    using (DirectorySearcher search = new DirectorySearcher(searchRoot))
                    {
                        // systemFlags=3 selects crossRefs that describe domains. The OR part lets
                        // ConfiguredName be either the DNS root or the NetBIOS name. For example,
                        // "CORP" can match a crossRef with nETBIOSName CORP, dnsRoot corp.example
                        // and nCName DC=corp,DC=example.
                        search.Filter = "(&(systemFlags=3)(ObjectClass=crossRef)(|(dnsRoot=" + DomainConfig.ConfiguredName +
                            ")(nETBIOSName=" + DomainConfig.ConfiguredName + ")))";

                        logger.DebugFormat("Trying to search this.in partitions: {0}", search.Filter);
                        // crossRef objects are direct children of the Partitions container, so a
                        // one-level search is enough.
                        search.SearchScope = SearchScope.OneLevel;
                        // Only the first match is used.
                        SearchResult s = search.FindOne();

                        if (s != null)
                        {
                            ResultPropertyValueCollection pvc = s.Properties["dnsRoot"];
                            if (pvc.Count > 0)
                            {
                                this.DomainConfig.DomainFQDN = pvc[0].ToString();
                            }

                            pvc = s.Properties["nETBIOSName"];
                            if (pvc.Count > 0)
                            {
                                this.DomainConfig.DomainNetbiosName = pvc[0].ToString();
                            }

                            pvc = s.Properties["nCName"];
                            if (pvc.Count > 0)
                            {
                                // Filling DefaultNamingContext here is what lets initDomainContext
                                // keep this value instead of the RootDSE default.
                                this.DomainConfig.DefaultNamingContext = pvc[0].ToString();
                            }
                        }
                        else
                        {
                            logger.Error("Cannot find this. " + this.DomainConfig.DomainFQDN + ". Netbios name: " + this.DomainConfig.DomainNetbiosName + " in AD.");
                        }
                    }
                }
            }
            catch (Exception ec)
            {
                logger.ErrorFormat("Failed to initDomainData. Name: {0}, Admin user: {1}. DC: {2}. Error: {3}",
                    DomainConfig.ConfiguredName, DomainConfig.DomainController, DomainConfig.AdminUserName, ec.Message);
            }
        }


        /// <summary>
        /// Get AD users.
        /// </summary>
        /// <param name="contextUrl">if this is not null. This will be used as the context for searching users. Use for searching remote trusted domain users</param>
        public void importUsers(String contextUrl)
        {
            try
            {
                logger.DebugFormat("Retrive users for domain: {0}", DomainConfig.ConfiguredName);

                // The five collections are cleared before importUsers0 refills them, so the
                // derived lists reflect only this run. syncDomainUsers skips this clearing.
                Util.clearConcurrentList(DomainConfig.Users);
                Util.clearConcurrentList(DomainConfig.Companies);
                Util.clearConcurrentList(DomainConfig.Managers);
                Util.clearConcurrentList(DomainConfig.Departments);
                Util.clearConcurrentList(DomainConfig.Offices);

                // Any exception that escapes the per-user handling, such as a failed bind, is
                // logged here and not rethrown.
                importUsers0(contextUrl);
            }
            catch (Exception ec)
            {
                logger.ErrorFormat("Failed to load AD domain users. Name: {0}, Admin user: {1}. DC: {2}. Error: {3}",
                     DomainConfig.ConfiguredName, DomainConfig.DomainController, DomainConfig.AdminUserName, ec.Message);
            }
        }

        private void importUsers0(String contextUrl)
        {
            reportProgress("User discovery started");
            String domainSearchPath = DomainConfig.getDomainContextURL();
            if (!string.IsNullOrWhiteSpace(contextUrl))
            {
                domainSearchPath = "LDAP://" + contextUrl;
            }
            logger.DebugFormat("Connecting to: {0}", domainSearchPath);
            reportProgress("Connecting to " + domainSearchPath);

            using (DirectoryEntry domainRoot = getDomainDirectoryEntry(domainSearchPath, DomainConfig))
            {
                using (DirectorySearcher d = new DirectorySearcher(domainRoot))
                {
                    d.Filter = USER_FILTER;
                    d.SearchScope = SearchScope.Subtree;
                    d.PageSize = 1000;
                    // These names must match the keys read by updateUser and getOffice. An
                    // attribute not listed here is not returned by the search.
                    d.PropertiesToLoad.Add("displayName");
                    d.PropertiesToLoad.Add("physicalDeliveryOfficeName");
                    d.PropertiesToLoad.Add("StreetAddress");
                    d.PropertiesToLoad.Add("l");
                    d.PropertiesToLoad.Add("st");
                    d.PropertiesToLoad.Add("postalCode");
                    d.PropertiesToLoad.Add("co");
                    d.PropertiesToLoad.Add("userPrincipalName");
                    d.PropertiesToLoad.Add("title");
                    d.PropertiesToLoad.Add("distinguishedName");
                    d.PropertiesToLoad.Add("cn");
                    d.PropertiesToLoad.Add("sAMAccountName");
                    d.PropertiesToLoad.Add("company");
                    d.PropertiesToLoad.Add("manager");
                    d.PropertiesToLoad.Add("givenName");
                    d.PropertiesToLoad.Add("sn");
                    d.PropertiesToLoad.Add("department");
                    var adUseres = d.FindAll();
                    foreach (SearchResult u in adUseres)
                    {
                        try
                        {
                            var udn = getStringValue(u, "distinguishedName");
                            logger.DebugFormat("Found user: {0}", udn);
                            DirectoryEntry userEntry = u.GetDirectoryEntry();
                            // memberOf is re-read from the entry, and primaryGroupID is fetched
                            // too, because memberOf does not list the user's primary group.
                            // primaryGroupID matches the primaryGroupToken of that group.
                            userEntry.RefreshCache(new string[] { "memberOf", "primaryGroupID" });

                            PropertyValueCollection pvc = userEntry.Properties["memberOf"];
                            IList<String> memberOf = new List<String>();
                            // A user without memberOf values gets an empty list, not null.
                            if (pvc.Value != null)
                            {
                                for (int i = 0; i < pvc.Count; i++)
                                {
                                    memberOf.Add(pvc[i].ToString());
                                    logger.DebugFormat("User: {0} is in group: {1}", udn, pvc[i].ToString());
                                }
                            }

                            pvc = userEntry.Properties["primaryGroupID"];
                            // A missing primaryGroupID throws here. The handler below then skips
                            // this user.
                            int primaryGrpToken = Int32.Parse(pvc.Value.ToString());

                            var manager = getStringValue(u, "manager");

                            // getOffice returns null when the user has no office name, and such
                            // users add nothing to Offices.
                            var office = getOffice(u);
                            AdUser user = updateUser(u);
                            user.Office = office;
                            user.DN = udn;
                            user.MemberOf = memberOf;
                            user.PrimaruGroupID = primaryGrpToken;

                            //This will eventually include child domain users, if any
                            this.addUnique(DomainConfig.Users, user);
                            if (!string.IsNullOrWhiteSpace(user.Company))
                            {
                                this.addUnique(DomainConfig.Companies, user.Company);
                            }

                            if (!string.IsNullOrWhiteSpace(user.ManagerName))
                            {
                                this.addUnique(DomainConfig.Managers, user.ManagerName);
                            }

                            if (!string.IsNullOrWhiteSpace(user.Department))
                            {
                                this.addUnique(DomainConfig.Departments, user.Department);
                            }

                            if (user.Office != null)
                            {
                                addUniqueOffice(user.Office);

                            }
                        }
                        catch (Exception ec)
                        {
                            logger.ErrorFormat("Failed to sync user from AD: {0}", ec.Message);
                            reportProgress("User discovery error: " + ec.Message);
                        }
                    }

                }
            }
            reportProgress("User discovery finished. Found: " + DomainConfig.Users.Count);
        }

        /// <summary>
        /// Wraps importCompanies1 so that any failure, including a bind error, is logged and never
        /// thrown to the caller.
        /// </summary>
        public void importCompanies()
        {
            logger.DebugFormat("Sync company update for domain: {0}", DomainConfig.ConfiguredName);
            try
            {
                this.importCompanies1();
            }
            catch (Exception ec)
            {
                logger.ErrorFormat("Failed to sync user compnay data for domain: {0}. Error: {1}",
                DomainConfig.ConfiguredName, ec.Message);
            }
        }


        private void importCompanies1()
        {
            reportProgress("Company discovery started");
            // Only Companies is cleared and refilled; users, managers, departments and offices are
            // left as they are.
            Util.clearConcurrentList(DomainConfig.Companies);
            String domainSearchPath = DomainConfig.getDomainContextURL();
            logger.DebugFormat("Connecting to: {0}", domainSearchPath);
            reportProgress("Connecting to " + domainSearchPath);

            using (DirectoryEntry domainRoot = getDomainDirectoryEntry(domainSearchPath, DomainConfig))
            {
                using (DirectorySearcher d = new DirectorySearcher(domainRoot))
                {
                    d.Filter = USER_FILTER;
                    d.SearchScope = SearchScope.Subtree;
                    d.PageSize = 1000;
                    // Only company is requested, because this pass rebuilds the company list
                    // alone.
                    d.PropertiesToLoad.Add("company");
                    var adUseres = d.FindAll();
                    foreach (SearchResult u in adUseres)
                    {
                        try
                        {
                            var udn = getStringValue(u, "distinguishedName");
                            logger.DebugFormat("Found user: {0}", udn);
                            var company = getStringValue(u, "company");
                            if (!string.IsNullOrWhiteSpace(company))
                            {
                                // Blank company values are ignored, and repeated values are
                                // dropped by addUnique.
                                this.addUnique(DomainConfig.Companies, company);
                            }
                        }
                        catch (Exception ec)
                        {
                            logger.ErrorFormat("Failed to sync user company from AD: {0}", ec.Message);
                            reportProgress("Company discovery error: " + ec.Message);
                        }
                    }

                }
            }
            reportProgress("Company discovery finished. Found: " + DomainConfig.Companies.Count);
        }


        /// <summary>
        /// Offices are compared with ADOffice.Equals through a linear scan, so each distinct office
        /// is added once.
        /// </summary>
        private void addUniqueOffice(ADOffice newOff)
        {
            foreach (ADOffice ofc in DomainConfig.Offices)
            {
                if (ofc.Equals(newOff))
                {
                    return;
                }
            }
            this.DomainConfig.Offices.Add(newOff);
        }

        /// <summary>
        /// Keeps the collection free of duplicates by comparing each existing element with Equals
        /// before adding. Callers pass only non-blank strings or non-null objects, so the
        /// comparison never runs on a null value.
        /// </summary>
        private void addUnique<T>(BlockingCollection<T> list, T newVal)
        {
            foreach (T elem in list)
            {
                if (elem.Equals(newVal))
                {
                    return;
                }
            }
            list.Add(newVal);
        }

        //OU and container
        public void importOUS()
        {
            // The OU tree is read from the default naming context of this domain.
            String domainSearchPath = DomainConfig.getDomainContextURL();
            logger.DebugFormat("Impporting OUs and Containers from: {0}", domainSearchPath);
            reportProgress("OU discovery started");
            var rootNode = new AdOuOrContainer();
            // The new root is published before GetChildNodes fills it. A reader that looks at
            // OrgUnitsOrContainer during the import sees a partial tree.
            DomainConfig.OrgUnitsOrContainer = rootNode;
            GetChildNodes(domainSearchPath, rootNode);
        }


        private void reportProgress(string p)
        {
            if (this.DataListener != null)
            {
                // The handler runs synchronously on the importing thread, so a slow handler slows
                // down the import.
                this.DataListener.Invoke(this, p);
            }
        }

        /// <summary>
        /// A single subtree search returns every OU and container under the URL. Each DN is then
        /// folded into the tree by addToContainer, so the tree is built in one pass with no query
        /// per node. On error, nodes added before the failure stay in the tree.
        /// </summary>
        private void GetChildNodes(String url, AdOuOrContainer parent)
        {
            logger.DebugFormat("Importing OUs and Containers from: {0} under: {1}", url, parent.Name);

            try
            {
                using (DirectoryEntry domainRoot = getDomainDirectoryEntry(url, DomainConfig))
                {
                    using (DirectorySearcher d = new DirectorySearcher(domainRoot))
                    {
                        d.Filter = OU_AND_CONTAINER_FILTER;
                        // The size limit is set to its maximum, and paging in blocks of 1000 lets
                        // large directories return every entry.
                        d.SizeLimit = int.MaxValue;
                        d.PageSize = 1000;
                        d.SearchScope = SearchScope.Subtree;

                        IList<string> ouList = new List<string>();
                        var ouContainerList = d.FindAll();
                        int cnt = 0;
                        foreach (SearchResult res in ouContainerList)
                        {
                            // PropertiesToLoad is left empty, so the search returns all
                            // attributes, distinguishedName among them.
                            String dn = res.Properties["distinguishedName"][0].ToString();
                            cnt++;
                            addToContainer(parent, dn);
                        }
                        reportProgress("OU discovery finished. Found: " + cnt);
                        //Convert to tree list
                        convertFlatListToTree(ouList, parent);
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("Failed to list OUs under {0}. Error: {1}", url, e.Message);
            }
        }

        /// <summary>
        /// Builds the path from the root downward by splitting the DN on commas and reversing it.
        /// DC= parts are skipped, and each remaining RDN is found or created as a child. For
        /// example, "OU=Sales,OU=East,DC=corp,DC=example" yields root &gt; "OU=East" &gt;
        /// "OU=Sales".
        /// </summary>
        private void addToContainer(AdOuOrContainer parent, String dn)
        {
            String[] elems = dn.Split(new char[] { ',' });
            Array.Reverse(elems);
            AdOuOrContainer currentParent = parent;
            foreach (String elem in elems)
            {
                if (!elem.ToLower().StartsWith("dc="))
                {
                    //OU=PDC
                    AdOuOrContainer found = null;
                    foreach (AdOuOrContainer child in currentParent.ChildOuOrgainzations)
                    {
                        // Children are matched by the full RDN text, including its "OU=" or "CN="
                        // prefix, with a case-sensitive comparison.
                        if (child.Name == elem)
                        {
                            found = child;
                            break;
                        }
                    }
                    if (found == null)
                    {
                        found = new AdOuOrContainer(elem);
                        currentParent.ChildOuOrgainzations.Add(found);
                    }
                    currentParent = found;
                }
            }
        }


        private void convertFlatListToTree(IList<String> flatList, AdOuOrContainer parent)
        {
            while (flatList.Count > 0)
            {
                var ou = flatList[0];
                flatList.RemoveAt(0);
            }
        }

        public void importUpnSuffixes()
        {
            reportProgress("UPN suffixes discovery started");
            logger.DebugFormat("Start to retrieve UPN suffixes for domain: {0}", DomainConfig.ConfiguredName);
            BlockingCollection<String> upnList = new BlockingCollection<string>();
            // The domain's own FQDN is always the first suffix when it is known, because
            // uPNSuffixes holds only the extra suffixes.
            if (!String.IsNullOrEmpty(DomainConfig.DomainFQDN))
            {
                upnList.Add(DomainConfig.DomainFQDN);
            }
            try
            {
                var url = string.IsNullOrWhiteSpace(DomainConfig.DomainController)
                ? "LDAP://RootDSE" : "LDAP://" + DomainConfig.DomainController + "/RootDSE";
                // Reads the configuration context fresh from RootDSE instead of using the stored
                // ConfigurationNamingContext.
                var context = getDomainDirectoryEntry(url, DomainConfig).Properties["configurationNamingContext"].Value.ToString();
                var searchUpnURL = string.IsNullOrWhiteSpace(DomainConfig.DomainController)
                ? "LDAP://CN=Partitions," + context : "LDAP://" + DomainConfig.DomainController + "/CN=Partitions," + context;
                using (DirectoryEntry det = getDomainDirectoryEntry(searchUpnURL, DomainConfig))
                {
                    // The forest-wide alternative suffixes are stored on the Partitions container.
                    // When the attribute is absent, the loop simply adds nothing. Values are not
                    // checked for duplicates.
                    foreach (string upn in det.Properties["uPNSuffixes"])
                    {
                        upnList.Add(upn);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Cannot find this. " + DomainConfig.DomainFQDN + " in AD.", e);
            }
            // The list is assigned even after a failure. It then holds only the FQDN, or nothing.
            DomainConfig.UpnSuffixes = upnList;
            reportProgress("UPN suffixes discovery finished. Found: " + upnList.Count);
        }


        /// <summary>
        /// Returns null when the office name is blank, so users with only a city or street but no
        /// office name have no office. The remaining address fields are filled only after that
        /// check.
        /// </summary>
        private ADOffice getOffice(SearchResult res)
        {
            ADOffice office = new ADOffice();
            office.City = getStringValue(res, "l");
            office.OfficeName = getStringValue(res, "physicalDeliveryOfficeName");
            if (string.IsNullOrWhiteSpace(office.OfficeName))
            {
                return null;
            }
            office.StreeAddress = getStringValue(res, "StreetAddress");
            office.State = getStringValue(res, "st");
            office.PostalCode = getStringValue(res, "postalCode");
            office.Country = getStringValue(res, "co");
            return office;
        }

        /// <summary>
        /// Builds a new AdUser from the loaded attributes. Each field is the comma-joined text of
        /// that attribute. ManagerName holds the manager's DN as stored in AD.
        /// </summary>
        private AdUser updateUser(SearchResult searchResult)
        {
            AdUser user = new AdUser();
            //update the property
            user.SAMAccountName = getStringValue(searchResult, "sAMAccountName");
            user.Title = getStringValue(searchResult, "title");
            user.PrincipalName = getStringValue(searchResult, "userPrincipalName");
            user.CN = getStringValue(searchResult, "cn");
            user.Company = getStringValue(searchResult, "company");
            user.Department = getStringValue(searchResult, "department");
            // displayName is in the loaded property list of importUsers0, so the search returns
            // it.
            user.DisplayName = getStringValue(searchResult, "displayName");
            user.FirstName = getStringValue(searchResult, "givenName");
            user.LastName = getStringValue(searchResult, "sn");
            user.ManagerName = getStringValue(searchResult, "manager");
            return user;
        }


        /// <summary>
        /// Joins all values of an attribute with commas, so "a", "b", "c" becomes "a,b,c" and a
        /// single value comes back unchanged. Multi-valued DN attributes should go through
        /// getStringValues instead, because DNs contain commas.
        /// </summary>
        private string getStringValue(SearchResult searchResult, string key)
        {
            var values = searchResult.Properties[key];
            if (values != null)
            {
                string store = "";
                for (int i = 0; i < values.Count; i++)
                {
                    store += values[i].ToString();
                    if (i < values.Count - 1)
                    {
                        store += ",";
                    }
                }
                return store;
            }
            return null;
        }

        /// <summary>
        /// Same joining as the SearchResult overload, but reads from a DirectoryEntry's property
        /// cache, which holds whatever RefreshCache loaded.
        /// </summary>
        private string getStringValue(DirectoryEntry entry, string key)
        {
            var values = entry.Properties[key];
            if (values != null)
            {
                string store = "";
                for (int i = 0; i < values.Count; i++)
                {
                    store += values[i].ToString();
                    if (i < values.Count - 1)
                    {
                        store += ",";
                    }
                }
                return store;
            }
            return null;
        }


        /// <summary>
        /// Returns every value as a separate string, and an empty array when there are none.
        /// </summary>
        private string[] getStringValues(SearchResult searchResult, string key)
        {
            IList<string> result = new List<String>();
            var values = searchResult.Properties[key];
            if (values != null)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    result.Add(values[i].ToString());
                }
            }
            return result.ToArray<string>();
        }


        /// <summary>
        /// Entry-based twin of the overload above. importGroups uses it for member DNs read after
        /// RefreshCache.
        /// </summary>
        private string[] getStringValues(DirectoryEntry entry, string key)
        {
            IList<string> result = new List<String>();
            var values = entry.Properties[key];
            if (values != null)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    result.Add(values[i].ToString());
                }
            }
            return result.ToArray<string>();
        }


        /// <summary>
        /// Refreshes users against the own domain without clearing the collections first. Existing
        /// entries stay, and new ones are added through the duplicate checks, so users already
        /// listed remain even if they no longer appear in AD.
        /// </summary>
        public void syncDomainUsers()
        {
            logger.DebugFormat("Sync update for domain: {0}", DomainConfig.ConfiguredName);
            try
            {
                this.importUsers0(null);
            }
            catch (Exception ec)
            {
                logger.ErrorFormat("Failed to sync user data for domain: {0}. Error: {1}",
                DomainConfig.ConfiguredName, ec.Message);
            }
        }


        /// <summary>
        /// Runs the full import in a fixed order: UPN suffixes, OU tree, groups, then users.
        /// contextUrl affects only the user step.
        /// </summary>
        public void importDomainDataFromAdc(string contextUrl)
        {
            logger.Debug("Init AD domain data: " + DomainConfig.ConfiguredName);
            this.importUpnSuffixes();
            this.importOUS();
            this.importGroups();
            this.importUsers(contextUrl);
        }


        /// <summary>
        /// Works against the domainConfig argument, not this instance's DomainConfig. It returns a
        /// SortedList keyed by setting names. Single-valued attributes get a key only when present.
        /// ProxyAddress and ADGroup are always set and may be empty.
        /// </summary>
        public IDictionary<String, object> importAdAccount(AdDomainConfig domainConfig, String samAccountNameInput)
        {
            IDictionary<String, object> dict = new SortedList<String, object>();
            using (DirectoryEntry root = getDomainDirectoryEntry(domainConfig.getDomainContextURL(), domainConfig))
            {
                using (DirectorySearcher sr = new DirectorySearcher(root))
                {
                    SearchResult found = null;
                    // The account name is escaped before it goes into the filter, so characters
                    // such as * or ( are matched literally.
                    sr.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(samAccountNameInput) + "))";
                    sr.SizeLimit = 999999;
                    sr.CacheResults = false;

                    found = sr.FindOne();
                    if (found != null)
                    {
                        DirectoryEntry entry = found.GetDirectoryEntry();
                        // Stores the name exactly as the caller passed it, not as the directory
                        // spells it.
                        dict["UserConfig_AD_SamAccountName"] = samAccountNameInput;

                        if (entry.Properties["displayName"].Value != null)
                        {
                            string displayName = entry.Properties["displayName"][0].ToString();
                            dict["UserConfig_AD_Display_Name"] = displayName;
                        }

                        if (entry.Properties["givenName"].Value != null)
                        {
                            String givenName = entry.Properties["givenName"][0].ToString();
                            dict["UserConfig_AD_First_Name"] = givenName;
                        }

                        if (entry.Properties["sn"].Value != null)
                        {
                            String sn = entry.Properties["sn"][0].ToString();
                            dict["UserConfig_AD_Last_Name"] = sn;
                        }

                        if (entry.Properties["description"].Value != null)
                        {
                            String desc = entry.Properties["description"][0].ToString();
                            dict["UserConfig_AD_Description"] = desc;
                        }

                        if (entry.Properties["mail"].Value != null)
                        {
                            String mailUpn = entry.Properties["mail"][0].ToString(); ;
                            // The mail address is stored under the shared Exchange mailbox input
                            // key, not under a UserConfig_AD key.
                            dict[IdentConstants.UserConfig_Exchange_Mailbox_Input] = mailUpn;
                        }

                        var proxyAddressesPropCol = entry.Properties["proxyAddresses"];
                        var proxyAddressString = "";
                        // Every proxy address is followed by a semicolon, so two values give
                        // "smtp:a@x;SMTP:b@x;", with a trailing separator.
                        foreach (string propValue in proxyAddressesPropCol)
                        {
                            proxyAddressString += (propValue + ";");
                        }
                        dict["UserConfig_AD_ProxyAddress"] = proxyAddressString;


                        if (entry.Properties["manager"].Value != null)
                        {
                            String val = entry.Properties["manager"][0].ToString(); ;
                            dict["UserConfig_AD_Manager"] = val;
                        }

                        if (entry.Properties["department"].Value != null)
                        {
                            String val = entry.Properties["department"][0].ToString(); ;
                            dict["UserConfig_AD_Department"] = val;
                        }

                        if (entry.Properties["employeeID"].Value != null)
                        {
                            String val = entry.Properties["employeeID"][0].ToString(); ;
                            dict["UserConfig_AD_employeeID"] = val;
                        }

                        if (entry.Properties["employeeNumber"].Value != null)
                        {
                            String val = entry.Properties["employeeNumber"][0].ToString(); ;
                            dict["UserConfig_AD_employeeNumber"] = val;
                        }

                        if (entry.Properties["homeMDB"].Value != null)
                        {
                            String val = entry.Properties["homeMDB"][0].ToString(); ;
                            dict["UserConfig_AD_HomeMDB"] = val;
                        }

                        if (entry.Properties["homeMTA"].Value != null)
                        {
                            String val = entry.Properties["homeMTA"][0].ToString(); ;
                            dict["UserConfig_AD_HomeMTA"] = val;
                        }

                        if (entry.Properties["mobile"].Value != null)
                        {
                            string val = entry.Properties["mobile"][0].ToString();
                            dict["UserConfig_AD_Mobile_Phone"] = val;
                        }

                        if (entry.Properties["telephoneNumber"].Value != null)
                        {
                            string val = entry.Properties["telephoneNumber"][0].ToString();
                            dict["UserConfig_AD_Desk_Phone"] = val;
                        }

                        if (entry.Properties["title"].Value != null)
                        {
                            string val = entry.Properties["title"][0].ToString();
                            dict["UserConfig_AD_Title"] = val;
                        }

                        if (entry.Properties["userPrincipalName"].Value != null)
                        {
                            string val = entry.Properties["userPrincipalName"][0].ToString();
                            dict["UserConfig_AD_userPrincipalName"] = val;
                        }

                        if (entry.Properties["whenCreated"].Value != null)
                        {
                            string val = entry.Properties["whenCreated"][0].ToString();
                            dict["UserConfig_AD_whenCreated"] = val;
                        }

                        if (entry.Properties["homeDirectory"].Value != null)
                        {
                            string val = entry.Properties["homeDirectory"][0].ToString();
                            dict["UserConfig_AD_HomeFolder_Path"] = val;
                        }

                        if (entry.Properties["homeDrive"].Value != null)
                        {
                            string val = entry.Properties["homeDrive"][0].ToString();
                            dict["UserConfig_AD_HomeFolder_Drive"] = val;
                        }

                        //getting member groups
                        var primaryUsersMemberOfGroupsPropCol = entry.Properties["memberOf"];
                        var adGroupString = "";
                        // Group DNs are joined the same way, for example
                        // "CN=A,DC=corp,DC=example;CN=B,DC=corp,DC=example;".
                        foreach (string propValue in primaryUsersMemberOfGroupsPropCol)
                        {
                            adGroupString += (propValue + ";");
                        }
                        dict["UserConfig_ADGroup"] = adGroupString;

                        // The entry is disposed here explicitly because it was not opened in a
                        // using block.
                        entry.Dispose();
                    }
                    else
                    {
                        // A missing account throws to the caller, since this method has no handler
                        // of its own.
                        throw new Exception("Unable to find User in AD: " + samAccountNameInput);
                    }
                }
            }
            return dict;
        }


        /// <summary>
        /// Looks the user up by sAMAccountName when it is given, and otherwise by UPN. It then asks
        /// ADSI for the user's group list. Each entry added is the group's relative name as
        /// DirectoryEntry.Name reports it, for example "CN=Sales".
        /// </summary>
        public IList<string> getUserGroups1(string samAcountName, string upn)
        {
            IList<string> groups = new List<string>();
            using (DirectoryEntry rootEntry = getDomainDirectoryEntry(DomainConfig.getDomainContextURL(), DomainConfig))
            {
                DirectorySearcher search = null;

                if (!String.IsNullOrEmpty(samAcountName))
                {
                    search = new DirectorySearcher(rootEntry, "(sAMAccountName=" + escapeLdapFilterValue(samAcountName) + ")");
                }
                else if (!String.IsNullOrEmpty(upn))
                {
                    search = new DirectorySearcher(rootEntry, "(userPrincipalName=" + escapeLdapFilterValue(upn) + ")");
                }

                SearchResult sr = search.FindOne();
                if (sr != null)
                {
                    // This entry is created from the path alone, without the admin credentials
                    // that getDomainDirectoryEntry would add.
                    DirectoryEntry user = new DirectoryEntry(sr.Path);
                    foreach (Object grp in (System.Collections.IEnumerable)user.Invoke("Groups"))
                    {
                        DirectoryEntry g = new DirectoryEntry(grp);
                        groups.Add(g.Name);
                    }
                }
            }

            return groups;
        }

        /// <summary>
        /// The bind happens lazily when the property is read, so a wrong password or an unreachable
        /// server throws there. Both cases are logged and return false, and the caller cannot tell
        /// them apart.
        /// </summary>
        public bool canLoginToDomain(String name, String password)
        {
            try
            {
                using (DirectoryEntry de = new DirectoryEntry(DomainConfig.getDomainContextURL(), name, password))
                {
                    return !String.IsNullOrEmpty(de.Properties["distinguishedName"][0].ToString());
                }
            }
            catch (Exception e)
            {
                logger.Error("Cannot connect to AD by user: " + name, e);
            }
            return false;
        }


        /// <summary>
        /// Finds the domain of the current process's context and lists the names of all domains in
        /// its forest. Any failure is logged and an empty list is returned.
        /// </summary>
        public static IList<String> getDomainsForCurrentContext()
        {
            IList<string> domains = new List<String>();
            try
            {
                var currentForest = System.DirectoryServices.ActiveDirectory.Domain
                    .GetDomain(new System.DirectoryServices.ActiveDirectory.DirectoryContext(System.DirectoryServices.ActiveDirectory.DirectoryContextType.Domain)).Forest;
                foreach (Domain domain in currentForest.Domains)
                {
                    domains.Add(domain.Name);
                }
            }
            catch (Exception ec)
            {
                logger.Error("Failed to get domain list for current context", ec);
            }
            return domains;
        }



        /// <summary>
        /// The admin credentials are used only when AdminUserName is non-null; an empty name still
        /// counts as set. Otherwise the entry binds as the current process identity.
        /// </summary>
        private DirectoryEntry getDomainDirectoryEntry(String url, AdDomainConfig domain)
        {
            if (domain == null || domain.AdminUserName == null)
            {
                return new DirectoryEntry(url);
            }
            else
            {
                return new DirectoryEntry(url, domain.AdminUserName, domain.AdminUserPassword);
            }
        }

        /// <summary>
        /// Replaces the characters that are special in LDAP filters with a backslash and their hex
        /// code. For example, "a*(b)" becomes "a\2a\28b\29". Null or empty input is returned
        /// unchanged.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var sb = new System.Text.StringBuilder();
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '\\':
                        sb.Append("\\5c");
                        break;
                    case '*':
                        sb.Append("\\2a");
                        break;
                    case '(':
                        sb.Append("\\28");
                        break;
                    case ')':
                        sb.Append("\\29");
                        break;
                    case '\0':
                        sb.Append("\\00");
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }

        public void refreshUnixAttributes()
        {
            // Unlike the constructor path, this call neither catches exceptions nor takes adlock,
            // so NIS errors reach the caller.
            initUnixAttributes();
        }

        //Update the UID Max Number for AD domain
        public void updateNisMaxUid(NISDomainData ndd, int maxUid)
        {
            // Writes the new maximum UID to the NIS domain entry whose path was stored during
            // discovery, and commits it at once. ndd.UidMax in memory is not changed here.
            using (DirectoryEntry nisServer = getDomainDirectoryEntry(ndd.DirectoryURL, DomainConfig))
            {
                nisServer.Properties["msSFU30MaxUidNumber"].Value = maxUid;
                nisServer.CommitChanges();
            }
        }
    }
}
