using System.Collections;

namespace ZTermAccountManager
{
    /// <summary>
    /// The settings of one termination job: the account, the systems to act on, the environment
    /// of each system and the tasks to run there. The window fills it from its form and hands it to
    /// the background worker; TermProcessor fills it from a template. Unset values keep their
    /// defaults (false, null, an empty custom attribute array).
    /// </summary>
    public class NewTerm
    {
        /// <summary>
        /// Every string setting starts as null, not empty, so a value never set and one set to an
        /// empty string are different values to whoever reads them.
        /// </summary>
        public string EnvConfigADResetPassword { get; set; }
        public string EnvConfigADTermOU { get; set; }
        public string EnvConfigExchange2010Server { get; set; }
        public string EnvConfigExchangeVersion { get; set; }
        public bool EnvConfigFileExporttoxml { get; set; }
        public string EnvConfigFileHomeFolerDestPath { get; set; }
        public string EnvConfigFilePSTDestPath { get; set; }
        public string EnvConfigLyncLyncServer { get; set; }
        public string EnvConfigOffice365AccountSkuId { get; set; }
        public string EnvConfigOffice365Password { get; set; }
        public string EnvConfigOffice365UPNsuffix { get; set; }
        public string EnvConfigOffice365UserID { get; set; }
        /// <summary>
        /// ArrayList properties start as null, not as an empty list, so a job with no resource
        /// mailboxes set has null here and readers need a null check before iterating. The list is
        /// untyped, so the element type depends on whoever fills it.
        /// </summary>
        public ArrayList EnvConfigResourceMailboxList { get; set; }
        public string EnvConfigSalesForceAdminPassword { get; set; }
        public string EnvConfigSalesForceAdminUser { get; set; }
        public string EnvConfigSalesForceSecurityToken { get; set; }
        /// <summary>
        /// Same null default as the resource mailbox list: unset means null, not an empty list of
        /// groups.
        /// </summary>
        public ArrayList TaskADGroups { get; set; }
        public string TaskConfigOffice365ChangeDLOwnerto { get; set; }
        public bool TaskConfigOffice365ClearOOO { get; set; }
        public string TaskConfigOffice365ForwardEmailTo { get; set; }
        public string TaskConfigOffice365GrantFullAccessPermissionTo { get; set; }
        public bool TaskConfigOffice365HideUserFromGAL { get; set; }
        public bool TaskConfigOffice365RemoveCalendarItems { get; set; }
        public bool TaskConfigOffice365RemoveLicense { get; set; }
        public bool TaskConfigOffice365RemoveUser { get; set; }
        public string TaskConfigOffice365ResetPassword { get; set; }
        public string TaskConfigOffice365SetCustomAttribute5to { get; set; }
        public string TaskConfigOffice365SetOOOto { get; set; }
        public bool TaskConfigSalesForceDisableUser { get; set; }
        public string TaskConfigSalesForceUsername { get; set; }
        public bool TasksADClearManager { get; set; }
        public string TasksADDescription { get; set; }
        public bool TasksADDisableADAccount { get; set; }
        public bool TasksADMoveToTermedOU { get; set; }
        public string TasksADNotes { get; set; }
        public bool TasksADRemoveAccount { get; set; }
        public bool TasksADRemoveGroups { get; set; }
        public bool TasksADResetADPassword { get; set; }
        public string TasksCustomScriptRunAt { get; set; }
        public bool TasksExchange2010CancelMeetings { get; set; }
        public bool TasksExchange2010ClearOOO { get; set; }
        public bool TasksExchange2010DisableExchangeActiveSync { get; set; }
        public bool TasksExchange2010DisableIMAP4 { get; set; }
        public bool TasksExchange2010DisableMAPI { get; set; }
        public bool TasksExchange2010DisableOutlookWebApp { get; set; }
        public bool TasksExchange2010DisablePOP3 { get; set; }
        /// <summary>
        /// These fifteen single-attribute properties are separate auto-properties from
        /// TasksExchange2010ExchangeCustomAttributes. Nothing in this class links them, so setting
        /// one never changes the array, and changing the array never changes these. The array
        /// starts with 15 null slots, where index 0 is CustomAttribute1 and index 14 is
        /// CustomAttribute15. Its public setter lets a caller replace it with an array of another
        /// length or with null.
        /// </summary>
        public string TasksExchange2010ExchangeCustomAttribute1 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute10 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute11 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute12 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute13 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute14 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute15 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute2 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute3 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute4 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute5 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute6 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute7 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute8 { get; set; }
        public string TasksExchange2010ExchangeCustomAttribute9 { get; set; }
        /// <summary>CustomAttribute1 to 15, in that order.</summary>
        public string[] TasksExchange2010ExchangeCustomAttributes { get; set; } = new string[15];
        public string TasksExchange2010ExchangeUMPIN { get; set; }
        public bool TasksExchange2010ExchangeUMPINExpired { get; set; }
        public string TasksExchange2010MeetingCancelationMessage { get; set; }
        public string TasksExchange2010MoveMailboxTo { get; set; }
        public bool TasksExchange2010RemoveCalItems { get; set; }
        public string TasksExchange2010SetOOO { get; set; }
        public string TasksExchangeChangeDLOwner { get; set; }
        public bool TasksExchangeDisableMailbox { get; set; }
        public bool TasksExchangeExportArchiveToPST { get; set; }
        public bool TasksExchangeExportToPST { get; set; }
        public bool TasksExchangeForwardEmailcheckbox { get; set; }
        public string TasksExchangeForwardEmailto { get; set; }
        public bool TasksExchangeForwardEmailtoADmanager { get; set; }
        public string TasksExchangeGrantFullAccessto { get; set; }
        public bool TasksExchangeGrantFullAccesstoADManager { get; set; }
        public bool TasksExchangeHideFromGAL { get; set; }
        public bool TasksExchangePerformaRemoteWipe { get; set; }
        public bool TasksExchangeRemoveMobiblePhonePartership { get; set; }
        public string TasksFileCustomScriptPath { get; set; }
        public bool TasksFileMoveHomeFolder { get; set; }
        public bool TasksFileRunCustomScript { get; set; }
        public string TasksFileScriptArgument { get; set; }
        public bool TasksLyncDisableLync { get; set; }
        public bool TaskscheckBoxCopyProfilePathto { get; set; }
        public string TaskstextBoxCopyProfilePathto { get; set; }
        public string UPN { get; set; }
        /// <summary>
        /// All the bool settings start false. A fresh NewTerm therefore selects no system here and
        /// turns on no task until the form or a template sets them.
        /// </summary>
        public bool UserConfigADAccount { get; set; }
        public bool UserConfigExchangeMailbox { get; set; }
        public bool UserConfigFileOperations { get; set; }
        public bool UserConfigLyncAccount { get; set; }
        public bool UserConfigOffice365 { get; set; }
        public bool UserConfigSalesForce { get; set; }
        public string UserConfigSamAccountName { get; set; }
    }
}
