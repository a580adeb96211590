/*
 * Runs Exchange management cmdlets through PowerShell runspaces that the callers open. It grants
 * mailbox permissions, looks up a user's manager once per instance and resolves primary SMTP
 * addresses through a process-wide cache. The static changeMeetingOrganizer opens its own remote
 * runspace, resolves the account's address and hands it to the meeting task. Failed permission
 * grants are logged, flagged and reported instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using ZTerm;

namespace SelvaTor
{
    public class TermProcessorExchange : TermProcessorAd
    {
        /// <summary>
        /// Every instance and static call shares this map from a SAM account name to its primary
        /// SMTP address. Only found addresses are stored, so a miss is looked up again on the next
        /// call.
        /// </summary>
        private static SortedList<string, string> primarySmtpAddresses = new SortedList<string, string>();

        public TermProcessorExchange(NewTermData currentTermUser, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
            : base(currentTermUser, messageStore, progressHandler)
        {
        }

        /// <summary>
        /// Catches every failure itself: it logs the error, sets the global CompletedWithErrors
        /// flag and adds an error notice, so callers carry on with their next step.
        /// </summary>
        protected void addMailboxPermission(string account, string user, string accessRight, Runspace runspace, NewTermData currentTermUser)
        {
            try
            {
                Command cmd = new Command("Add-mailboxpermission");
                cmd.Parameters.Add("identity", account);
                cmd.Parameters.Add("User", user);
                cmd.Parameters.Add("AccessRights", accessRight);
                cmd.Parameters.Add("AutoMapping", (currentTermUser.TasksExchangeAutoMapping ? true: false));
                using (Pipeline pipeline = runspace.CreatePipeline())
                {
                    pipeline.Commands.Add(cmd);
                    AdUtil.invokePipeLine(pipeline);
                }
                addNotificationMessage("Grant Mailbox Permission to: " + user, currentTermUser);
            }
            catch (Exception caught)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.PrincipalName, "Office 365 operation failed: Add Mailbox Permission", caught);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + caught.Message, currentTermUser);
            }
        }

        /// <summary>
        /// The first non-blank result is kept in cachedManager and returned on later calls whatever
        /// accountName is passed, so an instance serves one account. A null or blank result counts
        /// as empty, so the lookup repeats next time.
        /// </summary>
        protected string getManager(string accountName, Runspace runspace)
        {
            if (String.IsNullOrWhiteSpace(cachedManager))
            {
                cachedManager = AdUtil.getManager(accountName, runspace);
            }
            return cachedManager;
        }

        protected static string getPrimarySmtpAddress(string samAccount, Runspace runspace)
        {
            if (!primarySmtpAddresses.ContainsKey(samAccount))
            {
                Command primarySmtpAddressCmd = new Command("Get-Mailbox");
                primarySmtpAddressCmd.Parameters.Add("Identity", samAccount);
                using (Pipeline pipeline = runspace.CreatePipeline())
                {
                    pipeline.Commands.Add(primarySmtpAddressCmd);
                    Collection<PSObject> mailboxProperties = AdUtil.invokePipeLine(pipeline);
                    if (mailboxProperties != null && mailboxProperties[0].Properties["PrimarySmtpAddress"].Value != null)
                    {
                        primarySmtpAddresses[samAccount] = mailboxProperties[0].Properties["PrimarySmtpAddress"].Value.ToString();
                        LoggerSimple.LogDebug("Found PrimarySmtpAddress: " + primarySmtpAddresses[samAccount] + " for user: " + samAccount);
                    }
                }
            }
            string primarySmtpAddress;
            // Returns null when Get-Mailbox gave no address, so callers must check the result.
            return primarySmtpAddresses.TryGetValue(samAccount, out primarySmtpAddress) ? primarySmtpAddress : null;
        }

        public static void changeMeetingOrganizer(ExchangeMeetingTask meetingTask, IList<MeetingItem> meetingItems, string accountName)
        {
            PSCredential creds = null;
            // Connects to the server's /PowerShell endpoint over HTTP with the Exchange session
            // configuration and Kerberos authentication.
            WSManConnectionInfo myConnectionInfo = new WSManConnectionInfo(new Uri("http://" + meetingTask.ExchangeServer + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", creds);
            myConnectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

            using (Runspace runspace = RunspaceFactory.CreateRunspace(myConnectionInfo))
            {
                runspace.Open();
                string primarySmtp = getPrimarySmtpAddress(accountName, runspace);
                if (primarySmtp != null)
                {
                    meetingTask.ChangeMeetingOrganizer(meetingItems, primarySmtp);
                }
                else
                {
                    // A missing address stops the change before the meeting task runs, and the
                    // exception goes to the caller.
                    throw new Exception("Cannot find primary SMTP address for account: " + accountName);
                }
            }
        }
    }
}
