/*
 * Carries out the termination of one user account across Active Directory, on-premises Exchange,
 * Lync, Office 365, Salesforce and file shares, and reports what it did. processTermOprations
 * takes a filled NewTerm, stores it in currentTermUser, and calls one method per system in a fixed
 * order; each method checks its own enable flag and task options on that object and returns when
 * they are off. Most steps build PowerShell Command objects, run them through
 * AdUtil.invokePipeLine on a local or remote runspace, and append a line to notificationMessage,
 * which is mailed at the end on success or failure. AD lookups share the lazily found user and
 * domain DirectoryEntry fields, and mailbox lookups cache the manager and primary SMTP address per
 * instance. A second entry point builds the NewTerm from command line parameters and a template,
 * then runs the same sequence.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Principal;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;
using SelvaTor;
using System.Security;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.IO;
using ZTerm.AppCode;
using zsales;
using ZTermFunctions;
using PasswordEncoder;
using BelneZo;
using ZTermAccountManager;
using Microsoft.Exchange.WebServices.Data;

namespace ZTerm
{
  public class TermProcessor
  {
    /// <summary>
    /// Report body collected across the whole run: each addNotificationMessage call appends one
    /// line ending in CRLF, and sendZTermRunNotification or sendZTermFailedNotification mails the
    /// whole text. Nothing in this class clears it, so a second run on the same instance would
    /// carry the earlier lines.
    /// </summary>
    private StringBuilder notificationMessage = new StringBuilder();

    /// <summary>
    /// Cached text of the Exchange Get-User Manager property for the current account, filled by
    /// getManager on the first lookup that finds one and then reused by every grant and forward
    /// step in the run. It stays null or blank when no manager is found, which makes getManager
    /// query again on its next call.
    /// </summary>
    private string userAdManager;

    /// <summary>
    /// Lazily found AD entry of the account being terminated, set by getUserDirectoryEntry and
    /// shared by the file, XML export and AD steps. It stays null while the account cannot be
    /// found, so each later caller repeats the search.
    /// </summary>
    private DirectoryEntry userDirectoryEntry;

    /// <summary>
    /// Entry for the domain's default naming context, used as the search root for user and group
    /// lookups. It is set in processTermOprations just before the file operations, so
    /// getUserDirectoryEntry and the group searches depend on that call having happened first.
    /// </summary>
    private DirectoryEntry domainDirectoryEntry;

    /// <summary>
    /// Settings and task choices for the account in the current run; every step reads its flags and
    /// values from here, and it is replaced at the start of each processTermOprations call.
    /// </summary>
    private ZTermAccountManager.NewTerm currentTermUser;
    /// <summary>
    /// Per-instance cache from account name to primary SMTP address, written by
    /// getPrimarySmtpAddress only when a non-null address is found. Because the key is just the
    /// account name, an address read through one runspace is returned later even when a different
    /// runspace is passed in.
    /// </summary>
    private SortedList<string, string> primarySmtpAddresses = new SortedList<string, string>();

    /// <summary>
    /// Raised through ReportProgress with a percentage fixed per step; the steps do not report
    /// these values in rising order across the whole run.
    /// </summary>
    public event AccountProcessorProgressHandler ProgressUpdateHandler;

    /// <summary>
    /// Property names read from the first Exchange 2007 Get-Mailbox result and written to the
    /// export under "/Exchange2007/&lt;name&gt;"; a property whose value is null is left out of the
    /// file.
    /// </summary>
    private static String[] ex2007ExportProperties = new String[] {
                                                            "Database",
                                                            "DeliverToMailboxAndForward",
                                                            "RetentionHoldEnabled",
                                                            "EndDateForRetentionHold",
                                                            "StartDateForRetentionHold",
                                                            "ManagedFolderMailboxPolicy",
                                                            "ExchangeGuid",
                                                            "ForwardingAddress",
                                                            "RetainDeletedItemsFor",
                                                            "OfflineAddressBook",
                                                            "ProhibitSendQuota",
                                                            "ProhibitSendReceiveQuota",
                                                            "IssueWarningQuota",
                                                            "RecipientLimits",
                                                            "UserAccountControl",
                                                            "IsResource",
                                                            "IsLinked",
                                                            "IsShared",
                                                            "LinkedMasterAccount",
                                                            "ResourceCapacity",
                                                            "ResourceType",
                                                            "ResourceType",
                                                            "SamAccountName",
                                                            "ServerName",
                                                            "RulesQuota",
                                                            "Extensions",
                                                            "AcceptMessagesOnlyFrom",
                                                            "AcceptMessagesOnlyFromDLMembers",
                                                            "Alias",
                                                            "OrganizationalUnit",
                                                            "CustomAttribute1",
                                                            "CustomAttribute2",
                                                            "CustomAttribute3",
                                                            "CustomAttribute4",
                                                            "CustomAttribute5",
                                                            "CustomAttribute6",
                                                            "CustomAttribute7",
                                                            "CustomAttribute8",
                                                            "CustomAttribute9",
                                                            "CustomAttribute10",
                                                            "CustomAttribute11",
                                                            "CustomAttribute12",
                                                            "CustomAttribute13",
                                                            "CustomAttribute14",
                                                            "CustomAttribute15",
                                                            "EmailAddresses",
                                                            "GrantSendOnBehalfTo",
                                                            "HiddenFromAddressListsEnabled",
                                                            "EmailAddressPolicyEnabled",
                                                            "RecipientType",
                                                            "RecipientTypeDetails",
                                                            "RejectMessagesFrom",
                                                            "RejectMessagesFromDLMembers",
                                                            "RequireSenderAuthenticationEnabled",
                                                            "ExchangeVersion",
                                                            "WhenChanged",
                                                            "WhenCreated"
                                                        };


    /// <summary>
    /// AD attributes copied to the export under "/ActiveDirectory/&lt;name&gt;"; only the first
    /// value of each is written, so a multi-valued attribute listed here keeps one entry.
    /// proxyAddresses and memberOf are exported separately with all their values.
    /// </summary>
    private static String[] adExportProperties = new string[]{
                                "SamAccountName",
                                "displayName",
                                "givenName",
                                "sn",
                                "description",
                                "mail",
                                "manager",
                                "department",
                                "employeeID",
                                "employeeNumber",
                                "homeMDB",
                                "homeMTA",
                                "mobile",
                                "telephoneNumber",
                                "title",
                                "userPrincipalName", 
                                "whenCreated",
                                "homeDirectory", 
                                "homeDrive"        
                           };

    /// <summary>
    /// Get-CsUser properties written under "/Lync2010/lync&lt;name&gt;", so SipAddress becomes
    /// "/Lync2010/lyncSipAddress"; null values are skipped.
    /// </summary>
    private static String[] lyncExportProperties = new String[] {
                                        "Identity",
                                        "VoicePolicy",
                                        "ConferencingPolicy",
                                        "PresencePolicy",
                                        "DialPlan",
                                        "LocationPolicy",
                                        "ClientPolicy",
                                        "ClientVersionPolicy",
                                        "ArchivingPolicy",
                                        "PinPolicy",
                                        "ExternalAccessPolicy",
                                        "HostedVoiceMail",
                                        "HostedVoicemailPolicy",
                                        "HostingProvider",
                                        "RegistrarPool",
                                        "SipAddress", 
                                        "LineURI", 
                                        "EnterpriseVoiceEnabled", 
                                        "HomeServer" 
                    };

    /// <summary>
    /// Get-Mailbox property names exported under "/Exchange2010/&lt;name&gt;"; the same list and
    /// key prefix are used when the configured version is "Exchange 2013", since
    /// exportExchange2010ToXml handles both.
    /// </summary>
    private static String[] exch2010Properties = new String[] {
                                                    "Database",
                                                    "UseDatabaseRetentionDefaults",
                                                    "RetainDeletedItemsUntilBackup",
                                                    "DeliverToMailboxAndForward",
                                                    "LitigationHoldEnabled",
                                                    "SingleItemRecoveryEnabled",
                                                    "RetentionHoldEnabled",
                                                    "EndDateForRetentionHold",
                                                    "StartDateForRetentionHold",
                                                    "RetentionComment",
                                                    "RetentionUrl",
                                                    "LitigationHoldDate",
                                                    "LitigationHoldOwner",
                                                    "ManagedFolderMailboxPolicy",
                                                    "RetentionPolicy",
                                                    "ExchangeUserAccountControl",
                                                    "MessageTrackingReadStatusEnabled",
                                                    "ExternalOofOptions",
                                                    "ForwardingAddress",
                                                    "ForwardingSmtpAddress",
                                                    "RetainDeletedItemsFor",
                                                    "ProhibitSendQuota",
                                                    "ProhibitSendReceiveQuota",
                                                    "RecoverableItemsQuota",
                                                    "RecoverableItemsWarningQuota",
                                                    "RecipientLimits",
                                                    "IsResource",
                                                    "IsLinked",
                                                    "IsShared",
                                                    "LinkedMasterAccount",
                                                    "ResourceCapacity",
                                                    "ResourceType",
                                                    "ServerLegacyDN",
                                                    "ServerName",
                                                    "UseDatabaseQuotaDefaults",
                                                    "IssueWarningQuota",

                                                    "ThrottlingPolicy",
                                                    "RoleAssignmentPolicy",
                                                    "SharingPolicy",
                                                    "ArchiveDatabase",
                                                    "ArchiveGuid",
                                                    "ArchiveQuota",
                                                    "ArchiveWarningQuota",
                                                    "AcceptMessagesOnlyFrom",
                                                    "AcceptMessagesOnlyFromDLMembers",
                                                    "AcceptMessagesOnlyFromSendersOrMembers",
                                                    "OrganizationalUnit",
                                                    "CustomAttribute1",
                                                    "CustomAttribute2",
                                                    "CustomAttribute3",
                                                    "CustomAttribute4",
                                                    "CustomAttribute5",
                                                    "CustomAttribute6",
                                                    "CustomAttribute7",
                                                    "CustomAttribute8",
                                                    "CustomAttribute9",
                                                    "CustomAttribute10",
                                                    "CustomAttribute11",
                                                    "CustomAttribute12",
                                                    "CustomAttribute13",
                                                    "CustomAttribute14",
                                                    "CustomAttribute15",
                                                    "EmailAddresses",
                                                    "GrantSendOnBehalfTo",
                                                    "HiddenFromAddressListsEnabled",
                                                    "EmailAddressPolicyEnabled",
                                                    "RecipientType",
                                                    "RecipientTypeDetails",
                                                    "RejectMessagesFrom",
                                                    "RejectMessagesFromDLMembers",
                                                    "RequireSenderAuthenticationEnabled",
                                                    "ExchangeVersion",
                                                    "WhenChanged",
                                                    "WhenCreated"
                                                  };

    /// <summary>
    /// proccess all Termination Oprations
    /// </summary>
    /// <param name="termUser">termination setting data</param>
    internal void processTermOprations(NewTerm termUser) {
      // Stored first because every step and both notification helpers read the account from this
      // field rather than from a parameter.
      this.currentTermUser = termUser;
      LoggerSimple.LogInfo("Start to execute ZTerm tasks");

      // add first line to notification message string
      addNotificationMessage("ZTerm task execution report for account: " + currentTermUser.UserConfigSamAccountName);

      // The try covers the whole sequence: a step that throws instead of handling its own error
      // stops all later steps, records a FAILED action log and sends the failure mail. Steps that
      // catch their own exceptions only add a report line and let the run continue to the next
      // step.
      try {
        // The task summary goes first so the report opens with which systems were selected, before
        // any step output.
        addTaskNotifyMessage();
        // The "Start" custom script runs before any account change; the Salesforce step runs
        // before the domain entry is loaded because it does not use AD.
        runTermScript();
        disableSalesForceUser();

        //Get the AD Entry for the domain
        this.domainDirectoryEntry = TermProcessor.getDomainEntry();

        // File operations run before the system changes so the XML export reads settings as they
        // were before Lync, Exchange and AD are touched, and the home and profile paths are read
        // from AD before the account may be moved or deleted.
        doFileOPeration();
        doLyncOperation();
        doExchangeOperation();
        // AD runs after Exchange and Lync, and doAdOperation may delete the account as its last
        // action; the Office 365 step and the end script that follow do not read the AD entry.
        doAdOperation();
        doOffice365Operation();
        runCustomScript();

        // Reached only when no step threw; steps that logged and swallowed their own errors still
        // count as a success here, so the mailed report is where partial failures show.
        ActionLogManager.getInstance().addActionLog(currentTermUser.UserConfigSamAccountName, AppCode.ZTermActions.Termination.ToString(), ZActionResult.SUCCEDED, "Account termination is done");

        // send ZTern run notification email
        sendZTermRunNotification();

        //Close the user Directory Entry if it was opened
        if (this.userDirectoryEntry != null) userDirectoryEntry.Dispose();
        //Close the domain Directory Entry if it was opened
        if (this.domainDirectoryEntry != null) this.domainDirectoryEntry.Dispose();
      } catch (Exception e) { // catch any error for ZTerm tasks
        // write into log manager
        ActionLogManager.getInstance().addActionLog(currentTermUser.UserConfigSamAccountName, AppCode.ZTermActions.Termination.ToString(), ZActionResult.FAILED, "Account termination failed: " + e.Message);

        // write into log files/event logger
        LoggerSimple.LogError("ZTerm", "Account termination failed", e);

        // send notification email
        sendZTermFailedNotification();
      }
    }

    /// <summary>
    /// Writes one line per system with the value of its enable flag, such as "AD Operation:  True",
    /// so the mail shows which systems were chosen even when a step writes nothing else.
    /// </summary>
    private void addTaskNotifyMessage() {
      addNotificationMessage("AD Operation:  " + currentTermUser.UserConfigADAccount);
      addNotificationMessage("Exchange Operation:  " + currentTermUser.UserConfigExchangeMailbox);
      addNotificationMessage("Lync Operation:  " + currentTermUser.UserConfigLyncAccount);
      addNotificationMessage("File Operation:  " + currentTermUser.UserConfigFileOperations);
      addNotificationMessage("Office365 Operation:  " + currentTermUser.UserConfigOffice365);
      addNotificationMessage("Salesforce Operation:  " + currentTermUser.UserConfigSalesForce);
    }

    /// <summary>
    /// Both senders add the Windows account running the process as the last line, then mail the
    /// accumulated report as the body; only the subject differs between them.
    /// </summary>
    private void sendZTermFailedNotification() {
      addNotificationMessage("Z-Term is run by user: " + WindowsIdentity.GetCurrent().Name);
      sendNotification("ZTerm task execution: failed for user: " + currentTermUser.UserConfigSamAccountName, notificationMessage.ToString());
    }

    private void sendZTermRunNotification() {
      addNotificationMessage("Z-Term is run by user: " + WindowsIdentity.GetCurrent().Name);
      sendNotification("ZTerm task execution succeeded for user: " + currentTermUser.UserConfigSamAccountName, notificationMessage.ToString());
    }

    /// <summary>
    /// Sending depends on a stored SMTP setting; with none, the report is not mailed and nothing is
    /// logged. The null recipient array is passed as is to sendMail. A mail failure is logged and
    /// swallowed, so it cannot turn a finished termination into a failed one.
    /// </summary>
    private void sendNotification(string subject, string body) {
      SmtpBralafen smtpSetting = PersistSetting.getInstance().getSmtpSetting();
      if (smtpSetting != null) {
        try {
          smtpSetting.sendMail((string[])null, subject, body);
        } catch (Exception e) {
          SelvaTor.LoggerSimple.LogError("EMail notification failed: " + e.Message);
        }
      }
    }
    #region Run Custom Script

    /// <summary>
    /// Runs the same custom script as runTermScript but for the "End" setting, after all system
    /// steps. Both the run-at value and the file-operations flag must match; any other run-at
    /// value, including null, makes this method do nothing. Failures are logged and added to the
    /// report without stopping the run.
    /// </summary>
    private void runCustomScript() {
      if (currentTermUser.TasksCustomScriptRunAt == "End" && currentTermUser.UserConfigFileOperations) {
        try {
          // Both the script flag and a non-null path are required; & evaluates both sides, and
          // neither side has side effects.
          if (currentTermUser.TasksFileRunCustomScript & (currentTermUser.TasksFileCustomScriptPath != null)) {
            this.ReportProgress(10);

            LoggerSimple.LogInfo(currentTermUser.UserConfigSamAccountName, "Info: Running custom script …");
            String args = "";
            // "novalue" is the marker for no argument. A null argument is not equal to "novalue",
            // so it is passed on and runs as no argument. The path is passed apart, quoted.
            if (currentTermUser.TasksFileScriptArgument != "novalue")
              args = currentTermUser.TasksFileScriptArgument;
            CustomScriptSystem.RunCustomPSscriptInteractive(currentTermUser.TasksFileCustomScriptPath, args);

            addNotificationMessage("Run custom script");
          }
        } catch (Exception e) {
          LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Failed to run script", e);
          addNotificationMessage("Run custom script failed: Error: " + e.Message);
        }
      }
    }

    #endregion

    /// <summary>
    /// Returns early when nothing is subscribed, so every step can report progress whether or not a
    /// handler is attached.
    /// </summary>
    private void ReportProgress(int progress) {
      if (ProgressUpdateHandler == null) return;
      ProgressUpdateHandler(this, progress);
    }

    #region Do Office 365 Operation
    /// <summary>
    /// Works in two sessions: a local runspace that loads the MSOnline module for account-level
    /// changes (password, license, removal), then a remote Exchange Online session for mailbox
    /// changes. The method is skipped when Office 365 is not enabled, and it stops with only a log
    /// entry when the module file named by IdentConstants.MOSPSFile is absent.
    /// </summary>
    private void doOffice365Operation() {
      if (currentTermUser.UserConfigOffice365 != true) {
        LoggerSimple.LogDebug("Skip Office365 operation. Office365 is not enabled");
        return;
      }

      PSCredential Office365Cred = null;
      // The credential is built only when both ID and password are set; otherwise it stays null
      // and is still passed to Connect-MsolService and to the remote connection below.
      if (currentTermUser.EnvConfigOffice365UserID != null & currentTermUser.EnvConfigOffice365Password != null) {
        // PSCredential needs a SecureString, so the template password is copied into one character
        // by character.
        SecureString Office365SecurePassword = new SecureString();
        foreach (char chatAtIndex in currentTermUser.EnvConfigOffice365Password.ToCharArray())
          Office365SecurePassword.AppendChar(chatAtIndex);
        Office365Cred = new PSCredential(currentTermUser.EnvConfigOffice365UserID, Office365SecurePassword);
      }

      //Trying to connect
      bool fillePathExist = File.Exists(IdentConstants.MOSPSFile);
      // Without the module file neither session is attempted, and no line is added to the report.
      if (!fillePathExist) {
        LoggerSimple.LogError("Microsoft Online Services Module for PowerShell is NOT installed.");
        return;
      }
      //Loading Module
      RunspaceConfiguration myRunspaceConfiguration;
      Runspace myRunspace;

      // A default configuration is enough because the module is loaded by the Import-Module
      // pipeline below, not by the configuration.
      myRunspaceConfiguration = RunspaceConfiguration.Create();

      myRunspace = RunspaceFactory.CreateRunspace(myRunspaceConfiguration);
      try {
        myRunspace.Open();

        // Each pipeline runs once and is disposed; the imported module and the connection live in
        // the runspace, so later pipelines in the same runspace see them.
        using (Pipeline myPipeline = myRunspace.CreatePipeline()) {
          Command cmdImportModule = new Command("Import-Module");
          cmdImportModule.Parameters.Add("Name", "MSOnline");
          myPipeline.Commands.Add(cmdImportModule);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
        }
        using (Pipeline Office365myPipeline = myRunspace.CreatePipeline()) {
          Command cmdConnectOnline = new Command("Connect-MsolService");
          cmdConnectOnline.Parameters.Add("Credential", Office365Cred);
          Office365myPipeline.Commands.Add(cmdConnectOnline);
          Collection<PSObject> cmdConnectOnlinCommandResults = AdUtil.invokePipeLine(Office365myPipeline);

          // Order inside the connected session: password reset, then license removal, then user
          // removal, so the first two act on an account that still exists.
          resetMsolUserPassword(myRunspace);
          removeMsolLicense(myRunspace);
          removeMsolUser(myRunspace);
        }
      } finally {
        // The finally disposes the local runspace even when a cmdlet throws; the exception still
        // leaves this method, so the Exchange Online part below is not reached.
        if (myRunspace != null) myRunspace.Dispose();
      }

      // Remote session to Exchange Online using Basic authentication and the same credential given
      // to Connect-MsolService.
      WSManConnectionInfo connectionInfo = new WSManConnectionInfo(
                 new Uri("https://ps.outlook.com/powershell/"),
                 "http://schemas.microsoft.com/powershell/Microsoft.Exchange", Office365Cred);
      connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Basic;
      connectionInfo.MaximumConnectionRedirectionCount = 9; //An O365 Server can redirect a command to one or more workload servers

      Runspace runspaceOffice365 = RunspaceFactory.CreateRunspace(connectionInfo);

      // These mailbox steps run after the account steps above, including when Remove-MsolUser has
      // already been issued in the local session.
      try {
        //Popen the Office365 Runspace
        runspaceOffice365.Open();


        // Where two steps touch the same setting, order decides the result: setMsolUserAutoReply
        // turns an auto-reply on and clearMsolUserAutoReply, which runs later, sends state 0, so
        // with both options set the clear is the last call made.
        hideMsolUserFromGal(runspaceOffice365);
        changeMsolUserDlOwner(runspaceOffice365);
        setMsOlUserCustomAttribute5(runspaceOffice365);
        setMsolUserAutoReply(runspaceOffice365);
        forwardMsolUserEmail(runspaceOffice365);

        // Full access is granted only when a grantee is configured; the mailbox is named by
        // SamAccountName here, whatever UseSamAccountName says.
        if (this.currentTermUser.TaskConfigOffice365GrantFullAccessPermissionTo != null)
          addMailboxPermission(currentTermUser.UserConfigSamAccountName, this.currentTermUser.TaskConfigOffice365GrantFullAccessPermissionTo, "fullaccess", runspaceOffice365);

        clearMsolUserAutoReply(runspaceOffice365);
        removeMsolUserCalendarItems(runspaceOffice365);

        addNotificationMessage("Office365 Exchange operations are done");
      } finally {
        if (runspaceOffice365 != null) runspaceOffice365.Dispose();
      }
    }


    #region Office 365 methods


    /// <summary>
    /// Deletes meeting items sent by the user from every room mailbox: Get-Mailbox filtered to
    /// RoomMailbox is piped into search-mailbox with DeleteContent and Force. The query is
    /// "from:&lt;primary SMTP address&gt; kind:meetings"; without a primary address the step logs
    /// an error and stops.
    /// </summary>
    private void removeMsolUserCalendarItems(Runspace runspaceOffice365) {
      if (this.currentTermUser.TaskConfigOffice365RemoveCalendarItems) {
        LoggerSimple.LogDebug("Removing calendar items for Office365 user");
        string userPrimarySmtpAddress = getPrimarySmtpAddress(this.currentTermUser.UserConfigSamAccountName, runspaceOffice365);
        if (userPrimarySmtpAddress == null) {
          LoggerSimple.LogError("Cannot find primary SMTP address for user: " + this.currentTermUser.UserConfigSamAccountName);
          return;
        }
        string searchQuery = "from:" + userPrimarySmtpAddress + " kind:meetings";

        Command cmdGetMailbox = new Command("Get-Mailbox");
        cmdGetMailbox.Parameters.Add("RecipientTypeDetails", "RoomMailbox");

        Command cmdSearchMailbox = new Command("search-mailbox");
        cmdSearchMailbox.Parameters.Add("SearchQuery", searchQuery);
        cmdSearchMailbox.Parameters.Add("DeleteContent", true);
        cmdSearchMailbox.Parameters.Add("Force", true);
        using (Pipeline myPipeline = runspaceOffice365.CreatePipeline()) {
          myPipeline.Commands.Add(cmdGetMailbox);
          myPipeline.Commands.Add(cmdSearchMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
        }
      }
    }

    /// <summary>
    /// Sends AutoReplyState 0 for the mailbox. The identity is the SamAccountName when the stored
    /// UseSamAccountName setting is on and the UPN otherwise, the same choice made by the other
    /// Set-* steps in this file.
    /// </summary>
    private void clearMsolUserAutoReply(Runspace runspaceOffice365) {
      if (this.currentTermUser.TaskConfigOffice365ClearOOO) {
        //clear AutoReply
        Command cmdClearOOO = new Command("Set-MailboxAutoReplyConfiguration");
        cmdClearOOO.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdClearOOO.Parameters.Add("AutoReplyState", 0);
        using (Pipeline Office365myPipeline = runspaceOffice365.CreatePipeline()) {
          Office365myPipeline.Commands.Add(cmdClearOOO);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }

    /// <summary>
    /// The target is treated as an SMTP address when it contains "@" and is set as
    /// ForwardingSmtpAddress; any other value, such as an alias, goes to ForwardingAddress. Exactly
    /// one of the two parameters is added.
    /// </summary>
    private void forwardMsolUserEmail(Runspace runspaceOffice365) {
      if (this.currentTermUser.TaskConfigOffice365ForwardEmailTo != null) {
        //foward email

        bool smtpAddr = this.currentTermUser.TaskConfigOffice365ForwardEmailTo.Contains("@");
        Command cmdForward = new Command("Set-Mailbox");
        cmdForward.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        if (smtpAddr) {
          cmdForward.Parameters.Add("ForwardingSmtpAddress", this.currentTermUser.TaskConfigOffice365ForwardEmailTo);
        }
        if (smtpAddr == false) {
          cmdForward.Parameters.Add("ForwardingAddress", this.currentTermUser.TaskConfigOffice365ForwardEmailTo);
        }
        using (Pipeline Office365myPipeline = runspaceOffice365.CreatePipeline()) {
          Office365myPipeline.Commands.Add(cmdForward);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }

    /// <summary>
    /// The same text is used for internal and external replies and the external audience is All;
    /// AutoReplyState is passed as the number 1 here, while the on-premises path passes the string
    /// "Enabled".
    /// </summary>
    private void setMsolUserAutoReply(Runspace runspaceOffice365) {
      if (this.currentTermUser.TaskConfigOffice365SetOOOto != null) {
        // add auto reply         
        Command cmdSetMailboxAutoReply = new Command("Set-MailboxAutoReplyConfiguration");
        cmdSetMailboxAutoReply.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetMailboxAutoReply.Parameters.Add("InternalMessage", this.currentTermUser.TaskConfigOffice365SetOOOto);
        cmdSetMailboxAutoReply.Parameters.Add("ExternalMessage", this.currentTermUser.TaskConfigOffice365SetOOOto);
        cmdSetMailboxAutoReply.Parameters.Add("ExternalAudience", "All");
        cmdSetMailboxAutoReply.Parameters.Add("AutoReplyState", 1);
        using (Pipeline Office365myPipeline = runspaceOffice365.CreatePipeline()) {
          Office365myPipeline.Commands.Add(cmdSetMailboxAutoReply);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }

    /// <summary>
    /// Writes the configured text to CustomAttribute5 only; the on-premises 2010 path can set all
    /// fifteen attributes.
    /// </summary>
    private void setMsOlUserCustomAttribute5(Runspace runspaceOffice365) {
      // set custom attribute 5
      if (this.currentTermUser.TaskConfigOffice365SetCustomAttribute5to != null) {
        Command cmdSetMailbox = new Command("Set-Mailbox");
        cmdSetMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetMailbox.Parameters.Add("CustomAttribute5", this.currentTermUser.TaskConfigOffice365SetCustomAttribute5to);
        using (Pipeline Office365myPipeline = runspaceOffice365.CreatePipeline()) {
          Office365myPipeline.Commands.Add(cmdSetMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }

    /// <summary>
    /// Pipes every distribution group returned by get-distributiongroup with ManagedBy set to this
    /// account's SamAccountName into set-distributiongroup, which sets ManagedBy to the configured
    /// owner. When no group matches, the second cmdlet receives no input.
    /// </summary>
    private void changeMsolUserDlOwner(Runspace runspaceOffice365) {
      if (this.currentTermUser.TaskConfigOffice365ChangeDLOwnerto != null) {
        Command cmdGetGroup = new Command("get-distributiongroup");
        cmdGetGroup.Parameters.Add("managedby", this.currentTermUser.UserConfigSamAccountName);

        Command cmdSetGroupManaged = new Command("set-distributiongroup");
        cmdSetGroupManaged.Parameters.Add("managedby", this.currentTermUser.TaskConfigOffice365ChangeDLOwnerto);

        using (Pipeline Office365myPipeline = runspaceOffice365.CreatePipeline()) {
          Office365myPipeline.Commands.Add(cmdGetGroup);
          Office365myPipeline.Commands.Add(cmdSetGroupManaged);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }

    /// <summary>
    /// Hides the cloud mailbox from address lists; skipped unless the option is set.
    /// </summary>
    private void hideMsolUserFromGal(Runspace runspaceOffice365) {
      if (this.currentTermUser.TaskConfigOffice365HideUserFromGAL) {
        // hide from gal  
        Command cmdSetMailbox1 = new Command("Set-Mailbox");
        cmdSetMailbox1.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetMailbox1.Parameters.Add("HiddenFromAddressListsEnabled", true);
        using (Pipeline Office365myPipeline = runspaceOffice365.CreatePipeline()) {
          Office365myPipeline.Commands.Add(cmdSetMailbox1);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }

    /// <summary>
    /// The MSOnline cmdlets address the account by a UPN built as SamAccountName + "@" + the
    /// configured suffix, for example "user1@&lt;suffix&gt;", not by the UPN field of NewTerm.
    /// Force suppresses the confirmation prompt.
    /// </summary>
    private void removeMsolUser(Runspace Office365myRunSpace) {
      if (this.currentTermUser.TaskConfigOffice365RemoveUser) {
        using (Pipeline Office365myPipeline = Office365myRunSpace.CreatePipeline()) {
          Command cmdRemoveUser = new Command("Remove-MsolUser");
          cmdRemoveUser.Parameters.Add("UserPrincipalName", currentTermUser.UserConfigSamAccountName + "@" + currentTermUser.EnvConfigOffice365UPNsuffix);
          cmdRemoveUser.Parameters.Add("Force");
          Office365myPipeline.Commands.Add(cmdRemoveUser);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }

    /// <summary>
    /// Passes the license named by EnvConfigOffice365AccountSkuId to RemoveLicenses for the built
    /// UPN.
    /// </summary>
    private void removeMsolLicense(Runspace Office365myRunSpace) {
      if (this.currentTermUser.TaskConfigOffice365RemoveLicense) {
        using (Pipeline Office365myPipeline = Office365myRunSpace.CreatePipeline()) {
          Command cmdAddMsolLicense = new Command("Set-MsolUserLicense");
          cmdAddMsolLicense.Parameters.Add("UserPrincipalName", this.currentTermUser.UserConfigSamAccountName + "@" + this.currentTermUser.EnvConfigOffice365UPNsuffix);
          cmdAddMsolLicense.Parameters.Add("RemoveLicenses", currentTermUser.EnvConfigOffice365AccountSkuId);
          Office365myPipeline.Commands.Add(cmdAddMsolLicense);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }

    /// <summary>
    /// Any non-null configured password triggers the reset, and that template value becomes the new
    /// cloud password.
    /// </summary>
    private void resetMsolUserPassword(Runspace Office365myRunSpace) {
      if (this.currentTermUser.TaskConfigOffice365ResetPassword != null) {
        using (Pipeline Office365myPipeline = Office365myRunSpace.CreatePipeline()) {
          Command cmdResetPassword = new Command("Set-MsolUserPassword");
          cmdResetPassword.Parameters.Add("UserPrincipalName", this.currentTermUser.UserConfigSamAccountName + "@" + this.currentTermUser.EnvConfigOffice365UPNsuffix);
          cmdResetPassword.Parameters.Add("NewPassword", this.currentTermUser.TaskConfigOffice365ResetPassword);

          Office365myPipeline.Commands.Add(cmdResetPassword);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(Office365myPipeline);
        }
      }
    }
    #endregion
    #endregion

    /// <summary>
    /// Get Termination user that has samAccountName equal to input tuesrame
    /// </summary>
    /// <returns></returns>
    private DirectoryEntry getUserDirectoryEntry()
    {
      // Searches only while the field is null; a found entry is kept and returned by every later
      // call. The search runs under domainDirectoryEntry, so processTermOprations must set that
      // first. The filter matches users by escaped SamAccountName, for example "a(b" gives
      // "(&(objectClass=user)(SamAccountName=a\28b))". On no match or an exception the method logs
      // and returns null, and the next call searches again.
      if (this.userDirectoryEntry == null)
      {
        try
        {
          DirectorySearcher directorySearcher = new DirectorySearcher(this.domainDirectoryEntry);
          directorySearcher.SearchRoot = this.domainDirectoryEntry;
          directorySearcher.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(currentTermUser.UserConfigSamAccountName) + "))";
          directorySearcher.PageSize = 1000;
          System.DirectoryServices.SearchResult searchResultsAdUser = null;
          searchResultsAdUser = directorySearcher.FindOne();
          if (searchResultsAdUser != null) {
            this.userDirectoryEntry = searchResultsAdUser.GetDirectoryEntry();            
          } else {
            LoggerSimple.LogError("Cannot find user: " + currentTermUser.UserConfigSamAccountName + " in AD");
          }
        }
        catch (Exception ex)
        {
          SelvaTor.LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Failed to find AD user", ex);
        }
      }
      return this.userDirectoryEntry;
    }

    /// <summary>
    /// Execute the Active Directory operations
    /// </summary>
    #region Do AD Operation
    
    private void doAdOperation() {
      // Applies the AD changes to one entry in a fixed order, each helper committing its own
      // change, then adds groups, commits once more and may delete the account last. Returns with
      // a log entry when AD is not enabled or the user cannot be found. An exception from any
      // helper other than the two group loops leaves this method and fails the whole run.
      if (currentTermUser.UserConfigADAccount != true) {
        LoggerSimple.LogDebug("Skip AD operation. AD operation is not enabled");
        return;
      }

      //Get AD user
      DirectoryEntry BaseadUser = getUserDirectoryEntry();
      if (BaseadUser == null) {
        LoggerSimple.LogError("Cannot find user: " + currentTermUser.UserConfigSamAccountName + " in AD");
        return;
      }

      LoggerSimple.LogDebug("Starting AD job for user: " + currentTermUser.UserConfigSamAccountName);

      //Setting AD value - on the editing user account object
      setAdDescription(BaseadUser);
      setAdNotes(BaseadUser);
      clearAdManager(BaseadUser);
      removeAdGroups(BaseadUser);
      disableAdAccount(BaseadUser);
      resetAdPassword(BaseadUser);
      moveToTermedOu(BaseadUser);

      //Setting AD group - this always stating
      addUserToGroup(BaseadUser);

      BaseadUser.CommitChanges();
      addNotificationMessage("AD Operation. Committed changes");

      //this is always run at the last
      // the AD Entry will be disposed, so no reference should be made after this call
      removeAdAccount(BaseadUser);
    }

    /// <summary>
    /// Deletes the account and everything under it, then commits and closes the parent container.
    /// Runs only when removal is selected; the debug line is written either way. Progress 99 is the
    /// highest value any step reports.
    /// </summary>
    private void removeAdAccount(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to remove AD account for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TasksADRemoveAccount) {
        this.ReportProgress(99);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Removing AD Account …");
        // The parent has to be read before DeleteTree, since the entry cannot be read once it is
        // deleted.
        DirectoryEntry oOu = TermADUser.Parent;
        // DeleteTree removes the user together with any child objects. The parent's Children
        // collection is not touched afterwards, because the deleted entry can no longer be read.
        TermADUser.DeleteTree();
        oOu.CommitChanges();
        oOu.Close();
        addNotificationMessage("AD Operation. Remove account");
      }
    }

    /// <summary>
    /// Adds the account to each group named in TaskADGroups, found by cn under the domain entry;
    /// "Domain Users" is skipped by exact, case-sensitive comparison. Names come from the template
    /// split on commas without trimming, so "GroupA, GroupB" searches for cn "GroupA" and cn "
    /// GroupB". A group that is not found leaves FindOne's result null, and calling
    /// GetDirectoryEntry on it throws; that exception, like any other for one group, is logged and
    /// reported, and the loop goes on.
    /// </summary>
    private void addUserToGroup(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to add to AD groups for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TaskADGroups != null) {
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Setting Active Directory groups ");
        String groupName = null;
        foreach(String groupStr in this.currentTermUser.TaskADGroups) {
          groupName = groupStr;
          if (groupName != "Domain Users") {
            try
            {
              LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Adding user to Active Directory group: " + groupName);
              DirectorySearcher addGroupDirSrch = new DirectorySearcher(
                              this.domainDirectoryEntry);
              addGroupDirSrch.SearchRoot = this.domainDirectoryEntry;
              addGroupDirSrch.Filter = "(&(objectClass=group)(cn=" + escapeLdapFilterValue(groupName) + "))";
              addGroupDirSrch.PageSize = 9999999;
              System.DirectoryServices.SearchResult groupSearchResultsAdGroup = null;
              groupSearchResultsAdGroup = addGroupDirSrch.FindOne();
              DirectoryEntry groupToAddEntry = groupSearchResultsAdGroup.GetDirectoryEntry();
              // The group's ADSI Add method takes the member's ADsPath, here the full LDAP path of
              // the user entry.
              groupToAddEntry.Invoke("Add", TermADUser.Path.ToString());
              groupToAddEntry.Close();
              addNotificationMessage("AD Operation. Add  user to group: " + groupName);
            } catch (Exception ex) {
              LoggerSimple.LogError(this.currentTermUser.UserConfigSamAccountName, "ZTerm AD operation failed", ex);
              addNotificationMessage("AD Operation. Failed to add user to group: " + groupName + ". Error: " + ex.Message);
            }
          }
        }
      }
    }

    private void moveToTermedOu(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to move to termed AD OU for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TasksADMoveToTermedOU & this.currentTermUser.TasksADRemoveAccount != true) {
        this.ReportProgress(90);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Moving user to " + this.currentTermUser.EnvConfigADTermOU);
        DirectoryEntry oOu = new DirectoryEntry("LDAP://" + this.currentTermUser.EnvConfigADTermOU);
        TermADUser.MoveTo(oOu);
        TermADUser.CommitChanges();
        addNotificationMessage("AD Operation. Move user to: " + this.currentTermUser.EnvConfigADTermOU);
      }

      TermADUser.Close();
    }

    /// <summary>
    /// Requires both the reset option and a non-blank password; the password was decoded from the
    /// template in setTermDataFromTemplate. The ADSI SetPassword method sets it without needing the
    /// old password.
    /// </summary>
    private void resetAdPassword(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to reset AD password for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TasksADResetADPassword && !String.IsNullOrWhiteSpace(this.currentTermUser.EnvConfigADResetPassword)) {        
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Resting AD Password");
        TermADUser.Invoke("SetPassword", this.currentTermUser.EnvConfigADResetPassword);
        TermADUser.CommitChanges();
        addNotificationMessage("AD Operation. Reset  AD password");
      }
    }

    /// <summary>
    /// Writes the fixed value 514 to userAccountControl through the ADSI Put method and commits,
    /// replacing whatever value the attribute held before.
    /// </summary>
    private void disableAdAccount(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to disable AD account for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TasksADDisableADAccount) {
        this.ReportProgress(95);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Disable AD Account");
        TermADUser.Invoke("Put", "userAccountControl", 514);
        TermADUser.CommitChanges();
        addNotificationMessage("AD Operation. Disable AD account");
      }
    }

    /// <summary>
    /// Clears every value of the manager attribute and commits at once.
    /// </summary>
    private void clearAdManager(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to clean AD manager for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TasksADClearManager) {
        this.ReportProgress(82);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Setting AD mananger field to null");
        TermADUser.Properties["manager"].Clear();
        TermADUser.CommitChanges();
        addNotificationMessage("AD Operation. Set AD manager field to null");
      }
    }

    /// <summary>
    /// The notes text goes to the AD "info" attribute and is committed immediately.
    /// </summary>
    private void setAdNotes(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to set AD notes for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TasksADNotes != null) {
        this.ReportProgress(80);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Setting AD Notes field to " + this.currentTermUser.TasksADNotes);
        TermADUser.Properties["info"].Value = this.currentTermUser.TasksADNotes;
        TermADUser.CommitChanges();
        addNotificationMessage("AD Operation. Set AD notes field to " + this.currentTermUser.TasksADNotes);
      }
    }

    /// <summary>
    /// Writes the template text to the Description attribute and commits immediately, so it is kept
    /// even if a later AD step fails.
    /// </summary>
    private void setAdDescription(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to set AD description for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TasksADDescription != null) {
        this.ReportProgress(75);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Setting AD description field to " + this.currentTermUser.TasksADDescription);
        TermADUser.Properties["Description"].Value = this.currentTermUser.TasksADDescription;
        TermADUser.CommitChanges();
        addNotificationMessage("AD Operation. Set AD description field to " + this.currentTermUser.TasksADDescription);
      }
    }

    /// <summary>
    /// Removes the account from each group listed in its memberOf attribute: each DN is found with
    /// its own search and the group's remove method is called with the user's path. Failures are
    /// handled per group: logged, not added to the mail, and the loop goes on.
    /// </summary>
    private void removeAdGroups(DirectoryEntry TermADUser) {
      LoggerSimple.LogDebug("Trying to remove AD groups for user: " + currentTermUser.UserConfigSamAccountName);
      if (this.currentTermUser.TasksADRemoveGroups) {
        this.ReportProgress(85);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Removing AD groups …");
        CollectionBase adGroups = TermADUser.Properties["memberOf"];
        DirectorySearcher removeGroupDirSrch;
        string groupDN;
        foreach (String groupStr in adGroups) {
          groupDN = groupStr;
          try
          {
            removeGroupDirSrch = new DirectorySearcher(this.domainDirectoryEntry);
            removeGroupDirSrch.SearchRoot = this.domainDirectoryEntry;
            System.DirectoryServices.SearchResult groupSearchResultsADUser = null;
            // The DN is escaped like any other filter value, so a DN containing parentheses is
            // matched as written; "(" becomes "\28".
            removeGroupDirSrch.Filter = "(distinguishedname=" + escapeLdapFilterValue(groupDN) + ")";
            groupSearchResultsADUser = removeGroupDirSrch.FindOne();
            DirectoryEntry groupToAddEntry = groupSearchResultsADUser.GetDirectoryEntry();
            groupToAddEntry.Invoke("remove", TermADUser.Path.ToString());
            addNotificationMessage("AD Operation. Remove from AD group: " + groupDN);
          }
          catch (Exception ex)
          {
            LoggerSimple.LogError(this.currentTermUser.UserConfigSamAccountName, "Failed to remove from AD group: " + groupDN, ex);
          }
        }
      }
    }

    #endregion

    #region Do Exchange Operation

    /// <summary>
    /// Do Exchange Operation
    /// </summary>
    private void doExchangeOperation() {
      // Chooses the path by exact string: only "Exchange 2007" uses the local snap-in path; any
      // other value, including "Exchange 2010", "Exchange 2013" or null, goes to the 2010 path.
      if (currentTermUser.UserConfigExchangeMailbox != true) {
        SelvaTor.LoggerSimple.LogDebug("Skip Exchange operation. Exchange is not enabled");
        return;
      }

      if (currentTermUser.EnvConfigExchangeVersion == "Exchange 2007") {
        doExchange2007Operation();
      } else {
        doExhange2010Opeartion();
      }
    }

    #region Do Exchange 2007 Operation


    /// <summary>
    /// Loads the Exchange 2007 management snap-in into a local runspace and runs access grants,
    /// forwarding, hiding, DL owner change and finally Disable-Mailbox, which comes after the steps
    /// that act on the mailbox. Any exception stops the remaining steps, is logged and reported,
    /// and does not fail the overall run. The snap-in exception out-parameter is not read.
    /// </summary>
    private void doExchange2007Operation() {
      try {
        RunspaceConfiguration runSpacetYPE = RunspaceConfiguration.Create();
        PSSnapInException snapInException = null;
        PSSnapInInfo snapinInfo = runSpacetYPE.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out snapInException);

        using (Runspace runspace = RunspaceFactory.CreateRunspace(runSpacetYPE)) {
          runspace.Open();

          grantAccessToAdManager(runspace);
          forwardEMail(runspace);
          hideFromGal(runspace);
          changeDlOwner(runspace);
          disableMailbox(runspace);
        }
        addNotificationMessage("Exchange 2007 Operation is done");
      } catch (Exception e) {
        LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Exchange 2007 operation failed", e);
        addNotificationMessage("Exchange 2007 Operation failed. Error: " + e.Message);
      }
    }

    /// <summary>
    /// Disable-Mailbox is sent with confirm set to false so the cmdlet does not ask for
    /// confirmation; progress 70 matches the 2010 disable step.
    /// </summary>
    private void disableMailbox(Runspace myRunSpace) {
      if (currentTermUser.TasksExchangeDisableMailbox) {
        this.ReportProgress(70);
        LoggerSimple.LogDebug("Disabling mailbox");
        Command cmdDisableMailbox = new Command("Disable-Mailbox");
        cmdDisableMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? currentTermUser.UserConfigSamAccountName : currentTermUser.UPN));
        cmdDisableMailbox.Parameters.Add("confirm", false);

        using (Pipeline myPipeline = myRunSpace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdDisableMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
        }

        addNotificationMessage("Disable mailbox is done");
      }
    }

    /// <summary>
    /// Same pipeline as changeDlOwner2010: groups whose ManagedBy is the account's SamAccountName
    /// are piped into set-distributiongroup with the new owner, whatever UseSamAccountName says.
    /// </summary>
    private void changeDlOwner(Runspace myRunSpace) {
      if (currentTermUser.TasksExchangeChangeDLOwner != null) {
        this.ReportProgress(60);
        
        LoggerSimple.LogInfo(currentTermUser.UserConfigSamAccountName, "Changing distribution list ownership to " + currentTermUser.TasksExchangeChangeDLOwner);

        Command cmdGetGroup = new Command("get-distributiongroup");
        cmdGetGroup.Parameters.Add("managedby", currentTermUser.UserConfigSamAccountName);

        using (Pipeline myPipeline = myRunSpace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdGetGroup);

          // set group user
          Command cmdSetGroupManaged = new Command("set-distributiongroup");
          cmdSetGroupManaged.Parameters.Add("managedby", currentTermUser.TasksExchangeChangeDLOwner);
          myPipeline.Commands.Add(cmdSetGroupManaged);

          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Change DL owner is done");
        }
      }
    }

    /// <summary>
    /// The identity is the SamAccountName when the stored UseSamAccountName setting is on and the
    /// UPN otherwise.
    /// </summary>
    private void hideFromGal(Runspace myRunSpace) {
      if (currentTermUser.TasksExchangeHideFromGAL) {
        LoggerSimple.LogDebug("Hiding from GAL");
        this.ReportProgress(65);
        Command cmdMailbox3 = new Command("Set-Mailbox");
        cmdMailbox3.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? currentTermUser.UserConfigSamAccountName : currentTermUser.UPN));
        cmdMailbox3.Parameters.Add("HiddenFromAddressListsEnabled", true);

        using (Pipeline myPipeline = myRunSpace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdMailbox3);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Hiding from GAL is done");
        } 
      }
    }

    /// <summary>
    /// Two independent options. The explicit forward needs the checkbox and a non-blank target. The
    /// manager forward reads the manager through getManager; when both options are set, both
    /// Set-Mailbox calls run and the manager one runs second, so its ForwardingAddress is the last
    /// one sent.
    /// </summary>
    private void forwardEMail(Runspace myRunSpace) {
      // TermUser - Check Exchange - forward email

      if (this.currentTermUser.TasksExchangeForwardEmailcheckbox & !String.IsNullOrWhiteSpace(this.currentTermUser.TasksExchangeForwardEmailto)) {
        this.ReportProgress(50);

        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Setting email forward to " + this.currentTermUser.TasksExchangeForwardEmailto);

        // Step 1
        Command cmdSetEmailForward = new Command("Set-Mailbox");
        cmdSetEmailForward.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetEmailForward.Parameters.Add("forwardingaddress", this.currentTermUser.TasksExchangeForwardEmailto);
        using (Pipeline myPipeline = myRunSpace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetEmailForward);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Forwarding email is done");
        }

      }

      // TermUser - Check Exchange - forward email to manager
      if (this.currentTermUser.TasksExchangeForwardEmailtoADmanager) {
        this.ReportProgress(50);
        string UserADmanager = getManager(currentTermUser.UserConfigSamAccountName, myRunSpace);
        if (UserADmanager != null) {
          LoggerSimple.LogDebug("Forward email to manager: " + UserADmanager);
          Command cmdSetEmailForward = new Command("Set-Mailbox");
          cmdSetEmailForward.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
          cmdSetEmailForward.Parameters.Add("forwardingaddress", UserADmanager);
          using (Pipeline myPipeline = myRunSpace.CreatePipeline()) {
            myPipeline.Commands.Add(cmdSetEmailForward);
            Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
            addNotificationMessage("Forwarding email to manager is done");
          }
        } else {
          LoggerSimple.LogWarn("Trying to forward email to manager but account " + this.currentTermUser.UserConfigSamAccountName + " does not hava a manager set in AD");
        }
      }
    }

    /// <summary>
    /// Returns the cached manager when one is known; otherwise runs Get-User for accountName and
    /// stores the Manager property's text from the first result. The cache does not look at
    /// accountName, so once filled it is returned for any name passed. When no manager is found the
    /// field keeps its old null or blank value, which is returned.
    /// </summary>
    private string getManager(String accountName, Runspace runspace) {
      if (String.IsNullOrWhiteSpace(userAdManager)) {
        Command cmdGetUser = new Command("Get-User");
        cmdGetUser.Parameters.Add("Identity", accountName);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdGetUser);
          Collection<PSObject> results = AdUtil.invokePipeLine(myPipeline);
          if (results != null) {
            PSPropertyInfo managerProp = results[0].Properties["Manager"];
            if (managerProp != null && managerProp.Value != null) {
              userAdManager = managerProp.Value.ToString();
            }
          }
        }
      }
      return userAdManager;
    }

    /// <summary>
    /// The manager grant and the explicit grant are independent here, so with both set both users
    /// get full access; the 2010 path grants the explicit user only when the manager option is off.
    /// </summary>
    private void grantAccessToAdManager(Runspace myRunSpace) {
      if (this.currentTermUser.TasksExchangeGrantFullAccesstoADManager) {
        this.ReportProgress(35);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Granting full access to manager in AD");
        string userManager = getManager(currentTermUser.UserConfigSamAccountName, myRunSpace);
        if (userManager != null) {
          addMailboxPermission(currentTermUser.UserConfigSamAccountName, userManager, "fullaccess", myRunSpace);
          addNotificationMessage("Granting access to manager is done");
        } else {
          LoggerSimple.LogWarn("Trying to grant mailbox access to manager but account: " + this.currentTermUser.UserConfigSamAccountName + " does not have a manager set in AD");
        }
      }

      if (this.currentTermUser.TasksExchangeGrantFullAccessto != null) {
        addMailboxPermission(currentTermUser.UserConfigSamAccountName, this.currentTermUser.TasksExchangeGrantFullAccessto, "fullaccess", myRunSpace);
        addNotificationMessage("Granting full access to: " + this.currentTermUser.TasksExchangeGrantFullAccessto + " is done");
      }
    }

    /// <summary>
    /// Shared by the on-premises and Office 365 paths; the runspace passed in decides which
    /// Exchange receives Add-MailboxPermission. Every caller in this file passes "fullaccess".
    /// </summary>
    private void addMailboxPermission(string account, string user, string accessRight, Runspace runspace) {
      Command cmdAddMailboxPerm = new Command("Add-mailboxpermission");
      cmdAddMailboxPerm.Parameters.Add("identity", account);
      cmdAddMailboxPerm.Parameters.Add("User", user);
      cmdAddMailboxPerm.Parameters.Add("AccessRights", accessRight);

      using (Pipeline myPipeline = runspace.CreatePipeline()) {
        myPipeline.Commands.Add(cmdAddMailboxPerm);
        Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
      }
    }
    #endregion

    #region Do Exchange 2010 Operation

    /// <summary>
    /// Points the shared AdExchangeManager configuration at the configured server and opens the
    /// runspace through AdUtil.openExchangeRunspace; the server name stays changed on that
    /// singleton after this method. The steps share one runspace and one try, so the first
    /// exception skips all remaining steps; it is logged and reported, and the overall run
    /// continues.
    /// </summary>
    private void doExhange2010Opeartion() {
      try {
        SelvaTor.AdExchangeManager exchangeManager = AdExchangeManager.getInstance();
        exchangeManager.ExchangeServerConfig.ServerName = currentTermUser.EnvConfigExchange2010Server;
        using (Runspace myRunSpace = AdUtil.openExchangeRunspace(exchangeManager.ExchangeServerConfig)) {
          //This one must be run before termUser, because termUser removes the mailbox
          this.exportToPst(myRunSpace);
          // Device removal, resource cleanup and meeting cancellation read the mailbox and its
          // address, so they run before moveMailbox2010 and disableMailbox2010 further down.
          this.handleActiveSyncDevice(myRunSpace);
          this.RemoveMeetingItemsFromResources(myRunSpace);

          CancelMeetingsFromUserMailbox(this.currentTermUser.EnvConfigExchange2010Server, myRunSpace);

          this.grantFullAcess2010(myRunSpace);
          // setOutOfOfficeReply runs before clearOutOfOfficeReply, so with both selected the reply
          // is set and then cleared again.
          this.setOutOfOfficeReply(myRunSpace);
          this.clearOutOfOfficeReply(myRunSpace);
          this.forwarEMail2010(myRunSpace);
          this.setCustomAttributes(myRunSpace);
          this.hideFromGal2010(myRunSpace);
          this.changeDlOwner2010(myRunSpace);
          this.disableOutlookApp2010(myRunSpace);
          this.disableActiveSync2010(myRunSpace);
          this.disableMapi2010(myRunSpace);
          this.disablePop32010(myRunSpace);
          this.disableIMap2010(myRunSpace);
          // The move request is created before Disable-Mailbox is sent; nothing here waits for the
          // move to finish.
          this.moveMailbox2010(myRunSpace);
          this.disableMailbox2010(myRunSpace);
          this.setUMMailboxPin2010(myRunSpace);
          this.setUMMailboxPinExpired(myRunSpace);

          addNotificationMessage("Exchange 2010 operations are done");
        }
      } catch (Exception e) {
        LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Exchange 2010 opeation failed", e);
        addNotificationMessage("Exchange 2010 operations failed. Error: " + e.Message);
      }
    }


    /// <summary>
    /// Sets PINExpired to true for the UM mailbox, with the identity chosen by UseSamAccountName as
    /// in the other Set-* calls.
    /// </summary>
    private void setUMMailboxPinExpired(Runspace runspace) {
      // Exchange 2010 - Exchange UM PIN expired  
      if (this.currentTermUser.TasksExchange2010ExchangeUMPINExpired) {
        Command cmdSetUmMailboxPin = new Command("Set-UMMailboxPIN");
        cmdSetUmMailboxPin.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? currentTermUser.UserConfigSamAccountName : currentTermUser.UPN));
        cmdSetUmMailboxPin.Parameters.Add("PINExpired", true);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetUmMailboxPin);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Setting UMMailbox pin expired is done");
        }
      }
    }

    /// <summary>
    /// Any non-null PIN from the template is sent as the new UM PIN.
    /// </summary>
    private void setUMMailboxPin2010(Runspace runspace) {
      // Exchange 2010 - Exchange UM PIN
      if (this.currentTermUser.TasksExchange2010ExchangeUMPIN != null) {
        Command cmdSetUmMailboxPin = new Command("Set-UMMailboxPIN");
        cmdSetUmMailboxPin.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? currentTermUser.UserConfigSamAccountName : currentTermUser.UPN));
        cmdSetUmMailboxPin.Parameters.Add("Pin", this.currentTermUser.TasksExchange2010ExchangeUMPIN);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetUmMailboxPin);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Setting UMMailbox pin is done");
        }
      }
    }

    /// <summary>
    /// Reports progress 70, the same value as the 2007 disable step, and sends Disable-Mailbox
    /// without a confirmation prompt.
    /// </summary>
    private void disableMailbox2010(Runspace runspace) {
      // Exchange 2010 - Disable Mailbox 
      if (this.currentTermUser.TasksExchangeDisableMailbox) {
        this.ReportProgress(70);

        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Disable Mailbox");
        Command cmdDisableMailbox = new Command("Disable-Mailbox");
        cmdDisableMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdDisableMailbox.Parameters.Add("confirm", false);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdDisableMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Diabling mailbox is done");
        } 
      }
    }

    /// <summary>
    /// Creates a New-MoveRequest to the configured database with BadItemLimit 999 and
    /// AcceptLargeDataLoss, so up to that many items that cannot be copied do not stop the request.
    /// The report line is added once the request is created, not when the move completes.
    /// </summary>
    private void moveMailbox2010(Runspace runspace) {
      if (this.currentTermUser.TasksExchange2010MoveMailboxTo != null) {
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Requesting mailbox move request to " + this.currentTermUser.TasksExchange2010MoveMailboxTo);
        Command cmdMoveMailbox = new Command("New-MoveRequest");
        cmdMoveMailbox.Parameters.Add("Identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdMoveMailbox.Parameters.Add("TargetDatabase", this.currentTermUser.TasksExchange2010MoveMailboxTo);
        cmdMoveMailbox.Parameters.Add("confirm", false);
        cmdMoveMailbox.Parameters.Add("BadItemLimit", 999);
        cmdMoveMailbox.Parameters.Add("AcceptLargeDataLoss", true);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdMoveMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Moving mailbox is done");
        }
      }
    }

    /// <summary>
    /// This and the next four steps each send a separate Set-CASMailbox call that turns off one
    /// protocol (IMAP, POP3, MAPI, ActiveSync, Outlook Web App), each behind its own template
    /// option.
    /// </summary>
    private void disableIMap2010(Runspace runspace) {
      // Exchange 2010 - Disable IMAP 
      if (this.currentTermUser.TasksExchange2010DisableIMAP4) {
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Disable IMAP ");
        Command cmdSetCasMailbox = new Command("Set-CASMailbox");
        cmdSetCasMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetCasMailbox.Parameters.Add("IMAPEnabled", false);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetCasMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Disabling imap is done");
        }
      }
    }

    private void disablePop32010(Runspace runspace) {
      // Exchange 2010 - Disable POP3 
      if (this.currentTermUser.TasksExchange2010DisablePOP3) {
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Disable POP3 ");

        Command cmdSetCasMailbox = new Command("Set-CASMailbox");
        cmdSetCasMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetCasMailbox.Parameters.Add("popEnabled", false);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetCasMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("disabling pop3 is done");
        }
      }
    }

    private void disableMapi2010(Runspace runspace) {
      // Exchange 2010 - Disable MAPI 
      if (this.currentTermUser.TasksExchange2010DisableMAPI) {
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Disable MAPI ");

        Command cmdSetCasMailbox = new Command("Set-CASMailbox");
        cmdSetCasMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetCasMailbox.Parameters.Add("MAPIEnabled", false);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetCasMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Diabling MAPI is done");
        }
      }
    }

    private void disableActiveSync2010(Runspace runspace) {
      // TermUser - Exchange 2010 - Exchange ActiveSync 
      if (this.currentTermUser.TasksExchange2010DisableExchangeActiveSync) {
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Disable Exchange ActiveSync ");

        Command cmdSetCasMailbox = new Command("Set-CASMailbox");
        cmdSetCasMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetCasMailbox.Parameters.Add("ActiveSyncEnabled", false);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetCasMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Disabling ActiveSync is done");
        }
      }
    }

    private void disableOutlookApp2010(Runspace runspace) {
      // Exchang 2010 - Disable Outlook WebApp 
      if (this.currentTermUser.TasksExchange2010DisableOutlookWebApp) {
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Disable Outlook WebApp ");

        Command cmdSetCasMailbox = new Command("Set-CASMailbox");
        cmdSetCasMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetCasMailbox.Parameters.Add("OWAEnabled", false);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetCasMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Disabling OWA is done");
        }
      }
    }

    /// <summary>
    /// ManagedBy is matched on the account's SamAccountName regardless of UseSamAccountName, and
    /// every matching group is piped into set-distributiongroup with the new owner.
    /// </summary>
    private void changeDlOwner2010(Runspace runspace) {
      if (this.currentTermUser.TasksExchangeChangeDLOwner != null) {
        this.ReportProgress(60);

        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Changing distribution list ownership to " + this.currentTermUser.TasksExchangeChangeDLOwner);

        Command cmdGetGroup = new Command("get-distributiongroup");
        cmdGetGroup.Parameters.Add("managedby", this.currentTermUser.UserConfigSamAccountName);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdGetGroup);

          // set group user
          Command cmdSetGroupManaged = new Command("set-distributiongroup");
          cmdSetGroupManaged.Parameters.Add("managedby", this.currentTermUser.TasksExchangeChangeDLOwner);
          myPipeline.Commands.Add(cmdSetGroupManaged);

          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Chaning DL owner is done");
        }
      }
    }

    private void hideFromGal2010(Runspace runspace) {
      // Exchange 2010 - HideFromGal    
      if (this.currentTermUser.TasksExchangeHideFromGAL) {
        this.ReportProgress(65);
        Command cmdMailbox3 = new Command("Set-Mailbox");
        cmdMailbox3.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdMailbox3.Parameters.Add("HiddenFromAddressListsEnabled", true);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdMailbox3);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Hiding from GAL is done");
        }
      }
    }

    /// <summary>
    /// Walks every slot of the custom attribute array; slot cIx sets CustomAttribute(cIx+1), so
    /// slot 0 is CustomAttribute1 and slot 14 is CustomAttribute15. Null slots are skipped, and
    /// each set slot gets its own Set-Mailbox call and report line. Progress is 55 + 5 × cIx, for
    /// example 55 for slot 0 and 70 for slot 3.
    /// </summary>
    private void setCustomAttributes(Runspace runspace) {
      for (int cIx = 0; cIx < this.currentTermUser.TasksExchange2010ExchangeCustomAttributes.Length; cIx++) {
        if (this.currentTermUser.TasksExchange2010ExchangeCustomAttributes[cIx] != null) {
          this.ReportProgress(55 + cIx * 5);
          LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Setting CustomAttribute: " + (cIx + 1) + " to " + this.currentTermUser.TasksExchange2010ExchangeCustomAttributes[cIx]);
          Command cmdMailbox2 = new Command("Set-Mailbox");
          cmdMailbox2.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
          cmdMailbox2.Parameters.Add("CustomAttribute" + (cIx + 1), this.currentTermUser.TasksExchange2010ExchangeCustomAttributes[cIx]);
          using (Pipeline myPipeline = runspace.CreatePipeline()) {
            myPipeline.Commands.Add(cmdMailbox2);
            Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
            addNotificationMessage("Setting custom attributes is done");
          } 
        }
      }
    }

    /// <summary>
    /// Same two options as forwardEMail, except that the explicit target only has to be non-null
    /// here rather than non-blank; with both options on, the manager forward is sent second.
    /// </summary>
    private void forwarEMail2010(Runspace runspace) {
      // TermUser - Exchange 2010 - Forward email   
      if (this.currentTermUser.TasksExchangeForwardEmailcheckbox & this.currentTermUser.TasksExchangeForwardEmailto != null) {
        this.ReportProgress(50);

        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Setting email forward to " + this.currentTermUser.TasksExchangeForwardEmailto);

        // Step 1
        Command cmdSetEmailForward = new Command("Set-Mailbox");
        cmdSetEmailForward.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetEmailForward.Parameters.Add("forwardingaddress", this.currentTermUser.TasksExchangeForwardEmailto);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetEmailForward);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Forwarding email is done");
        }
      }

      // TermUser - Exchange 2010 - Forward email to manager
      if (this.currentTermUser.TasksExchangeForwardEmailtoADmanager) {
        string userManager = getManager(currentTermUser.UserConfigSamAccountName, runspace);
        if (userManager != null) {
          Command cmdSetEmailForward = new Command("Set-Mailbox");
          cmdSetEmailForward.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
          cmdSetEmailForward.Parameters.Add("forwardingaddress", userManager);
          using (Pipeline myPipeline = runspace.CreatePipeline()) {
            myPipeline.Commands.Add(cmdSetEmailForward);
            Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
            addNotificationMessage("Forwarding email to manager is done");
          }
        } else {
          LoggerSimple.LogWarn("Trying to forward email tp manager for account: " + this.currentTermUser.UserConfigSamAccountName + ", but no manager is set in AD");
        }
      }
    }

    /// <summary>
    /// Sends AutoReplyState 0; in doExhange2010Opeartion this runs right after setOutOfOfficeReply.
    /// </summary>
    private void clearOutOfOfficeReply(Runspace runspace) {
      // termUser - Exchange 2010 - Clear AutoReply
      if (this.currentTermUser.TasksExchange2010ClearOOO) {
        this.ReportProgress(45);

        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Clearing out of office reply …");

        //clear AutoReply
        Command cmdClearOOO = new Command("Set-MailboxAutoReplyConfiguration");
        cmdClearOOO.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdClearOOO.Parameters.Add("AutoReplyState", 0);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdClearOOO);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Clearing out of office reply is done");
        }
      }
    }

    /// <summary>
    /// Uses the same message for internal and external replies and sends it to all external
    /// senders; AutoReplyState is passed as the string "Enabled".
    /// </summary>
    private void setOutOfOfficeReply(Runspace runspace) {
      // TermUser - Exchange 2010 - Out of office reply    
      if (this.currentTermUser.TasksExchange2010SetOOO != null) {
        this.ReportProgress(40);

        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Setting out of office reply …");

        // add auto reply         
        Command cmdSetMailboxAutoReply1 = new Command("Set-MailboxAutoReplyConfiguration");
        cmdSetMailboxAutoReply1.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
        cmdSetMailboxAutoReply1.Parameters.Add("InternalMessage", this.currentTermUser.TasksExchange2010SetOOO);
        cmdSetMailboxAutoReply1.Parameters.Add("ExternalMessage", this.currentTermUser.TasksExchange2010SetOOO);
        cmdSetMailboxAutoReply1.Parameters.Add("ExternalAudience", "All");
        cmdSetMailboxAutoReply1.Parameters.Add("AutoReplyState", "Enabled");

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSetMailboxAutoReply1);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          addNotificationMessage("Setting out of office reply is done");
        }
      }
    }

    /// <summary>
    /// With the manager option on, only the manager is granted access, and a manager that cannot be
    /// found is noted in the report. The explicit grantee is used only when the manager option is
    /// off: with both set and a manager found, the manager gets full access and
    /// TasksExchangeGrantFullAccessto is not used.
    /// </summary>
    private void grantFullAcess2010(Runspace runspace) {
      // Exchange 2010 - GrantFullAccesstoADManager
      if (this.currentTermUser.TasksExchangeGrantFullAccesstoADManager) {
        this.ReportProgress(35);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Granting full access …");

        string userManager = getManager(currentTermUser.UserConfigSamAccountName, runspace);
        if (userManager != null) {
          addMailboxPermission(currentTermUser.UserConfigSamAccountName, userManager, "fullaccess", runspace);
          addNotificationMessage("Granting full access rights to manager is done");
        } else {
          addNotificationMessage("Granting full access rights to manager, but no manager is set in AD");
          LoggerSimple.LogWarn("Granting full access rights to manager for account: " + currentTermUser.UserConfigSamAccountName + ", but no manager is set in AD");
        }
      }

      // Exchange 2010 - GrantFullAccessto
      if (!this.currentTermUser.TasksExchangeGrantFullAccesstoADManager & this.currentTermUser.TasksExchangeGrantFullAccessto != null) {
        addMailboxPermission(currentTermUser.UserConfigSamAccountName, this.currentTermUser.TasksExchangeGrantFullAccessto, "fullaccess", runspace);
        addNotificationMessage("Granting fill access rights to " + this.currentTermUser.TasksExchangeGrantFullAccessto + " is done");
      }
    }

    /// <summary>
    /// Reads the mailbox's WindowsEmailAddress through Get-Mailbox and hands it, with the account
    /// name, message, version label and server, to ExchangeMeetingTask, which cancels the meetings.
    /// The step stops with a warning when no address is found. The version label is "Exchange2010"
    /// or "Exchange2013" for those two settings and null for any other value.
    /// </summary>
    private void CancelMeetingsFromUserMailbox(string ex2010server, Runspace runspace) {
      if (this.currentTermUser.TasksExchange2010CancelMeetings != true) {
        LoggerSimple.LogDebug("Skip cancelling meetings. Task is not selected");
        return;
      }

      LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Cancel meetings from user Mailbox. Autodiscover must be configured.");

      Command cmdMailbox = new Command("Get-Mailbox");
      cmdMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));

      string MyWindowsEmailAddress = null;
      using (Pipeline myPipeline = runspace.CreatePipeline()) {
        myPipeline.Commands.Add(cmdMailbox);
        Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);

        // Only the first mailbox returned is used.
        if (invokePipeLineResults.Count > 0) {
          PSPropertyInfo WindowsEmailAddress = invokePipeLineResults[0].Properties["WindowsEmailAddress"];
          if (WindowsEmailAddress != null) MyWindowsEmailAddress = invokePipeLineResults[0].Properties["WindowsEmailAddress"].Value.ToString();          
        }
      }
      if (MyWindowsEmailAddress == null) {
        LoggerSimple.LogWarn("Trying to cancel meetings but cannot find  WindowsEmailAddress for user: " + this.currentTermUser.UserConfigSamAccountName);
        return;
      }

      // Fixed default text, replaced by the template's cancellation message when one is set.
      String MeetingCancelationMessage = "Meeting cancelled by Bralafen Z-Term.";
      if (this.currentTermUser.TasksExchange2010MeetingCancelationMessage != null) {
        MeetingCancelationMessage = this.currentTermUser.TasksExchange2010MeetingCancelationMessage;
      }

      string exchangeVersion = null;

      if (this.currentTermUser.EnvConfigExchangeVersion == "Exchange 2010") {
        exchangeVersion = "Exchange2010";
      } else if (this.currentTermUser.EnvConfigExchangeVersion == "Exchange 2013") {
        exchangeVersion = "Exchange2013";
      }

      LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Exchange: User SMTP Address is " + MyWindowsEmailAddress);

      //Create the meeting task
      ExchangeMeetingTask meetingTask = new ExchangeMeetingTask(MyWindowsEmailAddress, this.currentTermUser.UserConfigSamAccountName, MeetingCancelationMessage, exchangeVersion, ex2010server);

      //Cancel all meetings
      meetingTask.CancelAllMeetings();
      addNotificationMessage("Cancelling meetings from mailbox is done for user: " + this.currentTermUser.UserConfigSamAccountName);
    }

    /// <summary>
    /// Deletes meetings sent by the user from each mailbox in EnvConfigResourceMailboxList, one
    /// search-mailbox call per mailbox with the query "from:&lt;primary SMTP address&gt;
    /// kind:meetings". An empty list runs no search but still adds the done line. Without a primary
    /// address the step warns and stops.
    /// </summary>
    private void RemoveMeetingItemsFromResources(Runspace runspace) {
      if (this.currentTermUser.TasksExchange2010RemoveCalItems != true) {
        LoggerSimple.LogDebug("Skip removing meeting items. Task is not selected");
        return;
      }

      this.ReportProgress(30);
      LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Removing calendar items from resource mailboxes …");

      string userPrimarySmtpAddress = getPrimarySmtpAddress(this.currentTermUser.UserConfigSamAccountName, runspace);
      if (userPrimarySmtpAddress == null) {
        LoggerSimple.LogWarn("cannot find primary SMTP address for user: " + this.currentTermUser.UserConfigSamAccountName);
        return;
      }
      string searchQuery = "from:" + userPrimarySmtpAddress + " kind:meetings";

      foreach (string mailbox in this.currentTermUser.EnvConfigResourceMailboxList) {
        Command cmdSearchMailbox = new Command("search-mailbox");
        cmdSearchMailbox.Parameters.Add("identity", mailbox);
        cmdSearchMailbox.Parameters.Add("SearchQuery", searchQuery);
        cmdSearchMailbox.Parameters.Add("DeleteContent", true);
        cmdSearchMailbox.Parameters.Add("Force", true);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdSearchMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
        }
      }
      addNotificationMessage("Removing meeting items from rsources is done");
    }

    /// <summary>
    /// get user primary smtp address.
    /// </summary>
    /// <param name="samAccount"></param>
    /// <param name="runspace"></param>
    /// <returns></returns>
    private string getPrimarySmtpAddress(string samAccount, Runspace runspace) {
      // Cache lookup first; Get-Mailbox runs only for names not yet stored. Only a non-null
      // PrimarySmtpAddress is stored, so a lookup that finds none is repeated on the next call.
      // TryGetValue leaves the result null for a name that is still absent, which every caller
      // treats as not found.
      if (!primarySmtpAddresses.ContainsKey(samAccount)) {
        Command cmdMailbox = new Command("Get-Mailbox");
        cmdMailbox.Parameters.Add("Identity",samAccount);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          if (invokePipeLineResults != null && invokePipeLineResults.Count > 0) {
            if (invokePipeLineResults[0].Properties["PrimarySmtpAddress"].Value != null) {
              primarySmtpAddresses[samAccount] = invokePipeLineResults[0].Properties["PrimarySmtpAddress"].Value.ToString();
              LoggerSimple.LogDebug("Found PrimarySmtpAddress: " + primarySmtpAddresses[samAccount] + " for user: " + samAccount);
            }
          }
        }
      }
      string primarySmtpAddress;
      primarySmtpAddresses.TryGetValue(samAccount, out primarySmtpAddress);
      return primarySmtpAddress;
    }

    /// <summary>
    /// Two independent device steps, each piping Get-ActiveSyncDeviceStatistics for the mailbox,
    /// named by SamAccountName, into a device cmdlet with Confirm off. Removal runs before the
    /// remote wipe when both are selected.
    /// </summary>
    private void handleActiveSyncDevice(Runspace runspace) {
        if (!currentTermUser.TasksExchangeRemoveMobiblePhonePartership) {
            LoggerSimple.LogDebug("Skip removing ActiveSync devices. Task is not selected");
        } else {


            #region Do remove mobible phone partership

            LoggerSimple.LogInfo(currentTermUser.UserConfigSamAccountName, "Remove mobible phone partership...command is Get-ActiveSyncDeviceStatistics -Mailbox " + currentTermUser.UserConfigSamAccountName + " | Remove-ActiveSyncDevice -confirm:$false");

            Command cmdActiveSyncList = new Command("Get-ActiveSyncDeviceStatistics");
            cmdActiveSyncList.Parameters.Add("Mailbox", currentTermUser.UserConfigSamAccountName);
            Command cmdActiveSyncDelete = new Command("Remove-ActiveSyncDevice");
            cmdActiveSyncDelete.Parameters.Add("Confirm", false);
            using (Pipeline myPipeline = runspace.CreatePipeline()) {
                myPipeline.Commands.Add(cmdActiveSyncList);
                myPipeline.Commands.Add(cmdActiveSyncDelete);
                Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
            }
            addNotificationMessage("Removing ActiveSync device is done");
            #endregion
        }
        if (!currentTermUser.TasksExchangePerformaRemoteWipe) {
            LoggerSimple.LogDebug("Skip remote wiping ActiveSync devices. Task is not selected");
        } else {



            #region Do Remote wipe

            //Do Remote wipe           
            LoggerSimple.LogInfo(currentTermUser.UserConfigSamAccountName, "Info: Perform a remote wipe...command is Get-ActiveSyncDeviceStatistics -Mailbox " + currentTermUser.UserConfigSamAccountName + " | Clear-ActiveSyncDevice -confirm:$false");

            Command cmdActiveSyncList1 = new Command("Get-ActiveSyncDeviceStatistics");
            cmdActiveSyncList1.Parameters.Add("Mailbox", currentTermUser.UserConfigSamAccountName);
            Command cmdActiveSyncDeviceWipe = new Command("Clear-ActiveSyncDevice");
            cmdActiveSyncDeviceWipe.Parameters.Add("Confirm", false);
            using (Pipeline myPipeline = runspace.CreatePipeline()) {
                myPipeline.Commands.Add(cmdActiveSyncList1);
                myPipeline.Commands.Add(cmdActiveSyncDeviceWipe);
                Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
            }
            addNotificationMessage("Clearing ActiveSync device is done");
            #endregion
        }
    }

    private void exportToPst(Runspace runspace) {
      #region Step Export To PST file

      //export to pst file
      if (!currentTermUser.TasksExchangeExportToPST) {
        LoggerSimple.LogDebug("Skip exporting mailbox to PST. Task is not selected");
      } else {
        this.ReportProgress(20);
        Command cmdExportExchangeMailbox = new Command("New-MailboxExportRequest");
        cmdExportExchangeMailbox.Parameters.Add("mailbox", currentTermUser.UserConfigSamAccountName);
        cmdExportExchangeMailbox.Parameters.Add("confirm", false);
        // BadItemLimit 999 with AcceptLargeDataLoss lets the export skip up to that many items
        // that cannot be read.
        cmdExportExchangeMailbox.Parameters.Add("BadItemLimit", 999);
        cmdExportExchangeMailbox.Parameters.Add("AcceptLargeDataLoss", true);
        string PSTDestPath = currentTermUser.EnvConfigFilePSTDestPath;
        char[] charToRemove = { '\\', '\n' };
        string PSTDestPathStripped = currentTermUser.EnvConfigFilePSTDestPath.TrimEnd(charToRemove);

        string PSTDestPathComplete = PSTDestPathStripped + "\\" + currentTermUser.UserConfigSamAccountName + ".pst";

        LoggerSimple.LogInfo(currentTermUser.UserConfigSamAccountName, "Exporting mailbox to PST: " + PSTDestPathComplete);

        cmdExportExchangeMailbox.Parameters.Add("FilePath", PSTDestPathComplete);

        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdExportExchangeMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
        }
        addNotificationMessage("Exporting mailbox to PST is done");
      }
      #endregion

      #region Export Archve
      if (!currentTermUser.TasksExchangeExportArchiveToPST) {
        LoggerSimple.LogDebug("Skip exporting archive to PST. Task is not selected");
      } else {
        this.ReportProgress(20);
        Command cmdExportArchiveMailbox = new Command("New-MailboxExportRequest");
        cmdExportArchiveMailbox.Parameters.Add("mailbox", currentTermUser.UserConfigSamAccountName);
        cmdExportArchiveMailbox.Parameters.Add("confirm", false);
        cmdExportArchiveMailbox.Parameters.Add("BadItemLimit", 999);
        cmdExportArchiveMailbox.Parameters.Add("AcceptLargeDataLoss", true);
        cmdExportArchiveMailbox.Parameters.Add("IsArchive", true);

        string PSTDestPath1 = currentTermUser.EnvConfigFilePSTDestPath;
        char[] archiveCharToRemove = { '\\', '\n' };
        string PSTDestPathStripped1 = currentTermUser.EnvConfigFilePSTDestPath.TrimEnd(archiveCharToRemove);

        string PSTDestPathComplete1 = PSTDestPathStripped1 + "\\" + currentTermUser.UserConfigSamAccountName + "_Archive.pst";

        LoggerSimple.LogInfo(currentTermUser.UserConfigSamAccountName, "Exporting archive mailbox to PST: " + PSTDestPathComplete1);

        cmdExportArchiveMailbox.Parameters.Add("FilePath", PSTDestPathComplete1);
        using (Pipeline myPipeline = runspace.CreatePipeline()) {
          myPipeline.Commands.Add(cmdExportArchiveMailbox);
          Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
        }
        addNotificationMessage("Exporting archive mailbox to PST is done");
      }
      #endregion
    }
    #endregion
    #endregion

    #region Do Lync Operation


    /// <summary>
    /// Executes the Lync Environment file operations
    /// </summary>
    private void doLyncOperation() {
      // Needs both the Lync enable flag and the disable task. Connects to the PowerShell endpoint
      // on the configured Lync server with a null credential and NegotiateWithImplicitCredential,
      // so the process's own Windows identity is used. Errors are logged and reported without
      // failing the run.
      if (currentTermUser.UserConfigLyncAccount != true) {
        SelvaTor.LoggerSimple.LogDebug("Skip Lync operation. Lync is not enabled");
        return;
      }
      if (currentTermUser.TasksLyncDisableLync != true) {
        SelvaTor.LoggerSimple.LogDebug("Skip Lync operation. Lync task is not selected");
        return;
      }

      try {
        this.ReportProgress(25);
        LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Running Disabe-CSUser for user: " + this.currentTermUser.UserConfigSamAccountName);
        PSCredential LyncCred = null;
        WSManConnectionInfo lyncConnectionInfo = new WSManConnectionInfo(
                    new Uri("https://" + this.currentTermUser.EnvConfigLyncLyncServer + "/OCSPowerShell"),
                    "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", LyncCred);
        lyncConnectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;

        using (Runspace lyncRunspace = RunspaceFactory.CreateRunspace(lyncConnectionInfo)) {
          Command cmdDisableIM = new Command("Disable-CSUser");
          cmdDisableIM.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));

          lyncRunspace.Open();

          using (Pipeline myPipeline = lyncRunspace.CreatePipeline()) {
            myPipeline.Commands.Add(cmdDisableIM);
            Collection<PSObject> invokePipeLineResults = AdUtil.invokePipeLine(myPipeline);
          }
        }
        addNotificationMessage("Disabling Lync user is done");
      } catch (Exception ex) {
        LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Lync operation failed", ex);
        addNotificationMessage("Disabling Lync user is failed. Error: " + ex.Message);
      }
    }
    #endregion

    #region Do File Operations

    /// <summary>
    /// Do File Operation
    /// </summary>
    private void doFileOPeration() {
      // Runs the XML export, the home folder move and the profile copy in that order, so the
      // export reads its data before any folder is moved. Each step has its own enable check and
      // catches its own errors.
      if (currentTermUser.UserConfigFileOperations != true) {
        LoggerSimple.LogDebug("File operaion is not enabled");
        return;
      }

      exportSettingsToXml();
      moveHomeFolder();
      copyProfilePath();
    }


    /// <summary>
    /// Copy Profile path
    /// </summary>
    private void copyProfilePath() {      
      if (currentTermUser.TaskscheckBoxCopyProfilePathto != true) {
        LoggerSimple.LogDebug("Should not copy profile path. Task is not selected");
        return;
      }

      if (this.currentTermUser.TaskstextBoxCopyProfilePathto != null) {
        try {
          this.ReportProgress(15);
          String NewProfilePath = this.currentTermUser.TaskstextBoxCopyProfilePathto + "\\" + this.currentTermUser.UserConfigSamAccountName;
          LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: copying profile path to " + NewProfilePath);
          DirectoryEntry MyAdUser = getUserDirectoryEntry();
          if (MyAdUser == null) return;
          if (MyAdUser.Properties["profilePath"].Value != null) {
            // Source, target and account name are handed to Utils.DirectoryMove.
            string currentProfilePath = MyAdUser.Properties["profilePath"][0].ToString();
            Utils.DirectoryMove(currentTermUser.UserConfigSamAccountName, currentProfilePath, NewProfilePath);
            LoggerSimple.LogDebug(String.Format("Profile is copied from {0} to {1}", currentProfilePath, NewProfilePath));            
            addNotificationMessage(String.Format("Profile is copied from {0} to {1}", currentProfilePath, NewProfilePath));            
          } else {
            LoggerSimple.LogWarn("Profile path is not set on " + currentTermUser.UserConfigSamAccountName + ". Data will not be copied.");
          }
        } catch (Exception ex) {
          LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Lync 2010 operation failed", ex);
          addNotificationMessage("Profile path copying failed: Error: " + ex.Message);
        }

      }
    }

    /// <summary>
    /// Move Home Folder and capture Log entry
    /// </summary>
    private void moveHomeFolder() {
      // TermUser - Move Home Folder - Enable Function 
      if (currentTermUser.TasksFileMoveHomeFolder != true) {
        // The source is the first value of homeDirectory and the target is
        // EnvConfigFileHomeFolerDestPath plus "\" and the account name. A user that cannot be
        // found returns without a report line, an unset homeDirectory only warns, and exceptions
        // are logged and reported.
        LoggerSimple.LogDebug("Should not move home folder. Task is not selected");
        return;
      }

      if (this.currentTermUser.TasksFileMoveHomeFolder) {
        try {
          this.ReportProgress(15);
          String NewProfilePath = this.currentTermUser.EnvConfigFileHomeFolerDestPath + "\\" + this.currentTermUser.UserConfigSamAccountName;
          LoggerSimple.LogInfo(this.currentTermUser.UserConfigSamAccountName, "Info: Moving home folderto " + NewProfilePath);
          DirectoryEntry MyAdUser = getUserDirectoryEntry();
          if (MyAdUser == null) return;
          if (MyAdUser.Properties["homeDirectory"].Value != null) {
            string currentHomeDirectory = MyAdUser.Properties["homeDirectory"][0].ToString();
            Utils.DirectoryMove(currentTermUser.UserConfigSamAccountName, currentHomeDirectory, NewProfilePath);
            LoggerSimple.LogDebug(String.Format("Home folder is moved from {0} to {1}", currentHomeDirectory, NewProfilePath));              
            addNotificationMessage(String.Format("Home folder is moved from {0} to {1}", currentHomeDirectory, NewProfilePath));              
          } else {
            LoggerSimple.LogWarn("Home directory is not set on " + currentTermUser.UserConfigSamAccountName + ". Data will not be copied.");
          }
        } catch (Exception e) {
          LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Home folder moving failed", e);
          addNotificationMessage("Home folder moving failed. Error: " + e.Message);
        }

      }
    }
    #region Export Settings to XML

    /// <summary>
    /// Export the user's AD, Exchange and Lync settings into XML file
    /// </summary>
    private void exportSettingsToXml() {
      // Writes the settings through ExportSettings, saving after the AD section, after the
      // Exchange section and after Lync, so a later section that throws does not lose what was
      // already saved. Both Exchange exports are called, but each checks the configured version
      // itself, so at most one of them writes.
      if (currentTermUser.EnvConfigFileExporttoxml != true) {
        LoggerSimple.LogDebug("Skip exporting user data to XML. Task is not selected");
        return;
      }

      try {
        this.ReportProgress(5);
        LoggerSimple.LogInfo(currentTermUser.UserConfigSamAccountName, "Info: Exporting settings to XML …");
        ExportSettings ExportSettingsInstance = new ExportSettings();
        exportAdDataToXml(ExportSettingsInstance);
        ExportSettingsInstance.save();
        if (currentTermUser.UserConfigExchangeMailbox) {
          exportExchange2010ToXml(ExportSettingsInstance);
          exportExchange2007ToXml(ExportSettingsInstance);
          ExportSettingsInstance.save();
        }
        exportLyncToXml(ExportSettingsInstance);
        ExportSettingsInstance.save();
        addNotificationMessage("Configuration exported");
      } catch (Exception e) {
        LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Exporting configuration to file opearion failed", e);
        addNotificationMessage("Configuration export failed. Error: " + e.Message);
      }
    }

    /// <summary>
    /// Execut Lync Epxort    
    /// </summary>
    /// <param name="ExportSettingsInstance"></param>
    private void exportLyncToXml(ExportSettings ExportSettingsInstance) {
      // Opens its own remoting session to the Lync server, set up the same way as in
      // doLyncOperation, and writes the listed Get-CsUser properties of the first result.
      if (currentTermUser.UserConfigLyncAccount) {
        #region Powershell Lync basic code
        PSCredential MyLyncCred = null;
        WSManConnectionInfo connectionInfoLync = new WSManConnectionInfo(
                   new Uri("https://" + this.currentTermUser.EnvConfigLyncLyncServer + "/OCSPowerShell"),
                   "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", MyLyncCred);
        connectionInfoLync.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;
        #endregion
        using (Runspace lyncRunspace = RunspaceFactory.CreateRunspace(connectionInfoLync)) {
          lyncRunspace.Open();

          using (Pipeline myPipeline = lyncRunspace.CreatePipeline()) {
            Command cmdGetIM = new Command("Get-CsUser");
            cmdGetIM.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? this.currentTermUser.UserConfigSamAccountName : this.currentTermUser.UPN));
            myPipeline.Commands.Add(cmdGetIM);

            Collection<PSObject> commandResultslynccommandGetCSUser = AdUtil.invokePipeLine(myPipeline);
            if (commandResultslynccommandGetCSUser != null) {
              foreach (String name in lyncExportProperties) {
                addToLyncExportedXml(ExportSettingsInstance, commandResultslynccommandGetCSUser, name);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Reads the first result only; an empty collection throws here, and the exception is caught in
    /// exportSettingsToXml.
    /// </summary>
    private void addToLyncExportedXml(ExportSettings ExportSettingsInstance, Collection<PSObject> commandResults, String name) {
      // Export to XML - LYNC property
      if (commandResults[0].Properties[name].Value != null) {
        String extractedvalue = commandResults[0].Properties[name].Value.ToString();
        ExportSettingsInstance.PutSetting(currentTermUser.UserConfigSamAccountName, "/Lync2010/lync" + name, extractedvalue);
      }
    }

    /// <summary>
    /// Runs for "Exchange 2010" and "Exchange 2013". It opens its own session over HTTP with
    /// Kerberos to the configured server's PowerShell endpoint instead of using
    /// AdUtil.openExchangeRunspace, and logs an error and returns when no server name is set.
    /// </summary>
    private void exportExchange2010ToXml(ExportSettings ExportSettingsInstance) {
      if (currentTermUser.EnvConfigExchangeVersion == "Exchange 2010" || currentTermUser.EnvConfigExchangeVersion == "Exchange 2013") {

        if (currentTermUser.EnvConfigExchange2010Server == null) {
          LoggerSimple.LogError("Exchange hostname missing");         
          return;
        }



        #region powershell Exchange basic code
        PSCredential exch2010MyCred = null;
        WSManConnectionInfo connectionInfoExch2010 = new WSManConnectionInfo(
                   new Uri("http://" + currentTermUser.EnvConfigExchange2010Server + "/PowerShell"),
                   "http://schemas.microsoft.com/powershell/Microsoft.Exchange", exch2010MyCred);
        connectionInfoExch2010.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
        #endregion

        using (Runspace exch2010Runspace = RunspaceFactory.CreateRunspace(connectionInfoExch2010)) {
          exch2010Runspace.Open();
          using (Pipeline myPipeline = exch2010Runspace.CreatePipeline()) {
            Command cmdGetMailbox = new Command("Get-Mailbox");
            cmdGetMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? currentTermUser.UserConfigSamAccountName : currentTermUser.UPN));
            myPipeline.Commands.Add(cmdGetMailbox);

            Collection<PSObject> commandResultsExch2010 = AdUtil.invokePipeLine(myPipeline);
            if (commandResultsExch2010 != null) {
              foreach (String name in exch2010Properties) {
                addExch2010ToExportedXml(ExportSettingsInstance, commandResultsExch2010, name);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Keys are "/Exchange2010/&lt;name&gt;" for both 2010 and 2013 settings; null values are
    /// skipped and other values are stored as their ToString text.
    /// </summary>
    private void addExch2010ToExportedXml(ExportSettings ExportSettingsInstance, Collection<PSObject> commandResults, String name) {
      // Export to XML - mailbox property
      if (commandResults[0].Properties[name].Value != null) {
        String extractedvalue = commandResults[0].Properties[name].Value.ToString();
        ExportSettingsInstance.PutSetting(currentTermUser.UserConfigSamAccountName, "/Exchange2010/" + name, extractedvalue);
      }
    }

    /// <summary>
    /// Uses a local snap-in session like doExchange2007Operation and writes only when Get-Mailbox
    /// returns at least one result.
    /// </summary>
    private void exportExchange2007ToXml(ExportSettings ExportSettingsInstance) {
      if (this.currentTermUser.EnvConfigExchangeVersion == "Exchange 2007") {
        RunspaceConfiguration runSpacetYPE = RunspaceConfiguration.Create();
        PSSnapInException snapInException = null;
        PSSnapInInfo snapinInfo = runSpacetYPE.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out snapInException);
        using (Runspace runspace = RunspaceFactory.CreateRunspace(runSpacetYPE)) {
          runspace.Open();
          using (Pipeline myPipeline = runspace.CreatePipeline()) {

            Command cmdGetMailbox = new Command("get-mailbox");
            cmdGetMailbox.Parameters.Add("identity", (PersistSetting.getInstance().UseSamAccountName ? currentTermUser.UserConfigSamAccountName : currentTermUser.UPN));
            myPipeline.Commands.Add(cmdGetMailbox);

            Collection<PSObject> commandResultsEx2007 = AdUtil.invokePipeLine(myPipeline);
            if (commandResultsEx2007 != null && commandResultsEx2007.Count > 0) {
              foreach (String name in ex2007ExportProperties) {
                addEx2007ToExportXml(ExportSettingsInstance, commandResultsEx2007, name);
              }
            }
          }
        }
      }
    }

    private void addEx2007ToExportXml(ExportSettings ExportSettingsInstance, Collection<PSObject> commandResults, String name) {
      // Export to XML - mailbox property
      if (commandResults[0].Properties[name].Value != null) {
        String extractedvalue = commandResults[0].Properties[name].Value.ToString();
        ExportSettingsInstance.PutSetting(currentTermUser.UserConfigSamAccountName, "/Exchange2007/" + name, extractedvalue);
      }
    }

    /// <summary>
    /// Writes the listed attributes, then every proxyAddresses and memberOf value, each list
    /// preceded by its count and numbered from 1. For two proxy addresses the keys are
    /// ProxyAddressCount with value 2, ProxyAddress1 and ProxyAddress2. Skipped when AD is not
    /// enabled or the user is not found.
    /// </summary>
    private void exportAdDataToXml(ExportSettings ExportSettingsInstance) {
      // AD Export to XML
      if (currentTermUser.UserConfigADAccount) {
        //Get AD user
        DirectoryEntry exportUserdirectoryEntry = getUserDirectoryEntry();
        // Checks the field, which getUserDirectoryEntry sets to the same entry it returns.
        if (userDirectoryEntry == null) return;

        foreach (String name in adExportProperties) {
          exportAdPropertyToXml(ExportSettingsInstance, exportUserdirectoryEntry, name);
        }
        CollectionBase proxyAddresses = exportUserdirectoryEntry.Properties["proxyAddresses"];
        int proxyAddressesCollectionCunt = proxyAddresses.Count;
        ExportSettingsInstance.PutSetting(currentTermUser.UserConfigSamAccountName, "/ActiveDirectory/ProxyAddressCount", proxyAddressesCollectionCunt);
        int i = 1;
        string tempName;
        foreach (String name in proxyAddresses) {
          tempName = "/ActiveDirectory/ProxyAddress" + i.ToString();
          ExportSettingsInstance.PutSetting(currentTermUser.UserConfigSamAccountName, tempName, name);
          i++;
        }

        CollectionBase memberOf = exportUserdirectoryEntry.Properties["memberOf"];
        int groupCollectionCount = memberOf.Count;
        ExportSettingsInstance.PutSetting(currentTermUser.UserConfigSamAccountName, "/ActiveDirectory/GroupsListcount", groupCollectionCount);
        i = 1;
        foreach (String name in memberOf) {
          tempName = "/ActiveDirectory/Group" + i.ToString();
          ExportSettingsInstance.PutSetting(currentTermUser.UserConfigSamAccountName, tempName, name);
          i++;
        }
      }
    }
   


    /// <summary>
    /// Reads only the first value of the attribute, and only when it has one.
    /// </summary>
    private void exportAdPropertyToXml(ExportSettings ExportSettingsInstance, DirectoryEntry ExportUserdirectoryEntry, string name) {
      if (ExportUserdirectoryEntry.Properties[name].Value != null) {
        String extractedvalue = ExportUserdirectoryEntry.Properties[name][0].ToString();
        ExportSettingsInstance.PutSetting(currentTermUser.UserConfigSamAccountName, "/ActiveDirectory/" + name, extractedvalue);
      }
    }

    #endregion
    #endregion

    #region miscellaneous

    /// <summary>
    /// Gets the directory entry of the current domain.
    /// </summary>
    /// <returns></returns>
    private static DirectoryEntry getDomainEntry()
    {
      // Binds to RootDSE without a server name to read defaultNamingContext, then returns a new
      // entry for that DN, which becomes the search root for the whole domain.
      DirectoryEntry root = new DirectoryEntry("LDAP://RootDSE");
      String schemaContextName = root.Properties["defaultNamingContext"].Value.ToString();
      DirectoryEntry childEntry = new DirectoryEntry("LDAP://" + schemaContextName);
      return childEntry;

    }

    /// <summary>
    /// Escapes a value for use inside an LDAP search filter.
    /// </summary>
    private static string escapeLdapFilterValue(string value) {
      // Replaces the five characters that LDAP filters treat specially with a backslash and two
      // hex digits and copies all other characters, so "a*b" becomes "a\2ab". Null input returns
      // null.
      if (value == null) return null;
      StringBuilder escaped = new StringBuilder();
      foreach (char c in value) {
        switch (c) {
          case '\\': escaped.Append("\\5c"); break;
          case '*': escaped.Append("\\2a"); break;
          case '(': escaped.Append("\\28"); break;
          case ')': escaped.Append("\\29"); break;
          case '\0': escaped.Append("\\00"); break;
          default: escaped.Append(c); break;
        }
      }
      return escaped.ToString();
    }

    /// <summary>
    /// Escapes a value for use inside a quoted SOQL string literal.
    /// </summary>
    private static string escapeSoqlValue(string value) {
      // Doubles backslashes first, then escapes single quotes, so the backslash added before a
      // quote is not doubled again; "ab'c" becomes "ab\'c". The value must not be null.
      return value.Replace("\\", "\\\\").Replace("'", "\\'");
    }
    #endregion

    #region "Disable or Logoff Salesforce User"
    /// <summary>
    /// Logs in as the configured admin, queries the User record by username, sets its IsActive
    /// field to false and sends one update. Login and lookup failures are logged, reported and end
    /// the step. Only SoapException is caught around the login and the update, so other exception
    /// types from those calls reach processTermOprations and fail the run.
    /// </summary>
    private void disableSalesForceUser() {
      if (this.currentTermUser.UserConfigSalesForce != true) {
        LoggerSimple.LogDebug("Should not disable SalesForce User. SaleForce feature is not enabled");
        return;
      }

      if (this.currentTermUser.TaskConfigSalesForceDisableUser != true) {
        LoggerSimple.LogInfo("Should not disable SalesForce user. Task is not selected.");
        return;
      }

      LoggerSimple.LogInfo(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User");
      String sForceAdminUser = this.currentTermUser.EnvConfigSalesForceAdminUser;
      // The Salesforce login takes the password followed by the security token; spaces are removed
      // from both and a null token counts as empty, so "pa ss" with token "T 1" gives "passT1".
      String sForceAdvminPassAndSourceToken = this.currentTermUser.EnvConfigSalesForceAdminPassword.Replace(" ", "") + (this.currentTermUser.EnvConfigSalesForceSecurityToken ?? "").Replace(" ", "");
      SforceService binding;
      SaveResult[] saveResults;
      QueryResult queryResult;
      binding = new SforceService();
      // The timeout is in milliseconds, so each call may wait up to 60 seconds.
      binding.Timeout = 60000;
      LoginResult loginResult = null;
      //Login to salesforce
      try {
        LoggerSimple.LogInfo(currentTermUser.TaskConfigSalesForceUsername, "Connecting to SalesForce");
        LoggerSimple.LogDebug(this.currentTermUser.TaskConfigSalesForceUsername, "Trying to log into SalesForce by User: " + sForceAdminUser);
        loginResult = binding.login(sForceAdminUser, sForceAdvminPassAndSourceToken);
      } catch (SoapException e) {
        LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Failed to login to SalesForce", e);
        addNotificationMessage("Salesforce loggin failed. Error: " + e.Message);
        return;
      }

      // An expired admin password is only logged; the step carries on with the returned session.
      if (loginResult.passwordExpired) {
        LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Trying to disable SalsForce account but your password has expired.");
      }
      // Later calls must go to the server URL returned by login and carry its session ID in the
      // session header.
      binding.Url = loginResult.serverUrl;
      binding.SessionHeaderValue = new SessionHeader();
      binding.SessionHeaderValue.sessionId = loginResult.sessionId;

      // Setup document, IsActive element and set to false
      XmlDocument doc = new XmlDocument();
      // The updated record carries this single IsActive element set to false alongside the Id
      // returned by the query.
      XmlElement e1 = doc.CreateElement("IsActive");
      e1.InnerText = "false";

      queryResult = null;
      binding.QueryOptionsValue = new QueryOptions();
      binding.QueryOptionsValue.batchSize = 250;
      binding.QueryOptionsValue.batchSizeSpecified = true;
      // Spaces are removed from the username and the result is escaped before it is placed inside
      // the quoted literal.
      String SOQL1 = "SELECT Id FROM User WHERE username = '" + escapeSoqlValue(this.currentTermUser.TaskConfigSalesForceUsername.Replace(" ", "")) + "'";
      LoggerSimple.LogDebug("Running SalesForce query: " + SOQL1);
      sObject[] accounts1 = new sObject[1];
      try {
        // When no user matches, reading the first record throws, and the catch below reports the
        // lookup as failed and ends the step.
        queryResult = binding.query(SOQL1);
        // assume that there is only one user
        queryResult.records[0].Any = new XmlElement[] { e1 };
        accounts1[0] = queryResult.records[0];
      } catch (Exception eQuery) {
        LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Failed to find SalesForce user", eQuery);
        addNotificationMessage("Disable salesforce user: Failed. Error: " + eQuery.Message);
        return;
      }

      try {
        saveResults = binding.update(accounts1);

        // A null result array is only logged as an error; no report line is added for it.
        if (saveResults != null) {
          bool allSucceeded = true;
          foreach (SaveResult sr in saveResults) {
            LoggerSimple.LogDebug("SaleForce returned: " + sr.success);
            if (!sr.success) allSucceeded = false;
            if ((!sr.success) && (sr.errors != null)) {
              foreach (Error error in sr.errors) {
                LoggerSimple.LogError("SaleForce returned error: " + error.message + ". Status Code: " + error.statusCode);                    
              }
            }
          }
          // The success line is written only when every result reported success.
          if (allSucceeded) {
            addNotificationMessage("Disabled salesforce user");
            LoggerSimple.LogInfo(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User - completed");
          } else {
            addNotificationMessage("Disable salesforce user: Failed");
            LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User - failed");
          }
        } else {
          LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User - failed will null result");
        }
      } catch (SoapException e1TM) {
        LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User - failed ", e1TM);
        addNotificationMessage("Disable salesforce user: Failed. Error: " + e1TM.Message);
      }
    }
    #endregion

    /// <summary>
    /// Each report line ends with CRLF, so the mail body has one task result per line.
    /// </summary>
    private void addNotificationMessage(string msg) {
      notificationMessage.Append(msg);
      notificationMessage.Append("\r\n");
    }

    #region Run Term Script
    /// <summary>
    /// Runs the custom script before any other step when the run-at setting is "Start", file
    /// operations are on, the script option is set and a path is given. The argument is empty when
    /// the template holds the "novalue" marker. Failures are logged and reported, and the run goes
    /// on.
    /// </summary>
    private void runTermScript() {
      if (currentTermUser.UserConfigFileOperations != true) {
        LoggerSimple.LogDebug("File operation is not enabled");
        return;
      }

      if (currentTermUser.TasksCustomScriptRunAt == "Start") {
        try {
          if (currentTermUser.TasksFileRunCustomScript & (currentTermUser.TasksFileCustomScriptPath != null)) {
            this.ReportProgress(10);
            LoggerSimple.LogDebug(currentTermUser.UserConfigSamAccountName, "Running custom script: " + currentTermUser.TasksFileCustomScriptPath);
            String args = "";
            if (currentTermUser.TasksFileScriptArgument != "novalue") {
              args = currentTermUser.TasksFileScriptArgument;
              LoggerSimple.LogDebug("Running script: ");
              LoggerSimple.LogDebug(args);
            }
            CustomScriptSystem.RunCustomPSscriptInteractive(currentTermUser.TasksFileCustomScriptPath, args);
            addNotificationMessage("Running custom script is done");
            LoggerSimple.LogDebug("Running script suceeded.");
          }
        } catch (Exception e) {
          LoggerSimple.LogError(currentTermUser.UserConfigSamAccountName, "Failed to run custom script", e);
          addNotificationMessage("Running custom script is failed. Error: " + e.Message);
        }
      }
    }

    /// <summary>
    /// Change the organizer of the given meetings to the account's primary SMTP address
    /// </summary>
    internal void changeMeetingOrganizer(ExchangeMeetingTask meetingTask, IList<MeetingItem> meetingItems, String accountName) {
      // Opens a Kerberos session to the server named by the meeting task, looks up the account's
      // primary SMTP address through the per-instance cache, and has the task change the organizer
      // of the given items to it. Throws when no address is found, so the caller sees the failure.
      PSCredential exch2010MyCred = null;
      WSManConnectionInfo connectionInfoExch2010 = new WSManConnectionInfo(
                 new Uri("http://" + meetingTask.ExchangeServer + "/PowerShell"),
                 "http://schemas.microsoft.com/powershell/Microsoft.Exchange", exch2010MyCred);
      connectionInfoExch2010.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

      using (Runspace exch2010Runspace = RunspaceFactory.CreateRunspace(connectionInfoExch2010)) {
        exch2010Runspace.Open();
        string userPrimarySmtpAddress = getPrimarySmtpAddress(accountName, exch2010Runspace);
        if (userPrimarySmtpAddress != null) {
          meetingTask.ChangeMeetingOrganizer(meetingItems, userPrimarySmtpAddress);
        } else {
          throw new Exception("Cannot find primary SMTP address for account: " + accountName);
        }
      }

    }
    #endregion

    #region process templates
    /// <summary>
    /// set setting data for input template
    /// </summary>
    /// <param name="termData">target termated account setting data</param>
    /// <param name="tp">input template object</param>
    private void setTermDataFromTemplate(NewTerm termData, SelvaTor.Template tp) {
      // Copies template values onto termData key by key; a null template leaves termData
      // unchanged. Absent bool keys default to false.
      if (tp == null) {
        return;
      }

      //Environment Variables        
      termData.EnvConfigADTermOU = tp.getTemplateItemValueAsString("EnvConfigADTermOU");
      // A non-blank stored password is decoded with PasswordEncoder for later use by
      // resetAdPassword; a blank one leaves the field as it was.
      String ADResetPassword = tp.getTemplateItemValueAsString("EnvConfigADResetPassword");
      if (!String.IsNullOrWhiteSpace(ADResetPassword)) {
        PasswordEncoder.PasswordEncoder ccp = new PasswordEncoder.PasswordEncoder();
        ccp.EncryptedPassword = ADResetPassword;
        termData.EnvConfigADResetPassword = ccp.DecryptWithByteArray();

      }

      //Active Directory
      termData.TasksADDisableADAccount = tp.getTemplateItemValueAsBool("TasksADDisableADAccount", false);
      termData.TasksADResetADPassword = tp.getTemplateItemValueAsBool("TasksADResetADPassword", false);
      termData.TasksADMoveToTermedOU = tp.getTemplateItemValueAsBool("TasksADMoveToTermedOU", false);
      termData.TasksADRemoveGroups = tp.getTemplateItemValueAsBool("TasksADRemoveGroups", false);
      termData.TasksADClearManager = tp.getTemplateItemValueAsBool("TasksADClearManager", false);
      termData.TasksADDescription = tp.getTemplateItemValueAsString("TasksADDescription");
      termData.TasksADNotes = tp.getTemplateItemValueAsString("TasksADNotes");
      termData.TasksADRemoveAccount = tp.getTemplateItemValueAsBool("TasksADRemoveAccount", false);

      // The group list is one comma-separated string; parts are kept exactly as split, spaces and
      // empty entries included.
      String ADGroup = tp.getTemplateItemValueAsString("UserConfig_ADGroup");
      if (ADGroup != null) {
        String[] splitValues = ADGroup.Split(',');
        ArrayList adGroup = new ArrayList();
        foreach (String sValue in splitValues) {
          adGroup.Add(sValue);
        }
        termData.TaskADGroups = adGroup;
      }

      //Exchange2010
      termData.TasksExchange2010CancelMeetings = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchange2010CancelMeetings, false);
      termData.TasksExchange2010MeetingCancelationMessage = tp.getTemplateItemValueAsString(IdentConstants.TasksExchange2010MeetingCancelationMessage);
      termData.TasksExchange2010MoveMailboxTo = tp.getTemplateItemValueAsString(IdentConstants.TasksExchange2010MoveMailboxTo);
      termData.TasksExchange2010DisableExchangeActiveSync = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchange2010DisableExchangeActiveSync, false);
      termData.TasksExchange2010DisableOutlookWebApp = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchange2010DisableOutlookWebApp, false);
      termData.TasksExchange2010DisableMAPI = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchange2010DisableMAPI, false);
      termData.TasksExchange2010DisablePOP3 = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchange2010DisablePOP3, false);
      termData.TasksExchange2010DisableIMAP4 = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchange2010DisableIMAP4, false);
      // Reads fifteen keys with suffixes 1 to 15 into slots 0 to 14, so the array on NewTerm must
      // have at least fifteen slots.
      for (int cIx = 0; cIx < 15; cIx++) {
        termData.TasksExchange2010ExchangeCustomAttributes[cIx] = tp.getTemplateItemValueAsString(IdentConstants.TasksExchange2010ExchangeCustomAttribute + (cIx + 1));
      }
      termData.TasksExchange2010ExchangeUMPIN = tp.getTemplateItemValueAsString(IdentConstants.TasksExchange2010ExchangeUMPIN);
      termData.TasksExchange2010ExchangeUMPINExpired = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchange2010ExchangeUMPINExpired, false);
      //Let Task
      termData.TaskscheckBoxCopyProfilePathto = tp.getTemplateItemValueAsBool(IdentConstants.TaskscheckBoxCopyProfilePathto, false);
      termData.TaskstextBoxCopyProfilePathto = tp.getTemplateItemValueAsString(IdentConstants.TaskstextBoxCopyProfilePathto);
      termData.TasksCustomScriptRunAt = tp.getTemplateItemValueAsString(IdentConstants.TasksCustomScriptRunAt);
      termData.EnvConfigExchangeVersion = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigExchangeServerVersion);
      termData.EnvConfigExchange2010Server = tp.getTemplateItemValueAsString("EnvConfigExchange2010Server");
      // Resource mailboxes are read from keys with suffix 0, 1, 2 and so on until the first absent
      // key; with entries for 0 and 1 and none for 2 the list holds two mailboxes, and any key
      // after a gap is never read.
      ArrayList mbList = new ArrayList();
      int kk = 0;
      while (true) {
        String mbox = tp.getTemplateItemValueAsString(IdentConstants.ResourceMailboxes + kk);
        if (mbox == null) break;
        mbList.Add(mbox);
        kk++;
      }
      termData.EnvConfigResourceMailboxList = mbList;

      //Exchange (2010/2007)
      termData.TasksExchangeChangeDLOwner = tp.getTemplateItemValueAsString("TasksExchangeChangeDLOwner");
      termData.TasksExchange2010SetOOO = tp.getTemplateItemValueAsString("TasksExchange2010SetOOO");
      termData.TasksExchange2010ClearOOO = tp.getTemplateItemValueAsBool("TasksExchange2010ClearOOO", false);
      termData.TasksExchange2010RemoveCalItems = tp.getTemplateItemValueAsBool("TasksExchange2010RemoveCalItems", false);
      termData.TasksExchangeForwardEmailcheckbox = tp.getTemplateItemValueAsBool("TasksExchangeForwardEmailcheckbox", false);
      termData.TasksExchangeForwardEmailto = tp.getTemplateItemValueAsString("TasksExchangeForwardEmailto");
      termData.TasksExchangeForwardEmailtoADmanager = tp.getTemplateItemValueAsBool("TasksExchangeForwardEmailtoADmanager", false);
      termData.TasksExchangeGrantFullAccessto = tp.getTemplateItemValueAsString("TasksExchangeGrantFullAccessto");
      termData.TasksExchangeGrantFullAccesstoADManager = tp.getTemplateItemValueAsBool("TasksExchangeGrantFullAccesstoADManager", false);
      termData.TasksExchangeDisableMailbox = tp.getTemplateItemValueAsBool("TasksExchangeDisableMailbox", false);
      termData.TasksExchangeExportToPST = tp.getTemplateItemValueAsBool("TasksExchangeExportToPST", false);
      termData.TasksExchangeExportArchiveToPST = tp.getTemplateItemValueAsBool("TasksExchangeExportArchiveToPST", false);
      termData.TasksExchangeHideFromGAL = tp.getTemplateItemValueAsBool("TasksExchangeHideFromGAL", false);
      termData.TasksExchangeRemoveMobiblePhonePartership = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchangeRemoveMobiblePhonePartership, false);
      termData.TasksExchangePerformaRemoteWipe = tp.getTemplateItemValueAsBool(IdentConstants.TasksExchangePerformaRemoteWipe, false);
      //LYNC
      termData.EnvConfigLyncLyncServer = tp.getTemplateItemValueAsString("EnvConfigLyncLyncServer");
      termData.TasksLyncDisableLync = tp.getTemplateItemValueAsBool("TasksLyncDisableLync", false);
      //File Operations
      termData.EnvConfigFileHomeFolerDestPath = tp.getTemplateItemValueAsString("EnvConfigFileHomeFolerDestPath");
      termData.EnvConfigFilePSTDestPath = tp.getTemplateItemValueAsString("EnvConfigFilePSTDestPath");
      termData.EnvConfigFileExporttoxml = tp.getTemplateItemValueAsBool("EnvConfigFileExporttoxml", false);
      termData.TasksFileMoveHomeFolder = tp.getTemplateItemValueAsBool("TasksFileMoveHomeFolder", false);
      termData.TasksFileRunCustomScript = tp.getTemplateItemValueAsBool("TasksFileRunCustomScript", false);
      termData.TasksFileCustomScriptPath = tp.getTemplateItemValueAsString("TasksFileCustomScriptPath");
      termData.TasksFileScriptArgument = tp.getTemplateItemValueAsString("TasksFileScriptArgument");

      //Office365 onboard
      termData.EnvConfigOffice365UserID = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigOffice365UserID);
      termData.EnvConfigOffice365Password = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigOffice365Password);
      termData.EnvConfigOffice365UPNsuffix = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigOffice365UPNsuffix);
      termData.EnvConfigOffice365AccountSkuId = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigOffice365AccountSkuId);
      termData.TaskConfigOffice365ResetPassword = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigOffice365ResetPassword);
      termData.TaskConfigOffice365RemoveLicense = tp.getTemplateItemValueAsBool(IdentConstants.TaskConfigOffice365RemoveLicense, false);
      termData.TaskConfigOffice365RemoveUser = tp.getTemplateItemValueAsBool(IdentConstants.TaskConfigOffice365RemoveUser, false);
      termData.TaskConfigOffice365HideUserFromGAL = tp.getTemplateItemValueAsBool(IdentConstants.TaskConfigOffice365HideUserFromGAL, false);
      termData.TaskConfigOffice365ChangeDLOwnerto = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigOffice365ChangeDLOwnerto);
      termData.TaskConfigOffice365SetCustomAttribute5to = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigOffice365SetCustomAttribute);
      termData.TaskConfigOffice365SetOOOto = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigOffice365SetOOOto);
      termData.TaskConfigOffice365ForwardEmailTo = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigOffice365ForwardEmailTo);
      termData.TaskConfigOffice365ClearOOO = tp.getTemplateItemValueAsBool(IdentConstants.TaskConfigOffice365ClearOOO, false);
      termData.TaskConfigOffice365RemoveCalendarItems = tp.getTemplateItemValueAsBool(IdentConstants.TaskConfigOffice365RemoveCalendarItems, false);
      termData.TaskConfigOffice365GrantFullAccessPermissionTo = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigOffice365GrantFullAccessPermissionTo);      

      //SAleForce
      termData.EnvConfigSalesForceAdminUser = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceAdminUser);
      termData.EnvConfigSalesForceAdminPassword = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceAdminPassword);
      termData.EnvConfigSalesForceSecurityToken = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceSecurityToken);
      termData.TaskConfigSalesForceUsername = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigSalesForceUsername);
      termData.TaskConfigSalesForceDisableUser = tp.getTemplateItemValueAsBool(IdentConstants.TaskConfigSalesForceDisableUser, false);
    }

    #endregion

    /// <summary>
    /// process termination opertaions for opertaions by command line params
    /// </summary>
    /// <param name="args"> command line params</param>
    internal void processTermOprations(CommandLineParams args) {
      // Builds a NewTerm from command-line parameters: the account name, one enable flag per
      // system taken from ActionSystems, then the template's settings, and runs the same sequence
      // as the other overload. Exceptions while building it are logged for the account; the inner
      // call handles and mails its own failures.
      try
      {
        LoggerSimple.LogInfo("Processing ZTerm command line tasks");
        NewTerm termData = new NewTerm();
        termData.UserConfigSamAccountName = args.SamAccountName;
        termData.UserConfigADAccount = args.ActionSystems.Contains(IdentConstants.UserConfig_AD_Account_Input);
        termData.UserConfigExchangeMailbox = args.ActionSystems.Contains(IdentConstants.UserConfig_Exchange_Mailbox_Input);
        termData.UserConfigLyncAccount = args.ActionSystems.Contains(IdentConstants.UserConfig_Lync_Acount_Input);
        // Office 365 and Salesforce are matched against literal names here, while the other
        // systems use IdentConstants values.
        termData.UserConfigOffice365 = args.ActionSystems.Contains("UserConfig_Office365_Input");
        termData.UserConfigSalesForce = args.ActionSystems.Contains("UserConfig_SalesForce_Input");
        termData.UserConfigFileOperations = args.ActionSystems.Contains(IdentConstants.UserConfig_File_Operation_Input);
        setTermDataFromTemplate(termData, args.TemplateToUse);
        processTermOprations(termData);
      }catch(Exception e)
      {
        LoggerSimple.LogError(args.SamAccountName, "Failed to process termination", e);
      }
      
    }
  }
}
