/*
 * Builds one process-wide table that maps UIHideSystem values to UIHideSystemInfo objects, each
 * made from the same enum value plus a text string, and serves lookups from it. getInstance
 * creates the single manager on its first call, and the private constructor fills the whole table
 * in that one run. No method here adds or removes entries after that, so the set of keys stays as
 * built. getUIHideInfo returns one entry by key, and getAllUIHideInfo returns every entry in the
 * numeric order of the enum keys, because the table is a SortedList. The only way to reach the
 * table is through getInstance.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SelvaTor
{
    /// <summary>
    /// Callers cannot build this class themselves because its constructor is private. They reach it
    /// through getInstance and then call its two read methods on the returned object.
    /// </summary>
    public class UIHideSystemInfoManager
    {
        /// <summary>
        /// Holds the one manager for the process. It stays null until the first getInstance call
        /// and is not cleared or replaced anywhere in this class.
        /// </summary>
        private static UIHideSystemInfoManager s_instance;

        /// <summary>
        /// Returns the shared manager, creating it on first use. The first call pays for building
        /// the whole table. Every later call returns the same object without building again, so
        /// every caller reads the same entries.
        /// </summary>
        public static UIHideSystemInfoManager getInstance()
        {
            // The null check is what makes creation lazy. Without it, each call would build a
            // fresh manager and refill the table from scratch.
            if (s_instance == null)
            {
                // Assigning the field before returning means the next call sees a non-null value
                // and skips construction.
                s_instance = new UIHideSystemInfoManager();
            }
            return s_instance;
        }

        /// <summary>
        /// A SortedList keyed by the enum keeps its entries ordered by the enum's underlying
        /// numeric value, not by the order the assignments below are written. That order is what
        /// getAllUIHideInfo hands back. The field is initialized before the constructor body runs,
        /// so the map already exists, and is empty, when the first assignment happens.
        /// </summary>
        private IDictionary<UIHideSystem, UIHideSystemInfo> allSystemInfoMap = new SortedList<UIHideSystem, UIHideSystemInfo>();
        /// <summary>
        /// Fills the table with one entry per listed UIHideSystem member. Each entry is keyed by
        /// its enum value and built from that same value plus a text string. Each line uses the
        /// indexer rather than Add, so a key written twice would not throw. The later line would
        /// quietly replace the earlier entry, and only one would remain. When adding a member, pass
        /// the same enum value as both the key and the constructor's first argument, as every line
        /// here does.
        /// </summary>
        private UIHideSystemInfoManager()
        {
            // UIHideSystem.ALL is stored as an ordinary entry. Nothing in this class treats it
            // specially, so getAllUIHideInfo includes it among the others.
            // getUIHideInfo(UIHideSystem.ALL) returns this entry like any other key.
            allSystemInfoMap[UIHideSystem.ALL] = new UIHideSystemInfo(UIHideSystem.ALL, "All");
            // The position of a line in this list does not decide where its entry appears in
            // getAllUIHideInfo. For example, if Zip's underlying value were lower than City's,
            // Zip's entry would come first in Values even though it is written later here.
            allSystemInfoMap[UIHideSystem.ExchangeServer] = new UIHideSystemInfo(UIHideSystem.ExchangeServer, "Exchange Server");
            allSystemInfoMap[UIHideSystem.ADSelectGroup] = new UIHideSystemInfo(UIHideSystem.ADSelectGroup, "AD Select Group");
            allSystemInfoMap[UIHideSystem.ArchiveDatabase] = new UIHideSystemInfo(UIHideSystem.ArchiveDatabase, "Archive Database");
            allSystemInfoMap[UIHideSystem.ArchivePolicy] = new UIHideSystemInfo(UIHideSystem.ArchivePolicy, "Archive Policy");
            allSystemInfoMap[UIHideSystem.Access] = new UIHideSystemInfo(UIHideSystem.Access, "Access");
            allSystemInfoMap[UIHideSystem.AccountDisabled] = new UIHideSystemInfo(UIHideSystem.AccountDisabled, "Account Disabled");
            allSystemInfoMap[UIHideSystem.AccountExpiresAfter] = new UIHideSystemInfo(UIHideSystem.AccountExpiresAfter, "Account Expires After");
            allSystemInfoMap[UIHideSystem.AccountExpiresOn] = new UIHideSystemInfo(UIHideSystem.AccountExpiresOn, "Account Expires On");
            allSystemInfoMap[UIHideSystem.ActiveSyncPolicy] = new UIHideSystemInfo(UIHideSystem.ActiveSyncPolicy, "Active Sync Policy");
            allSystemInfoMap[UIHideSystem.AdditionalSMTP] = new UIHideSystemInfo(UIHideSystem.AdditionalSMTP, "Additional SMTP");
            allSystemInfoMap[UIHideSystem.AllowAccess] = new UIHideSystemInfo(UIHideSystem.AllowAccess, "Allow Access");
            allSystemInfoMap[UIHideSystem.ArchiveQuota] = new UIHideSystemInfo(UIHideSystem.ArchiveQuota, "Archive Quota");
            // ExchagneActiveSyncPolicy is a different key from ActiveSyncPolicy above, so both get
            // separate entries. Each must be looked up by its own key.
            allSystemInfoMap[UIHideSystem.ExchagneActiveSyncPolicy] = new UIHideSystemInfo(UIHideSystem.ExchagneActiveSyncPolicy, "Exchagne ActiveSync Policy");
            allSystemInfoMap[UIHideSystem.ArchiveWarning] = new UIHideSystemInfo(UIHideSystem.ArchiveWarning, "Archive Warning");
            allSystemInfoMap[UIHideSystem.ArchivingPolicy] = new UIHideSystemInfo(UIHideSystem.ArchivingPolicy, "Archiving Policy");
            allSystemInfoMap[UIHideSystem.AutoDiscovery] = new UIHideSystemInfo(UIHideSystem.AutoDiscovery, "Auto Discovery");
            allSystemInfoMap[UIHideSystem.ChangePassword] = new UIHideSystemInfo(UIHideSystem.ChangePassword, "Change Password");
            allSystemInfoMap[UIHideSystem.City] = new UIHideSystemInfo(UIHideSystem.City, "City");
            allSystemInfoMap[UIHideSystem.ClientPolicy] = new UIHideSystemInfo(UIHideSystem.ClientPolicy, "Client Policy");
            allSystemInfoMap[UIHideSystem.ClientVersionPolicy] = new UIHideSystemInfo(UIHideSystem.ClientVersionPolicy, "Client Version Policy");
            allSystemInfoMap[UIHideSystem.CNFormat] = new UIHideSystemInfo(UIHideSystem.CNFormat, "CN Format");
            allSystemInfoMap[UIHideSystem.Company] = new UIHideSystemInfo(UIHideSystem.Company, "Company");
            allSystemInfoMap[UIHideSystem.ConferencingPolicy] = new UIHideSystemInfo(UIHideSystem.ConferencingPolicy, "Conferencing Policy");
            allSystemInfoMap[UIHideSystem.ControlAccess] = new UIHideSystemInfo(UIHideSystem.ControlAccess, "Control Access");
            allSystemInfoMap[UIHideSystem.Country] = new UIHideSystemInfo(UIHideSystem.Country, "Country");
            // DefaultPassword here is distinct from Office365DefaultPassword and
            // SFTDefaultPassword further down. Each is its own key with its own text, and a lookup
            // by one never returns another's entry.
            allSystemInfoMap[UIHideSystem.DefaultPassword] = new UIHideSystemInfo(UIHideSystem.DefaultPassword, "Default Password");
            allSystemInfoMap[UIHideSystem.DeliveryOptions] = new UIHideSystemInfo(UIHideSystem.DeliveryOptions, "Delivery Options");
            allSystemInfoMap[UIHideSystem.DenyAccess] = new UIHideSystemInfo(UIHideSystem.DenyAccess, "Deny Access");
            allSystemInfoMap[UIHideSystem.Department] = new UIHideSystemInfo(UIHideSystem.Department, "Department");
            allSystemInfoMap[UIHideSystem.DepartmentNumber] = new UIHideSystemInfo(UIHideSystem.DepartmentNumber, "Department Number");
            allSystemInfoMap[UIHideSystem.Description] = new UIHideSystemInfo(UIHideSystem.Description, "Description");
            allSystemInfoMap[UIHideSystem.DialPlan] = new UIHideSystemInfo(UIHideSystem.DialPlan, "Dial Plan");
            allSystemInfoMap[UIHideSystem.DisplayNameFormat] = new UIHideSystemInfo(UIHideSystem.DisplayNameFormat, "Display Name Format");
            allSystemInfoMap[UIHideSystem.Division] = new UIHideSystemInfo(UIHideSystem.Division, "Division");
            allSystemInfoMap[UIHideSystem.DomainController] = new UIHideSystemInfo(UIHideSystem.DomainController, "Domain Controller");
            allSystemInfoMap[UIHideSystem.EmailFormat] = new UIHideSystemInfo(UIHideSystem.EmailFormat, "Email Format");
            allSystemInfoMap[UIHideSystem.EmployeeID] = new UIHideSystemInfo(UIHideSystem.EmployeeID, "Employee ID");
            allSystemInfoMap[UIHideSystem.EmployeeNumber] = new UIHideSystemInfo(UIHideSystem.EmployeeNumber, "Employee Number");
            allSystemInfoMap[UIHideSystem.EmployeeType] = new UIHideSystemInfo(UIHideSystem.EmployeeType, "Employee Type");
            allSystemInfoMap[UIHideSystem.ExternalAccessPolicy] = new UIHideSystemInfo(UIHideSystem.ExternalAccessPolicy, "External Access Policy");
            allSystemInfoMap[UIHideSystem.Fax] = new UIHideSystemInfo(UIHideSystem.Fax, "Fax");
            allSystemInfoMap[UIHideSystem.HiddenGAL] = new UIHideSystemInfo(UIHideSystem.HiddenGAL, "Hidden GAL");
            allSystemInfoMap[UIHideSystem.HomeFolderePath] = new UIHideSystemInfo(UIHideSystem.HomeFolderePath, "HomeFoldere Path");
            allSystemInfoMap[UIHideSystem.IPPhone] = new UIHideSystemInfo(UIHideSystem.IPPhone, "IP Phone");
            allSystemInfoMap[UIHideSystem.IssueWarning] = new UIHideSystemInfo(UIHideSystem.IssueWarning, "Issue Warning");
            allSystemInfoMap[UIHideSystem.JPGPhoto] = new UIHideSystemInfo(UIHideSystem.JPGPhoto, "JPG Photo");
            allSystemInfoMap[UIHideSystem.KeepDeletedItem] = new UIHideSystemInfo(UIHideSystem.KeepDeletedItem, "Keep Deleted Item");
            allSystemInfoMap[UIHideSystem.LineURI] = new UIHideSystemInfo(UIHideSystem.LineURI, "Line URI");
            allSystemInfoMap[UIHideSystem.LineURI2] = new UIHideSystemInfo(UIHideSystem.LineURI2, "Line URI2");
            allSystemInfoMap[UIHideSystem.LocationPolicy] = new UIHideSystemInfo(UIHideSystem.LocationPolicy, "Location Policy");
            allSystemInfoMap[UIHideSystem.LogonScript] = new UIHideSystemInfo(UIHideSystem.LogonScript, "Logon Script");
            allSystemInfoMap[UIHideSystem.LyncServer] = new UIHideSystemInfo(UIHideSystem.LyncServer, "Lync Server");
            // MailBoxDatabase and the next key, ExchagneMailboxDatabase2007, are separate enum
            // members, so the table holds two entries whose text differs only in the trailing
            // year.
            allSystemInfoMap[UIHideSystem.MailBoxDatabase] = new UIHideSystemInfo(UIHideSystem.MailBoxDatabase, "MailBox Database");
            allSystemInfoMap[UIHideSystem.ExchagneMailboxDatabase2007] = new UIHideSystemInfo(UIHideSystem.ExchagneMailboxDatabase2007, "MailBox Database 2007");
            allSystemInfoMap[UIHideSystem.ManagedFolder] = new UIHideSystemInfo(UIHideSystem.ManagedFolder, "Managed Folder");
            allSystemInfoMap[UIHideSystem.ManagedFolderPolicy] = new UIHideSystemInfo(UIHideSystem.ManagedFolderPolicy, "Managed Folder Policy");
            allSystemInfoMap[UIHideSystem.Manager] = new UIHideSystemInfo(UIHideSystem.Manager, "Manager");
            allSystemInfoMap[UIHideSystem.NewUserAD] = new UIHideSystemInfo(UIHideSystem.NewUserAD, "New User AD");
            allSystemInfoMap[UIHideSystem.Notes] = new UIHideSystemInfo(UIHideSystem.Notes, "Notes");
            allSystemInfoMap[UIHideSystem.Office] = new UIHideSystemInfo(UIHideSystem.Office, "Office");
            allSystemInfoMap[UIHideSystem.OverirdeSMTP] = new UIHideSystemInfo(UIHideSystem.OverirdeSMTP, "Overirde SMTP");
            allSystemInfoMap[UIHideSystem.OWAPolicy] = new UIHideSystemInfo(UIHideSystem.OWAPolicy, "OWA Policy");
            allSystemInfoMap[UIHideSystem.PasswordExpired] = new UIHideSystemInfo(UIHideSystem.PasswordExpired, "Password Expired");
            allSystemInfoMap[UIHideSystem.PINPolicy] = new UIHideSystemInfo(UIHideSystem.PINPolicy, "PIN Policy");
            allSystemInfoMap[UIHideSystem.PrivateLine] = new UIHideSystemInfo(UIHideSystem.PrivateLine, "Private Line");
            allSystemInfoMap[UIHideSystem.ProfilePath] = new UIHideSystemInfo(UIHideSystem.ProfilePath, "Profile Path");
            allSystemInfoMap[UIHideSystem.ProhibitSend] = new UIHideSystemInfo(UIHideSystem.ProhibitSend, "Prohibit Send");
            allSystemInfoMap[UIHideSystem.RegistrarPool] = new UIHideSystemInfo(UIHideSystem.RegistrarPool, "Registrar Pool");
            allSystemInfoMap[UIHideSystem.RetantionPolicy] = new UIHideSystemInfo(UIHideSystem.RetantionPolicy, "Retantion Policy");
            allSystemInfoMap[UIHideSystem.SamAccountName] = new UIHideSystemInfo(UIHideSystem.SamAccountName, "Sam Account Name");
            allSystemInfoMap[UIHideSystem.SIPAddress] = new UIHideSystemInfo(UIHideSystem.SIPAddress, "SIP Address");
            allSystemInfoMap[UIHideSystem.SIPAddressType] = new UIHideSystemInfo(UIHideSystem.SIPAddressType, "SIP Address Type");
            allSystemInfoMap[UIHideSystem.SIPDomain] = new UIHideSystemInfo(UIHideSystem.SIPDomain, "SIP Domain");
            allSystemInfoMap[UIHideSystem.State] = new UIHideSystemInfo(UIHideSystem.State, "State");
            allSystemInfoMap[UIHideSystem.Street] = new UIHideSystemInfo(UIHideSystem.Street, "Street");
            allSystemInfoMap[UIHideSystem.Telephony] = new UIHideSystemInfo(UIHideSystem.Telephony, "Telephony");
            allSystemInfoMap[UIHideSystem.UPNFormat] = new UIHideSystemInfo(UIHideSystem.UPNFormat, "UPN Format");
            allSystemInfoMap[UIHideSystem.UPNSuffix] = new UIHideSystemInfo(UIHideSystem.UPNSuffix, "UPN Suffix");
            allSystemInfoMap[UIHideSystem.VoicePolicy] = new UIHideSystemInfo(UIHideSystem.VoicePolicy, "Voice Policy");
            allSystemInfoMap[UIHideSystem.WebPage] = new UIHideSystemInfo(UIHideSystem.WebPage, "Web Page");
            // Everything from ALL down to this line forms one run of assignments. The blank line
            // that follows starts a new run but has no effect on ordering or storage, since the
            // SortedList orders every entry by key alone.
            allSystemInfoMap[UIHideSystem.Zip] = new UIHideSystemInfo(UIHideSystem.Zip, "Zip");

            // Office 365 account keys. They sit alongside the plain keys with similar names, such
            // as UPNSuffix and UPNFormat earlier, as separate entries.
            // getUIHideInfo(UIHideSystem.Office365UPNSuffix) returns the entry built here, not the
            // UPNSuffix one.
            allSystemInfoMap[UIHideSystem.Office365UserID] = new UIHideSystemInfo(UIHideSystem.Office365UserID, "Office 365 UserID");
            allSystemInfoMap[UIHideSystem.Office365Password] = new UIHideSystemInfo(UIHideSystem.Office365Password, "Office 365 Password");
            allSystemInfoMap[UIHideSystem.Office365UPNSuffix] = new UIHideSystemInfo(UIHideSystem.Office365UPNSuffix, "Office 365 UPNSuffix");
            allSystemInfoMap[UIHideSystem.Office365Provisioning] = new UIHideSystemInfo(UIHideSystem.Office365Provisioning, "Office 365 Provisioning");
            allSystemInfoMap[UIHideSystem.Office365UPNFormat] = new UIHideSystemInfo(UIHideSystem.Office365UPNFormat, "Office 365 UPNFormat");
            // The SalesForce keys follow the same pattern as every other line: the enum value is
            // repeated inside the constructor and paired with its own text.
            allSystemInfoMap[UIHideSystem.SalesForceUserName] = new UIHideSystemInfo(UIHideSystem.SalesForceUserName, "SalesForce UserName");
            allSystemInfoMap[UIHideSystem.SalesForcePassword] = new UIHideSystemInfo(UIHideSystem.SalesForcePassword, "SalesForce Password");
            allSystemInfoMap[UIHideSystem.SalesForceSecurityToken] = new UIHideSystemInfo(UIHideSystem.SalesForceSecurityToken, "SalesForce Security Token");

            // Script keys begin a new run. As with every entry, the indexer write means a later
            // duplicate of, say, ScriptPath would replace this entry rather than fail.
            allSystemInfoMap[UIHideSystem.ScriptPath] = new UIHideSystemInfo(UIHideSystem.ScriptPath, "Script Path");
            allSystemInfoMap[UIHideSystem.RunAt] = new UIHideSystemInfo(UIHideSystem.RunAt, "Run At");
            allSystemInfoMap[UIHideSystem.ScriptArgument] = new UIHideSystemInfo(UIHideSystem.ScriptArgument, "Script Argument");
            allSystemInfoMap[UIHideSystem.ScriptList] = new UIHideSystemInfo(UIHideSystem.ScriptList, "Script List");
            // A second run of Office 365 keys, covering address and profile fields. These are
            // distinct from the plain Department, Office, Fax, Street, City and Company keys set
            // earlier, which keep their own entries.
            allSystemInfoMap[UIHideSystem.Office365Department] = new UIHideSystemInfo(UIHideSystem.Office365Department, "Office 365 Department");
            allSystemInfoMap[UIHideSystem.Office365Office] = new UIHideSystemInfo(UIHideSystem.Office365Office, "Office 365 Office");
            allSystemInfoMap[UIHideSystem.Office365Fax] = new UIHideSystemInfo(UIHideSystem.Office365Fax, "Office 365 Fax");
            allSystemInfoMap[UIHideSystem.Office365street] = new UIHideSystemInfo(UIHideSystem.Office365street, "Office 365 street");
            allSystemInfoMap[UIHideSystem.Office365City] = new UIHideSystemInfo(UIHideSystem.Office365City, "Office 365 City");
            allSystemInfoMap[UIHideSystem.Office365ZipPostalCode] = new UIHideSystemInfo(UIHideSystem.Office365ZipPostalCode, "Office 365 ZipPostalCode");
            allSystemInfoMap[UIHideSystem.Office365StateProvince] = new UIHideSystemInfo(UIHideSystem.Office365StateProvince, "Office 365 StateProvince");
            allSystemInfoMap[UIHideSystem.Office365Company] = new UIHideSystemInfo(UIHideSystem.Office365Company, "Office 365 Company");
            allSystemInfoMap[UIHideSystem.Office365AlernateEmailAddress] = new UIHideSystemInfo(UIHideSystem.Office365AlernateEmailAddress, "Office 365 AlernateEmailAddress");
            allSystemInfoMap[UIHideSystem.Office365ForceChangePassword] = new UIHideSystemInfo(UIHideSystem.Office365ForceChangePassword, "Office 365 ForceChangePassword");
            allSystemInfoMap[UIHideSystem.Office365PasswordNeverExpires] = new UIHideSystemInfo(UIHideSystem.Office365PasswordNeverExpires, "Office 365 PasswordNeverExpires");
            allSystemInfoMap[UIHideSystem.Office365DefaultPassword] = new UIHideSystemInfo(UIHideSystem.Office365DefaultPassword, "Office 365 DefaultPassword");
            allSystemInfoMap[UIHideSystem.Office365Notes] = new UIHideSystemInfo(UIHideSystem.Office365Notes, "Office 365 Notes");
            // MSOL keys, each with text that keeps the MSOL prefix. MSOLActiveSyncPolicy and
            // MSOLRetentionPolicy are separate from ActiveSyncPolicy and RetantionPolicy above.
            allSystemInfoMap[UIHideSystem.MSOLManager] = new UIHideSystemInfo(UIHideSystem.MSOLManager, "MSOL Manager");
            allSystemInfoMap[UIHideSystem.MSOLAdditionalSMTPAddress] = new UIHideSystemInfo(UIHideSystem.MSOLAdditionalSMTPAddress, "MSOL AdditionalSMTPAddress");
            allSystemInfoMap[UIHideSystem.MSOLActiveSyncPolicy] = new UIHideSystemInfo(UIHideSystem.MSOLActiveSyncPolicy, "MSOL ActiveSyncPolicy");
            allSystemInfoMap[UIHideSystem.MSOLRetentionPolicy] = new UIHideSystemInfo(UIHideSystem.MSOLRetentionPolicy, "MSOL RetentionPolicy");
            allSystemInfoMap[UIHideSystem.MSOLForwardTo] = new UIHideSystemInfo(UIHideSystem.MSOLForwardTo, "MSOL ForwardTo");
            allSystemInfoMap[UIHideSystem.MSOLGrantSendOnBehalfTo] = new UIHideSystemInfo(UIHideSystem.MSOLGrantSendOnBehalfTo, "MSOL GrantSendOnBehalfTo");
            allSystemInfoMap[UIHideSystem.MSOLGrantMailboxPermissionTo] = new UIHideSystemInfo(UIHideSystem.MSOLGrantMailboxPermissionTo, "MSOL GrantMailboxPermissionTo");
            allSystemInfoMap[UIHideSystem.MSOLAccessRights] = new UIHideSystemInfo(UIHideSystem.MSOLAccessRights, "MSOL AccessRights");
            allSystemInfoMap[UIHideSystem.MSOLArchiveMailBox] = new UIHideSystemInfo(UIHideSystem.MSOLArchiveMailBox, "MSOL ArchiveMailBox");
            // These keys have no prefix in their names, but like every other line they are plain
            // entries. The map stores them no differently from those above.
            allSystemInfoMap[UIHideSystem.SelectOffice365Groups] = new UIHideSystemInfo(UIHideSystem.SelectOffice365Groups, "Select Office365 Groups");
            allSystemInfoMap[UIHideSystem.License] = new UIHideSystemInfo(UIHideSystem.License, "License");
            allSystemInfoMap[UIHideSystem.DisablePlans] = new UIHideSystemInfo(UIHideSystem.DisablePlans, "Disable Plans");
            allSystemInfoMap[UIHideSystem.UsageLocation] = new UIHideSystemInfo(UIHideSystem.UsageLocation, "Usage Location");

            // AliasFormat and the keys that follow are mostly the SFT group. SFTEmailFormat,
            // SFTEmployeeNumber and the other SFT keys are separate from EmailFormat,
            // EmployeeNumber and the rest set earlier, so each pair yields two entries.
            allSystemInfoMap[UIHideSystem.AliasFormat] = new UIHideSystemInfo(UIHideSystem.AliasFormat, "Alias Format");
            allSystemInfoMap[UIHideSystem.SFTEmailFormat] = new UIHideSystemInfo(UIHideSystem.SFTEmailFormat, "SFT EmailFormat");
            allSystemInfoMap[UIHideSystem.UserNameFormat] = new UIHideSystemInfo(UIHideSystem.UserNameFormat, "UserName Format");
            allSystemInfoMap[UIHideSystem.NickNameFormat] = new UIHideSystemInfo(UIHideSystem.NickNameFormat, "NickName Format");
            allSystemInfoMap[UIHideSystem.PasswordSetting] = new UIHideSystemInfo(UIHideSystem.PasswordSetting, "Password Setting");
            allSystemInfoMap[UIHideSystem.SFTEmployeeNumber] = new UIHideSystemInfo(UIHideSystem.SFTEmployeeNumber, "SFT EmployeeNumber");
            // Alias and NickName carry no SFT prefix, yet they are set inside this run. That
            // placement has no effect, because entries are keyed and ordered by enum value only.
            allSystemInfoMap[UIHideSystem.Alias] = new UIHideSystemInfo(UIHideSystem.Alias, "Alias");
            allSystemInfoMap[UIHideSystem.SFTUserName] = new UIHideSystemInfo(UIHideSystem.SFTUserName, "SFT UserName");
            allSystemInfoMap[UIHideSystem.SFTEmailAddress] = new UIHideSystemInfo(UIHideSystem.SFTEmailAddress, "SFT Email Address");
            allSystemInfoMap[UIHideSystem.NickName] = new UIHideSystemInfo(UIHideSystem.NickName, "NickName");
            allSystemInfoMap[UIHideSystem.SFTDefaultPassword] = new UIHideSystemInfo(UIHideSystem.SFTDefaultPassword, "SFT Default Password");
            allSystemInfoMap[UIHideSystem.PhoneExtension] = new UIHideSystemInfo(UIHideSystem.PhoneExtension, "Phone Extension");
            allSystemInfoMap[UIHideSystem.SFTCompany] = new UIHideSystemInfo(UIHideSystem.SFTCompany, "SFT Company");
            allSystemInfoMap[UIHideSystem.SFTDepartment] = new UIHideSystemInfo(UIHideSystem.SFTDepartment, "SFT Department");
            allSystemInfoMap[UIHideSystem.SFTDivision] = new UIHideSystemInfo(UIHideSystem.SFTDivision, "SFT Division");
            allSystemInfoMap[UIHideSystem.SFTRole] = new UIHideSystemInfo(UIHideSystem.SFTRole, "SFT Role");
            allSystemInfoMap[UIHideSystem.SFTProfile] = new UIHideSystemInfo(UIHideSystem.SFTProfile, "SFT Profile");
            allSystemInfoMap[UIHideSystem.SFTFax] = new UIHideSystemInfo(UIHideSystem.SFTFax, "SFT Fax");
            allSystemInfoMap[UIHideSystem.SFTActiveUser] = new UIHideSystemInfo(UIHideSystem.SFTActiveUser, "SFT ActiveUser");
            // EmailEncoding, like PhoneExtension above, is set within the SFT run without the
            // prefix. A lookup needs only the enum value, wherever the line appears.
            allSystemInfoMap[UIHideSystem.EmailEncoding] = new UIHideSystemInfo(UIHideSystem.EmailEncoding, "Email Encoding");
            allSystemInfoMap[UIHideSystem.SFTStreet] = new UIHideSystemInfo(UIHideSystem.SFTStreet, "SFT Street");
            allSystemInfoMap[UIHideSystem.SFTCity] = new UIHideSystemInfo(UIHideSystem.SFTCity, "SFT City");
            allSystemInfoMap[UIHideSystem.SFTState] = new UIHideSystemInfo(UIHideSystem.SFTState, "SFT State");
            allSystemInfoMap[UIHideSystem.SFTPostalCode] = new UIHideSystemInfo(UIHideSystem.SFTPostalCode, "SFT PostalCode");
            allSystemInfoMap[UIHideSystem.SFTCountry] = new UIHideSystemInfo(UIHideSystem.SFTCountry, "SFT Country");
            allSystemInfoMap[UIHideSystem.SFTFedarationID] = new UIHideSystemInfo(UIHideSystem.SFTFedarationID, "SFT FedarationID");
            allSystemInfoMap[UIHideSystem.SFTTmeZone] = new UIHideSystemInfo(UIHideSystem.SFTTmeZone, "SFT TmeZone");
            allSystemInfoMap[UIHideSystem.SFTLocale] = new UIHideSystemInfo(UIHideSystem.SFTLocale, "SFT Locale");
            allSystemInfoMap[UIHideSystem.SFTLanguage] = new UIHideSystemInfo(UIHideSystem.SFTLanguage, "SFT Language");
            // RemoteRoutingAddressFormat closes this run. Its entry is independent of EmailFormat
            // and the other format keys.
            allSystemInfoMap[UIHideSystem.RemoteRoutingAddressFormat] = new UIHideSystemInfo(UIHideSystem.RemoteRoutingAddressFormat, "Remote Routing Address Format");

            // In this run the keys start with AD but the text given to each entry drops that
            // prefix. The map checks only keys for uniqueness, so two entries could share the same
            // text without conflict. Only a repeated enum key would replace an entry.
            allSystemInfoMap[UIHideSystem.ADNISDomain] = new UIHideSystemInfo(UIHideSystem.ADNISDomain, "NIS Domain");
            allSystemInfoMap[UIHideSystem.ADUID] = new UIHideSystemInfo(UIHideSystem.ADUID, "UID");
            allSystemInfoMap[UIHideSystem.ADLoginShell] = new UIHideSystemInfo(UIHideSystem.ADLoginShell, "Login Shell");
            allSystemInfoMap[UIHideSystem.ADHomeDirectory] = new UIHideSystemInfo(UIHideSystem.ADHomeDirectory, "Home Directory");
            allSystemInfoMap[UIHideSystem.ADPrimaryGroup] = new UIHideSystemInfo(UIHideSystem.ADPrimaryGroup, "Primary Group");
            // Fifteen extension attribute keys, numbered 1 through 15. Tracing one:
            // getUIHideInfo(UIHideSystem.ADExtensionAttribute3) indexes the map with that key and
            // returns the entry built on the ADExtensionAttribute3 line, carrying that key and its
            // text.
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute1] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute1, "Extension Attribute1");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute2] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute2, "Extension Attribute2");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute3] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute3, "Extension Attribute3");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute4] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute4, "Extension Attribute4");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute5] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute5, "Extension Attribute5");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute6] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute6, "Extension Attribute6");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute7] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute7, "Extension Attribute7");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute8] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute8, "Extension Attribute8");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute9] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute9, "Extension Attribute9");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute10] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute10, "Extension Attribute10");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute11] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute11, "Extension Attribute11");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute12] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute12, "Extension Attribute12");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute13] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute13, "Extension Attribute13");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute14] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute14, "Extension Attribute14");
            allSystemInfoMap[UIHideSystem.ADExtensionAttribute15] = new UIHideSystemInfo(UIHideSystem.ADExtensionAttribute15, "Extension Attribute15");
            // Fifteen custom attribute keys, numbered 1 through 15, which are separate members
            // from the extension attributes above. ADCustomAttribute1 and ADExtensionAttribute1
            // each have their own entry and never stand in for each other.
            allSystemInfoMap[UIHideSystem.ADCustomAttribute1] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute1, "Custom Attribute1");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute2] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute2, "Custom Attribute2");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute3] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute3, "Custom Attribute3");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute4] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute4, "Custom Attribute4");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute5] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute5, "Custom Attribute5");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute6] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute6, "Custom Attribute6");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute7] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute7, "Custom Attribute7");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute8] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute8, "Custom Attribute8");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute9] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute9, "Custom Attribute9");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute10] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute10, "Custom Attribute10");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute11] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute11, "Custom Attribute11");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute12] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute12, "Custom Attribute12");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute13] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute13, "Custom Attribute13");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute14] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute14, "Custom Attribute14");
            allSystemInfoMap[UIHideSystem.ADCustomAttribute15] = new UIHideSystemInfo(UIHideSystem.ADCustomAttribute15, "Custom Attribute15");

            // Mailbox permission keys. SendOnBehalf and FullAcessPermission are separate from
            // MSOLGrantSendOnBehalfTo and MSOLGrantMailboxPermissionTo set earlier.
            allSystemInfoMap[UIHideSystem.SendOnBehalf] = new UIHideSystemInfo(UIHideSystem.SendOnBehalf, "Send On Behalf");
            allSystemInfoMap[UIHideSystem.FullAcessPermission] = new UIHideSystemInfo(UIHideSystem.FullAcessPermission, "Full Acess Permission");

            // ProhibitSendandReceiveAt is a separate key from ProhibitSend, so the two have
            // independent entries.
            allSystemInfoMap[UIHideSystem.ProhibitSendandReceiveAt] = new UIHideSystemInfo(UIHideSystem.ProhibitSendandReceiveAt, "Prohibit Send And Receive At");

            // Unified messaging keys run from here to the next blank lines. UnifiedPIN and
            // UnifiedPINExpired are separate from PINPolicy above, and each lookup returns only
            // its own entry.
            allSystemInfoMap[UIHideSystem.UnifiedExchangeUM] = new UIHideSystemInfo(UIHideSystem.UnifiedExchangeUM, "Unified Exchange UM");
            allSystemInfoMap[UIHideSystem.UnifiedUMMailboxPolicy] = new UIHideSystemInfo(UIHideSystem.UnifiedUMMailboxPolicy, "Unified UM Mailbox Policy");
            allSystemInfoMap[UIHideSystem.NotifyEmail] = new UIHideSystemInfo(UIHideSystem.NotifyEmail, "Notify Email");
            allSystemInfoMap[UIHideSystem.PilotNumber] = new UIHideSystemInfo(UIHideSystem.PilotNumber, "Pilot Number");
            allSystemInfoMap[UIHideSystem.UnifiedPIN] = new UIHideSystemInfo(UIHideSystem.UnifiedPIN, "Unified PIN");
            allSystemInfoMap[UIHideSystem.UnifiedPINExpired] = new UIHideSystemInfo(UIHideSystem.UnifiedPINExpired, "Unified PIN Expired");
            allSystemInfoMap[UIHideSystem.UnifiedExtension] = new UIHideSystemInfo(UIHideSystem.UnifiedExtension, "Unified Extension");
            allSystemInfoMap[UIHideSystem.SIPResourceIdentifier] = new UIHideSystemInfo(UIHideSystem.SIPResourceIdentifier, "SIP Resource Identifier");
            // AirSyncNumber, OperatorNumber and PilotNumber are distinct keys with distinct text,
            // so each has its own slot in the sorted list.
            allSystemInfoMap[UIHideSystem.AirSyncNumber] = new UIHideSystemInfo(UIHideSystem.AirSyncNumber, "Air Sync Number");
            allSystemInfoMap[UIHideSystem.OperatorNumber] = new UIHideSystemInfo(UIHideSystem.OperatorNumber, "Operator Number");
            allSystemInfoMap[UIHideSystem.UMSMSNNotificationOption] = new UIHideSystemInfo(UIHideSystem.UMSMSNNotificationOption, "UMSMSN Notification Option");
            allSystemInfoMap[UIHideSystem.UnifiedFAXEnabled] = new UIHideSystemInfo(UIHideSystem.UnifiedFAXEnabled, "Unified FAX Enabled");
            allSystemInfoMap[UIHideSystem.PinlessAccessToVoiceMailEnabled] = new UIHideSystemInfo(UIHideSystem.PinlessAccessToVoiceMailEnabled, "Pinless Access To Voice Mail Enabled");
            allSystemInfoMap[UIHideSystem.SubscriberAccessEnabled] = new UIHideSystemInfo(UIHideSystem.SubscriberAccessEnabled, "Subscriber Access Enabled");
            allSystemInfoMap[UIHideSystem.TUIAccessToCalendarEnabled] = new UIHideSystemInfo(UIHideSystem.TUIAccessToCalendarEnabled, "TUI Access To Calendar Enabled");
            allSystemInfoMap[UIHideSystem.PlayOnPhoneEnabled] = new UIHideSystemInfo(UIHideSystem.PlayOnPhoneEnabled, "Play On Phone Enabled");
            allSystemInfoMap[UIHideSystem.AllowUMCallsFromNonUser] = new UIHideSystemInfo(UIHideSystem.AllowUMCallsFromNonUser, "Allow UM Calls From NonUser");
            allSystemInfoMap[UIHideSystem.CallAnsweringRulesEnabled] = new UIHideSystemInfo(UIHideSystem.CallAnsweringRulesEnabled, "Call Answering Rules Enabled");
            allSystemInfoMap[UIHideSystem.AnonymousCallersCanLeaveMessages] = new UIHideSystemInfo(UIHideSystem.AnonymousCallersCanLeaveMessages, "Anonymous Callers Can Leave Messages");
            allSystemInfoMap[UIHideSystem.AutomaticSpeechRecognitionEnbled] = new UIHideSystemInfo(UIHideSystem.AutomaticSpeechRecognitionEnbled, "Automatic Speech Recognition Enbled");
            allSystemInfoMap[UIHideSystem.MissedCallNotificationEnbled] = new UIHideSystemInfo(UIHideSystem.MissedCallNotificationEnbled, "Missed Call Notification Enbled");


            // The last run covers the Office365 directory-sync and hybrid keys. Their text starts
            // with "Office365" without a space, unlike the "Office 365" text in earlier runs. The
            // map treats the text as opaque, and only the keys decide lookups.
            allSystemInfoMap[UIHideSystem.Office365DirSync] = new UIHideSystemInfo(UIHideSystem.Office365DirSync, "Office365 DirSync");
            allSystemInfoMap[UIHideSystem.Office365ExchangeHybridServer] = new UIHideSystemInfo(UIHideSystem.Office365ExchangeHybridServer, "Office365 Exchange Hybrid Server");
            allSystemInfoMap[UIHideSystem.Office365DomainController] = new UIHideSystemInfo(UIHideSystem.Office365DomainController, "Office365 Domain Controller");
            // Nine hybrid attribute keys, numbered 1 through 9.
            // getUIHideInfo(UIHideSystem.Office365HybridAttribute9) returns the entry on the final
            // line of this constructor.
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute1] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute1, "Office365 Hybrid Attribute1");
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute2] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute2, "Office365 Hybrid Attribute2");
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute3] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute3, "Office365 Hybrid Attribute3");
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute4] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute4, "Office365 Hybrid Attribute4");
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute5] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute5, "Office365 Hybrid Attribute5");
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute6] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute6, "Office365 Hybrid Attribute6");
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute7] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute7, "Office365 Hybrid Attribute7");
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute8] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute8, "Office365 Hybrid Attribute8");
            allSystemInfoMap[UIHideSystem.Office365HybridAttribute9] = new UIHideSystemInfo(UIHideSystem.Office365HybridAttribute9, "Office365 Hybrid Attribute9");

        }

        /// <summary>
        /// Looks up one entry by its enum key using the map's indexer, with no fallback. A
        /// UIHideSystem value that was never assigned in the constructor causes a
        /// KeyNotFoundException rather than a null result. For example, an enum member defined
        /// elsewhere but not listed above would throw here. Callers that may pass such values need
        /// to catch that exception or check first.
        /// </summary>
        public UIHideSystemInfo getUIHideInfo(UIHideSystem sys)
        {
            // The object returned is the one stored in the map, so repeated calls with the same
            // key return the same instance.
            return allSystemInfoMap[sys];
        }

        /// <summary>
        /// Returns every entry in the table, ordered by the numeric value of its enum key.
        /// </summary>
        public ICollection<UIHideSystemInfo> getAllUIHideInfo()
        {
            // SortedList.Values is a read-only live view of the stored entries, not a separate
            // list. Calling Add, Remove or Clear on the returned collection throws
            // NotSupportedException. Any UIHideSystem member without a line in the constructor is
            // absent from this collection, so its count equals the number of distinct keys
            // assigned above.
            return allSystemInfoMap.Values;
        }
    }

}
