/*
 * Discovers Lync settings and stores them in the AdLyncManager singleton. Each public method first
 * fills the server list from Active Directory when it is empty, returns early if no server is
 * selected after that, and then runs Lync cmdlets through a remote PowerShell runspace opened
 * against the selected server for each query. Failed attempts are retried with a one-second pause.
 * synLyncConfig refreshes all categories and saves; synLyncDataByIdentity returns one list to its
 * caller, and synLyncCSPool replaces only the pool list.
 */
using System;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SelvaTor;
using ZNLogManager;

namespace BelneZo
{
	public class AdLyncSync
	{
		private static ILogger logger = LoggerManager.getLogger(typeof(AdLyncSync));

        /// <summary>
        /// Counts total attempts, not extra tries: with 3 the work runs at most three times,
        /// sleeping one second after each of the first two failures.
        /// </summary>
        private static int RETRY_NUM = 3;

        /// <summary>
        /// Lists are assigned one at a time, so when an attempt fails midway the lists set before
        /// the failure hold new values and later ones keep their old values until an attempt
        /// succeeds.
        /// </summary>
        public void synLyncConfig()
        {
            AdLyncManager lyncManager = AdLyncManager.getInstance();

            // parseLyncData does not restore LyncServers, so after a cache load this lookup still
            // runs; it only selects a server when none is set yet.
            if (lyncManager.LyncServers.Count == 0)
            {
                retrieveLyncServers();
            }

            if (lyncManager.AdLyncServer.ServerName == null)
            {
                logger.Debug("No Lync server is configured. Skip Lync discovery");
                return;
            }

            for (int cnt = 0; cnt < RETRY_NUM; cnt++)
            {
                try
                {
                    // getList already drops "Global" and the "Tag:" prefix; convertIds then
                    // removes any "@{Identity=" wrapper text and closing braces left in each
                    // value.
                    BlockingCollection<string> policies = getList(lyncManager.AdLyncServer, "Get-CsArchivingPolicy", "Identity");
                    lyncManager.CsArchivingPolicies = convertIds(policies);
                    lyncManager.CsClientPolicies = getList(lyncManager.AdLyncServer, "Get-CsClientPolicy", "Identity");
                    lyncManager.CsConferencingPolicies = getList(lyncManager.AdLyncServer, "Get-CsConferencingPolicy", "Identity");
                    lyncManager.CSDialPlans = getList(lyncManager.AdLyncServer, "Get-CSDialPlan", "Identity");
                    lyncManager.CsExternalAccessPolicies = getList(lyncManager.AdLyncServer, "Get-CsExternalAccessPolicy", "Identity");
                    BlockingCollection<string> versionPolicies = getList(lyncManager.AdLyncServer, "Get-CsClientVersionPolicy", "Identity");
                    lyncManager.CsClientVersionPolicies = Util.removeItem<string>(versionPolicies, "Global");
                    lyncManager.CsLocationPolicies = getList(lyncManager.AdLyncServer, "Get-CsLocationPolicy", "Identity");
                    lyncManager.CsPinPolicies = getList(lyncManager.AdLyncServer, "Get-CsPinPolicy", "Identity");
                    lyncManager.CsPools = getLyncRegistra(lyncManager.AdLyncServer);
                    lyncManager.CsSipDomains = getList(lyncManager.AdLyncServer, "Get-CsSipDomain", "Identity");
                    lyncManager.CsVoicePolicie = getList(lyncManager.AdLyncServer, "Get-CsVoicePolicy", "Identity");
                    // This list comes from Active Directory rather than PowerShell and its errors
                    // are caught inside, so it never causes a retry and yields an empty or partial
                    // list on failure.
                    lyncManager.RtcsopTrustedServers = getRtcsopTrustedServers();
                    // Saving happens only after every query above succeeded; a run where all
                    // attempts fail saves nothing.
                    lyncManager.save();
                    break;
                }
                catch (Exception e)
                {
                    logger.ErrorFormat("Failed to discover Lync environment. Error: {0}. Will retry", e.Message);
                    if (cnt < (RETRY_NUM - 1)) System.Threading.Thread.Sleep(1000);
                    continue;
                }
            }
        }

		/// <summary>
		/// Keeps only pools whose Services text contains "Registrar:" anywhere, the very start
		/// included. The "Tag:" prefix is removed from Identity.
		/// </summary>
		private BlockingCollection<string> getLyncRegistra(AdLyncConfig adLyncConfig)
		{
			BlockingCollection<string> regs = new BlockingCollection<string>();

			string cmdName = "Get-CsPool";
			logger.DebugFormat("Discovery to run PS command {0}", cmdName);
			// A new runspace is opened for this one command and disposed when the block ends, even
			// if the pipeline throws.
			using (Runspace runspace = openLyncRunspace(adLyncConfig))
			{
				Command cmd = new Command(cmdName);
				Pipeline pipeline = runspace.CreatePipeline();
				pipeline.Commands.Add(cmd);
				Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
				if (results != null)
				{
					AdExchangeManager aemanager = AdExchangeManager.getInstance();
					foreach (PSObject result in results)
					{
						// Pools with a missing or blank Services value are skipped. Unlike
						// getList, a "Global" identity is not filtered out here.
						string services = result.Properties["Services"] != null? result.Properties["Services"].Value.ToString() : null;
						if (string.IsNullOrWhiteSpace(services)) continue;
						if (services.IndexOf("Registrar:") >= 0)
						{
							string id = result.Properties["Identity"] != null ? (string)result.Properties["Identity"].Value : null;
							if (id != null)
							{
								if (id.StartsWith("Tag:"))
								{
									id = id.Substring(4);
								}
								regs.Add(id);
							}
						}
					}
				}
			}
			return regs;
		}

