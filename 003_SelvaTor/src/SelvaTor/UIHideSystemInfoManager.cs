/*
 * Holds one shared lookup table that pairs each UIHideSystem value registered in the constructor
 * with a UIHideSystemInfo carrying a readable label. Callers reach it only through getInstance,
 * which builds the instance on the first call. The private constructor fills the table once, and
 * the two getters then only read from it. getUIHideInfo answers for a single value, while
 * getAllUIHideInfo hands back every registered entry ordered by the enum keys rather than by the
 * order the entries were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Only one instance is ever made through getInstance, because the constructor is private.
    /// Nothing in the class changes the map after construction, so every caller reads the same
    /// entries.
    /// </summary>
    public class UIHideSystemInfoManager
    {
        /// <summary>
        /// Null until the first getInstance call, then set to the one instance; nothing here clears
        /// it afterwards.
        /// </summary>
        private static UIHideSystemInfoManager s_instance;
        
        /// <summary>
        /// Creates the manager on the first call and returns the cached one on every later call. On
        /// the first call s_instance is null, so the constructor runs, fills the map and the result
        /// is stored. On the second call the null check fails and the same object comes back, so
        /// the map is built only once.
        /// </summary>
        public static UIHideSystemInfoManager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new UIHideSystemInfoManager();
            }
            return s_instance;
        }

        /// <summary>
        /// Keyed by the enum value, so each key appears at most once. SortedList orders its keys
        /// with the default comparer, which for an enum compares the underlying numeric values.
        /// That numeric order is the order getAllUIHideInfo returns, whatever order the constructor
        /// adds entries in.
        /// </summary>
        private IDictionary<UIHideSystem, UIHideSystemInfo> allSystemInfoMap = new SortedList<UIHideSystem, UIHideSystemInfo>();
        
        /// <summary>
        /// Registers one entry per listed enum value, passing that same value into the info object,
        /// so each entry's key matches the system value it was built with. Indexer assignment
        /// replaces an existing key instead of throwing, so if a value were assigned twice the
        /// later entry would be the one kept.
        /// </summary>
        private UIHideSystemInfoManager()
        {
            // ALL is stored like any other entry, so it is also part of getAllUIHideInfo, placed
            // wherever its numeric value sorts among the others.
            allSystemInfoMap[UIHideSystem.ALL] = new UIHideSystemInfo(UIHideSystem.ALL, "All");
            // The order of these assignments affects neither lookups nor the listing, because the
            // SortedList positions each entry by its key.
            allSystemInfoMap[UIHideSystem.ExchangeServer] = new UIHideSystemInfo(UIHideSystem.ExchangeServer,"Exchange Server");
            allSystemInfoMap[UIHideSystem.ADSelectGroup] = new UIHideSystemInfo(UIHideSystem.ADSelectGroup,"AD Select Group");
            allSystemInfoMap[UIHideSystem.ArchiveDatabase] = new UIHideSystemInfo(UIHideSystem.ArchiveDatabase,"Archive Database");
            allSystemInfoMap[UIHideSystem.ArchivePolicy] = new UIHideSystemInfo(UIHideSystem.ArchivePolicy,"Archive Policy");
            allSystemInfoMap[UIHideSystem.Access] = new UIHideSystemInfo(UIHideSystem.Access,"Access");
            allSystemInfoMap[UIHideSystem.AccountDisabled] = new UIHideSystemInfo(UIHideSystem.AccountDisabled,"Account Disabled");
            allSystemInfoMap[UIHideSystem.AccountExpiresAfter] = new UIHideSystemInfo(UIHideSystem.AccountExpiresAfter,"Account Expires After");
            allSystemInfoMap[UIHideSystem.AccountExpiresOn] = new UIHideSystemInfo(UIHideSystem.AccountExpiresOn,"Account Expires On");
            allSystemInfoMap[UIHideSystem.ActiveSyncPolicy] = new UIHideSystemInfo(UIHideSystem.ActiveSyncPolicy,"Active Sync Policy");
            allSystemInfoMap[UIHideSystem.AdditionalSMTP] = new UIHideSystemInfo(UIHideSystem.AdditionalSMTP,"Additional SMTP");
            allSystemInfoMap[UIHideSystem.AllowAccess] = new UIHideSystemInfo(UIHideSystem.AllowAccess,"Allow Access");
            allSystemInfoMap[UIHideSystem.ArchiveQuota] = new UIHideSystemInfo(UIHideSystem.ArchiveQuota,"Archive Quota");
            allSystemInfoMap[UIHideSystem.ExchagneActiveSyncPolicy] = new UIHideSystemInfo(UIHideSystem.ExchagneActiveSyncPolicy,"Exchagne ActiveSync Policy");
            allSystemInfoMap[UIHideSystem.ArchiveWarning] = new UIHideSystemInfo(UIHideSystem.ArchiveWarning,"Archive Warning");
            allSystemInfoMap[UIHideSystem.ArchivingPolicy] = new UIHideSystemInfo(UIHideSystem.ArchivingPolicy,"Archiving Policy");
            allSystemInfoMap[UIHideSystem.AutoDiscovery] = new UIHideSystemInfo(UIHideSystem.AutoDiscovery,"Auto Discovery");
            allSystemInfoMap[UIHideSystem.ChangePassword] = new UIHideSystemInfo(UIHideSystem.ChangePassword,"Change Password");
            allSystemInfoMap[UIHideSystem.City] = new UIHideSystemInfo(UIHideSystem.City,"City");
            allSystemInfoMap[UIHideSystem.ClientPolicy] = new UIHideSystemInfo(UIHideSystem.ClientPolicy,"Client Policy");
            allSystemInfoMap[UIHideSystem.ClientVersionPolicy] = new UIHideSystemInfo(UIHideSystem.ClientVersionPolicy,"Client Version Policy");
            allSystemInfoMap[UIHideSystem.CNFormat] = new UIHideSystemInfo(UIHideSystem.CNFormat,"CN Format");
            allSystemInfoMap[UIHideSystem.Company] = new UIHideSystemInfo(UIHideSystem.Company, "Company");
            allSystemInfoMap[UIHideSystem.ConferencingPolicy] = new UIHideSystemInfo(UIHideSystem.ConferencingPolicy,"Conferencing Policy");
            allSystemInfoMap[UIHideSystem.ControlAccess] = new UIHideSystemInfo(UIHideSystem.ControlAccess,"Control Access");
            allSystemInfoMap[UIHideSystem.Country] = new UIHideSystemInfo(UIHideSystem.Country,"Country");
            allSystemInfoMap[UIHideSystem.DefaultPassword] = new UIHideSystemInfo(UIHideSystem.DefaultPassword,"Default Password");
            allSystemInfoMap[UIHideSystem.DeliveryOptions] = new UIHideSystemInfo(UIHideSystem.DeliveryOptions,"Delivery Options");
            allSystemInfoMap[UIHideSystem.DenyAccess] = new UIHideSystemInfo(UIHideSystem.DenyAccess,"Deny Access");
            allSystemInfoMap[UIHideSystem.Department] = new UIHideSystemInfo(UIHideSystem.Department,"Department");
            allSystemInfoMap[UIHideSystem.DepartmentNumber] = new UIHideSystemInfo(UIHideSystem.DepartmentNumber,"Department Number");
            allSystemInfoMap[UIHideSystem.Description] = new UIHideSystemInfo(UIHideSystem.Description,"Description");
            allSystemInfoMap[UIHideSystem.DialPlan] = new UIHideSystemInfo(UIHideSystem.DialPlan,"Dial Plan");
            allSystemInfoMap[UIHideSystem.DisplayNameFormat] = new UIHideSystemInfo(UIHideSystem.DisplayNameFormat,"Display Name Format");
            allSystemInfoMap[UIHideSystem.Division] = new UIHideSystemInfo(UIHideSystem.Division,"Division");
            allSystemInfoMap[UIHideSystem.DomainController] = new UIHideSystemInfo(UIHideSystem.DomainController,"Domain Controller");
            allSystemInfoMap[UIHideSystem.EmailFormat] = new UIHideSystemInfo(UIHideSystem.EmailFormat,"Email Format");
            allSystemInfoMap[UIHideSystem.EmployeeID] = new UIHideSystemInfo(UIHideSystem.EmployeeID,"Employee ID");
            allSystemInfoMap[UIHideSystem.EmployeeNumber] = new UIHideSystemInfo(UIHideSystem.EmployeeNumber,"Employee Number");
            allSystemInfoMap[UIHideSystem.EmployeeType] = new UIHideSystemInfo(UIHideSystem.EmployeeType,"Employee Type");
            allSystemInfoMap[UIHideSystem.ExternalAccessPolicy] = new UIHideSystemInfo(UIHideSystem.ExternalAccessPolicy,"External Access Policy");
            allSystemInfoMap[UIHideSystem.Fax] = new UIHideSystemInfo(UIHideSystem.Fax,"Fax");
            allSystemInfoMap[UIHideSystem.HiddenGAL] = new UIHideSystemInfo(UIHideSystem.HiddenGAL,"Hidden GAL");
            allSystemInfoMap[UIHideSystem.HomeFolderePath] = new UIHideSystemInfo(UIHideSystem.HomeFolderePath,"HomeFoldere Path");
            allSystemInfoMap[UIHideSystem.IPPhone] = new UIHideSystemInfo(UIHideSystem.IPPhone,"IP Phone");
            allSystemInfoMap[UIHideSystem.IssueWarning] = new UIHideSystemInfo(UIHideSystem.IssueWarning,"Issue Warning");
            allSystemInfoMap[UIHideSystem.JPGPhoto] = new UIHideSystemInfo(UIHideSystem.JPGPhoto,"JPG Photo");
            allSystemInfoMap[UIHideSystem.KeepDeletedItem] = new UIHideSystemInfo(UIHideSystem.KeepDeletedItem,"Keep Deleted Item");
            allSystemInfoMap[UIHideSystem.LineURI] = new UIHideSystemInfo(UIHideSystem.LineURI,"Line URI");
            allSystemInfoMap[UIHideSystem.LineURI2] = new UIHideSystemInfo(UIHideSystem.LineURI2,"Line URI2");
            allSystemInfoMap[UIHideSystem.LocationPolicy] = new UIHideSystemInfo(UIHideSystem.LocationPolicy,"Location Policy");
            allSystemInfoMap[UIHideSystem.LogonScript] = new UIHideSystemInfo(UIHideSystem.LogonScript,"Logon Script");
            allSystemInfoMap[UIHideSystem.LyncServer] = new UIHideSystemInfo(UIHideSystem.LyncServer,"Lync Server");
            allSystemInfoMap[UIHideSystem.MailBoxDatabase] = new UIHideSystemInfo(UIHideSystem.MailBoxDatabase,"MailBox Database");
            allSystemInfoMap[UIHideSystem.MailBoxDatabase2] = new UIHideSystemInfo(UIHideSystem.MailBoxDatabase2,"MailBox Database2");
            allSystemInfoMap[UIHideSystem.ManagedFolder] = new UIHideSystemInfo(UIHideSystem.ManagedFolder,"Managed Folder");
            allSystemInfoMap[UIHideSystem.ManagedFolderPolicy] = new UIHideSystemInfo(UIHideSystem.ManagedFolderPolicy,"Managed Folder Policy");
            allSystemInfoMap[UIHideSystem.Manager] = new UIHideSystemInfo(UIHideSystem.Manager,"Manager");
            allSystemInfoMap[UIHideSystem.NewUserAD] = new UIHideSystemInfo(UIHideSystem.NewUserAD,"New User AD");
            allSystemInfoMap[UIHideSystem.Notes] = new UIHideSystemInfo(UIHideSystem.Notes,"Notes");
            allSystemInfoMap[UIHideSystem.Office] = new UIHideSystemInfo(UIHideSystem.Office,"Office");
            allSystemInfoMap[UIHideSystem.OverirdeSMTP] = new UIHideSystemInfo(UIHideSystem.OverirdeSMTP,"Overirde SMTP");
            allSystemInfoMap[UIHideSystem.OWAPolicy] = new UIHideSystemInfo(UIHideSystem.OWAPolicy,"OWA Policy");
            allSystemInfoMap[UIHideSystem.PasswordExpired] = new UIHideSystemInfo(UIHideSystem.PasswordExpired,"Password Expired");
            allSystemInfoMap[UIHideSystem.PINPolicy] = new UIHideSystemInfo(UIHideSystem.PINPolicy,"PIN Policy");
            allSystemInfoMap[UIHideSystem.PrivateLine] = new UIHideSystemInfo(UIHideSystem.PrivateLine,"Private Line");
            allSystemInfoMap[UIHideSystem.ProfilePath] = new UIHideSystemInfo(UIHideSystem.ProfilePath,"Profile Path");
            allSystemInfoMap[UIHideSystem.ProhibitSend] = new UIHideSystemInfo(UIHideSystem.ProhibitSend,"Prohibit Send");
            allSystemInfoMap[UIHideSystem.RegistrarTool] = new UIHideSystemInfo(UIHideSystem.RegistrarTool,"Registrar Tool");
            allSystemInfoMap[UIHideSystem.RetantionPolicy] = new UIHideSystemInfo(UIHideSystem.RetantionPolicy,"Retantion Policy");
            allSystemInfoMap[UIHideSystem.SamAccountName] = new UIHideSystemInfo(UIHideSystem.SamAccountName,"Sam Account Name");
            allSystemInfoMap[UIHideSystem.SIPAddress] = new UIHideSystemInfo(UIHideSystem.SIPAddress,"SIP Address");
            allSystemInfoMap[UIHideSystem.SIPAddressType] = new UIHideSystemInfo(UIHideSystem.SIPAddressType,"SIP Address Type");
            allSystemInfoMap[UIHideSystem.SIPDomain] = new UIHideSystemInfo(UIHideSystem.SIPDomain,"SIP Domain");
            allSystemInfoMap[UIHideSystem.State] = new UIHideSystemInfo(UIHideSystem.State,"State");
            allSystemInfoMap[UIHideSystem.Street] = new UIHideSystemInfo(UIHideSystem.Street,"Street");
            allSystemInfoMap[UIHideSystem.Telephony] = new UIHideSystemInfo(UIHideSystem.Telephony,"Telephony");
            allSystemInfoMap[UIHideSystem.UPNFormat] = new UIHideSystemInfo(UIHideSystem.UPNFormat,"UPN Format");
            allSystemInfoMap[UIHideSystem.UPNSuffix] = new UIHideSystemInfo(UIHideSystem.UPNSuffix,"UPN Suffix");
            allSystemInfoMap[UIHideSystem.VoicePolicy] = new UIHideSystemInfo(UIHideSystem.VoicePolicy,"Voice Policy");
            allSystemInfoMap[UIHideSystem.WebPage] = new UIHideSystemInfo(UIHideSystem.WebPage,"Web Page");
            allSystemInfoMap[UIHideSystem.Zip] = new UIHideSystemInfo(UIHideSystem.Zip,"Zip");
            
        }

        /// <summary>
        /// Looks up one entry by key through the dictionary indexer. For a value the constructor
        /// did not register, the indexer throws KeyNotFoundException rather than returning null, so
        /// callers passing such a value must expect that exception.
        /// </summary>
        public UIHideSystemInfo getUIHideInfo(UIHideSystem sys)
        {
            return this.allSystemInfoMap[sys];
        }

        /// <summary>
        /// Returns the map's own Values collection rather than building a new list, in ascending
        /// key order and including the ALL entry. Each call returns that same view of the one
        /// shared map.
        /// </summary>
        public ICollection<UIHideSystemInfo> getAllUIHideInfo()
        {
            return allSystemInfoMap.Values;
        }

    }
}
