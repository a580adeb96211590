/*
 * Defines UIRequierdSystemInfo, which pairs a UIRequierdSystem value with a label, and a manager
 * that builds one table of these entries for the listed values. The manager is reached through
 * getInstance, which constructs it once; the constructor fills the table, and getUIRequiredInfo
 * and getAllUIRequiredInfo read from it. Because the entries are mutable class instances handed
 * out by reference, a property changed through either getter changes the shared entry that every
 * later caller sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Mutable pair of an enum value and its label. Both properties have public setters, so the
    /// pairing made in the constructor can be changed later by any holder of the object.
    /// </summary>
    public class UIRequierdSystemInfo
    {
        /// <summary>
        /// Stores both arguments as given, with no check. A null p becomes a null DisplayName, and
        /// ToString then returns null.
        /// </summary>
        public UIRequierdSystemInfo(UIRequierdSystem uiCustomizationSystem, String p)
        {
            this.UICustomizationSystem = uiCustomizationSystem;
            this.DisplayName = p;
        }

        /// <summary>
        /// The enum value this entry describes. The manager uses the same value as the entry's key.
        /// Setting this property later does not move the entry to another key in the manager's map,
        /// so the key and this value can then differ.
        /// </summary>
        public UIRequierdSystem UICustomizationSystem
        {
            get;
            set;
        }

        public String DisplayName { get; set; }

        /// <summary>
        /// Makes string conversion yield only the label. For example, an entry built with (City,
        /// "City") converts to "City" rather than to the type name.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }
    }

    /// <summary>
    /// Only one instance is created through getInstance, since the constructor is private. It
    /// offers keyed lookup of a single entry and an ordered listing of all entries.
    /// </summary>
    public class UIRequierdSystemInfoManager
    {
        /// <summary>
        /// Null until the first getInstance call, then it holds the one instance; nothing here
        /// resets it.
        /// </summary>
        private static UIRequierdSystemInfoManager s_instance;
        
        /// <summary>
        /// On the first call s_instance is null, so the constructor runs and fills the map, and the
        /// new object is stored. Every later call skips the null branch and returns that same
        /// object, so the entries are created once and then shared.
        /// </summary>
        public static UIRequierdSystemInfoManager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new UIRequierdSystemInfoManager();
            }
            return s_instance;
        }

        /// <summary>
        /// Keyed by the enum value, so each key holds at most one entry. SortedList orders keys
        /// with the default comparer, which for an enum means ascending underlying numeric value.
        /// getAllUIRequiredInfo returns entries in that order, not in the order of the assignments
        /// below.
        /// </summary>
        private IDictionary<UIRequierdSystem, UIRequierdSystemInfo> allSystemInfoMap = new SortedList<UIRequierdSystem, UIRequierdSystemInfo>();
        
        /// <summary>
        /// Registers one entry per listed enum value, giving each info object the same value as its
        /// key, so UICustomizationSystem matches the key at construction time. Indexer assignment
        /// replaces rather than throws on a repeated key, so if a value were assigned twice the
        /// last assignment would be the one kept.
        /// </summary>
        private UIRequierdSystemInfoManager()
        {
            // ALL is stored like any other entry, so it appears in getAllUIRequiredInfo at the
            // position its numeric value sorts to.
            allSystemInfoMap[UIRequierdSystem.ALL] = new UIRequierdSystemInfo(UIRequierdSystem.ALL, "All");
            // Reordering these assignments changes neither lookups nor the listing order, since
            // the SortedList places each entry by its key.
            allSystemInfoMap[UIRequierdSystem.ExchangeServer] = new UIRequierdSystemInfo(UIRequierdSystem.ExchangeServer,"Exchange Server");
            allSystemInfoMap[UIRequierdSystem.ADSelectGroup] = new UIRequierdSystemInfo(UIRequierdSystem.ADSelectGroup,"AD Select Group");
            allSystemInfoMap[UIRequierdSystem.ArchiveDatabase] = new UIRequierdSystemInfo(UIRequierdSystem.ArchiveDatabase,"Archive Database");
            allSystemInfoMap[UIRequierdSystem.ArchivePolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ArchivePolicy,"Archive Policy");
            allSystemInfoMap[UIRequierdSystem.Access] = new UIRequierdSystemInfo(UIRequierdSystem.Access,"Access");
            allSystemInfoMap[UIRequierdSystem.AccountDisabled] = new UIRequierdSystemInfo(UIRequierdSystem.AccountDisabled,"Account Disabled");
            allSystemInfoMap[UIRequierdSystem.AccountExpiresAfter] = new UIRequierdSystemInfo(UIRequierdSystem.AccountExpiresAfter,"Account Expires After");
            allSystemInfoMap[UIRequierdSystem.AccountExpiresOn] = new UIRequierdSystemInfo(UIRequierdSystem.AccountExpiresOn,"Account Expires On");
            allSystemInfoMap[UIRequierdSystem.ActiveSyncPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ActiveSyncPolicy,"Active Sync Policy");
            allSystemInfoMap[UIRequierdSystem.AdditionalSMTP] = new UIRequierdSystemInfo(UIRequierdSystem.AdditionalSMTP,"Additional SMTP");
            allSystemInfoMap[UIRequierdSystem.AllowAccess] = new UIRequierdSystemInfo(UIRequierdSystem.AllowAccess,"Allow Access");
            allSystemInfoMap[UIRequierdSystem.ArchiveQuota] = new UIRequierdSystemInfo(UIRequierdSystem.ArchiveQuota,"Archive Quota");
            allSystemInfoMap[UIRequierdSystem.ExchagneActiveSyncPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ExchagneActiveSyncPolicy,"Exchagne ActiveSync Policy");
            allSystemInfoMap[UIRequierdSystem.ArchiveWarning] = new UIRequierdSystemInfo(UIRequierdSystem.ArchiveWarning,"Archive Warning");
            allSystemInfoMap[UIRequierdSystem.ArchivingPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ArchivingPolicy,"Archiving Policy");
            allSystemInfoMap[UIRequierdSystem.AutoDiscovery] = new UIRequierdSystemInfo(UIRequierdSystem.AutoDiscovery,"Auto Discovery");
            allSystemInfoMap[UIRequierdSystem.ChangePassword] = new UIRequierdSystemInfo(UIRequierdSystem.ChangePassword,"Change Password");
            allSystemInfoMap[UIRequierdSystem.City] = new UIRequierdSystemInfo(UIRequierdSystem.City,"City");
            allSystemInfoMap[UIRequierdSystem.ClientPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ClientPolicy,"Client Policy");
            allSystemInfoMap[UIRequierdSystem.ClientVersionPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ClientVersionPolicy,"Client Version Policy");
            allSystemInfoMap[UIRequierdSystem.CNFormat] = new UIRequierdSystemInfo(UIRequierdSystem.CNFormat,"CN Format");
            allSystemInfoMap[UIRequierdSystem.Company] = new UIRequierdSystemInfo(UIRequierdSystem.Company, "Company");
            allSystemInfoMap[UIRequierdSystem.ConferencingPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ConferencingPolicy,"Conferencing Policy");
            allSystemInfoMap[UIRequierdSystem.ControlAccess] = new UIRequierdSystemInfo(UIRequierdSystem.ControlAccess,"Control Access");
            allSystemInfoMap[UIRequierdSystem.Country] = new UIRequierdSystemInfo(UIRequierdSystem.Country,"Country");
            allSystemInfoMap[UIRequierdSystem.DefaultPassword] = new UIRequierdSystemInfo(UIRequierdSystem.DefaultPassword,"Default Password");
            allSystemInfoMap[UIRequierdSystem.DeliveryOptions] = new UIRequierdSystemInfo(UIRequierdSystem.DeliveryOptions,"Delivery Options");
            allSystemInfoMap[UIRequierdSystem.DenyAccess] = new UIRequierdSystemInfo(UIRequierdSystem.DenyAccess,"Deny Access");
            allSystemInfoMap[UIRequierdSystem.Department] = new UIRequierdSystemInfo(UIRequierdSystem.Department,"Department");
            allSystemInfoMap[UIRequierdSystem.DepartmentNumber] = new UIRequierdSystemInfo(UIRequierdSystem.DepartmentNumber,"Department Number");
            allSystemInfoMap[UIRequierdSystem.Description] = new UIRequierdSystemInfo(UIRequierdSystem.Description,"Description");
            allSystemInfoMap[UIRequierdSystem.DialPlan] = new UIRequierdSystemInfo(UIRequierdSystem.DialPlan,"Dial Plan");
            allSystemInfoMap[UIRequierdSystem.DisplayNameFormat] = new UIRequierdSystemInfo(UIRequierdSystem.DisplayNameFormat,"Display Name Format");
            allSystemInfoMap[UIRequierdSystem.Division] = new UIRequierdSystemInfo(UIRequierdSystem.Division,"Division");
            allSystemInfoMap[UIRequierdSystem.DomainController] = new UIRequierdSystemInfo(UIRequierdSystem.DomainController,"Domain Controller");
            allSystemInfoMap[UIRequierdSystem.EmailFormat] = new UIRequierdSystemInfo(UIRequierdSystem.EmailFormat,"Email Format");
            allSystemInfoMap[UIRequierdSystem.EmployeeID] = new UIRequierdSystemInfo(UIRequierdSystem.EmployeeID,"Employee ID");
            allSystemInfoMap[UIRequierdSystem.EmployeeNumber] = new UIRequierdSystemInfo(UIRequierdSystem.EmployeeNumber,"Employee Number");
            allSystemInfoMap[UIRequierdSystem.EmployeeType] = new UIRequierdSystemInfo(UIRequierdSystem.EmployeeType,"Employee Type");
            allSystemInfoMap[UIRequierdSystem.ExternalAccessPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ExternalAccessPolicy,"External Access Policy");
            allSystemInfoMap[UIRequierdSystem.Fax] = new UIRequierdSystemInfo(UIRequierdSystem.Fax,"Fax");
            allSystemInfoMap[UIRequierdSystem.HiddenGAL] = new UIRequierdSystemInfo(UIRequierdSystem.HiddenGAL,"Hidden GAL");
            allSystemInfoMap[UIRequierdSystem.HomeFolderePath] = new UIRequierdSystemInfo(UIRequierdSystem.HomeFolderePath,"HomeFoldere Path");
            allSystemInfoMap[UIRequierdSystem.IPPhone] = new UIRequierdSystemInfo(UIRequierdSystem.IPPhone,"IP Phone");
            allSystemInfoMap[UIRequierdSystem.IssueWarning] = new UIRequierdSystemInfo(UIRequierdSystem.IssueWarning,"Issue Warning");
            allSystemInfoMap[UIRequierdSystem.JPGPhoto] = new UIRequierdSystemInfo(UIRequierdSystem.JPGPhoto,"JPG Photo");
            allSystemInfoMap[UIRequierdSystem.KeepDeletedItem] = new UIRequierdSystemInfo(UIRequierdSystem.KeepDeletedItem,"Keep Deleted Item");
            allSystemInfoMap[UIRequierdSystem.LineURI] = new UIRequierdSystemInfo(UIRequierdSystem.LineURI,"Line URI");
            allSystemInfoMap[UIRequierdSystem.LineURI2] = new UIRequierdSystemInfo(UIRequierdSystem.LineURI2,"Line URI2");
            allSystemInfoMap[UIRequierdSystem.LocationPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.LocationPolicy,"Location Policy");
            allSystemInfoMap[UIRequierdSystem.LogonScript] = new UIRequierdSystemInfo(UIRequierdSystem.LogonScript,"Logon Script");
            allSystemInfoMap[UIRequierdSystem.LyncServer] = new UIRequierdSystemInfo(UIRequierdSystem.LyncServer,"Lync Server");
            allSystemInfoMap[UIRequierdSystem.MailBoxDatabase] = new UIRequierdSystemInfo(UIRequierdSystem.MailBoxDatabase,"MailBox Database");
            allSystemInfoMap[UIRequierdSystem.MailBoxDatabase2] = new UIRequierdSystemInfo(UIRequierdSystem.MailBoxDatabase2,"MailBox Database2");
            allSystemInfoMap[UIRequierdSystem.ManagedFolder] = new UIRequierdSystemInfo(UIRequierdSystem.ManagedFolder,"Managed Folder");
            allSystemInfoMap[UIRequierdSystem.ManagedFolderPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.ManagedFolderPolicy,"Managed Folder Policy");
            allSystemInfoMap[UIRequierdSystem.Manager] = new UIRequierdSystemInfo(UIRequierdSystem.Manager,"Manager");
            allSystemInfoMap[UIRequierdSystem.NewUserAD] = new UIRequierdSystemInfo(UIRequierdSystem.NewUserAD,"New User AD");
            allSystemInfoMap[UIRequierdSystem.Notes] = new UIRequierdSystemInfo(UIRequierdSystem.Notes,"Notes");
            allSystemInfoMap[UIRequierdSystem.Office] = new UIRequierdSystemInfo(UIRequierdSystem.Office,"Office");
            allSystemInfoMap[UIRequierdSystem.OverirdeSMTP] = new UIRequierdSystemInfo(UIRequierdSystem.OverirdeSMTP,"Overirde SMTP");
            allSystemInfoMap[UIRequierdSystem.OWAPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.OWAPolicy,"OWA Policy");
            allSystemInfoMap[UIRequierdSystem.PasswordExpired] = new UIRequierdSystemInfo(UIRequierdSystem.PasswordExpired,"Password Expired");
            allSystemInfoMap[UIRequierdSystem.PINPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.PINPolicy,"PIN Policy");
            allSystemInfoMap[UIRequierdSystem.PrivateLine] = new UIRequierdSystemInfo(UIRequierdSystem.PrivateLine,"Private Line");
            allSystemInfoMap[UIRequierdSystem.ProfilePath] = new UIRequierdSystemInfo(UIRequierdSystem.ProfilePath,"Profile Path");
            allSystemInfoMap[UIRequierdSystem.ProhibitSend] = new UIRequierdSystemInfo(UIRequierdSystem.ProhibitSend,"Prohibit Send");
            allSystemInfoMap[UIRequierdSystem.RegistrarTool] = new UIRequierdSystemInfo(UIRequierdSystem.RegistrarTool,"Registrar Tool");
            allSystemInfoMap[UIRequierdSystem.RetantionPolicy] = new UIRequierdSystemInfo(UIRequierdSystem.RetantionPolicy,"Retantion Policy");
            allSystemInfoMap[UIRequierdSystem.SamAccountName] = new UIRequierdSystemInfo(UIRequierdSystem.SamAccountName,"Sam Account Name");
            allSystemInfoMap[UIRequierdSystem.SIPAddress] = new UIRequierdSystemInfo(UIRequierdSystem.SIPAddress,"SIP Address");
            allSystemInfoMap[UIRequierdSystem.SIPAddressType] = new UIRequierdSystemInfo(UIRequierdSystem.SIPAddressType,"SIP Address Type");
            allSystemInfoMap[UIRequierdSystem.SIPDomain] = new UIRequierdSystemInfo(UIRequierdSystem.SIPDomain,"SIP Domain");
            allSystemInfoMap[UIRequierdSystem.State] = new UIRequierdSystemInfo(UIRequierdSystem.State,"State");
            allSystemInfoMap[UIRequierdSystem.Street] = new UIRequierdSystemInfo(UIRequierdSystem.Street,"Street");
            allSystemInfoMap[UIRequierdSystem.Telephony] = new UIRequierdSystemInfo(UIRequierdSystem.Telephony,"Telephony");
            allSystemInfoMap[UIRequierdSystem.UPNFormat] = new UIRequierdSystemInfo(UIRequierdSystem.UPNFormat,"UPN Format");
            allSystemInfoMap[UIRequierdSystem.UPNSuffix] = new UIRequierdSystemInfo(UIRequierdSystem.UPNSuffix,"UPN Suffix");
            allSystemInfoMap[UIRequierdSystem.VoicePolicy] = new UIRequierdSystemInfo(UIRequierdSystem.VoicePolicy,"Voice Policy");
            allSystemInfoMap[UIRequierdSystem.WebPage] = new UIRequierdSystemInfo(UIRequierdSystem.WebPage,"Web Page");
            allSystemInfoMap[UIRequierdSystem.Zip] = new UIRequierdSystemInfo(UIRequierdSystem.Zip,"Zip");
            
        }

        /// <summary>
        /// Reads one entry through the dictionary indexer. For a value the constructor did not
        /// register, this throws KeyNotFoundException instead of returning null. The returned
        /// object is the one stored in the map, so setting its DisplayName changes what later
        /// lookups and the listing show.
        /// </summary>
        public UIRequierdSystemInfo getUIRequiredInfo(UIRequierdSystem sys)
        {
            return this.allSystemInfoMap[sys];
        }

        /// <summary>
        /// Hands out the map's own Values collection, in ascending key order and including ALL,
        /// instead of a new list. The elements are the stored entries themselves, so edits to them
        /// are seen by every other caller of either getter.
        /// </summary>
        public ICollection<UIRequierdSystemInfo> getAllUIRequiredInfo()
        {
            return allSystemInfoMap.Values;
        }

    }
}
