using System.Collections.Generic;
using SortedNameList = System.Collections.Generic.SortedSet<string>;
using SortedADOffice = System.Collections.Generic.SortedSet<SelvaTor.ADOffice>;

namespace SelvaTor
{
    /// <summary>
    /// This class hold global configuration values for ZNCommon.
    /// </summary>
    public class ZNCommonSettings
    {
        /// <summary>
        /// Hold pre-configurated values for data combo boxes like department, title.
        /// </summary>
        public Dictionary<string, SortedNameList>       lovListSimple = new Dictionary<string, SortedNameList>();

        /// <summary>
        /// Comes from CSV file of the Office data. Lng and Lat are numbers.
        /// </summary>
        public Dictionary<string, SortedADOffice>       lovListOffice = new Dictionary<string, SortedADOffice>();

        public ZNCommonSettings()
        {
            OauthIdentity = new SelvaTor.AppCode.OAuth.OauthIdentity();
            OauthIdentity.AdminConsent = false;
            GoogleSettings = new GoogleIdentitySettings();

            // SortedList keeps keys in ITSystem order, so getEnabledSystems returns systems in
            // that order.
            itSystemEnableMap = new SortedList<ITSystem, bool>();
            setITSystemEnabled(ITSystem.OnPremisesAD, true);
            setITSystemEnabled(ITSystem.OnPremisesExchange, true);
            setITSystemEnabled(ITSystem.OnPremisesExchangeUM, false);
            setITSystemEnabled(ITSystem.OnPremisesLync2010, true);
            setITSystemEnabled(ITSystem.OnPremisesCustomScript, true);
            setITSystemEnabled(ITSystem.CloudOffice365, true);
            setITSystemEnabled(ITSystem.CloudSalesForce, false);
            setITSystemEnabled(ITSystem.OnPremiseFileOperations, true);
            setITSystemEnabled(ITSystem.CloudWebEx, false);
            setITSystemEnabled(ITSystem.CloudGoogle, false);
        }
        public void setITSystemEnabled(ITSystem name, bool enabled)
        {
            itSystemEnableMap[name] = enabled;
        }
        /// <summary>
        /// A system missing from the map counts as enabled; only an explicit false disables it.
        /// Throws if the map has been set to null.
        /// </summary>
        public bool isITSystemEnabled(ITSystem name)
        {
            if (!itSystemEnableMap.ContainsKey(name))
                return true;
            return itSystemEnableMap[name];
        }

        /// <summary>
        /// Lists only systems that have an entry in the map. A system that counts as enabled only
        /// because it has no entry never appears here.
        /// </summary>
        public IList<ITSystem>  getEnabledSystems()
        {
            IList<ITSystem> rs = new List<ITSystem>();
            foreach (ITSystem itsys in itSystemEnableMap.Keys)
            {
                if (isITSystemEnabled(itsys))
                {
                    rs.Add(itsys);
                }
            }
            return rs;
        }

        public bool UseGlobalOffice365Crednetail { get; set; }
        /// <summary>
        /// Cloud Only Environment:
        /// 1. No On premsies System Configuration
        /// 2. Cloud Only LDAP server
        /// </summary>
        public bool      CloudOnlyEnvironment { get; set; }

        /// <summary>
        /// The UPN suffix value for Office 365 access. This value can be read from:
        ///     1) Office 365 Admin Portal
        ///     2) AAD Connect
        ///     3) AD Attribute MsExchCU
        /// </summary>
        public string    Office365GlobalUpnSuffix { get; set; }

        /// <summary>
        /// The admin username for global client authentication. This field is available
        /// from Admin Designer only.
        /// 
        /// Username with UPN Suffix.
        /// </summary>
        public string   Office365GlobalAdminUserName { get; set; }
        /// <summary>
        /// The admin user's password for global client authentication. This field is only
        /// avaialbe from Admin Designer.
        /// </summary>
        public string   Office365GlobalAdminUserPassword { get; set; }
        public SelvaTor.AppCode.OAuth.OauthIdentity  OauthIdentity { get; set; }
        public GoogleIdentitySettings    GoogleSettings { get; set; }

        /// <summary>
        /// The setter can replace the whole map. The defaults from the constructor are then lost,
        /// and setITSystemEnabled writes into the new dictionary.
        /// </summary>
        public IDictionary<ITSystem, bool>	itSystemEnableMap { get; set; }

        /// <summary>
        /// Returns null for an unknown name, unlike getLovsOffice, so callers must check for null.
        /// A null name throws ArgumentNullException.
        /// </summary>
        public SortedNameList getLovsSimple(string anme)
        {
            if (lovListSimple.ContainsKey(anme))
                return lovListSimple[anme];
            return null;
        }
        /// <summary>
        /// Returns a new empty set for an unknown name. Adding to that set does not store anything
        /// in lovListOffice.
        /// </summary>
        public SortedADOffice   getLovsOffice(string anme)
        {
            if (lovListOffice.ContainsKey(anme))
                return lovListOffice[anme];
            return new SortedADOffice();
        }
    }
}
