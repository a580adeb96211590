/*
 * Holds one process-wide set of Lync settings: the selected server's connection values, the
 * discovered server list, and one string list per policy or pool category. ToXmlString writes the
 * selected server and the category lists into a single XML document, and parseLyncData reads such
 * a document back; LyncServers takes part in neither. load and save only forward to LyncDataStore
 * when one has been assigned. AdLyncSync fills these properties by replacing whole collections
 * rather than adding to them.
 */
using System.Collections.Concurrent;
using System.Xml.Linq;
using SelvaTor;

namespace BelneZo
{
	public class AdLyncManager
	{
		/// <summary>
		/// Created on the first getInstance call and returned by every later call; the private
		/// constructor makes getInstance the only way in.
		/// </summary>
		private static AdLyncManager s_instance = null;

		public LyncCacheStore LyncDataStore { get; set; }

		public static AdLyncManager getInstance()
		{
			if (s_instance == null)
			{
				s_instance = new AdLyncManager();
			}
			return s_instance;
		}

		public AdLyncConfig AdLyncServer { set; get; }
		public BlockingCollection<AdLyncConfig> LyncServers { set; get; }
		public BlockingCollection<string> CsArchivingPolicies { get; set; }
		public BlockingCollection<string> CsClientPolicies { get; set; }
		public BlockingCollection<string> CsClientVersionPolicies { get; set; }
		public BlockingCollection<string> CsConferencingPolicies { get; set; }
		public BlockingCollection<string> CSDialPlans { get; set; }
		public BlockingCollection<string> CsExternalAccessPolicies { get; set; }
		public BlockingCollection<string> RtcsopTrustedServers { get; set; }
		public BlockingCollection<string> CsLocationPolicies { get; set; }
		public BlockingCollection<string> CsPinPolicies { get; set; }
		public BlockingCollection<string> CsPools { get; set; }
		public BlockingCollection<string> CsSipDomains { get; set; }
		public BlockingCollection<string> CsVoicePolicie { get; set; }

		/// <summary>
		/// Starts every collection empty and AdLyncServer as a fresh AdLyncConfig, so callers can
		/// read LyncServers.Count and AdLyncServer.ServerName without a null check.
		/// </summary>
		private AdLyncManager()
		{
			AdLyncServer = new AdLyncConfig();
			LyncServers = new BlockingCollection<AdLyncConfig>();
			CsArchivingPolicies = new BlockingCollection<string>();
			CsClientPolicies = new BlockingCollection<string>();
			CsClientVersionPolicies = new BlockingCollection<string>();
			CsConferencingPolicies = new BlockingCollection<string>();
			CSDialPlans = new BlockingCollection<string>();
			CsExternalAccessPolicies = new BlockingCollection<string>();
			RtcsopTrustedServers = new BlockingCollection<string>();
			CsLocationPolicies = new BlockingCollection<string>();
			CsPinPolicies = new BlockingCollection<string>();
			CsPools = new BlockingCollection<string>();
			CsSipDomains = new BlockingCollection<string>();
			CsVoicePolicie = new BlockingCollection<string>();
		}

		/// <summary>
		/// Does nothing when no LyncDataStore has been assigned; save behaves the same way.
		/// </summary>
		public void load()
		{
			if (LyncDataStore != null) {
				LyncDataStore.load();
			}
		}

		public void save()
		{
			if(LyncDataStore!=null) {
				LyncDataStore.save();
			}
		}

