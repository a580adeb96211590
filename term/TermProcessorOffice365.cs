/*
 * Offboards a leaving user's cloud mailbox and account in Office 365. doOffice365Operation works
 * out the user's cloud UPN and stores it in a field that the later steps read, so that field has
 * to be set before any step runs. In hybrid mode it first opens a remote PowerShell session to the
 * on-premises Exchange server, then it calls the cloud steps in a fixed order. Steps work through
 * OAuthHelper, EXOConnector or PowerShell pipelines. Every step catches its own exceptions, logs
 * them, sets the shared IdentConstants.CompletedWithErrors flag and adds a notification message.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using SelvaTor.AppCode.OAuth;
using SelvaTor.ExchangeOnline;

namespace SelvaTor
{
    /// <summary>
    /// Runs the cloud mail offboarding steps. Each step has its own try/catch, so one failing step
    /// records an error but the following steps still run.
    /// </summary>
    public class TermProcessorOffice365 : TermProcessorExchange
    {
        /// <summary>
        /// Set by doOffice365Operation before any step runs. Most cloud steps target this UPN and
        /// not the AD principal name.
        /// </summary>
        string termUserOffic365UPN;

        /// <summary>
        /// Passes the term data, message store and progress handler to the base class. This class
        /// adds no state of its own at construction, and the UPN field stays null until
        /// doOffice365Operation runs.
        /// </summary>
        public TermProcessorOffice365(NewTermData currentTermUser, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
            : base(currentTermUser, messageStore, progressHandler)
        {

        }

        /// <summary>
        /// Entry point for one user. It resolves the UPN, runs the optional on-premises hybrid
        /// steps, then calls every cloud step. Each step reads its own task setting and does
        /// nothing when that setting is off or blank.
        /// </summary>
        public void doOffice365Operation(NewTermData currentTermUser)
        {
            try
            {
                // When Office 365 is disabled the method returns before the try body does anything
                // else. No notification is added and the error flag is left as it was.
                if (currentTermUser.UserConfigOffice365 == false)
                {
                    LoggerSimple.LogDebug("Skip Office365 operation. Office365 is not enabled");
                    return;
                }

                // The UPN is resolved in this order. A configured macro wins, and the suffix is
                // appended only if the result has no "@". Cloud-only setups use the AD UPN.
                // Otherwise the UPN is the SAM account name plus the suffix, for example "jdoe"
                // becomes "jdoe@" plus the suffix.
                if (!string.IsNullOrWhiteSpace(currentTermUser.EnvConfigOffice365UPNMacro))
                {
                    // A macro result that already contains "@" is taken as the full UPN and the
                    // configured suffix is ignored.
                    string formattedUpn = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigOffice365UPNMacro, currentTermUser);
                    if (formattedUpn.Contains("@"))
                    {
                        termUserOffic365UPN = formattedUpn;
                    }
                    else
                    {
                        // The macro is resolved again here, and "@" plus the suffix is added to
                        // the result. For example, a macro that resolves to "jdoe" gives "jdoe@"
                        // followed by the suffix.
                        termUserOffic365UPN = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigOffice365UPNMacro, currentTermUser) + "@" + currentTermUser.EnvConfigOffice365UPNsuffix;
                    }
                }
                else
                {
                    // The cloud-only flag comes from the global settings singleton, not from the
                    // per-user term data.
                    if (PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
                    {
                        // The AD principal name is used as it is. No suffix is added.
                        termUserOffic365UPN = currentTermUser.UserAdData.PrincipalName;
                    }
                    else
                    {
                        termUserOffic365UPN = currentTermUser.UserAdData.SAMAccountName + "@" + currentTermUser.EnvConfigOffice365UPNsuffix;

                    }
                }
                // Logging the resolved UPN makes clear which cloud identity every later step acted
                // on.
                LoggerSimple.LogInfo("Office365. Resolved UPN: " + termUserOffic365UPN);
                // Hybrid mode is chosen only when the mode text is exactly "Hybrid". The
                // comparison is case-sensitive.
                bool hybridMode = currentTermUser.EnvConfigOffice365Mode == "Hybrid";

                string microsoftExchangeUri = string.Format("http://{0}/powershell/", currentTermUser.EnvConfigOffice365HybridExchangeServer);
                LoggerSimple.LogInfo("Office365 hybrid mode: " + hybridMode.ToString());

                // Keep hybrid operation with Exchange.
                if (hybridMode)
                {
                    // In hybrid mode, GAL hiding and custom attributes are first applied to the
                    // on-premises remote mailbox over Kerberos.
                    WSManConnectionInfo o365WsConnInfoMicrosoftExchange = new WSManConnectionInfo(new Uri(microsoftExchangeUri), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", null);
                    // The credential given above is null, so the session authenticates with
                    // Kerberos as the identity the process runs under.
                    o365WsConnInfoMicrosoftExchange.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                    // The using block disposes the on-premises runspace once both hybrid steps
                    // finish. None of the cloud steps below use it.
                    using (Runspace runspaceOffice365 = RunspaceFactory.CreateRunspace(o365WsConnInfoMicrosoftExchange))
                    {
                        // If Open throws, no step catches the exception and it goes to the outer
                        // catch. In that case none of the cloud steps below run for this user.
                        runspaceOffice365.Open();
                        // GAL hiding runs before the custom attributes, and both target the remote
                        // mailbox by AD principal name.
                        hideRemoteMailboxFromGal(runspaceOffice365, currentTermUser);
                        setRemoteMailboxCustomAttribute(runspaceOffice365, currentTermUser);
                    }
                }
                // Only log output. The cloud calls themselves connect inside OAuthHelper and
                // EXOConnector.
                LoggerSimple.LogInfo("Office365 coonect to outlook.com");
                // GAL hiding goes through the cloud call only when not in hybrid mode. In hybrid
                // mode it was already done on premises above.
                if (hybridMode == false)
                {
                    // In non-hybrid mode this is the only GAL hiding path, and it goes by the
                    // resolved cloud UPN.
                    hideOffice365UserFromGal(currentTermUser);
                }
                // The order matters. Mailbox changes, forwarding and auto-replies run while the
                // account still exists. Password reset, license removal and account deletion come
                // last.
                convertToSharedMailbox(currentTermUser);
                // In hybrid mode, custom attributes are set twice: on premises above and here in
                // the cloud.
                setMsOlUserCustomAttribute(currentTermUser);
                // Forwarding is set after the shared-mailbox conversion and before the account is
                // deleted, so the mailbox still exists when forwarding is applied.
                forwardMsolUserEmail(currentTermUser);

                // DL ownership is moved while the user object still exists, so the group owner can
                // still be resolved from the UPN.
                changeMsolUserDlOwner(currentTermUser);
                setMsolUserAutoReply(currentTermUser);
                // The auto-reply is set and then cleared in the next step, so if both tasks are
                // enabled, the clear runs after the set.
                clearMsolUserAutoReply(currentTermUser);
                // Calendar cleanup uses the cloud UPN and runs before the password reset and the
                // deletion.
                removeMsolUserCalendarItems(currentTermUser);
                // This step works against the Exchange server from the term data, not the cloud,
                // and finds groups through the user's AD DN.
                removRemoveUserFromOffice365Groups(currentTermUser);
                // The password is reset just before licenses are removed and the user is deleted.
                // It is the last step that still needs an active account.
                resetMsolUserPassword(currentTermUser);
                // Licenses are removed before the account is deleted.
                removeMsolLicense(currentTermUser);
                // The user is deleted last, so every earlier step can still find the user by UPN.
                removeMsolUser(currentTermUser);

                // This message is added even when single steps failed, because those steps handle
                // their own exceptions. Their failures show up as separate messages and through
                // the error flag.
                addNotificationMessage("Office365 Exchange operations are done", currentTermUser);
            }
            catch (Exception ex)
            {
                // Only failures outside the steps reach this point, such as UPN resolution or the
                // hybrid connection. When that happens, the steps after the failure are skipped.
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operations failed", ex);
                // CompletedWithErrors is a shared static flag. It is set here and never cleared,
                // so one failure marks the whole run.
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }
        /// <summary>
        /// Removes the user from every distribution group that lists the user's AD DN as a member.
        /// It does nothing if the task is off or no Exchange server is configured.
        /// </summary>
        private void removRemoveUserFromOffice365Groups(NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TaskRemoveUserFromAllDLs == true)
                {
                    LoggerSimple.LogDebug("Start removing user: " + currentTermUser.UserAdData.SAMAccountName + " from all office 365 groups.");
                    // A blank Exchange server name ends the step quietly after the start log. No
                    // notification is added and no error is flagged.
                    if (string.IsNullOrEmpty(currentTermUser.EnvConfigExchangeServer))
                    {
                        return;
                    }

                    AdExchangeManager adManager = AdExchangeManager.getInstance();
                    // This changes the shared AdExchangeManager configuration, so later users of
                    // that singleton will see this server name.
                    adManager.ExchangeServerConfig.ServerName = currentTermUser.EnvConfigExchangeServer;

                    // The opener can return null instead of throwing, so the null check below is
                    // what stops the step.
                    using (Runspace runspaceExchange = AdUtil.openExchangeRunspace(adManager.ExchangeServerConfig))
                    {
                        if (runspaceExchange == null)
                        {
                            LoggerSimple.LogDebug("Error opening exchange runspace. Stopped Removing User from All Office 365 groups.");
                            return;
                        }

                        ADFunctions adCrumb = new ADFunctions();
                        // The DN is looked up in the domain directory by SAM account name. It is
                        // only used to build the member filter below.
                        string termUserDn = adCrumb.GetDN(currentTermUser.UserAdData.SAMAccountName, AdUtil.getDomainDirectoryEntry(), "SAMAccountName");

                        LoggerSimple.LogDebug("Getting all groups user is associated with...");

                        Command exchangeeCommand = new Command("Get-DistributionGroup");
                        exchangeeCommand.Parameters.Add("ResultSize", "Unlimited");
                        // The filter is matched against the full DN found in AD, and the DN is
                        // inserted into the filter text inside double quotes.
                        exchangeeCommand.Parameters.Add("Filter", "Members -like \"" + termUserDn + "\"");

                        Pipeline pipeline = runspaceExchange.CreatePipeline();
                        pipeline.Commands.Add(exchangeeCommand);
                        // ResultSize Unlimited makes the search return every matching group
                        // instead of the default capped count.
                        System.Collections.ObjectModel.Collection<PSObject> searchResults = AdUtil.invokePipeLine(pipeline);
                        pipeline.Dispose();

                        // When no group matches, the step only logs at debug level and adds no
                        // notification.
                        if (searchResults.Count > 0)
                        {
                            foreach (PSObject item in searchResults)
                            {
                                // The group identity passed to the removal is the string form of
                                // each result object.
                                string groupName = item.ToString();


                                LoggerSimple.LogDebug("Removing: " + currentTermUser.UserAdData.SAMAccountName + " from group: " + groupName);
                                Command exchangeRemoveMembershipCommand = new Command("Remove-DistributionGroupMember");
                                exchangeRemoveMembershipCommand.Parameters.Add("Identity", groupName);
                                // The member to remove is given by AD principal name, while the
                                // search used the DN.
                                exchangeRemoveMembershipCommand.Parameters.Add("Member", currentTermUser.UserAdData.PrincipalName);
                                // Confirm is set to false so the removal does not wait for an
                                // interactive prompt in the remote session.
                                exchangeRemoveMembershipCommand.Parameters.Add("Confirm", false);
                                Pipeline pipeline1 = runspaceExchange.CreatePipeline();
                                pipeline1.Commands.Add(exchangeRemoveMembershipCommand);
                                // A failure for one group is logged and the loop moves on to the
                                // next group. It does not mark the run as completed with errors.
                                try
                                {
                                    AdUtil.invokePipeLine(pipeline1);
                                }
                                catch (Exception ex)
                                {
                                    LoggerSimple.LogDebug("Error removing: " + currentTermUser.UserAdData.SAMAccountName + " from group: " + groupName);
                                    LoggerSimple.LogDebug(ex.Message);
                                    LoggerSimple.LogDebug("Moving to next group");
                                }
                                // Each per-group pipeline is disposed in the loop whether or not
                                // its invocation threw.
                                pipeline1.Dispose();
                                LoggerSimple.LogDebug("User: " + currentTermUser.UserAdData.SAMAccountName + " removed from group: " + groupName + " successfully.");
                            }
                            // One summary notification is added after the loop, however many
                            // groups failed.
                            addNotificationMessage("Removing user from all DLs done.", currentTermUser);
                        }
                        else
                        {
                            LoggerSimple.LogDebug("User: " + currentTermUser.UserAdData.SAMAccountName + " is not associated with any office 365 group.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch handles failures in opening the runspace, the DN lookup or the group
                // search. Per-group removal errors are handled inside the loop.
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed in Exchange 2010 operation: Remove-DistributionGroupMember", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Running exchange 2010 operation is failed. Error: " + ex.Message, currentTermUser);
            }

        }

        private void removeMsolUserCalendarItems(NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TaskConfigOffice365RemoveCalendarItems)
                {
                    LoggerSimple.LogDebug("Removing calendar items for Office365 user");
                    // OAuthHelper receives the full term data as well as the cloud UPN.
                    OAuthHelper.removeCalendarItems(currentTermUser, termUserOffic365UPN);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Remove Office365 User Calender Items", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void clearMsolUserAutoReply(NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TaskConfigOffice365ClearOOO)
                {
                    // The notification below is added only when this call returns without
                    // throwing.
                    OAuthHelper.clearOutOfOfficeReply(currentTermUser, termUserOffic365UPN);
                    addNotificationMessage("Office 365 Operation: Clear Out of Office Reply", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Clear MSOL User Auto Reply", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }
        /// <summary>
        /// Per-instance cache filled by getManager. A null or whitespace value counts as not yet
        /// looked up.
        /// </summary>
        private string managerDistinguishedName;

        /// <summary>
        /// Caches the manager DN in managerDistinguishedName after the first successful lookup.
        /// Later calls return the cached value whatever account name is passed.
        /// </summary>
        private string getManager(string accountName, System.Management.Automation.Runspaces.Runspace runspace)
        {
            if (string.IsNullOrWhiteSpace(managerDistinguishedName))
            {
                // A blank lookup result is cached as blank, so the next call tries the lookup
                // again.
                managerDistinguishedName = AdUtil.getManager(accountName, runspace);
            }
            return managerDistinguishedName;
        }
        

        private void forwardMsolUserEmail(NewTermData currentTermUser)
        {
            try
            {
                // Forwarding to the manager takes priority. A configured forward address is used
                // only when that option is off.
                if (currentTermUser.TaskConfigOffice365ForwardEmailToManager)
                {
                    // Only the UPN is passed in, and OAuthHelper works out the forward target
                    // itself.
                    OAuthHelper.setForwardMailToManager(termUserOffic365UPN);
                    addNotificationMessage("Office 365 Operation: Forward Email to manager.", currentTermUser);
                }
                else if (!string.IsNullOrWhiteSpace(currentTermUser.TaskConfigOffice365ForwardEmailTo))
                {
                    // The configured forward text is passed to OAuthHelper unchanged.
                    OAuthHelper.setForwardMailAddresses(termUserOffic365UPN, currentTermUser.TaskConfigOffice365ForwardEmailTo);
                    addNotificationMessage("Office 365 Operation: Forward Email to: " + currentTermUser.TaskConfigOffice365ForwardEmailTo, currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Forward User Email", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void setMsolUserAutoReply(NewTermData currentTermUser)
        {
            try
            {
                // A non-blank target setting is what turns this step on. The full term data is
                // passed, so OAuthHelper reads the reply settings from it.
                if (!string.IsNullOrWhiteSpace(currentTermUser.TaskConfigOffice365SetOOOto))
                {
                    OAuthHelper.setOutOfOfficeReply(currentTermUser, termUserOffic365UPN);
                    addNotificationMessage("Office 365 Operation: Set Out of Office Reply to: " + currentTermUser.TaskConfigOffice365SetOOOto, currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Set MSOL User Auto Reply", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }
        private void setRemoteMailboxCustomAttribute(Runspace runspaceOffice365, NewTermData currentTermUser)
        {
            try
            {
                // This stays false unless at least one of the 15 slots holds non-whitespace text.
                bool setCustomAttributes = false;
                Command exchangeCommand = new Command("Set-RemoteMailbox");
                // On premises the remote mailbox is identified by AD principal name, not by the
                // cloud UPN.
                exchangeCommand.Parameters.Add("Identity", currentTermUser.UserAdData.PrincipalName);
                // Custom attributes 1 to 15 map to array indexes 0 to 14. The array must therefore
                // hold at least 15 entries, or indexing throws and the step fails.
                for (int i = 1; i <= 15; i++)
                {
                    if (!string.IsNullOrWhiteSpace(currentTermUser.TaskConfigOffice365SetCustomAttributes[i - 1]))
                    {
                        exchangeCommand.Parameters.Add("CustomAttribute" + i.ToString(), currentTermUser.TaskConfigOffice365SetCustomAttributes[i - 1]);
                        // A notification is added for each attribute before the command is
                        // invoked, so these messages appear even if the invocation later fails.
                        addNotificationMessage("Office 365 Operation: Set CustomAttribute" + i.ToString() + " to: " + currentTermUser.TaskConfigOffice365SetCustomAttributes[i - 1], currentTermUser);
                        setCustomAttributes = true;
                    }
                }

                // Set-RemoteMailbox is sent only if at least one attribute is non-blank, so blank
                // entries never overwrite existing values.
                if (setCustomAttributes)
                {
                    Pipeline pipeline = runspaceOffice365.CreatePipeline();
                    pipeline.Commands.Add(exchangeCommand);
                    // A failure here lands in this method's catch, and the hybrid GAL step that
                    // ran before it is not affected.
                    AdUtil.invokePipeLine(pipeline);
                    pipeline.Dispose();
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Set MSOL User Custom Attribute", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void changeMsolUserDlOwner(NewTermData currentTermUser)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(currentTermUser.TaskConfigOffice365ChangeDLOwnerto))
                {
                    // OAuthHelper reads the new owner from the term data and uses the UPN to find
                    // the departing user.
                    OAuthHelper.changeDLOwnerShip(currentTermUser, termUserOffic365UPN);
                }
            }
            catch (Exception ex)
            {
                // This step logs under the cloud UPN, while most other steps log under the SAM
                // account name.
                LoggerSimple.LogError(termUserOffic365UPN, "Office 365 operation failed: Change User DL Owner", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void hideRemoteMailboxFromGal(Runspace runspaceOffice365, NewTermData currentTermUser)
        {
            try
            {
                // The same GAL setting drives both this on-premises step and the cloud step below.
                // doOffice365Operation picks one of them by mode.
                if (currentTermUser.TaskConfigOffice365HideUserFromGAL)
                {
                    Command exchangeCommand = new Command("Set-RemoteMailbox");
                    exchangeCommand.Parameters.Add("Identity", currentTermUser.UserAdData.PrincipalName);
                    // Setting HiddenFromAddressListsEnabled to true hides the remote mailbox from
                    // address lists.
                    exchangeCommand.Parameters.Add("HiddenFromAddressListsEnabled", true);
                    using (Pipeline pipelineOffice365 = runspaceOffice365.CreatePipeline())
                    {
                        pipelineOffice365.Commands.Add(exchangeCommand);
                        AdUtil.invokePipeLine(pipelineOffice365);
                        // The message is inside the using block after the invoke, so it is added
                        // only when the invoke does not throw.
                        addNotificationMessage("Office 365 Operation: Hide User From GAL", currentTermUser);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Hide MSOL User from GAL", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }
        private void hideOffice365UserFromGal(NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TaskConfigOffice365HideUserFromGAL)
                {
                    // No success notification is added for the cloud GAL step. Only failures
                    // produce a message.
                    OAuthHelper.hideFromGlobalAddressList(termUserOffic365UPN);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserOffic365UPN, "Office 365 operation failed: Hide Office365 User from GAL", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }
        private void convertToSharedMailbox(NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TaskConfigOffice365ConvertToSharedMailbox)
                {
                    // The UPN suffix is passed along with the UPN for the Exchange Online
                    // connection.
                    EXOConnector.convertToSharedMailbox(currentTermUser.EnvConfigOffice365UPNsuffix, termUserOffic365UPN);
                    // The notification is added only after the conversion call returns.
                    addNotificationMessage("Office 365 Operation: Convert to shared mailbox", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Convert to shared mailbox", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void setMsOlUserCustomAttribute(NewTermData currentTermUser)
        {
            try
            {
                bool setCustomAttributes = false;
                // The loop only checks whether any slot is non-blank. It uses the same 15-entry
                // indexing as the on-premises step.
                for (int i = 1; i <= 15; i++)
                {
                    if (!string.IsNullOrWhiteSpace(currentTermUser.TaskConfigOffice365SetCustomAttributes[i - 1]))
                    {
                        setCustomAttributes = true;
                    }
                }
                if (setCustomAttributes)
                {
                    // The whole array is passed, including blank slots. EXOConnector receives all
                    // 15 positions.
                    EXOConnector.setMailboxCustomAttributes(currentTermUser.EnvConfigOffice365UPNsuffix, termUserOffic365UPN, currentTermUser.TaskConfigOffice365SetCustomAttributes);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserOffic365UPN, "Office 365 operation failed: Set User Custom Attribute", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void removeMsolUser(NewTermData currentTermUser)
        {
            // The task check is outside the try, so a disabled task returns before anything can
            // fail.
            if (currentTermUser.TaskConfigOffice365RemoveUser == false)
            {
                return;
            }
            try
            {
                // A successful deletion adds no notification. Only a failure adds a message.
                OAuthHelper.removeAzureUser(termUserOffic365UPN);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Remove Azure AD User", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void removeMsolLicense(NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TaskConfigOffice365RemoveLicense)
                {
                    // Removal targets every license on the cloud user found by the UPN, and the
                    // message follows only on success.
                    OAuthHelper.removeAzureUserLicense(termUserOffic365UPN);
                    addNotificationMessage("Office 365 Operation: Removed Licenses", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Remove MSOL License", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void resetMsolUserPassword(NewTermData currentTermUser)
        {
            try
            {
                // The setting's text is itself the new password, and a blank value turns the step
                // off.
                if (!string.IsNullOrWhiteSpace(currentTermUser.TaskConfigOffice365ResetPassword))
                {
                    // No success notification is added, so the password value never appears in the
                    // messages.
                    OAuthHelper.resetUserPassword(termUserOffic365UPN, currentTermUser.TaskConfigOffice365ResetPassword);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Office 365 operation failed: Reset User Password", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Office 365 Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }
    }
}
