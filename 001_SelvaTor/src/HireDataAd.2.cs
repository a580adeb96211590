/*
 * Collects the settings needed to create one user across directory, mail, voice and cloud systems
 * by copying them out of a string-keyed account dictionary. Four loader methods each read one
 * group of keys through the Util.getDataAs* helpers and overwrite the matching members. Only the
 * directory loader sets or reads DomainConfig, so the loaders can run in any order. Directory
 * attributes that have an AdUserProperty key go into AdPropertyMap through setAdProperty rather
 * than into their own properties, and are read back through getAdPropertyAsString and
 * hasAdProperty. Inside the directory loader, DomainConfig must be assigned before the NIS group
 * and id lookups, because those calls run on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace SelvaTor
{
    /// <summary>
    /// Holds every value as a plain public property or field with no checks. Apart from
    /// AdPropertyMap and ListViewCustomScripts, which start as empty collections, unset strings
    /// stay null, flags false and numbers 0 until a loader or caller assigns them.
    /// </summary>
    public class HireDataAd {


        /// <summary>
        /// SortedList orders entries by the enum's underlying number, not by insertion, so
        /// enumerating the map follows that numeric order. Assigning through the indexer replaces
        /// an existing entry, so a key written twice keeps only the last value. Values may be blank
        /// or null, because setAdProperty stores whatever it is given; an entry's presence
        /// therefore says nothing about whether it has content.
        /// </summary>
        public IDictionary<AdUserProperty, string> AdPropertyMap = new SortedList<AdUserProperty, string>();

        /// <summary>
        /// Only the server field is filled here, by setOffice365DataFromAccountData from the key
        /// Office365_hybrid_server. No loader in this class assigns the domain-controller field, so
        /// callers must set it themselves.
        /// </summary>
        public string UserConfig_Office365_Hybrid_Server;
        public string UserConfig_Office365_Hybrid_DomainController;

        /// <summary>
        /// Only ListViewCustomScripts is created here. AdGroups, Office365Groups and
        /// CustomAttrbutes stay null until assigned, so a foreach over any of them before
        /// assignment throws NullReferenceException.
        /// </summary>
        public HireDataAd()
        {
            
            this.ListViewCustomScripts = new List<string>();
        }

        /// <summary>
        /// No loader in this class sets WorkDomain or ldapPath; they stay null until a caller
        /// assigns them.
        /// </summary>
        public string WorkDomain { get; set; }
        public string ADOU { get; set; }
        public string DefaultPassword { get; set; }
        public bool MustchangePasswordAtNextLogon { get; set; }
        public string EnvironmentConfig_AD_DCselection { get; set; }
        /// <summary>
        /// The selection mode and the controller name are copied verbatim as strings by
        /// setAdDataFromAccountData; nothing here interprets them.
        /// </summary>
        public string EnvironmentConfig_AD_DC { get; set; }
        public string ldapPath { get; set; }
        public bool AccountDisabled { get; set; }
        public bool PasswordNeverExpires { get; set; }
        public bool UserCannotChangePassword { get; set; }
        public string RDPHomeFolderDrive { get; set; }
        public string RDPHomeFolder { get; set; }
        public string RDPProfilePath { get; set; }
        /// <summary>
        /// Assigned only when the UserConfig_ADGroup value is non-blank, by splitting it on commas.
        /// Otherwise it keeps its earlier value, which is null on a new object.
        /// </summary>
        public ArrayList AdGroups { get; set; }
        public List<KeyValuePair<string, string>> CustomAttrbutes { get; set; }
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
        /// Each of these two pairs is a flag plus a value, and the value is read only while its
        /// flag is true. When the flag is false, AD_AccountExpiresValue keeps default(DateTime) and
        /// AD_AccountExpireAfterDays keeps 0 on a new object, or keeps the values from an earlier
        /// load on a reused one.
        /// </summary>
        public bool AD_AccountExpiresIsSet { get; set; }
        public DateTime AD_AccountExpiresValue { get; set; }
        public bool AD_AccountExpireAfterDaysIsSet { get; set; }
        public int AD_AccountExpireAfterDays { get; set; }
        public string AD_UserProfilePathPermission { get; set; }

        //NIS
        public bool AD_Include_Unix_Attr { get; set; }
        /// <summary>
        /// The NIS members below are filled only when DomainConfig is present and the NIS domain
        /// string is non-blank. No loader here sets AD_Include_Unix_Attr.
        /// </summary>
        public string AD_Nis_Domain { get; set; }
        /// <summary>
        /// Comes from DomainConfig.getNisUidNumber rather than from the account data, so it is 0
        /// whenever the NIS branch in setAdDataFromAccountData is skipped.
        /// </summary>
        public int AD_Nis_UID { get; set; }
        public string AD_Nis_LoginShell { get; set; }
        public string AD_Nis_Home_Directory { get; set; }
        /// <summary>
        /// Comes from DomainConfig.getNisGidNumber, which uses the NIS domain together with the
        /// UserConfig_AD_NIS_Group value. It stays 0 when the NIS branch is skipped.
        /// </summary>
        public int AD_Nis_GidNumber { get; set; }

        
        /// <summary>
        /// These are separate from the sAMAccountName, cn and userPrincipalName entries in
        /// AdPropertyMap. No loader here fills them, so the generated values and the map entries
        /// can hold different strings.
        /// </summary>
        public string SAMAccountName_Generated { get; set; }
        public string CN_Generated { get; set; }
        public string UPN_Generated { get; set; }

        public string AD_RAS_Radio { get; set; }

        //Exchange
        public string ExchangeVersion { get; set; }
        /// <summary>
        /// setExchangeDataFromAccountData never assigns the Exchange2007 properties,
        /// Exchange2010OWAPolicy or AutoMapiing. They keep their defaults unless a caller sets
        /// them.
        /// </summary>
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
        /// <summary>
        /// The mailbox feature settings are kept as raw strings from the account data, not as
        /// booleans. Nothing in this class parses them.
        /// </summary>
        public string MailboxFeatureOWA { get; set; }
        public string MailboxFeatureAS { get; set; }
        public string MailboxFeatureUM { get; set; }
        public string MailboxFeatureMAPI { get; set; }
        public string MailboxFeaturePOP3 { get; set; }
        public string MailboxFeatureIMAP4 { get; set; }
        public bool HiddenfromGAL { get; set; }
        public bool AutoMapiing { get; set; }
        public string GrantFullAccessPermissionTo { get; set; }
        public string GrantSendAsPermissionTo { get; set; }
        public string ForwardTo { get; set; }
        public bool DeliverMessagetobothforwarding { get; set; }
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
        /// <summary>
        /// Quota sizes and the deleted-item retention period stay as the raw strings from the
        /// account data, with no unit parsing or range checks here.
        /// </summary>
        public string ExchangeArchiveQuota { get; set; }
        public string ExchangeArchiveWarningQuota { get; set; }
        public string IssueWarningAt { get; set; }
        public string ProhibitSendAt { get; set; }
        public string ProhibitSendandReceiveAt { get; set; }
        public string Keepdeleteditemsfor { get; set; }
        public string AdditionalSMTPAddress { get; set; }
        public string PrimarySMTPAddress { get; set; }

        //Exchange UM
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
        /// Keeps the enum's zero value unless the account data holds a non-blank option string,
        /// which setExchangeDataFromAccountData parses by name.
        /// </summary>
        public ExchangeUM_UMSMSNotificationOption ExchangeUMSMSNotificationOption { get; set; }


        //Lync
        public string LyncFEserver { get; set; }
        /// <summary>
        /// Of the Lync properties, setLyncDataFromAccountData fills every one except CustomPIN.
        /// </summary>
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

        
        

        /// <summary>
        /// From this group, setOffice365DataFromAccountData leaves LicenseMode_AccountServiePaln,
        /// AccountSkuUser and RemoteRoutingAddress untouched. Sync_Version falls back to 0 when no
        /// value is found.
        /// </summary>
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

        /// <summary>
        /// Company, Manager and Notes are not read by setOffice365DataFromAccountData. The other
        /// address, contact and mailbox settings in this block are.
        /// </summary>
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

        /// <summary>
        /// No loader in this class assigns this array or the four flags that follow it. The array
        /// stays null and the flags stay false until a caller sets them.
        /// </summary>
        public string[] UserConfig_Office365_Hybrid_CustomAttributes { get; set; }
        public bool UserConfig_Office365_EnableEmailPolicy { get; set; }
        public bool UserConfig_Office365_HideFromGal { get; set; }
        public bool UserConfig_Office365_SharedMailbox { get; set; }
        public bool UserConfig_Office365_Archive { get; set; }

        /// <summary>
        /// The constructor creates this list, so unlike the other collections it is non-null on a
        /// new object.
        /// </summary>
        public List<String> ListViewCustomScripts { get; set; }

        /// <summary>
        /// Overwrites each target member on every call with the helper's result, even when the key
        /// is absent. A reload with a smaller dictionary therefore does not keep earlier values.
        /// Key names do not always match member names, so renaming either side means matching the
        /// code that builds the dictionary.
        /// </summary>
        public void setOffice365DataFromAccountData(IDictionary<String, object> account)
        {
            // The key carries the EnvironmentConfig_ prefix even though the member uses
            // UserConfig_. The two names are kept independent.
            this.UserConfig_Office365_Provisioning_Mode = Util.getDataAsString(account, "EnvironmentConfig_Office365_Provisioning_Mode");
            this.UserConfig_Office365_Sync_Server = Util.getDataAsString(account, "Office365_sync_server");
            // 0 is passed as the fallback, so an absent key leaves the version at 0.
            this.UserConfig_Office365_Sync_Version = Util.getDataAsInt(account, "Office365_sync_version", 0);
            this.UserConfig_Office365_LiceneMode_License = Util.getDataAsString(account, "Office365_LicenseMode_License");
            this.UserConfig_Office365_AccountUPN = Util.getDataAsString(account, "Office365_AccountUPN");
            this.EnvironmentConfig_Office365_UPN_Suffix = Util.getDataAsString(account, "EnvironmentConfig_Office365_UPN_Suffix");
            this.EnvironmentConfig_Office365_UserID = Util.getDataAsString(account, "EnvironmentConfig_Office365_UserID");
            this.EnvironmentConfig_Office365_PW = Util.getDataAsString(account, "EnvironmentConfig_Office365_PW");
            // The key is spelled Azure_Env with an extra underscore, unlike the member name. The
            // lookup must use exactly this key string.
            this.EnvironmentConfig_Office365_AzureEnv = Util.getDataAsString(account, "EnvironmentConfig_Office365_Azure_Env");

            this.UserConfig_Office365_Department = Util.getDataAsString(account, "UserConfig_Office365_Department");
            
            this.UserConfig_Office365_Office = Util.getDataAsString(account, "UserConfig_Office365_Office");
            this.UserConfig_Office365_Fax = Util.getDataAsString(account, "UserConfig_Office365_Fax");
            this.UserConfig_Office365_Street = Util.getDataAsString(account, "UserConfig_Office365_Street");
            this.UserConfig_Office365_City = Util.getDataAsString(account, "UserConfig_Office365_City");
            this.UserConfig_Office365_Zip = Util.getDataAsString(account, "UserConfig_Office365_Zip");
            this.UserConfig_Office365_State = Util.getDataAsString(account, "UserConfig_Office365_State");
            this.UserConfig_Office365_UsageLocation = Util.getDataAsString(account, "UserConfig_Office365_UsageLocation");
            this.UserConfig_Office365_AlternateEmailAddress = Util.getDataAsString(account, "UserConfig_Office365_AlternateEmailAddress");
            // Each boolean read passes false as the fallback, so flags that are absent from the
            // account data stay off.
            this.UserConfig_Office365_ForceChangePassword = Util.getDataAsBool(account, "UserConfig_Office365_ForceChangePassword", false);
            this.UserConfig_Office365_PasswordNeverExpires = Util.getDataAsBool(account, "UserConfig_Office365_PasswordNeverExpires", false);
            this.UserConfig_Office365_ManagerUPN = Util.getDataAsString(account, "UserConfig_Office365_ManagerUPN");
            this.UserConfig_Office365_AdditionalSMTPAddress = Util.getDataAsString(account, "UserConfig_Office365_AdditionalSMTPAddress");
            this.UserConfig_Office365_ActiveSyncPolicy = Util.getDataAsString(account, "UserConfig_Office365_ActiveSyncPolicy");
            this.UserConfig_Office365_RententionPolicy = Util.getDataAsString(account, "UserConfig_Office365_RententionPolicy");
            this.UserConfig_Office365_AddressBookPolicy = Util.getDataAsString(account, "UserConfig_Office365_AddressBookPolicy");
            this.UserConfig_Office365_ForwardTo = Util.getDataAsString(account, "UserConfig_Office365_ForwardTo");
            this.UserConfig_Office365_GrantSendOnBehalfTo = Util.getDataAsString(account, "UserConfig_Office365_GrantSendOnBehalfTo");
            this.UserConfig_Office365_GrantMailboxPermissionTo = Util.getDataAsString(account, "UserConfig_Office365_GrantMailboxPermissionTo");
            this.UserConfig_Office365_AccessRights = Util.getDataAsString(account, "UserConfig_Office365_AccessRights");
            this.UserConfig_Office365_ArchiveMailbox = Util.getDataAsBool(account, "UserConfig_Office365_ArchiveMailbox", false);
            this.UserConfig_Office365_DefaultPassword = Util.getDataAsString(account, "UserConfig_Office365_DefaultPassword");
            // This assigns the public field rather than a property, and reads the lowercase key
            // Office365_hybrid_server.
            this.UserConfig_Office365_Hybrid_Server = Util.getDataAsString(account, "Office365_hybrid_server");
        }
        /// <summary>
        /// Keys prefixed EnvironmentConfig_Lync2010_ feed server-wide choices such as the front-end
        /// server, pool and SIP settings. Keys prefixed UserConfig_Lync2010_ feed per-user policies
        /// and line numbers. Every assignment is unconditional, so each call replaces all of these
        /// members.
        /// </summary>
        public void setLyncDataFromAccountData(IDictionary<String, object> account)
        {
            this.LyncFEserver = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_FEserver");
            this.ConferencingPolicy = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_ConferencingPolicy");
            this.ExternalAccessPolicy = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_ExternalAccessPolicy");
            this.LyncTelephony = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_LyncTelephony");
            this.RegistrarPool = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_RegistrarPool");
            this.SipDomain = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_SipDomain");
            this.ArchivingPolicy = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_ArchivingPolicy");
            this.CustomSIPAddress = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_CustomSIPAddress");
            this.SipAddressType = Util.getDataAsString(account, "EnvironmentConfig_Lync2010_SipAddressType");

            // The key casing differs from the member name, so the lookup depends on this exact
            // string.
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
        /// Loads the Exchange mailbox settings and then the unified messaging settings. Every
        /// member is overwritten on each call except ExchangeUMSMSNotificationOption, which changes
        /// only when a non-blank value is present.
        /// </summary>
        public void setExchangeDataFromAccountData(IDictionary<String, object> account)
        {
            // ExchangeVersion is copied as a raw string. Both the 2010-named members and the
            // version-neutral mailbox settings below are filled regardless of its value.
            this.ExchangeVersion = Util.getDataAsString(account, "EnvironmentConfig_ExchangeVersion");
            this.Exchange2010Server = Util.getDataAsString(account, "Exchange2010_Server");
            this.Exchange2010MailboxDatabase = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_mailboxdatabase");
            this.Exchange2010ArchiveDatabase = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_archivedatabase");
            this.Exchange2010RetentionPolicy = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_RetentionPolicy");
            this.Exchange2010AddressBookPolicy = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_AddressBookPolicy");
            this.Exchange2010ActiveSyncPolicy = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_ActiveSyncPolicy");
            this.Exchange2010ManagedFolderPolicy = Util.getDataAsString(account, "EnvironmentConfig_Exchange2010_ManagedFolderPolicy");
            this.MailboxFeatureOWA = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureOWA");
            this.MailboxFeatureAS = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureAS");
            this.MailboxFeatureUM = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureUM");
            this.MailboxFeatureMAPI = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureMAPI");
            this.MailboxFeaturePOP3 = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeaturePOP3");
            // The key string ends in IMAPI4 while the member ends in IMAP4. The lookup uses the
            // key exactly as written.
            this.MailboxFeatureIMAP4 = Util.getDataAsString(account, "EnvironmentConfig_Exchange_MailboxFeatureIMAPI4");
            this.HiddenfromGAL = Util.getDataAsBool(account, "UserConfig_Exchange_HiddenFromGAL", false);
            this.GrantFullAccessPermissionTo = Util.getDataAsString(account, "UserConfig_Exchange_GrantFullAccessPermissionto");
            this.GrantSendAsPermissionTo = Util.getDataAsString(account, "UserConfig_Exchange_GrantSendasPermissionto");
            this.ForwardTo = Util.getDataAsString(account, "UserConfig_Exchange_Forwardto");
            // The boolean tells whether forwarded mail is also kept in the mailbox. It defaults to
            // false when the key is absent.
            this.DeliverMessagetobothforwarding = Util.getDataAsBool(account, "UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox", false);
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
            // All quota, warning and retention values are copied as strings. Their format is left
            // to whatever consumes them.
            this.ExchangeArchiveQuota = Util.getDataAsString(account, "UserConfig_Exchange_ArchiveQuota");
            this.ExchangeArchiveWarningQuota = Util.getDataAsString(account, "UserConfig_Exchange_ArchiveWarningQuota");
            this.IssueWarningAt = Util.getDataAsString(account, "UserConfig_Exchange_IssueWarningAt");
            this.ProhibitSendAt = Util.getDataAsString(account, "UserConfig_Exchange_ProhibitSendAt");
            this.ProhibitSendandReceiveAt = Util.getDataAsString(account, "UserConfig_Exchange_ProhibitSendandReceiveAt");
            this.Keepdeleteditemsfor = Util.getDataAsString(account, "UserConfig_Exchange_KeepDeletedItemsfor");
            this.AdditionalSMTPAddress = Util.getDataAsString(account, "UserConfig_Exchange_Additional_SMTP");
            this.PrimarySMTPAddress = Util.getDataAsString(account, "UserConfig_Exchange_Primary_SMTP");

            // Unified messaging settings come from UserConfig_ExchangeUM_ keys. Each flag falls
            // back to false and each string is copied as is.
            this.ExchangeUM_Enabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_Enabled", false);
            this.ExchangeUM_MailboxPolicy = Util.getDataAsString(account, "UserConfig_ExchangeUM_MailboxPolicy");
            this.ExchangeUM_Extensions = Util.getDataAsString(account, "UserConfig_ExchangeUM_Extensions");
            this.ExchangeUM_NotifyEmail = Util.getDataAsString(account, "UserConfig_ExchangeUM_NotifyEmail");
            this.ExchangeUM_PilotNumber = Util.getDataAsString(account, "UserConfig_ExchangeUM_PilotNumber");
            this.ExchangeUM_PIN = Util.getDataAsString(account, "UserConfig_ExchangeUM_PIN");
            this.ExchangeUM_PINExpired = Util.getDataAsBool(account, "UserConfig_ExchangeUM_PINExpired", false);
            this.ExchangeUM_SIPResourceIdentifier = Util.getDataAsString(account, "UserConfig_ExchangeUM_SIPResourceIdentifier");          
            this.ExchangeUM_AirSyncNumbers = Util.getDataAsString(account, "UserConfig_ExchangeUM_AirSyncNumbers");
            this.ExchangeUM_AllowUMCallsFromNonUsers = Util.getDataAsBool(account, "UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", false);
            this.ExchangeUM_AnonymousCallersCanLeaveMessages = Util.getDataAsBool(account, "UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", false);
            this.ExchangeUM_AutomaticSpeechRecognitionEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", false);
            this.ExchangeUM_CallAnsweringRulesEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_CallAnsweringRulesEnabled", false);
            this.ExchangeUM_FaxEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_FaxEnabled", false);
            this.ExchangeUM_MissedCallNotificationEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_MissedCallNotificationEnabled", false);
            this.ExchangeUM_OperatorNumber = Util.getDataAsString(account, "UserConfig_ExchangeUM_OperatorNumber");
            this.ExchangeUM_PinlessAccessToVoiceMailEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", false);
            this.ExchangeUM_PlayOnPhoneEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_PlayOnPhoneEnabled", false);
            this.ExchangeUM_SubscriberAccessEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_SubscriberAccessEnabled", false);
            // The key includes AllowUM although the member name does not.
            this.ExchangeUM_TUIAccessToCalendarEnabled = Util.getDataAsBool(account, "UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", false);
            // Read as a string first, so that a blank value can skip the enum conversion and leave
            // the current option in place.
            string umSMSNotificationOption = Util.getDataAsString(account, "UserConfig_ExchangeUM_UMSMSNotificationOption");
            if (!(string.IsNullOrWhiteSpace(umSMSNotificationOption)))
            {
                // Enum.Parse matches member names case-sensitively and throws ArgumentException
                // for a name that matches none. It also accepts a numeric string, converting it
                // even if no member has that number.
                this.ExchangeUMSMSNotificationOption = (ExchangeUM_UMSMSNotificationOption)Enum.Parse(typeof(ExchangeUM_UMSMSNotificationOption), umSMSNotificationOption);
            }
        }

        /// <summary>
        /// Reads the directory settings. Attribute-style values go into AdPropertyMap and account
        /// options go into properties. The NIS block, the group list and the two expiry values
        /// change only when their guards pass; everything else is overwritten on each call.
        /// </summary>
        public void setAdDataFromAccountData(IDictionary<String, object> account)
        {
            // The indexer throws KeyNotFoundException if the dictionary has no domain-setting key,
            // and the cast throws InvalidCastException if the stored value is some other type. A
            // stored null passes through and simply disables the NIS lookups below.
            this.DomainConfig = (AdDomainConfig)account[IdentConstants.SETTING_Domain];

            this.AccountDisabled = Util.getDataAsBool(account, "UserConfig_AD_AccountDisabled", false);
            this.ADOU = Util.getDataAsString(account, "EnvironmentConfig_AD_NewUserADOU");
            this.DefaultPassword = Util.getDataAsString(account, "EnvironmentConfig_AD_DefaultPassword");
            this.MustchangePasswordAtNextLogon = Util.getDataAsBool(account, "EnvironmentConfig_AD_MustChangePassword", false);
            this.EnvironmentConfig_AD_DCselection = Util.getDataAsString(account, "EnvironmentConfig_AD_DCselection");
            this.EnvironmentConfig_AD_DC = Util.getDataAsString(account, "EnvironmentConfig_AD_DC");

            this.AD_Nis_Domain = Util.getDataAsString(account, "UserConfig_AD_NIS_Domain");
            // Both conditions are needed: the lookups are calls on DomainConfig, and they key on
            // the NIS domain. With either one missing, all five NIS members keep their previous
            // values.
            if (DomainConfig != null && !string.IsNullOrWhiteSpace(AD_Nis_Domain))
            {
                string nisGroup = Util.getDataAsString(account, "UserConfig_AD_NIS_Group");
                // The GID is resolved from the domain and group names through DomainConfig rather
                // than taken from the account data. What it returns for an unknown group is
                // decided there.
                this.AD_Nis_GidNumber = this.DomainConfig.getNisGidNumber(AD_Nis_Domain, nisGroup);
                this.AD_Nis_Home_Directory = Util.getDataAsString(account, "UserConfig_AD_NIS_HomeDirectory");
                this.AD_Nis_LoginShell = Util.getDataAsString(account, "UserConfig_AD_NIS_LoginShell");
                // The UID also comes from DomainConfig, keyed only by the NIS domain.
                this.AD_Nis_UID = this.DomainConfig.getNisUidNumber(AD_Nis_Domain);
            }

            // Each setAdProperty call writes its key even when the value is blank, so after this
            // method the map holds every attribute listed here. Callers should test content with
            // hasAdProperty, not with key presence.
            this.setAdProperty(AdUserProperty.streetAddress,Util.getDataAsString(account, "UserConfig_AD_Street"));
            this.setAdProperty(AdUserProperty.l, Util.getDataAsString(account, "UserConfig_AD_City"));
            this.setAdProperty(AdUserProperty.st, Util.getDataAsString(account, "UserConfig_AD_State"));
            this.setAdProperty(AdUserProperty.postalCode, Util.getDataAsString(account, "UserConfig_AD_Zip"));

            this.PasswordNeverExpires = Util.getDataAsBool(account, "UserConfig_AD_PasswordNeverExpires", false);
            this.UserCannotChangePassword = Util.getDataAsBool(account, "UserConfig_AD_UserCannotChangePassword", false);

            // The keys are short directory attribute names such as c, l, st and sn, taken from
            // AdUserProperty. They do not match the account-data key names.
            this.setAdProperty(AdUserProperty.c, Util.getDataAsString(account, "UserConfig_AD_Country"));
            this.setAdProperty(AdUserProperty.company,Util.getDataAsString(account, "UserConfig_AD_Company"));
            this.setAdProperty(AdUserProperty.department, Util.getDataAsString(account, "UserConfig_AD_Department"));
            this.setAdProperty(AdUserProperty.manager, Util.getDataAsString(account, "UserConfig_AD_Manager"));
            this.setAdProperty(AdUserProperty.info, Util.getDataAsString(account, "UserConfig_AD_Notes"));
            this.setAdProperty(AdUserProperty.givenName, Util.getDataAsString(account, "UserConfig_AD_First_Name"));
            this.setAdProperty(AdUserProperty.initials, Util.getDataAsString(account, "UserConfig_AD_Initial"));
            this.setAdProperty(AdUserProperty.sn, Util.getDataAsString(account, "UserConfig_AD_Last_Name"));
            // The account-data name goes into the map and is independent of
            // SAMAccountName_Generated. The same holds for the userPrincipalName and cn entries
            // below.
            this.setAdProperty(AdUserProperty.sAMAccountName, Util.getDataAsString(account, "UserConfig_AD_SamAccountName"));
            this.setAdProperty(AdUserProperty.userPrincipalName, Util.getDataAsString(account, "UserConfig_AD_userPrincipalName"));
            this.setAdProperty(AdUserProperty.cn, Util.getDataAsString(account, "UserConfig_AD_CNName"));
            this.setAdProperty(AdUserProperty.displayName, Util.getDataAsString(account, "UserConfig_AD_Display_Name"));
            

            this.setAdProperty(AdUserProperty.description, Util.getDataAsString(account, "UserConfig_AD_Description"));
            this.setAdProperty(AdUserProperty.title, Util.getDataAsString(account, "UserConfig_AD_Title"));
            this.setAdProperty(AdUserProperty.telephoneNumber, Util.getDataAsString(account, "UserConfig_AD_Desk_Phone"));
            this.setAdProperty(AdUserProperty.mobile, Util.getDataAsString(account, "UserConfig_AD_Mobile_Phone"));
            this.setAdProperty(AdUserProperty.homeDrive, Util.getDataAsString(account, "UserConfig_AD_HomeFolder_Drive"));
            this.setAdProperty(AdUserProperty.homeDirectory, Util.getDataAsString(account, "UserConfig_AD_HomeFolder_Path"));

            // A blank or missing group string leaves AdGroups as it was, which is null on a new
            // object.
            string adGroup = Util.getDataAsString(account, "UserConfig_ADGroup");

            
            if (adGroup != null && !string.IsNullOrWhiteSpace(adGroup))
            {
                // Split does not trim, so "Sales, IT" yields "Sales" and " IT", and "A,,B" yields
                // three entries with an empty middle one.
                this.AdGroups = new ArrayList(adGroup.Split(','));
            }

            this.HomeFolderPermission = Util.getDataAsString(account, "UserConfig_AD_HomeFolder_Permission");

            this.setAdProperty(AdUserProperty.facsimileTelephoneNumber, Util.getDataAsString(account, "UserConfig_AD_Fax"));
            this.setAdProperty(AdUserProperty.ipPhone, Util.getDataAsString(account, "UserConfig_AD_IPPhone"));

            // The RDP home and profile paths go into properties, not into AdPropertyMap, unlike
            // the ordinary home drive and directory above.
            this.RDPHomeFolderDrive = Util.getDataAsString(account, "UserConfig_AD_RDPHomeFolder_Drive");
            this.RDPHomeFolder = Util.getDataAsString(account, "UserConfig_AD_RDPHomeFolder_Path");
            this.RDPProfilePath = Util.getDataAsString(account, "UserConfig_AD_RDPProfile_Path");

            this.ADPhotoPath = Util.getDataAsString(account, "UserConfig_AD_PhotoPath");
            // The profile path and logon script are stored as map entries. The separate permission
            // string for the profile path is read further down.
            this.setAdProperty(AdUserProperty.profilePath, Util.getDataAsString(account, "UserConfig_AD_UserProfilePath"));
            this.setAdProperty(AdUserProperty.scriptPath, Util.getDataAsString(account, "UserConfig_AD_UserProfileLogonScript"));

            // The expiry date is read only when its flag is set. This avoids parsing a date that
            // the account data may not contain.
            this.AD_AccountExpiresIsSet = Util.getDataAsBool(account, "UserConfig_AD_AccountExpiresIsSet", false);
            if (this.AD_AccountExpiresIsSet)
            {
                this.AD_AccountExpiresValue = Util.getDataAsDateTime(account, "UserConfig_AD_AccountExpireValue");
            }

            // The flag key says ExpireAfter without Days. The day count is read with 0 as its
            // fallback.
            this.AD_AccountExpireAfterDaysIsSet = Util.getDataAsBool(account, "UserConfig_AD_AccountExpireAfterIsSet", false);
            if (this.AD_AccountExpireAfterDaysIsSet)
            {
                this.AD_AccountExpireAfterDays = Util.getDataAsInt(account,"UserConfig_AD_AccountExpireAfterDays", 0);
            }

            this.AD_UserProfilePathPermission = Util.getDataAsString(account, "UserConfig_AD_UserProfilePathPermission");
            this.AD_RAS_Radio = Util.getDataAsString(account, "UserConfig_AD_RAS_Radio");
            // These attributes are also stored as map entries even when blank, so the map always
            // ends with them present.
            this.setAdProperty(AdUserProperty.departmentNumber, Util.getDataAsString(account, "UserConfig_AD_departmentNumber"));
            this.setAdProperty(AdUserProperty.division, Util.getDataAsString(account, "UserConfig_AD_division"));
            this.setAdProperty(AdUserProperty.employeeID, Util.getDataAsString(account, "UserConfig_AD_employeeID"));
            this.setAdProperty(AdUserProperty.employeeNumber, Util.getDataAsString(account, "UserConfig_AD_employeeNumber"));
            this.setAdProperty(AdUserProperty.employeeType, Util.getDataAsString(account, "UserConfig_AD_employeeType"));
            this.setAdProperty(AdUserProperty.wWWHomePage, Util.getDataAsString(account, "UserConfig_AD_Webpage"));

        }

        /// <summary>
        /// Assigned only by setAdDataFromAccountData, and possibly to null. The NIS lookups depend
        /// on it being non-null.
        /// </summary>
        public AdDomainConfig DomainConfig { get; set; }

        /// <summary>
        /// Overwrites any existing entry for the key, and stores blank or null values unchanged.
        /// </summary>
        public void setAdProperty(AdUserProperty adUserProperty, string p)
        {
            this.AdPropertyMap[adUserProperty] = p;
        }

        /// <summary>
        /// Reads through the AdUtil helper, so a key that was never set is handled there rather
        /// than by the map's indexer.
        /// </summary>
        public string getAdPropertyAsString(AdUserProperty adUserProperty)
        {
            return AdUtil.getDataAsString(this.AdPropertyMap, adUserProperty);
        }

        /// <summary>
        /// Returns true only when the stored value has non-whitespace content. For example, after
        /// setAdProperty(AdUserProperty.title, "  ") the key exists in the map, but this still
        /// returns false.
        /// </summary>
        public bool hasAdProperty(AdUserProperty adUserProperty)
        {
            return !string.IsNullOrWhiteSpace(AdUtil.getDataAsString(this.AdPropertyMap, adUserProperty));
        }

    }
}
