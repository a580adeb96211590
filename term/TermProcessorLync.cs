/*
 * Disables a departing user's account on a remote server through a PowerShell remoting session,
 * and exports chosen properties of that account into export settings. doLyncOperation checks two
 * flags, fills in the user's UPN from AD if it is blank, runs Disable-CSUser over a WSMan runspace
 * and adds notifications. Its failures are logged and notified and set
 * IdentConstants.CompletedWithErrors instead of being rethrown. exportLyncToXml opens the same
 * kind of session, runs Get-CsUser and writes one setting per name in lyncExportProperties; it
 * catches no exceptions itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace SelvaTor
{
    public class TermProcessorLync : TermProcessorBase
    {
        /// <summary>
        /// Property names read from the first Get-CsUser result; each one becomes the end of a
        /// settings path, e.g. "SipAddress" gives "/Lync2010/lyncSipAddress".
        /// </summary>
        static string[] lyncExportProperties = new string[] {"Identity","VoicePolicy","ConferencingPolicy","PresencePolicy",
                                                             "DialPlan","LocationPolicy","ClientPolicy", "ClientVersionPolicy",
                                                             "ArchivingPolicy","PinPolicy","ExternalAccessPolicy","HostedVoiceMail",
                                                             "HostedVoicemailPolicy","HostingProvider","RegistrarPool","SipAddress",
                                                             "LineURI","EnterpriseVoiceEnabled","HomeServer"}
        ;
        
        public TermProcessorLync(NewTermData currentTermUser,NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
            : base(currentTermUser,messageStore,progressHandler)
        {
        }

        public void doLyncOperation(NewTermData currentTermUser)
        {
            // Both flags must be true; if either is false the method returns before any remote
            // call, with only a debug log and no notification.
            if (currentTermUser.UserConfigLyncAccount == false)
            {
                LoggerSimple.LogDebug("Skip Lync operation. Lync is not enabled");
                return;
            }
            if (currentTermUser.TasksLyncDisableLync == false)
            {
                LoggerSimple.LogDebug("Skip Lync operation. Lync task is not selected");
                return;
            }

            try
            {
                base.ReportProgress(25);
                // The cmdlet identity is the UPN; when blank it is looked up by SAM account name
                // and stored back on the shared user data.
                if (string.IsNullOrWhiteSpace(currentTermUser.UserAdData.PrincipalName))
                {
                    currentTermUser.UserAdData.PrincipalName = AdUtil.getUserAttrFromSamAccountName("userPrincipalName", currentTermUser.UserAdData.SAMAccountName);
                }
                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Running Disabe-CSUser for user, UPN: " + currentTermUser.UserAdData.PrincipalName);
                // With null credentials and NegotiateWithImplicitCredential, the session
                // authenticates as the Windows identity running this process.
                PSCredential credentials = null;

                WSManConnectionInfo wsConnInfo = new WSManConnectionInfo(new Uri("https://" + currentTermUser.EnvConfigLyncLyncServer + "/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", credentials);
                wsConnInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;

                using (Runspace runspaceLync = RunspaceFactory.CreateRunspace(wsConnInfo))
                {
                    Command lyncOcommandDisableCSUser = new Command("Disable-CSUser");
                    lyncOcommandDisableCSUser.Parameters.Add("Identity", currentTermUser.UserAdData.PrincipalName);
                    // The using blocks dispose the pipeline and runspace, closing the remote
                    // session even when invocation throws.
                    runspaceLync.Open();
                    using (Pipeline pipelineLync = runspaceLync.CreatePipeline())
                    {
                        pipelineLync.Commands.Add(lyncOcommandDisableCSUser);
                        AdUtil.invokePipeLine(pipelineLync);
                        // Reached only if invokePipeLine returns; an exception jumps to the catch
                        // and skips both success notifications.
                        addNotificationMessage("Lync Operation: Disable User", currentTermUser);
                    }
                }
                addNotificationMessage("Disabling Lync user is done", currentTermUser);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller carries on after a failed disable.
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Lync operation failed", ex);
                addNotificationMessage("Disabling Lync user is failed. Error: " + ex.Message, currentTermUser);
                IdentConstants.CompletedWithErrors = true; 
            }
        }
        public void exportLyncToXml(ExportSettings ExportSettingsInstance, NewTermData currentTermUser)
        {

            // Only the account flag is checked here; TasksLyncDisableLync is ignored and the UPN
            // is used as stored, without a lookup.
            if (currentTermUser.UserConfigLyncAccount)
            {
                PSCredential credentials = null;
                WSManConnectionInfo wsConnInfo = new WSManConnectionInfo(new Uri("https://" + currentTermUser.EnvConfigLyncLyncServer + "/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", credentials);
                wsConnInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;

                using (Runspace runspaceLync = RunspaceFactory.CreateRunspace(wsConnInfo))
                {
                    runspaceLync.Open();
                    Command lyncOcommandGetCSUser = new Command("Get-CsUser");
                    lyncOcommandGetCSUser.Parameters.Add("Identity", currentTermUser.UserAdData.PrincipalName);
                    using (Pipeline pipelineLync = runspaceLync.CreatePipeline())
                    {
                        pipelineLync.Commands.Add(lyncOcommandGetCSUser);
                        Collection<PSObject> commandResultslynccommandGetCSUser = AdUtil.invokePipeLine(pipelineLync);
                        // A null result writes nothing; an empty collection is handled in
                        // addToLyncExportedXml.
                        if (commandResultslynccommandGetCSUser != null)
                        {
                            foreach (var item in lyncExportProperties)
                            {
                                addToLyncExportedXml(ExportSettingsInstance, commandResultslynccommandGetCSUser, item, currentTermUser);
                            }
                        }
                    }
                }
            }
        }
        private void addToLyncExportedXml(ExportSettings ExportSettingsInstance, System.Collections.ObjectModel.Collection<PSObject> commandResultslynccommandGetCSUser, string name, NewTermData currentTermUser)
        {
            // An empty result returns without writing any setting.
            if (commandResultslynccommandGetCSUser.Count == 0)
            {
                return;
            }

            // Only the first returned object is read, and a property whose value is null writes no
            // setting.
            if (commandResultslynccommandGetCSUser[0].Properties[name].Value != null)
            {
                string value = commandResultslynccommandGetCSUser[0].Properties[name].Value.ToString();
                // The setting is keyed by SAM account name and holds the value's ToString text.
                ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, "/Lync2010/lync" + name, value);
            }
        }
    }
}
