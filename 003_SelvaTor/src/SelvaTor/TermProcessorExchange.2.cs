/*
 * Adds mail-server helpers on top of the AD processor, each driven through PowerShell pipelines on
 * a runspace that the caller supplies or, for meeting reassignment, that the method opens itself.
 * Mailbox permission grants report success or failure as user notices and do not throw. The
 * primary SMTP lookup is cached in a static list shared by every instance, and the manager lookup
 * is cached per instance in g. changeMeetingOrganizer chains these pieces: it opens a remote
 * runspace, resolves the account's primary address and hands it to the meeting task.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Web.Services.Protocols;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;
using System.Security.Principal;

namespace SelvaTor
{
    public class TermProcessorExchange : TermProcessorAd
    {
        /// <summary>
        /// Process-wide cache from SAM account name to primary SMTP address. Only found addresses
        /// are stored, so an account without one is queried again on every call.
        /// </summary>
        private static SortedList<String, String> primarySmtpAddresses = new SortedList<string, string>();

        public TermProcessorExchange(NewTermData currentTermUser, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
            : base(currentTermUser, messageStore, progressHandler)
        {
        }

        protected void addMailboxPermission(String account, String user, String accessRight, Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                Command myCommand = new Command("Add-mailboxpermission");
                myCommand.Parameters.Add("identity", account);
                myCommand.Parameters.Add("User", user);
                myCommand.Parameters.Add("AccessRights", accessRight);
                myCommand.Parameters.Add("AutoMapping", currentTermUser.TasksExchangeAutoMapping ? true : false);

                using (Pipeline pipeLine = runspace.CreatePipeline())
                {
                    pipeLine.Commands.Add(myCommand);
                    AdUtil.invokePipeLine(pipeLine);
                }

                addNotificationMessage("Grant Mailbox Permission to: " + user, currentTermUser);
            }
            catch (Exception er)
            {
                // Failures are logged, mark the whole run as completed with errors and become a
                // user notice instead of propagating, so the caller's remaining steps still run.
                LoggerSimple.LogError(currentTermUser.UserAdData.PrincipalName, "Office 365 operation failed: Add Mailbox Permission", er);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + er.Message, currentTermUser);
            }
        }

        protected String getManager(String accountName, Runspace runspace)
        {
            // The first non-blank lookup is kept in g for the life of the processor, so later
            // calls ignore accountName; a null or blank result leads to a fresh lookup on the next
            // call.
            if (String.IsNullOrWhiteSpace(g))
            {
                g = AdUtil.getManager(accountName, runspace);
            }

            return g;
        }

        protected static String getPrimarySmtpAddress(String samAccount, Runspace runspace)
        {
            if (!primarySmtpAddresses.ContainsKey(samAccount))
            {
                Command command = new Command("Get-Mailbox");
                command.Parameters.Add("Identity", samAccount);

                using (Pipeline pipeLine = runspace.CreatePipeline())
                {
                    pipeLine.Commands.Add(command);
                    Collection<PSObject> commandResults = AdUtil.invokePipeLine(pipeLine);

                    if (commandResults != null && commandResults.Count > 0 && commandResults[0].Properties["PrimarySmtpAddress"].Value != null)
                    {
                        primarySmtpAddresses[samAccount] = commandResults[0].Properties["PrimarySmtpAddress"].Value.ToString();
                        LoggerSimple.LogDebug("Found PrimarySmtpAddress: " + primarySmtpAddresses[samAccount] + " for user: " + samAccount);
                    }
                }
            }

            String primarySmtpAddress;
            // TryGetValue leaves the out value null when no address was cached, which is the value
            // callers test for.
            primarySmtpAddresses.TryGetValue(samAccount, out primarySmtpAddress);
            return primarySmtpAddress;
        }

        public static void changeMeetingOrganizer(ExchangeMeetingTask meetingTask, IList<MeetingItem> meetingItems, String accountName)
        {
            PSCredential credentials = null;
            // Remote runspace over WS-Management to the server's /PowerShell endpoint,
            // authenticated with Kerberos and with no explicit credential passed.
            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + meetingTask.ExchangeServer + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credentials);
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
            using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
            {
                runspace.Open();

                String primarySmtpAddress = getPrimarySmtpAddress(accountName, runspace);

                if (primarySmtpAddress != null)
                {
                    meetingTask.ChangeMeetingOrganizer(meetingItems, primarySmtpAddress);
                }
                else
                {
                    // Thrown inside the using block, so the runspace is still disposed before the
                    // exception reaches the caller, which has to handle it.
                    throw new Exception("Cannot find primary SMTP address for account: " + accountName);
                }
            }
        }
    }
}
