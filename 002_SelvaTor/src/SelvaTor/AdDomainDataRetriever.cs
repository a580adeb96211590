/*
 * Reads and updates Active Directory data for one configured domain through
 * System.DirectoryServices, and stores what it finds on the shared AdDomainConfig object. The
 * constructor runs context setup on the calling thread under one lock, in a fixed order:
 * configuration naming context, the domain's partition record, RootDSE, then NIS data. Setup is
 * skipped once a default naming context is known. The import methods then bind to the domain root
 * from getDomainContextURL and fill the config's users, groups, companies, offices, OU tree and
 * UPN suffixes, reporting progress strings through DataListener. Every bind except the login check
 * and group membership lookup goes through getDomainDirectoryEntry.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Text;
using System.Threading;
using ZNLogManager;

namespace SelvaTor
{
	public class AdDomainDataRetriever
	{
		/// <summary>
		/// Subscribers receive this retriever as sender and a readable progress message;
		/// reportProgress raises it only when at least one handler is attached, so progress
		/// reporting is optional.
		/// </summary>
		public event AdDataUpdateListener DataListener;
		public AdDomainConfig DomainConfig { get; set; }
		/// <summary>
		/// Serialises context setup so the constructor's call and any thread started by
		/// ensureDomainContext never run the discovery steps at the same time; whichever enters
		/// second finds the naming context set and returns.
		/// </summary>
		private Object adlock = new Object();
		private static ILogger logger = LoggerManager
				.getLogger(typeof(AdDomainDataRetriever));

		/// <summary>
		/// Restricting objectCategory to Person keeps computer accounts out, since those also carry
		/// objectClass=user.
		/// </summary>
		private string USER_FILTER = "(&(objectCategory=Person)(objectClass=user))";
		private string GROUP_FILTER = "(&(objectClass=group))";
		/// <summary>
		/// Matches both organizational units and plain containers; GetChildNodes runs it as one
		/// subtree search from the domain root.
		/// </summary>
		private string OU_AND_CONTAINER_FILTER = "(|(ObjectClass=organizationalUnit)(ObjectClass=Container))";
		private static string[] knownProperties = new string[] {
			AdConstants.sAMAccountName, AdConstants.displayName, AdConstants.givenName,
            AdConstants.sn, AdConstants.title, AdConstants.department};
		/// <summary>
		/// Holds the most recent setup thread started by ensureDomainContext; each call that finds
		/// no naming context replaces it with a new thread.
		/// </summary>
		private Thread initThread;

		public AdDomainDataRetriever(AdDomainConfig adDomainConfig)
		{
			this.DomainConfig = adDomainConfig;

			// Setup runs synchronously, so construction blocks on directory round trips. Each step
			// logs its own errors instead of throwing, so construction can finish with the naming
			// context still empty.
			ensureDomainContextBackground();
		}

		/// <summary>
		/// Non-blocking retry of setup. When no naming context is known, it starts a thread running
		/// the same steps and returns at once, so the context may not be ready on return. That
		/// thread waits on adlock, which is still held here while it starts.
		/// </summary>
		public void ensureDomainContext()
		{
			lock (adlock)
			{
				if (!String.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
				{
					return;
				}

				initThread = new Thread(ensureDomainContextBackground);
				initThread.Start();
			}
		}

		private void ensureDomainContextBackground()
		{
			lock (adlock)
			{
				// Returns at once when a non-blank default naming context exists, which keeps
				// repeat calls cheap.
				if (!String.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
				{
					return;
				}

				// The order matters. The configuration naming context is needed to build the
				// Partitions URL in initDomainContextData, which may supply DefaultNamingContext
				// from the crossRef's nCName. initDomainContext then fills what is still missing
				// from RootDSE. NIS comes last because its URL is built from the default naming
				// context.
				initConfigurationContext();
				initDomainContextData();
				initDomainContext();

				// NIS failures only produce a warning, because the log message treats NIS as
				// optional and the rest of the context is already set by this point.
				try
				{
					initUnixAttributes();
				}
				catch (Exception e)
				{
					logger.Warn("Failed to get NIS data, please ignore if NIS is not supported in the environment", e);
				}
			}
		}

		/// <summary>
		/// Rebuilds DomainConfig.NisDomains in two passes. First, each child of the ypservers
		/// container becomes a NISDomainData with its name, current maximum UID and path. Then, per
		/// NIS domain, a subtree search for groups tagged with that name fills NisGroups with cn
		/// mapped to gidNumber. The list is cleared first, so a refresh replaces entries instead of
		/// appending.
		/// </summary>
		private void initUnixAttributes()
		{
			Util.clearConcurrentList(DomainConfig.NisDomains);

			var ypContext = "LDAP://CN=ypservers,CN=ypServ30,CN=RpcServices,CN=System," + DomainConfig.DefaultNamingContext;

			logger.Debug("Querying " + ypContext + " for NIS domain data");

			using (var ypserversCtx = getDomainDirectoryEntry(ypContext, DomainConfig))
			{
				// NIS domains are stored in the children of ypservers object
				foreach (DirectoryEntry child in ypserversCtx.Children)
				{
					var cn = child.Properties["cn"].Value.ToString();

					// The bydefaults child is skipped, so it never becomes a NISDomainData entry.
					if (cn == "bydefaults")
					{
						continue;
					}

					logger.Debug("Found NIS domain: " + cn);

					var ndd = new NISDomainData();
					
					// A child without cn or msSFU30MaxUidNumber throws on the Value access; that
					// ends the first pass, and domains added so far stay in the list.
					var curUid = child.Properties["msSFU30MaxUidNumber"].Value.ToString();
					
					logger.Debug("Current NIS max UID: " + curUid);
					
					// Int32.Parse throws on a non-numeric value, with the same effect as a missing
					// attribute.
					ndd.UidMax = Int32.Parse(curUid);
					ndd.NisDomainName = cn;
					// The child's ADsPath is kept so updateNisMaxUid can bind straight to this
					// object later.
					ndd.DirectoryURL = child.Path;

					DomainConfig.NisDomains.Add(ndd);
				}
			}

			foreach (var ndd in DomainConfig.NisDomains)
			{

				// The domain root URL is the same for every NIS domain; a new entry and searcher
				// are created on each iteration.
				var ctxUrl = DomainConfig.getDomainContextURL();

				logger.DebugFormat("Connecting to: {0} as user: {1}", ctxUrl, DomainConfig.AdminUserName);
				var directoryEntry = getDomainDirectoryEntry(ctxUrl, DomainConfig);

				var ds = new DirectorySearcher(directoryEntry);
				// Example: for NIS domain corp the filter is
				// (&(objectClass=group)(msSFU30NisDomain=corp)).
				ds.Filter = String.Format("(&(objectClass=group)(msSFU30NisDomain={0}))",
				ndd.NisDomainName);
				ds.SearchScope = SearchScope.Subtree;
				ds.PropertiesToLoad.Add(AdConstants.cn);
				ds.PropertiesToLoad.Add(AdConstants.gidNumber);
				var SearchResults = ds.FindAll();
				foreach (SearchResult searchResult in SearchResults)
				{
					var name = getStringValue(searchResult, AdConstants.cn);

					// gidNumber is cast straight to Int32; a group with no gidNumber throws on the
					// [0] index and ends the pass.
					var gid = (Int32) searchResult.Properties[AdConstants.gidNumber][0];

					logger.DebugFormat("Found NIS group: {0}", name);

					// The indexer assignment means a second group with the same cn overwrites the
					// earlier GID instead of throwing.
					ndd.NisGroups[name] = gid;
				}
			}
		}

		/// <summary>
		/// Reads RootDSE to fill the default and configuration naming contexts. It uses the
		/// configured controller if there is one, otherwise the default server. When no controller
		/// is configured, it also records the controller's DNS host name. If, in addition, no name
		/// was configured, it takes the domain's name and reruns initDomainContextData.
		/// </summary>
		private void initDomainContext()
		{
			try
			{
				// The method returns straight away when a domain controller and the default naming
				// context are both known; otherwise RootDSE is read below.
				if (!String.IsNullOrEmpty(DomainConfig.DomainController) && !String.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
				{
					return;
				}
				String url = null;

				if (!String.IsNullOrEmpty(DomainConfig.DomainController))
				{
					url = "LDAP://" + DomainConfig.DomainController;
					url += "/RootDSE";
				}
				else
				{
					url = "LDAP://RootDSE";
				}


				logger.DebugFormat("Trying to connect to: {0} to get this.context", url);

				using (DirectoryEntry DE = getDomainDirectoryEntry(url, this.DomainConfig))
				{
					// An existing naming context, such as one taken from the crossRef nCName, is
					// kept; the configuration naming context is always overwritten from RootDSE.
					if (String.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
					{
						DomainConfig.DefaultNamingContext =
							DE.Properties[AdConstants.defaultNamingContext].Value.ToString();
					}
					DomainConfig.ConfigurationNamingContext =
						DE.Properties[AdConstants.configurationNamingContext].Value.ToString();

					logger.DebugFormat("Found default naming context: {0}", DomainConfig.DefaultNamingContext);

					if (String.IsNullOrEmpty(DomainConfig.DomainController))
					{
						String dc = DE.Properties[AdConstants.serverName].Value.ToString();

						logger.DebugFormat("Trying to connect to: {0} to get this.controller", dc);

						using (DirectoryEntry DEU = getDomainDirectoryEntry("LDAP://" + url, DomainConfig))
						{
							// dNSHostName is read from the RootDSE entry, which describes the
							// controller that answered the bind.
							DomainConfig.DomainController = DE.Properties[AdConstants.dNSHostName].Value.ToString();
							this.reportProgress("Found domain controller: " + DomainConfig.DomainController);
						}

						// Only when no name was configured: the domain head object's name becomes
						// both NetBIOS name and configured name. initDomainContextData is then
						// called again, now that it has a name to search for.
						if (String.IsNullOrWhiteSpace(DomainConfig.ConfiguredName))
						{
							using (DirectoryEntry DEU = getDomainDirectoryEntry("LDAP://" + DomainConfig.DefaultNamingContext,
								DomainConfig))
							{
								DomainConfig.DomainNetbiosName = DEU.Properties[AdConstants.name].Value.ToString();
								DomainConfig.ConfiguredName = DomainConfig.DomainNetbiosName;
							}
							initDomainContextData();
						}
					}
				}

				// Only null triggers this, not a blank value. The thrown exception is caught by
				// the handler below, so callers never see it; only the log and the progress
				// message record the failure.
				if (DomainConfig.DefaultNamingContext == null)
				{


					logger.ErrorFormat("Failed to get this LDAP path for this. {0}. Netbios name: {1}. DC: {2}", 
						DomainConfig.DomainFQDN, DomainConfig.DomainNetbiosName, DomainConfig.DomainController);
					this.reportProgress("Failed to find domain default naming context");
					throw new Exception("this.data is not valid, missing or invalid domainName and DomainController");
				}
				logger.DebugFormat("Found this.default naming context path: {0}. Configurtion context: {1} "
					, DomainConfig.DefaultNamingContext, DomainConfig.ConfigurationNamingContext);
			}

			catch (Exception exp)
			{
				logger.ErrorFormat("Failed to init AD domain context. Name: {0}, Admin user: {1}. DC: {2}. Error: {3}",
					DomainConfig.ConfiguredName, DomainConfig.DomainController, DomainConfig.AdminUserName, exp.Message);
			}
		}

		/// <summary>
		/// Fills only ConfigurationNamingContext from RootDSE, and only while it is empty. Errors
		/// are logged and swallowed, which leaves the value empty for the later steps.
		/// </summary>
		private void initConfigurationContext()
		{
			try
			{
				if (!String.IsNullOrEmpty(DomainConfig.ConfigurationNamingContext))
				{
					return;
				}
				String url = null;

				if (!String.IsNullOrEmpty(DomainConfig.DomainController))
				{
					url = "LDAP://" + DomainConfig.DomainController;
					url += "/RootDSE";
				}
				else
				{
					url = "LDAP://RootDSE";
				}


				logger.DebugFormat("Trying to connect to: {0} to get this.context", url);

				using (DirectoryEntry DE = getDomainDirectoryEntry(url, this.DomainConfig))
				{
					DomainConfig.ConfigurationNamingContext =
						DE.Properties[AdConstants.configurationNamingContext].Value.ToString();

					logger.DebugFormat("Found Configuration naming context: {0}",
						DomainConfig.ConfigurationNamingContext);
				}


				logger.DebugFormat("Found Configurtion context: {0} ", DomainConfig.ConfigurationNamingContext);
			}

			catch (Exception exp)
			{
				logger.ErrorFormat("Failed to init AD domain context. Name: {0}, Admin user: {1}. DC: {2}. Error: {3}",
					DomainConfig.ConfiguredName, DomainConfig.DomainController, DomainConfig.AdminUserName, exp.Message);
			}
		}

		/// <summary>
		/// Requires a default naming context; without one it logs and returns, leaving Groups
		/// untouched. Otherwise it assigns a new collection, so anyone holding the old one keeps
		/// the previous snapshot.
		/// </summary>
		public void importGroups()
		{
			logger.DebugFormat("Start to sync groups for domain: {0}", DomainConfig.ConfiguredName);
			this.reportProgress("Group discovery started");
			if (String.IsNullOrWhiteSpace(DomainConfig.DefaultNamingContext))
			{
				logger.ErrorFormat("Failed to query for domain context for domain: {0}", DomainConfig.ConfiguredName);
				return;
			}

			DomainConfig.Groups = new BlockingCollection<AdGroup>();

			try
			{
				var ctxUrl = DomainConfig.getDomainContextURL();

				logger.DebugFormat("Connecting to: {0} as user: {1}", ctxUrl, DomainConfig.AdminUserName);
				var directoryEntry = getDomainDirectoryEntry(ctxUrl, DomainConfig);

				var ds = new DirectorySearcher(directoryEntry);
				ds.Filter = GROUP_FILTER;
				// Setting PageSize turns on paged results, so more groups than the server's
				// per-query limit still come back.
				ds.PageSize = 1000;
				ds.SearchScope = SearchScope.Subtree;
				ds.PropertiesToLoad.Add(AdConstants.distinguishedName);
				var SearchResults = ds.FindAll();
				foreach (SearchResult searchResult in SearchResults)
				{
					// A failure on one group is logged and the loop continues, so Groups can hold
					// fewer entries than the search returned.
					try
					{
						var dn = getStringValue(searchResult, AdConstants.distinguishedName);
						logger.DebugFormat("Found group: {0}", dn);
						var primaryGid = 0;
						// Each group is bound and refreshed for primaryGroupToken, a constructed
						// attribute that must be requested explicitly rather than loaded with the
						// search.
						var entry = searchResult.GetDirectoryEntry();
						entry.RefreshCache(new string[] { "primaryGroupToken", "member", "cn" });

						var gidValue = entry.Properties["primaryGroupToken"];
						// Groups without a token keep primaryGid 0.
						if (gidValue.Value != null)
						{
							primaryGid = int.Parse(gidValue.Value.ToString());
						}

						var name = getStringValue(entry, "cn");

						var members = getStringValues(entry, "member");

						DomainConfig.Groups.Add(new AdGroup(dn, name, members, primaryGid));
					}
					catch (Exception exp)
					{
						logger.ErrorFormat("Failed to sync one group for domain: {0}. Error: {1}", DomainConfig.ConfiguredName, exp.Message);
					}

				}

				this.reportProgress("Group discovery finished. Found: " + DomainConfig.Groups.Count);
			}

			catch (Exception exp)
			{
				logger.ErrorFormat("Failed to import groups for domain: {0}. Error: {1}",
					DomainConfig.DomainFQDN ?? DomainConfig.DomainNetbiosName, exp.Message);
			}
		}

		/// <summary>
		/// Looks up the domain's crossRef object under CN=Partitions in the configuration naming
		/// context and copies dnsRoot, nETBIOSName and nCName into the config. It does nothing
		/// without a configured name, or when both the NetBIOS name and the FQDN are already known.
		/// </summary>
		private void initDomainContextData()
		{
			try
			{
				if (String.IsNullOrWhiteSpace(DomainConfig.ConfiguredName))
				{
					return;
				}
				if (!String.IsNullOrEmpty(DomainConfig.DomainNetbiosName)
					&& !String.IsNullOrEmpty(DomainConfig.DomainFQDN))
				{
					return;
				}
				String url = null;

				if (!String.IsNullOrEmpty(DomainConfig.DomainController))
				{
					url = "LDAP://" + DomainConfig.DomainController;
					url += "/cn=Partitions," + DomainConfig.ConfigurationNamingContext;
				}
				else
				{
					url = "LDAP://cn=Partitions," + DomainConfig.ConfigurationNamingContext;
				}

				logger.DebugFormat("Trying to connect to: {0} to init this.configuration context", url);
				using (DirectoryEntry DE = getDomainDirectoryEntry(url, this.DomainConfig))
				{
					using (var ds = new DirectorySearcher(DE))
					{
						// ConfiguredName is compared with both dnsRoot and nETBIOSName, so either
						// form of the domain name finds the same crossRef. OneLevel keeps the
						// search to direct children of Partitions.
						ds.Filter = "(&(systemFlags=3)(ObjectClass=crossRef)(|(dnsRoot=" +
							DomainConfig.ConfiguredName + ")(nETBIOSName=" + DomainConfig.ConfiguredName + ")))";
						logger.DebugFormat("Trying to search this.in partitions: {0}", ds.Filter);
						ds.SearchScope = SearchScope.OneLevel;
						// FindOne takes only the first match; each attribute is copied only when
						// it has at least one value.
						var dsEnry = ds.FindOne();
						if (dsEnry != null)
						{
							var values = dsEnry.Properties[AdConstants.dnsRoot];
							if (values.Count > 0)
							{
								DomainConfig.DomainFQDN = values[0].ToString();
							}
							values = dsEnry.Properties[AdConstants.nETBIOSName];
							if (values.Count > 0)
							{
								DomainConfig.DomainNetbiosName = values[0].ToString();
							}
							values = dsEnry.Properties[AdConstants.nCName];
							if (values.Count > 0)
							{
								DomainConfig.DefaultNamingContext = values[0].ToString();
							}


						}
						else
						{
							logger.Error("Cannot find this. " + DomainConfig.DomainFQDN +
								". Netbios name: " + DomainConfig.DomainNetbiosName + " in AD.");
						}
					}

				}
			}
			catch (Exception e)
			{
				logger.ErrorFormat("Failed to initDomainData. Name: {0}, Admin user: {1}. DC: {2}. Error: {3}", 
					DomainConfig.ConfiguredName, DomainConfig.DomainController, DomainConfig.AdminUserName, e.Message);
			}
		}

		/// <summary>
		/// Clears users and the four derived lists before the walk, so they are rebuilt from
		/// scratch. Any exception escaping the walk is logged, and the lists stay partly filled.
		/// </summary>
		public void importUsers(string contextUrl)
		{
			try
			{
				logger.DebugFormat("Retrive users for domain: {0}", DomainConfig.ConfiguredName);

				Util.clearConcurrentList(DomainConfig.Users);
				Util.clearConcurrentList(DomainConfig.Companies);
				Util.clearConcurrentList(DomainConfig.Managers);
				Util.clearConcurrentList(DomainConfig.Departments);
				Util.clearConcurrentList(DomainConfig.Offices);
				this.importUsers0(contextUrl);
			}
			catch (Exception exp)
			{
				logger.ErrorFormat("Failed to load AD domain users. Name: {0}, Admin user: {1}. DC: {2}. Error: {3}",
					DomainConfig.ConfiguredName, DomainConfig.DomainController, DomainConfig.AdminUserName, exp.Message);
			}

		}




		private void importUsers0(string contextUrl)
		{
			this.reportProgress("User discovery started");

			var fullCtxUrl = DomainConfig.getDomainContextURL();

			if (!String.IsNullOrWhiteSpace(contextUrl))
			{
				fullCtxUrl = "LDAP://" + contextUrl;
			}

			logger.DebugFormat("Connecting to: {0}", fullCtxUrl);
			this.reportProgress("Connecting to " + fullCtxUrl);
			using (var directoryEntry = getDomainDirectoryEntry(fullCtxUrl, DomainConfig))
			{
				using (var ds = new DirectorySearcher(directoryEntry))
				{
					ds.Filter = USER_FILTER;
					ds.SearchScope = SearchScope.Subtree;
					ds.PageSize = 1000;
					// Office, identity and manager attributes are loaded with the search, so
					// getOffice and updateUser can read them from the result without another bind.
					ds.PropertiesToLoad.Add(AdConstants.physicalDeliveryOfficeName);
					//Office
					ds.PropertiesToLoad.Add("StreetAddress");
					ds.PropertiesToLoad.Add("l");
					ds.PropertiesToLoad.Add("st");
					ds.PropertiesToLoad.Add(AdConstants.postalCode);
					ds.PropertiesToLoad.Add("co");

					ds.PropertiesToLoad.Add(AdConstants.userPrincipalName);
					ds.PropertiesToLoad.Add(AdConstants.title);
					ds.PropertiesToLoad.Add(AdConstants.distinguishedName);
					ds.PropertiesToLoad.Add(AdConstants.cn);
					ds.PropertiesToLoad.Add(AdConstants.sAMAccountName);
					ds.PropertiesToLoad.Add(AdConstants.company);
					ds.PropertiesToLoad.Add(AdConstants.manager);
					ds.PropertiesToLoad.Add(AdConstants.givenName);
					ds.PropertiesToLoad.Add(AdConstants.sn);
					ds.PropertiesToLoad.Add(AdConstants.department);
					ds.PropertiesToLoad.Add(AdConstants.displayName);



					var SearchResults = ds.FindAll();
					foreach (SearchResult searchResult in SearchResults)
					{
						// Failures for one user are logged and reported as progress, and the walk
						// moves on to the next result.
						try
						{
							var dn = getStringValue(searchResult, AdConstants.distinguishedName);

							logger.DebugFormat("Found user: {0}", dn);
							
							var entry = searchResult.GetDirectoryEntry();

							// memberOf and primaryGroupID are refreshed on the bound entry, which
							// costs one extra round trip per user. The primary group is not listed
							// in memberOf, so its ID is stored separately.
							entry.RefreshCache(new string[] { "memberOf", "primaryGroupID" });
							var memberOfValue = entry.Properties["memberOf"];

							List<string> membersOf = new List<string>();
							// Value is null when memberOf is empty, which leaves membersOf as an
							// empty list.
							if (memberOfValue.Value != null)
							{
								for (int i = 0; i < memberOfValue.Count; i++)
								{
									membersOf.Add(memberOfValue[i].ToString());

									logger.DebugFormat("User: {0} is in group: {1}", dn, memberOfValue[i].ToString());
								}
							}

							memberOfValue = entry.Properties["primaryGroupID"];
							// A missing primaryGroupID throws here, and the catch below skips that
							// user.
							var primaryGroupId = int.Parse(memberOfValue.Value.ToString());

							var manager = getStringValue(searchResult, "manager");

							var office = getOffice(searchResult);
							var user = updateUser(searchResult);
							user.Office = office;

							user.DN = dn;
							user.MemberOf = membersOf;
							user.PrimaruGroupID = primaryGroupId;
							// The derived lists are fed after the user is added. Blank company,
							// manager or department values and users without an office are left
							// out.
							addUnique(DomainConfig.Users, user);
							if (!String.IsNullOrWhiteSpace(user.Company))
							{
								addUnique(DomainConfig.Companies, user.Company);
							}

							if (!String.IsNullOrWhiteSpace(user.ManagerName))
							{
								addUnique(DomainConfig.Managers, user.ManagerName);
							}

							if (!String.IsNullOrWhiteSpace(user.Department))
							{
								addUnique(DomainConfig.Departments, user.Department);
							}

							if (user.Office != null)
							{
								addUniqueOffice(user.Office);
							}
						}
						catch (Exception exp)
						{
							logger.ErrorFormat("Failed to sync user from AD: {0}", exp.Message);
							this.reportProgress("User discovery error: " + exp.Message);
						}

					}

					this.reportProgress("User discovery finished. Found: " + DomainConfig.Users.Count);
				}
			}

		}

		/// <summary>
		/// Standalone refresh of DomainConfig.Companies only; errors are logged, not thrown.
		/// </summary>
		public void importCompanies()
		{
			logger.DebugFormat("Sync company update for domain: {0}", DomainConfig.ConfiguredName);

			try
			{

				this.importCompanies1();
			}

			catch (Exception exp)
			{
				logger.ErrorFormat("Failed to sync user compnay data for domain: {0}. Error: {1}", DomainConfig.ConfiguredName, exp.Message);
			}
		}



		/// <summary>
		/// Clears Companies and refills it with the distinct non-blank company values. Each value
		/// is the comma-joined result of getStringValue.
		/// </summary>
		private void importCompanies1()
		{
			this.reportProgress("Company discovery started");
			Util.clearConcurrentList(DomainConfig.Companies);

			var url = DomainConfig.getDomainContextURL();

			logger.DebugFormat("Connecting to: {0}", url);
			this.reportProgress("Connecting to " + url);
			using (var directoryEntry = getDomainDirectoryEntry(url, DomainConfig))
			{
				using (var ds = new DirectorySearcher(directoryEntry))
				{
					ds.Filter = USER_FILTER;
					ds.SearchScope = SearchScope.Subtree;
					ds.PageSize = 1000;
					ds.PropertiesToLoad.Add(AdConstants.company);

					var SearchResults = ds.FindAll();
					foreach (SearchResult searchResult in SearchResults)
					{
						try
						{
							var dn = getStringValue(searchResult, AdConstants.distinguishedName);

							logger.DebugFormat("Found user: {0}", dn);

							var company = getStringValue(searchResult, AdConstants.company);
							if (!String.IsNullOrWhiteSpace(company))
							{
								addUnique(DomainConfig.Companies, company);
							}
						}
						catch (Exception exp)
						{
							logger.ErrorFormat("Failed to sync user company from AD: {0}", exp.Message);
							this.reportProgress("Company discovery error: " + exp.Message);
						}

					}

					this.reportProgress("Company discovery finished. Found: " + DomainConfig.Users.Count);
				}
			}
		}

		/// <summary>
		/// Linear scan using ADOffice.Equals, so the cost grows with the number of offices, and
		/// what counts as a duplicate is whatever ADOffice defines.
		/// </summary>
		private void addUniqueOffice(ADOffice newOff)
		{
			foreach (var off in DomainConfig.Offices)
			{
				if (off.Equals(newOff))
				{
					return;
				}
			}

			DomainConfig.Offices.Add(newOff);
		}

		/// <summary>
		/// Linear Equals scan, then Add. For strings the comparison is ordinal and case-sensitive,
		/// so Sales and sales are both kept.
		/// </summary>
		private void addUnique<T>(BlockingCollection<T> list, T newVal)
		{

			foreach (var val in list)
			{
				if (val.Equals(newVal))
				{
					return;
				}

			}

			list.Add(newVal);


		}

		/// <summary>
		/// Replaces the OU tree with a fresh unnamed root and fills it from one subtree search of
		/// the domain root.
		/// </summary>
		public void importOUS()
		{

			var url = DomainConfig.getDomainContextURL();

			logger.DebugFormat("Impporting OUs and Containers from: {0}", url);
			this.reportProgress("OU discovery started");

			var root = new AdOuOrContainer();

			DomainConfig.OrgUnitsOrContainer = root;
			GetChildNodes(url, root);
		}

		private void reportProgress(string p)
		{
			if (DataListener != null)
			{
				this.DataListener(this, p);
			}
		}

		/// <summary>
		/// One subtree search finds every OU and container below url, and addToContainer threads
		/// each DN into the tree under parent. Errors are logged and leave the tree as far as it
		/// got.
		/// </summary>
		private void GetChildNodes(string url, AdOuOrContainer parent)
		{
			logger.DebugFormat("Importing OUs and Containers from: {0} under: {1}", url, parent.Name);

			// set up domain context
			try
			{
				using (var entry = getDomainDirectoryEntry(url, DomainConfig))
				{
					using (var mySearcher = new DirectorySearcher(entry))
					{
						// set search filter

						mySearcher.Filter = OU_AND_CONTAINER_FILTER;

						// SizeLimit is raised to its maximum and paging is on, so the result count
						// is bounded by the server rather than by the searcher.
						mySearcher.SizeLimit = Int32.MaxValue;
						mySearcher.PageSize = 1000;
						mySearcher.SearchScope = SearchScope.Subtree;

						// find all matches
						IList<string> flatList = new List<string>();
						var searchResult = mySearcher.FindAll();
						int totalFound = 0;
						foreach (SearchResult sr in searchResult)
						{
							var ouOrContainer1 = (sr.Properties["distinguishedName"])[0].ToString();
							totalFound++;

							addToContainer(parent, ouOrContainer1);
						}

						this.reportProgress("OU discovery finished. Found: " + totalFound);
						convertFlatListToTree(flatList, parent);

					}
				}

			}
			catch (Exception exp)
			{
				logger.ErrorFormat("Failed to list OUs under {0}. Error: {1}", url, exp.Message);
			}
		}

		/// <summary>
		/// Walks the DN from its root end. OU=Sales,OU=Corp,DC=corp,DC=local splits and reverses to
		/// DC=local, DC=corp, OU=Corp, OU=Sales. The DC parts are skipped, and the rest become
		/// nested nodes named OU=Corp, then OU=Sales. An existing child is reused when its name
		/// equals the part.
		/// </summary>
		private void addToContainer(AdOuOrContainer parent, string dn)
		{
			var dnParts = dn.Split(',');

			Array.Reverse(dnParts);
			AdOuOrContainer cur = parent;

			foreach (var part in dnParts)
			{
				if (part.ToLower().StartsWith("dc="))
				{
					//not considered an OU or Container so lets skip it
					continue;
				}
				AdOuOrContainer match = null;
				// check for each part, if there is a child with that
				foreach (var container in cur.ChildOuOrgainzations)
				{
					// The comparison is exact and case-sensitive, so OU=Corp and ou=Corp become
					// separate siblings.
					if (container.Name == part)
					{
						match = container;
						break;
					}
				}

				if (match == null)
				{
					//we need to add
					match = new AdOuOrContainer(part);
					cur.ChildOuOrgainzations.Add(match);


				}
				cur = match;

			}
		}

		private void convertFlatListToTree(IList<string> flatList, AdOuOrContainer parent)
		{
			while (flatList.Count > 0)
			{

				var ou = flatList[0];
				flatList.RemoveAt(0);

			}
		}

		/// <summary>
		/// Builds the UPN suffix list from the domain FQDN, if known, followed by the uPNSuffixes
		/// values on the Partitions container, then replaces DomainConfig.UpnSuffixes. A lookup
		/// failure is logged, but the list is still stored and holds the FQDN when one is set.
		/// </summary>
		public void importUpnSuffixes()
		{
			this.reportProgress("UPN suffixes discovery started");
			logger.DebugFormat("Start to retrieve UPN suffixes for domain: {0}", DomainConfig.ConfiguredName);

			var upnSuffixes = new BlockingCollection<string>();

			if (!String.IsNullOrEmpty(DomainConfig.DomainFQDN))
			{
				upnSuffixes.Add(DomainConfig.DomainFQDN);
			}

			try
			{
				// Reads the configuration naming context fresh from RootDSE instead of using the
				// stored value.
				var rootDseStr = String.IsNullOrWhiteSpace(DomainConfig.DomainController)
					? "LDAP://RootDSE"
					: "LDAP://" + DomainConfig.DomainController + "/RootDSE";

				var rootDSE = getDomainDirectoryEntry(rootDseStr, DomainConfig);

				var configNC = rootDSE.Properties[AdConstants.configurationNamingContext].Value.ToString();

				var partitionsUrl = String.IsNullOrWhiteSpace(DomainConfig.DomainController)
					? "LDAP://CN=Partitions," + configNC
					: "LDAP://" + DomainConfig.DomainController + "/CN=Partitions," + configNC;
				using (DirectoryEntry de = getDomainDirectoryEntry(partitionsUrl, DomainConfig))
				{
					var values = de.Properties["uPNSuffixes"];

					// uPNSuffixes lists only alternative suffixes, not the domain's own DNS name,
					// which is why the FQDN goes in first; an empty attribute adds nothing.
					foreach (string val in values)
					{
						upnSuffixes.Add(val);
					}
				}
			}
			catch (Exception e)
			{
				logger.Error("Cannot find this. " + DomainConfig.DomainFQDN + " in AD.", e);
			}

			DomainConfig.UpnSuffixes = upnSuffixes;

			this.reportProgress("UPN suffixes discovery finished. Found: " + upnSuffixes.Count);
		}


		/// <summary>
		/// Get an office record from the search result.
		/// </summary>
		private ADOffice getOffice(SearchResult res)
		{
			ADOffice office = new ADOffice();
			office.City = getStringValue(res, "l");
			office.OfficeName = getStringValue(res, "physicalDeliveryOfficeName");
			// City is read before this check, but a blank office name yields null, so users with
			// only a city or address get no office.
			if (String.IsNullOrWhiteSpace(office.OfficeName))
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
		/// Creates a user instance from the attributes in the search result.
		/// </summary>
		private AdUser updateUser(SearchResult searchResult)
		{
			AdUser user = new AdUser();
			user.SAMAccountName = getStringValue(searchResult, AdConstants.sAMAccountName);
			user.Title = getStringValue(searchResult, AdConstants.title);
			user.PrincipalName = getStringValue(searchResult, AdConstants.userPrincipalName);
			user.CN = getStringValue(searchResult, AdConstants.cn);
			user.Company = getStringValue(searchResult, AdConstants.company);
			user.Department = getStringValue(searchResult, AdConstants.department);
			user.DisplayName = getStringValue(searchResult, AdConstants.displayName);
			user.FirstName = getStringValue(searchResult, AdConstants.givenName);
			user.LastName = getStringValue(searchResult, AdConstants.sn);
			// manager holds a DN, so ManagerName, and through it the Managers list, carries DNs
			// rather than display names.
			user.ManagerName = getStringValue(searchResult, AdConstants.manager);

			return user;
		}

		/// <summary>
		/// Joins all values with commas, e.g. values a and b give a,b. An attribute with no values
		/// yields the empty string, and null comes back only if the collection itself is null;
		/// callers treat both alike through IsNullOrWhiteSpace.
		/// </summary>
		private string getStringValue(SearchResult searchResult, string key)
		{
			var values = searchResult.Properties[key];

			if (values != null)
			{
				var ret = "";
				for (int i = 0; i < values.Count; i++)
				{
					ret += values[i].ToString();
					if (i < values.Count - 1)
					{
						ret += ",";
					}

				}
				return ret;
			}
			return null;
		}

		/// <summary>
		/// Same joining rule, applied to a bound entry's cached properties; importGroups uses it
		/// for cn after RefreshCache.
		/// </summary>
		private string getStringValue(DirectoryEntry entry, string key)
		{
			var values =  entry.Properties[key];

			if (values != null)
			{
				var ret = "";
				for (int i = 0; i < values.Count; i++)
				{
					ret += values[i].ToString();
					if (i < values.Count - 1)
					{
						ret += ",";
					}

				}
				return ret;
			}
			return null;
		}

		/// <summary>
		/// Returns each value as its own string, and an empty array rather than null when nothing
		/// is present.
		/// </summary>
		private string[] getStringValues(SearchResult searchResult, string key)
		{
			var ret = new List<string> ();
			var values = searchResult.Properties[key];

			if (values != null)
			{

				for (int i = 0; i < values.Count; i++)
				{
					ret.Add(values[i].ToString());
				}

			}
			return ret.ToArray();
		}

		/// <summary>
		/// importGroups uses this for member, so AdGroup receives the member DNs as read by that
		/// refresh.
		/// </summary>
		private string[] getStringValues(DirectoryEntry entry, string key)
		{
			var ret = new List<string>();
			var values = entry.Properties[key];

			if (values != null)
			{

				for (int i = 0; i < values.Count; i++)
				{
					ret.Add(values[i].ToString());
				}

			}
			return ret.ToArray();
		}

		/// <summary>
		/// Walks all users of the domain root again without clearing the lists first, unlike
		/// importUsers; errors are logged, not thrown.
		/// </summary>
		public void syncDomainUsers()
		{


			logger.DebugFormat("Sync update for domain: {0}", DomainConfig.ConfiguredName);

			try
			{
				this.importUsers0(null);
			}

			catch (Exception exp)
			{
				logger.ErrorFormat("Failed to sync user data for domain: {0}. Error: {1}", DomainConfig.ConfiguredName, exp.Message);
			}




		}

		/// <summary>
		/// Runs the imports in a fixed order: UPN suffixes, OU tree, groups, then users. Each step
		/// logs its own directory errors, so one failed step does not stop the next.
		/// </summary>
		public void importDomainDataFromAdc()
		{
			logger.Debug("Init AD domain data: " + DomainConfig.ConfiguredName);

			this.importUpnSuffixes();

			this.importOUS();

			this.importGroups();

			this.importUsers(null);
		}

		/// <summary>
		/// Looks up one user by sAMAccountName under the given config's domain root and maps
		/// selected attributes to form keys. Single-valued attributes use their first value and are
		/// left out when absent. proxyAddresses and memberOf are always set, joined with a trailing
		/// semicolon (a;b;) or empty. Throws when no user matches.
		/// </summary>
		public IDictionary<string, object> importAdAccount(AdDomainConfig domainConfig, string samAccountNameInput)
		{

			IDictionary<string, object> userFormData = new SortedList<string, object>();
			using (var directoryEntryr = getDomainDirectoryEntry(domainConfig.getDomainContextURL(), domainConfig))
			{
				using (var ds = new DirectorySearcher(directoryEntryr))
				{
					SearchResult result = null;

					// The input is escaped so reserved characters match literally; a*b becomes
					// a\2ab.
					ds.Filter = "(&(objectClass=user)(SamAccountName=" + escapeFilterValue(samAccountNameInput) + "))";
					ds.SizeLimit = 999999;
					ds.CacheResults = false;
					result = ds.FindOne();

					if (result != null)
					{
						DirectoryEntry dsEntry = result.GetDirectoryEntry();

						userFormData[IdentConstants.UserConfig_AD_SamAccountName] = samAccountNameInput;
						if (dsEntry.Properties["displayName"].Value != null)
						{
							var dp = dsEntry.Properties["displayName"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_Display_Name] = dp;
						}

						if (dsEntry.Properties["givenName"].Value != null)
						{
							var firstname = dsEntry.Properties["givenName"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_First_Name] = firstname;
						}
						if (dsEntry.Properties["sn"].Value != null)
						{
							var lastName = dsEntry.Properties["sn"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_Last_Name] = lastName;
						}
						if (dsEntry.Properties["description"].Value != null)
						{
							var description = dsEntry.Properties["description"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_Description] = description;
						}
						if (dsEntry.Properties["mail"].Value != null)
						{
							var mail = dsEntry.Properties["mail"][0].ToString();
							userFormData[IdentConstants.UserConfig_Exchange_Mailbox_Input] = mail;
						}

						//From AD - proxyAddresses is attribute is used 
						var addresses = dsEntry.Properties["proxyAddresses"];
						var strAddr = "";
						foreach (string addr in addresses)
						{
							strAddr = strAddr + addr + ";";
						}
						userFormData[IdentConstants.UserConfig_AD_ProxyAddress] = strAddr;
						// manager
						if (dsEntry.Properties["manager"].Value != null)
						{
							var manager = dsEntry.Properties["manager"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_Manager] = manager;
						}
						// department
						if (dsEntry.Properties["department"].Value != null)
						{
							var department = dsEntry.Properties["department"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_Department] = department;
						}

						if (dsEntry.Properties["employeeID"].Value != null)
						{
							var employeeID = dsEntry.Properties["employeeID"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_employeeID] = employeeID;
						}
						if (dsEntry.Properties["employeeNumber"].Value != null)
						{
							var employeeNumber = dsEntry.Properties["employeeNumber"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_employeeNumber] = employeeNumber;
						}
						if (dsEntry.Properties["homeMDB"].Value != null)
						{
							var homeMDB = dsEntry.Properties["homeMDB"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_HomeMDB] = homeMDB;
						}
						if (dsEntry.Properties["homeMTA"].Value != null)
						{
							var homeMTA = dsEntry.Properties["homeMTA"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_HomeMTA] = homeMTA;
						}
						if (dsEntry.Properties["mobile"].Value != null)
						{
							var mobile = dsEntry.Properties["mobile"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_Mobile_Phone] = mobile;
						}
						if (dsEntry.Properties["telephoneNumber"].Value != null)
						{
							var deskphone = dsEntry.Properties["telephoneNumber"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_Desk_Phone] = deskphone;
						}
						if (dsEntry.Properties["title"].Value != null)
						{
							var title = dsEntry.Properties["title"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_Title] = title;
						}
						if (dsEntry.Properties["userPrincipalName"].Value != null)
						{
							var userPrincipalName = dsEntry.Properties["userPrincipalName"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_userPrincipalName] = userPrincipalName;
						}
						if (dsEntry.Properties["whenCreated"].Value != null)
						{
							var whenCreated = dsEntry.Properties["whenCreated"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_whenCreated] = whenCreated;
						}
						if (dsEntry.Properties["homeDirectory"].Value != null)
						{
							var homeDirectory = dsEntry.Properties["homeDirectory"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_HomeFolder_Path] = homeDirectory;
						}
						if (dsEntry.Properties["homeDrive"].Value != null)
						{
							var homeDrive = dsEntry.Properties["homeDrive"][0].ToString();
							userFormData[IdentConstants.UserConfig_AD_HomeFolder_Drive] = homeDrive;
						}

						//memberOf

						var grps = dsEntry.Properties["memberOf"];
						var strGrps = "";
						foreach (string group in grps)
						{
							strGrps = strGrps + group + ";";
						}
						userFormData[IdentConstants.UserConfig_ADGroup] = strGrps;

						// Only the found entry is disposed here; the root entry and the searcher
						// are released by the using blocks.
						dsEntry.Dispose();

					}
					else
					{
						throw new Exception("Unable to find User in AD: " + samAccountNameInput);
					}
				}
			}
			return userFormData;
		}

		/// <summary>
		/// Finds the user by sAMAccountName, or by UPN when no account name is given. It then calls
		/// the ADSI Groups method on the user's entry and collects each group's relative name, such
		/// as CN=Admins. The user entry is bound with the process's own credentials, not the admin
		/// account.
		/// </summary>
		public IList<string> getUserGroups1(string samAcountName, string upn)
		{
			IList<string> groupList = new List<string>();
			using (var directoryEntry = getDomainDirectoryEntry(DomainConfig.getDomainContextURL(), DomainConfig))
			{
				DirectorySearcher search = null;

				if (!String.IsNullOrEmpty(samAcountName))
				{
					search = new DirectorySearcher(directoryEntry, "(sAMAccountName=" + escapeFilterValue(samAcountName) + ")");
				}
				else if (!String.IsNullOrEmpty(upn))
				{
					search = new DirectorySearcher(directoryEntry, "(userPrincipalName=" + escapeFilterValue(upn) + ")");
				}

				SearchResult userSearchResults = search.FindOne();

				if (userSearchResults != null)
				{
					var userEntry = new DirectoryEntry(userSearchResults.Path);

					var results = userEntry.Invoke("Groups");

					foreach (object groupObject in (IEnumerable)results)
					{
						var member = new DirectoryEntry(groupObject);
						groupList.Add(member.Name);
					}
				}
			}
			return groupList;
		}

		/// <summary>
		/// Checks credentials by binding to the domain root as the given user and reading
		/// distinguishedName; reading the property forces the lazy bind. Any failure, such as a
		/// rejected password, is logged and reported as false.
		/// </summary>
		public bool canLoginToDomain(String name, String password)
		{
			try
			{
				var domainUrl = DomainConfig.getDomainContextURL();

				using (var directoryEntryr = new DirectoryEntry(domainUrl, name, password))
				{
					var dn = directoryEntryr.Properties[AdConstants.distinguishedName][0].ToString();

					return !(String.IsNullOrEmpty(dn));
				}
			}
			catch (Exception e)
			{
				logger.Error("Cannot connect to AD by user: " + name, e);
			}

			return false;
		}

		/// <summary>
		/// Lists the DNS names of every domain in the forest of the current security context's
		/// domain, using the caller's identity rather than any configured admin account; returns an
		/// empty list on failure.
		/// </summary>
		public static IList<string> getDomainsForCurrentContext()
		{
			IList<string> domainNames = new List<string>();
			try
			{
				DirectoryContext dc = new DirectoryContext(DirectoryContextType.Domain);
				Domain currentDomain = Domain.GetDomain(dc);

				var forest = currentDomain.Forest;

				var domains = forest.Domains;

				foreach (Domain d in domains)
				{
					domainNames.Add(d.Name);
				}
			}
			catch (Exception exp)
			{
				logger.Error("Failed to get domain list for current context", exp);
			}

			return domainNames;
		}

		/// <summary>
		/// Binds with the configured admin name and password when an admin user name is set;
		/// otherwise the entry uses the process's own credentials.
		/// </summary>
		private DirectoryEntry getDomainDirectoryEntry(string url, AdDomainConfig domain)
		{
			if (domain == null || domain.AdminUserName == null)
			{
				return new DirectoryEntry(url);
			}
			return new DirectoryEntry(url, domain.AdminUserName, domain.AdminUserPassword);
		}

		/// <summary>
		/// Replaces each character that LDAP filter syntax reserves with a backslash and two hex
		/// digits, e.g. x(y) becomes x\28y\29; null passes through as null.
		/// </summary>
		private static string escapeFilterValue(string value)
		{
			if (value == null)
			{
				return null;
			}

			var sb = new StringBuilder();
			foreach (var ch in value)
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

		/// <summary>
		/// The bind target is ndd.DirectoryURL, which initUnixAttributes fills from each ypservers
		/// child's path.
		/// </summary>
		public void updateNisMaxUid(NISDomainData ndd, int maxUid)
		{
			// The entry is opened with the DomainConfig credentials, and the new value
			// overwrites the stored maximum without comparing it to the current one.
			using (var entry = getDomainDirectoryEntry(ndd.DirectoryURL, DomainConfig))
			{
				entry.Properties["msSFU30MaxUidNumber"].Value = maxUid;

				// CommitChanges writes the value to the directory; before it, the assignment only
				// changes the local property cache.
				entry.CommitChanges();
			}
		}

		/// <summary>
		/// Rebuilds the NIS list on demand; unlike setup, errors here are not caught and reach the
		/// caller.
		/// </summary>
		internal void refreshUnixAttributes()
		{
			this.initUnixAttributes();
		}
	}
}
