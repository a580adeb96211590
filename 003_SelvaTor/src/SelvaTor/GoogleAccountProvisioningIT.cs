/*
 * Decides on each update pass whether to queue a Google mailbox provisioning action for the
 * affected user. UpdateActions runs the base logic first. It then reads the stored create and
 * delete states for the configured Google domain and template. It adds one
 * GoogleMailProvisionAction to CustomActionTasks only when Google is enabled, no create state
 * exists, and the delete state is absent or one of the listed finished or stopped values.
 * CompleteUpdate only logs and returns 0.
 */
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Upload;
using System;
using System.Collections.Concurrent;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using TorbeTro;

namespace SelvaTor
{
    public class GoogleAccountProvisioningIT : AbstractIT
    {
        public GoogleAccountProvisioningIT(IIdentityUpdater identUpdater, AffectedUser user, SmtpBralafen smtp)
            : base(identUpdater, user, smtp)
        {
        }

		public override bool UpdateActions(bool isRefresh)
		{
			// Runs first so the base class prepares its state before the Google decision; its
			// return value is not used.
			base.UpdateActions(isRefresh);


			if (TaskGoogleEnable != true)
			{
				// Nothing to do
			}
			else
			{
				// The create key is built from domain and template, the delete key from the domain
				// alone.
				string actionKeyCreate = GoogleMailProvisionAction.getActionKeyCreate(EnvConfigGoogleDomain, TemplateGoogleTemplate);
				string stateCreate = this.AffectedUser.getState(actionKeyCreate, out DateTime ts);
				string errorFlagCreate = this.AffectedUser.getState(actionKeyCreate + ".error", out DateTime ts2);

				string actionKeyDelete = GoogleMailProvisionAction.getActionKeyDelete(EnvConfigGoogleDomain);
				string stateDelete = this.AffectedUser.getState(actionKeyDelete, out DateTime ts3);
				string errorFlagDelete = this.AffectedUser.getState(actionKeyDelete + ".error", out DateTime ts4);


				TraceLog.Debug("TemplateGoogleTemplate: " + this.TemplateGoogleTemplate);
				TraceLog.Debug("Checking action: " + actionKeyCreate + " = " + stateCreate);
				TraceLog.Debug("Checking action: " + actionKeyDelete + " = " + stateDelete);
				TraceLog.Debug("ts is " + ts);


				// The values listed count as finished or stopped. Any other non-null delete
				// state leaves nothing queued on this pass.
				if (stateDelete != null && stateDelete != "done" && stateDelete != "dependent_task_failed" && stateDelete != "dependent_task_pending" && stateDelete != "failed" && stateDelete != "cancelled" && stateDelete != "Google Manager not found" && stateDelete != "unknown Google manager mode")
				{
					// Some state: pending, done, etc.
				}
				else if (stateCreate != null)
				{
					// Creation already has a state. Nothing to queue.
				}
				else
				{
					// Reached only after the outer check, so this repeats the enabled test.
					if (TaskGoogleEnable == true)
					{
						TraceLog.Debug(TaskName + " sub task setting AdAccount.TaskGoogleEnable == true");
						// The default license is passed only once the assign date lies strictly
						// before today's midnight. For example, assign date the 10th and today the
						// 10th sends "", while today the 11th sends the default license.
						string license = DateTime.Today > AffectedUser.AssignDate ? EnvConfigGoogleLicenseDefault : "";
						// Missing manager and org-unit modes fall back to "direct" and "fixed".
						CustomActionTasks.Add(new GoogleMailProvisionAction(
							this.AffectedUser.Samaccountname,
							this.AffectedUser.Givenname,
							this.AffectedUser.Surname,
							this.AffectedUser.Department,
							this.AffectedUser.Mail,
							this.AffectedUser.ExpiryDate,
							this.AffectedUser.AssignDate,
							this.EnvConfigGoogleDomain,
							this.TemplateGoogleTemplate,
							this.TemplateGoogleManagerMode ?? "direct",
							this.TemplateGoogleManagerFixedEmail,
							this.TemplateGoogleOrgUnitMode ?? "fixed",
							this.TemplateGoogleOrgUnitFixedPath,
							license));
					}
				}
			}
			return true;
		}

		public override int CompleteUpdate()
        {
            TraceLog.Debug("CompleteUpdate() called for GoogleWorkSpaceProvisioningIT");
            return 0;
		}
	}
}
