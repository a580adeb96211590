/*
 * Carries out the Exchange 2007 part of a user's termination through the local Exchange admin
 * snap-in, and exports the user's mailbox settings. doExchange2007Operation opens one runspace and
 * runs the steps in a fixed order: full access grants, mail forwarding, hide and unhide from the
 * address list, distribution group ownership, then disabling the mailbox. A flag or value in the
 * Exchange 2007 term data decides whether each step runs. Each step catches its own errors, logs
 * them, sets the global CompletedWithErrors flag and adds a notice, so one failed step does not
 * stop the later ones.
 */
using System;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace SelvaTor
{
    public class TermProcessorExchange2007 : TermProcessorExchange
    {
        /// <summary>
        /// Holds the flags and targets that decide which steps run, and is set once by the
        /// constructor.
        /// </summary>
        NewTermDataExchange2007 termDataExchange2007;
        private string userAdManager;

        public TermProcessorExchange2007(NewTermData currentTermUser, NewTermDataExchange2007 termDataExchange2007, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
            : base(currentTermUser, messageStore, progressHandler)
        {
            this.termDataExchange2007 = termDataExchange2007;
        }

        /// <summary>
        /// The user data supplies account names and the notification target, while the Exchange
        /// 2007 term data given to the constructor decides which steps run.
        /// </summary>
        public void doExchange2007Operation(NewTermData currentTermUser)
        {
            try
            {
                // Loads the Exchange 2007 admin snap-in into a local runspace so that its cmdlets,
                // such as Set-Mailbox, can be invoked.
                RunspaceConfiguration rsConfig = RunspaceConfiguration.Create();
                PSSnapInException snapInException = null;
                rsConfig.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out snapInException);
                using (Runspace myRunSpace = RunspaceFactory.CreateRunspace(rsConfig))
                {
                    myRunSpace.Open();
                    // Order matters here. Disable-Mailbox comes last, so the permission,
                    // forwarding and visibility changes are made while the mailbox is still
                    // enabled. If both the hide and unhide flags are set, unhide runs second and
                    // the mailbox ends up visible.
                    grantAccessToAdManager(myRunSpace, currentTermUser);
                    forwardEMail(myRunSpace, currentTermUser);
                    hideFromGal(myRunSpace, currentTermUser);
                    unHideFromGal(myRunSpace, currentTermUser);
                    changeDlOwner(myRunSpace, currentTermUser);
                    disableMailbox(myRunSpace, currentTermUser);
                }
                // Reached even when some steps failed, because each step handles its own errors;
                // only a failure to create or open the runspace lands in the catch below.
                addNotificationMessage("Exchange 2007 Operation is done", currentTermUser);
            }
            catch (Exception caught)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Exchange 2007 operation failed", caught);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Exchange 2007 Operation failed. Error: " + caught.Message, currentTermUser);
            }
        }

        private void disableMailbox(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2007.TasksExchangeDisableMailbox)
                {
                    // 70 is the highest progress value this class reports.
                    ReportProgress(70);
                    LoggerSimple.LogDebug("Disabling mailbox");
                    Command addGroupMemberWithMultipleRequestsCmd = new Command("Disable-Mailbox");
                    addGroupMemberWithMultipleRequestsCmd.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // Setting confirm to false suppresses the interactive confirmation prompt,
                    // which a hosted runspace cannot answer.
                    addGroupMemberWithMultipleRequestsCmd.Parameters.Add("confirm", false);
                    using (Pipeline pipeline = myRunSpace.CreatePipeline())
                    {
                        pipeline.Commands.Add(addGroupMemberWithMultipleRequestsCmd);
                        AdUtil.invokePipeLine(pipeline);
                    }
                    // The notice is added only when the pipeline completes without throwing; a
                    // failure goes to the catch below instead.
                    addNotificationMessage("Exchange Operation: Disable Mailbox", currentTermUser);
                }
            }
            catch (Exception caught)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: Disable Mailbox", caught);
                // As in every step's catch here, the error is logged under the SAM account, the
                // shared flag is set and the run continues with the next step.
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + caught.Message, currentTermUser);
            }
        }

        /// <summary>
        /// A null or blank owner skips this step.
        /// </summary>
        private void changeDlOwner(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(termDataExchange2007.TasksExchangeChangeDLOwner))
                {
                    // Ownership moves to the configured value exactly as given, which is passed
                    // straight to set-distributiongroup.
                    ReportProgress(60);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Changing distribution list ownership to " + termDataExchange2007.TasksExchangeChangeDLOwner);

                    // get-distributiongroup with managedby finds the groups the user manages, and
                    // each one is piped into set-distributiongroup, which sets managedby to the
                    // new owner on that group.
                    Command cmd = new Command("get-distributiongroup");
                    cmd.Parameters.Add("managedby", currentTermUser.UserAdData.SAMAccountName);
                    using (Pipeline pipeline = myRunSpace.CreatePipeline())
                    {
                        pipeline.Commands.Add(cmd);
                        // This command is added to the same pipeline so it acts on the groups the
                        // first command outputs, instead of taking an identity of its own.
                        Command setDLMemberCmd = new Command("set-distributiongroup");
                        setDLMemberCmd.Parameters.Add("managedby", termDataExchange2007.TasksExchangeChangeDLOwner);
                        pipeline.Commands.Add(setDLMemberCmd);
                        AdUtil.invokePipeLine(pipeline);

                        LoggerSimple.LogDebug("Changed Distributio List ownership to: " + termDataExchange2007.TasksExchangeChangeDLOwner);

                        // The notice is added once for the whole pipeline, however many groups it
                        // changed.
                        addNotificationMessage("Exchange Operation: Change DL Owner", currentTermUser);
                    }
                }
            }
            catch (Exception caught)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: Change DL Owner", caught);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + caught.Message, currentTermUser);
            }
        }

        private void hideFromGal(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                // Hiding and unhiding are separate flags and are not checked against each other.
                if (termDataExchange2007.TasksExchangeHideFromGAL)
                {
                    LoggerSimple.LogDebug("Hiding from GAL");
                    ReportProgress(65);

                    Command cmd = new Command("Set-Mailbox");
                    cmd.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // Setting HiddenFromAddressListsEnabled to true removes the mailbox from the
                    // global address list, and unHideFromGal sets it back to false.
                    cmd.Parameters.Add("HiddenFromAddressListsEnabled", true);
                    using (Pipeline pipeline = myRunSpace.CreatePipeline())
                    {
                        pipeline.Commands.Add(cmd);
                        AdUtil.invokePipeLine(pipeline);
                        addNotificationMessage("Exchange Operation: Hide From GAL", currentTermUser);

                    }
                }
            }
            catch (Exception caught)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: Hide from GAL", caught);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + caught.Message, currentTermUser);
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

                    Command cmd = new Command("Set-Mailbox");
                    cmd.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // Undoes hideFromGal's setting, and both steps report progress value 65.
                    cmd.Parameters.Add("HiddenFromAddressListsEnabled", false);
                    using (Pipeline pipeline = myRunSpace.CreatePipeline())
                    {
                        pipeline.Commands.Add(cmd);
                        AdUtil.invokePipeLine(pipeline);
                        addNotificationMessage("Exchange Operation: Unhide from GAL", currentTermUser);

                    }
                }
            }
            catch (Exception caught)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: UnHide from GAL", caught);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + caught.Message, currentTermUser);
            }
        }

        private void forwardEMail(Runspace myRunSpace, NewTermData currentTermUser)
        {
            try
            {
                // Forwarding to a named address needs both the radio option and a non-blank target.
                if (termDataExchange2007.TasksExchangeForwardEmailRadio && !string.IsNullOrWhiteSpace(termDataExchange2007.TasksExchangeForwardEmailto))
                {
                    // 50 is shared with the manager forward below, so both report the same
                    // progress point.
                    ReportProgress(50);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Setting email forward to " + termDataExchange2007.TasksExchangeForwardEmailto);
                    Command cmd = new Command("Set-Mailbox");
                    cmd.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    cmd.Parameters.Add("forwardingaddress", termDataExchange2007.TasksExchangeForwardEmailto);

                    using (Pipeline pipeline = myRunSpace.CreatePipeline())
                    {
                        pipeline.Commands.Add(cmd);
                        // Execute the command
                        AdUtil.invokePipeLine(pipeline);
                        addNotificationMessage("Exchange Operation: Forward Email to:" + termDataExchange2007.TasksExchangeForwardEmailto, currentTermUser);
                    }
                }

                // Runs independently of the named forward. If both are enabled, this second
                // Set-Mailbox overwrites forwardingaddress, so the manager receives the mail.
                if (termDataExchange2007.TasksExchangeForwardEmailtoADmanager == true)
                {
                    ReportProgress(50);
                    // Reuses the manager cached by grantAccessToAdManager when that step already
                    // found one, which avoids a second lookup.
                    string managerName = getManager(currentTermUser.UserAdData.SAMAccountName, myRunSpace);
                    if (managerName != null)
                    {
                        LoggerSimple.LogDebug("Forward email to manager: " + managerName);
                        Command cmd = new Command("Set-Mailbox");
                        cmd.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                        // The manager value from getManager is used directly as the forwarding
                        // target.
                        cmd.Parameters.Add("forwardingaddress", managerName);

                        using (Pipeline pipeline = myRunSpace.CreatePipeline())
                        {
                            pipeline.Commands.Add(cmd);
                            // Execute the command
                            AdUtil.invokePipeLine(pipeline);
                            addNotificationMessage("Exchange Operation: Forward Email to Manager", currentTermUser);
                        }
                    }
                    else
                    {
                        // A missing manager is only a warning: CompletedWithErrors stays untouched
                        // and no notice is added.
                        LoggerSimple.LogWarn("Trying to forward email to manager but account " + currentTermUser.UserAdData.SAMAccountName + " does not hava a manager set in AD");
                    }
                }
            }
            catch (Exception caught)
            {
                // One catch covers both forwards, so a failure in the named forward skips the
                // manager forward too.
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: Forward Email", caught);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + caught.Message, currentTermUser);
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
                    // When this flag is set, this is the first getManager call of a run, and it
                    // fills the cache that forwardEMail reuses.
                    string managerName = getManager(currentTermUser.UserAdData.SAMAccountName, myRunSpace);
                    if (managerName != null)
                    {
                        // addMailboxPermission handles its own failures, so they never reach this
                        // method's catch.
                        addMailboxPermission(currentTermUser.UserAdData.SAMAccountName, managerName, "fullaccess", myRunSpace, currentTermUser);
                    }
                    else
                    {
                        LoggerSimple.LogWarn("Trying to grant mailbox access to manager but account: " + currentTermUser.UserAdData.SAMAccountName + " does not have a manager set in AD");
                    }
                }

                // Independent of the manager grant: a non-blank named account also gets full
                // access, so both grants can happen in one run.
                if (!string.IsNullOrWhiteSpace(termDataExchange2007.TasksExchangeGrantFullAccessto))
                {
                    // Grants fullaccess on the user's own mailbox to the named account.
                    addMailboxPermission(currentTermUser.UserAdData.SAMAccountName,
                            termDataExchange2007.TasksExchangeGrantFullAccessto, "fullaccess", myRunSpace, currentTermUser);
                    // addMailboxPermission already adds its own success or failure notice, so this
                    // notice follows either outcome.
                    addNotificationMessage("Exchange Operation: Granting full access to: " + termDataExchange2007.TasksExchangeGrantFullAccessto + " is done", currentTermUser);
                }
            }
            catch (Exception caught)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2007 operation: GrantAccessToADManager", caught);
                IdentConstants.CompletedWithErrors = true;
                // A failure in getManager lands here and also skips the named-account grant that
                // follows it.
                addNotificationMessage("Running exchange 2007 operation is failed. Error: " + caught.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Lists the mailbox properties copied into the export, one setting each, written in list
        /// order.
        /// </summary>
        static string[] ex2007ExportProperties = { "Database", "DeliverToMailboxAndForward", "RetentionHoldEnabled", "EndDateForRetentionHold",
            "StartDateForRetentionHold", "ManagedFolderMailboxPolicy", "ExchangeGuid", "ForwardingAddress", "RetainDeletedItemsFor",
            "OfflineAddressBook", "ProhibitSendQuota", "ProhibitSendReceiveQuota", "IssueWarningQuota", "RecipientLimits",
            "UserAccountControl", "IsResource", "IsLinked", "IsShared", "LinkedMasterAccount", "ResourceCapacity", "ResourceType", "ResourceType",
            "SamAccountName", "ServerName", "RulesQuota", "Extensions", "AcceptMessagesOnlyFrom", "AcceptMessagesOnlyFromDLMembers", "Alias",
            "OrganizationalUnit", "CustomAttribute1", "CustomAttribute2", "CustomAttribute3", "CustomAttribute4", "CustomAttribute5", "CustomAttribute6",
            "CustomAttribute7", "CustomAttribute8", "CustomAttribute9", "CustomAttribute10", "CustomAttribute11", "CustomAttribute12", "CustomAttribute13",
            "CustomAttribute14", "CustomAttribute15", "EmailAddresses", "GrantSendOnBehalfTo", "HiddenFromAddressListsEnabled", "EmailAddressPolicyEnabled",
            "RecipientType", "RecipientTypeDetails", "RejectMessagesFrom", "RejectMessagesFromDLMembers", "RequireSenderAuthenticationEnabled",
            "ExchangeVersion", "WhenChanged", "WhenCreated" };

        /// <summary>
        /// Acts only when the configured version is exactly the string Exchange 2007; any other
        /// value, including null, exports nothing. Unlike the termination steps it has no catch, so
        /// runspace or cmdlet errors reach the caller.
        /// </summary>
        public void exportExchange2007ToXml(ExportSettings ExportSettingsInstance, NewTermData currentTermUser)
        {
            if (currentTermUser.EnvConfigExchangeVersion == "Exchange 2007")
            {

                RunspaceConfiguration rsConfig = RunspaceConfiguration.Create();
                PSSnapInException snapInException = null;
                // Builds its own runspace, separate from the one used by doExchange2007Operation,
                // so the export can run on its own.
                rsConfig.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out snapInException);
                using (Runspace exportRunSpace = RunspaceFactory.CreateRunspace(rsConfig))
                {
                    exportRunSpace.Open();
                    using (Pipeline pipeline = exportRunSpace.CreatePipeline())
                    {
                        Command cmd = new Command("get-mailbox");
                        cmd.Parameters.Add("Identity", currentTermUser.UserAdData.SAMAccountName);
                        pipeline.Commands.Add(cmd);
                        Collection<PSObject> resultCollection = AdUtil.invokePipeLine(pipeline);
                        if (resultCollection != null && resultCollection.Count > 0)
                        {
                            // Each listed name is read from the first result only, and any other
                            // returned objects are ignored.
                            foreach (string name in ex2007ExportProperties)
                            {
                                addEx2007ToExportXml(ExportSettingsInstance, resultCollection, name, currentTermUser);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stores one property as text under the key /Exchange2007/&lt;name&gt; for the user's SAM
        /// account; for example, Alias becomes /Exchange2007/Alias. Properties whose value is null
        /// are skipped instead of being written as empty.
        /// </summary>
        private void addEx2007ToExportXml(ExportSettings ExportSettingsInstance, Collection<PSObject> commandResults, string name, NewTermData currentTermUser)
        {
            if (commandResults[0].Properties[name].Value != null)
            {
                string strVal = commandResults[0].Properties[name].Value.ToString();
                ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, "/Exchange2007/" + name, strVal);
            }
        }
    }
}
