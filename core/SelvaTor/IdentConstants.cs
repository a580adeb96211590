/*
 * Defines named string constants that give fixed text to setting keys, field names, labels and
 * option values for user, environment, task, cache, scheduling and directory settings, in one
 * partial class declared in three parts that compile into a single type. A string compare or
 * dictionary lookup sees only a field's value, which often repeats the field name but sometimes
 * differs from it. The second part adds a map from AD user-setting keys to AdUserProperty values;
 * convertToAdProperty fills it on a call that finds it empty, then answers from it and returns
 * AdUserProperty.NOT_VALID for unknown keys. Fields mix const, static readonly and plain static
 * declarations.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    public partial class IdentConstants
    {
        /// <summary>
        /// Plain static, so any code may reassign it. The first fill of the AD property map reads
        /// this field as a key, so a value assigned before that fill becomes the key mapped to
        /// AdUserProperty.sAMAccountName, while a later assignment leaves the map unchanged.
        /// </summary>
        public static string UserConfig_AD_Account_Input = "UserConfig_AD_Account_Input";
        /// <summary>
        /// These input keys are writable statics, not consts: they cannot serve as switch case
        /// labels or attribute arguments, and a reassignment anywhere is seen by every reader in
        /// the process. The Office365, SalesForce and WebEx input keys declared further down are
        /// consts instead.
        /// </summary>
        public static string UserConfig_Exchange_Mailbox_Input = "UserConfig_Exchange_Mailbox_Input";
        public static string UserConfig_Lync_Acount_Input = "UserConfig_Lync_Acount_Input";
        public static string UserConfig_File_Operation_Input = "UserConfig_File_Operation_Input";

        //FIMSyncAdmins
        public const string FIMSyncAdmins = "FIMSyncAdmins";
        //ManagedByBralafen
        public const string ManagedByBralafen = "ManagedByBralafen";
        /// <summary>
        /// Lower-case texts without a UserConfig_ prefix, so they are different strings from
        /// UserConfig_AD_ExtensionAttribute4 and UserConfig_AD_ExtensionAttribute5 further down; a
        /// value kept under one of these is never found under the other.
        /// </summary>
        public const string extensionAttribute4 = "extensionAttribute4";
        public const string extensionAttribute5 = "extensionAttribute5";


        /// <summary>
        /// Processor names come as display text and, for some processors, a short form without the
        /// space: "Active Directory" and "ActiveDirectory", or "Exchange 2010" and "Exchange2010".
        /// A compare written against one form does not match the other, so code must use the form
        /// the compared text actually holds.
        /// </summary>
        public const string Account_Processor_Name_AD = "Active Directory";
        public const string Account_Processor_Short_Name_AD = "ActiveDirectory";

        /// <summary>
        /// Only the display form is declared for SALESFORCE, Google Apps, Office365 and
        /// CustomScripts. The SALESFORCE text has a space between its two words, so it differs from
        /// the SalesForce spelling inside the key names further down.
        /// </summary>
        public const string Account_Processor_Name_SALESFORCE = "Sales Force";

        public const string Account_Processor_Name_Google_Apps = "Google Apps";

        /// <summary>
        /// Same text as the static Exchange_2007 field in the second part, just as the 2010 display
        /// name matches Exchange_2010; the strings compare equal, but only these processor names
        /// are const and fixed at compile time.
        /// </summary>
        public const string Account_Processor_Name_Exchange_2007 = "Exchange 2007";
        public const string Account_Processor_Short_Name_Exchange_2007 = "Exchange2007";

        public const string Account_Processor_Name_Exchange_2010 = "Exchange 2010";
        public const string Account_Processor_Short_Name_Exchange_2010 = "Exchange2010";

        /// <summary>
        /// WebEx's display and short forms are the same string, so either constant matches the same
        /// text; Lync follows the same pattern.
        /// </summary>
        public const string Account_Processor_Name_WebEx = "WebEx";
        public const string Account_Processor_Short_Name_WebEx = "WebEx";

        public const string Account_Processor_Name_Office365 = "Office365";

        public const string Account_Processor_Name_Lync = "Lync";
        public const string Account_Processor_Short_Name_Lync = "Lync";


        /// <summary>
        /// The text matches the CustomScripts segment inside the EnvironmentConfig_CustomScripts_
        /// keys, but those keys are longer strings and never equal this one.
        /// </summary>
        public const string Account_Processor_Name_Script = "CustomScripts";
        /// <summary>
        /// SpecifyDC and AutoDiscover carry no prefix, unlike the setting keys around them; each
        /// text equals its field name.
        /// </summary>
        public const string SpecifyDC = "SpecifyDC";
        public const string AutoDiscover = "AutoDiscover";

        /// <summary>
        /// Writable statics, unlike the EnvironmentConfig_ consts below.
        /// EnvConfigExchangeServerVersion and EnvironmentConfig_ExchangeVersion are different
        /// strings, so a value kept under one is not found under the other.
        /// </summary>
        public static string EnvConfigExchangeServerVersion = "EnvConfigExchangeServerVersion";
        public static string EnvConfigResourceMailboxList = "EnvConfigResourceMailboxList";

        /// <summary>
        /// static readonly: assigned once when the type is initialised and not reassignable
        /// afterwards, yet read at run time rather than copied into callers, so it still cannot be
        /// a switch case label. Each plural key has a singular partner differing only by the
        /// trailing s, as HiddenItems and HiddenItem do below.
        /// </summary>
        public static readonly string REQUIRED_ITEMS = "RequiredItems";
        public static readonly string REQUIRED_ITEM = "RequiredItem";
        public static readonly string HIDDEN_ITEMS = "HiddenItems";
        public static readonly string HIDDEN_ITEM = "HiddenItem";
        /// <summary>
        /// Field name and text differ: the text is "ForwardEmailTo", so a lookup must use that
        /// text. TasksExchangeForwardEmailto and TaskConfigOffice365ForwardEmailTo further down are
        /// different strings again.
        /// </summary>
        public static string Sender = "ForwardEmailTo";

        /// <summary>
        /// Environment-level AD keys are consts whose texts repeat their field names exactly. Being
        /// const, each text is copied into every compiled caller, so a caller in another assembly
        /// keeps the old text until it is rebuilt.
        /// </summary>
        public const string EnvironmentConfig_AD_NewUserADOU = "EnvironmentConfig_AD_NewUserADOU";
        public const string EnvironmentConfig_AD_UPNSuffix = "EnvironmentConfig_AD_UPNSuffix";
        public const string EnvironmentConfig_AD_Domain = "EnvironmentConfig_AD_Domain";
        public const string EnvironmentConfig_AD_UserAccountFormat = "EnvironmentConfig_AD_UserAccountFormat";
        public const string EnvironmentConfig_AD_UPNformat = "EnvironmentConfig_AD_UPNformat";
        public const string EnvironmentConfig_AD_Proxyformat = "EnvironmentConfig_AD_Proxyformat";
        public const string EnvironmentConfig_AD_EMailFormat = "EnvironmentConfig_AD_EMailFormat";
        public const string EnvironmentConfig_AD_CNformat = "EnvironmentConfig_AD_CNformat";
        public const string EnvironmentConfig_AD_HomeFolderFormat = "EnvironmentConfig_AD_HomeFolderFormat";
        /// <summary>
        /// Only the key text under which a default password setting is kept; the constant holds no
        /// password.
        /// </summary>
        public const string EnvironmentConfig_AD_DefaultPassword = "EnvironmentConfig_AD_DefaultPassword";
        public const string EnvironmentConfig_AD_DisplayNameFormat = "EnvironmentConfig_AD_DisplayNameFormat";
        public const string EnvironmentConfig_Office365_DisplayNameFormat = "EnvironmentConfig_Office365_DisplayNameFormat";
        /// <summary>
        /// DCselection and DC are separate keys; SpecifyDC near the top is another distinct string.
        /// </summary>
        public const string EnvironmentConfig_AD_DCselection = "EnvironmentConfig_AD_DCselection";
        public const string EnvironmentConfig_AD_DC = "EnvironmentConfig_AD_DC";
        /// <summary>
        /// A different string from EnvConfigExchangeServerVersion and UserConfig_Exchange_Version,
        /// so the three keys never address the same entry.
        /// </summary>
        public const string EnvironmentConfig_ExchangeVersion = "EnvironmentConfig_ExchangeVersion";
        public const string EnvironmentConfig_AD_MustChangePassword = "EnvironmentConfig_AD_MustChangePassword";

        /// <summary>
        /// The Exchange2007 keys share the suffixes mailboxdatabase, ManagedFolderPolicy and
        /// ActiveSyncPolicy with the Exchange2010 group below, but the version segment keeps every
        /// key distinct, so each version's settings are kept under their own keys.
        /// </summary>
        public const string EnvironmentConfig_Exchange2007_mailboxdatabase = "EnvironmentConfig_Exchange2007_mailboxdatabase";
        public const string EnvironmentConfig_Exchange2007_ManagedFolderPolicy = "EnvironmentConfig_Exchange2007_ManagedFolderPolicy";
        public const string EnvironmentConfig_Exchange2007_ActiveSyncPolicy = "EnvironmentConfig_Exchange2007_ActiveSyncPolicy";

        /// <summary>
        /// Unlike its neighbours this key has no EnvironmentConfig_ prefix. Its 2007 counterpart,
        /// Exchange2007_Server, is declared further down as a writable static rather than a const.
        /// </summary>
        public const string Exchange2010_Server = "Exchange2010_Server";
        public const string EnvironmentConfig_Exchange2010_mailboxdatabase = "EnvironmentConfig_Exchange2010_mailboxdatabase";
        /// <summary>
        /// archivedatabase, RetentionPolicy, AddressBookPolicy and OWAPolicy appear only in the
        /// 2010 group, with no 2007 key of the same suffix.
        /// </summary>
        public const string EnvironmentConfig_Exchange2010_archivedatabase = "EnvironmentConfig_Exchange2010_archivedatabase";
        public const string EnvironmentConfig_Exchange2010_RetentionPolicy = "EnvironmentConfig_Exchange2010_RetentionPolicy";
        public const string EnvironmentConfig_Exchange2010_AddressBookPolicy = "EnvironmentConfig_Exchange2010_AddressBookPolicy";
        public const string EnvironmentConfig_Exchange2010_ActiveSyncPolicy = "EnvironmentConfig_Exchange2010_ActiveSyncPolicy";
        public const string EnvironmentConfig_Exchange2010_OWAPolicy = "EnvironmentConfig_Exchange2010_OWAPolicy";
        public const string EnvironmentConfig_Exchange2010_ManagedFolderPolicy = "EnvironmentConfig_Exchange2010_ManagedFolderPolicy";

        /// <summary>
        /// These mailbox feature keys carry no version segment, unlike the groups above, so there
        /// is one key per feature. A lookup must match each fixed suffix exactly, e.g.
        /// MailboxFeatureIMAPI4.
        /// </summary>
        public const string EnvironmentConfig_Exchange_MailboxFeatureOWA = "EnvironmentConfig_Exchange_MailboxFeatureOWA";
        public const string EnvironmentConfig_Exchange_MailboxFeatureAS = "EnvironmentConfig_Exchange_MailboxFeatureAS";
        public const string EnvironmentConfig_Exchange_MailboxFeatureUM = "EnvironmentConfig_Exchange_MailboxFeatureUM";
        public const string EnvironmentConfig_Exchange_MailboxFeatureMAPI = "EnvironmentConfig_Exchange_MailboxFeatureMAPI";
        public const string EnvironmentConfig_Exchange_MailboxFeaturePOP3 = "EnvironmentConfig_Exchange_MailboxFeaturePOP3";
        public const string EnvironmentConfig_Exchange_MailboxFeatureIMAPI4 = "EnvironmentConfig_Exchange_MailboxFeatureIMAPI4";

        /// <summary>
        /// Lync environment keys all carry the Lync2010 segment; ArchivingPolicy and
        /// CustomSIPAddress also have UserConfig_Lync2010_ keys further down, which are distinct
        /// strings.
        /// </summary>
        public const string EnvironmentConfig_Lync2010_FEserver = "EnvironmentConfig_Lync2010_FEserver";
        public const string EnvironmentConfig_Lync2010_ConferencingPolicy = "EnvironmentConfig_Lync2010_ConferencingPolicy";
        public const string EnvironmentConfig_Lync2010_ExternalAccessPolicy = "EnvironmentConfig_Lync2010_ExternalAccessPolicy";
        /// <summary>
        /// The text ends in LyncTelephony, differing from the field name; it is also a different
        /// string from the EnvironmentConfig_Lync2010_Telephony text a few lines down, so the two
        /// name separate settings.
        /// </summary>
        public const string EnvironmentConfig_Lync2010_LyncTelephonyy = "EnvironmentConfig_Lync2010_LyncTelephony";
        public const string EnvironmentConfig_Lync2010_PeertoPeerAV = "EnvironmentConfig_Lync2010_PeertoPeerAV";
        public const string EnvironmentConfig_Lync2010_RegistrarPool = "EnvironmentConfig_Lync2010_RegistrarPool";
        public const string EnvironmentConfig_Lync2010_SipDomain = "EnvironmentConfig_Lync2010_SipDomain";
        public const string EnvironmentConfig_Lync2010_ArchivingPolicy = "EnvironmentConfig_Lync2010_ArchivingPolicy";
        /// <summary>
        /// The Lync_SIP_Address_type_ fields in the second part hold bare option words such as
        /// "FirstLastName" and "Custom"; none of them carries this key's prefix.
        /// </summary>
        public const string EnvironmentConfig_Lync2010_SipAddressType = "EnvironmentConfig_Lync2010_SipAddressType";
        public const string EnvironmentConfig_Lync2010_Telephony = "EnvironmentConfig_Lync2010_Telephony";

        /// <summary>
        /// EnvironmentConfig_CustomScripts_Argument_type, declared further down among the AD user
        /// keys, extends the Argument key's text with _type but is its own string.
        /// </summary>
        public const string EnvironmentConfig_CustomScripts_Path = "EnvironmentConfig_CustomScripts_Path";
        public const string EnvironmentConfig_CustomScripts_Argument = "EnvironmentConfig_CustomScripts_Argument";
        public const string EnvironmentConfig_CustomScripts_Sequence = "EnvironmentConfig_CustomScripts_Sequence";

        /// <summary>
        /// Lower-case texts; == on strings is ordinal and case-sensitive, so "samAccountName" does
        /// not equal Lync_SIP_Address_type_SamAccountName ("SamAccountName"), and "custom" does not
        /// equal "Custom".
        /// </summary>
        public const string Script_Parameter_Type_SamAccountName = "samAccountName";
        public const string Script_Parameter_Type_Custom = "custom";
        /// <summary>
        /// Ends in an underscore, so appending a name such as "Dept" gives "CustomAttribute_Dept".
        /// It differs from the UserConfig_Exchange_CustomAttribute keys, which have CustomAttribute
        /// in the middle rather than at the start.
        /// </summary>
        public const string CUSTOM_ATTR_PREFIX = "CustomAttribute_";

        //===Office 365 ===
        public const string EnvironmentConfig_Office365_Azure_Env_AzureCloud = "AzureCloud";
        /// <summary>
        /// The four Azure environment constants are bare texts without the EnvironmentConfig_
        /// prefix, unlike EnvironmentConfig_Office365_Azure_Env below; USGovernment is the only one
        /// whose text does not start with Azure.
        /// </summary>
        public const string EnvironmentConfig_Office365_Azure_Env_AzureChinaCloud = "AzureChinaCloud";
        public const string EnvironmentConfig_Office365_Azure_Env_AzureGermanyCloud = "AzureGermanyCloud";
        public const string EnvironmentConfig_Office365_Azure_Env_USGovernment = "USGovernment";

        public const string EnvironmentConfig_Office365_Azure_Env = "EnvironmentConfig_Office365_Azure_Env";
        /// <summary>
        /// EnvConfigOffice365Password in the second part is a different string, so the two password
        /// keys never address the same entry.
        /// </summary>
        public const string EnvironmentConfig_Office365_PW = "EnvironmentConfig_Office365_PW";

        /// <summary>
        /// The text leaves out the Use_ part of the field name and reads
        /// EnvironmentConfig_Office365_Global_Credential; text built from the field name would not
        /// match it.
        /// </summary>
        public const string EnvironmentConfig_Office365_Use_Global_Credential = "EnvironmentConfig_Office365_Global_Credential";

        /// <summary>
        /// A key followed by its three option texts; "Full Provisioning" and "License Only" contain
        /// spaces and compare as exact text, so case and spacing must match.
        /// </summary>
        public const string EnvironmentConfig_Office365_Provisioning_Mode = "EnvironmentConfig_Office365_Provisioning_Mode";
        public const string EnvironmentConfig_Office365_Provisioning_Mode_Full = "Full Provisioning";
        public const string EnvironmentConfig_Office365_Provisioning_Mode_License_Only = "License Only";
        public const string EnvironmentConfig_Office365_Provisioning_Mode_Hybrid = "Hybrid";

        /// <summary>
        /// These texts lack the EnvironmentConfig_ prefix of their field names and use lower-case
        /// words, e.g. "Office365_sync_server"; the hybrid server and domain controller keys follow
        /// the same pattern.
        /// </summary>
        public const string EnvironmentConfig_Office365_Provisioning_Sync_server = "Office365_sync_server";
        public const string EnvironmentConfig_Office365_Provisioning_Sync_Version = "Office365_sync_version";

        public const string EnvironmentConfig_Office365_Provisioning_Hybrid_server = "Office365_hybrid_server";

        //To give access to users to select the DC
        public const string UserConfig_Office365_Provisioning_Hybrid_DomainController = "Office365_hybrid_DomainController";

        /// <summary>
        /// EnvConfigOffice365UPNMacro in the second part is a separate string, so a UPN format kept
        /// under this key is not visible under that one.
        /// </summary>
        public const string EnvironmentConfig_Office365_UPNformat = "EnvironmentConfig_Office365_UPNformat";
        public const string EnvironmentConfig_Office365_RemoteAddressFormat = "EnvironmentConfig_Office365_RemoteAddressFormat";
        /// <summary>
        /// Distinct from EnvConfigOffice365UserID in the second part; the prefixes differ, so the
        /// two keys never collide.
        /// </summary>
        public const string EnvironmentConfig_Office365_UserID = "EnvironmentConfig_Office365_UserID";

        //===SALES FORCE===
        public const string EnvironmentConfig_SalesForce_AdminUserName = "EnvironmentConfig_SalesForce_AdminUserName";
        /// <summary>
        /// EnvConfigSalesForceAdminPassword, EnvConfigSalesForceAdminUser and
        /// EnvConfigSalesForceSecurityToken in the second part are writable statics whose texts
        /// differ from these consts, so each pair names two separate entries.
        /// </summary>
        public const string EnvironmentConfig_SalesForce_AdminPassword = "EnvironmentConfig_SalesForce_AdminPassword";
        public const string EnvironmentConfig_SalesForce_AdminSecurityToken = "EnvironmentConfig_SalesForce_AdminSecurityToken";

        //===WebEx===
        public const string EnvironmentConfig_WebEx_DomainName = "EnvironmentConfig_WebEx_DomainName";
        /// <summary>
        /// WebEx environment keys repeat their field names; the WebEx user format keys further down
        /// use the UserConfig_WebEx_ prefix instead.
        /// </summary>
        public const string EnvironmentConfig_WebEx_Site_ID = "EnvironmentConfig_WebEx_Site_ID";
        public const string EnvironmentConfig_WebEx_AdminUser = "EnvironmentConfig_WebEx_AdminUser";
        public const string EnvironmentConfig_WebEx_AdminPassword = "EnvironmentConfig_WebEx_AdminPassword";
        public const string EnvironmentConfig_WebEx_SessionType = "EnvironmentConfig_WebEx_SessionType";

        //==========================USER CONFIG VARIABLES =======================
        public const string UserConfig_Office365_ForceChangePassword = "UserConfig_Office365_ForceChangePassword";
        /// <summary>
        /// These Office365 user keys repeat their field names, except the license and UPN keys
        /// below, whose texts drop the UserConfig_ prefix.
        /// </summary>
        public const string UserConfig_Office365_PasswordNeverExpires = "UserConfig_Office365_PasswordNeverExpires";

        public const string UserConfig_Office365_AlternateEmailAddress = "UserConfig_Office365_AlternateEmailAddress";

        public const string UserConfig_Office365_UsageLocation = "UserConfig_Office365_UsageLocation";

        /// <summary>
        /// Field name and text differ: this one reads "Office365_LicenseMode_License" and the next
        /// "Office365_AccountUPN"; lookups must use these texts.
        /// </summary>
        public const string UserConfig_Office365_LicenseOnly_License = "Office365_LicenseMode_License";
        public const string UserConfig_Office365_AccountUPN = "Office365_AccountUPN";

        /// <summary>
        /// Address keys are per system: City exists with UserConfig_AD_, UserConfig_Office365_ and
        /// UserConfig_SalesForce_ prefixes as three different strings, so a value set for one
        /// system is not read by another system's key.
        /// </summary>
        public const string UserConfig_Office365_City = "UserConfig_Office365_City";
        public const string UserConfig_Office365_Zip = "UserConfig_Office365_Zip";
        public const string UserConfig_Office365_State = "UserConfig_Office365_State";
        public const string UserConfig_Office365_Street = "UserConfig_Office365_Street";
        public const string UserConfig_Office365_Fax = "UserConfig_Office365_Fax";
        public const string UserConfig_Office365_Office = "UserConfig_Office365_Office";

        public const string UserConfig_Office365_Department = "UserConfig_Office365_Department";
        public const string UserConfig_Office365_Company = "UserConfig_Office365_Company";

        public const string UserConfig_Office365_Notes = "UserConfig_Office365_Notes";

        public const string UserConfig_AD_RAS_Radio = "UserConfig_AD_RAS_Radio";
        /// <summary>
        /// Label texts with a space: Permission_Full_Access ("Full Access") and
        /// Office365_Access_Right_Full_Access ("FullAccess") differ only by that space, so an exact
        /// compare never treats them as equal.
        /// </summary>
        public static string Permission_Modify_Access = "Modify Access";
        public static string Permission_Full_Access = "Full Access";

        /// <summary>
        /// Same suffix as EnvironmentConfig_Lync2010_ArchivingPolicy but a different prefix, so
        /// user-level and environment-level archiving policies are separate keys.
        /// </summary>
        public const string UserConfig_Lync2010_ArchivingPolicy = "UserConfig_Lync2010_ArchivingPolicy";

        /// <summary>
        /// Bare texts "Start" and "End"; being writable statics they cannot be switch case labels,
        /// and reassigning either changes it for every reader.
        /// </summary>
        public static string Run_At_Start = "Start";
        public static string Run_At_End = "End";

        public static string Office365_Usage_Location_UK = "United Kingdom";
        public static string Office365_Usage_Location_US = "United States";

        /// <summary>
        /// Same text as Office365_Usage_Location_US, so the two compare equal; they are separate
        /// fields, and reassigning one leaves the other unchanged.
        /// </summary>
        public static string COUNTRY_UNITED_STATES = "United States";

        /// <summary>
        /// Access right texts without spaces, unlike the spaced permission labels above.
        /// </summary>
        public static string Office365_Access_Right_Full_Access = "FullAccess";
        public static string Office365_Access_Right_Read_Permission = "ReadPermission";

        //========================SALES FORCE USER CONFIG VARIABLES =============
        //The following are the SALESFORCE constants used on user config settings
        public const string UserConfig_SalesForce_Language = "UserConfig_SalesForce_Language";
        /// <summary>
        /// SalesForce user keys all share the UserConfig_SalesForce_ prefix and repeat their field
        /// names; UserConfig_SalesForce_Password is only key text.
        /// </summary>
        public const string UserConfig_SalesForce_Locale = "UserConfig_SalesForce_Locale";
        public const string UserConfig_SalesForce_TimeZone = "UserConfig_SalesForce_TimeZone";
        public const string UserConfig_SalesForce_EmailEncoding = "UserConfig_SalesForce_EmailEncoding";
        public const string UserConfig_SalesForce_FederationID = "UserConfig_SalesForce_FederationID";
        public const string UserConfig_SalesForce_Country = "UserConfig_SalesForce_Country";
        public const string UserConfig_SalesForce_Division = "UserConfig_SalesForce_Division";
        public const string UserConfig_SalesForce_Role = "UserConfig_SalesForce_Role";
        public const string UserConfig_SalesForce_Profile = "UserConfig_SalesForce_Profile";
        public const string UserConfig_SalesForce_Fax = "UserConfig_SalesForce_Fax";
        public const string UserConfig_SalesForce_ActiveUser = "UserConfig_SalesForce_ActiveUser";
        public const string UserConfig_SalesForce_Street = "UserConfig_SalesForce_Street";
        public const string UserConfig_SalesForce_City = "UserConfig_SalesForce_City";
        public const string UserConfig_SalesForce_State = "UserConfig_SalesForce_State";
        public const string UserConfig_SalesForce_Zip = "UserConfig_SalesForce_Zip";
        public const string UserConfig_SalesForce_Department = "UserConfig_SalesForce_Department";
        public const string UserConfig_SalesForce_Company = "UserConfig_SalesForce_Company";
        public const string UserConfig_SalesForce_PhoneExtension = "UserConfig_SalesForce_PhoneExtension";
        public const string UserConfig_SalesForce_EmployeeNumber = "UserConfig_SalesForce_EmployeeNumber";
        public const string UserConfig_SalesForce_Password = "UserConfig_SalesForce_Password";
        public const string UserConfig_SalesForce_CommunityNickname = "UserConfig_SalesForce_CommunityNickname";
        public const string UserConfig_SalesForce_Username = "UserConfig_SalesForce_Username";
        public const string UserConfig_SalesForce_Email = "UserConfig_SalesForce_Email";
        public const string UserConfig_SalesForce_Alias = "UserConfig_SalesForce_Alias";
        public const string UserConfig_SalesForce_PasswordSetting = "UserConfig_SalesForce_PasswordSetting";

        //======= SALESFORCE Format Settings
        public const string UserConfig_SalesForce_CommunityNicknameFormat = "UserConfig_SalesForce_CommunityNicknameFormat";
        /// <summary>
        /// Format keys end in Format and are distinct from the plain keys above, so
        /// UserConfig_SalesForce_Alias and UserConfig_SalesForce_AliasFormat name two entries.
        /// </summary>
        public const string UserConfig_SalesForce_UsernameFormat = "UserConfig_SalesForce_UsernameFormat";
        public const string UserConfig_SalesForce_EmailFormat = "UserConfig_SalesForce_EmailFormat";
        public const string UserConfig_SalesForce_AliasFormat = "UserConfig_SalesForce_AliasFormat";

        /// <summary>
        /// Alias format option texts: "Custom" equals Lync_SIP_Address_type_Custom, and the second
        /// text contains spaces and a slash, so it matches only when written exactly as here.
        /// </summary>
        public static string SalesForce_AliasFormat_Custom = "Custom";
        public static string SalesForce_AliasFormat_Use_SamAccountName = "Use SamAccountName/unique username";

        //================ OFFICE365 CONFIG VARIABLES ======================
        //On tab Microsoft Office 365 - Account Tab
        public const string UserConfig_Office365_DefaultPassword = "UserConfig_Office365_DefaultPassword";

        public const string UserConfig_Office365_ArchiveMailbox = "UserConfig_Office365_ArchiveMailbox";

        public const string UserConfig_Office365_AccessRights = "UserConfig_Office365_AccessRights";

        //On tab Microsoft Office 365 - Permissions
        public const string UserConfig_Office365_GrantMailboxPermissionTo = "UserConfig_Office365_GrantMailboxPermissionTo";
        /// <summary>
        /// These Office365 permission keys differ in text from the Exchange ones such as
        /// UserConfig_Exchange_GrantFullAccessPermissionto, so the two systems' permission settings
        /// never share a key.
        /// </summary>
        public const string UserConfig_Office365_GrantSendOnBehalfTo = "UserConfig_Office365_GrantSendOnBehalfTo";

        public const string UserConfig_Office365_ForwardTo = "UserConfig_Office365_ForwardTo";

        //On tab Microsoft Office 365 - Policies
        public const string UserConfig_Office365_RententionPolicy = "UserConfig_Office365_RententionPolicy";

        /// <summary>
        /// AddressBookPolicy and ActiveSyncPolicy share suffixes with Exchange2010 environment keys
        /// but carry the UserConfig_Office365_ prefix, so neither equals its environment
        /// counterpart.
        /// </summary>
        public const string UserConfig_Office365_AddressBookPolicy = "UserConfig_Office365_AddressBookPolicy";
        public const string UserConfig_Office365_ActiveSyncPolicy = "UserConfig_Office365_ActiveSyncPolicy";

        //On tab Microsoft Office 365 - Email Addresses
        public const string UserConfig_Office365_AdditionalSMTPAddress = "UserConfig_Office365_AdditionalSMTPAddress";

        //On tab User Summary or Tasks Settings
        public const string UserConfig_Office365_ManagerUPN = "UserConfig_Office365_ManagerUPN";

        //==========================LYNC USER CONFIG VARIABLES ===================
        //On tab Microsoft Lync 2010 - Account Tab
        public const string UserConfig_Lync2010_CustomSIPAddress = "UserConfig_Lync2010_CustomSIPAddress";
        public const string UserConfig_Lync2010_PrivateLine = "UserConfig_Lync2010_PrivateLine";
        /// <summary>
        /// The text ends in RunAt with a capital A while the field name ends in Runat; only the
        /// text reaches a string compare.
        /// </summary>
        public const string UserConfig_Lync2010_PowerShellScriptRunat = "UserConfig_Lync2010_PowerShellScriptRunAt";
        public const string UserConfig_Lync2010_LineServerURI = "UserConfig_Lync2010_LineServerURI";
        public const string UserConfig_Lync2010_LineURI = "UserConfig_Lync2010_LineURI";

        //On tab Microsoft Lync 2010 - Telephony
        public const string UserConfig_Lync2010_VoicePolicy = "UserConfig_Lync2010_VoicePolicy";
        /// <summary>
        /// User telephony keys; CSDialPlan and CSDialPlans in the second part are different
        /// strings.
        /// </summary>
        public const string UserConfig_Lync2010_DialPlan = "UserConfig_Lync2010_DialPlan";


        /// <summary>
        /// HomeFolder_Permission, Profile_Permission and UserProfilePathPermission are three
        /// distinct keys, each read under its own text.
        /// </summary>
        public const string UserConfig_AD_HomeFolder_Permission = "UserConfig_AD_HomeFolder_Permission";

        public const string UserConfig_AD_Webpage = "UserConfig_AD_Webpage";
        public const string UserConfig_AD_employeeType = "UserConfig_AD_employeeType";
        public const string UserConfig_AD_employeeNumber = "UserConfig_AD_employeeNumber";
        public const string UserConfig_AD_employeeID = "UserConfig_AD_employeeID";

        public const string UserConfig_AD_Profile_Permission = "UserConfig_AD_Profile_Permission";

        public const string UserConfig_AD_Fax = "UserConfig_AD_Fax";
        /// <summary>
        /// UserConfig_AD_Fax is a separate key from UserConfig_Office365_Fax and
        /// UserConfig_SalesForce_Fax, and it has no entry in the AD property map.
        /// </summary>
        public const string UserConfig_AD_IPPhone = "UserConfig_AD_IPPhone";
        public const string UserConfig_AD_EMail = "UserConfig_AD_EMail";
        public const string UserConfig_AD_PhotoPath = "UserConfig_AD_PhotoPath";

        /// <summary>
        /// Lync user policy keys; the Cs-prefixed list keys in the third part, such as
        /// CsClientVersionPolicies and CsPinPolicies, share no prefix with these.
        /// </summary>
        public const string UserConfig_Lync2010_Clientversionpolicy = "UserConfig_Lync2010_Clientversionpolicy";
        public const string UserConfig_Lync2010_PINPolicy = "UserConfig_Lync2010_PINPolicy";
        public const string UserConfig_Lync2010_LocationPolicy = "UserConfig_Lync2010_LocationPolicy";
        public const string UserConfig_Lync2010_ClientPolicy = "UserConfig_Lync2010_ClientPolicy";

        /// <summary>
        /// Declared among the AD user keys though it carries the EnvironmentConfig_CustomScripts_
        /// prefix.
        /// </summary>
        public const string EnvironmentConfig_CustomScripts_Argument_type = "EnvironmentConfig_CustomScripts_Argument_type";
        /// <summary>
        /// City, State, Street, Zip, Office and Country are in the AD property map, so
        /// convertToAdProperty returns their mapped AdUserProperty; UserConfig_AD_OU is not and
        /// gives AdUserProperty.NOT_VALID.
        /// </summary>
        public const string UserConfig_AD_OU = "UserConfig_AD_OU";
        public const string UserConfig_AD_Office = "UserConfig_AD_Office";
        public const string UserConfig_AD_Street = "UserConfig_AD_Street";
        public const string UserConfig_AD_City = "UserConfig_AD_City";
        public const string UserConfig_AD_State = "UserConfig_AD_State";
        public const string UserConfig_AD_Zip = "UserConfig_AD_Zip";
        public const string UserConfig_AD_Country = "UserConfig_AD_Country";

        /// <summary>
        /// None of these account flag keys is in the AD property map, so convertToAdProperty
        /// returns AdUserProperty.NOT_VALID for each.
        /// </summary>
        public const string UserConfig_AD_AccountDisabled = "UserConfig_AD_AccountDisabled";
        public const string UserConfig_AD_PasswordNeverExpires = "UserConfig_AD_PasswordNeverExpires";
        public const string UserConfig_AD_UserCannotChangePassword = "UserConfig_AD_UserCannotChangePassword";

        /// <summary>
        /// All four are in the AD property map; Notes maps to AdUserProperty.info rather than to a
        /// property with a matching name.
        /// </summary>
        public const string UserConfig_AD_Company = "UserConfig_AD_Company";
        public const string UserConfig_AD_Department = "UserConfig_AD_Department";
        public const string UserConfig_AD_Manager = "UserConfig_AD_Manager";
        public const string UserConfig_AD_Notes = "UserConfig_AD_Notes";

        /// <summary>
        /// Exchange SMTP keys are distinct from UserConfig_Office365_AdditionalSMTPAddress, so an
        /// address given for one system is not read by the other system's key.
        /// </summary>
        public const string UserConfig_Exchange_Additional_SMTP = "UserConfig_Exchange_Additional_SMTP";
        public const string UserConfig_Exchange_Primary_SMTP = "UserConfig_Exchange_Primary_SMTP";

        /// <summary>
        /// UserProfilePath maps to AdUserProperty.profilePath; UserProfilePathPermission has no map
        /// entry and gives AdUserProperty.NOT_VALID.
        /// </summary>
        public const string UserConfig_AD_UserProfilePath = "UserConfig_AD_UserProfilePath";
        public const string UserConfig_AD_UserProfilePathPermission = "UserConfig_AD_UserProfilePathPermission";

        /// <summary>
        /// Same text as UserConfig_AD_UserProfileLogonScript below, so both fields address one
        /// entry in any dictionary keyed by these strings, and writing through either overwrites
        /// the other.
        /// </summary>
        public const string UserConfig_AD_LogonScript = "UserConfig_AD_UserProfileLogonScript";

        public const string UserConfig_AD_departmentNumber = "UserConfig_AD_departmentNumber";
        public const string UserConfig_AD_division = "UserConfig_AD_division";

        /// <summary>
        /// HomeFolder_Drive and HomeFolder_Path map to AdUserProperty.homeDrive and
        /// AdUserProperty.homeDirectory; the RDP keys below have no map entry and give
        /// AdUserProperty.NOT_VALID.
        /// </summary>
        public const string UserConfig_AD_HomeFolder_Drive = "UserConfig_AD_HomeFolder_Drive";
        public const string UserConfig_AD_HomeFolder_Path = "UserConfig_AD_HomeFolder_Path";

        public const string UserConfig_AD_RDPHomeFolder_Drive = "UserConfig_AD_RDPHomeFolder_Drive";
        public const string UserConfig_AD_RDPHomeFolder_Path = "UserConfig_AD_RDPHomeFolder_Path";

        public const string UserConfig_AD_RDPProfile_Path = "UserConfig_AD_RDPProfile_Path";

        public const string UserConfig_AD_UserProfileLogonScript = "UserConfig_AD_UserProfileLogonScript";

        /// <summary>
        /// A count key paired with an item key whose texts differ only by the Count suffix; the
        /// Office365 group keys and ResourceMailboxesCount with ResourceMailboxes follow the same
        /// pairing.
        /// </summary>
        public const string UserConfig_ADGroupCount = "UserConfig_ADGroupCount";
        public const string UserConfig_ADGroup = "UserConfig_ADGroup";

        /// <summary>
        /// Two pairs, each an IsSet key plus a value key; the flag and its value are separate
        /// entries.
        /// </summary>
        public const string UserConfig_AD_AccountExpiresIsSet = "UserConfig_AD_AccountExpiresIsSet";
        public const string UserConfig_AD_AccountExpireValue = "UserConfig_AD_AccountExpireValue";
        public const string UserConfig_AD_AccountExpireAfterIsSet = "UserConfig_AD_AccountExpireAfterIsSet";
        public const string UserConfig_AD_AccountExpireAfterDays = "UserConfig_AD_AccountExpireAfterDays";

        /// <summary>
        /// Fifteen keys, numbered 1 to 15; none is in the AD property map, so convertToAdProperty
        /// returns AdUserProperty.NOT_VALID for all of them.
        /// </summary>
        public const string UserConfig_AD_ExtensionAttribute1 = "UserConfig_AD_ExtensionAttribute1";
        public const string UserConfig_AD_ExtensionAttribute2 = "UserConfig_AD_ExtensionAttribute2";
        public const string UserConfig_AD_ExtensionAttribute3 = "UserConfig_AD_ExtensionAttribute3";
        public const string UserConfig_AD_ExtensionAttribute4 = "UserConfig_AD_ExtensionAttribute4";
        public const string UserConfig_AD_ExtensionAttribute5 = "UserConfig_AD_ExtensionAttribute5";
        public const string UserConfig_AD_ExtensionAttribute6 = "UserConfig_AD_ExtensionAttribute6";
        public const string UserConfig_AD_ExtensionAttribute7 = "UserConfig_AD_ExtensionAttribute7";
        public const string UserConfig_AD_ExtensionAttribute8 = "UserConfig_AD_ExtensionAttribute8";
        public const string UserConfig_AD_ExtensionAttribute9 = "UserConfig_AD_ExtensionAttribute9";
        public const string UserConfig_AD_ExtensionAttribute10 = "UserConfig_AD_ExtensionAttribute10";
        public const string UserConfig_AD_ExtensionAttribute11 = "UserConfig_AD_ExtensionAttribute11";
        public const string UserConfig_AD_ExtensionAttribute12 = "UserConfig_AD_ExtensionAttribute12";
        public const string UserConfig_AD_ExtensionAttribute13 = "UserConfig_AD_ExtensionAttribute13";
        public const string UserConfig_AD_ExtensionAttribute14 = "UserConfig_AD_ExtensionAttribute14";
        public const string UserConfig_AD_ExtensionAttribute15 = "UserConfig_AD_ExtensionAttribute15";

        /// <summary>
        /// The field name begins office365 in lower case while the text reads
        /// UserConfig_Office365GroupCount; only the text reaches a compare.
        /// </summary>
        public const string UserConfig_office365GroupCount = "UserConfig_Office365GroupCount";
        public const string UserConfig_Office365Group = "UserConfig_Office365Group";

        /// <summary>
        /// User keys, distinct from the task keys TasksExchangeHideFromGAL and
        /// TasksExchangeAutpMapping further down.
        /// </summary>
        public const string UserConfig_Exchange_HiddenFromGAL = "UserConfig_Exchange_HiddenFromGAL";
        public const string UserConfig_Exchange_AutoMapping = "UserConfig_Exchange_AutoMapping";

        public const string UserConfig_Exchange_GrantFullAccessPermissionto = "UserConfig_Exchange_GrantFullAccessPermissionto";
        public const string UserConfig_Exchange_GrantSendasPermissionto = "UserConfig_Exchange_GrantSendasPermissionto";

        public const string UserConfig_Exchange_Forwardto = "UserConfig_Exchange_Forwardto";
        /// <summary>
        /// One long key holding the whole phrase as its text, separate from
        /// UserConfig_Exchange_Forwardto above.
        /// </summary>
        public const string UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox = "UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox";

        /// <summary>
        /// Fifteen keys, 1 to 15, distinct from the fifteen numbered
        /// TasksExchange2010ExchangeCustomAttribute texts in the second part and from
        /// TasksExchangeCustomAttr5.
        /// </summary>
        public const string UserConfig_Exchange_CustomAttribute1 = "UserConfig_Exchange_CustomAttribute1";
        public const string UserConfig_Exchange_CustomAttribute2 = "UserConfig_Exchange_CustomAttribute2";
        public const string UserConfig_Exchange_CustomAttribute3 = "UserConfig_Exchange_CustomAttribute3";
        public const string UserConfig_Exchange_CustomAttribute4 = "UserConfig_Exchange_CustomAttribute4";
        public const string UserConfig_Exchange_CustomAttribute5 = "UserConfig_Exchange_CustomAttribute5";
        public const string UserConfig_Exchange_CustomAttribute6 = "UserConfig_Exchange_CustomAttribute6";
        public const string UserConfig_Exchange_CustomAttribute7 = "UserConfig_Exchange_CustomAttribute7";
        public const string UserConfig_Exchange_CustomAttribute8 = "UserConfig_Exchange_CustomAttribute8";
        public const string UserConfig_Exchange_CustomAttribute9 = "UserConfig_Exchange_CustomAttribute9";
        public const string UserConfig_Exchange_CustomAttribute10 = "UserConfig_Exchange_CustomAttribute10";
        public const string UserConfig_Exchange_CustomAttribute11 = "UserConfig_Exchange_CustomAttribute11";
        public const string UserConfig_Exchange_CustomAttribute12 = "UserConfig_Exchange_CustomAttribute12";
        public const string UserConfig_Exchange_CustomAttribute13 = "UserConfig_Exchange_CustomAttribute13";
        public const string UserConfig_Exchange_CustomAttribute14 = "UserConfig_Exchange_CustomAttribute14";
        public const string UserConfig_Exchange_CustomAttribute15 = "UserConfig_Exchange_CustomAttribute15";

        /// <summary>
        /// UM keys share the UserConfig_ExchangeUM_ prefix; the PINExpired text extends the PIN
        /// text, so a StartsWith test on the PIN key also matches PINExpired.
        /// </summary>
        public const string UserConfig_ExchangeUM_Enabled = "UserConfig_ExchangeUM_Enabled";
        public const string UserConfig_ExchangeUM_MailboxPolicy = "UserConfig_ExchangeUM_MailboxPolicy";
        public const string UserConfig_ExchangeUM_Extensions = "UserConfig_ExchangeUM_Extensions";
        public const string UserConfig_ExchangeUM_NotifyEmail = "UserConfig_ExchangeUM_NotifyEmail";
        public const string UserConfig_ExchangeUM_PilotNumber = "UserConfig_ExchangeUM_PilotNumber";
        public const string UserConfig_ExchangeUM_PIN = "UserConfig_ExchangeUM_PIN";
        public const string UserConfig_ExchangeUM_PINExpired = "UserConfig_ExchangeUM_PINExpired";
        public const string UserConfig_ExchangeUM_SIPResourceIdentifier = "UserConfig_ExchangeUM_SIPResourceIdentifier";
        public const string UserConfig_ExchangeUM_AirSyncNumbers = "UserConfig_ExchangeUM_AirSyncNumbers";

        //advanced
        public const string UserConfig_ExchangeUM_AllowUMCallsFromNonUsers = "UserConfig_ExchangeUM_AllowUMCallsFromNonUsers";
        /// <summary>
        /// Each advanced UM key repeats its field name exactly.
        /// </summary>
        public const string UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages = "UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages";
        public const string UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled = "UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled";
        public const string UserConfig_ExchangeUM_CallAnsweringRulesEnabled = "UserConfig_ExchangeUM_CallAnsweringRulesEnabled";
        public const string UserConfig_ExchangeUM_FaxEnabled = "UserConfig_ExchangeUM_FaxEnabled";
        public const string UserConfig_ExchangeUM_MissedCallNotificationEnabled = "UserConfig_ExchangeUM_MissedCallNotificationEnabled";
        public const string UserConfig_ExchangeUM_OperatorNumber = "UserConfig_ExchangeUM_OperatorNumber";
        public const string UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled = "UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled";
        public const string UserConfig_ExchangeUM_PlayOnPhoneEnabled = "UserConfig_ExchangeUM_PlayOnPhoneEnabled";
        public const string UserConfig_ExchangeUM_SubscriberAccessEnabled = "UserConfig_ExchangeUM_SubscriberAccessEnabled";
        public const string UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled = "UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled";
        public const string UserConfig_ExchangeUM_UMSMSNotificationOption = "UserConfig_ExchangeUM_UMSMSNotificationOption";

        /// <summary>
        /// Archive quota keys are separate from the mailbox quota keys IssueWarningAt,
        /// ProhibitSendAt and ProhibitSendandReceiveAt below.
        /// </summary>
        public const string UserConfig_Exchange_ArchiveQuota = "UserConfig_Exchange_ArchiveQuota";
        public const string UserConfig_Exchange_ArchiveWarningQuota = "UserConfig_Exchange_ArchiveWarningQuota";

        public const string UserConfig_Exchange_IssueWarningAt = "UserConfig_Exchange_IssueWarningAt";
        public const string UserConfig_Exchange_ProhibitSendAt = "UserConfig_Exchange_ProhibitSendAt";
        public const string UserConfig_Exchange_ProhibitSendandReceiveAt = "UserConfig_Exchange_ProhibitSendandReceiveAt";
        public const string UserConfig_Exchange_KeepDeletedItemsfor = "UserConfig_Exchange_KeepDeletedItemsfor";

        //Hire Templates
        public const string Template_Hire = "Template_Hire";

        //==========================GENERAL CONFIG VARIABLES =====================
        //Versioining for templates
        public const string Name = "Name";
        /// <summary>
        /// Version keys for templates; Name above holds "Name", as do GLOBAL_CONF_NAME and
        /// SETTING_Name in the second part, so all three compare equal.
        /// </summary>
        public const string CreatedAt = "CreatedAt";
        public const string CreatedBy = "CreatedBy";

        public const string LastModified = "LastModified";
        public const string LastModifiedBy = "LastModifiedBy";
        public const string Version = "Version";

        /// <summary>
        /// FQDN and ServerFQDN are distinct strings; ServerFQDN is a writable static in the AD user
        /// stack below.
        /// </summary>
        public const string FQDN = "FQDN";

        /// <summary>
        /// The text is "NetbiosName" in mixed case while the field name is all capitals.
        /// </summary>
        public const string NETBIOSNAME = "NetbiosName";



        /// <summary>
        /// Description here holds "Description", a different string from UserConfig_AD_Description,
        /// which has an AD property map entry while this text has none.
        /// </summary>
        public const string Description = "Description";
        public const string Settings = "Settings";
        public const string WORK_DOMAIN = "WorkDomain";
        public const string LookupContext = "LookupContext";

        //================= AD USER STACK ======
        public static string Enable = "Enable";
        /// <summary>
        /// Writable statics with one-word texts. Password equals SETTING_Password,
        /// DATA_SYNC_PASSWORD, DYNAMIC_GROUPS_PASSWORD and both AUTO_ run-as password keys;
        /// UserName equals DATA_SYNC_USER_NAME and DYNAMIC_GROUPS_USER_NAME, whereas the AUTO_
        /// run-as user keys read "Username" with a lower-case n and so differ.
        /// </summary>
        public static string ServerName = "ServerName";
        public static string UserName = "UserName";
        public static string Password = "Password";
        public static string ServerFQDN = "ServerFQDN";

        /// <summary>
        /// Distinct from EnvConfigResourceMailboxList near the top.
        /// </summary>
        public static string ResourceMailboxes = "ResourceMailboxes";
        public static string ResourceMailboxesCount = "ResourceMailboxesCount";

        /// <summary>
        /// Maps to AdUserProperty.title in the AD property map.
        /// </summary>
        public const string UserConfig_AD_Title = "UserConfig_AD_Title";
        /// <summary>
        /// Environment counterpart of UserConfig_Lync2010_CustomSIPAddress; the prefixes differ, so
        /// they are separate keys.
        /// </summary>
        public const string EnvironmentConfig_Lync2010_CustomSIPAddress = "EnvironmentConfig_Lync2010_CustomSIPAddress";
        public const string UserConfig_Has_Lync = "UserConfig_Has_Lync";

        public const string UserConfig_AD_Has_Exchange_Mailbox = "UserConfig_AD_Has_Exchange_Mailbox";
        /// <summary>
        /// Distinct from EnvironmentConfig_ExchangeVersion and EnvConfigExchangeServerVersion.
        /// </summary>
        public const string UserConfig_Exchange_Version = "UserConfig_Exchange_Version";

        /// <summary>
        /// Writable static, unlike the const Exchange2010_Server, so only the 2010 key can be a
        /// switch case label.
        /// </summary>
        public static string Exchange2007_Server = "Exchange2007_Server";

        /// <summary>
        /// Core AD user keys: all but the custom script, proxy address, HomeMDB, HomeMTA and
        /// whenCreated keys have entries in the AD property map.
        /// </summary>
        public const string UserConfig_AD_Last_Name           = "UserConfig_AD_Last_Name";
        public const string UserConfig_AD_First_Name          = "UserConfig_AD_First_Name";
        public const string UserConfig_AD_Initial             = "UserConfig_AD_Initial";
        public const string UserConfig_AD_CNName              = "UserConfig_AD_CNName";
        public const string UserConfig_AD_Display_Name        = "UserConfig_AD_Display_Name";
        /// <summary>
        /// The text is "UserConfig_AD_SamAccountName", without underscores between Sam, Account and
        /// Name, so convertToAdProperty("UserConfig_AD_SamAccountName") returns
        /// AdUserProperty.sAMAccountName while "UserConfig_AD_Sam_Account_Name" returns
        /// AdUserProperty.NOT_VALID.
        /// </summary>
        public const string UserConfig_AD_Sam_Account_Name    = "UserConfig_AD_SamAccountName";
        public const string UserConfig_AD_Desk_Phone          = "UserConfig_AD_Desk_Phone";
        public const string UserConfig_AD_Mobile_Phone        = "UserConfig_AD_Mobile_Phone";
        public const string UserConfig_AD_Description         = "UserConfig_AD_Description";
        /// <summary>
        /// Per-user script keys, distinct from the EnvironmentConfig_CustomScripts_ keys and from
        /// TasksFileCustomScriptPath.
        /// </summary>
        public const string UserConfig_AD_Run_Custom_Script   = "UserConfig_AD_Run_Custom_Script";
        public const string UserConfig_AD_Custom_Script_Path  = "UserConfig_AD_Custom_Script_Path";
        public const string UserConfig_AD_Custom_Script_Args  = "UserConfig_AD_Custom_Script_Args";
        public const string UserConfig_AD_ProxyAddress        = "UserConfig_AD_ProxyAddress";
        public const string UserConfig_AD_HomeMDB             = "UserConfig_AD_HomeMDB";
        public const string UserConfig_AD_HomeMTA             = "UserConfig_AD_HomeMTA";
        public const string UserConfig_AD_userPrincipalName   = "UserConfig_AD_userPrincipalName";
        public const string UserConfig_AD_whenCreated         = "UserConfig_AD_whenCreated";

        /// <summary>
        /// NIS keys; none has an entry in the AD property map.
        /// </summary>
        public const string UserConfig_AD_NIS_Domain = "UserConfig_AD_NIS_Domain";
        public const string UserConfig_AD_NIS_UID = "UserConfig_AD_NIS_UID";
        public const string UserConfig_AD_NIS_LoginShell = "UserConfig_AD_NIS_LoginShell";
        public const string UserConfig_AD_NIS_HomeDirectory = "UserConfig_AD_NIS_HomeDirectory";
        public const string UserConfig_AD_NIS_Group = "UserConfig_AD_NIS_Group";

        public const string UserConfig_Office365_LicenseMode_AccountServicePlan = "UserConfig_Office365_LicenseMode_AccountServicePlan";
        /// <summary>
        /// EnvironmentConfig_Office365_UPN_Suffix and EnvConfigOffice365UPNsuffix in the second
        /// part are different strings, so a suffix kept under one is not found under the other.
        /// </summary>
        public const string EnvironmentConfig_Office365_UPN_Suffix = "EnvironmentConfig_Office365_UPN_Suffix";

        //================= WebEx ==================
        public const string UserConfig_WebEx_UserNameFormat = "UserConfig_WebEx_UserNameFormat";
        /// <summary>
        /// WebEx user format keys; the DeskPHoneFormat text keeps the capital H of its field name,
        /// and an exact compare needs that spelling.
        /// </summary>
        public const string UserConfig_WebEx_PasswordFormat = "UserConfig_WebEx_PasswordFormat";
        public const string UserConfig_WebEx_DeskPHoneFormat = "UserConfig_WebEx_DeskPHoneFormat";
        public const string UserConfig_WebEx_MobilePhoneFormat = "UserConfig_WebEx_MobilePhoneFormat";
        public const string UserConfig_WebEx_EMailFormat = "UserConfig_WebEx_EMailFormat";
        public const string UserConfig_WebEx_Address1Format = "UserConfig_WebEx_Address1Format";
        public const string UserConfig_WebEx_CityFormat = "UserConfig_WebEx_CityFormat";
        public const string UserConfig_WebEx_StateFormat = "UserConfig_WebEx_StateFormat";
        public const string UserConfig_WebEx_ZipCodeFormat = "UserConfig_WebEx_ZipCodeFormat";
        public const string UserConfig_WebEx_CountryFormat = "UserConfig_WebEx_CountryFormat";
        /// <summary>
        /// TimeZone carries no Format suffix, unlike the keys above it.
        /// </summary>
        public const string UserConfig_WebEx_TimeZone = "UserConfig_WebEx_TimeZone";

        //Env settings
        public const string EnvConfigADTermOU = "EnvConfigADTermOU";
        /// <summary>
        /// These use the short EnvConfig prefix, not EnvironmentConfig_, so they never equal a key
        /// of the longer form.
        /// </summary>
        public const string EnvConfigADResetPassword = "EnvConfigADResetPassword";

        // Assign to Admin Roles
        public const string TasksADDisableADAccount = "TasksADDisableADAccount";
        public const string TasksADResetADPassword = "TasksADResetADPassword";
        public const string TasksADMoveToTermedOU = "TasksADMoveToTermedOU";
        public const string TasksADRemoveGroups = "TasksADRemoveGroups";
        public const string TasksADClearManager = "TasksADClearManager";
        public const string TasksADDescription = "TasksADDescription";
        public const string TasksADNotes = "TasksADNotes";
        /// <summary>
        /// The Notes and Description tasks each have a value key and an Operation key, kept as
        /// separate entries.
        /// </summary>
        public const string TasksADNotesOperation = "TasksADNotesOperation";
        public const string TasksADDescriptionOperation = "TasksADDescriptionOperation";
        /// <summary>
        /// The text has a capital O in MOdifications, unlike the field name; lookups must match the
        /// text exactly. The four AdAttribute keys below repeat their names.
        /// </summary>
        public const string TasksADAttributeModifications = "TasksADAttributeMOdifications";
        public const string AdAttributeModification = "AdAttributeModification";
        public const string AdAttributeAction = "AdAttributeAction";
        public const string AdAttributeName = "AdAttributeName";
        public const string AdAttributeValue = "AdAttributeValue";
        public const string TasksADRemoveAccount = "TasksADRemoveAccount";

        // Exchange Term Operations
        public const string TasksExchangeChangeDLOwner = "TasksExchangeChangeDLOwner";
        /// <summary>
        /// A key for custom attribute 5 only, separate from the numbered
        /// TasksExchange2010ExchangeCustomAttribute keys.
        /// </summary>
        public const string TasksExchangeCustomAttr5 = "TasksExchangeCustomAttr5";
        /// <summary>
        /// Set and clear keys are separate entries, so a dictionary can hold both at once;
        /// TaskConfigOffice365SetOOOto and TaskConfigOffice365ClearOOO are different strings.
        /// </summary>
        public const string TasksExchange2010SetOOO = "TasksExchange2010SetOOO";
        public const string TasksExchange2010ClearOOO = "TasksExchange2010ClearOOO";
        public const string TasksExchange2010RemoveCalItems = "TasksExchange2010RemoveCalItems";

        // Exchange Forward Option
        public const string TasksExchangeForwardEmailcheckbox = "TasksExchangeForwardEmailcheckbox";
        /// <summary>
        /// Forward target key and the AD manager variant, distinct from the Office365 forwarding
        /// radio keys in the second part.
        /// </summary>
        public const string TasksExchangeForwardEmailto = "TasksExchangeForwardEmailto";
        public const string TasksExchangeForwardEmailtoADmanager = "TasksExchangeForwardEmailtoADmanager";

        // Exchange Permissions
        public const string TasksExchangeGrantFullAccessto = "TasksExchangeGrantFullAccessto";
        public const string TasksExchangeGrantFullAccesstoADManager = "TasksExchangeGrantFullAccesstoADManager";
        public const string TasksExchangeDisableMailbox = "TasksExchangeDisableMailbox";
        /// <summary>
        /// The field name has Autp but the text is "TasksExchangeAutoMapping"; only the text
        /// reaches a compare.
        /// </summary>
        public const string TasksExchangeAutpMapping = "TasksExchangeAutoMapping";
        /// <summary>
        /// The archive export, TasksExchangeExportArchiveToPST, is a separate key declared further
        /// down.
        /// </summary>
        public const string TasksExchangeExportToPST = "TasksExchangeExportToPST";

        /// <summary>
        /// Hide and unhide keys differ only by the Un in the middle.
        /// </summary>
        public const string TasksExchangeHideFromGAL = "TasksExchangeHideFromGAL";
        public const string TasksExchangeUnHideFromGAL = "TasksExchangeUnHideFromGAL";

        // Lync Term Operations
        public const string TasksLyncDisableLync = "TasksLyncDisableLync";

        // Env Settings New
        public const string EnvConfigLyncLyncServer = "EnvConfigLyncLyncServer";
        /// <summary>
        /// Each text repeats its field name letter for letter, Foler included, so only text written
        /// the same way matches.
        /// </summary>
        public const string EnvConfigFileHomeFolerDestPath = "EnvConfigFileHomeFolerDestPath";
        public const string EnvConfigCustomFolerDestPath = "EnvConfigCustomFolerDestPath";
        public const string EnvConfigCustomFolerSrcPath = "EnvConfigCustomFolerSrcPath";
        public const string EnvConfigFilePSTDestPath = "EnvConfigFilePSTDestPath";

        // PST Export to XML
        public const string EnvConfigFileExporttoxml = "EnvConfigFileExporttoxml";

        // File Operations
        public const string TasksFileTakeOwnershipProfileFolder = "TasksFileTakeOwnershipProfileFolder";
        /// <summary>
        /// Take-ownership keys for the profile, home and custom folders are three separate entries.
        /// </summary>
        public const string TasksFileTakeOwnershipHomeFolder = "TasksFileTakeOwnershipHomeFolder";
        public const string TasksFileTakeOwnershipCustomFolder = "TasksFileTakeOwnershipCustomFolder";
        public const string TasksFileCopyCustomFolder = "TasksFileCopyCustomFolder";
        public const string TasksFileRemoveCustomFolder = "TasksFileRemoveCustomFolder";

        public const string TasksFileMoveHomeFolder = "TasksFileMoveHomeFolder";
        public const string TasksFileRemoveHomeFolder = "TasksFileRemoveHomeFolder";

        public const string TasksFileRemoveProfilePath = "TasksFileRemoveProfilePath";

        /// <summary>
        /// Flag, path and argument keys for a file-task script; TasksCustomScripts and
        /// TasksCustomScriptRunAt in the second part are other strings.
        /// </summary>
        public const string TasksFileRunCustomScript = "TasksFileRunCustomScript";
        public const string TasksFileCustomScriptPath = "TasksFileCustomScriptPath";
        public const string TasksFileScriptArgument = "TasksFileScriptArgument";

        /// <summary>
        /// These input keys are consts, while the AD, Exchange, Lync and file input keys at the top
        /// are writable statics; all seven follow the UserConfig_ ... _Input shape.
        /// </summary>
        public const string UserConfig_Office365_Input = "UserConfig_Office365_Input";

        public const string UserConfig_SalesForce_Input = "UserConfig_SalesForce_Input";
        public const string UserConfig_WebEx_Input = "UserConfig_WebEx_Input";
        public const string TasksExchangeExportArchiveToPST = "TasksExchangeExportArchiveToPST";
        public const string TasksExchangeClearAllUsersFromSendOnBehalfPermissions = "TasksExchangeClearAllUsersFromSendOnBehalfPermissions";
    }

    public partial class IdentConstants
    {
        //Maps a standard constant name, given as a string,
        //to the corresponding AD property
        //e.g input = UserConfig_AD_Last_Name, output= sn ( AD Property enum)

         public static bool CompletedWithErrors = false;

         /// <summary>
         /// Lazily filled map from key text to AdUserProperty. SortedList keeps keys ordered and
         /// finds them by binary search with the default string comparer, under which texts
         /// differing only in case are not equal, so "userconfig_ad_city" misses the
         /// UserConfig_AD_City entry. Being public, static and mutable, any code may add or change
         /// entries, and every later convertToAdProperty call sees those changes.
         /// </summary>
         public static IDictionary<string, AdUserProperty> constantAdPropertyMap =
             new SortedList<string, AdUserProperty>();

        /// <summary>
        /// Makes thirty-one assignments through the indexer, which adds or overwrites, so a second
        /// run leaves the same entries instead of throwing on duplicates.
        /// UserConfig_AD_Account_Input and UserConfig_AD_Sam_Account_Name both map to
        /// AdUserProperty.sAMAccountName; the mapping is many-to-one, so it cannot be inverted
        /// without losing a key.
        /// </summary>
        private static void initConstantAdPropertyMap()
        {
            // The key is whatever UserConfig_AD_Account_Input holds at fill time, since that field
            // is writable.
            constantAdPropertyMap[UserConfig_AD_Account_Input] = AdUserProperty.sAMAccountName;
            constantAdPropertyMap[UserConfig_AD_City] = AdUserProperty.l;
            constantAdPropertyMap[UserConfig_AD_CNName] = AdUserProperty.cn;
            // The company field maps to the company attribute. Change this
            // entry and the map below together if that mapping moves.
            constantAdPropertyMap[UserConfig_AD_Company] = AdUserProperty.company;
            // Several keys map to properties whose names differ from the key's last word, e.g.
            // Country to countryCode, Office to physicalDeliveryOfficeName, Webpage to wWWHomePage
            // and Zip to postalCode.
            constantAdPropertyMap[UserConfig_AD_Country] = AdUserProperty.countryCode;
            constantAdPropertyMap[UserConfig_AD_Department] = AdUserProperty.department;
            constantAdPropertyMap[UserConfig_AD_Description] = AdUserProperty.description;
            constantAdPropertyMap[UserConfig_AD_Desk_Phone] = AdUserProperty.telephoneNumber;
            constantAdPropertyMap[UserConfig_AD_Display_Name] = AdUserProperty.displayName;
            constantAdPropertyMap[UserConfig_AD_division] = AdUserProperty.division;
            constantAdPropertyMap[UserConfig_AD_employeeID] = AdUserProperty.employeeID;
            constantAdPropertyMap[UserConfig_AD_employeeNumber] = AdUserProperty.employeeNumber;
            constantAdPropertyMap[UserConfig_AD_employeeType] = AdUserProperty.employeeType;
            constantAdPropertyMap[UserConfig_AD_First_Name] = AdUserProperty.givenName;
            constantAdPropertyMap[UserConfig_AD_HomeFolder_Path] = AdUserProperty.homeDirectory;
            constantAdPropertyMap[UserConfig_AD_HomeFolder_Drive] = AdUserProperty.homeDrive;
            constantAdPropertyMap[UserConfig_AD_Initial] = AdUserProperty.initials;
            constantAdPropertyMap[UserConfig_AD_IPPhone] = AdUserProperty.ipPhone;
            // Worked example: convertToAdProperty("UserConfig_AD_Last_Name") fills the map if
            // empty, finds this entry and returns AdUserProperty.sn.
            constantAdPropertyMap[UserConfig_AD_Last_Name] = AdUserProperty.sn;
            constantAdPropertyMap[UserConfig_AD_Manager] = AdUserProperty.manager;
            constantAdPropertyMap[UserConfig_AD_Mobile_Phone] = AdUserProperty.mobile;
            constantAdPropertyMap[UserConfig_AD_Notes] = AdUserProperty.info;
            constantAdPropertyMap[UserConfig_AD_Office] = AdUserProperty.physicalDeliveryOfficeName;
            // Keyed by the text "UserConfig_AD_SamAccountName", so only that text, not the field
            // name, finds this entry.
            constantAdPropertyMap[UserConfig_AD_Sam_Account_Name] = AdUserProperty.sAMAccountName;
            constantAdPropertyMap[UserConfig_AD_State] = AdUserProperty.st;
            constantAdPropertyMap[UserConfig_AD_Street] = AdUserProperty.street;
            constantAdPropertyMap[UserConfig_AD_Title] = AdUserProperty.title;
            constantAdPropertyMap[UserConfig_AD_userPrincipalName] = AdUserProperty.userPrincipalName;
            constantAdPropertyMap[UserConfig_AD_UserProfilePath] = AdUserProperty.profilePath;
            constantAdPropertyMap[UserConfig_AD_Webpage] = AdUserProperty.wWWHomePage;
            // A new AD key needs its own assignment in this method, or convertToAdProperty returns
            // AdUserProperty.NOT_VALID for it.
            constantAdPropertyMap[UserConfig_AD_Zip] = AdUserProperty.postalCode;
            
        }

        /// <summary>
        /// Maps a key text to its AdUserProperty. A call that finds the map empty fills it, and
        /// calls after that only look up. Example: "UserConfig_AD_Zip" returns
        /// AdUserProperty.postalCode, while "UserConfig_AD_Fax", which has no entry, returns
        /// AdUserProperty.NOT_VALID instead of throwing, so callers must test for that value.
        /// </summary>
        public static AdUserProperty convertToAdProperty(string constName)
        {
            // Filling depends only on the map being empty: if other code adds any entry first, the
            // count is no longer zero and the standard entries are never loaded, so such code must
            // call this method before adding.
            if(constantAdPropertyMap.Count == 0)
            {
                initConstantAdPropertyMap();
            }

            // ContainsKey and then the indexer perform two binary searches; a null constName makes
            // ContainsKey throw ArgumentNullException instead of reaching the NOT_VALID fallback.
            if(constantAdPropertyMap.ContainsKey(constName))
            {
                return constantAdPropertyMap[constName];
            }

            // Every text outside the map ends here, including texts that differ from a mapped key
            // only in case.
            return AdUserProperty.NOT_VALID;
        }

        /// <summary>
        /// Enable-flag keys are writable statics; their texts differ from the processor display
        /// names near the top, e.g. "IsLyncEnabled" versus "Lync".
        /// </summary>
        public static string IsActiveDirectoryEnabled = "IsActiveDirectoryEnabled";
        public static string IsExchange2007Enabled = "IsExchange2007Enabled";
        public static string IsExchange2010Enabled = "IsExchange2010Enabled";
        public static string IsLyncEnabled = "IsLyncEnabled";
        public static string IsSalesForceEnabled = "IsSalesForceEnabled";
        public static string IsWebExEnabled = "IsWebExEnabled";
        public static string IsAdobeConnectEnabled = "IsAdobeConnectEnabled";
        public static string IsGoogleEnabled = "IsGoogleEnabled";
        /// <summary>
        /// Access-control texts differ from their field names: ACCESS_CONTROL_LIST is "ACLIST" and
        /// ACCESS_CONTROL_ALLOW_DENY is "PERMISSION_ALLOW"; only these short texts reach a compare.
        /// </summary>
        public static string ACCESS_CONTROL_LIST = "ACLIST";
        public static string ACCESS_CONTROL_ENTRY = "ACONTROL";
        public static string ACCESS_CONTROL_PERMISSION = "PERMISSION";
        public static string ACCESS_CONTROL_ROLE_ID = "ROLE_ID";
        public static string ACCESS_CONTROL_ALLOW_DENY = "PERMISSION_ALLOW";
        /// <summary>
        /// Container names are display texts with spaces; "All Templates", "Hire Templates" and
        /// "Term Templates" are three distinct strings.
        /// </summary>
        public static string ROOT_CONTAINER = "All Templates";
        public static string HIRE_CONTAINER = "Hire Templates";
        public static string TERM_CONTAINER = "Term Templates";

        //process
        public static string Account_Processor_Name = "Account_Processor_Name";
        /// <summary>
        /// The text differs from the field name; a lookup must use the exact text
        /// "Global_Conf_Enalbed_Systems".
        /// </summary>
        public static string GLOBAL_CONF_ENABLED_SYSTEMS = "Global_Conf_Enalbed_Systems";
        public static string GLOBAL_CONF_PROCESSOR = "Processor";
        public static string GLOBAL_CONF_ENABLED = "Enabled";
        public static string GLOBAL_CONF_NAME = "Name";
        public static string GLOBAL_CONF_PROCESSOR_CONFIG = "ProcessorConfig";
        /// <summary>
        /// SETTING_DomainAdmins holds "Domains", not its field name, while SETTING_Domain_Admin
        /// holds "DomainAdmin"; SETTING_Name and SETTING_Password share their texts with Name and
        /// Password elsewhere in the class.
        /// </summary>
        public static string SETTING_DomainAdmins = "Domains";
        public static string SETTING_Name = "Name";
        public static string SETTING_DomainController = "DomainController";
        public static string SETTING_Password = "Password";
        public static string SETTING_Domain = "Domain";
        public static string SETTING_Domain_Admin = "DomainAdmin";

        /// <summary>
        /// Only the key text for a license key setting; the constant holds no license.
        /// </summary>
        public static string EnvironmentConfig_LicenseKey = "EnvironmentConfig_LicenseKey";
        /// <summary>
        /// Template and Templates, Value and Values, Item, Itsystem and Itsystems are one-word
        /// texts; each singular-plural pair differs only by a trailing s.
        /// </summary>
        public static string ZHireData = "ZHireData";
        public static string Template = "Template";
        public static string Templates = "Templates";
        public static string Values = "Values";
        public static string Value = "Value";
        public static string Item = "Item";
        public static string Itsystems = "Itsystems";
        public static string Itsystem = "Itsystem";
        /// <summary>
        /// These keep the exact letters of their field names; HIDDEN_ITEMS and REQUIRED_ITEMS near
        /// the top are different strings.
        /// </summary>
        public static string UIHideSystems = "UIHideSystems";
        public static string UIRequierdSystems = "UIRequierdSystems";
        public static string UIHideSystem = "UIHideSystem";
        public static string UIRequierdSystem = "UIRequierdSystem";
        public static string OnPremisesCustomScript = "OnPremisesCustomScript";
        /// <summary>
        /// These EnvironmentConfig_ fields hold texts without that prefix, e.g.
        /// "GenerateUserSummary", and EnvironmentConfig_IncluideADUnixAttributes holds
        /// "IncludeUnixAttributes"; key text built from field names would not match.
        /// </summary>
        public static string EnvironmentConfig_GenerateUserSummary = "GenerateUserSummary";
        public static string EnvironmentConfig_AllowReuseSamAccount = "AllowReuseSamAccountName";
        public static string EnvironmentConfig_PreviewUserSummary = "PreviewUserSummary";
        public static string EnvironmentConfig_IncluideADUnixAttributes = "IncludeUnixAttributes";
        
        /// <summary>
        /// A bare key, distinct from every numbered extension attribute key.
        /// </summary>
        public static string EnvironmentConfig_ExtensionAttributes = "ExtensionAttributes";

        /// <summary>
        /// PasswordLength holds just "Length", while the four character-class keys repeat their
        /// field names.
        /// </summary>
        public static string PasswordPolicy = "PasswordPolicy";
        public static string PasswordLength = "Length";
        public static string PasswordLowerCaseRequired = "PasswordLowerCaseRequired";
        public static string PasswordUpperCaseRequired = "PasswordUpperCaseRequired";
        public static string PasswordNumbersRequired = "PasswordNumbersRequired";
        public static string PasswordSymbolsRequired = "PasswordSymbolsRequired";

        /// <summary>
        /// Version labels with a space; Exchange_2010_2013 holds the single text "Exchange
        /// 2010/2013/2016", so it equals neither Exchange_2010, Exchange_2013 nor Exchange_2016.
        /// </summary>
        public static string Exchange_2007 = "Exchange 2007";
        public static string Exchange_2010 = "Exchange 2010";
        public static string Exchange_2010_2013 = "Exchange 2010/2013/2016";
        /// <summary>
        /// The Microsoft Online Services Module for PowerShell (MSOnline); Office 365 steps check
        /// that it is installed before they import it.
        /// </summary>
        public static string MOSPSFile = @"C:\Windows\System32\WindowsPowerShell\v1.0\Modules\MSOnline\Microsoft.Online.Administration.Automation.PSModule.dll";

        public static string Exchange_2013 = "Exchange 2013";
        public static string Exchange_2016 = "Exchange 2016";

        /// <summary>
        /// Option words without spaces; "Custom" equals SalesForce_AliasFormat_Custom.
        /// </summary>
        public static string Lync_SIP_Address_type_FirstLastName = "FirstLastName";
        public static string Lync_SIP_Address_type_EmailAddress = "EmailAddress";
        public static string Lync_SIP_Address_type_UserPrincipalName = "UserPrincipalName";
        public static string Lync_SIP_Address_type_SamAccountName = "SamAccountName";
        public static string Lync_SIP_Address_type_Custom = "Custom";


        /// <summary>
        /// Display labels with spaces, slashes and hyphens, e.g. "PC-to-PC Only".
        /// Remote_Call_Control's text is a prefix of Remote_Call_Control_Only's, so a StartsWith
        /// test on the shorter also matches the longer.
        /// </summary>
        public static string Lync_Telephony_AudioVideo_DIsabled = "Audio/Video Disabled";
        public static string Lync_Telephony_PC_To_PC_only = "PC-to-PC Only";
        public static string Lync_Telephony_Enterprise_Voice = "Enterprise Voice";
        public static string Lync_Telephony_Remote_Call_Control = "Remote Call Control";
        public static string Lync_Telephony_Remote_Call_Control_Only = "Remote Call Control Only";


        //Exchange 2010 Ops
        public static string TasksExchange2010CancelMeetings = "TasksExchange2010CancelMeetings";
        /// <summary>
        /// Cancel-meetings flag and its message key; the move and disable keys below are separate
        /// task entries.
        /// </summary>
        public static string TasksExchange2010MeetingCancelationMessage = "TasksExchange2010MeetingCancelationMessage";

        /// <summary>
        /// One disable key per protocol; they differ from the Exchange MailboxFeature environment
        /// keys near the top.
        /// </summary>
        public static string TasksExchange2010MoveMailboxTo = "TasksExchange2010MoveMailboxTo";
        public static string TasksExchange2010DisableOutlookWebApp = "TasksExchange2010DisableOutlookWebApp";
        public static string TasksExchange2010DisableExchangeActiveSync = "TasksExchange2010DisableExchangeActiveSync";
        public static string TasksExchange2010DisableMAPI = "TasksExchange2010DisableMAPI";
        public static string TasksExchange2010DisablePOP3 = "TasksExchange2010DisablePOP3";
        public static string TasksExchange2010DisableIMAP4 = "TasksExchange2010DisableIMAP4";

        /// <summary>
        /// The unnumbered key is a prefix of all fifteen numbered ones, and the text ending in 1 is
        /// also a prefix of those ending in 10 to 15, so StartsWith tests on these keys match more
        /// than one key.
        /// </summary>
        public static string TasksExchange2010ExchangeCustomAttribute = "TasksExchange2010ExchangeCustomAttribute";
        public static string TasksExchange2010ExchangeCustomAttribute1 = "TasksExchange2010ExchangeCustomAttribute1";
        public static string TasksExchange2010ExchangeCustomAttribute2 = "TasksExchange2010ExchangeCustomAttribute2";
        public static string TasksExchange2010ExchangeCustomAttribute3 = "TasksExchange2010ExchangeCustomAttribute3";
        public static string TasksExchange2010ExchangeCustomAttribute4 = "TasksExchange2010ExchangeCustomAttribute4";
        public static string TasksExchange2010ExchangeCustomAttribute5 = "TasksExchange2010ExchangeCustomAttribute5";
        public static string TasksExchange2010ExchangeCustomAttribute6 = "TasksExchange2010ExchangeCustomAttribute6";
        public static string TasksExchange2010ExchangeCustomAttribute7 = "TasksExchange2010ExchangeCustomAttribute7";
        public static string TasksExchange2010ExchangeCustomAttribute8 = "TasksExchange2010ExchangeCustomAttribute8";
        public static string TasksExchange2010ExchangeCustomAttribute9 = "TasksExchange2010ExchangeCustomAttribute9";
        public static string TasksExchange2010ExchangeCustomAttribute10 = "TasksExchange2010ExchangeCustomAttribute10";
        public static string TasksExchange2010ExchangeCustomAttribute11 = "TasksExchange2010ExchangeCustomAttribute11";
        public static string TasksExchange2010ExchangeCustomAttribute12 = "TasksExchange2010ExchangeCustomAttribute12";
        public static string TasksExchange2010ExchangeCustomAttribute13 = "TasksExchange2010ExchangeCustomAttribute13";
        public static string TasksExchange2010ExchangeCustomAttribute14 = "TasksExchange2010ExchangeCustomAttribute14";
        public static string TasksExchange2010ExchangeCustomAttribute15 = "TasksExchange2010ExchangeCustomAttribute15";
        /// <summary>
        /// The PINExpired text extends the PIN text, as with the UserConfig_ExchangeUM_ pair.
        /// </summary>
        public static string TasksExchange2010ExchangeUMPIN = "TasksExchange2010ExchangeUMPIN";
        public static string TasksExchange2010ExchangeUMPINExpired = "TasksExchange2010ExchangeUMPINExpired";

        //Assign to Admin Roles
        public static string TaskscheckBoxCopyProfilePathto = "TaskscheckBoxCopyProfilePathto";
        /// <summary>
        /// Three keys for profile path tasks; the checkBox and textBox parts keep their capital B
        /// in the text.
        /// </summary>
        public static string TaskscheckBoxRemoveProfilePathto = "TaskscheckBoxRemoveProfilePathto";
        public static string TaskstextBoxCopyProfilePathto = "TaskstextBoxCopyProfilePathto";
        /// <summary>
        /// TasksCustomScriptRunAt is a different string from the
        /// UserConfig_Lync2010_PowerShellScriptRunat text.
        /// </summary>
        public static string TasksCustomScriptRunAt = "TasksCustomScriptRunAt";
        public static string TasksCustomScripts = "TasksCustomScripts";

        /// <summary>
        /// Each text repeats its field name letter for letter.
        /// </summary>
        public static string TasksExchangeRemoveMobiblePhonePartership = "TasksExchangeRemoveMobiblePhonePartership";
        public static string TasksExchangePerformaRemoteWipe = "TasksExchangePerformaRemoteWipe";

        public static string LOG_LEVEL = "LogLevel";

        /// <summary>
        /// Distinct from Script_Parameter_Type_SamAccountName and Script_Parameter_Type_Custom,
        /// which hold lower-case option words.
        /// </summary>
        public static string TasksScriptArgumentSAMACcount = "TasksScriptArgumentSAMACcount";
        public static string TasksScriptArgumentCustom = "TasksScriptArgumentCustom";

        /// <summary>
        /// Writable statics with the short EnvConfig prefix; the user ID, password and UPN suffix
        /// keys each have an EnvironmentConfig_Office365_ key with different text, so the two sets
        /// never share entries.
        /// </summary>
        public static string EnvConfigOffice365UserID                       = "EnvConfigOffice365UserID";
        public static string EnvConfigOffice365Password                     = "EnvConfigOffice365Password";
        public static string EnvConfigOffice365UPNsuffix                    = "EnvConfigOffice365UPNsuffix";
        public static string EnvConfigOffice365UPNMacro                     = "EnvConfigOffice365UPNMacro";
        public static string EnvConfigExchangeServer                        = "EnvConfigExchangeServer";
        /// <summary>
        /// Its text ends with "AccountSkuId", the full text of CACHED_Office365_SKU_ACCOUT_ID, so
        /// an EndsWith test on that cache key also matches this one.
        /// </summary>
        public static string EnvConfigOffice365AccountSkuId = "EnvConfigOffice365AccountSkuId";


        /// <summary>
        /// Office365 task keys; each text repeats its field name.
        /// </summary>
        public static string TaskConfigOffice365ResetPassword           = "TaskConfigOffice365ResetPassword";
        public static string TaskConfigOffice365RemoveLicense           = "TaskConfigOffice365RemoveLicense";
        public static string TaskConfigOffice365RemoveUser              = "TaskConfigOffice365RemoveUser";
        public static string TaskConfigOffice365HideUserFromGAL         = "TaskConfigOffice365HideUserFromGAL";
        public static string TaskConfigOffice365SharedMailbox           = "TaskConfigOffice365SharedMailbox";
        public static string TaskConfigOffice365ConvertToSharedMailbox  = "TaskConfigOffice365ConvertToSharedMailbox";
        public static string TaskConfigOffice365ChangeDLOwnerto         = "TaskConfigOffice365ChangeDLOwnerto";
        public static string TaskConfigOffice365SetCustomAttribute      = "TaskConfigOffice365SetCustomAttribute";
        public static string TaskConfigOffice365SetOOOto                = "TaskConfigOffice365SetOOOto";
        /// <summary>
        /// Two radio keys and one address key, each a separate entry.
        /// </summary>
        public static string TaskConfigOffice365ForwardEmailToManagerRadio    = "TaskConfigOffice365ForwardEmailToManagerRadio";
        public static string TaskConfigOffice365ForwardEmailToRadio    = "TaskConfigOffice365ForwardEmailToRadio";
        public static string TaskConfigOffice365ForwardEmailTo          = "TaskConfigOffice365ForwardEmailTo";
        public static string TaskConfigOffice365ClearOOO               = "TaskConfigOffice365ClearOOO";
        public static string TaskConfigOffice365RemoveCalendarItems     = "TaskConfigOffice365RemoveCalendarItems";
        /// <summary>
        /// Carries no Office365 segment though it sits among the Office365 task keys; its text is
        /// "TaskRemoveUserFromAllDLs".
        /// </summary>
        public static string TaskRemoveUserFromAllDLs                   = "TaskRemoveUserFromAllDLs";
        public static string TaskConfigOffice365GrantFullAccessPermissionTo = "TaskConfigOffice365GrantFullAccessPermissionTo";

        /// <summary>
        /// Writable statics distinct from the EnvironmentConfig_SalesForce_ consts;
        /// TaskConfigSalesForceUsername also differs from UserConfig_SalesForce_Username.
        /// </summary>
        public static string EnvConfigSalesForceAdminUser           = "EnvConfigSalesForceAdminUser";
        public static string EnvConfigSalesForceAdminPassword       = "EnvConfigSalesForceAdminPassword";
        public static string EnvConfigSalesForceSecurityToken       = "EnvConfigSalesForceSecurityToken";
        public static string TaskConfigSalesForceDisableUser        = "TaskConfigSalesForceDisableUser";
        public static string TaskConfigSalesForceUsername                   = "TaskConfigSalesForceUsername";

        /// <summary>
        /// Upper-case texts with underscores, each equal to its field name; SMTP_USER and
        /// SMTP_PASSWORD are key texts only.
        /// </summary>
        public static string SMTP = "SMTP";
        public static string SMTP_SERVER = "SMTP_SERVER";
        public static string SMTP_PORT = "SMTP_PORT";
        public static string SMTP_USE_SSL = "SMTP_USE_SSL";
        public static string SMTP_USE_CLOUD = "SMTP_USE_CLOUD";
        public static string INCLUDE_MANAGER = "INCLUDE_MANAGER";
        public static string SMTP_USER = "SMTP_USER";
        public static string SMTP_PASSWORD = "SMTP_PASSWORD";
        public static string SMTP_FROM = "SMTP_FROM";
        public static string SMTP_DEFAULT_EMAIL = "SMTP_DEFAULT_EMAIL";
        /// <summary>
        /// Texts differ from the field names: OAUTH_DATA is "OAuthSetting" and OAUTH_ADMIN_TENANT
        /// is "Tenant".
        /// </summary>
        public static string OAUTH_DATA = "OAuthSetting";
        public static string OAUTH_ADMIN_CONSENT = "AdminConsent";
        public static string OAUTH_ADMIN_TENANT = "Tenant";

        /// <summary>
        /// Many CACHED_ constants pair a plural text with a singular one, such as "OUS" with "OU";
        /// a plural and its singular differ only in their endings.
        /// </summary>
        public static string CACHE_DATA = "CACHE_DATA";
        public static string CACHED_OUS = "OUS";
        public static string CACHED_OU = "OU";
        public static string CACHED_UPNS = "UPNS";
        public static string CACHED_UPN = "UPN";
        public static string CACHED_OFFICES = "OFFICES";
        public static string CACHED_OFFICES365 = "OFFICES365";
        /// <summary>
        /// Single upper-case texts equal to their field names.
        /// </summary>
        public static string CACHED_OFFICE = "OFFICE";
        public static string CACHED_CITY = "CITY";
        public static string CACHED_STATE = "STATE";
        public static string CACHED_COUNTRY = "COUNTRY";
        public static string CACHED_STREET_ADDRESS = "STREET_ADDRESS";
        public static string CACHED_POSTALCODE = "POSTALCODE";
        public static string CACHED_COMPANIES = "COMPANIES";
        public static string CACHED_COMPANY = "COMPANY";
        public static string CACHED_DEPARTMENTS = "DEPARTMENTS";
        public static string CACHED_DEPARTMENT = "DEPARTMENT";
        public static string CACHED_DOMAINS = "DOMAINS";
        public static string CACHED_DOMAIN = "DOMAIN";
        /// <summary>
        /// Mixed-case texts "ExchangeConfig" and "LyncConfig", unlike the upper-case texts around
        /// them.
        /// </summary>
        public static string CACHED_EXCHANGE_CONFIG = "ExchangeConfig";
        public static string CACHED_LYNC_CONFIG = "LyncConfig";
        /// <summary>
        /// Texts mix cases: OFFICE365_DATA and the AD policy keys are upper case, while the
        /// mailbox, retention, UPN, custom attribute and SKU keys start with "Office365_"; a
        /// case-sensitive compare keeps the two prefixes apart.
        /// </summary>
        public static string CACHED_OFFICE365_DATA = "OFFICE365_DATA";
        public static string CACHED_Office365_AD_POLICIES = "OFFICE365_AD_POLICIES";
        public static string CACHED_Office365_AD_POLICY = "OFFICE365_AD_POLICY";
        public static string CACHED_Office365_MAILBOXES = "Office365_MAILBOXES";
        public static string CACHED_Office365_MAILBOX = "Office365_MAILBOX";
        public static string CACHED_Office365_RETION_POLICIES = "Office365_RETION_POLICIES";
        public static string CACHED_Office365_RETION_POLICY = "Office365_RETION_POLICY";
        public static string CACHED_Office365_UPNS = "Office365_UPNS";
        public static string CACHED_Office365_UPN = "Office365_UPN";
        public static string CACHED_Office365_CUSTOM_ATTRS = "Office365_CUSTOM_ATTRS";
        public static string CACHED_Office365_CUSTOM_ATTR = "Office365_CUSTOM_ATTR";
        public static string CACHED_Office365_SKUIDS = "Office365_SKUIDS";
        public static string CACHED_Office365_SKUID = "Office365_SKUID";
        /// <summary>
        /// SKU field keys hold plain mixed-case words such as "AccountSkuId" and "ActiveUnits"; the
        /// consumed-units key holds "ComsumedUnits", and a compare must use that exact text.
        /// </summary>
        public static string CACHED_Office365_SKU_ACCOUT_ID = "AccountSkuId";
        public static string CACHED_Office365_SKU_ACCOUT_USER = "AccountSkuUser";
        public static string CACHED_Office365_SKU_SERVICE_PLAN = "ServicePlan";
        public static string CACHED_Office365_SKU_ACTIVE_UNITS = "ActiveUnits";
        public static string CACHED_Office365_SKU_COMSUMED_UNITS = "ComsumedUnits";
        /// <summary>
        /// Their texts begin "AD_OU_", distinct from CACHED_OUS and LOV_OUS.
        /// </summary>
        public static string CACHE_AD_OU_LOVS = "AD_OU_LOVS";
        public static string CACHE_AD_OU_LOV = "AD_OU_LOV";
        public static string CACHE_DISCOVERY_MODE = "Discovery_Mode";
        /// <summary>
        /// CLOUD_PORT holds "HttpServerPort", which differs from its field name, and UID is a bare
        /// three-letter text.
        /// </summary>
        public static string CLOUD_DATA = "CloudData";
        public static string CLOUD_URL = "CloudURL";
        public static string CLOUD_PORT = "HttpServerPort";
        public static string UID = "UID";
        public static string CACHE_WEBEX_MEETING_TYPES = "WEBEX_MEETING_TYPES";

        /// <summary>
        /// The capital S sets these apart from the Cs-prefixed Lync list keys in the third part.
        /// </summary>
        public static string CSDialPlan = "CSDialPlan";
        public static string CSDialPlans = "CSDialPlans";

        /// <summary>
        /// GENERAL_Informarion holds display text with a space, "General Information", while
        /// GENERAL_Informarion_Shortname holds "General".
        /// </summary>
        public static string GENERAL_DisplayObjects = "DisplayObjects";
        public static string GENERAL_Template_Systems = "Template_Systems";
        public static string GENERAL_Systems = "Systems";
        public static string GENERAL_Informarion = "General Information";
        public static string GENERAL_Informarion_Shortname = "General";

        /// <summary>
        /// Data sync keys are short texts without a prefix, so several equal other groups' texts:
        /// DATA_SYNC_USER_NAME and DATA_SYNC_PASSWORD equal UserName and Password, and
        /// DATA_SYNC_JOB_SCHEDULED equals DYNAMIC_GROUPS_JOB_SCHEDULED.
        /// </summary>
        public static string DATA_SYNC_CONFIG = "DataSyncConfig";
        public static string DATA_SYNC_SOURCE_FILE = "DataSource";
        public static string DATA_SYNC_CSV_PRIMARY_COL = "CSVPrimaryCol";
        public static string DATA_SYNC_AD_PRIMARY_COL = "ADPrimaryAttrib";
        public static string DATA_SYNC_JOB_SCHEDULED = "JobScheduled";
        public static string DATA_SYNC_TASK_NAME = "TaskName";
        public static string DATA_SYNC_USER_NAME = "UserName";
        public static string DATA_SYNC_PASSWORD = "Password";
        /// <summary>
        /// "RunHour", "RunMinute" and "RunAmPm"; the dynamic groups AM/PM key holds "RunAMPM" and
        /// the AUTO_ ones "RunAtPM", so all three AM/PM texts are different strings.
        /// </summary>
        public static string DATA_SYNC_RUN_AT_HOUR = "RunHour";
        public static string DATA_SYNC_RUN_AT_MINUTE = "RunMinute";
        public static string DATA_SYNC_RUN_AMPM = "RunAmPm";
        public static string DATA_SYNC_CSV_COL_LIST = "CSVColumns";
        /// <summary>
        /// DATA_SYNC_CSV_COL and DATA_SYNC_IF_COL both hold "Column", as do
        /// AUTO_DEPROV_SOURCE_FILE_COLUMN and AUTO_PROV_SOURCE_FILE_COLUMN; all compare equal.
        /// </summary>
        public static string DATA_SYNC_CSV_COL = "Column";
        public static string DATA_SYNC_AD_ATTR_LIST = "ADAttributes";
        public static string DATA_SYNC_AD_ATTR = "Attribute";
        /// <summary>
        /// The IF keys and THEN keys each have a list text and a part text, e.g. "IFStatements" and
        /// "IFPart".
        /// </summary>
        public static string DATA_SYNC_RULES = "TranslationRules";
        public static string DATA_SYNC_RULE = "Rule";
        public static string DATA_SYNC_IFS = "IFStatements";
        public static string DATA_SYNC_IF_PART = "IFPart";
        public static string DATA_SYNC_IF_COL = "Column";
        public static string DATA_SYNC_IF_OPERATOR = "Operator";
        /// <summary>
        /// Holds "Value", equal to Value and to the AUTO_ condition value keys.
        /// </summary>
        public static string DATA_SYNC_IF_VALUE = "Value";
        public static string DATA_SYNC_THENS = "ThenStatements";
        public static string DATA_SYNC_THEN_PART = "ThenPart";
        public static string DATA_SYNC_THEN_AD_ATTRIBUTE = "ADAttribute";
        /// <summary>
        /// Upper-case words, distinct from the mixed-case "Value" of DATA_SYNC_IF_VALUE.
        /// </summary>
        public static string DATA_SYNC_THEN_AD_ATTRIBUTE_LDAP = "LDAP";
        public static string DATA_SYNC_THEN_AD_ATTRIBUTE_ADUC = "ADUC";
        public static string DATA_SYNC_THEN_AD_ATTRIBUTE_VALUE = "VALUE";
        public static string DATA_SYNC_RULE_SELECTOR = "SELECTOR";
        
        /// <summary>
        /// JobScheduled, RunHour, RunMinute, UserName and Password here equal the data sync texts,
        /// while the config keys "DynamicGroupsConfig" and "DataSyncConfig" differ.
        /// </summary>
        public static string DYNAMIC_GROUPS_JOB_SCHEDULED = "JobScheduled";
        public static string DYNAMIC_GROUPS_CONFIG = "DynamicGroupsConfig";
        public static string DYNAMIC_GROUPS_RUN_AT_HOUR = "RunHour";
        public static string DYNAMIC_GROUPS_RUN_AT_MINUTE = "RunMinute";
        public static string DYNAMIC_GROUPS_RUN_AT_AMPM = "RunAMPM";
        public static string DYNAMIC_GROUPS_USER_NAME = "UserName";
        public static string DYNAMIC_GROUPS_PASSWORD = "Password";
        /// <summary>
        /// Two parallel sets with _OS and _AD endings: OU location, name prefix, global and
        /// security keys, plus Dynamic_Groups_OS and Dynamic_Groups_AD; DIRECT and ALL_REPORTS
        /// carry neither ending.
        /// </summary>
        public static string DYNAMIC_GROUPS_OS = "Dynamic_Groups_OS";
        public static string DYNAMIC_GROUPS_DIRECT = "Direct";
        public static string DYNAMIC_GROUPS_ALL_REPORTS = "AllReports";
        public static string DYNAMIC_GROUPS_OU_LOCATION_OS = "OU_Location_OS";
        public static string DYNAMIC_GROUPS_NAME_PREFIX_OS = "Name_Prefix_OS";
        public static string DYNAMIC_GROUPS_GLOBAL_OS = "Global_OS";
        public static string DYNAMIC_GROUPS_SECURITY_OS = "Security_OS";
        public static string DYNAMIC_GROUPS_AD = "Dynamic_Groups_AD";
        /// <summary>
        /// Attribute texts such as "Office" and "Title"; DYNAMIC_GROUPS_TITLE equals the Title
        /// field further down, and EMPLOYEE_TYPE alone carries an ending, "Employee_Type_AD".
        /// </summary>
        public static string DYNAMIC_GROUPS_OFFICE = "Office";
        public static string DYNAMIC_GROUPS_DEPARTMENT = "Department";
        public static string DYNAMIC_GROUPS_TITLE = "Title";
        public static string DYNAMIC_GROUPS_COUNTRY = "Country";
        public static string DYNAMIC_GROUPS_EMPLOYEE_TYPE = "Employee_Type_AD";
        public static string DYNAMIC_GROUPS_COMPANY = "Company";
        public static string DYNAMIC_GROUPS_OU_LOCATION_AD = "OU_Location_AD";
        public static string DYNAMIC_GROUPS_NAME_PREFIX_AD = "Name_Prefix_AD";
        public static string DYNAMIC_GROUPS_GLOBAL_AD = "Global_AD";
        public static string DYNAMIC_GROUPS_SECURITY_AD = "Security_AD";

        /// <summary>
        /// RunAtHour, RunAtMinute and RunAtPM are the same texts as the auto-provisioning keys
        /// below; the run-as user key reads "Username" with a lower-case n.
        /// </summary>
        public static string AUTO_DEPROV_CONFIG = "AutoDeprovConfig";
        public static string AUTO_DEPROV_RUN_AT_HOUR = "RunAtHour";
        public static string AUTO_DEPROV_RUN_AT_MINUTE = "RunAtMinute";
        public static string AUTO_DEPROV_RUN_AT_PM = "RunAtPM";
        public static string AUTO_DEPROV_RUN_AS_USER_NAME = "Username";
        public static string AUTO_DEPROV_RUN_AS_USER_PASSWORD = "Password";
        public static string AUTO_DEPROV_TERM_DATE_COL = "TermDateCol";
        public static string AUTO_DEPROV_TERM_USERNAME_COL = "TermUserNameCol";
        public static string AUTO_DEPROV_SOURCE_FILE = "SourceFile";
        public static string AUTO_DEPROV_SOURCE_FILE_PATH = "Path";
        /// <summary>
        /// Same text as AUTO_PROV_SOURCE_FILE_TSV.
        /// </summary>
        public static string AUTO_DEPROV_SOURCE_FILE_TSV = "TSV";
        public static string AUTO_DEPROV_SOURCE_FILE_COLUMNS = "Columns";
        public static string AUTO_DEPROV_SOURCE_FILE_COLUMN = "Column";
        public static string AUTO_DEPROV_USERNAME_TYPE = "UserNameType";
        public static string AUTO_DEPROV_RULES = "Rules";
        public static string AUTO_DEPROV_RULE = "Rule";
        public static string AUTO_DEPROV_RULE_TEMPLATE = "Template";
        /// <summary>
        /// RULE_CONDITION and RULE_CONDITION_OP both hold "Condition", so they are one key text and
        /// cannot name two different entries in one dictionary.
        /// </summary>
        public static string AUTO_DEPROV_RULE_LOGIC_OP = "RuleLogic";
        public static string AUTO_DEPROV_RULE_CONDITIONS = "Conditions";
        public static string AUTO_DEPROV_RULE_CONDITION = "Condition";
        public static string AUTO_DEPROV_RULE_CONDITION_OP = "Condition";
        public static string AUTO_DEPROV_RULE_CONDITION_VALUE = "Value";
        /// <summary>
        /// Same texts as the auto-provisioning DefaultTemplate, Systems and System keys; Systems
        /// also equals GENERAL_Systems.
        /// </summary>
        public static string AUTO_DEPROV_DEFAULT_TEMPLATE = "DefaultTemplate";
        public static string AUTO_DEPROV_SYSTEMS = "Systems";
        public static string AUTO_DEPROV_SYSTEM = "System";

        /// <summary>
        /// Run-as keys all start with RunAs, so they do not equal the other user name and password
        /// texts.
        /// </summary>
        public static string RUN_AS_CONFIG = "RunAsConfig";
        public static string RUN_AS_ENABLED = "RunAsEnabled";
        public static string RUN_AS_DOMAIN = "RunAsDomain";
        public static string RUN_AS_USER = "RunAsUser";
        public static string RUN_AS_PASSWORD = "RunAsPassword";

        /// <summary>
        /// Many texts here, such as RunAtHour, SourceFile, Rules and DefaultTemplate, are identical
        /// to the deprovisioning ones; "AutoProvConfig" and "AutoDeprovConfig" differ.
        /// </summary>
        public static string AUTO_PROV_CONFIG = "AutoProvConfig";
        public static string AUTO_PROV_RUN_AT_HOUR = "RunAtHour";
        public static string AUTO_PROV_RUN_AT_MINUTE = "RunAtMinute";
        public static string AUTO_PROV_RUN_AT_PM = "RunAtPM";
        /// <summary>
        /// Macro format keys for duplicate user names and CNs, each with a text of its own.
        /// </summary>
        public static string AUTO_PROV_DUPLICATE_USERNAME_MACRO_FORMAT = "DuplicateUsernameMacroFormat";
        public static string AUTO_PROV_DUPLICATE_CN_MACRO_FORMAT = "DuplicateCNMacroFormat";
        public static string AUTO_PROV_RUN_AS_USER_NAME = "Username";
        public static string AUTO_PROV_RUN_AS_USER_PASSWORD = "Password";
        public static string AUTO_PROV_SOURCE_FILE = "SourceFile";
        public static string AUTO_PROV_SOURCE_FILE_PATH = "Path";
        public static string AUTO_PROV_SOURCE_FILE_TSV = "TSV";
        public static string AUTO_PROV_SOURCE_FILE_COLUMNS = "Columns";
        public static string AUTO_PROV_SOURCE_FILE_COLUMN = "Column";
        public static string AUTO_PROV_SOURCE_FILE_COLUMN_MAPS = "ColumnMaps";
        public static string AUTO_PROV_SOURCE_FILE_COLUMN_MAP = "ColumnMap";
        public static string AUTO_PROV_SOURCE_FILE_COLUMN_MAP_AD = "AdAttribute";
        public static string AUTO_PROV_RULES = "Rules";
        public static string AUTO_PROV_RULE = "Rule";
        public static string AUTO_PROV_RULE_TEMPLATE = "Template";
        public static string AUTO_PROV_RULE_LOGIC_OP = "RuleLogic";
        public static string AUTO_PROV_RULE_CONDITIONS = "Conditions";
        public static string AUTO_PROV_RULE_CONDITION = "Condition";
        /// <summary>
        /// As in the deprovisioning set, RULE_CONDITION and RULE_CONDITION_OP hold the same text.
        /// </summary>
        public static string AUTO_PROV_RULE_CONDITION_OP = "Condition";
        public static string AUTO_PROV_RULE_CONDITION_VALUE = "Value";
        public static string AUTO_PROV_DEFAULT_TEMPLATE = "DefaultTemplate";
        public static string AUTO_PROV_SYSTEMS = "Systems";
        public static string AUTO_PROV_SYSTEM = "System";
        /// <summary>
        /// Title equals DYNAMIC_GROUPS_TITLE; FirstName and LastName differ from the
        /// UserConfig_AD_First_Name and UserConfig_AD_Last_Name texts, so convertToAdProperty
        /// returns AdUserProperty.NOT_VALID for them.
        /// </summary>
        public static string FirstName = "FirstName";
        public static string LastName = "LastName";
        public static string Title = "Title";
        public static string DeskPhone = "DeskPhone";
        public static string MobilePhone = "MobilePhone";

        /// <summary>
        /// A list text, an item text and the "From" and "To" texts.
        /// </summary>
        public static string CUSTOM_MACRO_MAPS = "CustomMacroMaps";
        public static string CUSTOM_MACRO_MAP = "CustomMacroMap";
        public static string CUSTOM_MACRO_MAP_FROM = "From";
        public static string CUSTOM_MACRO_MAP_TO = "To";
    }

    public partial class IdentConstants
    {
        //=============== EXCHANGE ENVIRONMENT CONFIG ==========
        public static string ExchangeEnv = "ExchangeEnv";
        /// <summary>
        /// Bare texts without an Exchange prefix; ServerConfig differs from LyncServerConfig.
        /// </summary>
        public static string ServerConfig = "ServerConfig";
        public static string AdminUserName = "AdminUserName";
        public static string AdminUserPassword = "AdminUserPassword";

        /// <summary>
        /// AchiveDatabases and AchiveDatabase hold "Databases" and "Database", the same texts as
        /// the two keys above, so the mailbox and archive database keys compare equal.
        /// </summary>
        public static string Databases = "Databases";
        public static string Database = "Database";
        public static string AchiveDatabases = "Databases";
        public static string AchiveDatabase = "Database";

        /// <summary>
        /// Each policy list text pairs with an item text that differs only in its ending; the texts
        /// repeat the field names.
        /// </summary>
        public static string ActiveSyncMailboxPolicies = "ActiveSyncMailboxPolicies";
        public static string ActiveSyncMailboxPolicy = "ActiveSyncMailboxPolicy";
        public static string OwaPolicies = "OwaPolicies";
        public static string OwaPolicy = "OwaPolicy";
        public static string ManagedFolderMailboxPolicies = "ManagedFolderMailboxPolicies";
        public static string ManagedFolderMailboxPolicy = "ManagedFolderMailboxPolicy";
        public static string AddressBookPolicies = "AddressBookPolicies";
        public static string AddressBookPolicy = "AddressBookPolicy";
        public static string RetentionPolicies = "RetentionPolicies";
        public static string RetentionPolicy = "RetentionPolicy";
        public static string UMMailboxPolicies = "UMMailboxPolicies";
        public static string UMMailboxPolicy = "UMMailboxPolicy";

        /// <summary>
        /// Both texts keep the Exchnage letter order of their field names, so "ExchangeServerName"
        /// does not match either.
        /// </summary>
        public static string ExchnageServerNames = "ExchnageServerNames";
        public static string ExchnageServerName = "ExchnageServerName";

        //=============== LYNC ENVIRONMENT CONFIG ==========
        public static string LyncEnv = "LyncEnv";
        /// <summary>
        /// LyncServerConfig is distinct from ServerConfig above.
        /// </summary>
        public static string LyncServerConfig = "LyncServerConfig";

        public static string CsArchivingPolicies = "CsArchivingPolicies";
        public static string CsArchivingPolicy = "CsArchivingPolicy";
        public static string CsClientPolicies = "CsClientPolicies";
        public static string CsClientPolicy = "CsClientPolicy";
        public static string CsClientVersionPolicies = "CsClientVersionPolicies";
        public static string CsClientVersionPolicy = "CsClientVersionPolicy";
        public static string CsConferencingPolicies = "CsConferencingPolicies";
        public static string CsConferencingPolicy = "CsConferencingPolicy";
        /// <summary>
        /// The only list key in this Lync group without the Cs prefix.
        /// </summary>
        public static string RtcsopTrustedServers = "RtcsopTrustedServers";
        public static string RtcsopTrustedServer = "RtcsopTrustedServer";
        public static string CsLocationPolicies = "CsLocationPolicies";
        public static string CsLocationPolicy = "CsLocationPolicy";
        public static string CsPinPolicies = "CsPinPolicies";
        public static string CsPinPolicy = "CsPinPolicy";
        /// <summary>
        /// CsPool and CsSipDomain come before their plurals, the reverse of the pairs above;
        /// CsVoicePolicie holds "CsVoicePolicie".
        /// </summary>
        public static string CsPool = "CsPool";
        public static string CsPools = "CsPools";
        public static string CsSipDomain = "CsSipDomain";
        public static string CsSipDomains = "CsSipDomains";
        public static string CsVoicePolicie = "CsVoicePolicie";
        public static string CsVoicePolicy = "CsVoicePolicy";

        //============= AD DOMAIN ENV CONFIG ===========
        public static string AdDomainEnv = "AdDomainEnv";

        /// <summary>
        /// LOV_Values holds "Values", the same text as Values in the second part, while the other
        /// keys here start with LOV_.
        /// </summary>
        public static string LOV_List = "LOV_List";
        public static string LOV_Item = "LOV_Item";
        public static string LOV_Values = "Values";
        public static string LOV_Offices = "LOV_Offices";
        public static string LOV_Offices365 = "LOV_Offices365";
        public static string LOV_Office = "LOV_Office";
        /// <summary>
        /// The text is "LOV_OUs" with a lower-case s, unlike its field name.
        /// </summary>
        public static string LOV_OUS = "LOV_OUs";
        public static string LOV_OU = "LOV_OU";
        public static string LOV_Companies = "LOV_Companies";
        public static string LOV_Departments = "LOV_Departments";
        public static string LOV_TitleText = "LOV_TitleText";
        public static string LOV_Managers = "LOV_Managers";

        /// <summary>
        /// DomainConfigData holds "DomainConfig", not its field name; Group and Role are one-word
        /// texts.
        /// </summary>
        public static string DomainConfigRoleMap = "DomainConfigRoleMap";
        public static string DomainConfigData = "DomainConfig";
        public static string Group = "Group";
        public static string Role = "Role";

    }
}
