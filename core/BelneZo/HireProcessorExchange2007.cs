/*
 * Creates and configures an Exchange 2007 mailbox for a new hire by running Exchange management
 * cmdlets in a PowerShell runspace that has the Exchange admin snap-in loaded. The hire data given
 * to the constructor supplies every cmdlet parameter. createExchange2007Mailbox runs
 * enable-mailbox, then set-mailbox, then Add-MailboxPermission when a full-access recipient is
 * set, each in its own pipeline and in that order. Progress is reported once, at 35, before the
 * mailbox is enabled, and the runspace is disposed in a finally block.
 */
using System;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using SelvaTor;

namespace BelneZo{

    public class HireProcessorExchange2007: AbstractAdProcessor{

        public HireProcessorExchange2007 ( HireDataAd hireData,
                HireProgressHandler updateHandler )
            :base(hireData)
        {
            // Stores the hire data and progress handler that the mailbox method later reads.
            this.currentHire = hireData;
            this.ProgressHandler = updateHandler;
        }


        public void createExchange2007Mailbox ()
        {
            
            // Registers the Exchange admin snap-in so the runspace can resolve enable-mailbox,
            // set-mailbox and Add-MailboxPermission; any load warning is written to warning.
            RunspaceConfiguration rsc = RunspaceConfiguration.Create();
            PSSnapInException warning = null;
            PSSnapInInfo info = rsc.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.Admin", out warning);

            // init the powershell runspace
            Runspace runspace = RunspaceFactory.CreateRunspace(rsc);
            runspace.Open();
            // The try covers all pipeline work, so the runspace is disposed even when a cmdlet
            // throws.
            try
            {

            // =========== enable mailbox
       
            Pipeline pipeline = runspace.CreatePipeline();
            
            // A null policy value means the matching cmdlet parameter is left out, so Exchange
            // keeps its default.
            string mailboxDatabase = this.currentHire.Exchange2007MailboxDatabase;
            string mailboxManagementPolicy = this.currentHire.Exchange2007ManagedFolderPolicy;
            string activeSyncPolicy = this.currentHire.Exchange2007ActiveSyncPolicy;
            reportProgress(35,"Enabling mailbox");
            
            // at least giving the database name
            Command myCommand = new Command("enable-mailbox");
            myCommand.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            myCommand.Parameters.Add("Database", mailboxDatabase);
            // With a managed folder policy set, the allowed switch is added with it; with none
            // set, neither parameter is sent.
            if ( mailboxManagementPolicy != null )
            {
                myCommand.Parameters.Add("ManagedFolderMailboxPolicyAllowed", true);
                myCommand.Parameters.Add("ManagedFolderMailboxPolicy", mailboxManagementPolicy);
            }
            if ( activeSyncPolicy != null )
            {
                myCommand.Parameters.Add("ActiveSyncMailboxPolicy", activeSyncPolicy);
            }

            pipeline.Commands.Add(myCommand);
            // Each pipeline is run and disposed before the next is created, so the cmdlets run one
            // after another against the same runspace.
            Collection<PSObject> commandResults = AdUtil.invokePipeLine(pipeline);
            pipeline.Dispose();
        
            // set-mailbox finds the newly enabled mailbox by the same mail address and applies
            // only the optional settings present in the hire data.
            Pipeline pipeline2 = runspace.CreatePipeline();
            Command myCommand2 = new Command("set-mailbox");

            myCommand2.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));

            // The parameter is added only when true; false sends nothing.
            if ( this.currentHire.HiddenfromGAL )
            {
                myCommand2.Parameters.Add("HiddenFromAddressListsEnabled", true);
            }

            if ( currentHire.CustomAttribute1 != null )
                myCommand2.Parameters.Add("CustomAttribute1", currentHire.CustomAttribute1 );

            if ( currentHire.ForwardTo != null )
            {
                myCommand2.Parameters.Add("ForwardingAddress", currentHire.ForwardTo );
                // Delivering to both the mailbox and the forward is requested only when a
                // forwarding address is also present.
                if ( currentHire.DeliverMessagetobothforwarding )
                {
                    myCommand2.Parameters.Add("DeliverToMailboxAndForward", true);
                }
            }

            if ( currentHire.GrantSendAsPermissionTo != null )
            {
                myCommand2.Parameters.Add("GrantSendOnBehalfTo", currentHire.GrantSendAsPermissionTo);
            }

            if ( currentHire.IssueWarningAt != null )
            {
                // Quota values get an MB suffix, so an IssueWarningAt of 500 is sent as "500MB";
                // the two quotas below follow the same rule.
                String val = currentHire.IssueWarningAt + "MB";
                myCommand2.Parameters.Add("IssueWarningQuota", val);
            }
            if ( currentHire.ProhibitSendAt != null )
            {
                String val = currentHire.ProhibitSendAt + "MB";
                myCommand2.Parameters.Add("ProhibitSendQuota", val);
            }
            if ( currentHire.ProhibitSendandReceiveAt != null )
            {
                String val = currentHire.ProhibitSendandReceiveAt + "MB";
                myCommand2.Parameters.Add("ProhibitSendReceiveQuota", val);
            }

            if ( currentHire.Keepdeleteditemsfor != null )
            {
                // does not have the MB
                myCommand2.Parameters.Add("RetainDeletedItemsFor", currentHire.Keepdeleteditemsfor);
            }

            pipeline2.Commands.Add(myCommand2);
            commandResults = AdUtil.invokePipeLine(pipeline2);
            pipeline2.Dispose();


            // =========== full access permission

            if ( currentHire.GrantFullAccessPermissionTo != null )
            {
                // Unlike the earlier commands, this one identifies the mailbox by sAMAccountName,
                // and AutoMapping is always sent as true or false.
                Pipeline pipeline3 = runspace.CreatePipeline();
                Command myCommand3 = new Command("Add-MailboxPermission");
                myCommand3.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName));
                myCommand3.Parameters.Add("User", currentHire.GrantFullAccessPermissionTo);
                myCommand3.Parameters.Add("AccessRights", "fullaccess");
                myCommand3.Parameters.Add("AutoMapping", this.currentHire.AutoMapiing ? true:false);
                pipeline3.Commands.Add(myCommand3);
                commandResults = AdUtil.invokePipeLine(pipeline3);
                pipeline3.Dispose();
            }
            }
            finally
            {
                // Releases the runspace and its loaded snap-in after all pipelines have finished
                // or one has failed.
                runspace.Dispose();
            }

        }

    }

}
