/*
 * Groups the inputs for provisioning one new user into public fields on a class with no methods:
 * which provisioning steps are switched on, directory account and contact details, mailbox
 * settings, chat and telephony settings, a custom script hook, and settings for two external
 * services. Callers fill the fields and read them back directly. The class does no validation,
 * defaulting or conversion, so each field keeps exactly the text or flag that was assigned to it.
 */
using System;
using System.Collections;

namespace ZTerm.AppCode
{
    public class NewHire
    {
        // Options
        public bool ADaccountChecked = false;
        /// <summary>
        /// These flags and ADaccountChecked above are the only fields with explicit initialisers. A
        /// newly constructed object therefore has every step flag off until a caller turns one on.
        /// </summary>
        public bool ExchangeMailboxChecked = false;
        public bool LyncAccountChecked = false;
        public bool RunCustomScriptChecked = false;
        public bool Office365AccountChecked = false;
        public bool SalesForceAccountChecked = false;
        public bool GenerateUserSummaryChecked = false;

        /// <summary>
        /// String fields without initialisers stay null until assigned, so code reading an unset
        /// field gets null, not an empty string.
        /// </summary>
        public string ADOU;
        public string UPNSuffix;
        public string DefaultPassword;
        /// <summary>
        /// Bools without an initialiser, like this one, default to false under C# rules.
        /// </summary>
        public bool MustchangePasswordAtNextLogon;
        /// <summary>
        /// The two domain-controller fields are independent strings, and nothing in the class keeps
        /// them consistent with each other.
        /// </summary>
        public string EnvironmentConfig_AD_DCselection;
        public string EnvironmentConfig_AD_DC;

        // User Information
        public string Office;
        public string Street;
        public string City;
        public string State;
        public string Zip;
        public string Country;
        /// <summary>
        /// This flag and the two after it default to false when unset.
        /// </summary>
        public bool AccountDisabled;
        public bool PasswordNeverExpires;
        public bool UserCannotChangePassword;

        public string Company;
        public string Department;
        /// <summary>
        /// Manager is plain text. The class holds no link to another account and does not check
        /// that the value names one.
        /// </summary>
        public string Manager;

        // Notes
        public string Notes;

        // Account Tab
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
        public string HomeFolderPathDrive;
        public string HomeFolderPathServer;
        /// <summary>
        /// Groups starts as null and is an untyped ArrayList. A caller must create it before adding
        /// to it, and each element comes back as object and needs a cast.
        /// </summary>
        public ArrayList Groups;
        public string HomeFolderPermission;

        public string Fax;
        public string IPPhone;
        public string ADPhotoPath;

        public string AD_UserProfilePath;
        /// <summary>
        /// The class does not tie this flag to AD_AccountExpiresValue, so any pairing of the two is
        /// up to the code that reads them.
        /// </summary>
        public bool AD_AccountExpiresIsSet;
        /// <summary>
        /// DateTime is a value type, so until it is assigned this field holds default(DateTime),
        /// which is DateTime.MinValue, not null.
        /// </summary>
        public DateTime AD_AccountExpiresValue;
        public string AD_UserProfilePathPermission;
        public string AD_UserProfileLogonScript;

        public string AD_RAS_Radio;
        public string AD_departmentNumber;
        public string AD_division;
        public string AD_employeeID;
        public string AD_employeeNumber;
        public string AD_employeeType;
        public string AD_Webpage;

        // Exchange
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

        public string MailboxFeatureOWA;
        public string MailboxFeatureAS;
        public string MailboxFeatureUM;
        public string MailboxFeatureMAPI;
        public string MailboxFeaturePOP3;
        public string MailboxFeatureIMAP4;

        /// <summary>
        /// HiddenfromGAL and DeliverMessagetobothforwarding default to false when unset.
        /// </summary>
        public bool HiddenfromGAL;
        public string GrantFullAccessPermissionTo;
        public string GrantSendAsPermissionTo;
        public string ForwardTo;
        public bool DeliverMessagetobothforwarding;
        public string CustomAttribute1;
        /// <summary>
        /// The quota and retention values are stored as strings. Their units and format are
        /// whatever the caller writes, and nothing here parses them.
        /// </summary>
        public string IssueWarningAt;
        public string ProhibitSendAt;
        public string ProhibitSendandReceiveAt;
        public string Keepdeleteditemsfor;

        public string AdditionalSMTPAddress;

        public string PrimarySMTPAddress;

        // Lync
        public string LyncFEserver;
        public string ConferencingPolicy;
        public string ExternalAccessPolicy;
        public string LyncTelephony;
        public string RegistrarPool;
        public string SipDomain;
        public string ArchivingPolicy;

        /// <summary>
        /// SipAddressType and CustomSIPAddress are stored separately, and the class does not choose
        /// between them.
        /// </summary>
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

        // Custom Script
        public string PowerShellScriptPath;
        public string ScriptArgument;
        public string CustomScriptRunAt;

        // OFFICE 365
        public string UserConfig_Office365_AccountSkuId;
        /// <summary>
        /// These connection values share the object with the per-user values below, and the class
        /// keeps nothing separating them.
        /// </summary>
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
        /// <summary>
        /// This field is separate from DefaultPassword above, and nothing copies one into the
        /// other.
        /// </summary>
        public string UserConfig_Office365_DefaultPassword;

        // Salesforce
        public string EnvironmentConfig_SalesForce_AdminUserName;
        public string EnvironmentConfig_SalesForce_AdminPassword;
        public string EnvironmentConfig_SalesForce_AdminSecurityToken;
        /// <summary>
        /// The format fields and the concrete values from UserConfig_SalesForce_Alias onward are
        /// independent. The class derives neither from the other.
        /// </summary>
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
        /// UserConfig_SalesForce_ActiveUser defaults to false if never assigned.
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
