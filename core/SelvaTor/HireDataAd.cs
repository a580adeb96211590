/*
 * Collects what is needed to create one user across Active Directory, Exchange, Lync, Office 365
 * and Google from a string-keyed account dictionary. Each set...FromAccountData method reads its
 * own fixed set of keys through the Util getDataAs helpers and copies the results into properties.
 * None of them reads anything another one sets, so they can be called independently and in any
 * order. Directory attributes from the AD loader go into AdPropertyMap, keyed by AdUserProperty,
 * and are read back through getAdPropertyAsString and hasAdProperty; other AD settings stay in
 * plain properties. Comma-separated group lists become ArrayLists, and AdGroups, Office365Groups
 * and CustomAttrbutes stay null until assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Management.Automation;

namespace SelvaTor {
    /// <summary>
    /// The loaders here do few checks of their own beyond the ones noted below. Values from the
    /// account dictionary are stored as the Util helpers return them, so blank strings can reach
    /// the properties and readers must test for them.
    /// </summary>
    public class HireDataAd {

        /// <summary>
        /// This is a plain public field, unlike the properties below.
        /// setOffice365DataFromAccountData fills it from the key Office365_hybrid_server.
        /// </summary>
        public string UserConfig_Office365_Hybrid_Server;
        public string UserConfig_Office365_Hybrid_DomainController;
        /// <summary>
        /// A SortedList keyed by the AdUserProperty enum, so enumeration runs in the enum's numeric
        /// order, not insertion order. setAdProperty writes through the indexer, so a second write
        /// for the same attribute replaces the first. Blank or null values are stored as entries
        /// too, so key presence alone does not mean an attribute has a value; use hasAdProperty for
        /// that.
        /// </summary>
        public IDictionary<AdUserProperty, string> AdPropertyMap = new SortedList<AdUserProperty, string>();

        /// <summary>
        /// Only ListViewCustomScripts is created here. AdGroups, Office365Groups and
        /// CustomAttrbutes start null, so readers must check for null before iterating them.
        /// </summary>
        public HireDataAd() {
            this.ListViewCustomScripts = new List<String>();
        }

        public string WorkDomain { get; set; }
        public string ADOU { get; set; }
        public string DefaultPassword { get; set; }
        public bool MustchangePasswordAtNextLogon { get; set; }
        /// <summary>
        /// Both domain-controller values come from EnvironmentConfig_AD_ keys in
        /// setAdDataFromAccountData and are kept as strings. No choice between them is made in this
        /// class.
        /// </summary>
        public string EnvironmentConfig_AD_DCselection { get; set; }
        public string EnvironmentConfig_AD_DC { get; set; }
        public string ldapPath { get; set; }
        public bool AccountDisabled { get; set; }
        public bool PasswordNeverExpires { get; set; }
        public bool UserCannotChangePassword { get; set; }
        public string RDPHomeFolderDrive { get; set; }
        public string RDPHomeFolder { get; set; }
        public string RDPProfilePath { get; set; }
        /// <summary>
        /// Filled only by setAdDataFromAccountData, and only when UserConfig_ADGroup is non-blank.
        /// Each element is a raw, untrimmed piece from String.Split(','), so "Sales, HR" yields
        /// "Sales" and " HR", and a trailing comma adds an empty last element.
        /// </summary>
        public ArrayList AdGroups { get; set; }
        /// <summary>
        /// A list of pairs allows the same name to appear twice, which a dictionary would not. No
        /// method in this class assigns it, so it stays null unless a caller sets it.
        /// </summary>
        public List<KeyValuePair<string, string>> CustomAttrbutes { get; set; }
        /// <summary>
        /// Same shape as AdGroups, filled from UserConfig_Office365Group by
        /// setOffice365DataFromAccountData. It stays null when that value is blank.
        /// </summary>
        public ArrayList Office365Groups { get; set; }
        public string HomeFolderPermission { get; set; }
        public string extensionAttribute1 { get; set; }
        public string extensionAttribute2 { get; set; }
        public string extensionAttribute3 { get; set; }
        public string extensionAttribute4 { get; set; }
        public string extensionAttribute5 { get; set; }
        public string extensionAttribute6 { get; set; }
        public string extensionAttribute7 { get; set; }
        public string extensionAttribute8 { get; set; }
        public string extensionAttribute9 { get; set; }
        public string extensionAttribute10 { get; set; }
        public string extensionAttribute11 { get; set; }
        public string extensionAttribute12 { get; set; }
        public string extensionAttribute13 { get; set; }
        public string extensionAttribute14 { get; set; }
        public string extensionAttribute15 { get; set; }
        public string ADPhotoPath { get; set; }
        /// <summary>
        /// Each expiry option is a flag plus a value, and the value is loaded only when its flag is
        /// true. On a new instance AD_AccountExpiresValue stays DateTime.MinValue and
        /// AD_AccountExpireAfterDays stays 0 while the flags are false, so readers should test the
        /// flag before the value.
        /// </summary>
        public bool AD_AccountExpiresIsSet { get; set; }
        public DateTime AD_AccountExpiresValue { get; set; }
        public bool AD_AccountExpireAfterDaysIsSet { get; set; }
        public int AD_AccountExpireAfterDays { get; set; }
        public string AD_UserProfilePathPermission { get; set; }
        public bool AD_Include_Unix_Attr { get; set; }
        /// <summary>
        /// The NIS values are filled together, and only when DomainConfig is present and
        /// AD_Nis_Domain is non-blank. The UID and GID numbers come from DomainConfig, not from the
        /// account dictionary.
        /// </summary>
        public string AD_Nis_Domain { get; set; }
        public int AD_Nis_UID { get; set; }
        public string AD_Nis_LoginShell { get; set; }
        public string AD_Nis_Home_Directory { get; set; }
        public int AD_Nis_GidNumber { get; set; }
        public string SAMAccountName_Generated { get; set; }
        public string CN_Generated { get; set; }
        public string UPN_Generated { get; set; }
        public string AD_RAS_Radio { get; set; }
        public string ExchangeVersion { get; set; }
        public string Exchange2007MailboxDatabase { get; set; }
        public string Exchange2007ManagedFolderPolicy { get; set; }
        public string Exchange2007ActiveSyncPolicy { get; set; }
        public string Exchange2010Server { get; set; }
        public string Exchange2010MailboxDatabase { get; set; }
        public string Exchange2010ArchiveDatabase { get; set; }
        public string Exchange2010RetentionPolicy { get; set; }
        public string Exchange2010AddressBookPolicy { get; set; }
        public string Exchange2010ActiveSyncPolicy { get; set; }
        public string Exchange2010OWAPolicy { get; set; }
        public string Exchange2010ManagedFolderPolicy { get; set; }
        public string MailboxFeatureOWA { get; set; }
        public string MailboxFeatureAS { get; set; }
        public string MailboxFeatureUM { get; set; }
        public string MailboxFeatureMAPI { get; set; }
        public string MailboxFeaturePOP3 { get; set; }
        public string MailboxFeatureIMAP4 { get; set; }
        /// <summary>
        /// Separate from UserConfig_Office365_HideFromGal; each is loaded from its own key by its
        /// own loader, and neither sets the other.
        /// </summary>
        public bool HiddenfromGAL { get; set; }
        public bool AutoMapiing { get; set; }
        public string GrantFullAccessPermissionTo { get; set; }
        public string GrantSendAsPermissionTo { get; set; }
        public string ForwardTo { get; set; }
        public bool DeliverMessagetobothforwarding { get; set; }
        /// <summary>
        /// CustomAttribute1 to CustomAttribute15 are read from UserConfig_Exchange_CustomAttribute1
        /// to 15 by setExchangeDataFromAccountData, with the number at the end matching one-to-one.
        /// </summary>
        public string CustomAttribute1 { get; set; }
        public string CustomAttribute2 { get; set; }
        public string CustomAttribute3 { get; set; }
        public string CustomAttribute4 { get; set; }
        public string CustomAttribute5 { get; set; }
        public string CustomAttribute6 { get; set; }
        public string CustomAttribute7 { get; set; }
        public string CustomAttribute8 { get; set; }
        public string CustomAttribute9 { get; set; }
        public string CustomAttribute10 { get; set; }
        public string CustomAttribute11 { get; set; }
        public string CustomAttribute12 { get; set; }
        public string CustomAttribute13 { get; set; }
        public string CustomAttribute14 { get; set; }
        public string CustomAttribute15 { get; set; }
        public string ExchangeArchiveQuota { get; set; }
        public string ExchangeArchiveWarningQuota { get; set; }
        public string IssueWarningAt { get; set; }
        public string ProhibitSendAt { get; set; }
        public string ProhibitSendandReceiveAt { get; set; }
        public string Keepdeleteditemsfor { get; set; }
        public string AdditionalSMTPAddress { get; set; }
        public string PrimarySMTPAddress { get; set; }
        public bool ExchangeUM_Enabled { get; set; }
        public string ExchangeUM_MailboxPolicy { get; set; }
        public string ExchangeUM_Extensions { get; set; }
        public string ExchangeUM_NotifyEmail { get; set; }
        public string ExchangeUM_PilotNumber { get; set; }
        public string ExchangeUM_PIN { get; set; }
        public bool ExchangeUM_PINExpired { get; set; }
        public string ExchangeUM_SIPResourceIdentifier { get; set; }
        public string ExchangeUM_AirSyncNumbers { get; set; }
        public bool ExchangeUM_AllowUMCallsFromNonUsers { get; set; }
        public bool ExchangeUM_AnonymousCallersCanLeaveMessages { get; set; }
        public bool ExchangeUM_AutomaticSpeechRecognitionEnabled { get; set; }
        public bool ExchangeUM_CallAnsweringRulesEnabled { get; set; }
        public bool ExchangeUM_FaxEnabled { get; set; }
        public bool ExchangeUM_MissedCallNotificationEnabled { get; set; }
        public string ExchangeUM_OperatorNumber { get; set; }
        public bool ExchangeUM_PinlessAccessToVoiceMailEnabled { get; set; }
        public bool ExchangeUM_PlayOnPhoneEnabled { get; set; }
        public bool ExchangeUM_SubscriberAccessEnabled { get; set; }
        public bool ExchangeUM_TUIAccessToCalendarEnabled { get; set; }
        /// <summary>
        /// Assigned only when UserConfig_ExchangeUM_UMSMSNotificationOption is non-blank. Otherwise
        /// it keeps its previous value, which is default(ExchangeUM_UMSMSNotificationOption) on a
        /// new instance.
        /// </summary>
        public ExchangeUM_UMSMSNotificationOption ExchangeUMSMSNotificationOption { get; set; }
        public string LyncFEserver { get; set; }
        public string ConferencingPolicy { get; set; }
        public string ExternalAccessPolicy { get; set; }
        public string LyncTelephony { get; set; }
        public string RegistrarPool { get; set; }
        public string SipDomain { get; set; }
        public string ArchivingPolicy { get; set; }
        public string SipAddressType { get; set; }
        public string CustomSIPAddress { get; set; }
        public string ClientVersionPolicy { get; set; }
        public string PINPolicy { get; set; }
        public string CustomPIN { get; set; }
        public string LocationPolicy { get; set; }
        public string ClientPolicy { get; set; }
        public string DialPlan { get; set; }
        public string VoicePolicy { get; set; }
        public string LineURI { get; set; }
        public string LineServerURI { get; set; }
        public string PrivateLine { get; set; }
        public string UserConfig_Office365_Provisioning_Mode { get; set; }
        public string UserConfig_Office365_Sync_Server { get; set; }
        public int UserConfig_Office365_Sync_Version { get; set; }
        public string UserConfig_Office365_LiceneMode_License { get; set; }
        public string UserConfig_Office365_LicenseMode_AccountServiePaln { get; set; }
        public string UserConfig_Office365_AccountSkuUser { get; set; }
        public string UserConfig_Office365_AccountUPN { get; set; }
        public string UserConfig_Office365_RemoteRoutingAddress { get; set; }
        public string EnvironmentConfig_Office365_UPN_Suffix { get; set; }
        public string EnvironmentConfig_Office365_UserID { get; set; }
        public string EnvironmentConfig_Office365_PW { get; set; }
        public string EnvironmentConfig_Office365_AzureEnv { get; set; }
        public string UserConfig_Office365_Department { get; set; }
        public string UserConfig_Office365_Company { get; set; }
        public string UserConfig_Office365_Manager { get; set; }
        public string UserConfig_Office365_Notes { get; set; }
        public string UserConfig_Office365_Office { get; set; }
        public string UserConfig_Office365_Fax { get; set; }
        public string UserConfig_Office365_Street { get; set; }
        public string UserConfig_Office365_City { get; set; }
        public string UserConfig_Office365_Zip { get; set; }
        public string UserConfig_Office365_State { get; set; }
        public string UserConfig_Office365_UsageLocation { get; set; }
        public string UserConfig_Office365_AlternateEmailAddress { get; set; }
        public bool UserConfig_Office365_ForceChangePassword { get; set; }
        public bool UserConfig_Office365_PasswordNeverExpires { get; set; }
        public string UserConfig_Office365_ManagerUPN { get; set; }
        public string UserConfig_Office365_AdditionalSMTPAddress { get; set; }
        public string UserConfig_Office365_ActiveSyncPolicy { get; set; }
        public string UserConfig_Office365_RententionPolicy { get; set; }
        public string UserConfig_Office365_AddressBookPolicy { get; set; }
        public string UserConfig_Office365_ForwardTo { get; set; }
        public string UserConfig_Office365_GrantSendOnBehalfTo { get; set; }
        public string UserConfig_Office365_GrantMailboxPermissionTo { get; set; }
        public string UserConfig_Office365_AccessRights { get; set; }
        public bool UserConfig_Office365_ArchiveMailbox { get; set; }
        public string UserConfig_Office365_DefaultPassword { get; set; }
        public string[] UserConfig_Office365_Hybrid_CustomAttributes { get; set; }
        public bool UserConfig_Office365_EnableEmailPolicy { get; set; }
        public bool UserConfig_Office365_HideFromGal { get; set; }
        public bool UserConfig_Office365_SharedMailbox { get; set; }
        public bool UserConfig_Office365_Archive { get; set; }
        public string EnvironmentConfig_Google_Domain { get; set; }
        public string EnvironmentConfig_Google_ServiceAccountKeyFilePath { get; set; }
        public string EnvironmentConfig_Google_ServiceAccountKeyEncrypted { get; set; }
        public string EnvironmentConfig_Google_DelegatedAdminEmail { get; set; }
        public string UserConfig_Google_PrimaryEmail { get; set; }
        public string UserConfig_Google_DefaultPassword { get; set; }
        public bool UserConfig_Google_RequireUserChangePassword { get; set; }
        public string UserConfig_Google_Department { get; set; }
        public string UserConfig_Google_Title { get; set; }
        public string UserConfig_Google_CostCenter { get; set; }
        public string UserConfig_Google_EmployeeType { get; set; }
        public string UserConfig_Google_EmployeeId { get; set; }
        public string UserConfig_Google_ManagerEmail { get; set; }
        public string UserConfig_Google_OrgUnitPath { get; set; }
        public bool UserConfig_Google_ContactSharing { get; set; }
        public string UserConfig_Google_WorkAddress { get; set; }
        public string UserConfig_Google_HomeAddress { get; set; }
        public string UserConfig_Google_WorkPhone { get; set; }
        public string UserConfig_Google_MobilePhone { get; set; }
        public string UserConfig_Google_Groups { get; set; }
        public string UserConfig_Google_Roles { get; set; }
        public string UserConfig_Google_EmailAlias { get; set; }
        public string UserConfig_Google_CustomAttributes { get; set; }
        /// <summary>
        /// Created empty in the constructor, so unlike the group lists it is not null unless a
        /// caller assigns null.
        /// </summary>
        public List<String> ListViewCustomScripts { get; set; }

        /// <summary>
        /// Copies the Office 365 settings out of the account dictionary. Several keys do not match
        /// their property names, so renaming a property does not rename the key it is read from.
        /// For example, EnvironmentConfig_Office365_Provisioning_Mode feeds
        /// UserConfig_Office365_Provisioning_Mode, and Office365_sync_server feeds
        /// UserConfig_Office365_Sync_Server. Boolean settings pass false as the default to
        /// getDataAsBool.
        /// </summary>
        public void setOffice365DataFromAccountData(IDictionary<string, object> account) {
            this.UserConfig_Office365_Provisioning_Mode = Util.getDataAsString(account, "EnvironmentConfig_Office365_Provisioning_Mode");
            this.UserConfig_Office365_Sync_Server = Util.getDataAsString(account, "Office365_sync_server");
            // The sync version is the only numeric Office 365 setting, read through getDataAsInt
            // rather than kept as a string.
            this.UserConfig_Office365_Sync_Version = Util.getDataAsInt(account, "Office365_sync_version");
            this.UserConfig_Office365_LiceneMode_License = Util.getDataAsString(account, "Office365_LicenseMode_License");
            this.UserConfig_Office365_LicenseMode_AccountServiePaln = Util.getDataAsString(account, "UserConfig_Office365_LicenseMode_AccountServicePlan");
            this.UserConfig_Office365_AccountUPN = Util.getDataAsString(account, "Office365_AccountUPN");
            this.EnvironmentConfig_Office365_UPN_Suffix = Util.getDataAsString(account, "EnvironmentConfig_Office365_UPN_Suffix");
            this.EnvironmentConfig_Office365_UserID = Util.getDataAsString(account, "EnvironmentConfig_Office365_UserID");
            // The password value is copied as getDataAsString returns it; no conversion is applied
            // here.
            this.EnvironmentConfig_Office365_PW = Util.getDataAsString(account, "EnvironmentConfig_Office365_PW");
            this.EnvironmentConfig_Office365_AzureEnv = Util.getDataAsString(account, "EnvironmentConfig_Office365_Azure_Env");
            this.UserConfig_Office365_Department = Util.getDataAsString(account, "UserConfig_Office365_Department");
            this.UserConfig_Office365_Company = Util.getDataAsString(account, "UserConfig_Office365_Company");
            this.UserConfig_Office365_Office = Util.getDataAsString(account, "UserConfig_Office365_Office");
            this.UserConfig_Office365_Fax = Util.getDataAsString(account, "UserConfig_Office365_Fax");
            this.UserConfig_Office365_Street = Util.getDataAsString(account, "UserConfig_Office365_Street");
            this.UserConfig_Office365_City = Util.getDataAsString(account, "UserConfig_Office365_City");
            this.UserConfig_Office365_Zip = Util.getDataAsString(account, "UserConfig_Office365_Zip");
            this.UserConfig_Office365_State = Util.getDataAsString(account, "UserConfig_Office365_State");
            this.UserConfig_Office365_UsageLocation = Util.getDataAsString(account, "UserConfig_Office365_UsageLocation");
            this.UserConfig_Office365_AlternateEmailAddress = Util.getDataAsString(account, "UserConfig_Office365_AlternateEmailAddress");
            this.UserConfig_Office365_ForceChangePassword = Util.getDataAsBool(account, "UserConfig_Office365_ForceChangePassword", false);
            this.UserConfig_Office365_PasswordNeverExpires = Util.getDataAsBool(account, "UserConfig_Office365_PasswordNeverExpires", false);
            this.UserConfig_Office365_ManagerUPN = Util.getDataAsString(account, "UserConfig_Office365_ManagerUPN");
            this.UserConfig_Office365_AdditionalSMTPAddress = Util.getDataAsString(account, "UserConfig_Office365_AdditionalSMTPAddress");
            this.UserConfig_Office365_ActiveSyncPolicy = Util.getDataAsString(account, "UserConfig_Office365_ActiveSyncPolicy");
            this.UserConfig_Office365_RententionPolicy = Util.getDataAsString(account, "UserConfig_Office365_RententionPolicy");
            this.UserConfig_Office365_AddressBookPolicy = Util.getDataAsString(account, "UserConfig_Office365_AddressBookPolicy");

            this.UserConfig_Office365_ForwardTo = Util.getDataAsString(account, "UserConfig_Office365_ForwardTo");
            // This key comes from IdentConstants instead of a string literal, so the dictionary
            // entry it reads is defined there.
            this.UserConfig_Office365_HideFromGal = Util.getDataAsBool(account, IdentConstants.TaskConfigOffice365HideUserFromGAL, false);
            this.UserConfig_Office365_GrantSendOnBehalfTo = Util.getDataAsString(account, "UserConfig_Office365_GrantSendOnBehalfTo");
            this.UserConfig_Office365_GrantMailboxPermissionTo = Util.getDataAsString(account, "UserConfig_Office365_GrantMailboxPermissionTo");
            this.UserConfig_Office365_AccessRights = Util.getDataAsString(account, "UserConfig_Office365_AccessRights");

            this.UserConfig_Office365_ArchiveMailbox = Util.getDataAsBool(account, "UserConfig_Office365_ArchiveMailbox", false);
            this.UserConfig_Office365_DefaultPassword = Util.getDataAsString(account, "UserConfig_Office365_DefaultPassword");
            this.UserConfig_Office365_Hybrid_Server = Util.getDataAsString(account, "Office365_hybrid_server");
            // The groups the window saves comma-separated, split as the AD groups are.
            string office365GroupString = Util.getDataAsString(account, "UserConfig_Office365Group");
            // The blank check leaves Office365Groups as it was, null on a new instance. Without
            // it, Split on "" would produce a one-element list holding an empty group name.
            if (!String.IsNullOrWhiteSpace(office365GroupString)) {
                this.Office365Groups = new ArrayList(office365GroupString.Split(','));
            }
        }

        /// <summary>
        /// Copies the Google settings: four environment values for the domain, the service account
        /// key and the delegated admin, then the per-user values. Groups, roles, aliases and custom
        /// attributes stay single strings and are not split like the AD and Office 365 group lists.
        /// The two booleans pass false as their default.
        /// </summary>
        public void setGoogleDataFromAccountData(IDictionary<string, object> account) {
            this.EnvironmentConfig_Google_Domain = Util.getDataAsString(account, "EnvironmentConfig_Google_Domain");
            this.EnvironmentConfig_Google_ServiceAccountKeyFilePath = Util.getDataAsString(account, "EnvironmentConfig_Google_ServiceAccountKeyFilePath");
            // The key is stored as a string. This method does not decode it and does not read the
            // file named by the key path.
            this.EnvironmentConfig_Google_ServiceAccountKeyEncrypted = Util.getDataAsString(account, "EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
            this.EnvironmentConfig_Google_DelegatedAdminEmail = Util.getDataAsString(account, "EnvironmentConfig_Google_DelegatedAdminEmail");

            this.UserConfig_Google_PrimaryEmail = Util.getDataAsString(account, "UserConfig_Google_PrimaryEmail");
            this.UserConfig_Google_DefaultPassword = Util.getDataAsString(account, "UserConfig_Google_DefaultPassword");
            this.UserConfig_Google_RequireUserChangePassword = Util.getDataAsBool(account, "UserConfig_Google_RequireUserChangePassword", false);
            this.UserConfig_Google_Department = Util.getDataAsString(account, "UserConfig_Google_Department");
            this.UserConfig_Google_Title = Util.getDataAsString(account, "UserConfig_Google_Title");
            this.UserConfig_Google_CostCenter = Util.getDataAsString(account, "UserConfig_Google_CostCenter");
            this.UserConfig_Google_EmployeeType = Util.getDataAsString(account, "UserConfig_Google_EmployeeType");
            this.UserConfig_Google_EmployeeId = Util.getDataAsString(account, "UserConfig_Google_EmployeeId");
            this.UserConfig_Google_ManagerEmail = Util.getDataAsString(account, "UserConfig_Google_ManagerEmail");
            this.UserConfig_Google_OrgUnitPath = Util.getDataAsString(account, "UserConfig_Google_OrgUnitPath");
            this.UserConfig_Google_ContactSharing = Util.getDataAsBool(account, "UserConfig_Google_ContactSharing", false);
            this.UserConfig_Google_WorkAddress = Util.getDataAsString(account, "UserConfig_Google_WorkAddress");
            this.UserConfig_Google_HomeAddress = Util.getDataAsString(account, "UserConfig_Google_HomeAddress");
            this.UserConfig_Google_WorkPhone = Util.getDataAsString(account, "UserConfig_Google_WorkPhone");
            this.UserConfig_Google_MobilePhone = Util.getDataAsString(account, "UserConfig_Google_MobilePhone");
            this.UserConfig_Google_Groups = Util.getDataAsString(account, "UserConfig_Google_Groups");
            this.UserConfig_Google_Roles = Util.getDataAsString(account, "UserConfig_Google_Roles");
            this.UserConfig_Google_EmailAlias = Util.getDataAsString(account, "UserConfig_Google_EmailAlias");
            this.UserConfig_Google_CustomAttributes = Util.getDataAsString(account, "UserConfig_Google_CustomAttributes");
        }

        /// <summary>
        /// Copies the Lync settings from two key families. EnvironmentConfig_Lync2010_ keys give
        /// the server, domain, SIP address type and several policies; UserConfig_Lync2010_ keys
        /// give the custom SIP address, per-user policies and phone lines. All values are kept as
        /// strings, including the line URIs, with no parsing here.
        /// </summary>
        public void setLyncDataFromAccountData(IDictionary<string, object> account) {
            this.LyncFEserver = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_FEserver");
            this.ConferencingPolicy = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_ConferencingPolicy");
            this.ExternalAccessPolicy = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_ExternalAccessPolicy");
            this.LyncTelephony = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_Telephony");
            this.RegistrarPool = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_RegistrarPool");
            this.SipDomain = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_SipDomain");
            this.ArchivingPolicy = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_ArchivingPolicy");
            this.CustomSIPAddress = Util.getDataAsString(account, "UserConfig_Lync2010_CustomSIPAddress");
            this.SipAddressType = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_SipAddressType");

            this.ClientVersionPolicy = Util.getDataAsString(account, "UserConfig_Lync2010_Clientversionpolicy");
            this.PINPolicy = Util.getDataAsString(account, "UserConfig_Lync2010_PINPolicy");
            this.LocationPolicy = Util.getDataAsString(account, "UserConfig_Lync2010_LocationPolicy");
            this.ClientPolicy = Util.getDataAsString(account, "UserConfig_Lync2010_ClientPolicy");
            this.DialPlan = Util.getDataAsString(account, "UserConfig_Lync2010_DialPlan");
            this.VoicePolicy = Util.getDataAsString(account, "UserConfig_Lync2010_VoicePolicy");
            this.LineURI = Util.getDataAsString(account, "UserConfig_Lync2010_LineURI");
            this.LineServerURI = Util.getDataAsString(account, "UserConfig_Lync2010_LineServerURI");
            this.PrivateLine = Util.getDataAsString(account, "UserConfig_Lync2010_PrivateLine");
        }


        /// <summary>
        /// Copies the Exchange settings in this order: version, 2010 server, databases and
        /// policies, then mailbox feature switches, per-user mailbox options and quotas, and
        /// finally Unified Messaging. Unlike the other loaders, the boolean reads here use the
        /// two-argument getDataAsBool, so the fallback for a missing key is whatever that overload
        /// supplies rather than an explicit false.
        /// </summary>
        public void setExchangeDataFromAccountData(IDictionary<string, object> account) {


            this.ExchangeVersion = Util.getDataAsString(account, "EnvironmentConfig_ExchangeVersion");
            this.Exchange2010Server = Util.getDataAsString(account, "Exchange2010_Server");
            this.Exchange2010MailboxDatabase = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_mailboxdatabase");
            this.Exchange2010ArchiveDatabase = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_archivedatabase");
            this.Exchange2010RetentionPolicy = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_RetentionPolicy");
            this.Exchange2010AddressBookPolicy = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_AddressBookPolicy");
            this.Exchange2010ActiveSyncPolicy = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_ActiveSyncPolicy");
            this.Exchange2010ManagedFolderPolicy = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_ManagedFolderPolicy");

            // The mailbox feature switches are kept as strings, not bools, so this class puts no
            // limit on the values they may hold.
            this.MailboxFeatureOWA = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureOWA");
            this.MailboxFeatureAS = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureAS");
            this.MailboxFeatureUM = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureUM");
            this.MailboxFeatureMAPI = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureMAPI");
            this.MailboxFeaturePOP3 = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeaturePOP3");
            this.MailboxFeatureIMAP4 = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureIMAPI4");

            this.HiddenfromGAL = Util.getDataAsBool(account, "UserConfig_Exchange_HiddenFromGAL");
            this.GrantFullAccessPermissionTo = Util.getDataAsString(account, "UserConfig_Exchange_GrantFullAccessPermissionto");
            this.GrantSendAsPermissionTo = Util.getDataAsString(account, "UserConfig_Exchange_GrantSendasPermissionto");
            this.ForwardTo = Util.getDataAsString(account, "UserConfig_Exchange_Forwardto");
            this.DeliverMessagetobothforwarding = Util.getDataAsBool(account, "UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox");
            this.CustomAttribute1 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute1");
            this.CustomAttribute2 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute2");
            this.CustomAttribute3 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute3");
            this.CustomAttribute4 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute4");
            this.CustomAttribute5 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute5");
            this.CustomAttribute6 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute6");
            this.CustomAttribute7 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute7");
            this.CustomAttribute8 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute8");
            this.CustomAttribute9 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute9");
            this.CustomAttribute10 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute10");
            this.CustomAttribute11 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute11");
            this.CustomAttribute12 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute12");
            this.CustomAttribute13 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute13");
            this.CustomAttribute14 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute14");
            this.CustomAttribute15 = Util.getDataAsString(account, "UserConfig_Exchange_CustomAttribute15");

            // Quotas and the deleted-item retention period stay strings; no unit or number
            // conversion happens here.
            this.ExchangeArchiveQuota = Util.getDataAsString(account, "UserConfig_Exchange_ArchiveQuota");
            this.ExchangeArchiveWarningQuota = Util.getDataAsString(account, "UserConfig_Exchange_ArchiveWarningQuota");
            this.IssueWarningAt = Util.getDataAsString(account, "UserConfig_Exchange_IssueWarningAt");
            this.ProhibitSendAt = Util.getDataAsString(account, "UserConfig_Exchange_ProhibitSendAt");
            this.ProhibitSendandReceiveAt = Util.getDataAsString(account, "UserConfig_Exchange_ProhibitSendandReceiveAt");
            this.Keepdeleteditemsfor = Util.getDataAsString(account, "UserConfig_Exchange_KeepDeletedItemsfor");
            // The primary and additional SMTP addresses are stored separately and neither is
            // split, so several additional addresses would remain one string.
            this.AdditionalSMTPAddress = Util.getDataAsString(account, "UserConfig_Exchange_Additional_SMTP");
            this.PrimarySMTPAddress = Util.getDataAsString(account, "UserConfig_Exchange_Primary_SMTP");

            // The UM settings below are loaded whatever ExchangeUM_Enabled holds. The flag does
            // not gate the reads, so readers must check it themselves.
            this.ExchangeUM_Enabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_Enabled");
            this.ExchangeUM_MailboxPolicy = Util.getDataAsString(account, "UserConfig_ExchangeUM_MailboxPolicy");
            this.ExchangeUM_Extensions = Util.getDataAsString(account, "UserConfig_ExchangeUM_Extensions");
            this.ExchangeUM_NotifyEmail = Util.getDataAsString(account, "UserConfig_ExchangeUM_NotifyEmail");
            this.ExchangeUM_PilotNumber = Util.getDataAsString(account, "UserConfig_ExchangeUM_PilotNumber");
            // The PIN stays a string, so leading zeros survive: "0012" is kept as "0012", not 12.
            this.ExchangeUM_PIN = Util.getDataAsString(account, "UserConfig_ExchangeUM_PIN");
            this.ExchangeUM_PINExpired = Util.getDataAsBool(account, "UserConfig_ExchangeUM_PINExpired");
            this.ExchangeUM_SIPResourceIdentifier = Util.getDataAsString(account, "UserConfig_ExchangeUM_SIPResourceIdentifier");
            this.ExchangeUM_AirSyncNumbers = Util.getDataAsString(account, "UserConfig_ExchangeUM_AirSyncNumbers");
            this.ExchangeUM_AllowUMCallsFromNonUsers = Util.getDataAsBool(account, "UserConfig_ExchangeUM_AllowUMCallsFromNonUsers");
            this.ExchangeUM_AnonymousCallersCanLeaveMessages = Util.getDataAsBool(account, "UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages");
            this.ExchangeUM_AutomaticSpeechRecognitionEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled");
            this.ExchangeUM_CallAnsweringRulesEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_CallAnsweringRulesEnabled");
            this.ExchangeUM_FaxEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_FaxEnabled");
            this.ExchangeUM_MissedCallNotificationEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_MissedCallNotificationEnabled");
            this.ExchangeUM_OperatorNumber = Util.getDataAsString(account, "UserConfig_ExchangeUM_OperatorNumber");
            this.ExchangeUM_PinlessAccessToVoiceMailEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled");
            this.ExchangeUM_PlayOnPhoneEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_PlayOnPhoneEnabled");
            this.ExchangeUM_SubscriberAccessEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_SubscriberAccessEnabled");
            this.ExchangeUM_TUIAccessToCalendarEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled");
            // Parsing comes last, so if Enum.Parse throws, every earlier property from this method
            // has already been assigned.
            String str = Util.getDataAsString(account, "UserConfig_ExchangeUM_UMSMSNotificationOption");
            if (!string.IsNullOrWhiteSpace(str)) {
                // Enum.Parse matches member names case-sensitively. It also accepts a numeric
                // string, even one with no matching member. An unrecognised name throws
                // ArgumentException, which this method does not catch.
                this.ExchangeUMSMSNotificationOption = (ExchangeUM_UMSMSNotificationOption) Enum.Parse(typeof(ExchangeUM_UMSMSNotificationOption), str);
            }
        }

        /// <summary>
        /// Copies the AD settings, works out NIS numbers through the domain configuration, and
        /// fills AdPropertyMap with directory attributes named by AdUserProperty, such as l for
        /// city, st for state and sn for last name. Settings that are not stored as directory
        /// attributes here, such as passwords, OU, RDP paths and expiry options, go to plain
        /// properties instead.
        /// </summary>
        public void setAdDataFromAccountData(IDictionary<string, object> account) {

            // This runs first and reads the dictionary through its indexer. A missing
            // SETTING_Domain entry therefore throws KeyNotFoundException, and a value of another
            // type throws InvalidCastException, before any other property is set. A stored null
            // gives a null DomainConfig and skips the NIS block.
            this.DomainConfig = (AdDomainConfig)account[IdentConstants.SETTING_Domain];
            this.AccountDisabled = Util.getDataAsBool(account, "UserConfig_AD_AccountDisabled", false);
            this.ADOU = Util.getDataAsString(account, "EnvironmentConfig_AD_NewUserADOU");
            // The AD default password comes from an EnvironmentConfig_AD_ key and is independent
            // of the Office 365 and Google default passwords.
            this.DefaultPassword = Util.getDataAsString(account, "EnvironmentConfig_AD_DefaultPassword");
            this.MustchangePasswordAtNextLogon = Util.getDataAsBool(account, "EnvironmentConfig_AD_MustChangePassword", false);
            this.EnvironmentConfig_AD_DCselection = Util.getDataAsString(account, "EnvironmentConfig_AD_DCselection");
            this.EnvironmentConfig_AD_DC = Util.getDataAsString(account, "EnvironmentConfig_AD_DC");
            this.AD_Nis_Domain = Util.getDataAsString(account, "UserConfig_AD_NIS_Domain");
            // NIS numbers need both a domain configuration to look them up from and a NIS domain
            // name. If either is missing, all four NIS values keep their previous contents: 0 and
            // null on a new instance.
            if ((this.DomainConfig != null) && !String.IsNullOrWhiteSpace(this.AD_Nis_Domain)) {
                String nis_Group = Util.getDataAsString(account, "UserConfig_AD_NIS_Group");
                // The GID is derived from the NIS domain together with the chosen group, while the
                // UID below depends on the NIS domain alone.
                this.AD_Nis_GidNumber = this.DomainConfig.getNisGidNumber(this.AD_Nis_Domain, nis_Group);
                this.AD_Nis_Home_Directory = Util.getDataAsString(account, "UserConfig_AD_NIS_HomeDirectory");
                this.AD_Nis_LoginShell = Util.getDataAsString(account, "UserConfig_AD_NIS_LoginShell");
                this.AD_Nis_UID = this.DomainConfig.getNisUidNumber(this.AD_Nis_Domain);
            }

            // The address parts are stored under streetAddress, l (city), st (state) and
            // postalCode. Each is stored even when blank, so hasAdProperty is how to tell whether
            // one carries a value.
            setAdProperty(AdUserProperty.streetAddress, Util.getDataAsString(account, "UserConfig_AD_Street"));
            setAdProperty(AdUserProperty.l, Util.getDataAsString(account, "UserConfig_AD_City"));
            setAdProperty(AdUserProperty.st, Util.getDataAsString(account, "UserConfig_AD_State"));
            setAdProperty(AdUserProperty.postalCode, Util.getDataAsString(account, "UserConfig_AD_Zip"));
            this.PasswordNeverExpires = Util.getDataAsBool(account, "UserConfig_AD_PasswordNeverExpires", false);
            this.UserCannotChangePassword = Util.getDataAsBool(account, "UserConfig_AD_UserCannotChangePassword", false);
            // The template keeps the country name the window's combo shows; like the window, the
            // two-letter code from CountryList is handed on (HireProcessorAd looks it up by code).
            Country country = FenroNex.AppCode.CountryList.getCountryByName(Util.getDataAsString(account, "UserConfig_AD_Country"));
            // A name that CountryList does not find stores an empty string for c, so
            // hasAdProperty(AdUserProperty.c) returns false rather than passing an unmatched name
            // on.
            setAdProperty(AdUserProperty.c, country == null ? "" : country.TwoDigitCode);
            setAdProperty(AdUserProperty.company, Util.getDataAsString(account, "UserConfig_AD_Company"));
            setAdProperty(AdUserProperty.department, Util.getDataAsString(account, "UserConfig_AD_Department"));
            // The manager value is stored as the raw string from the template; no account lookup
            // happens here.
            setAdProperty(AdUserProperty.manager, Util.getDataAsString(account, "UserConfig_AD_Manager"));
            setAdProperty(AdUserProperty.info, Util.getDataAsString(account, "UserConfig_AD_Notes"));
            setAdProperty(AdUserProperty.givenName, Util.getDataAsString(account, "UserConfig_AD_First_Name"));
            setAdProperty(AdUserProperty.initials, Util.getDataAsString(account, "UserConfig_AD_Initial"));
            setAdProperty(AdUserProperty.sn, Util.getDataAsString(account, "UserConfig_AD_Last_Name"));
            // These three naming attributes come straight from the template. They are separate
            // from SAMAccountName_Generated, CN_Generated and UPN_Generated, which this method
            // does not fill.
            setAdProperty(AdUserProperty.sAMAccountName, Util.getDataAsString(account, "UserConfig_AD_SamAccountName"));
            setAdProperty(AdUserProperty.userPrincipalName, Util.getDataAsString(account, "UserConfig_AD_userPrincipalName"));
            setAdProperty(AdUserProperty.cn, Util.getDataAsString(account, "UserConfig_AD_CNName"));
            setAdProperty(AdUserProperty.displayName, Util.getDataAsString(account, "UserConfig_AD_Display_Name"));
            setAdProperty(AdUserProperty.description, Util.getDataAsString(account, "UserConfig_AD_Description"));
            setAdProperty(AdUserProperty.title, Util.getDataAsString(account, "UserConfig_AD_Title"));
            setAdProperty(AdUserProperty.telephoneNumber, Util.getDataAsString(account, "UserConfig_AD_Desk_Phone"));
            setAdProperty(AdUserProperty.mobile, Util.getDataAsString(account, "UserConfig_AD_Mobile_Phone"));
            setAdProperty(AdUserProperty.homeDrive, Util.getDataAsString(account, "UserConfig_AD_HomeFolder_Drive"));
            setAdProperty(AdUserProperty.homeDirectory, Util.getDataAsString(account, "UserConfig_AD_HomeFolder_Path"));
            string adGroupString = Util.getDataAsString(account, "UserConfig_ADGroup");
            // A blank group string leaves AdGroups as it was. Otherwise "Domain Users,Sales"
            // becomes the two entries "Domain Users" and "Sales". A group name that itself
            // contains a comma cannot be expressed in this format.
            if ((adGroupString != null) && !String.IsNullOrWhiteSpace(adGroupString)) {
                this.AdGroups = new ArrayList(adGroupString.Split(','));
            }
            this.HomeFolderPermission = Util.getDataAsString(account, "UserConfig_AD_HomeFolder_Permission");
            setAdProperty(AdUserProperty.facsimileTelephoneNumber, Util.getDataAsString(account, "UserConfig_AD_Fax"));
            setAdProperty(AdUserProperty.ipPhone, Util.getDataAsString(account, "UserConfig_AD_IPPhone"));
            // The RDP home folder and profile paths are plain properties, not AdPropertyMap
            // entries, whereas profilePath and scriptPath below are map entries.
            this.RDPHomeFolderDrive = Util.getDataAsString(account, "UserConfig_AD_RDPHomeFolder_Drive");
            this.RDPHomeFolder = Util.getDataAsString(account, "UserConfig_AD_RDPHomeFolder_Path");
            this.RDPProfilePath = Util.getDataAsString(account, "UserConfig_AD_RDPProfile_Path");
            // Only the photo's path is stored; no file is read here.
            this.ADPhotoPath = Util.getDataAsString(account, "UserConfig_AD_PhotoPath");
            setAdProperty(AdUserProperty.profilePath, Util.getDataAsString(account, "UserConfig_AD_UserProfilePath"));
            setAdProperty(AdUserProperty.scriptPath, Util.getDataAsString(account, "UserConfig_AD_UserProfileLogonScript"));

            // Each expiry option reads its value only when its flag is true, so a leftover or
            // malformed value key is never read while the option is off.
            this.AD_AccountExpiresIsSet = Util.getDataAsBool(account, "UserConfig_AD_AccountExpiresIsSet", false);
            if (this.AD_AccountExpiresIsSet) {
                this.AD_AccountExpiresValue = Util.getDataAsDateTime(account, "UserConfig_AD_AccountExpireValue");
            }
            this.AD_AccountExpireAfterDaysIsSet = Util.getDataAsBool(account, "UserConfig_AD_AccountExpireAfterIsSet", false);
            if (this.AD_AccountExpireAfterDaysIsSet) {
                // The day count is read as an int. It is not turned into an expiry date in this
                // class.
                this.AD_AccountExpireAfterDays = Util.getDataAsInt(account, "UserConfig_AD_AccountExpireAfterDays");
            }
            // The profile permission and the RAS radio choice are kept as strings and are not
            // checked or interpreted here.
            this.AD_UserProfilePathPermission = Util.getDataAsString(account, "UserConfig_AD_Profile_Permission");
            this.AD_RAS_Radio = Util.getDataAsString(account, "UserConfig_AD_RAS_Radio");

            // The organisational identifiers and web page go into AdPropertyMap like the earlier
            // attributes. Each attribute key is written once in this method, so no value here
            // overwrites another.
            setAdProperty(AdUserProperty.departmentNumber, Util.getDataAsString(account, "UserConfig_AD_departmentNumber"));
            setAdProperty(AdUserProperty.division, Util.getDataAsString(account, "UserConfig_AD_division"));
            setAdProperty(AdUserProperty.employeeID, Util.getDataAsString(account, "UserConfig_AD_employeeID"));
            setAdProperty(AdUserProperty.employeeNumber, Util.getDataAsString(account, "UserConfig_AD_employeeNumber"));
            setAdProperty(AdUserProperty.employeeType, Util.getDataAsString(account, "UserConfig_AD_employeeType"));
            setAdProperty(AdUserProperty.wWWHomePage, Util.getDataAsString(account, "UserConfig_AD_Webpage"));
        }

        /// <summary>
        /// Set only by setAdDataFromAccountData from the SETTING_Domain entry, where it is used to
        /// compute the NIS GID and UID. It may be null.
        /// </summary>
        public AdDomainConfig DomainConfig {
            get; set;
        }

        /// <summary>
        /// Writes through the indexer, so it adds new attributes and overwrites existing ones
        /// without error. Null and empty values are stored as entries rather than removing the key.
        /// </summary>
        public void setAdProperty(AdUserProperty adUserProperty, string p) {
            this.AdPropertyMap[adUserProperty] = p;
        }

        /// <summary>
        /// Delegates the lookup to AdUtil.getDataAsString on AdPropertyMap; how a missing attribute
        /// is reported is decided there.
        /// </summary>
        public String getAdPropertyAsString(AdUserProperty adUserProperty) {
            return AdUtil.getDataAsString(AdPropertyMap, adUserProperty);
        }


        /// <summary>
        /// Wraps the same AdUtil lookup and returns false for null, empty or whitespace results.
        /// For example, c stored as "" for an unknown country counts as absent, as does an
        /// attribute that was never set.
        /// </summary>
        public bool hasAdProperty(AdUserProperty adUserProperty) {
            return !String.IsNullOrWhiteSpace(AdUtil.getDataAsString(AdPropertyMap, adUserProperty));
        }

    }
}
