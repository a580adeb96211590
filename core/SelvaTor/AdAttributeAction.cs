/*
 * Holds the shared types of the SelvaTor namespace: enums for directory attributes, target
 * systems, template data, comparison operators and per-field UI flags, two event delegates, and
 * interfaces for caches, access control, accounts and templates. None of it runs code or keeps
 * state; it fixes the names and numbers that other code passes around. ITemplate extends
 * ISecurable, so every template carries a list of IAccessControl entries, and ITemplateManager
 * reaches templates through general, hire and term root containers. Most enums take implicit
 * values from 0 in declaration order, so inserting or reordering members renumbers every later
 * member.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using log4net;

using System.Management.Automation;
namespace SelvaTor
{
 /// <summary>
 /// Implicit values are Replace 0, Append 1, Prepend 2 and Clear 3; because Replace is 0, a field
 /// of this type left unset acts as Replace.
 /// </summary>
 public enum AdAttributeAction
    {
        Replace,
        Append,
        Prepend,
        Clear
    }

    /// <summary>
    /// Values 0 to 3 in declaration order; GROUP_DATA is the value of an unset field.
    /// </summary>
    public enum AdDataType
    {
        GROUP_DATA,
        USER_DATA,
        OU_DATA,
        EXCHANGE_DATA
    }

    /// <summary>
    /// Follows the EventHandler shape with the sender first, but passes a plain string instead of
    /// an EventArgs object, so listeners get no structured data.
    /// </summary>
    public delegate void AdDataUpdateListener(object sender, string message);


    /// <summary>
    /// A cache of AdDomainConfig objects: getDomain finds one by configured name, FQDN and NetBIOS
    /// name, and the add-or-update methods write back either the whole domain or one part of it.
    /// </summary>
    public interface AdDomainCacheStore
    {
        /// <summary>
        /// return or create domain with the given configuration
        /// </summary>
        AdDomainConfig getDomain(
            string configuredName,
            string domainFQDN,
            string domainNetbiosName
            );

        /// <summary>
        /// Takes the whole AdDomainConfig; the four narrower methods below take the same type, so
        /// the object passed must already carry the data for the part being written.
        /// </summary>
        void addOrUpdateDomain(AdDomainConfig domain);

        void addOrUpdateDomainConfigData(AdDomainConfig domain);

        void addOrUpdateDomainGroups(AdDomainConfig domain);

        void addOrUpdateDomainOUs(AdDomainConfig domain);

        void addOrUpdateDomainUsers(AdDomainConfig domain);

        /// <summary>
        /// Removes by the AdDomainConfig object rather than by a name, so the caller needs the
        /// instance itself, for example one returned by getDomain.
        /// </summary>
        void deleteDomain(AdDomainConfig domain);

        /// <summary>
        /// Get user group names.
        /// </summary>
        IList<string> getUserGroups(
               AdDomainConfig userDomain,
               string sname,
               string upn);
    }

    /// <summary>
    /// Member names are spelled exactly like Active Directory attribute names such as
    /// sAMAccountName and userPrincipalName, so ToString() yields the attribute name; renaming a
    /// member changes that text.
    /// </summary>
    public enum AdUserProperty
    {
        cn,
        sAMAccountName,
        carLicense,
        c,
        co,
        countryCode,
        department,
        departmentNumber,
        description,
        displayName,
        division,
        employeeID,
        employeeNumber,
        employeeType,
        /// <summary>
        /// Numbering follows this text order, not the attribute number: extensionAttribute1 is 14,
        /// extensionAttribute10 is 15 and extensionAttribute2 is 21, so a value cannot be computed
        /// as a base plus N.
        /// </summary>
        extensionAttribute1,
        extensionAttribute10,
        extensionAttribute11,
        extensionAttribute12,
        extensionAttribute13,
        extensionAttribute14,
        extensionAttribute15,
        extensionAttribute2,
        extensionAttribute3,
        extensionAttribute4,
        extensionAttribute5,
        extensionAttribute6,
        extensionAttribute7,
        extensionAttribute8,
        extensionAttribute9,
        givenName,
        homeDirectory,
        homeDrive,
        homePhone,
        info,
        initials,
        ipPhone,
        l,
        mail,
        mailNickName,
        proxyAddresses,
        manager,
        memberOf,
        msExchHideFromAddressLists,
        pager,
        personalPager,
        personalTitle,
        physicalDeliveryOfficeName,
        postalAddress,
        postalCode,
        postOfficeBox,
        profilePath,
        roomNumber,
        sn,
        st,
        street,
        streetAddress,
        telephoneNumber,
        thumbnailPhoto,
        title,
        unixHomeDirectory,
        unixUserPassword,
        userPrincipalName,
        wWWHomePage,
        company,
        facsimileTelephoneNumber,
        gidNumber,
        loginShell,
        mobile,
        msSFU30Name,
        msSFU30NisDomain,
        scriptPath,
        uidNumber,
        msSFU30UidNumber,
        /// <summary>
        /// NOT_VALID follows the 73 attribute names, so its value is 73; adding a member above it
        /// raises that number.
        /// </summary>
        NOT_VALID
    }

    /// <summary>
    /// INTEGER 0 through JSON 3 in declaration order; INTEGER is the default.
    /// </summary>
    public enum CacheItemType
    {
        INTEGER,
        STRING,
        XML,
        JSON
    }


    /// <summary>
    /// Six values, Office 0 through Company 5; the declaration order fixes the numbers.
    /// </summary>
    public enum CheckedGroupName
    {
        Office,
        Department,
        Title,
        Country,
        EmployeeType,
        Company
    }

    /// <summary>
    /// AND is 0, so an unset ConditionLogic reads as AND.
    /// </summary>
    public enum ConditionLogic
    {
        AND,
        OR
    }

    /// <summary>
    /// AUTO is 0 and therefore the default value.
    /// </summary>
    public enum DiscoveryMode
    {
        AUTO,
        MANUAL
    }

    /// <summary>
    /// Besides load and save it has updateMailbox, whose four arguments are all strings; the
    /// compiler cannot catch swapped arguments, so keep the order name, email, upn, dn.
    /// </summary>
    public interface ExchangeCacheStore
    {
        void load();
        void save();
        void updateMailbox(string name, string email, string upn, string dn);
    }

    /// <summary>
    /// None is 2, not 0, so an unset value of this type reads as VoiceMail rather than None.
    /// </summary>
    public enum ExchangeUM_UMSMSNotificationOption
    {
        VoiceMail,
        VoiceMailAndMissedCalls,
        None
    }

    /// <summary>
    /// UNKNOWN is 2, while the default value 0 is Exchange_2007, so an unset version reads as
    /// Exchange_2007, not UNKNOWN.
    /// </summary>
    [Serializable]
    public enum ExchangeVersion
    {
        Exchange_2007,
        Exchange_2010,
        UNKNOWN
    }

    /// <summary>
    /// OrganizationStructure is 0 and the default.
    /// </summary>
    public enum GroupBase
    {
        OrganizationStructure,
        ADAttribute
    }

    /// <summary>
    /// Global 0 and Universal 1 are plain indexes, not the bit values of GroupTypeValues, so map
    /// them rather than cast: (GroupTypeValues)GroupScope.Universal is 1, which matches no
    /// GroupTypeValues member.
    /// </summary>
    public enum GroupScope
    {
        Global,
        Universal
    }


    /// <summary>
    /// Security 0 and Distribution 1; in groupType terms a distribution group is one without the
    /// SECURITY bit of GroupTypeValues.
    /// </summary>
    public enum GroupType
    {
        Security,
        Distribution
    }

    /// <summary>
    /// Bit values of the Active Directory groupType attribute, held as uint so 0x80000000 fits
    /// without a negative literal. They combine with OR: a universal security group is SECURITY |
    /// UNIVERSAL = 0x80000008. The directory stores groupType as a signed 32-bit integer, so that
    /// group reads back as -2147483640 and becomes 0x80000008 again only after an unchecked cast to
    /// uint.
    /// </summary>
    public enum GroupTypeValues : uint
    {
        GLOBAL = 0x00000002,
        DOMAIN_LOCAL = 0x00000004,
        UNIVERSAL = 0x00000008,
        SECURITY = 0x80000000
    }


    /// <summary>
    /// Progress is a plain int sent with a message; nothing in the type bounds the number, so
    /// caller and listener must agree on its range.
    /// </summary>
    public delegate void HireProgressHandler(object sender, int progress, string message);

    /// <summary>
    /// One access rule: a BralafenPermission paired with a BralafenRole and an Allowed flag;
    /// ISecurable keeps a list of these.
    /// </summary>
    public interface IAccessControl
    {
        BralafenPermission Permission
        {
            get;
            set;
        }

        BralafenRole Role
        {
            get;
            set;
        }

        bool Allowed
        {
            get;
            set;
        }
    }

    /// <summary>
    /// An account is itself a string-keyed dictionary of objects and also exposes getAccountData
    /// and setAccountData; the interface does not require the two routes to share storage.
    /// </summary>
    public interface IAccount : IDictionary<string, object>
    {
        string Name
        {
            get;
            set;
        }


        string PasswordEncrypted
        {
            get;
            set;
        }

        object getAccountData(string key);
        void setAccountData(string key, object value);
    }


    /// <summary>
    /// The access control list can be replaced whole through the property or changed one entry at a
    /// time; each add and delete has one overload taking an entry and one taking its three parts.
    /// </summary>
    public interface ISecurable
    {

        IList<IAccessControl> AccessControlList
        {
            get;
            set;
        }

        void addAccessControl(IAccessControl accessControl);
        void addAccessControl(BralafenPermission permission, 
            BralafenRole role, bool allow);
        void deleteAccessControl(IAccessControl accessControl);
        void deleteAccessControl(BralafenPermission permission,
            BralafenRole role, bool allow);

        /// <summary>
        /// Returns an IAccessControl for a permission and role pair, while checkPermission reduces
        /// the same pair to a bool; the interface leaves open what either gives when no entry
        /// matches.
        /// </summary>
        IAccessControl checkAccessControl(
            BralafenPermission perm, BralafenRole role);

        bool checkPermission(BralafenPermission perm, BralafenRole role);

    }


    /// <summary>
    /// Base members run from ALL 0 to ExchangeOnline 11 in order; every name after them is an alias
    /// set equal to an existing member, so it adds no new value.
    /// </summary>
    public enum ITSystem
    {
        /// <summary>
        /// ALL is 0, so an unset ITSystem reads as ALL.
        /// </summary>
        ALL,
        OnPremisesAD,
        OnPremisesExchange,
        OnPremisesExchangeUM,
        OnPremisesLync2010,
        OnPremiseFileOperations,
        OnPremisesCustomScript,
        CloudSalesForce,
        CloudOffice365,
        CloudWebEx,
        CloudGoogle,
        // Part of Office 365, never a system of its own: the hire window offers it as no script target.
        ExchangeOnline,
        // The same systems under the names the windows, settings and command lines use.
        All = ALL, AllSystems = ALL, GENERIC = ALL,
        /// <summary>
        /// Aliases compare equal to their base: ITSystem.AD == ITSystem.OnPremisesAD, both 1, and
        /// Lync and LYNC both parse without ignoreCase to the same member. When several names share
        /// a value, ToString() does not promise which name it returns, so a name written out may
        /// not match the one parsed in.
        /// </summary>
        AD = OnPremisesAD, ActiveDirectory = OnPremisesAD, ACTIVE_DIRECTORY = OnPremisesAD, Active_Directory = OnPremisesAD,
        /// <summary>
        /// O365Exchange and Exchange2010 resolve to OnPremisesExchange, value 2, not to
        /// ExchangeOnline, value 11; O365ExchangeUM likewise resolves to OnPremisesExchangeUM,
        /// value 3.
        /// </summary>
        Exchange = OnPremisesExchange, EXCHANGE = OnPremisesExchange, Exchange2010 = OnPremisesExchange, OUT_LOOK_CORP = OnPremisesExchange, O365Exchange = OnPremisesExchange,
        ExchangeUM = OnPremisesExchangeUM, UM = OnPremisesExchangeUM, O365ExchangeUM = OnPremisesExchangeUM,
        Lync = OnPremisesLync2010, LYNC = OnPremisesLync2010, Lync2010 = OnPremisesLync2010, LYNC2010 = OnPremisesLync2010, LyncServer2010 = OnPremisesLync2010, SkypeForBusiness = OnPremisesLync2010,
        File = OnPremiseFileOperations, FileOperation = OnPremiseFileOperations, FILEOPERATION = OnPremiseFileOperations, FileSystemOperation = OnPremiseFileOperations, File_Access = OnPremiseFileOperations,
        CustomScript = OnPremisesCustomScript, CUSTOM_SCRIPT = OnPremisesCustomScript, Script = OnPremisesCustomScript, Scripts = OnPremisesCustomScript,
        SalesForce = CloudSalesForce, Salesforce = CloudSalesForce, SaleForce = CloudSalesForce, SALESFORCE = CloudSalesForce, SALES_FORCE_CORP = CloudSalesForce,
        /// <summary>
        /// AzureAD, AZURE and EAzure all resolve to CloudOffice365, value 8.
        /// </summary>
        Office365 = CloudOffice365, OFFICE365 = CloudOffice365, Office_365 = CloudOffice365, AzureAD = CloudOffice365, AZURE = CloudOffice365, EAzure = CloudOffice365,
        WebEx = CloudWebEx, WEB_EX = CloudWebEx,
        Google = CloudGoogle, GOOGLE = CloudGoogle, GoogleAdminSDK = CloudGoogle
    }



    /// <summary>
    /// A template node: Id and ParentId link it by number, while getParentTemplate,
    /// setParentTemplate, getChildTemplates and addChildTemplate link it by object; the interface
    /// does not itself keep the two links in step.
    /// </summary>
    public interface ITemplate : ISecurable
    {
        int Id
        {
            get;
            set;
        }

        int ParentId
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        TemplateType TemplateType
        {
            get;
            set;
        }

        /// <summary>
        /// Template items are addressed by name; getTemplateItemValueAsString gives the named
        /// item's value as text.
        /// </summary>
        TemplateItem getTemplateItem(string name);
        string getTemplateItemValueAsString(string name);

        IEnumerable<string> getTemplateItemNames();
        IEnumerable<TemplateItem> getTemplateItems();

        void addTemplateItem(TemplateItem item);
        /// <summary>
        /// The system argument is a plain string, not ITSystem, so nothing here limits it to the
        /// ITSystem names; the three-argument overload below takes the same values without a
        /// description.
        /// </summary>
        void addTemplateItem(string name, string system, 
             object val,  string description);
        void addTemplateItem(string name, string system, object val);

        IList<ITemplate> getChildTemplates();

        void addChildTemplate(ITemplate tmpl);
        void setParentTemplate(ITemplate parent);

        ITemplate getParentTemplate();

        string ProcessorName
        {
            get;
            set;
        }

        string CretedBy
        {
            get;
            set;
        }

        string LastModifiedBy
        {
            get;
            set;
        }

        ITemplate getChildTemplate(string p);

        DateTime CreateTime
        {
            get;
            set;
        }

        DateTime LastModified
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Reaches templates through three roots (general, hire and term), looks hire and term
    /// templates up by name, and stores them through add, update and delete calls.
    /// </summary>
    public interface ITemplateManager
    {
        ITemplate getRootContainer();
        ITemplate getHireRootContainer();
        ITemplate getTermRootContainer();

        ITemplate getHireTemplate(string templateName);
        ITemplate getTermTemplate(string templateName);

        /// <summary>
        /// Two routes write a template: addOrUpdateTemplate, with or without a parent, and the pair
        /// addNewTemplate and updateTemplate below; deleteTemplate needs the TemplateType as well
        /// as the name.
        /// </summary>
        void addOrUpdateTemplate(ITemplate parent, ITemplate template);
        void addOrUpdateTemplate(ITemplate template);

        void deleteTemplate(string templateName, TemplateType typ);

        ITemplate[] getAllTemplates();


        void addNewTemplate(ITemplate parent, ITemplate template);
       
        void updateTemplate(ITemplate template);
    }


    /// <summary>
    /// Values come in pairs with the negation next: EQUAL 0 and NOT_EQUAL 1, CONTAIN 2 and
    /// NOT_CONTAIN 3, IS_EMPTY 4 and IS_NOT_EMPTY 5; BEGINS_WITH 6 and ENDS_WITH 7 have no negated
    /// forms.
    /// </summary>
    public enum Operators
    {
        EQUAL,
        NOT_EQUAL,
        CONTAIN,
        NOT_CONTAIN,
        IS_EMPTY,
        IS_NOT_EMPTY,
        BEGINS_WITH,
        ENDS_WITH
    }

    /// <summary>
    /// Explicit values start at 1, so no member is 0: default(TemplateDataType) matches no name,
    /// and Enum.IsDefined returns false for it.
    /// </summary>
    public enum TemplateDataType
    {
        STRING = 1,
        INTEGER = 2,
        BOOLEAN = 3,
        MULTIPLE_CHOICES = 4,
        SERIALIZABLE = 5,
        DATETIME = 6,
        MACRO = 7
    }



    /// <summary>
    /// HIRE 0, TERM 1, CONTAINER 2; HIRE is the default, and deleteTemplate in ITemplateManager
    /// takes one of these together with the name.
    /// </summary>
    public enum TemplateType
    {
        HIRE,
        TERM,
        CONTAINER
    }

    /// <summary>
    /// One member per UI field, numbered implicitly from 0, with ALL at 6 among the fields rather
    /// than at 0. Most names repeat in UIRequierdSystem but the numbers do not, so convert between
    /// the two by name, never by casting.
    /// </summary>
    public enum UIHideSystem
    {
        ADSelectGroup,
        ExchangeServer,
        ArchiveDatabase,
        ArchivePolicy,
        NewUserAD,
        UPNSuffix,
        ALL,
        DefaultPassword,    // 5.4.0
        ChangePassword,     // 5.4.0
        SamAccountName,     // 5.4.0
        DisplayNameFormat,  // 5.4.0
        CNFormat,           // 5.4.0
        UPNFormat,          // 5.4.0
        EmailFormat,        // 5.4.0
        AutoDiscovery,      // 5.4.0
        DomainController,   // 5.4.0
        ManagedFolder,      // 5.4.0 
        MailBoxDatabase,    // 5.4.0
        ActiveSyncPolicy,   // 5.4.0
        ExchagneActiveSyncPolicy, // 5.4.0
        ExchagneMailboxDatabase2007, // 5.4.0
        /// <summary>
        /// Here RetantionPolicy is 21 and ManagedFolderPolicy 22; UIRequierdSystem puts
        /// AddressBookPolicy at 22, so its ManagedFolderPolicy is 23.
        /// </summary>
        RetantionPolicy,        // 5.4.0
        ManagedFolderPolicy,    // 5.4.0
        OWAPolicy,              // 5.4.0
        LyncServer,             // 5.4.0
        RegistrarPool,          // 5.4.0
        ConferencingPolicy,     // 5.4.0
        SIPDomain,              // 5.4.0
        ExternalAccessPolicy,   // 5.4.0
        SIPAddress,             // 5.4.0
        Telephony,              // 5.4.0
        SIPAddressType,         // 5.4.0
        Office,                 // 5.4.0
        Street,                 // 5.4.0
        City,                   // 5.4.0
        State,                  // 5.4.0
        Zip,                    // 5.4.0
        Country,                // 5.4.0
        Fax,                    // 5.4.0
        IPPhone,                // 5.4.0
        AccountDisabled,        // 5.4.0
        Description,            // 5.4.0
        Company,                // 5.4.0
        Department,             // 5.4.0
        Manager,                // 5.4.0
        Notes,                  // 5.4.0
        PasswordExpired,        // 5.4.0
        LogonScript,            // 5.4.0
        ProfilePath,            // 5.4.0
        Access,                 // 5.4.0
        HomeFolderePath,        // 5.4.0
        AllowAccess,            // 5.4.0
        DenyAccess,             // 5.4.0
        ControlAccess,          // 5.4.0
        AccountExpiresOn,       // 5.4.0
        AccountExpiresAfter,    // 5.4.0
        DepartmentNumber,       // 5.4.0
        Division,               // 5.4.0
        EmployeeID,             // 5.4.0
        EmployeeNumber,         // 5.4.0
        EmployeeType,           // 5.4.0
        JPGPhoto,               // 5.4.0
        WebPage,                // 5.4.0
        AdditionalSMTP,         // 5.4.0
        OverirdeSMTP,           // 5.4.0
        HiddenGAL,              // 5.4.0
        DeliveryOptions,        // 5.4.0
        IssueWarning,           // 5.4.0
        ProhibitSend,           // 5.4.0
        KeepDeletedItem,        // 5.4.0
        ArchiveQuota,           // 5.4.0
        ArchiveWarning,         // 5.4.0
        ClientVersionPolicy,    // 5.4.0
        ClientPolicy,           // 5.4.0
        PINPolicy,              // 5.4.0
        DialPlan,               // 5.4.0
        LocationPolicy,         // 5.4.0
        ArchivingPolicy,        // 5.4.0
        VoicePolicy,            // 5.4.0
        LineURI,                // 5.4.0
        PrivateLine,            // 5.4.0
        LineURI2,               // 5.4.0
        Office365UserID,        // 5.4.0
        Office365Password,      // 5.4.0
        Office365UPNSuffix,     // 5.4.0
        Office365Provisioning,  // 5.4.0
        Office365UPNFormat,     // 5.4.0
        SalesForceUserName,     // 5.4.0
        SalesForcePassword,     // 5.4.0
        SalesForceSecurityToken,// 5.4.0
        ScriptPath,             // 5.4.0
        RunAt,                  // 5.4.0
        ScriptArgument,         // 5.4.0
        ScriptList,             // 5.4.0
        Office365Department,    // 5.4.0
        Office365Office,        // 5.4.0
        Office365Fax,           // 5.4.0
        Office365street,        // 5.4.0
        Office365City,          // 5.4.0
        Office365ZipPostalCode, // 5.4.0
        Office365StateProvince, // 5.4.0
        Office365Company,       // 5.4.0
        Office365AlernateEmailAddress, // 5.4.0
        Office365ForceChangePassword, //5.4.0
        Office365PasswordNeverExpires, // 5.4.0
        Office365DefaultPassword,       //5.4.0
        Office365Notes,                 // 5.4.0
        MSOLManager,                     // 5.4.0
        MSOLAdditionalSMTPAddress,      // 5.4.0
        MSOLActiveSyncPolicy,           // 5.4.0
        MSOLRetentionPolicy,             // 5.4.0
        MSOLForwardTo,                   // 5.4.0
        MSOLGrantSendOnBehalfTo,        // 5.4.0
        MSOLGrantMailboxPermissionTo,    // 5.4.0
        MSOLAccessRights,                 // 5.4.0
        MSOLArchiveMailBox,              // 5.4.0
        SelectOffice365Groups,          // 5.4.0
        License,                        // 5.4.0
        DisablePlans,                   // 5.4.0
        UsageLocation,                  // 5.4.0
        AliasFormat,                    // 5.4.0
        SFTEmailFormat,                  // 5.4.0
        UserNameFormat,                 // 5.4.0
        NickNameFormat,                 // 5.4.0
        PasswordSetting,                // 5.4.0      
        SFTEmployeeNumber,              // 5.4.0
        Alias,                          // 5.4.0
        SFTUserName,                    // 5.4.0
        SFTEmailAddress,                // 5.4.0
        NickName,                       // 5.4.0
        SFTDefaultPassword,             // 5.4.0
        PhoneExtension,                 // 5.4.0
        SFTCompany,                     // 5.4.0
        SFTDepartment,                  // 5.4.0
        SFTDivision,                    // 5.4.0
        SFTRole,                        // 5.4.0
        SFTProfile,                     // 5.4.0
        SFTFax,                         // 5.4.0
        SFTActiveUser,                  // 5.4.0
        EmailEncoding,                  // 5.4.0
        SFTStreet,                      // 5.4.0
        SFTCity,                        // 5.4.0
        SFTState,                       // 5.4.0
        SFTPostalCode,                  // 5.4.0
        SFTCountry,                     // 5.4.0
        SFTFedarationID,                // 5.4.0
        SFTTmeZone,                     // 5.4.0
        SFTLocale,                      // 5.4.0
        SFTLanguage,                    // 5.4.0 
        RemoteRoutingAddressFormat,     // 5.4.0
        ADNISDomain,                    // 5.4.0
        ADUID,                          // 5.4.0 
        ADLoginShell,                   // 5.4.0 
        ADHomeDirectory,                // 5.4.0
        ADPrimaryGroup,                 // 5.4.0
        ADExtensionAttribute1,          // 5.4.0
        ADExtensionAttribute2,          // 5.4.0
        ADExtensionAttribute3,          // 5.4.0
        ADExtensionAttribute4,          // 5.4.0
        ADExtensionAttribute5,          // 5.4.0
        ADExtensionAttribute6,          // 5.4.0
        ADExtensionAttribute7,          // 5.4.0
        ADExtensionAttribute8,          // 5.4.0
        ADExtensionAttribute9,          // 5.4.0
        ADExtensionAttribute10,         // 5.4.0
        ADExtensionAttribute11,         // 5.4.0
        ADExtensionAttribute12,         // 5.4.0
        ADExtensionAttribute13,         // 5.4.0
        ADExtensionAttribute14,         // 5.4.0
        ADExtensionAttribute15,         // 5.4.0
        SendOnBehalf,                   // 5.4.0
        FullAcessPermission,            // 5.4.0
        ProhibitSendandReceiveAt,       // 5.4.0
        ADCustomAttribute1,             // 5.4.0
        ADCustomAttribute2,             // 5.4.0
        ADCustomAttribute3,             // 5.4.0
        ADCustomAttribute4,             // 5.4.0
        ADCustomAttribute5,             // 5.4.0
        ADCustomAttribute6,             // 5.4.0
        ADCustomAttribute7,             // 5.4.0
        ADCustomAttribute8,             // 5.4.0
        ADCustomAttribute9,             // 5.4.0
        ADCustomAttribute10,            // 5.4.0
        ADCustomAttribute11,            // 5.4.0
        ADCustomAttribute12,            // 5.4.0
        ADCustomAttribute13,            // 5.4.0
        ADCustomAttribute14,            // 5.4.0
        ADCustomAttribute15,            // 5.4.0
        UnifiedExchangeUM,              // 5.4.0
        UnifiedUMMailboxPolicy,         // 5.4.0
        NotifyEmail,                    // 5.4.0
        PilotNumber,                    // 5.4.0
        UnifiedPIN,                     // 5.4.0
        UnifiedPINExpired,              // 5.4.0
        UnifiedExtension,               // 5.4.0
        SIPResourceIdentifier,        	// 5.4.0 // 003
        AirSyncNumber,                  // 5.4.0
        OperatorNumber,                 // 5.4.0
        UMSMSNNotificationOption, //5.4.0
        UnifiedFAXEnabled, //5.4.0
        PinlessAccessToVoiceMailEnabled, //5.4.0
        SubscriberAccessEnabled, //5.4.0
        TUIAccessToCalendarEnabled, //5.4.0
        PlayOnPhoneEnabled, //5.4.0
        AllowUMCallsFromNonUser, //5.4.0
        CallAnsweringRulesEnabled, //5.4.0
        AnonymousCallersCanLeaveMessages, //5.4.0
        AutomaticSpeechRecognitionEnbled, //5.4.0
        MissedCallNotificationEnbled, //5.4.3
        Office365DirSync, //5.4.3
        Office365ExchangeHybridServer, //5.4.3
        Office365DomainController, //5.4.3
        Office365HybridAttribute1, //5.4.3
        Office365HybridAttribute2, //5.4.3
        Office365HybridAttribute3, //5.4.3
        Office365HybridAttribute4, //5.4.3
        Office365HybridAttribute5, //5.4.3
        Office365HybridAttribute6, //5.4.3
        Office365HybridAttribute7, //5.4.3
        Office365HybridAttribute8, //5.4.3
        /// <summary>
        /// Last member, value 220, giving 221 members in all.
        /// </summary>
        Office365HybridAttribute9 //5.4.3

    }

    /// <summary>
    /// Same field names as UIHideSystem plus AddressBookPolicy and MSOLAddressBookPolicy, which
    /// shift later values up by one and then by two compared with UIHideSystem.
    /// </summary>
    public enum UIRequierdSystem
    {
        ADSelectGroup,          // 5.4.0
        ExchangeServer,         // 5.4.0
        ArchiveDatabase,        // 5.4.0
        ArchivePolicy,          // 5.4.0
        NewUserAD,              // 5.4.0
        UPNSuffix,              // 5.4.0
        ALL,                    // 5.4.0
        DefaultPassword,        // 5.4.0
        ChangePassword,         // 5.4.0
        SamAccountName,         // 5.4.0
        DisplayNameFormat,      // 5.4.0
        CNFormat,               // 5.4.0
        UPNFormat,              // 5.4.0
        EmailFormat,            // 5.4.0
        AutoDiscovery,          // 5.4.0
        DomainController,       // 5.4.0
        ManagedFolder,          // 5.4.0
        MailBoxDatabase,        // 5.4.0
        ActiveSyncPolicy,       // 5.4.0
        ExchagneActiveSyncPolicy, // 5.4.0
        ExchagneMailboxDatabase2007, // 5.4.0
        RetantionPolicy, // 5.4.0
        /// <summary>
        /// Absent from UIHideSystem; from here through MSOLRetentionPolicy each value is one higher
        /// than the same name there, for example MSOLRetentionPolicy is 111 here and 110 there.
        /// </summary>
        AddressBookPolicy, // 5.4.0
        ManagedFolderPolicy, // 5.4.0
        OWAPolicy, // 5.4.0
        LyncServer, // 5.4.0
        RegistrarPool, // 5.4.0
        ConferencingPolicy, // 5.4.0
        SIPDomain, // 5.4.0
        ExternalAccessPolicy, // 5.4.0
        SIPAddress, // 5.4.0
        Telephony, // 5.4.0
        SIPAddressType, // 5.4.0 
        Office, // 5.4.0
        Street, // 5.4.0
        City, // 5.4.0
        State, // 5.4.0
        Zip, // 5.4.0
        Country, // 5.4.0
        Fax, // 5.4.0
        IPPhone, // 5.4.0
        AccountDisabled, // 5.4.0
        Description, // 5.4.0
        Company, // 5.4.0
        Department, // 5.4.0
        Manager, // 5.4.0
        Notes, // 5.4.0
        PasswordExpired, // 5.4.0
        LogonScript, // 5.4.0
        ProfilePath, // 5.4.0
        Access, // 5.4.0
        HomeFolderePath, // 5.4.0
        AllowAccess, // 5.4.0
        DenyAccess, // 5.4.0
        ControlAccess, // 5.4.0
        AccountExpiresOn, // 5.4.0
        AccountExpiresAfter, // 5.4.0
        DepartmentNumber, // 5.4.0
        Division, // 5.4.0
        EmployeeID, // 5.4.0
        EmployeeNumber, // 5.4.0
        EmployeeType, // 5.4.0
        JPGPhoto, // 5.4.0
        WebPage, // 5.4.0
        AdditionalSMTP , // 5.4.0
        OverirdeSMTP, // 5.4.0 
        HiddenGAL, // 5.4.0
        DeliveryOptions, // 5.4.0
        IssueWarning, // 5.4.0
        ProhibitSend, // 5.4.0
        KeepDeletedItem, // 5.4.0
        ArchiveQuota, // 5.4.0
        ArchiveWarning, // 5.4.0
        ClientVersionPolicy, // 5.4.0
        ClientPolicy, // 5.4.0
        PINPolicy, // 5.4.0
        DialPlan, // 5.4.0
        LocationPolicy, // 5.4.0
        ArchivingPolicy, // 5.4.0
        VoicePolicy, // 5.4.0
        LineURI, // 5.4.0
        PrivateLine, // 5.4.0
        LineURI2, // 5.4.0
        Office365UserID, // 5.4.0
        Office365Password, // 5.4.0
        Office365UPNSuffix , // 5.4.0
        Office365Provisioning, // 5.4.0
        Office365UPNFormat, // 5.4.0
        SalesForceUserName, // 5.4.0
        SalesForcePassword, // 5.4.0
        SalesForceSecurityToken , // 5.4.0
        ScriptPath , // 5.4.0
        RunAt , // 5.4.0
        ScriptArgument, // 5.4.0
        ScriptList, // 5.4.0
        Office365Department, // 5.4.0
        Office365Office, // 5.4.0 
        Office365Fax, // 5.4.0
        Office365street, // 5.4.0
        Office365City, // 5.4.0
        Office365ZipPostalCode , // 5.4.0
        Office365StateProvince, // 5.4.0
        Office365Company , // 5.4.0
        Office365AlernateEmailAddress , // 5.4.0
        Office365ForceChangePassword, //5.4.0
        Office365PasswordNeverExpires , // 5.4.0
        Office365DefaultPassword , //5.4.0
        Office365Notes , // 5.4.0
        MSOLManager, // 5.4.0 
        MSOLAdditionalSMTPAddress , // 5.4.0
        MSOLActiveSyncPolicy, // 5.4.0
        MSOLRetentionPolicy, // 5.4.0
        /// <summary>
        /// Also absent from UIHideSystem; after it the gap is two, so MSOLForwardTo is 113 here and
        /// 111 there.
        /// </summary>
        MSOLAddressBookPolicy, // 5.4.0
        MSOLForwardTo, // 5.4.0
        MSOLGrantSendOnBehalfTo, // 5.4.0
        MSOLGrantMailboxPermissionTo, // 5.4.0
        MSOLAccessRights , // 5.4.0
        MSOLArchiveMailBox, // 5.4.0
        SelectOffice365Groups, // 5.4.0
        License, // 5.4.0
        DisablePlans, // 5.4.0
        UsageLocation, // 5.4.0
        AliasFormat , // 5.4.0
        SFTEmailFormat, // 5.4.0
        UserNameFormat, // 5.4.0
        NickNameFormat, // 5.4.0
        PasswordSetting  , // 5.4.0      
        SFTEmployeeNumber , // 5.4.0
        Alias, // 5.4.0
        SFTUserName, // 5.4.0
        SFTEmailAddress, // 5.4.0
        NickName , // 5.4.0
        SFTDefaultPassword, // 5.4.0
        PhoneExtension, // 5.4.0
        SFTCompany, // 5.4.0
        SFTDepartment, // 5.4.0
        SFTDivision, // 5.4.0
        SFTRole, // 5.4.0
        SFTProfile, // 5.4.0
        SFTFax, // 5.4.0 
        SFTActiveUser, // 5.4.0
        EmailEncoding, // 5.4.0
        SFTStreet, // 5.4.0
        SFTCity, // 5.4.0
        SFTState , // 5.4.0
        SFTPostalCode, // 5.4.0
        SFTCountry , // 5.4.0
        SFTFedarationID , // 5.4.0
        SFTTmeZone, // 5.4.0
        SFTLocale, // 5.4.0
        SFTLanguage, // 5.4.0 
        RemoteRoutingAddressFormat, // 5.4.0
        ADNISDomain , // 5.4.0
        ADUID, // 5.4.0  
        ADLoginShell, // 5.4.0  
        ADHomeDirectory, // 5.4.0 
        ADPrimaryGroup, // 5.4.0 
        ADExtensionAttribute1 , // 5.4.0 
        ADExtensionAttribute2, // 5.4.0 
        ADExtensionAttribute3, // 5.4.0 
        ADExtensionAttribute4, // 5.4.0 
        ADExtensionAttribute5, // 5.4.0 
        ADExtensionAttribute6, // 5.4.0 
        ADExtensionAttribute7, // 5.4.0 
        ADExtensionAttribute8, // 5.4.0 
        ADExtensionAttribute9, // 5.4.0 
        ADExtensionAttribute10, // 5.4.0 
        ADExtensionAttribute11, // 5.4.0 
        ADExtensionAttribute12, // 5.4.0 
        ADExtensionAttribute13, // 5.4.0 
        ADExtensionAttribute14, // 5.4.0 
        ADExtensionAttribute15, // 5.4.0 
        SendOnBehalf, // 5.4.0 
        FullAcessPermission, // 5.4.0 
        ProhibitSendandReceiveAt, // 5.4.0 
        ADCustomAttribute1, // 5.4.0 
        ADCustomAttribute2, // 5.4.0 
        ADCustomAttribute3, // 5.4.0 
        ADCustomAttribute4, // 5.4.0 
        ADCustomAttribute5, // 5.4.0 
        ADCustomAttribute6, // 5.4.0 
        ADCustomAttribute7, // 5.4.0 
        ADCustomAttribute8, // 5.4.0 
        ADCustomAttribute9, // 5.4.0 
        ADCustomAttribute10, // 5.4.0 
        ADCustomAttribute11, // 5.4.0 
        ADCustomAttribute12, // 5.4.0 
        ADCustomAttribute13, // 5.4.0 
        ADCustomAttribute14, // 5.4.0 
        ADCustomAttribute15, // 5.4.0 
        UnifiedExchangeUM , // 5.4.0
        UnifiedUMMailboxPolicy , // 5.4.0 
        NotifyEmail , // 5.4.0 
        PilotNumber , // 5.4.0 
        UnifiedPIN , // 5.4.0 
        UnifiedPINExpired, // 5.4.0
        UnifiedExtension, // 5.4.0
        SIPResourceIdentifier, // 5.4.0 // 003
        AirSyncNumber, // 5.4.0
        OperatorNumber, // 5.4.0
        UMSMSNNotificationOption, //5.4.0
        UnifiedFAXEnabled, //5.4.0
        PinlessAccessToVoiceMailEnabled, //5.4.0
        SubscriberAccessEnabled, //5.4.0
        TUIAccessToCalendarEnabled, //5.4.0
        PlayOnPhoneEnabled, //5.4.0
        AllowUMCallsFromNonUser, //5.4.0
        CallAnsweringRulesEnabled, //5.4.0
        AnonymousCallersCanLeaveMessages, //5.4.0
        AutomaticSpeechRecognitionEnbled, //5.4.0
        MissedCallNotificationEnbled, //5.4.3
        Office365DirSync, //5.4.3
        Office365ExchangeHybridServer, //5.4.3
        Office365DomainController, //5.4.3
        Office365HybridAttribute1, //5.4.3
        Office365HybridAttribute2, //5.4.3
        Office365HybridAttribute3, //5.4.3
        Office365HybridAttribute4, //5.4.3
        Office365HybridAttribute5, //5.4.3
        Office365HybridAttribute6, //5.4.3
        Office365HybridAttribute7, //5.4.3
        Office365HybridAttribute8, //5.4.3
        /// <summary>
        /// Last member, value 222, two above its UIHideSystem counterpart.
        /// </summary>
        Office365HybridAttribute9 //5.4.3
    }

    /// <summary>
    /// SUCCEDED is 0, so an unassigned result field reads as SUCCEDED, not FAILED or CANCELLED.
    /// </summary>
    public enum ZActionResult
    {
        SUCCEDED,
        FAILED,
        CANCELLED
    }


    /// <summary>
    /// READ_ONLY 0 and READ_WRITE 1 form the permission half of each IAccessControl entry, with
    /// READ_ONLY as the default.
    /// </summary>
    public enum BralafenPermission
    {
        READ_ONLY,
        READ_WRITE
    }

    /// <summary>
    /// Lower-case names match directory object class names, so ToString() gives the text for a
    /// filter: objectClass.organizationalUnit gives organizationalUnit. Renaming a member changes
    /// that text.
    /// </summary>
    public enum objectClass
    {
        user,
        group,
        organizationalUnit,
        computer
    }

    /// <summary>
    /// distinguishedName is 0 and so the default.
    /// </summary>
    public enum returnType
    {
        distinguishedName,
        ObjectGUID
    }
}
