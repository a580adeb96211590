/*
 * Handles the Salesforce part of a user update. UpdateActions queues an SFOnboardingNewAction for
 * the user's mail address unless the update state is already "done". When disabling is configured,
 * CompleteUpdate runs ActionUpdateUser.ps1 through PowerShell on the inherited sf_runspace to set
 * the user inactive. It then records "SaleforceUpdateUser" as done. Both methods first reload
 * Salesforce credentials from the user's template into a SaleforceTermData.
 */
using System;
using System.Collections.ObjectModel;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using TorbeTro;
using System.Windows.Interop;

namespace SelvaTor
{
    public class SalesForceOperatorIT : AbstractIT
    {
        
        public SalesForceOperatorIT(IIdentityUpdater identUpdater, AffectedUser user, SmtpBralafen smtp ) : base( identUpdater, user, smtp )
        {
        }

        // State is between off boarding and next on boarding start. SF not relevant.
        public override bool UpdateActions(bool isRefresh)
        {
            base.UpdateActions(isRefresh);
            
            // First check if already done
            string stateUpd = AffectedUser.getState( SFOnboardingNewAction.ActionKeyUpdate );

			// The onboarding action is queued again on every pass until the update state becomes
			// "done".
			if ((TaskSalesForceEnable == true) && ( stateUpd != "done" ) )
			{
				SaleforceTermData sf = new SaleforceTermData();
				sf.setTermDataFromTemplate(AffectedUser.TemplateToUse);
				CustomActionTasks.Add(new SFOnboardingNewAction(AffectedUser.Mail, EnvConfigSalesForceDomain, sf));
			}
			return true;
		}

		
        public override int CompleteUpdate()
        {
			TraceLog.Debug("CompleteUpdate() called for SalesForceOperatorIT");

			SaleforceTermData sf = new SaleforceTermData();
			sf.setTermDataFromTemplate(AffectedUser.TemplateToUse);
			
			if (TaskSalesForceDisableUser == true)
			{
				string state = AffectedUser.getState( "SaleforceUpdateUser" );
				if (( state != "done" ) )
				{
					TraceLog.Debug( "Running SaleforceUpdateUser for " + sf.TaskConfigSalesForceUsername + " from template " + TaskName );
					// Runs on the inherited sf_runspace rather than a new runspace.
					PowerShell ps = PowerShell.Create();
					ps.Runspace = this.sf_runspace;
					ps.AddScript(IdentUpdater.IdentUpdater.ReadScript("ActionUpdateUser.ps1"));
					ps.AddParameter("sfAdminUser", sf.EnvConfigSalesForceAdminUser);
					ps.AddParameter("sfAdminPassword", sf.EnvConfigSalesForceAdminPassword);
					ps.AddParameter("sfSecurityToken", sf.EnvConfigSalesForceSecurityToken);
					ps.AddParameter("sfServer", this.EnvConfigSalesForceDomain);
					ps.AddParameter("sfUser", sf.TaskConfigSalesForceUsername);  // Remember: These are already escaped for xml, but we use them as is for filtering- so we have no check of illegal characters.
					ps.AddParameter("sfActive", false);


					// Script output on these streams reaches the inherited handlers as it arrives.
					ps.Streams.Verbose.DataAdded += Verbose_DataAdded;
					ps.Streams.Information.DataAdded += Information_DataAdded;
					ps.Streams.Error.DataAdded += Error_DataAdded;
					ps.Streams.Warning.DataAdded += Warning_DataAdded;
					IAsyncResult handle = ps.BeginInvoke();


					// Blocks until the asynchronous script finishes, before results are collected.
					while (handle.IsCompleted == false) { }

					Collection<PSObject> collection = ps.EndInvoke(handle);
					for (int i = 0; i < collection.Count; i++)
					{
						TraceLog.Debug(collection[i].ToString());
						TraceLog.Debug("Script value " + i + " was: " + collection[i].ToString());
					}

					TraceLog.Debug("Script has executed");


					// Written once the script returns, so a later CompleteUpdate skips running it
					// again.
					AffectedUser.setState( "SaleforceUpdateUser", "done", DateTime.UtcNow );
				}
			}
            return 0;
		}
        
    }
}
