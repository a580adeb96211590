/*
 * Runs the mail part of a termination through a local PowerShell runspace with the management
 * snap-in loaded. doExchange2007Operation opens that runspace once and passes it to a fixed
 * sequence of steps. Each step is gated by a flag in termDataExchange2007, reports progress and a
 * notice on success, and catches its own errors, so one failure neither stops the rest nor
 * escapes. A separate export path reads the user's mailbox and copies a chosen set of its
 * properties into export settings under an /Exchange2007/ prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;
using System.IO;

namespace SelvaTor
{
    public class TermProcessorExchange2007 : TermProcessorExchange
    {
        /// <summary>
        /// Task switches and target accounts for this user; every step reads them and none changes
        /// them.
        /// </summary>
        private NewTermDataExchange2007 termDataExchange2007;
        private String userAdManager;

        public TermProcessorExchange2007(NewTermData currentTermUser, NewTermDataExchange2007 termDataExchange2007, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
            : base(currentTermUser, messageStore, progressHandler)
        {            
            this.termDataExchange2007 = termDataExchange2007;
        }

        /// <summary>
        /// Opens a fresh runspace on each call and disposes it after every step has run.
        /// </summary>
        public void doExchange2007Operation(NewTermData currentTermUser)
        {
            try
            {
                RunspaceConfiguration rsConfiguration = RunspaceConfiguration.Create();
                PSSnapInException snapInException = null;
                PSSnapInInfo info = rsConfiguration.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out snapInException);

                using (Runspace myRunSpace = RunspaceFactory.CreateRunspace(rsConfiguration))
                {
                    myRunSpace.Open();

                    // Order matters: permission and forwarding changes run while the mailbox still
                    // exists, and disabling it comes last. Hide runs before unhide, so with both
                    // flags set the mailbox ends up visible in the address list.
                    grantAccessToAdManager(myRunSpace, currentTermUser);
                    forwardEMail(myRunSpace, currentTermUser);
                    hideFromGal(myRunSpace, currentTermUser);
                    unHideFromGal(myRunSpace, currentTermUser);
                    changeDlOwner(myRunSpace, currentTermUser);
                    disableMailbox(myRunSpace, currentTermUser);
                }

                // Each step swallows its own failures, so this notice appears even when a step
                // failed; the catch below mainly sees errors from setting up or opening the
                // runspace.
                addNotificationMessage("Exchange 2007 Operation is done", currentTermUser);
            }
            catch (Exception er)
            {
                // Errors here are logged against the SAM account name, whereas
                // addMailboxPermission logs against the principal name.
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Exchange 2007 operation failed", er);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Exchange 2007 Operation failed. Error: " + er.Message, currentTermUser);
            }
        }

        private void disableMailbox(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2007.TasksExchangeDisableMailbox)
                {
                    // Progress values are fixed per step (35 grant, 50 forward, 65 hide or unhide,
                    // 60 DL owner, 70 disable) and are reported only when that step's flag is set.
                    ReportProgress(70);
                    LoggerSimple.LogDebug("Disabling mailbox");

                    Command myCommand = new Command("Disable-Mailbox");
                    myCommand.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // confirm is false so the cmdlet does not wait for an interactive prompt in
                    // this runspace.
                    myCommand.Parameters.Add("confirm", false);

                    using (Pipeline pipeLine = myRunSpace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(myCommand);
                        AdUtil.invokePipeLine(pipeLine);
                    }

                    // Reached only when the cmdlet returned without throwing, so the notice
                    // confirms success.
                    addNotificationMessage("Exchange Operation: Disable Mailbox", currentTermUser);
                }
            }
            catch (Exception er)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: Disable Mailbox", er);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + er.Message, currentTermUser);
            }
        }

        private void changeDlOwner(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                // Any non-null owner value, even an empty string, triggers the change.
                if (termDataExchange2007.TasksExchangeChangeDLOwner != null)
                {
                    ReportProgress(60);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Changing distribution list ownership to " + termDataExchange2007.TasksExchangeChangeDLOwner);

                    Command myCommand = new Command("get-distributiongroup");
                    myCommand.Parameters.Add("managedby", currentTermUser.UserAdData.SAMAccountName);

                    // Both cmdlets share one pipeline: each group whose ManagedBy matches the
                    // leaving user is streamed into set-distributiongroup, which sets ManagedBy to
                    // the new owner. If no group matches, nothing is piped on and nothing changes,
                    // yet the notice is still added.
                    using (Pipeline pipeLine = myRunSpace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(myCommand);

                        Command myCommand_1 = new Command("set-distributiongroup");
                        myCommand_1.Parameters.Add("managedby", termDataExchange2007.TasksExchangeChangeDLOwner);
                        pipeLine.Commands.Add(myCommand_1);

                        AdUtil.invokePipeLine(pipeLine);
                        LoggerSimple.LogDebug("Changed Distributio List ownership to: " + termDataExchange2007.TasksExchangeChangeDLOwner);

                        addNotificationMessage("Exchange Operation: Change DL Owner", currentTermUser);
                    }
                }
            }
            catch (Exception er)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: Change DL Owner", er);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + er.Message, currentTermUser);
            }
        }

        private void hideFromGal(Runspace myRunSpace, NewTermData currentTermUser)
        {

            try
            {
                if (termDataExchange2007.TasksExchangeHideFromGAL)
                {
                    LoggerSimple.LogDebug("Hiding from GAL");
                    ReportProgress(65);

                    Command myCommand = new Command("Set-Mailbox");
                    myCommand.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // Setting HiddenFromAddressListsEnabled to true removes the mailbox from the
                    // address lists while leaving the mailbox itself in place.
                    myCommand.Parameters.Add("HiddenFromAddressListsEnabled", true);

                    using (Pipeline pipeLine = myRunSpace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(myCommand);
                        AdUtil.invokePipeLine(pipeLine);

                        addNotificationMessage("Exchange Operation: Hide From GAL", currentTermUser);
                    }
                }
            }
            catch (Exception er)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: Hide from GAL", er);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + er.Message, currentTermUser);
            }
        }

        private void unHideFromGal(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2007.TasksExchangeUnHideFromGAL)
                {
                    LoggerSimple.LogDebug("Hiding from GAL");
                    ReportProgress(65);

                    Command myCommand = new Command("Set-Mailbox");
                    myCommand.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // Same cmdlet as hideFromGal with the flag set to false, so this step undoes a
                    // hide whether it was made in this run or earlier.
                    myCommand.Parameters.Add("HiddenFromAddressListsEnabled", false);

                    using (Pipeline pipeLine = myRunSpace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(myCommand);
                        AdUtil.invokePipeLine(pipeLine);

                        addNotificationMessage("Exchange Operation: Unhide from GAL", currentTermUser);
                    }
                }
            }
            catch (Exception er)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: UnHide from GAL", er);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + er.Message, currentTermUser);
            }
        }

        private void forwardEMail(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                // This branch needs both the radio choice and a target address. The manager branch
                // below is independent, so with both enabled the manager forward runs second and
                // its forwardingaddress replaces the one set here.
                if (termDataExchange2007.TasksExchangeForwardEmailRadio & termDataExchange2007.TasksExchangeForwardEmailto != null)
                {
                    ReportProgress(50);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Setting email forward to " + termDataExchange2007.TasksExchangeForwardEmailto);

                    Command myCommand = new Command("Set-Mailbox");
                    myCommand.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    myCommand.Parameters.Add("forwardingaddress", termDataExchange2007.TasksExchangeForwardEmailto);

                    using (Pipeline pipeLine = myRunSpace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(myCommand);
                        AdUtil.invokePipeLine(pipeLine);

                        addNotificationMessage("Exchange Operation: Forward Email to:" + termDataExchange2007.TasksExchangeForwardEmailto, currentTermUser);
                    }
                }

                if (termDataExchange2007.TasksExchangeForwardEmailtoADmanager)
                {
                    ReportProgress(50);

                    // getManager caches its result, so if grantAccessToAdManager already looked up
                    // the manager, that value is reused here without another query.
                    String accountManager = getManager(currentTermUser.UserAdData.SAMAccountName, myRunSpace);

                    if (accountManager != null)
                    {
                        LoggerSimple.LogDebug("Forward email to manager: " + accountManager);

                        Command myCommand = new Command("Set-Mailbox");
                        myCommand.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                        myCommand.Parameters.Add("forwardingaddress", accountManager);

                        using (Pipeline pipeLine = myRunSpace.CreatePipeline())
                        {
                            pipeLine.Commands.Add(myCommand);
                            AdUtil.invokePipeLine(pipeLine);

                            addNotificationMessage("Exchange Operation: Forward Email to Manager", currentTermUser);
                        }
                    }
                    else
                    {
                        // A missing manager is only a warning: the run is not flagged as completed
                        // with errors and no notice is added.
                        LoggerSimple.LogWarn("Trying to forward email to manager but account " + currentTermUser.UserAdData.SAMAccountName + " does not hava a manager set in AD");
                    }
                }

            }
            catch (Exception er)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: Forward Email", er);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + er.Message, currentTermUser);
            }
        }

        private void grantAccessToAdManager(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2007.TasksExchangeGrantFullAccesstoADManager)
                {
                    ReportProgress(35);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Granting full access to manager in AD");

                    String accountManager = getManager(currentTermUser.UserAdData.SAMAccountName, myRunSpace);

                    if (accountManager != null)
                    {
                        // addMailboxPermission catches its own failures, so a failed grant is
                        // logged and reported there and does not reach this method's catch.
                        addMailboxPermission(currentTermUser.UserAdData.SAMAccountName, accountManager, "fullaccess", myRunSpace, currentTermUser);
                    }
                    else
                    {
                        LoggerSimple.LogWarn("Trying to grant mailbox access to manager but account: " + currentTermUser.UserAdData.SAMAccountName + " does not have a manager set in AD");
                    }
                }

                // The named grantee gets full access in addition to the manager grant above, not
                // instead of it.
                if (termDataExchange2007.TasksExchangeGrantFullAccessto != null)
                {
                    addMailboxPermission(currentTermUser.UserAdData.SAMAccountName, termDataExchange2007.TasksExchangeGrantFullAccessto, "fullaccess", myRunSpace, currentTermUser);
                    addNotificationMessage("Exchange Operation: Granting full access to: " + termDataExchange2007.TasksExchangeGrantFullAccessto + " is done", currentTermUser);
                }

            }
            catch (Exception er)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: GrantAccessToADManager", er);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + er.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Mailbox property names copied by the export, in list order; each becomes a setting keyed
        /// /Exchange2007/&lt;name&gt; under the user's SAM account name.
        /// </summary>
        private static String[] ex2007ExportProperties = new String[]
        { 
            "Database", "DeliverToMailboxAndForward", "RetentionHoldEnabled", "EndDateForRetentionHold", "StartDateForRetentionHold", 
            "ManagedFolderMailboxPolicy", "ExchangeGuid",  "ForwardingAddress", "RetainDeletedItemsFor", "OfflineAddressBook",
            "ProhibitSendQuota", "ProhibitSendReceiveQuota", "IssueWarningQuota", "RecipientLimits", "UserAccountControl",
            "IsResource", "IsLinked", "IsShared", "LinkedMasterAccount", "ResourceCapacity", "ResourceType", "ResourceType",
            "SamAccountName", "ServerName", "RulesQuota", "Extensions", "AcceptMessagesOnlyFrom", "AcceptMessagesOnlyFromDLMembers",
            "Alias", "OrganizationalUnit", "CustomAttribute1", "CustomAttribute2", "CustomAttribute3", "CustomAttribute4", "CustomAttribute5",
            "CustomAttribute6", "CustomAttribute7", "CustomAttribute8", "CustomAttribute9", "CustomAttribute10", "CustomAttribute11", "CustomAttribute12", 
            "CustomAttribute13", "CustomAttribute14", "CustomAttribute15", "EmailAddresses", "GrantSendOnBehalfTo", "HiddenFromAddressListsEnabled",
            "EmailAddressPolicyEnabled", "RecipientType", "RecipientTypeDetails", "RejectMessagesFrom", "RejectMessagesFromDLMembers",
            "RequireSenderAuthenticationEnabled", "ExchangeVersion", "WhenChanged", "WhenCreated" 
        };

        public void exportExchange2007ToXml(ExportSettings ExportSettingsInstance, NewTermData currentTermUser)
        { 
            // Only an exact, case-sensitive match on this version string triggers the export; any
            // other value makes the call do nothing.
            if (currentTermUser.EnvConfigExchangeVersion  == "Exchange 2007")
            {
                // Unlike the operation steps, this method has no try/catch, so snap-in, runspace
                // or cmdlet failures propagate to the caller.
                RunspaceConfiguration rsConfiguration = RunspaceConfiguration.Create();
                PSSnapInException snapInException = null;
                PSSnapInInfo info = rsConfiguration.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out snapInException);

                using (Runspace myRunSpace = RunspaceFactory.CreateRunspace(rsConfiguration))
                {
                    myRunSpace.Open();

                    using (Pipeline pipeLine = myRunSpace.CreatePipeline())
                    {
                        Command myCommand = new Command("get-mailbox");
                        // The mailbox is looked up by SAM account name, the same key under which
                        // every exported setting is stored.
                        myCommand.Parameters.Add("Identity", currentTermUser.UserAdData.SAMAccountName);
                        pipeLine.Commands.Add(myCommand);

                        Collection<PSObject> commandResults = AdUtil.invokePipeLine(pipeLine);

                        // A null or empty result exports nothing; when Get-Mailbox returns several
                        // objects, only the first one is read.
                        if (commandResults != null && commandResults.Count > 0)
                        {
                            foreach (String prop in ex2007ExportProperties)
                            {
                                addEx2007ToExportXml(ExportSettingsInstance, commandResults, prop, currentTermUser);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one property of the first mailbox result as a text setting, skipping null values,
        /// so an unset property such as ForwardingAddress produces no setting at all rather than an
        /// empty one.
        /// </summary>
        private void addEx2007ToExportXml(ExportSettings ExportSettingsInstance, Collection<PSObject> commandResults, String name, NewTermData currentTermUser)
        {
            if (commandResults[0].Properties[name].Value != null)
            {
                // Values are stored through ToString: for example, a true
                // HiddenFromAddressListsEnabled is written as the text True under the key
                // /Exchange2007/HiddenFromAddressListsEnabled.
                String val = commandResults[0].Properties[name].Value.ToString();
                ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, "/Exchange2007/" + name, val);
            }
        }


    }
}