		/// <summary>
		/// Builds the root with one server-config child, then one section per category in a fixed
		/// order; every section is added even when its list is empty.
		/// </summary>
		public string ToXmlString()
		{
			XElement rele = new XElement(IdentConstants.LyncEnv);
			XElement lrele = new XElement(IdentConstants.LyncServerConfig);
			rele.Add(lrele);
			// When AdLyncServer is null the server-config element stays empty. A null value such
			// as an unset ServerName becomes an empty element, which parseLyncData reads back as
			// an empty string, not null.
			if (AdLyncServer != null)
			{
				lrele.Add(new XElement(IdentConstants.ServerName, AdLyncServer.ServerName));
				lrele.Add(new XElement(IdentConstants.AdminUserName, AdLyncServer.AdminUserName));
				lrele.Add(new XElement(IdentConstants.AdminUserPassword, AdLyncServer.AdminUserPassword));
			}
			// CsExternalAccessPolicies gets no section here, so it is not written either.
			addPolicies(rele, IdentConstants.CsArchivingPolicies, IdentConstants.CsArchivingPolicy, CsArchivingPolicies);
			addPolicies(rele, IdentConstants.CsClientPolicies, IdentConstants.CsClientPolicy, CsClientPolicies);
			addPolicies(rele, IdentConstants.CsClientVersionPolicies, IdentConstants.CsClientVersionPolicy, CsClientVersionPolicies);
			addPolicies(rele, IdentConstants.CsConferencingPolicies, IdentConstants.CsConferencingPolicy, CsConferencingPolicies);
			addPolicies(rele, IdentConstants.CSDialPlans, IdentConstants.CSDialPlan, CSDialPlans);
			addPolicies(rele, IdentConstants.RtcsopTrustedServers, IdentConstants.RtcsopTrustedServer, RtcsopTrustedServers);
			addPolicies(rele, IdentConstants.CsLocationPolicies, IdentConstants.CsLocationPolicy, CsLocationPolicies);
			addPolicies(rele, IdentConstants.CsPinPolicies, IdentConstants.CsPinPolicy, CsPinPolicies);
			addPolicies(rele, IdentConstants.CsPools, IdentConstants.CsPool, CsPools);
			addPolicies(rele, IdentConstants.CsSipDomains, IdentConstants.CsSipDomain, CsSipDomains);
			addPolicies(rele, IdentConstants.CsVoicePolicie, IdentConstants.CsVoicePolicy, CsVoicePolicie);
			return rele.ToString();
		}

		/// <summary>
		/// Appends a psname element under rele with one pname child per entry, in enumeration
		/// order; entries "A" and "B" give a section with two children holding A and B. A null
		/// collection still yields the empty section.
		/// </summary>
		private void addPolicies(XElement rele, string psname, string pname, BlockingCollection<string> policies)
		{
			XElement pociliesEle = new XElement(psname);
			rele.Add(pociliesEle);
			if (policies != null) {
				foreach (string str in policies) {
					pociliesEle.Add(new XElement(pname, str));
				}
			}
		}

		/// <summary>
		/// Throws XmlException on malformed input. Lists are replaced, not merged, and a missing
		/// section leaves an empty list. CsExternalAccessPolicies is not read back from the cache.
		/// </summary>
		public void parseLyncData(string cxml)
		{
			XElement rele = XElement.Parse(cxml);
			XElement lrele = rele.Element(IdentConstants.LyncServerConfig);
			// The server values are replaced only when this section exists; otherwise the previous
			// AdLyncServer is kept. Missing child elements give null, present but empty ones an
			// empty string.
			if (lrele != null)
			{
				AdLyncServer = new AdLyncConfig();
				AdLyncServer.ServerName = (string)lrele.Element(IdentConstants.ServerName);
				AdLyncServer.AdminUserName = (string)lrele.Element(IdentConstants.AdminUserName);
				AdLyncServer.AdminUserPassword = (string)lrele.Element(IdentConstants.AdminUserPassword);
			}
			CsArchivingPolicies = getPolicies(rele, IdentConstants.CsArchivingPolicies);
			CsClientPolicies = getPolicies(rele, IdentConstants.CsClientPolicies);
			// Uses the same Util.removeItem call with "Global" that AdLyncSync applies when
			// discovering these policies.
			CsClientVersionPolicies = Util.removeItem<string>(getPolicies(rele, IdentConstants.CsClientVersionPolicies), "Global");
			CsConferencingPolicies = getPolicies(rele, IdentConstants.CsConferencingPolicies);
			CSDialPlans = getPolicies(rele, IdentConstants.CSDialPlans);
			RtcsopTrustedServers = getPolicies(rele, IdentConstants.RtcsopTrustedServers);
			CsLocationPolicies = getPolicies(rele, IdentConstants.CsLocationPolicies);
			CsPinPolicies = getPolicies(rele, IdentConstants.CsPinPolicies);
			CsPools = getPolicies(rele, IdentConstants.CsPools);
			CsSipDomains = getPolicies(rele, IdentConstants.CsSipDomains);
			CsVoicePolicie = getPolicies(rele, IdentConstants.CsVoicePolicie);
		}

		/// <summary>
		/// Collects the text of every child of the psname section, whatever the child's name, into
		/// a new collection; a missing section gives an empty one.
		/// </summary>
		private BlockingCollection<string> getPolicies(XElement rele, string psname)
		{
			BlockingCollection<string> policies = new BlockingCollection<string>();
			XElement pociliesEle = rele.Element(psname);
			if (pociliesEle != null) {
				foreach (XElement per in pociliesEle.Elements()) {
					policies.Add((string)per);
				}
			}
			return policies;
		}
	}
}
