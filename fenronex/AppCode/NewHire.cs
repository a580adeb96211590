/*
 * Holds every setting for provisioning one new user across Active Directory, an Exchange mailbox,
 * Lync, a custom PowerShell script, Office 365 and SalesForce, as one flat set of public fields.
 * It has no methods and no constructor, so a new instance starts with every string and the Groups
 * list null, every bool false and the expiry date at default(DateTime). Whatever fills an instance
 * must set each value a later step reads, and readers must allow for those defaults.
 */
using System;
using System.Collections;

namespace FenroNex.AppCode
{
    public class NewHire
    {
        /// <summary>
        /// One flag per provisioning step, seven in all counting the user summary; each starts
        /// false, so a step stays off unless something sets its flag.
        /// </summary>
        public bool ADaccountChecked;
        public bool ExchangeMailboxChecked;
        public bool LyncAccountChecked;
        public bool RunCustomScriptChecked;
        public bool Office365AccountChecked;
        public bool SalesForceAccountChecked;
        public bool GenerateUserSummaryChecked;
        /// <summary>
        /// ADOU and UPNSuffix are free strings; nothing here checks their format, so any validation
        /// of the target container or the suffix has to happen where they are filled or used.
        /// </summary>
        public string ADOU;
        public string UPNSuffix;
        /// <summary>
        /// DefaultPassword is held as a plain string next to the flag that asks for a change at
        /// next logon.
        /// </summary>
        public string DefaultPassword;
        public bool MustchangePasswordAtNextLogon;
        /// <summary>
        /// Two related strings for domain controller choice; both start null, and this class does
        /// not tie one to the other.
        /// </summary>
        public string EnvironmentConfig_AD_DCselection;
        public string EnvironmentConfig_AD_DC;
        public string Office;
        public string Street;
        public string City;
        public string State;
        public string Zip;
        public string Country;
        /// <summary>
        /// With defaults left alone, AccountDisabled, PasswordNeverExpires and
        /// UserCannotChangePassword all read false.
        /// </summary>
        public bool AccountDisabled;
        public bool PasswordNeverExpires;
        public bool UserCannotChangePassword;
        public string Company;
        public string Department;
        public string Manager;
        public string Notes;
        public string FirstName;
        public string Initials;
        public string LastName;
        public string SamAccountName;
        public string UPNname;
        public string CNname;
        public string DisplayName;
        public string Description;
        public string Title;
        public string DeskPhone;
        public string MobilePhone;
        /// <summary>
        /// The home folder is split into a drive string and a server string, with its permission
        /// kept further down as another string.
        /// </summary>
        public string HomeFolderPathDrive;
        public string HomeFolderPathServer;
        /// <summary>
        /// Groups is a non-generic ArrayList, so it accepts any object and readers must cast each
        /// element; it stays null until assigned, so code that enumerates it must check for null
        /// first.
        /// </summary>
        public ArrayList Groups;
        public string HomeFolderPermission;
        public string Fax;
        public string IPPhone;
        public string ADPhotoPath;
        public string AD_UserProfilePath;
        public string AD_UserProfileLogonScript;
        /// <summary>
        /// DateTime is a value type and cannot be null, so AD_AccountExpiresIsSet is what marks
        /// whether AD_AccountExpiresValue carries a chosen date; left unset the value is
        /// DateTime.MinValue.
        /// </summary>
        public bool   AD_AccountExpiresIsSet;
        public DateTime AD_AccountExpiresValue;
        public string AD_UserProfilePathPermission;
        public string AD_RAS_Radio;
        public string AD_departmentNumber;
        public string AD_division;
        public string AD_employeeID;
        public string AD_employeeNumber;
        public string AD_employeeType;
        public string AD_Webpage;
        /// <summary>
        /// ExchangeVersion is a plain string rather than an enum, so any choice between the 2007
        /// and 2010 field groups below rests on its exact text.
        /// </summary>
        public string ExchangeVersion;
        public string Exchange2007MailboxDatabase;
        public string Exchange2007ManagedFolderPolicy;
        public string Exchange2007ActiveSyncPolicy;
        public string Exchange2010Server;
        public string Exchange2010MailboxDatabase;
        public string Exchange2010ArchiveDatabase;
        public string Exchange2010RetentionPolicy;
        public string Exchange2010ActiveSyncPolicy;
        public string Exchange2010ManagedFolderPolicy;
        /// <summary>
        /// Mailbox protocol features are strings rather than bools, so each can carry more than an
        /// on/off state, and null when never set.
        /// </summary>
        public string MailboxFeatureOWA;
        public string MailboxFeatureAS;
        public string MailboxFeatureUM;
        public string MailboxFeatureMAPI;
        public string MailboxFeaturePOP3;
        public string MailboxFeatureIMAP4;
        public bool HiddenfromGAL;
        public string GrantFullAccessPermissionTo;
        public string GrantSendAsPermissionTo;
        public string ForwardTo;
        public bool DeliverMessagetobothforwarding;
        /// <summary>
        /// Fifteen numbered custom attribute strings, all null until set.
        /// </summary>
        public string CustomAttribute1;
        public string CustomAttribute2;
        public string CustomAttribute3;
        public string CustomAttribute4;
        public string CustomAttribute5;
        public string CustomAttribute6;
        public string CustomAttribute7;
        public string CustomAttribute8;
        public string CustomAttribute9;
        public string CustomAttribute10;
        public string CustomAttribute11;
        public string CustomAttribute12;
        public string CustomAttribute13;
        public string CustomAttribute14;
        public string CustomAttribute15;
        /// <summary>
        /// Quota and retention values are kept as text, so units and parsing are left to whatever
        /// reads them.
        /// </summary>
        public string IssueWarningAt;
        public string ProhibitSendAt;
        public string ProhibitSendandReceiveAt;
        public string ExchangeArchiveQuota;
        public string ExchangeArchiveWarningQuota;
        public string Keepdeleteditemsfor;
        public string AdditionalSMTPAddress;
        public string PrimarySMTPAddress;
        /// <summary>
        /// ExchangeUM_Enabled is the unified messaging switch and the fields after it describe the
        /// mailbox's UM behaviour; the PIN is kept as a string.
        /// </summary>
        public bool ExchangeUM_Enabled;
        public string ExchangeUM_MailboxPolicy;
        public string ExchangeUM_Extensions;
        public string ExchangeUM_NotifyEmail;
        public string ExchangeUM_PilotNumber;
        public string ExchangeUM_PIN;
        public bool ExchangeUM_PINExpired;
        public string ExchangeUM_SIPResourceIdentifier;
        public string ExchangeUM_AirSyncNumbers;
        public bool ExchangeUM_AllowUMCallsFromNonUsers;
        public bool ExchangeUM_AnonymousCallersCanLeaveMessages;
        public bool ExchangeUM_AutomaticSpeechRecognitionEnabled;
        public bool ExchangeUM_CallAnsweringRulesEnabled;
        public bool ExchangeUM_FaxEnabled;
        public bool ExchangeUM_MissedCallNotificationEnabled;
        public string ExchangeUM_OperatorNumber;
        public bool ExchangeUM_PinlessAccessToVoiceMailEnabled;
        public bool ExchangeUM_PlayOnPhoneEnabled;
        public bool ExchangeUM_SubscriberAccessEnabled;
        public bool ExchangeUM_TUIAccessToCalendarEnabled;
        /// <summary>
        /// The SMS notification option uses its own type instead of a string.
        /// </summary>
        public ExchangeUM_UMSMSNotificationOption ExchangeUMSMSNotificationOption;
        /// <summary>
        /// Lync settings are all strings, including the SIP address type and a custom SIP address.
        /// </summary>
        public string LyncFEserver;
        public string ConferencingPolicy;
        public string ExternalAccessPolicy;
        public string LyncTelephony;
        public string RegistrarPool;
        public string SipDomain;
        public string ArchivingPolicy;
        public string SipAddressType;
        public string CustomSIPAddress;
        public string ClientVersionPolicy;
        public string PINPolicy;
        public string LocationPolicy;
        public string ClientPolicy;
        public string DialPlan;
        public string VoicePolicy;
        public string LineURI;
        public string LineServerURI;
        public string PrivateLine;
        /// <summary>
        /// Script path, argument and the point at which it runs are all strings.
        /// </summary>
        public string PowerShellScriptPath;
        public string ScriptArgument;
        public string CustomScriptRunAt;
        /// <summary>
        /// The UserConfig_Office365_ fields describe the cloud account and mailbox, while the
        /// EnvironmentConfig_Office365_ ones hold a UPN, a user ID and a password as plain strings.
        /// </summary>
        public string UserConfig_Office365_AccountSkuId;
        public string EnvironmentConfig_Office365_UPN;
        public string EnvironmentConfig_Office365_UserID;
        public string EnvironmentConfig_Office365_PW;
        public string UserConfig_Office365_Department;
        public string UserConfig_Office365_Office;
        public string UserConfig_Office365_Fax;
        public string UserConfig_Office365_Street;
        public string UserConfig_Office365_City;
        public string UserConfig_Office365_Zip;
        public string UserConfig_Office365_State;
        public string UserConfig_Office365_UsageLocation;
        public string UserConfig_Office365_AlternateEmailAddress;
        public bool UserConfig_Office365_ForceChangePassword;
        public bool UserConfig_Office365_PasswordNeverExpires;
        public string UserConfig_Office365_ManagerUPN;
        public string UserConfig_Office365_AdditionalSMTPAddress;
        public string UserConfig_Office365_ActiveSyncPolicy;
        public string UserConfig_Office365_RententionPolicy;
        public string UserConfig_Office365_ForwardTo;
        public string UserConfig_Office365_GrantSendOnBehalfTo;
        public string UserConfig_Office365_GrantMailboxPermissionTo;
        public string UserConfig_Office365_AccessRights;
        public bool UserConfig_Office365_ArchiveMailbox;
        public string UserConfig_Office365_DefaultPassword;
        /// <summary>
        /// Read by the Office 365 processor; the window sets none of them, so a hire takes the
        /// full (cloud account) provisioning path.
        /// </summary>
        public string UserConfig_Office365_Provisioning_Mode;
        /// <summary>
        /// Sync and hybrid server names sit beside the provisioning mode above and, like it,
        /// default to null.
        /// </summary>
        public string UserConfig_Office365_Sync_Server;
        public string UserConfig_Office365_Hybrid_Server;
        public string UserConfig_Office365_AccountUPN;
        /// <summary>
        /// SalesForce admin name, password and security token are plain strings; the
        /// UserConfig_SalesForce_ fields after them describe the user record, with the Format
        /// fields listed apart from the concrete Alias, Email, Username and CommunityNickname
        /// values.
        /// </summary>
        public string EnvironmentConfig_SalesForce_AdminUserName;
        public string EnvironmentConfig_SalesForce_AdminPassword;
        public string EnvironmentConfig_SalesForce_AdminSecurityToken;
        public string UserConfig_SalesForce_AliasFormat;
        public string UserConfig_SalesForce_EmailFormat;
        public string UserConfig_SalesForce_UsernameFormat;
        public string UserConfig_SalesForce_CommunityNicknameFormat;
        public string UserConfig_SalesForce_PasswordSetting;
        public string UserConfig_SalesForce_Alias;
        public string UserConfig_SalesForce_Email;
        public string UserConfig_SalesForce_Username;
        public string UserConfig_SalesForce_CommunityNickname;
        public string UserConfig_SalesForce_Password;
        public string UserConfig_SalesForce_EmployeeNumber;
        public string UserConfig_SalesForce_PhoneExtension;
        public string UserConfig_SalesForce_Company;
        public string UserConfig_SalesForce_Department;
        public string UserConfig_SalesForce_Division;
        public string UserConfig_SalesForce_Role;
        public string UserConfig_SalesForce_Profile;
        public string UserConfig_SalesForce_EmailEncoding;
        public string UserConfig_SalesForce_CallCenter;
        public string UserConfig_SalesForce_Fax;
        /// <summary>
        /// ActiveUser is the only bool in the SalesForce group and reads false unless set.
        /// </summary>
        public bool UserConfig_SalesForce_ActiveUser;
        public string UserConfig_SalesForce_Street;
        public string UserConfig_SalesForce_City;
        public string UserConfig_SalesForce_State;
        public string UserConfig_SalesForce_Zip;
        public string UserConfig_SalesForce_Country;
        public string UserConfig_SalesForce_FederationID;
        public string UserConfig_SalesForce_TimeZone;
        public string UserConfig_SalesForce_Locale;
        public string UserConfig_SalesForce_Language;
    }
}