		/// <summary>
		/// Rebuilds LyncServers from trusted-service objects in the configuration naming context,
		/// sorted by cn, keeping the first entry per FQDN: FQDNs A, B, A give the list A, B. Errors
		/// are only logged, so callers fall through to their ServerName check.
		/// </summary>
		private void retrieveLyncServers()
		{
			try
			{
				DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
				string defaultNamingContext = rootDSE.Properties["defaultNamingContext"].Value.ToString();
				string configurationNamingContext = rootDSE.Properties["configurationNamingContext"].Value.ToString();
				DirectoryEntry de = new DirectoryEntry("LDAP://" + configurationNamingContext);
				DirectorySearcher deSearch = new DirectorySearcher(de);
				deSearch.Filter = "(&(ObjectClass=msRTCSIP-TrustedService))";
				deSearch.SizeLimit = 999999;
				deSearch.CacheResults = false;
				deSearch.Sort = new System.DirectoryServices.SortOption("cn", SortDirection.Ascending);
				SearchResultCollection results = deSearch.FindAll();
				// The list is replaced before the loop, so an error partway leaves only the
				// servers found so far.
				AdLyncManager.getInstance().LyncServers = new BlockingCollection<AdLyncConfig>();
				IList<string> seenTrustServers = new List<string>();
				foreach (SearchResult result in results)
				{
					string trustServer = result.Properties["msRTCSIP-TrustedServerFQDN"][0].ToString();
					if (seenTrustServers.Contains(trustServer)) continue;
					seenTrustServers.Add(trustServer);
					AdLyncConfig lyncConfig = new AdLyncConfig();
					lyncConfig.ServerName = trustServer;
					AdLyncManager.getInstance().LyncServers.Add(lyncConfig);
					// The first new server becomes the selected one only when none is set; that
					// AdLyncConfig object is then shared by LyncServers and AdLyncServer.
					if (AdLyncManager.getInstance().AdLyncServer.ServerName == null)
					{
						AdLyncManager.getInstance().AdLyncServer = lyncConfig;
					}
				}
			}
			catch (Exception e)
			{
				logger.ErrorFormat("Failed to query Lync servers. Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Runs the same directory search as retrieveLyncServers but keeps every FQDN, duplicates
		/// included, and returns whatever was gathered, possibly nothing, when the search fails.
		/// </summary>
		private BlockingCollection<string> getRtcsopTrustedServers()
		{
			BlockingCollection<string> servers = new BlockingCollection<string>();

			try
			{
				DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
				string defaultNamingContext = rootDSE.Properties["defaultNamingContext"].Value.ToString();
				string configurationNamingContext = rootDSE.Properties["configurationNamingContext"].Value.ToString();
				DirectoryEntry de = new DirectoryEntry("LDAP://" + configurationNamingContext);
				DirectorySearcher deSearch = new DirectorySearcher(de);
				deSearch.Filter = "(&(ObjectClass=msRTCSIP-TrustedService))";
				deSearch.SizeLimit = 999999;
				deSearch.CacheResults = false;
				deSearch.Sort = new System.DirectoryServices.SortOption("cn", SortDirection.Ascending);
				SearchResultCollection results = deSearch.FindAll();
				
				foreach (SearchResult result in results)
				{
					string trustServer = result.Properties["msRTCSIP-TrustedServerFQDN"][0].ToString();
					servers.Add(trustServer);
				}
			}
			catch (Exception e)
			{
				logger.ErrorFormat("Failed to get Lync trusted server FQDNs. Error: {0}", e.Message);
				
			}

			return servers;
		}

		/// <summary>
		/// The "Tag:" form is removed first; otherwise "@{Identity=Tag:X}" would lose only
		/// "@{Identity=" and keep "Tag:X". Example: "@{Identity=Tag:X}" gives "X", while
		/// "@{Identity=Global}" becomes "Global" and is dropped.
		/// </summary>
		private BlockingCollection<string> convertIds(BlockingCollection<string> ids)
		{
			BlockingCollection<string> pids = new BlockingCollection<string>();
			foreach (string id in ids)
			{
				string pid = id;
				pid = pid.Replace("@{Identity=Tag:", "");
				pid = pid.Replace("@{Identity=", "");
				pid = pid.Replace("}", "");
				if (pid != "Global")
				{
					pids.Add(pid);
				}
			}
			return pids;
		}

		private BlockingCollection<string> getList(AdLyncConfig adExchangeConfig, string command)
		{
			return getList(adExchangeConfig, command, "Name");
		}

		/// <summary>
		/// Runs one cmdlet with no parameters on a new runspace and collects the given property of
		/// each result as a string; results lacking the property or with a null value are skipped.
		/// </summary>
		private BlockingCollection<string> getList(AdLyncConfig adExchangeConfig, string command, string propName)
		{
			BlockingCollection<string> records = new BlockingCollection<string>();
			logger.DebugFormat("Discovery to run PS command {0} using server: {1}", command, adExchangeConfig.ServerName);
			using (Runspace runspace = openLyncRunspace(adExchangeConfig))
			{
				Command cmd = new Command(command);
				Pipeline pipeline = runspace.CreatePipeline();
				pipeline.Commands.Add(cmd);
				Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
				if (results != null)
				{
					AdExchangeManager aemanager = AdExchangeManager.getInstance();
					foreach (PSObject result in results)
					{
						string record = result.Properties[propName] != null?  (string)result.Properties[propName].Value : null;
						// "Global" is compared before the "Tag:" prefix is removed, so "Global" is
						// dropped while "Tag:Global" is kept as "Global".
						if (record != null && record != "Global")
						{
							if(record.StartsWith("Tag:")) {
								record = record.Substring(4);
							}
							records.Add(record);
						}
					}
				}
			}
			return records;
		}

		/// <summary>
		/// The caller owns the returned runspace and must dispose it. With an admin user name the
		/// stored password is decrypted and sent with Negotiate; without one, the process's own
		/// Windows identity is used.
		/// </summary>
		private Runspace openLyncRunspace(AdLyncConfig lyncCnfig)
		{
			try
			{
				logger.DebugFormat("Discovery to open PS runspace using server: {0}", lyncCnfig.ServerName);
				PSCredential credential = null;
				if (!string.IsNullOrWhiteSpace(lyncCnfig.AdminUserName))
				{
					SecureString secureString = new SecureString();
					foreach (char ch in Crypto.decrypt(lyncCnfig.AdminUserPassword).ToCharArray()) {
						secureString.AppendChar(ch);
					}
					credential = new PSCredential(lyncCnfig.AdminUserName, secureString);
				}
				WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://" + lyncCnfig.ServerName + "/OCSPowerShell"),
					"http://schemas.microsoft.com/powershell/Microsoft.PowerShell", credential) {AuthenticationMechanism = credential != null ? AuthenticationMechanism.Negotiate : AuthenticationMechanism.NegotiateWithImplicitCredential};
				Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
				runspace.Open();
				return runspace;
			} catch(Exception e) {
				logger.ErrorFormat("Failed open PS runspace. Server: {0}. Error: {1}", lyncCnfig.ServerName, e.Message);
				throw e;
			}
		}

		/// <summary>
		/// Returns the cmdlet's Identity values, cleaned as in getList, or null when no server is
		/// selected or all three attempts fail, so callers must check for null as well as for an
		/// empty list.
		/// </summary>
		public BlockingCollection<string> synLyncDataByIdentity(string cmdName)
		{
			AdLyncManager lyncManager = AdLyncManager.getInstance();
			if (lyncManager.LyncServers.Count == 0)
			{
				retrieveLyncServers();
			}

			if (lyncManager.AdLyncServer.ServerName == null)
			{
				logger.Debug("No Lync server is configured. Skip Lync discovery");
				return null;
			}

			BlockingCollection<string> ids;
			for (int cnt = 0; cnt < RETRY_NUM; cnt++)
			{
				try
				{
                    ids = getList(lyncManager.AdLyncServer, cmdName, "Identity");
                    return ids;
				}
				catch (Exception e)
				{
					logger.Error("failed to get Lync SIP domain. Will retry", e);
					if (cnt < (RETRY_NUM - 1)) System.Threading.Thread.Sleep(1000);
					continue;
				}
			}

            return null;
        }

		/// <summary>
		/// Refreshes only CsPools under the same retry rules and does not call save, so the new
		/// list stays in memory until something else saves.
		/// </summary>
		public void synLyncCSPool()
		{
			AdLyncManager lyncManager = AdLyncManager.getInstance();

			if (lyncManager.LyncServers.Count == 0)
			{
				retrieveLyncServers();
			}

			if (lyncManager.AdLyncServer.ServerName == null)
			{
				logger.Debug("No Lync server is configured. Skip Lync discovery");
				return;
			}

			for (int cnt = 0; cnt < RETRY_NUM; cnt++)
			{
				try
				{
					lyncManager.CsPools = getLyncRegistra(lyncManager.AdLyncServer);
					break;
				}
				catch (Exception e)
				{
					logger.Error("failed to get Lync registra pools. Will retry", e);
					if (cnt < (RETRY_NUM - 1)) System.Threading.Thread.Sleep(1000);
					continue;
				}
			}
			
		}

	}
}
