/*
 * Runs the Exchange 2010 part of terminating one user account. doExhange2010Opeartion writes the
 * configured server name into the AdExchangeManager config, opens one remote runspace from that
 * config and passes it to a fixed sequence of task methods. Each task checks its own flag or value
 * in termDataExchange2010, builds one or more cmdlets, runs them through AdUtil.invokePipeLine and
 * posts a notification. Every task in the sequence catches its own exceptions, sets the shared
 * IdentConstants.CompletedWithErrors flag and reports the error, so one failing task does not stop
 * the tasks after it. exportExchange2010ToXml is a separate entry point: it opens its own
 * runspace, reads the user's Get-Mailbox result and writes the properties named in
 * exch2010Properties to ExportSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Host;
using System.Management.Automation.Runspaces;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Xml.Xsl;
using ZTerm;

namespace SelvaTor
{
    /// <summary>
    /// Applies Exchange 2010 termination tasks to one user. The task selections and server settings
    /// come from the termDataExchange2010 object given to the constructor. The account name and
    /// environment settings come from the NewTermData passed to each call.
    /// </summary>
    public class TermProcessorExchange2010 : TermProcessorExchange
    {

        /// <summary>
        /// Holds the task flags, task values and Exchange server name that every task method reads.
        /// It is assigned once in the constructor and only read afterwards.
        /// </summary>
        private NewTermDataExchange2010 termDataExchange2010;

        /// <summary>
        /// The user, message store and progress handler go to the base class, which provides
        /// addNotificationMessage, ReportProgress and the lookup helpers called below. Only the
        /// Exchange 2010 settings are kept in this class.
        /// </summary>
        public TermProcessorExchange2010(NewTermData currentTermUser, NewTermDataExchange2010 termDataExchange2010, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
            : base(currentTermUser, messageStore, progressHandler) {
            this.termDataExchange2010 = termDataExchange2010;
        }

        /// <summary>
        /// Takes the user as a parameter and hands that same object to every task, so the tasks act
        /// on the user passed here and not on a stored one. The order of the calls below matters:
        /// exports and device, calendar and permission changes run first, the protocol switches and
        /// the move come next, and Disable-Mailbox runs last.
        /// </summary>
        public void doExhange2010Opeartion(NewTermData currentTermUser)
        {
            try
            {
                LoggerSimple.LogInfo("Start Exchange operation");
                // The server name must be written into this manager's ExchangeServerConfig before
                // the runspace is opened from that same config. If the two steps were swapped, the
                // connection would use whatever server name the config held before.
                AdExchangeManager adExchangeManager = AdExchangeManager.getInstance();

                // set server name
                adExchangeManager.ExchangeServerConfig.ServerName = termDataExchange2010.EnvConfigExchange2010Server;

                LoggerSimple.LogInfo("Opening Exchange runSpace");
                // Exch2010 open exchange runspace
                using (Runspace runspace = AdUtil.openExchangeRunspace(adExchangeManager.ExchangeServerConfig))
                {
                    LoggerSimple.LogInfo("Start to export to pst");
                    // Export to PST
                    exportToPst(runspace, currentTermUser);

                    // clear send-on-behalf user
                    LoggerSimple.LogInfo("Clearing send-on-behalf permission");
                    ClearAllUsersFromSendOnBehalfPermissions(runspace, currentTermUser);

                    // accept from only
                    LoggerSimple.LogInfo("Set accept message only from");
                    AcceptMessageOnlyFrom(runspace, currentTermUser);

                    // handle ActiveSync Device
                    LoggerSimple.LogInfo("Handle active sync device");
                    handleActiveSyncDevice(runspace, currentTermUser);

                    // Handle Calendar Items In Resource Mailboxes
                    LoggerSimple.LogInfo("Remove meeting items");
                    RemoveMeetingItemsFromResources(runspace, currentTermUser);

                    // Cancel Meetings in User calendar
                    LoggerSimple.LogInfo("Cancel meetings");
                    // This is the only task that also receives the server name, and it passes that
                    // name on to ExchangeMeetingTask.
                    CancelMeetingsFromUserMailbox(termDataExchange2010.EnvConfigExchange2010Server, runspace, currentTermUser);

                    // Allow access
                    LoggerSimple.LogInfo("Grant full access to");
                    grantFullAcess2010(runspace, currentTermUser);

                    // out of office
                    LoggerSimple.LogInfo("Set out-of-office reply");
                    // The set and clear steps for the out-of-office reply run in this order. When
                    // both tasks are selected, the reply is enabled and then disabled again, so it
                    // ends up disabled.
                    setOutOfOfficeReply(runspace, currentTermUser);

                    // Clear out of office
                    LoggerSimple.LogInfo("Clear out-of-office reply");
                    clearOutOfOfficeReply(runspace, currentTermUser);

                    // forward email
                    LoggerSimple.LogInfo("Forward email setting");
                    // Forwarding runs after the reply settings and before the mailbox is hidden,
                    // moved or disabled.
                    forwarEMail2010(runspace, currentTermUser);

                    // custom attibutes
                    LoggerSimple.LogInfo("Set cusotm attributes");
                    setCustomAttributes(runspace, currentTermUser);

                    //hide from gal
                    LoggerSimple.LogInfo("Hide from GAL");
                    hideFromGal2010(runspace, currentTermUser);

                    // change DL owner
                    LoggerSimple.LogInfo("Cancel DL owner");
                    changeDlOwner2010(runspace, currentTermUser);

                    // disable outlook Web App - OWAEnabled
                    LoggerSimple.LogInfo("Disable outloog app");
                    disableOutlookApp2010(runspace, currentTermUser);

                    // disable ActiveSync
                    LoggerSimple.LogInfo("Disable active sync");
                    disableActiveSync2010(runspace, currentTermUser);

                    // disable MAPI
                    LoggerSimple.LogInfo("Disable MAPI");
                    disableMapi2010(runspace, currentTermUser);

                    // disable POP3
                    LoggerSimple.LogInfo("Disable pop3");
                    disablePop32010(runspace, currentTermUser);

                    // disable IMAP
                    LoggerSimple.LogInfo("Disable IMAP");
                    disableIMap2010(runspace, currentTermUser);


                    // move mailbox
                    LoggerSimple.LogInfo("Move mailbox");
                    // The move request is created before the UM PIN steps and before
                    // Disable-Mailbox, while the mailbox still exists under this identity.
                    moveMailbox2010(runspace, currentTermUser);

                    // set UM mailbox PIN
                    LoggerSimple.LogInfo("Set UM Mailbox pin");
                    setUMMailboxPin2010(runspace, currentTermUser);

                    // set UM mailbox PIN Expired
                    LoggerSimple.LogInfo("Set UM mailbox pin expiration");
                    setUMMailboxPinExpired(runspace, currentTermUser);

                    // disable mailbox
                    LoggerSimple.LogInfo("Disable mailbox");
                    // Disable-Mailbox removes the Exchange attributes from the user. Every task
                    // that names the mailbox by identity, the UM PIN calls included, has to run
                    // before this point.
                    disableMailbox2010(runspace, currentTermUser);

                    // This notification is added even when some tasks failed, because each task
                    // handles its own exceptions. IdentConstants.CompletedWithErrors and the
                    // per-task notifications are what record those failures.
                    addNotificationMessage("Exchange 2010 operations are done", currentTermUser);
                }
            }
            catch (Exception e)
            {
                // This handler catches exceptions that no task handler catches, such as a failure
                // while getting the manager instance or opening the runspace. Unlike the task
                // handlers, it does not set IdentConstants.CompletedWithErrors.
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Exchange 2010 opeation failed", e);
                addNotificationMessage("Exchange 2010 operations failed. Error: " + e.Message, currentTermUser);
            }
        }




        /// <summary>
        /// Marks the user's Unified Messaging PIN as expired by calling Set-UMMailboxPIN with
        /// PINExpired set to true, so the PIN has to be changed the next time it is used. In the
        /// sequence it runs right after setUMMailboxPin2010, and it does nothing unless its flag is
        /// set.
        /// </summary>
        private void setUMMailboxPinExpired(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchange2010ExchangeUMPINExpired == true)
                {
                    // https://technet.microsoft.com/en-us/library/aa998850(v=exchg.141).aspx
                    Command command = new Command("Set-UMMailboxPIN");
                    // Every cmdlet in this class names the user by SAM account name. Exchange
                    // resolves that name to the user's mailbox.
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    command.Parameters.Add("PINExpired", true);

                    // A new pipeline is created for each cmdlet run. It holds a single command and
                    // runs in the shared runspace.
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);

                    // The pipeline is disposed only after invokePipeLine returns. If the call
                    // throws, control jumps straight to the catch below.
                    pipeLine.Dispose();
                    addNotificationMessage("Setting UMMailbox pin expired is done", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Set UMMailbox pin expired", ex);
                // CompletedWithErrors is a shared static flag. Apart from the log and the
                // notification, it is the only record that this task failed, and nothing in this
                // class sets it back to false.
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// This runs whenever a PIN value is present; a null or blank PIN skips it.
        /// </summary>
        private void setUMMailboxPin2010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                // The PIN text is passed on unchanged. Any length or format rules are checked by
                // the cmdlet, and if it rejects the PIN, the error reaches the catch below.
                if (!string.IsNullOrWhiteSpace(termDataExchange2010.TasksExchange2010ExchangeUMPIN))
                {
                    // https://technet.microsoft.com/en-us/library/aa998850(v=exchg.141).aspx
                    Command command = new Command("Set-UMMailboxPIN");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    command.Parameters.Add("Pin", termDataExchange2010.TasksExchange2010ExchangeUMPIN);

                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);

                    pipeLine.Dispose();
                    addNotificationMessage("Setting UMMailbox pin is done", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Set UMMailbox pin", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Runs Disable-Mailbox for the user when the task flag is set. It reports progress as 70,
        /// which is the highest fixed progress value in the sequence.
        /// </summary>
        private void disableMailbox2010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchangeDisableMailbox == true)
                {
                    ReportProgress(70);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Disable Mailbox");
                    Command command = new Command("Disable-Mailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // https://technet.microsoft.com/en-us/library/aa997980(v=exchg.150).aspx#Disable-Mailbox
                    command.Parameters.Add("confirm", false);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Diabling mailbox is done", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Disable Mailbox", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Creates a move request that sends the mailbox to the database named in
        /// TasksExchange2010MoveMailboxTo. A blank or whitespace value skips the task.
        /// </summary>
        private void moveMailbox2010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(termDataExchange2010.TasksExchange2010MoveMailboxTo))
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Requesting mailbox move request to " + termDataExchange2010.TasksExchange2010MoveMailboxTo);

                    // New-MoveRequest only queues the move, so the notification below means the
                    // request was accepted, not that the data has already moved.
                    Command command = new Command("New-MoveRequest");
                    command.Parameters.Add("Identity", currentTermUser.UserAdData.SAMAccountName);
                    command.Parameters.Add("TargetDatabase", termDataExchange2010.TasksExchange2010MoveMailboxTo);
                    command.Parameters.Add("confirm", false);
                    // A BadItemLimit of 999 lets the move skip up to that many corrupt items
                    // before it fails. The cmdlet refuses a limit this high unless
                    // AcceptLargeDataLoss is set as well, which the next line does.
                    command.Parameters.Add("BadItemLimit", 999);
                    command.Parameters.Add("AcceptLargeDataLoss", true);

                    Pipeline pipeLine = runspace.CreatePipeline(); 
                    pipeLine.Commands.Add(command);

                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Moving mailbox is done", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Move Mailbox", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Turns off IMAP access through Set-CASMailbox when the flag is set. The mailbox itself
        /// keeps working for the protocols that are still enabled.
        /// </summary>
        private void disableIMap2010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchange2010DisableIMAP4 == true)
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Disable IMAP ");
                    Command command = new Command("Set-CASMailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    command.Parameters.Add("IMAPEnabled", false);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Disabling imap is done", currentTermUser);
                    
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Disable IMAP", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Turns off POP3 through its own Set-CASMailbox call, separate from the other protocol
        /// switches.
        /// </summary>
        private void disablePop32010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchange2010DisablePOP3 == true)
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Disable POP3 ");
                    Command command = new Command("Set-CASMailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    command.Parameters.Add("popEnabled", false);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("disabling pop3 is done", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Disable POP3", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Turns off MAPI through Set-CASMailbox. MAPI is the protocol that desktop Outlook clients
        /// connect with.
        /// </summary>
        private void disableMapi2010(Runspace runspace, NewTermData currentTermUser)
        {

            try
            {
                if (termDataExchange2010.TasksExchange2010DisableMAPI == true)
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Disable MAPI ");
                    Command command = new Command("Set-CASMailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    command.Parameters.Add("MAPIEnabled", false);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Diabling MAPI is done", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Disable MAPI", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Turns off Exchange ActiveSync for the mailbox. This is separate from
        /// handleActiveSyncDevice, which removes or wipes the devices that are already paired.
        /// </summary>
        private void disableActiveSync2010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchange2010DisableExchangeActiveSync == true)
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Disable Exchange ActiveSync ");
                    Command command = new Command("Set-CASMailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // https://technet.microsoft.com/en-us/library/bb124432(v=exchg.150).aspx
                    command.Parameters.Add("ActiveSyncEnabled", false);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Disabling ActiveSync is done", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Disable ActiveSync", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Turns off Outlook Web App access. Each protocol (OWA, ActiveSync, MAPI, POP3, IMAP) is
        /// switched off by its own Set-CASMailbox call inside its own try, so a failure for one
        /// protocol does not prevent the calls for the others.
        /// </summary>
        private void disableOutlookApp2010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchange2010DisableOutlookWebApp == true)
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Disable Outlook WebApp ");
                    Command command = new Command("Set-CASMailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    command.Parameters.Add("OWAEnabled", false);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Disabling OWA is done", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Disable Outlook App", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Hands every distribution group the user manages to the account named in
        /// TasksExchangeChangeDLOwner. A blank or whitespace value skips the task.
        /// </summary>
        private void changeDlOwner2010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(termDataExchange2010.TasksExchangeChangeDLOwner))
                {
                    ReportProgress(60);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Changing distribution list ownership to " + termDataExchange2010.TasksExchangeChangeDLOwner);
                    // get-distributiongroup with managedby returns each group that lists the user
                    // as a manager. Each returned group object is piped into the second command,
                    // which takes it as the group to change.
                    Command command1 = new Command("get-distributiongroup");
                    command1.Parameters.Add("managedby", currentTermUser.UserAdData.SAMAccountName);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command1);
                    Command command2 = new Command("set-distributiongroup");
                    // ManagedBy on Set-DistributionGroup replaces the group's whole manager list
                    // with the given value. Each group therefore ends up with the new owner as its
                    // only manager, and co-managers are removed along with the user.
                    command2.Parameters.Add("managedby", termDataExchange2010.TasksExchangeChangeDLOwner);
                    pipeLine.Commands.Add(command2);
                    // If the user manages no groups, the first command outputs nothing and the set
                    // command changes nothing, but the success notification below is still added.
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    LoggerSimple.LogDebug("Changed Distributio List ownership to: " + termDataExchange2010.TasksExchangeChangeDLOwner);
                    addNotificationMessage("Chaning DL owner is done", currentTermUser);
                    
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Change DL Owner", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Hiding and unhiding share one Set-Mailbox call on HiddenFromAddressListsEnabled. The
        /// cmdlet runs only when at least one of the two flags is set.
        /// </summary>
        private void hideFromGal2010(Runspace runspace, NewTermData currentTermUser)
        {
            // Exch2010 hide from GAL
            try
            {
                //https://technet.microsoft.com/en-us/library/bb123981(v=exchg.150).aspx
                bool hideGal = true;
                // hideGal already starts as true, so this branch leaves it unchanged. The unhide
                // check runs second and wins: with both flags set, hideGal is false and the
                // mailbox is shown in address lists.
                if (termDataExchange2010.TasksExchangeHideFromGAL)
                {
                    hideGal = true;
                }
                // for (unhide)
                if (termDataExchange2010.TasksExchangeUnHideFromGAL)
                {
                    hideGal = false;
                }
                if (termDataExchange2010.TasksExchangeHideFromGAL || termDataExchange2010.TasksExchangeUnHideFromGAL)
                {
                    // Progress 65 is reported whether the mailbox is being hidden or shown.
                    ReportProgress(65);
                    Command command = new Command("Set-Mailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    command.Parameters.Add("HiddenFromAddressListsEnabled", hideGal);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Hiding from GAL is done", currentTermUser);
                    
                }

            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Hide from GAL", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        // Exch2010, Exch2013 custom attributes
        private void setCustomAttributes(Runspace runspace, NewTermData currentTermUser)
        {
            // Exch2010 and exch2013 custom attributes
            try
            {
                // Array slot i maps to CustomAttribute(i+1), so index 0 sets CustomAttribute1.
                // Null or blank slots are skipped.
                // Progress is 55+5i, which gives 55 for slot 0 and 125 for slot 14.
                for (int i = 0; i < termDataExchange2010.TasksExchange2010ExchangeCustomAttributes.Length; i++)
                {
                    // Each non-blank slot is sent in its own Set-Mailbox call and adds its own
                    // notification. For example, three filled slots give three Set-Mailbox runs
                    // and three "done" messages.
                    if (!string.IsNullOrWhiteSpace(termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[i]))
                    {
                        ReportProgress(55 + (i * 5));
                        LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Setting CustomAttribute: " + (i + 1) + " to " + termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[i]);
                        Command command = new Command("Set-Mailbox");
                        command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                        // The parameter name is built from the slot number. Slot 4 becomes
                        // "CustomAttribute5", which matches the CustomAttribute1 to
                        // CustomAttribute15 names in exch2010Properties.
                        command.Parameters.Add("CustomAttribute" + (i + 1), termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[i]);
                        Pipeline pipeLine = runspace.CreatePipeline();
                        pipeLine.Commands.Add(command);
                        // The try encloses the whole loop, so an exception in one slot ends it. A
                        // failure at index 2 (CustomAttribute3) leaves index 3 and every later
                        // slot unset.
                        AdUtil.invokePipeLine(pipeLine);
                        pipeLine.Dispose();
                        addNotificationMessage("Setting custom attributes is done", currentTermUser);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Set Custom Attributes", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }


        /// <summary>
        /// Two forwarding options run one after the other. The first uses a fixed address when the
        /// radio flag is set and the address is not blank; the second uses the mail address of the
        /// user's AD manager. Both write the same ForwardingAddress, so when both apply, the
        /// manager's address, written second, is the one that remains.
        /// </summary>
        private void forwarEMail2010(Runspace runspace, NewTermData currentTermUser)
        {
            // Exch2010 and exch2013 forward
            try
            {
                if ((termDataExchange2010.TasksExchangeForwardEmailRadio) & (!string.IsNullOrWhiteSpace(termDataExchange2010.TasksExchangeForwardEmailto)))
                {
                    ReportProgress(50);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Setting email forward to " + termDataExchange2010.TasksExchangeForwardEmailto);
                    Command command = new Command("Set-Mailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // Setting ForwardingAddress alone redirects mail. DeliverToMailboxAndForward
                    // is not set here, so this call does not change whether the mailbox also keeps
                    // a copy.
                    command.Parameters.Add("forwardingaddress", termDataExchange2010.TasksExchangeForwardEmailto);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Forwarding email is done", currentTermUser);
                    
                }
                if (termDataExchange2010.TasksExchangeForwardEmailtoADmanager)
                {
                    // The manager attribute holds the manager's distinguished name. The next line
                    // uses that name to read the manager object's mail attribute.
                    string managerLdap = AdUtil.getUserAttrFromSamAccountName("manager", currentTermUser.UserAdData.SAMAccountName);
                    string managerEmail = AdUtil.getUserAttrFromDN("mail", managerLdap);
                    // A null mail value only logs a warning. The task is not counted as failed,
                    // and no other forwarding address is set instead.
                    if (managerEmail != null)
                    {
                        Command command = new Command("Set-Mailbox");
                        command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                        command.Parameters.Add("forwardingaddress", managerEmail);
                        Pipeline pipeLine = runspace.CreatePipeline();
                        pipeLine.Commands.Add(command);
                        AdUtil.invokePipeLine(pipeLine);
                        pipeLine.Dispose();
                        addNotificationMessage("Forwarding email to manager is done", currentTermUser);
                        
                    }
                    else
                    {
                        LoggerSimple.LogWarn("Trying to forward email tp manager for account: " + currentTermUser.UserAdData.SAMAccountName + ", but no manager is set in AD");                       
                    }

                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Forward Email", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }


        /// <summary>
        /// Sets AcceptMessagesOnlyFrom to the configured name when the flag is set. This replaces
        /// the mailbox's current list, so afterwards it accepts mail only from that sender.
        /// </summary>
        private void AcceptMessageOnlyFrom(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchangeAcceptMessagesOnlyFrom)
                {
                    ReportProgress(45);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Exchange Accept Message Only From…");
                    Command command = new Command("Set-Mailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // The configured value goes to the cmdlet as given. Resolving the name to a
                    // recipient is left to Exchange, and if it cannot be resolved, the error
                    // reaches the catch below.
                    command.Parameters.Add("AcceptMessagesOnlyFrom", termDataExchange2010.TasksExchangeAcceptMessagesOnlyFromName);
                    Pipeline pipeLine = runspace.CreatePipeline();                   
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Exchange Accept Message Only From is done", currentTermUser);
                    
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Accept Message Only From", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }






        /// <summary>
        /// Removes every delegate from the mailbox's send-on-behalf list when the flag is set. It
        /// reports the same progress value, 45, as the accept-only and clear-reply steps.
        /// </summary>
        private void ClearAllUsersFromSendOnBehalfPermissions(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchangeClearAllUsersFromSendOnBehalfPermissions)
                {
                    ReportProgress(45);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Clearing All Users From SendOnBehalf Permissions…");
                    Command command = new Command("Set-Mailbox");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // Passing null for GrantSendOnBehalfTo clears the whole multi-valued list, so
                    // every delegate loses send-on-behalf rights at once, not only selected ones.
                    command.Parameters.Add("GrantSendOnBehalfTo", null);
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Clearing All Users From SendOnBehalf Permissions is done", currentTermUser);

                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Clearing All Users From SendOnBehalf Permissions", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }


        /// <summary>
        /// Turns the automatic reply off when the flag is set. The message text is not touched,
        /// only the reply state.
        /// </summary>
        private void clearOutOfOfficeReply(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchange2010ClearOOO)
                {
                    ReportProgress(45);

                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Clearing out of office reply …");
                    // PowerShell converts the integer 0 passed below to the matching
                    // AutoReplyState value. setOutOfOfficeReply passes the name "Enabled" instead,
                    // and both forms bind to the same parameter.
                    Command command = new Command("Set-MailboxAutoReplyConfiguration");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    //Disabled
                    command.Parameters.Add("AutoReplyState", 0);                    
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Clearing out of office reply is done", currentTermUser);

                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Clear Out Of Office Reply", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Turns on an automatic reply with the configured text. A null or whitespace text skips
        /// the task.
        /// </summary>
        private void setOutOfOfficeReply(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(termDataExchange2010.TasksExchange2010SetOOO))
                {
                    ReportProgress(40);

                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Setting out of office reply …");
                    Command command = new Command("Set-MailboxAutoReplyConfiguration");
                    command.Parameters.Add("identity", currentTermUser.UserAdData.SAMAccountName);
                    // One text serves both audiences: InternalMessage and ExternalMessage get the
                    // same value.
                    command.Parameters.Add("InternalMessage", termDataExchange2010.TasksExchange2010SetOOO);
                    command.Parameters.Add("ExternalMessage", termDataExchange2010.TasksExchange2010SetOOO);
                    // ExternalAudience "All" sends the reply to every outside sender, not only to
                    // senders in the mailbox's contacts.
                    command.Parameters.Add("ExternalAudience", "All");
                    command.Parameters.Add("AutoReplyState", "Enabled");

                    // The using block disposes this pipeline even when invokePipeLine throws,
                    // unlike the methods that call Dispose after the call.
                    using (Pipeline pipeLine = runspace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(command);
                        AdUtil.invokePipeLine(pipeLine);
                    }

                    addNotificationMessage("Setting out of office reply is done", currentTermUser);

                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Set out of office reply", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Grants full mailbox access either to the user's AD manager or to a named account. The
        /// manager flag decides which one; the two paths never both run.
        /// </summary>
        private void grantFullAcess2010(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (termDataExchange2010.TasksExchangeGrantFullAccesstoADManager)
                {
                    ReportProgress(35);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Granting full access …");
                    // A null result means no manager account was found. That case only logs a
                    // warning below.
                    String managerAccountName = getManager(currentTermUser.UserAdData.SAMAccountName, runspace);
                    if (managerAccountName != null)
                    {
                        addMailboxPermission(currentTermUser.UserAdData.SAMAccountName, managerAccountName, "fullaccess", runspace, currentTermUser);
                        addNotificationMessage("Exchange Operation: Grant full access rights to manager", currentTermUser);
                    }
                    else
                    {
                        LoggerSimple.LogWarn("Granting full access rights to manager for account: " + currentTermUser.UserAdData.SAMAccountName + ", but no manager is set in AD");
                    }
                }
                // This branch needs the manager flag to be false. So when the manager flag is set
                // but no manager is found, the named account is not used as a fallback.
                if (!termDataExchange2010.TasksExchangeGrantFullAccesstoADManager & !string.IsNullOrWhiteSpace(termDataExchange2010.TasksExchangeGrantFullAccessto))
                {
                    addMailboxPermission(currentTermUser.UserAdData.SAMAccountName, termDataExchange2010.TasksExchangeGrantFullAccessto, "fullaccess", runspace, currentTermUser);
                    addNotificationMessage("Exchange Operation: Grant full access rights to " + termDataExchange2010.TasksExchangeGrantFullAccessto, currentTermUser);
                }

            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Grant Full Access", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }


        /// <summary>
        /// Cancels the meetings organised from the user's mailbox. It reads the user's
        /// WindowsEmailAddress with Get-Mailbox, then hands that address, the message body, the
        /// mapped version name and the server name to ExchangeMeetingTask, whose CancelAllMeetings
        /// does the work.
        /// </summary>
        private void CancelMeetingsFromUserMailbox(String ex2010server, Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (!termDataExchange2010.TasksExchange2010CancelMeetings)
                {
                    LoggerSimple.LogDebug("Skip cancelling meetings. Task is not selected");
                    return;
                }
                // The log line records that the meeting step depends on Autodiscover being
                // configured.
                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Cancel meetings from user Mailbox. Autodiscover must be configured.");
                String SMTPAddress = null;
                Command command = new Command("Get-Mailbox");
                command.Parameters.Add("Identity", currentTermUser.UserAdData.SAMAccountName);
                using (Pipeline pipeLine = runspace.CreatePipeline())
                {
                    pipeLine.Commands.Add(command);
                    Collection<PSObject> commandResults = AdUtil.invokePipeLine(pipeLine);
                    // Only the first Get-Mailbox result is read. With no result or no
                    // WindowsEmailAddress property, SMTPAddress stays null and the task returns
                    // after a warning, without setting CompletedWithErrors.
                    if (commandResults.Count != 0)
                    {
                        if (commandResults[0].Properties["WindowsEmailAddress"] != null)
                        {
                            SMTPAddress = commandResults[0].Properties["WindowsEmailAddress"].Value.ToString();
                        }
                    }
                }
                if (SMTPAddress == null)
                {
                    LoggerSimple.LogWarn("Trying to cancel meetings but cannot find  WindowsEmailAddress for user: " + currentTermUser.UserAdData.SAMAccountName);
                    return;
                }

                String body = "Meeting cancelled by Bralafen Z-Term.";
                // A blank or whitespace configured message keeps the built-in default body.
                if (!string.IsNullOrWhiteSpace(termDataExchange2010.TasksExchange2010MeetingCancelationMessage))
                {
                    body = termDataExchange2010.TasksExchange2010MeetingCancelationMessage;
                }
                String exchangeVersion = null;
                // Only the exact strings "Exchange 2010", "Exchange 2013" and "Exchange 2016" map to a
                // version. Any other value leaves exchangeVersion null, and it is passed to
                // ExchangeMeetingTask as null.
                if (currentTermUser.EnvConfigExchangeVersion == "Exchange 2010")
                {
                    exchangeVersion = "Exchange2010";
                }
                else if (currentTermUser.EnvConfigExchangeVersion == "Exchange 2013")
                {
                    exchangeVersion = "Exchange2013";
                }
                else if (currentTermUser.EnvConfigExchangeVersion == "Exchange 2016")
                {
                    exchangeVersion = "Exchange2016";
                }
                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Exchange: User SMTP Address is " + SMTPAddress);
                // The server name passed in is the same EnvConfigExchange2010Server value that the
                // runspace was opened with.
                ExchangeMeetingTask ExchangeMeetingTaskInstance = new ExchangeMeetingTask(SMTPAddress, currentTermUser.UserAdData.SAMAccountName, body, exchangeVersion, ex2010server);
                ExchangeMeetingTaskInstance.CancelAllMeetings();

                addNotificationMessage("Exchange Operation: Cancel meetings from mailbox for user: " + currentTermUser.UserAdData.SAMAccountName, currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Cancel Meetings", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Deletes, from each configured resource mailbox, the meeting items sent by the user. It
        /// reports progress 30 and returns early when the task is not selected or the user's
        /// primary SMTP address is not found.
        /// </summary>
        private void RemoveMeetingItemsFromResources(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (!termDataExchange2010.TasksExchange2010RemoveCalItems)
                {
                    LoggerSimple.LogDebug("Skip removing meeting items. Task is not selected");
                    return;
                }
                ReportProgress(30);

                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Removing calendar items from resource mailboxes …");
                String fromUserSMTPAddress = getPrimarySmtpAddress(currentTermUser.UserAdData.SAMAccountName, runspace);
                if (fromUserSMTPAddress == null)
                {
                    LoggerSimple.LogWarn("cannot find primary SMTP address for user: " + currentTermUser.UserAdData.SAMAccountName);
                    return;
                }
                // Builds a keyword query that matches meeting items from the user's address. For
                // the address a@b the query is "from:a@b kind:meetings".
                String searchQuery = "from:" + fromUserSMTPAddress + " kind:meetings";
                // Each resource mailbox gets its own search-mailbox call. An empty list runs no
                // search but still adds the success notification, and an exception on one mailbox
                // skips the mailboxes after it.
                foreach (string resMailbox in termDataExchange2010.EnvConfigResourceMailboxList)
                {
                    Command command = new Command("search-mailbox");
                    command.Parameters.Add("identity", resMailbox);
                    command.Parameters.Add("SearchQuery", searchQuery);
                    // DeleteContent removes the matching items instead of copying them, and Force
                    // suppresses the confirmation prompt that the deletion would otherwise raise.
                    command.Parameters.Add("DeleteContent", true);
                    command.Parameters.Add("Force", true);
                    using (Pipeline pipeLine = runspace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(command);
                        AdUtil.invokePipeLine(pipeLine);
                    }
                }
                addNotificationMessage("Exchange Operation: Remove meeting items from rsources", currentTermUser);

            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Remove Meeting Items", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Handles the user's paired mobile devices in two independent steps: removing the device
        /// partnerships and sending a remote wipe. Each step has its own flag.
        /// </summary>
        private void handleActiveSyncDevice(Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                if (!termDataExchange2010.TasksExchangeRemoveMobiblePhonePartership)
                {
                    LoggerSimple.LogDebug("Skip removing ActiveSync devices. Task is not selected");
                }
                else
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Remove mobible phone partership...command is Get-ActiveSyncDeviceStatistics -Mailbox " + currentTermUser.UserAdData.SAMAccountName + " | Remove-ActiveSyncDevice -confirm:$false");
                    Command command1 = new Command("Get-ActiveSyncDeviceStatistics");
                    command1.Parameters.Add("Mailbox", currentTermUser.UserAdData.SAMAccountName);
                    // Each device-statistics object from the first command is piped into
                    // Remove-ActiveSyncDevice, so all of the mailbox's partnerships are removed in
                    // one pipeline. A mailbox with no devices removes nothing.
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(command1);
                    Command command2 = new Command("Remove-ActiveSyncDevice");
                    command2.Parameters.Add("Confirm", false);
                    pipeLine.Commands.Add(command2);
                    AdUtil.invokePipeLine(pipeLine);
                    pipeLine.Dispose();
                    addNotificationMessage("Exchange Operation: Remove ActiveSync device", currentTermUser);
                }

                // Both steps share one try, so an exception while removing partnerships skips the
                // wipe step that follows.
                if (!termDataExchange2010.TasksExchangePerformaRemoteWipe)
                {
                    LoggerSimple.LogDebug("Skip remote wiping ActiveSync devices. Task is not selected");
                }
                else
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Perform a remote wipe...command is Get-ActiveSyncDeviceStatistics -Mailbox " + currentTermUser.UserAdData.SAMAccountName + " | Clear-ActiveSyncDevice -confirm:$false");
                    Command command1 = new Command("Get-ActiveSyncDeviceStatistics");
                    command1.Parameters.Add("Mailbox", currentTermUser.UserAdData.SAMAccountName);
                    using (Pipeline pipeLine = runspace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(command1);
                        // Clear-ActiveSyncDevice sends a remote wipe command to each device piped
                        // in. Confirm set to false keeps it from prompting once per device.
                        Command command2 = new Command("Clear-ActiveSyncDevice");
                        command2.Parameters.Add("Confirm", false);
                        pipeLine.Commands.Add(command2);
                        AdUtil.invokePipeLine(pipeLine);
                    }
                    addNotificationMessage("Exchange Operation: Cleare ActiveSync device", currentTermUser);
                }

            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Handle Active Sync Device", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Queues PST exports of the user's primary mailbox and, separately, of the archive. Each
        /// export has its own flag, and both write to the folder in EnvConfigFilePSTDestPath.
        /// </summary>
        private void exportToPst(Runspace runspace, NewTermData currentTermUser)
        {
            // Exch2010  export to PST
            try
            {
                if (!termDataExchange2010.TasksExchangeExportToPST)
                {
                    LoggerSimple.LogDebug("Skip exporting mailbox to PST. Task is not selected");
                }
                else
                {
                    ReportProgress(20);
                    // New-MailboxExportRequest only queues the export. The server writes the PST
                    // later, so the file may not exist yet when this method returns.
                    Command command = new Command("New-MailboxExportRequest");
                    command.Parameters.Add("mailbox", currentTermUser.UserAdData.SAMAccountName);
                    // https://technet.microsoft.com/en-us/library/ff607299(v=exchg.150).aspx
                    command.Parameters.Add("confirm", false);
                    // As with the move request, a limit of 999 corrupt items requires
                    // AcceptLargeDataLoss, which the next line sets.
                    command.Parameters.Add("BadItemLimit", 999);
                    command.Parameters.Add("AcceptLargeDataLoss", true);

                    String FilePath = null;
                    // A '%' in the configured path marks it as a macro.
                    // resolveUserAttributeFormartMacro expands it and only ".pst" is appended, so
                    // the account name is not added to the path automatically.
                    if (!String.IsNullOrEmpty(currentTermUser.EnvConfigFilePSTDestPath) && currentTermUser.EnvConfigFilePSTDestPath.Contains('%'))
                    {
                        FilePath = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigFilePSTDestPath, currentTermUser) + ".pst";
                    }
                    // String concatenation never yields null, so FilePath is null here only when
                    // the macro branch above was skipped.
                    if(FilePath == null)
                    {
                        // TrimEnd removes every trailing backslash and line break before one
                        // backslash is appended. A configured path "\\srv\pst\" for user "jdoe"
                        // gives "\\srv\pst\jdoe.pst", and "\\srv\pst\jdoe" gives
                        // "\\srv\pst\jdoe\jdoe.pst". If the path is null this line throws, and the
                        // catch below records the export as failed.
                        FilePath = currentTermUser.EnvConfigFilePSTDestPath.TrimEnd(new char[] { '\\', '\n' }) + "\\" + currentTermUser.UserAdData.SAMAccountName + ".pst";
                    }

                    // The path goes to the Exchange server that processes the request, and that
                    // server writes the file, so the path must be reachable from the server, not
                    // from this process.
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Exporting mailbox to PST: " + FilePath);
                    // Set the proper filepath etc
                    command.Parameters.Add("FilePath", FilePath);
                    using (Pipeline pipeLine = runspace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(command);
                        AdUtil.invokePipeLine(pipeLine);
                    }
                    addNotificationMessage("Exchange Operation: Export to PST", currentTermUser);

                }
                // The archive export is a separate request that sets IsArchive to true. It shares
                // the try with the mailbox export, so an exception in the mailbox export skips it.
                if (!termDataExchange2010.TasksExchangeExportArchiveToPST)
                {
                    LoggerSimple.LogDebug("Skip exporting archive to PST. Task is not selected");
                }
                else
                {
                    ReportProgress(20);
                    Command command = new Command("New-MailboxExportRequest");
                    command.Parameters.Add("mailbox", currentTermUser.UserAdData.SAMAccountName);
                    // https://technet.microsoft.com/en-us/library/ff607299(v=exchg.150).aspx
                    command.Parameters.Add("confirm", false);
                    command.Parameters.Add("BadItemLimit", 999);
                    command.Parameters.Add("AcceptLargeDataLoss", true);
                    command.Parameters.Add("IsArchive", true);

                    String FilePath = null;
                    if (!String.IsNullOrEmpty(currentTermUser.EnvConfigFilePSTDestPath) && currentTermUser.EnvConfigFilePSTDestPath.Contains('%'))
                    {
                        // The macro result gets "_Archive.pst" instead of ".pst", so the two files
                        // stay apart even when the macro expands to the same base path.
                        FilePath = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigFilePSTDestPath, currentTermUser) + "_Archive.pst";
                    }
                    if (FilePath == null)
                    {
                        // This trims trailing backslashes and line breaks in the same way as the
                        // mailbox export, so both PST files land in the same folder.
                        // The "_Archive" suffix keeps this file from overwriting the main export
                        // when both tasks are selected.
                        FilePath = currentTermUser.EnvConfigFilePSTDestPath.TrimEnd(new char[] {'\\', '\n'}) + "\\" + currentTermUser.UserAdData.SAMAccountName + "_Archive.pst";
                    }

                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Exporting archive mailbox to PST: " + FilePath);
                    // Set the proper filepath etc
                    command.Parameters.Add("FilePath", FilePath);
                    using (Pipeline pipeLine = runspace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(command);
                        AdUtil.invokePipeLine(pipeLine);
                    }
                    addNotificationMessage("Exchange Operation: Export Archive Mailbox to PST", currentTermUser);
                }

            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Export to PST", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }

        }

        /// <summary>
        /// Writes selected mailbox properties of the user to ExportSettings. It acts only when the
        /// configured version is exactly "Exchange 2010" or "Exchange 2013" and does nothing for
        /// any other value.
        /// </summary>
        public void exportExchange2010ToXml(ExportSettings ExportSettingsInstance, NewTermData currentTermUser)
        {
            if (currentTermUser.EnvConfigExchangeVersion == "Exchange 2010" || currentTermUser.EnvConfigExchangeVersion == "Exchange 2013")
            {
                // Only a null server name is rejected here. The name is placed into the remote
                // PowerShell endpoint address right after this check.
                if (termDataExchange2010.EnvConfigExchange2010Server == null)
                {
                    LoggerSimple.LogError("Exchange hostname missing");
                    return;
                }
                

                // A null credential makes the WS-Management connection run as the current process
                // identity, authenticated with Kerberos as set below.
                PSCredential credential = null;
                // The shell URI selects Exchange's remote PowerShell configuration on the server,
                // which is what provides the Get-Mailbox cmdlet in that session.
                WSManConnectionInfo wconn = new WSManConnectionInfo(new Uri("http://" + termDataExchange2010.EnvConfigExchange2010Server + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
                wconn.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

                // This method opens and disposes its own runspace, so it does not depend on the
                // runspace opened by doExhange2010Opeartion.
                using (Runspace runspace = RunspaceFactory.CreateRunspace(wconn))
                {
                    runspace.Open();
                    Command command = new Command("Get-Mailbox");
                    command.Parameters.Add("Identity", currentTermUser.UserAdData.SAMAccountName);
                    using (Pipeline pipeLine = runspace.CreatePipeline())
                    {
                        pipeLine.Commands.Add(command);
                        // The single Get-Mailbox result for the user is what every listed property
                        // is read from.
                        Collection<PSObject> commandResults = AdUtil.invokePipeLine(pipeLine);
                        if (commandResults != null)
                        {
                            // exch2010Properties lists the Get-Mailbox property names to copy.
                            // Adding a name there adds one key to the export, but the name has to
                            // exist on the Get-Mailbox result.
                            foreach (String exch2010prop in exch2010Properties)
                            {
                                addExch2010ToExportedXml(ExportSettingsInstance, commandResults, exch2010prop, currentTermUser);
                            }
                        }
                    }
                }
            }
        }


        // manipulate the struccture of Collection results 
        private void addExch2010ToExportedXml(ExportSettings ExportSettingsInstance, Collection<PSObject> commandResults, String name, NewTermData currentTermUser)
        {
            // With no Get-Mailbox result, nothing is written for this property.
            if (commandResults.Count == 0)
            {
                return;
            }
            // Only the first result object is read, and a property whose value is null is left out
            // of the export.
            if (commandResults[0].Properties[name].Value != null)
            {
                String value = commandResults[0].Properties[name].Value.ToString();
                // The value is stored in its ToString form under a key built from the property
                // name, for example "/Exchange2010/Database", filed under the user's SAM account
                // name.
                ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, "/Exchange2010/" + name, value);

            }
        }


        // See: https://technet.microsoft.com/en-us/library/ms190307(v=exchg.141).aspx
        //property user list that are required to be exported
        private static string[] exch2010Properties = {
            "Database", "UseDatabaseRetentionDefaults",
            "RetainDeletedItemsUntilBackup", "DeliverToMailboxAndForward",
            "LitigationHoldEnabled", "SingleItemRecoveryEnabled", 
            "RetentionHoldEnabled", "EndDateForRetentionHold",
            "StartDateForRetentionHold", "RetentionComment",
            "RetentionUrl", "LitigationHoldDate", "LitigationHoldOwner",
            "ManagedFolderMailboxPolicy", "RetentionPolicy",
            "ExchangeUserAccountControl", "MessageTrackingReadStatusEnabled", 
            "ExternalOofOptions", "ForwardingAddress", "ForwardingSmtpAddress", 
            "RetainDeletedItemsFor", "ProhibitSendQuota", "ProhibitSendReceiveQuota", 
            "RecoverableItemsQuota", "RecoverableItemsWarningQuota", "RecipientLimits", 
            "IsResource", "IsLinked", "IsShared", "LinkedMasterAccount", "ResourceCapacity", 
            "ResourceType", "ServerLegacyDN", "ServerName", "UseDatabaseQuotaDefaults", 
            "IssueWarningQuota", "ThrottlingPolicy", "RoleAssignmentPolicy", "SharingPolicy",
            "ArchiveDatabase", "ArchiveGuid", "ArchiveQuota", 
            "ArchiveWarningQuota", "AcceptMessagesOnlyFrom", 
            "AcceptMessagesOnlyFromDLMembers", "AcceptMessagesOnlyFromSendersOrMembers", 
            "OrganizationalUnit", "CustomAttribute1", "CustomAttribute2", "CustomAttribute3", 
            "CustomAttribute4", "CustomAttribute5", "CustomAttribute6", "CustomAttribute7", 
            "CustomAttribute8", "CustomAttribute9", "CustomAttribute10", "CustomAttribute11", 
            "CustomAttribute12", "CustomAttribute13", "CustomAttribute14", "CustomAttribute15",
            "EmailAddresses", "GrantSendOnBehalfTo", "HiddenFromAddressListsEnabled", 
            "EmailAddressPolicyEnabled", "RecipientType", "RecipientTypeDetails", 
            "RejectMessagesFrom", "RejectMessagesFromDLMembers", 
            "RequireSenderAuthenticationEnabled", "ExchangeVersion", 
            "WhenChanged", "WhenCreated" };
    }
}
