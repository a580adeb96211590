/*
 * Builds one table that pairs each UIRequierdSystem key with a UIRequierdSystemInfo made from that
 * key and a display label, and hands it out for lookups. getInstance creates the single manager on
 * its first call. The private constructor fills the whole table in that one run, so every later
 * lookup reads the same entries. getUIRequiredInfo returns the entry for one key, and
 * getAllUIRequiredInfo returns every entry. Because the table is a SortedList, entries come back
 * in key order rather than in the order the constructor writes them. No member of the class
 * changes the table after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SelvaTor
{
    /// <summary>
    /// Keeps the table as instance state behind a private constructor, so outside code can reach it
    /// only through getInstance. A new entry shows up for every caller once its assignment is added
    /// to the constructor, because the table is built in that one place.
    /// </summary>
    public class UIRequierdSystemInfoManager
    {
        /// <summary>
        /// Stays null until the first getInstance call, then holds the one manager; no member of
        /// this class ever sets it back to null.
        /// </summary>
        private static UIRequierdSystemInfoManager s_instance;

        /// <summary>
        /// Creates the manager lazily. The first call runs the constructor, which builds the full
        /// table, and each later call returns that same object. The reference is stored only after
        /// construction returns, so a stored manager always has all its entries.
        /// </summary>
        public static UIRequierdSystemInfoManager getInstance()
        {
            // This check is what makes repeated calls reuse one manager. Without it, each call
            // would rebuild every entry and hand out a different manager with its own separate
            // info objects.
            if (s_instance == null)
            {
                // Runs the constructor, which performs every assignment below. If building any
                // entry threw, the exception would leave this call before the store, s_instance
                // would stay null, and the next getInstance call would start construction over
                // from the beginning.
                s_instance = new UIRequierdSystemInfoManager();
            }
            // Returns the stored reference, so every caller shares one table and therefore the
            // same UIRequierdSystemInfo objects for each key.
            return s_instance;
        }

        /// <summary>
        /// Declared as IDictionary but backed by a SortedList, which keeps its keys ordered by the
        /// default comparer for the key type. That ordering, not the order of the assignments, sets
        /// the order of getAllUIRequiredInfo. SortedList holds its keys in a sorted array, so an
        /// insert can shift later entries along; here that cost is paid only while the constructor
        /// runs.
        /// </summary>
        private IDictionary<UIRequierdSystem, UIRequierdSystemInfo> allSystemInfoMap = new SortedList<UIRequierdSystem, UIRequierdSystemInfo>();
        /// <summary>
        /// Fills the table in one pass, and the blank lines between groups of assignments have no
        /// effect. Every statement uses the indexer, so a key written twice silently keeps only its
        /// last label, whereas Add would throw on the duplicate. Each line passes the same key to
        /// the indexer and to UIRequierdSystemInfo, which keeps each info's own key matching the
        /// slot it is stored under. New lines must follow the same pattern.
        /// </summary>
        private UIRequierdSystemInfoManager()
        {
            // ALL is written first, but its place in getAllUIRequiredInfo depends on how its key
            // compares with the rest. If it sorts after City, for example, it comes back after
            // City. Code that walks the values must not assume ALL is the first item.
            allSystemInfoMap[UIRequierdSystem.ALL] = new UIRequierdSystemInfo(UIRequierdSystem.ALL, "All");
            // Labels are typed out for each entry rather than built from the key's name. Renaming
            // a key therefore leaves its label unchanged, and editing a label leaves the key
            // alone. Here the label adds a space that the key name does not have.
            allSystemInfoMap[UIRequierdSystem.ExchangeServer] = new UIRequierdSystemInfo(UIRequierdSystem.ExchangeServer, "Exchange Server");
            allSystemInfoMap[UIRequierdSystem.ADSelectGroup] = new UIRequierdSystemInfo(UIRequierdSystem.ADSelectGroup, "AD Select Group");
            allSystemInfoMap[UIRequierdSystem.ArchiveDatabase] = new UIRequierdSystemInfo(UIRequierdSystem.ArchiveDatabase, "Archive Database");
            allSystemInfoMap[UIRequierdSystem.ArchivePolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ArchivePolicy, "Archive Policy");
            allSystemInfoMap[UIRequierdSystem.Access] = new UIRequierdSystemInfo(UIRequierdSystem.Access, "Access");
            allSystemInfoMap[UIRequierdSystem.AccountDisabled] = new UIRequierdSystemInfo(UIRequierdSystem.AccountDisabled, "Account Disabled");
            // The two account-expiry keys get separate entries with labels that differ only in
            // their last word, so a lookup must pass the exact key wanted.
            allSystemInfoMap[UIRequierdSystem.AccountExpiresAfter] = new UIRequierdSystemInfo(UIRequierdSystem.AccountExpiresAfter, "Account Expires After"); 
            allSystemInfoMap[UIRequierdSystem.AccountExpiresOn] = new UIRequierdSystemInfo(UIRequierdSystem.AccountExpiresOn, "Account Expires On");
            allSystemInfoMap[UIRequierdSystem.ActiveSyncPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ActiveSyncPolicy, "Active Sync Policy");
            allSystemInfoMap[UIRequierdSystem.AdditionalSMTP] = new UIRequierdSystemInfo(UIRequierdSystem.AdditionalSMTP, "Additional SMTP");
            allSystemInfoMap[UIRequierdSystem.AllowAccess] = new UIRequierdSystemInfo(UIRequierdSystem.AllowAccess, "Allow Access");
            allSystemInfoMap[UIRequierdSystem.ArchiveQuota] = new UIRequierdSystemInfo(UIRequierdSystem.ArchiveQuota, "Archive Quota");
            // The label repeats the key's wording word for word, because a label is literal text
            // copied into the info object, not checked against anything.
            allSystemInfoMap[UIRequierdSystem.ExchagneActiveSyncPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ExchagneActiveSyncPolicy, "Exchagne ActiveSync Policy");
            allSystemInfoMap[UIRequierdSystem.ArchiveWarning] = new UIRequierdSystemInfo(UIRequierdSystem.ArchiveWarning, "Archive Warning");
            allSystemInfoMap[UIRequierdSystem.ArchivingPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ArchivingPolicy, "Archiving Policy");
            allSystemInfoMap[UIRequierdSystem.AutoDiscovery] = new UIRequierdSystemInfo(UIRequierdSystem.AutoDiscovery, "Auto Discovery");
            allSystemInfoMap[UIRequierdSystem.ChangePassword] = new UIRequierdSystemInfo(UIRequierdSystem.ChangePassword, "Change Password");
            allSystemInfoMap[UIRequierdSystem.City] = new UIRequierdSystemInfo(UIRequierdSystem.City, "City");
            allSystemInfoMap[UIRequierdSystem.ClientPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ClientPolicy, "Client Policy");
            allSystemInfoMap[UIRequierdSystem.ClientVersionPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ClientVersionPolicy, "Client Version Policy");
            allSystemInfoMap[UIRequierdSystem.CNFormat] = new UIRequierdSystemInfo(UIRequierdSystem.CNFormat, "CN Format");
            allSystemInfoMap[UIRequierdSystem.Company] = new UIRequierdSystemInfo(UIRequierdSystem.Company, "Company");
            allSystemInfoMap[UIRequierdSystem.ConferencingPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ConferencingPolicy, "Conferencing Policy");
            allSystemInfoMap[UIRequierdSystem.ControlAccess] = new UIRequierdSystemInfo(UIRequierdSystem.ControlAccess, "Control Access");
            allSystemInfoMap[UIRequierdSystem.Country] = new UIRequierdSystemInfo(UIRequierdSystem.Country, "Country");
            allSystemInfoMap[UIRequierdSystem.DefaultPassword] = new UIRequierdSystemInfo(UIRequierdSystem.DefaultPassword, "Default Password");
            allSystemInfoMap[UIRequierdSystem.DeliveryOptions] = new UIRequierdSystemInfo(UIRequierdSystem.DeliveryOptions, "Delivery Options");
            allSystemInfoMap[UIRequierdSystem.DenyAccess] = new UIRequierdSystemInfo(UIRequierdSystem.DenyAccess, "Deny Access");
            allSystemInfoMap[UIRequierdSystem.Department] = new UIRequierdSystemInfo(UIRequierdSystem.Department, "Department");
            allSystemInfoMap[UIRequierdSystem.DepartmentNumber] = new UIRequierdSystemInfo(UIRequierdSystem.DepartmentNumber, "Department Number");
            allSystemInfoMap[UIRequierdSystem.Description] = new UIRequierdSystemInfo(UIRequierdSystem.Description, "Description");
            allSystemInfoMap[UIRequierdSystem.DialPlan] = new UIRequierdSystemInfo(UIRequierdSystem.DialPlan, "Dial Plan");
            allSystemInfoMap[UIRequierdSystem.DisplayNameFormat] = new UIRequierdSystemInfo(UIRequierdSystem.DisplayNameFormat, "Display Name Format");
            allSystemInfoMap[UIRequierdSystem.Division] = new UIRequierdSystemInfo(UIRequierdSystem.Division, "Division");
            allSystemInfoMap[UIRequierdSystem.DomainController] = new UIRequierdSystemInfo(UIRequierdSystem.DomainController, "Domain Controller");
            allSystemInfoMap[UIRequierdSystem.EmailFormat] = new UIRequierdSystemInfo(UIRequierdSystem.EmailFormat, "Email Format");
            allSystemInfoMap[UIRequierdSystem.EmployeeID] = new UIRequierdSystemInfo(UIRequierdSystem.EmployeeID, "Employee ID");
            allSystemInfoMap[UIRequierdSystem.EmployeeNumber] = new UIRequierdSystemInfo(UIRequierdSystem.EmployeeNumber, "Employee Number");
            allSystemInfoMap[UIRequierdSystem.EmployeeType] = new UIRequierdSystemInfo(UIRequierdSystem.EmployeeType, "Employee Type");
            allSystemInfoMap[UIRequierdSystem.ExternalAccessPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ExternalAccessPolicy, "External Access Policy");
            allSystemInfoMap[UIRequierdSystem.Fax] = new UIRequierdSystemInfo(UIRequierdSystem.Fax, "Fax");
            allSystemInfoMap[UIRequierdSystem.HiddenGAL] = new UIRequierdSystemInfo(UIRequierdSystem.HiddenGAL, "Hidden GAL");
            // The label splits the key name at only one point, which shows that labels follow no
            // fixed rule for turning a key name into words.
            allSystemInfoMap[UIRequierdSystem.HomeFolderePath] = new UIRequierdSystemInfo(UIRequierdSystem.HomeFolderePath, "HomeFoldere Path");
            allSystemInfoMap[UIRequierdSystem.IPPhone] = new UIRequierdSystemInfo(UIRequierdSystem.IPPhone, "IP Phone");
            allSystemInfoMap[UIRequierdSystem.IssueWarning] = new UIRequierdSystemInfo(UIRequierdSystem.IssueWarning, "Issue Warning");
            allSystemInfoMap[UIRequierdSystem.JPGPhoto] = new UIRequierdSystemInfo(UIRequierdSystem.JPGPhoto, "JPG Photo");
            allSystemInfoMap[UIRequierdSystem.KeepDeletedItem] = new UIRequierdSystemInfo(UIRequierdSystem.KeepDeletedItem, "Keep Deleted Item");
            allSystemInfoMap[UIRequierdSystem.LineURI] = new UIRequierdSystemInfo(UIRequierdSystem.LineURI, "Line URI");
            allSystemInfoMap[UIRequierdSystem.LineURI2] = new UIRequierdSystemInfo(UIRequierdSystem.LineURI2, "Line URI2");
            allSystemInfoMap[UIRequierdSystem.LocationPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.LocationPolicy, "Location Policy");
            allSystemInfoMap[UIRequierdSystem.LogonScript] = new UIRequierdSystemInfo(UIRequierdSystem.LogonScript, "Logon Script");
            allSystemInfoMap[UIRequierdSystem.LyncServer] = new UIRequierdSystemInfo(UIRequierdSystem.LyncServer, "Lync Server");
            allSystemInfoMap[UIRequierdSystem.MailBoxDatabase] = new UIRequierdSystemInfo(UIRequierdSystem.MailBoxDatabase, "MailBox Database");
            // Here the label is not a spaced copy of the key name: it leaves out the key's first
            // word. Searching the labels for that word would not find this entry, even though a
            // lookup by key does.
            allSystemInfoMap[UIRequierdSystem.ExchagneMailboxDatabase2007] = new UIRequierdSystemInfo(UIRequierdSystem.ExchagneMailboxDatabase2007, "MailBox Database 2007");
            allSystemInfoMap[UIRequierdSystem.ManagedFolder] = new UIRequierdSystemInfo(UIRequierdSystem.ManagedFolder, "Managed Folder");
            allSystemInfoMap[UIRequierdSystem.ManagedFolderPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ManagedFolderPolicy, "Managed Folder Policy");
            allSystemInfoMap[UIRequierdSystem.Manager] = new UIRequierdSystemInfo(UIRequierdSystem.Manager, "Manager");
            allSystemInfoMap[UIRequierdSystem.NewUserAD] = new UIRequierdSystemInfo(UIRequierdSystem.NewUserAD, "New User AD");
            allSystemInfoMap[UIRequierdSystem.Notes] = new UIRequierdSystemInfo(UIRequierdSystem.Notes, "Notes");
            allSystemInfoMap[UIRequierdSystem.Office] = new UIRequierdSystemInfo(UIRequierdSystem.Office, "Office");
            allSystemInfoMap[UIRequierdSystem.OverirdeSMTP] = new UIRequierdSystemInfo(UIRequierdSystem.OverirdeSMTP, "Overirde SMTP");
            allSystemInfoMap[UIRequierdSystem.OWAPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.OWAPolicy, "OWA Policy");
            allSystemInfoMap[UIRequierdSystem.PasswordExpired] = new UIRequierdSystemInfo(UIRequierdSystem.PasswordExpired, "Password Expired");
            allSystemInfoMap[UIRequierdSystem.PINPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.PINPolicy, "PIN Policy");
            allSystemInfoMap[UIRequierdSystem.PrivateLine] = new UIRequierdSystemInfo(UIRequierdSystem.PrivateLine, "Private Line");
            allSystemInfoMap[UIRequierdSystem.ProfilePath] = new UIRequierdSystemInfo(UIRequierdSystem.ProfilePath, "Profile Path");
            allSystemInfoMap[UIRequierdSystem.ProhibitSend] = new UIRequierdSystemInfo(UIRequierdSystem.ProhibitSend, "Prohibit Send");
            allSystemInfoMap[UIRequierdSystem.RegistrarPool] = new UIRequierdSystemInfo(UIRequierdSystem.RegistrarPool, "Registrar Pool");
            allSystemInfoMap[UIRequierdSystem.RetantionPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.RetantionPolicy, "Retantion Policy");
            // Each entry gets only the key and a label string from this table, so nothing but
            // those two arguments reaches the info object from here.
            allSystemInfoMap[UIRequierdSystem.SamAccountName] = new UIRequierdSystemInfo(UIRequierdSystem.SamAccountName, "Sam Account Name");

            // The three SIP entries sit together in the constructor, but the SortedList places
            // them by key order. Their neighbours in getAllUIRequiredInfo can therefore differ
            // from their neighbours in this code.
            allSystemInfoMap[UIRequierdSystem.SIPAddress] = new UIRequierdSystemInfo(UIRequierdSystem.SIPAddress, "SIP Address");
            allSystemInfoMap[UIRequierdSystem.SIPAddressType] = new UIRequierdSystemInfo(UIRequierdSystem.SIPAddressType, "SIP Address Type");
            allSystemInfoMap[UIRequierdSystem.SIPDomain] = new UIRequierdSystemInfo(UIRequierdSystem.SIPDomain, "SIP Domain");


            allSystemInfoMap[UIRequierdSystem.State] = new UIRequierdSystemInfo(UIRequierdSystem.State, "State");
            allSystemInfoMap[UIRequierdSystem.Street] = new UIRequierdSystemInfo(UIRequierdSystem.Street, "Street");
            // Each label is a plain string, so entries with one-word labels like this one need no
            // spacing, and their display text is just the key name.
            allSystemInfoMap[UIRequierdSystem.Telephony] = new UIRequierdSystemInfo(UIRequierdSystem.Telephony, "Telephony");
            

            // UPNFormat and UPNSuffix are ordinary keys; the differently prefixed UPN keys further
            // down are distinct keys with their own slots.
            allSystemInfoMap[UIRequierdSystem.UPNFormat] = new UIRequierdSystemInfo(UIRequierdSystem.UPNFormat, "UPN Format");
            allSystemInfoMap[UIRequierdSystem.UPNSuffix] = new UIRequierdSystemInfo(UIRequierdSystem.UPNSuffix, "UPN Suffix");
            allSystemInfoMap[UIRequierdSystem.VoicePolicy] = new UIRequierdSystemInfo(UIRequierdSystem.VoicePolicy, "Voice Policy");
            
            // WebPage and Zip follow the same pattern as the rest: same key twice, then a label
            // that is shown as written.
            allSystemInfoMap[UIRequierdSystem.WebPage] = new UIRequierdSystemInfo(UIRequierdSystem.WebPage, "Web Page");
            allSystemInfoMap[UIRequierdSystem.Zip] = new UIRequierdSystemInfo(UIRequierdSystem.Zip, "Zip");

            // The entries from here through Office365UPNFormat add separate keys instead of
            // reusing the earlier ones. For example, looking up UPNSuffix and Office365UPNSuffix
            // gives two different info objects with different labels.
            allSystemInfoMap[UIRequierdSystem.Office365UserID] = new UIRequierdSystemInfo(UIRequierdSystem.Office365UserID, "Office 365 UserID");
            allSystemInfoMap[UIRequierdSystem.Office365Password] = new UIRequierdSystemInfo(UIRequierdSystem.Office365Password, "Office 365 Password");
            allSystemInfoMap[UIRequierdSystem.Office365UPNSuffix] = new UIRequierdSystemInfo(UIRequierdSystem.Office365UPNSuffix, "Office 365 UPNSuffix");
            allSystemInfoMap[UIRequierdSystem.Office365Provisioning] = new UIRequierdSystemInfo(UIRequierdSystem.Office365Provisioning, "Office 365 Provisioning");
            // The label joins UPNFormat into one word, unlike the spaced label of the plain
            // UPNFormat key above, so the two entries also differ in their label text.
            allSystemInfoMap[UIRequierdSystem.Office365UPNFormat] = new UIRequierdSystemInfo(UIRequierdSystem.Office365UPNFormat, "Office 365 UPNFormat");

            // Only a key and a label are stored for these three keys, the same as for every other
            // entry. Whatever values the keys refer to, nothing other than the label string enters
            // this table.
            allSystemInfoMap[UIRequierdSystem.SalesForceUserName] = new UIRequierdSystemInfo(UIRequierdSystem.SalesForceUserName, "SalesForce UserName");
            allSystemInfoMap[UIRequierdSystem.SalesForcePassword] = new UIRequierdSystemInfo(UIRequierdSystem.SalesForcePassword, "SalesForce Password");
            allSystemInfoMap[UIRequierdSystem.SalesForceSecurityToken] = new UIRequierdSystemInfo(UIRequierdSystem.SalesForceSecurityToken, "SalesForce Security Token");

            // RunAt sits between the Script keys here, but getAllUIRequiredInfo places it by its
            // key's order, so it may not appear next to them.
            allSystemInfoMap[UIRequierdSystem.ScriptPath] = new UIRequierdSystemInfo(UIRequierdSystem.ScriptPath, "Script Path");
            allSystemInfoMap[UIRequierdSystem.RunAt] = new UIRequierdSystemInfo(UIRequierdSystem.RunAt, "Run At");
            allSystemInfoMap[UIRequierdSystem.ScriptArgument] = new UIRequierdSystemInfo(UIRequierdSystem.ScriptArgument, "Script Argument");
            // ScriptList is the last of this small group; adding another related key only needs
            // one more line of the same shape anywhere in the constructor.
            allSystemInfoMap[UIRequierdSystem.ScriptList] = new UIRequierdSystemInfo(UIRequierdSystem.ScriptList, "Script List");

            // The labels in this run keep some of the key name's joined words, such as
            // ZipPostalCode, because each label is literal text rather than generated.
            allSystemInfoMap[UIRequierdSystem.Office365Department] = new UIRequierdSystemInfo(UIRequierdSystem.Office365Department, "Office 365 Department");
            allSystemInfoMap[UIRequierdSystem.Office365Office] = new UIRequierdSystemInfo(UIRequierdSystem.Office365Office, "Office 365 Office");
            allSystemInfoMap[UIRequierdSystem.Office365Fax] = new UIRequierdSystemInfo(UIRequierdSystem.Office365Fax, "Office 365 Fax");
            allSystemInfoMap[UIRequierdSystem.Office365street] = new UIRequierdSystemInfo(UIRequierdSystem.Office365street, "Office 365 street");
            allSystemInfoMap[UIRequierdSystem.Office365City] = new UIRequierdSystemInfo(UIRequierdSystem.Office365City, "Office 365 City");
            allSystemInfoMap[UIRequierdSystem.Office365ZipPostalCode] = new UIRequierdSystemInfo(UIRequierdSystem.Office365ZipPostalCode, "Office 365 ZipPostalCode");
            allSystemInfoMap[UIRequierdSystem.Office365StateProvince] = new UIRequierdSystemInfo(UIRequierdSystem.Office365StateProvince, "Office 365 StateProvince");
            allSystemInfoMap[UIRequierdSystem.Office365Company] = new UIRequierdSystemInfo(UIRequierdSystem.Office365Company, "Office 365 Company");
            
            // Like the rest, this label keeps the exact wording of its key after the prefix.
            allSystemInfoMap[UIRequierdSystem.Office365AlernateEmailAddress] = new UIRequierdSystemInfo(UIRequierdSystem.Office365AlernateEmailAddress, "Office 365 AlernateEmailAddress");
            
            allSystemInfoMap[UIRequierdSystem.Office365ForceChangePassword] = new UIRequierdSystemInfo(UIRequierdSystem.Office365ForceChangePassword, "Office 365 ForceChangePassword");
            allSystemInfoMap[UIRequierdSystem.Office365PasswordNeverExpires] = new UIRequierdSystemInfo(UIRequierdSystem.Office365PasswordNeverExpires, "Office 365 PasswordNeverExpires");
            allSystemInfoMap[UIRequierdSystem.Office365DefaultPassword] = new UIRequierdSystemInfo(UIRequierdSystem.Office365DefaultPassword, "Office 365 DefaultPassword");
            // The Notes key above and this prefixed key are separate entries, so each has its own
            // label and its own info object.
            allSystemInfoMap[UIRequierdSystem.Office365Notes] = new UIRequierdSystemInfo(UIRequierdSystem.Office365Notes, "Office 365 Notes");

            // Keys in this group keep the MSOL prefix in their labels, which keeps them apart from
            // similar plain entries. MSOLManager shows as MSOL Manager, while Manager shows as
            // Manager, and the two are stored as separate entries.
            allSystemInfoMap[UIRequierdSystem.MSOLManager] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLManager,"MSOL Manager");
            allSystemInfoMap[UIRequierdSystem.MSOLAdditionalSMTPAddress] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLAdditionalSMTPAddress, "MSOL AdditionalSMTPAddress");
            allSystemInfoMap[UIRequierdSystem.MSOLActiveSyncPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLActiveSyncPolicy, "MSOL ActiveSyncPolicy");
            allSystemInfoMap[UIRequierdSystem.MSOLRetentionPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLRetentionPolicy, "MSOL RetentionPolicy");
            // ForwardTo has no unprefixed partner in the table, so only this prefixed key resolves
            // to a forwarding label.
            allSystemInfoMap[UIRequierdSystem.MSOLForwardTo] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLForwardTo, "MSOL ForwardTo");

            allSystemInfoMap[UIRequierdSystem.MSOLGrantSendOnBehalfTo] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLGrantSendOnBehalfTo, "MSOL GrantSendOnBehalfTo");
            allSystemInfoMap[UIRequierdSystem.MSOLGrantMailboxPermissionTo] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLGrantMailboxPermissionTo, "MSOL GrantMailboxPermissionTo");
            allSystemInfoMap[UIRequierdSystem.MSOLAccessRights] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLAccessRights, "MSOL AccessRights");
            // The last MSOL entry. A lookup for any other MSOL key that is not assigned in this
            // constructor throws in getUIRequiredInfo instead of returning a default.
            allSystemInfoMap[UIRequierdSystem.MSOLArchiveMailBox] = new UIRequierdSystemInfo(UIRequierdSystem.MSOLArchiveMailBox, "MSOL ArchiveMailBox");

            // These keys carry no group prefix in either key or label, so their labels are as
            // short as their key names.
            allSystemInfoMap[UIRequierdSystem.SelectOffice365Groups] = new UIRequierdSystemInfo(UIRequierdSystem.SelectOffice365Groups, "Select Office365 Groups");
            allSystemInfoMap[UIRequierdSystem.License] = new UIRequierdSystemInfo(UIRequierdSystem.License, "License");
            allSystemInfoMap[UIRequierdSystem.DisablePlans] = new UIRequierdSystemInfo(UIRequierdSystem.DisablePlans, "Disable Plans");
            allSystemInfoMap[UIRequierdSystem.UsageLocation] = new UIRequierdSystemInfo(UIRequierdSystem.UsageLocation, "Usage Location");
            // AliasFormat is distinct from the Alias key assigned further down; each has its own
            // slot and its own label.
            allSystemInfoMap[UIRequierdSystem.AliasFormat] = new UIRequierdSystemInfo(UIRequierdSystem.AliasFormat, "Alias Format");

            // SFTEmailFormat and EmailFormat are different keys, so the table holds a separate
            // entry and label for each. Choosing one key never returns the other's label.
            allSystemInfoMap[UIRequierdSystem.SFTEmailFormat] = new UIRequierdSystemInfo(UIRequierdSystem.SFTEmailFormat, "SFT EmailFormat");
            allSystemInfoMap[UIRequierdSystem.UserNameFormat] = new UIRequierdSystemInfo(UIRequierdSystem.UserNameFormat, "UserName Format");
            allSystemInfoMap[UIRequierdSystem.NickNameFormat] = new UIRequierdSystemInfo(UIRequierdSystem.NickNameFormat, "NickName Format");
            // PasswordSetting has no SFT prefix even though it sits in this group. Its position in
            // the code has no effect on where it appears when the entries are read back.
            allSystemInfoMap[UIRequierdSystem.PasswordSetting] = new UIRequierdSystemInfo(UIRequierdSystem.PasswordSetting, "Password Setting");
            allSystemInfoMap[UIRequierdSystem.SFTEmployeeNumber] = new UIRequierdSystemInfo(UIRequierdSystem.SFTEmployeeNumber, "SFT EmployeeNumber");

            // Alias and NickName differ from AliasFormat and NickNameFormat above. A lookup must
            // use the exact key, since no key name is matched against another.
            allSystemInfoMap[UIRequierdSystem.Alias] = new UIRequierdSystemInfo(UIRequierdSystem.Alias, "Alias");
            allSystemInfoMap[UIRequierdSystem.SFTUserName] = new UIRequierdSystemInfo(UIRequierdSystem.SFTUserName, "SFT UserName");
            allSystemInfoMap[UIRequierdSystem.SFTEmailAddress] = new UIRequierdSystemInfo(UIRequierdSystem.SFTEmailAddress, "SFT Email Address");
            allSystemInfoMap[UIRequierdSystem.NickName] = new UIRequierdSystemInfo(UIRequierdSystem.NickName, "NickName");
            // SFTDefaultPassword and DefaultPassword are separate keys with separate labels, just
            // as the other prefixed and unprefixed pairs are.
            allSystemInfoMap[UIRequierdSystem.SFTDefaultPassword] = new UIRequierdSystemInfo(UIRequierdSystem.SFTDefaultPassword, "SFT Default Password");

            // PhoneExtension carries no prefix in its key or label even though it is placed among
            // SFT keys.
            allSystemInfoMap[UIRequierdSystem.PhoneExtension] = new UIRequierdSystemInfo(UIRequierdSystem.PhoneExtension, "Phone Extension");
            allSystemInfoMap[UIRequierdSystem.SFTCompany] = new UIRequierdSystemInfo(UIRequierdSystem.SFTCompany, "SFT Company");
            allSystemInfoMap[UIRequierdSystem.SFTDepartment] = new UIRequierdSystemInfo(UIRequierdSystem.SFTDepartment, "SFT Department");
            allSystemInfoMap[UIRequierdSystem.SFTDivision] = new UIRequierdSystemInfo(UIRequierdSystem.SFTDivision, "SFT Division");
            allSystemInfoMap[UIRequierdSystem.SFTRole] = new UIRequierdSystemInfo(UIRequierdSystem.SFTRole, "SFT Role");
            
            allSystemInfoMap[UIRequierdSystem.SFTProfile] = new UIRequierdSystemInfo(UIRequierdSystem.SFTProfile, "SFT Profile");
            allSystemInfoMap[UIRequierdSystem.SFTFax] = new UIRequierdSystemInfo(UIRequierdSystem.SFTFax, "SFT Fax");
            allSystemInfoMap[UIRequierdSystem.SFTActiveUser] = new UIRequierdSystemInfo(UIRequierdSystem.SFTActiveUser, "SFT ActiveUser");
            // EmailEncoding also sits among SFT keys but has no prefix. Grouping in this code is
            // only visual, and key order decides where entries appear.
            allSystemInfoMap[UIRequierdSystem.EmailEncoding] = new UIRequierdSystemInfo(UIRequierdSystem.EmailEncoding, "Email Encoding");
            allSystemInfoMap[UIRequierdSystem.SFTStreet] = new UIRequierdSystemInfo(UIRequierdSystem.SFTStreet, "SFT Street");

            allSystemInfoMap[UIRequierdSystem.SFTCity] = new UIRequierdSystemInfo(UIRequierdSystem.SFTCity, "SFT City");
            allSystemInfoMap[UIRequierdSystem.SFTState] = new UIRequierdSystemInfo(UIRequierdSystem.SFTState, "SFT State");
            allSystemInfoMap[UIRequierdSystem.SFTPostalCode] = new UIRequierdSystemInfo(UIRequierdSystem.SFTPostalCode, "SFT PostalCode");
            allSystemInfoMap[UIRequierdSystem.SFTCountry] = new UIRequierdSystemInfo(UIRequierdSystem.SFTCountry, "SFT Country");
            
            // The labels here keep the key's wording after the prefix exactly, since labels are
            // never built from key names.
            allSystemInfoMap[UIRequierdSystem.SFTFedarationID] = new UIRequierdSystemInfo(UIRequierdSystem.SFTFedarationID, "SFT FedarationID");
            allSystemInfoMap[UIRequierdSystem.SFTTmeZone] = new UIRequierdSystemInfo(UIRequierdSystem.SFTTmeZone, "SFT TmeZone");
            allSystemInfoMap[UIRequierdSystem.SFTLocale] = new UIRequierdSystemInfo(UIRequierdSystem.SFTLocale, "SFT Locale");
            allSystemInfoMap[UIRequierdSystem.SFTLanguage] = new UIRequierdSystemInfo(UIRequierdSystem.SFTLanguage, "SFT Language");

            // A single entry between groups; its label spells the key name out as separate words.
            allSystemInfoMap[UIRequierdSystem.RemoteRoutingAddressFormat] = new UIRequierdSystemInfo(UIRequierdSystem.RemoteRoutingAddressFormat, "Remote Routing Address Format");

            // For these keys the label drops the AD prefix, so ADUID shows as UID and ADNISDomain
            // as NIS Domain. The table is keyed by the enum-style key, not by the label, so two
            // entries could share a label without overwriting each other.
            allSystemInfoMap[UIRequierdSystem.ADNISDomain] = new UIRequierdSystemInfo(UIRequierdSystem.ADNISDomain, "NIS Domain");
            allSystemInfoMap[UIRequierdSystem.ADUID] = new UIRequierdSystemInfo(UIRequierdSystem.ADUID, "UID");
            allSystemInfoMap[UIRequierdSystem.ADLoginShell] = new UIRequierdSystemInfo(UIRequierdSystem.ADLoginShell, "Login Shell");
            allSystemInfoMap[UIRequierdSystem.ADHomeDirectory] = new UIRequierdSystemInfo(UIRequierdSystem.ADHomeDirectory, "Home Directory");
            // ADPrimaryGroup's label, Primary Group, would look the same as any other key given
            // that label; callers that need a specific entry should look it up by key.
            allSystemInfoMap[UIRequierdSystem.ADPrimaryGroup] = new UIRequierdSystemInfo(UIRequierdSystem.ADPrimaryGroup, "Primary Group");

            // The numbered extension attributes run from 1 to 15 with no gaps, and each label
            // joins the number directly to the word, as in Extension Attribute10.
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute1] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute1, "Extension Attribute1");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute2] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute2, "Extension Attribute2");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute3] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute3, "Extension Attribute3");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute4] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute4, "Extension Attribute4");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute5] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute5, "Extension Attribute5");

            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute6] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute6, "Extension Attribute6");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute7] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute7, "Extension Attribute7");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute8] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute8, "Extension Attribute8");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute9] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute9, "Extension Attribute9");
            // The tenth attribute's label ends in 10. If labels were sorted as text, it would come
            // before 2. The table sorts by key instead, so label text does not decide the order.
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute10] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute10, "Extension Attribute10");

            // The second half of the extension-attribute run finishes the numbering at 15; no key
            // beyond that is assigned.
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute11] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute11, "Extension Attribute11");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute12] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute12, "Extension Attribute12");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute13] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute13, "Extension Attribute13");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute14] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute14, "Extension Attribute14");
            allSystemInfoMap[UIRequierdSystem.ADExtensionAttribute15] = new UIRequierdSystemInfo(UIRequierdSystem.ADExtensionAttribute15, "Extension Attribute15");

            // The custom attributes follow the same shape as the extension attributes: fifteen
            // numbered keys, with the AD prefix dropped from each label.
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute1] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute1, "Custom Attribute1");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute2] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute2, "Custom Attribute2");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute3] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute3, "Custom Attribute3");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute4] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute4, "Custom Attribute4");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute5] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute5, "Custom Attribute5");

            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute6] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute6, "Custom Attribute6");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute7] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute7, "Custom Attribute7");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute8] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute8, "Custom Attribute8");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute9] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute9, "Custom Attribute9");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute10] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute10, "Custom Attribute10");

            // Together with the entries above, these complete custom attributes 1 to 15. A key
            // numbered outside that range would throw on lookup.
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute11] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute11, "Custom Attribute11");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute12] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute12, "Custom Attribute12");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute13] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute13, "Custom Attribute13");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute14] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute14, "Custom Attribute14");
            allSystemInfoMap[UIRequierdSystem.ADCustomAttribute15] = new UIRequierdSystemInfo(UIRequierdSystem.ADCustomAttribute15, "Custom Attribute15");

            // Labels are free text and need not match the key's casing. ProhibitSendandReceiveAt,
            // for instance, shows with a capital And that its key name does not use.
            allSystemInfoMap[UIRequierdSystem.SendOnBehalf] = new UIRequierdSystemInfo(UIRequierdSystem.SendOnBehalf, "Send On Behalf");
            allSystemInfoMap[UIRequierdSystem.FullAcessPermission] = new UIRequierdSystemInfo(UIRequierdSystem.FullAcessPermission, "Full Acess Permission");
            allSystemInfoMap[UIRequierdSystem.ProhibitSendandReceiveAt] = new UIRequierdSystemInfo(UIRequierdSystem.ProhibitSendandReceiveAt, "Prohibit Send And Receive At");
            allSystemInfoMap[UIRequierdSystem.UnifiedExchangeUM] = new UIRequierdSystemInfo(UIRequierdSystem.UnifiedExchangeUM, "Unified Exchange UM");
            allSystemInfoMap[UIRequierdSystem.UnifiedUMMailboxPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.UnifiedUMMailboxPolicy, "Unified UM Mailbox Policy");

            // This run and the next three groups are long, spaced phrases built by hand from each
            // key name, so edits to them touch only the display text.
            allSystemInfoMap[UIRequierdSystem.NotifyEmail] = new UIRequierdSystemInfo(UIRequierdSystem.NotifyEmail, "Notify Email");
            allSystemInfoMap[UIRequierdSystem.PilotNumber] = new UIRequierdSystemInfo(UIRequierdSystem.PilotNumber, "Pilot Number");
            allSystemInfoMap[UIRequierdSystem.UnifiedPIN] = new UIRequierdSystemInfo(UIRequierdSystem.UnifiedPIN, "Unified PIN");
            allSystemInfoMap[UIRequierdSystem.UnifiedPINExpired] = new UIRequierdSystemInfo(UIRequierdSystem.UnifiedPINExpired, "Unified PIN Expired");
            allSystemInfoMap[UIRequierdSystem.UnifiedExtension] = new UIRequierdSystemInfo(UIRequierdSystem.UnifiedExtension, "Unified Extension");

            // SIPResourceIdentifier is separate from SIPAddress and SIPDomain above, even though
            // all three share the SIP prefix.
            allSystemInfoMap[UIRequierdSystem.SIPResourceIdentifier] = new UIRequierdSystemInfo(UIRequierdSystem.SIPResourceIdentifier, "SIP Resource Identifier");
            allSystemInfoMap[UIRequierdSystem.AirSyncNumber] = new UIRequierdSystemInfo(UIRequierdSystem.AirSyncNumber, "Air Sync Number");
            allSystemInfoMap[UIRequierdSystem.OperatorNumber] = new UIRequierdSystemInfo(UIRequierdSystem.OperatorNumber, "Operator Number");
            // The label keeps UMSMSN as one run of letters and splits only before Notification
            // Option.
            allSystemInfoMap[UIRequierdSystem.UMSMSNNotificationOption] = new UIRequierdSystemInfo(UIRequierdSystem.UMSMSNNotificationOption, "UMSMSN Notification Option");
            allSystemInfoMap[UIRequierdSystem.UnifiedFAXEnabled] = new UIRequierdSystemInfo(UIRequierdSystem.UnifiedFAXEnabled, "Unified FAX Enabled");

            // This group sets long labels for keys that end in Enabled. The text a UI shows for
            // each comes straight from these strings through getUIRequiredInfo.
            allSystemInfoMap[UIRequierdSystem.PinlessAccessToVoiceMailEnabled] = new UIRequierdSystemInfo(UIRequierdSystem.PinlessAccessToVoiceMailEnabled, "Pinless Access To Voice Mail Enabled");
            allSystemInfoMap[UIRequierdSystem.SubscriberAccessEnabled] = new UIRequierdSystemInfo(UIRequierdSystem.SubscriberAccessEnabled, "Subscriber Access Enabled");
            allSystemInfoMap[UIRequierdSystem.TUIAccessToCalendarEnabled] = new UIRequierdSystemInfo(UIRequierdSystem.TUIAccessToCalendarEnabled, "TUI Access To Calendar Enabled");
            allSystemInfoMap[UIRequierdSystem.PlayOnPhoneEnabled] = new UIRequierdSystemInfo(UIRequierdSystem.PlayOnPhoneEnabled, "Play On Phone Enabled");
            allSystemInfoMap[UIRequierdSystem.AllowUMCallsFromNonUser] = new UIRequierdSystemInfo(UIRequierdSystem.AllowUMCallsFromNonUser, "Allow UM Calls From NonUser");

            // The labels here keep the key's own spelling of its last word, because each label is
            // copied as written.
            allSystemInfoMap[UIRequierdSystem.CallAnsweringRulesEnabled] = new UIRequierdSystemInfo(UIRequierdSystem.CallAnsweringRulesEnabled, "Call Answering Rules Enabled");
            allSystemInfoMap[UIRequierdSystem.AnonymousCallersCanLeaveMessages] = new UIRequierdSystemInfo(UIRequierdSystem.AnonymousCallersCanLeaveMessages, "Anonymous Callers Can Leave Messages");
            allSystemInfoMap[UIRequierdSystem.AutomaticSpeechRecognitionEnbled] = new UIRequierdSystemInfo(UIRequierdSystem.AutomaticSpeechRecognitionEnbled, "Automatic Speech Recognition Enbled");
            allSystemInfoMap[UIRequierdSystem.MissedCallNotificationEnbled] = new UIRequierdSystemInfo(UIRequierdSystem.MissedCallNotificationEnbled, "Missed Call Notification Enbled");

            // These labels join the prefix to the next word without a space, unlike the earlier
            // prefixed group whose labels put a space inside the prefix. A prefix match on label
            // text would therefore treat the two groups as different.
            allSystemInfoMap[UIRequierdSystem.Office365DirSync] = new UIRequierdSystemInfo(UIRequierdSystem.Office365DirSync, "Office365 DirSync");
            allSystemInfoMap[UIRequierdSystem.Office365ExchangeHybridServer] = new UIRequierdSystemInfo(UIRequierdSystem.Office365ExchangeHybridServer, "Office365 Exchange Hybrid Server");
            // This key is separate from the earlier DomainController key, so each gets its own
            // label and its own info object.
            allSystemInfoMap[UIRequierdSystem.Office365DomainController] = new UIRequierdSystemInfo(UIRequierdSystem.Office365DomainController, "Office365 Domain Controller");
            // The numbered hybrid attributes begin here at 1 and run without gaps.
            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute1] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute1, "Office365 Hybrid Attribute1");
            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute2] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute2, "Office365 Hybrid Attribute2");

            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute3] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute3, "Office365 Hybrid Attribute3");
            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute4] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute4, "Office365 Hybrid Attribute4");
            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute5] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute5, "Office365 Hybrid Attribute5");
            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute6] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute6, "Office365 Hybrid Attribute6");
            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute7] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute7, "Office365 Hybrid Attribute7");

            // The hybrid attributes stop at 9, and this is the table's last assignment, so the
            // table is complete once these two lines run.
            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute8] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute8, "Office365 Hybrid Attribute8");
            allSystemInfoMap[UIRequierdSystem.Office365HybridAttribute9] = new UIRequierdSystemInfo(UIRequierdSystem.Office365HybridAttribute9, "Office365 Hybrid Attribute9");
        }

        /// <summary>
        /// Looks the key up through the IDictionary indexer. When the key was never assigned in the
        /// constructor, this throws KeyNotFoundException rather than returning null, so a caller
        /// holding such a key must catch the exception or avoid the call. A key that is assigned
        /// always gives back the one info object stored for it.
        /// </summary>
        public UIRequierdSystemInfo getUIRequiredInfo(UIRequierdSystem sys)
        {
            // For example, passing UIRequierdSystem.City returns the object built with the label
            // City, and every later call with City returns that same object.
            return allSystemInfoMap[sys];
        }
        /// <summary>
        /// Returns the sorted list's own value collection, in key order, holding the same objects
        /// that getUIRequiredInfo returns. That collection is read-only, so calling Add or Remove
        /// on it throws NotSupportedException.
        /// </summary>
        public ICollection<UIRequierdSystemInfo> getAllUIRequiredInfo()
        {
            // Because only the constructor fills the table, this collection holds one item per
            // distinct key assigned there. A key assigned twice would appear once, with its last
            // label.
            return allSystemInfoMap.Values;
        }
    }
}
