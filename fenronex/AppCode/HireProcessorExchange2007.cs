/*
 * Provisions an Exchange 2007 mailbox for a new hire through an in-process PowerShell runspace
 * loaded with the Exchange admin snap-in. Up to three pipelines run in order on the same runspace.
 * enable-mailbox creates the mailbox, set-mailbox applies the optional settings, and
 * Add-MailboxPermission runs only when a full-access grantee is set. Once the runspace is open it
 * is disposed in the finally block, and each pipeline is disposed after its invocation returns.
 */
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using SelvaTor;
using BelneZo;

namespace FenroNex.AppCode
{
    public class HireProcessorExchange2007 : AbstractProcessor
    {

        /// <summary>
        /// Stores the hire and the progress handler that the base class's reportProgress uses.
        /// </summary>
        public HireProcessorExchange2007(NewHire hireData, HireProgressHandler updateHandler)
        {
            this.currentHire = hireData;
            this.ProgressHandler = updateHandler;

        }

        public void createExchange2007Mailbox()
        {
            //a bit of delay if new account been created.
            if (currentHire.ADaccountChecked)
            {
                // The 15000 ms pause blocks the calling thread, and it only happens when the AD
                // account option is set on the hire.
                System.Threading.Thread.Sleep(15000);
            }
            RunspaceConfiguration rsConfig = RunspaceConfiguration.Create();

            PSSnapInException psException = null;
            // The Exchange cmdlets used below can only be resolved once this snap-in is added to
            // the runspace configuration.
            rsConfig.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out psException);
            Runspace rs = RunspaceFactory.CreateRunspace(rsConfig);

            rs.Open();
            try
            {
            Pipeline psPipeline = rs.CreatePipeline();

            string database = currentHire.Exchange2007MailboxDatabase;
            string policy = currentHire.Exchange2007ManagedFolderPolicy;

            string activesync = currentHire.Exchange2007ActiveSyncPolicy;
            reportProgress(35, "Enabling mailbox");
            Command enableCommand = new Command("enable-mailbox");
            // enable-mailbox and set-mailbox identify the user by UPN, while the permission step
            // further down uses the SAM account name.
            enableCommand.Parameters.Add("Identity", currentHire.UPNname);
            enableCommand.Parameters.Add("Database", database);
            // A null field leaves the parameter off the command entirely. The value 1 is passed to
            // allow a managed folder policy alongside the policy name.
            if (policy != null)
            {
                enableCommand.Parameters.Add("ManagedFolderMailboxPolicyAllowed", 1);
                enableCommand.Parameters.Add("ManagedFolderMailboxPolicy", policy);
            }
            if (activesync != null)
            {
                enableCommand.Parameters.Add("ActiveSyncMailboxPolicy", activesync);
            }

            psPipeline.Commands.Add(enableCommand);

            AdUtil.invokePipeLine(psPipeline);
            psPipeline.Dispose();

            // A fresh pipeline is used for set-mailbox, which has to run after enable-mailbox has
            // created the mailbox. If no optional field is set, it runs with Identity alone.
            Pipeline psPipeline1 = rs.CreatePipeline();
            Command smailboxesCmd = new Command("set-mailbox");
            smailboxesCmd.Parameters.Add("Identity", currentHire.UPNname);

            if (currentHire.HiddenfromGAL)
            {
                smailboxesCmd.Parameters.Add("HiddenFromAddressListsEnabled", 1);
            }
            if (currentHire.CustomAttribute1 != null)
            {
                smailboxesCmd.Parameters.Add("CustomAttribute1", currentHire.CustomAttribute1);
            }
            if (currentHire.ForwardTo != null)
            {
                smailboxesCmd.Parameters.Add("ForwardingAddress", currentHire.ForwardTo);
                // DeliverToMailboxAndForward is only added together with a forwarding address. The
                // flag has no effect when ForwardTo is null.
                if (currentHire.DeliverMessagetobothforwarding)
                {
                    smailboxesCmd.Parameters.Add("DeliverToMailboxAndForward", 1);
                }

            }

            if (currentHire.GrantSendAsPermissionTo != null)
            {
                // The GrantSendAsPermissionTo value is sent as the GrantSendOnBehalfTo parameter.
                smailboxesCmd.Parameters.Add("GrantSendOnBehalfTo", currentHire.GrantSendAsPermissionTo);
            }

            if (currentHire.IssueWarningAt != null)
            {
                // Quota fields are treated as megabyte counts, so an IssueWarningAt of 500 becomes
                // the string 500MB.
                string issueWarningAt = currentHire.IssueWarningAt + "MB";
                smailboxesCmd.Parameters.Add("IssueWarningQuota", issueWarningAt);
            }

            if (currentHire.ProhibitSendAt != null)
            {
                string prohibitSendAt = currentHire.ProhibitSendAt + "MB";
                smailboxesCmd.Parameters.Add("ProhibitSendQuota", prohibitSendAt);
            }

            if (currentHire.ProhibitSendandReceiveAt != null)
            {
                string prohibitSendandReceiveAt = currentHire.ProhibitSendandReceiveAt + "MB";
                smailboxesCmd.Parameters.Add("ProhibitSendReceiveQuota", prohibitSendandReceiveAt);
            }
            if (currentHire.Keepdeleteditemsfor != null)
            {
                // Unlike the quotas, the retention value is passed through unchanged with no unit
                // suffix.
                smailboxesCmd.Parameters.Add("RetainDeletedItemsFor", currentHire.Keepdeleteditemsfor);
            }

            psPipeline1.Commands.Add(smailboxesCmd);
            AdUtil.invokePipeLine(psPipeline1);
            psPipeline1.Dispose();

            //grantFullAccessPermissionTo
            if (currentHire.GrantFullAccessPermissionTo != null)
            {

                // This pipeline is created only when a grantee is set, so a hire without one gets
                // just the two earlier commands.
                Pipeline psPipeline2 = rs.CreatePipeline();

                Command sharedCommand = new Command("Add-MailboxPermission");
                sharedCommand.Parameters.Add("Identity", currentHire.SamAccountName);
                sharedCommand.Parameters.Add("User", currentHire.GrantFullAccessPermissionTo);
                sharedCommand.Parameters.Add("AccessRights", "fullaccess");
                psPipeline2.Commands.Add(sharedCommand);
                AdUtil.invokePipeLine(psPipeline2);
                psPipeline2.Dispose();
            }
            }
            finally
            {
                // This runs even when a cmdlet invocation throws, so the runspace is released in
                // either case.
                rs.Dispose();
            }

        }



    }
}
