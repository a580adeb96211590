/*
 * Provisions an Exchange mailbox for a new hire whose AD account already exists, by running
 * Exchange cmdlets in a remote PowerShell runspace and writing some msExch attributes straight to
 * the directory. createExchange2010Mailbox is the entry point. It skips users whose homeMDB is
 * already set, opens one runspace and polls with Get-User until Exchange sees the account. It then
 * runs Enable-Mailbox, the optional archive step, Set-Mailbox, the directory writes,
 * Set-CASMailbox, Add-MailboxPermission and the UM cmdlets, in that order, on that same runspace.
 * Each cmdlet run after the wait turns a non-empty pipeline error stream into a logged exception
 * that stops the remaining steps. generateUserSummaryExchange and the static
 * runEnableRemoteMailbox open their own connections and can be called on their own.
 */
using System;
using System.DirectoryServices;
using System.Security;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;
using SelvaTor;
using System.DirectoryServices.ActiveDirectory;

namespace BelneZo
{
    /// <summary>
    /// Works on the hire given to the constructor: every instance method reads its per-user
    /// settings, identities and server names from currentHire.
    /// </summary>
    public class HireProcessorExchange2010 : AbstractAdProcessor
    {

        /// <summary>
        /// The hire is handed to the base class and also kept in currentHire, which all the
        /// Exchange steps read; the progress callback and notification store are kept for
        /// reporting.
        /// </summary>
        public HireProcessorExchange2010(HireDataAd hireData, HireProgressHandler updateHandler, NotificationMessageStore notificationMessageStore) : base(hireData)
        {
            this.currentHire = hireData;
            this.ProgressHandler = updateHandler;
            this.notificationMessageStore = notificationMessageStore;
        }


        /// <summary>
        /// username and password are for the remote PowerShell connection, not for the new user. A
        /// null username makes openExchange2010Runspace connect with a null credential; otherwise
        /// password must be in the form Crypto.decrypt accepts. A cmdlet failure after the wait
        /// escapes as an exception, and the using block disposes the runspace either way.
        /// </summary>
        public void createExchange2010Mailbox(string username, string password)
        {
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), 
                "Info: Exchange: Connecting to " + currentHire.Exchange2010Server);

            // A non-blank homeMDB on the AD user, looked up by sAMAccountName, is taken as proof
            // that a mailbox already exists.
            string homeMDB = AdUtil.getUserAttrFromSamAccountName("homeMDB", currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), null);

            if (!String.IsNullOrWhiteSpace(homeMDB))
            {
                var msg = "Exchange mailbox for user: " + currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName) + " existed already. Skip Exhcange mailbox creation";
                LoggerSimple.LogWarn(msg);
                // The skip is recorded in the notification summary kept under CurrentUserName as
                // well as in the log, and the method returns before any Exchange connection is
                // made.
                notificationMessageStore.getUserStore(CurrentUserName).addSummaryMessage(msg);
                return;
            }

            // One runspace is shared by every later step, so all cmdlets run in the same remote
            // session, and it is disposed once when the block ends.
            using (var rs = openExchange2010Runspace(username, password))
            {
                bool DOEStheUSERexist = false;
                // Exchange may not yet see an account that was just created in AD, so Get-User is
                // retried up to 100 times with a 5-second sleep between tries, about 500 seconds
                // in total plus call time. If the account is never found the loop simply ends and
                // the steps below still run.
                for (int i = 0; i < 100; ++i) //check once per 5 seconds. Do the best we can
                {
                    LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Info: Exchange: Verifying Exchange can see the AD object ");
                    // The flag is passed in and returned; once true it stays true, because
                    // waitForAdUserSeenOnExchange can set it but never clears it.
                    DOEStheUSERexist = waitForAdUserSeenOnExchange(rs, DOEStheUSERexist);
                    if (DOEStheUSERexist)
                    {
                        LoggerSimple.LogInfo("Found AD user from Exchange server: " + currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName));
                        break;
                    }
                    this.reportProgress(36, "Waiting AD user to be seen on Exchange server");
                    LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName),
                        "Exchange: AD object NOT found. Sleeping for 5 seconds and will check again. ");
                    System.Threading.Thread.Sleep(5000);
                }

                // Enable-Mailbox must come first, because the archive, Set-Mailbox, CAS,
                // permission and UM cmdlets all act on the mailbox it creates; if it fails it
                // throws and none of them run.
                this.reportProgress(35, "Enabling mailbox for Exchange 2010 for user: " + currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName));
                enableExchange2010MailboxeForUser(rs);

                //set archive database
                if (!string.IsNullOrWhiteSpace(currentHire.Exchange2010ArchiveDatabase))
                {
                    // The archive is enabled only when an archive database is named; Set-Mailbox
                    // below adds the archive quotas under the same condition.
                    setExchange2010MailboxDatabase(rs);
                }

                setExchange2010MaiboxSetting(rs);
                // Runs after Set-Mailbox and writes through a DirectoryEntry rather than the
                // runspace, so it depends on currentHire.ldapPath pointing at the new user.
                setExchange2010CustomAttributes();
                //set OWA policy
                setOwaPolicy(rs);

                //grant exchange permission
                if (!string.IsNullOrWhiteSpace(currentHire.GrantFullAccessPermissionTo))
                {
                    grantExchange2010MailboxPermission(rs);
                }
                //enable exchange UM mailbox
                if (currentHire.ExchangeUM_Enabled)
                {
                    enableUMForExchange2010Mailbox(rs);
                }


            }
        }

        // the attributes are not exposed for modification in 2010 C# 
        private void setExchange2010CustomAttributes()
        {
            // A null collection means nothing is written, and only keys that begin with "msExch"
            // (a case-sensitive match) are written; other keys in CustomAttrbutes are ignored
            // here.
            if (currentHire.CustomAttrbutes != null)
            {
                // One DirectoryEntry bound to the hire's LDAP path is reused for every attribute
                // in the loop.
                var entry = new DirectoryEntry(currentHire.ldapPath);
                foreach (var attrItem in currentHire.CustomAttrbutes)
                {
                    if (attrItem.Key.StartsWith("msExch"))
                    {
                        try
                        {
                            // Add appends the value to the attribute's value list instead of
                            // replacing it. Each key is committed on its own, so a failure is
                            // logged and the loop goes on with the next key, while keys committed
                            // earlier stay written.
                            entry.Properties[attrItem.Key].Add(attrItem.Value);
                            entry.CommitChanges();
                        }
                        catch (Exception e)
                        {
                            LoggerSimple.LogError(currentHire.ldapPath, "Failed to set custom atttribute", e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs two cmdlets against the mailbox identified by UPN: Enable-UMMailbox with the
        /// settings it accepts, then, after a pause, Set-UMMailbox with the rest. An error from
        /// either one throws, so Set-UMMailbox never runs if enabling failed.
        /// </summary>
        private void enableUMForExchange2010Mailbox(Runspace runspace)
        {
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Info: Exchange: Running Enable-UMMailbox for " + currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            Command command = new Command("Enable-UMMailbox");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            command.Parameters.Add("DomainController", this.getSpecifiedDC());
            // The mailbox policy is always added, even when blank, unlike the optional values
            // below, which are skipped when null or whitespace.
            command.Parameters.Add("UMMailboxPolicy", currentHire.ExchangeUM_MailboxPolicy);
            if (!string.IsNullOrWhiteSpace(currentHire.ExchangeUM_Extensions))
            {
                command.Parameters.Add("Extensions", currentHire.ExchangeUM_Extensions);
            }

            if (!string.IsNullOrWhiteSpace(currentHire.ExchangeUM_NotifyEmail))
            {
                command.Parameters.Add("NotifyEmail", currentHire.ExchangeUM_NotifyEmail);
            }

            if (!string.IsNullOrWhiteSpace(currentHire.ExchangeUM_PilotNumber))
            {
                command.Parameters.Add("PilotNumber", currentHire.ExchangeUM_PilotNumber);
            }

            if (!string.IsNullOrWhiteSpace(currentHire.ExchangeUM_PIN))
            {
                command.Parameters.Add("PIN", currentHire.ExchangeUM_PIN);
            }

            // Exactly one of the two PINExpired branches runs, so the parameter is always sent as
            // an explicit true or false.
            if (currentHire.ExchangeUM_PINExpired)
            {
                command.Parameters.Add("PINExpired", true);
            }

            if (!currentHire.ExchangeUM_PINExpired)
            {
                command.Parameters.Add("PINExpired", false);
            }

            if (!string.IsNullOrWhiteSpace(currentHire.ExchangeUM_SIPResourceIdentifier))
            {
                command.Parameters.Add("SIPResourceIdentifier", currentHire.ExchangeUM_SIPResourceIdentifier);
            }


            Pipeline pipeline = runspace.CreatePipeline();
            pipeline.Commands.Add(command);
            // The returned results are not used; success is judged only by the pipeline's error
            // stream.
            Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
            //check pipeline error.
            if (pipeline.Error.Count > 0)
            {
                // Read returns the first object in the error stream. Only when that object is a
                // Collection<ErrorRecord> are its records joined with CRLF; otherwise the logged
                // and thrown message has an empty detail.
                object obj = pipeline.Error.Read();
                string s = "";
                if (obj is Collection<ErrorRecord>)
                {
                    foreach (var o in (Collection<ErrorRecord>)obj)
                    {
                        s += o.ToString();
                        s += "\r\n";
                    }
                }
                LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed with pipeline error: " + s);
                throw new Exception("Failed with pipeline error: " + s);
            }
            pipeline.Dispose();

            //set additional UM setting because Enable-UMMailbox does not support them
            //this must be set after waiting for few seconds
            System.Threading.Thread.Sleep(5000);

            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Info: Exchange: Running Set-UMMailbox for " + currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            // Set-UMMailbox takes the options that Enable-UMMailbox does not, and it looks up
            // Identity and DomainController the same way as the first call.
            Command command1 = new Command("Set-UMMailbox");
            command1.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            command1.Parameters.Add("DomainController", this.getSpecifiedDC());
            if (!string.IsNullOrWhiteSpace(currentHire.ExchangeUM_AirSyncNumbers))
            {
                command1.Parameters.Add("AirSyncNumbers", currentHire.ExchangeUM_AirSyncNumbers);
            }

            if (currentHire.ExchangeUM_AllowUMCallsFromNonUsers)
            {
                // Sent as a switch with no value, so it is present only when the flag is true; the
                // boolean settings further down are instead always sent as true or false.
                command1.Parameters.Add("AllowUMCallsFromNonUsers");
            }

            if (!string.IsNullOrWhiteSpace(currentHire.ExchangeUM_OperatorNumber))
            {
                command1.Parameters.Add("OperatorNumber", currentHire.ExchangeUM_OperatorNumber);
            }

            // Only the three listed enum values add UMSMSNotificationOption, each sent as its enum
            // name; any other value leaves the parameter out.
            if (currentHire.ExchangeUMSMSNotificationOption == ExchangeUM_UMSMSNotificationOption.VoiceMailAndMissedCalls)
            {
                command1.Parameters.Add("UMSMSNotificationOption", ExchangeUM_UMSMSNotificationOption.VoiceMailAndMissedCalls.ToString());
            }

            if (currentHire.ExchangeUMSMSNotificationOption == ExchangeUM_UMSMSNotificationOption.None)
            {
                command1.Parameters.Add("UMSMSNotificationOption", ExchangeUM_UMSMSNotificationOption.None.ToString());
            }

            if (currentHire.ExchangeUMSMSNotificationOption == ExchangeUM_UMSMSNotificationOption.VoiceMail)
            {
                command1.Parameters.Add("UMSMSNotificationOption", ExchangeUM_UMSMSNotificationOption.VoiceMail.ToString());
            }

            // From here on, each setting uses a pair of complementary checks, so every one is sent
            // explicitly as true or false.
            if (currentHire.ExchangeUM_AnonymousCallersCanLeaveMessages)
            {
                command1.Parameters.Add("AnonymousCallersCanLeaveMessages",true);
            }

            if (!currentHire.ExchangeUM_AnonymousCallersCanLeaveMessages)
            {
                command1.Parameters.Add("AnonymousCallersCanLeaveMessages", false);
            }

            if (currentHire.ExchangeUM_AutomaticSpeechRecognitionEnabled)
            {
                command1.Parameters.Add("AutomaticSpeechRecognitionEnabled", true);
            }

            if (!currentHire.ExchangeUM_AutomaticSpeechRecognitionEnabled)
            {
                command1.Parameters.Add("AutomaticSpeechRecognitionEnabled", false);
            }

            if (currentHire.ExchangeUM_CallAnsweringRulesEnabled)
            {
                command1.Parameters.Add("CallAnsweringRulesEnabled", true);
            }

            if (!currentHire.ExchangeUM_CallAnsweringRulesEnabled)
            {
                command1.Parameters.Add("CallAnsweringRulesEnabled", false);
            }

            if (currentHire.ExchangeUM_FaxEnabled)
            {
                command1.Parameters.Add("FaxEnabled", true);
            }

            if (!currentHire.ExchangeUM_FaxEnabled)
            {
                command1.Parameters.Add("FaxEnabled", false);
            }

            if (currentHire.ExchangeUM_MissedCallNotificationEnabled)
            {
                command1.Parameters.Add("MissedCallNotificationEnabled", true);
            }

            if (!currentHire.ExchangeUM_MissedCallNotificationEnabled)
            {
                command1.Parameters.Add("MissedCallNotificationEnabled", false);
            }

            if (currentHire.ExchangeUM_PinlessAccessToVoiceMailEnabled)
            {
                command1.Parameters.Add("PinlessAccessToVoiceMailEnabled", true);
            }

            if (!currentHire.ExchangeUM_PinlessAccessToVoiceMailEnabled)
            {
                command1.Parameters.Add("PinlessAccessToVoiceMailEnabled", false);
            }

            if (currentHire.ExchangeUM_PlayOnPhoneEnabled)
            {
                command1.Parameters.Add("PlayOnPhoneEnabled", true);
            }

            if (!currentHire.ExchangeUM_PlayOnPhoneEnabled)
            {
                command1.Parameters.Add("PlayOnPhoneEnabled", false);
            }

            if (currentHire.ExchangeUM_SubscriberAccessEnabled)
            {
                command1.Parameters.Add("SubscriberAccessEnabled", true);
            }

            if (!currentHire.ExchangeUM_SubscriberAccessEnabled)
            {
                command1.Parameters.Add("SubscriberAccessEnabled", false);
            }

            if (currentHire.ExchangeUM_TUIAccessToCalendarEnabled)
            {
                command1.Parameters.Add("TUIAccessToCalendarEnabled", true);
            }

            if (!currentHire.ExchangeUM_TUIAccessToCalendarEnabled)
            {
                command1.Parameters.Add("TUIAccessToCalendarEnabled", false);
            }

            Pipeline pipeline1 = runspace.CreatePipeline();
            pipeline1.Commands.Add(command1);
            // Checked and reported in the same way as the Enable-UMMailbox call above.
            Collection<PSObject> results1 = AdUtil.invokePipeLine(pipeline1);
            //check pipeline error.
            if (pipeline1.Error.Count > 0)
            {
                object obj = pipeline1.Error.Read();
                string s = "";
                if (obj is Collection<ErrorRecord>)
                {
                    foreach (var o in (Collection<ErrorRecord>)obj)
                    {
                        s += o.ToString();
                        s += "\r\n";
                    }
                }
                LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed with pipeline error: " + s);
                throw new Exception("Failed with pipeline error: " + s);
            }
            pipeline1.Dispose();
        }

        /// <summary>
        /// Gives the account named in GrantFullAccessPermissionTo full access to the new mailbox,
        /// identified by UPN. The caller runs this only when that name is set, and AutoMapping is
        /// always sent as an explicit true or false taken from AutoMapiing.
        /// </summary>
        private void grantExchange2010MailboxPermission(Runspace runspace)
        {
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Exchange: Running Add-MailboxPermission for " + currentHire.GrantFullAccessPermissionTo);
            Command command = new Command("Add-MailboxPermission");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            command.Parameters.Add("DomainController", this.getSpecifiedDC());
            command.Parameters.Add("User", currentHire.GrantFullAccessPermissionTo);
            command.Parameters.Add("AccessRights", "fullaccess");
            command.Parameters.Add("AutoMapping", currentHire.AutoMapiing ? true : false);

            Pipeline pipeline = runspace.CreatePipeline();
            pipeline.Commands.Add(command);
            Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
            //check pipeline error.
            if (pipeline.Error.Count > 0)
            {
                object obj = pipeline.Error.Read();
                string s = "";
                if (obj is Collection<ErrorRecord>)
                {
                    foreach (var o in (Collection<ErrorRecord>)obj)
                    {
                        s += o.ToString();
                        s += "\r\n";
                    }
                }
                LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed with pipeline error: " + s);
                throw new Exception("Failed with pipeline error: " + s);
            }
            pipeline.Dispose();
        }

        private void setOwaPolicy(Runspace runspace)
        {
            // With no OWA policy there is no Set-CASMailbox call and no progress report at all.
            if (String.IsNullOrWhiteSpace(currentHire.Exchange2010OWAPolicy))
            {
                return;
            }

            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Exchange: Set OWA policy. Running Set-CASMailbox ");
            Command command = new Command("Set-CASMailbox");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            command.Parameters.Add("OwaMailboxPolicy", currentHire.Exchange2010OWAPolicy);
            // Unlike the other steps, the domain controller here comes from
            // EnvironmentConfig_AD_DC, and the parameter is left out when that value is blank.
            if (!String.IsNullOrWhiteSpace(currentHire.EnvironmentConfig_AD_DC))
            {
                command.Parameters.Add("DomainController", currentHire.EnvironmentConfig_AD_DC);
            }

            // The using block disposes the pipeline even when the error check below throws.
            using (Pipeline pipeline = runspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                this.reportProgress(30, "Trying to set CASMailbox attributes");
                Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                //check pipeline error.
                if (pipeline.Error.Count > 0)
                {
                    object obj = pipeline.Error.Read();
                    string s1 = "";
                    if (obj is Collection<ErrorRecord>)
                    {
                        foreach (var o in (Collection<ErrorRecord>)obj)
                        {
                            s1 += o.ToString();
                            s1 += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed with pipeline error: " + s1);
                    this.reportProgress(30, "Failed to set CASMailbox attributes: " + s1);
                    throw new Exception("Failed with pipeline error: " + s1);
                }
            }
        }
        /// <summary>
        /// Builds a single Set-Mailbox call from every non-blank hire setting, so a blank field
        /// leaves that mailbox property as Enable-Mailbox left it. Because everything is sent in
        /// one call, an error from it throws and skips the CAS, permission and UM steps.
        /// </summary>
        private void setExchange2010MaiboxSetting(Runspace runspace)
        {
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Exchange: Running Set-Mailbox ");
            Command command = new Command("Set-Mailbox");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            command.Parameters.Add("DomainController", this.getSpecifiedDC());
            if (currentHire.HiddenfromGAL)
            {
                // The value is sent as 1 or 0 rather than as a bool.
                command.Parameters.Add("HiddenFromAddressListsEnabled", 1);
            }
            else
            {
                command.Parameters.Add("HiddenFromAddressListsEnabled", 0);
            }
            this.reportProgress(30, "Set mailbox enabled flag to:" + currentHire.HiddenfromGAL.ToString());

            if (!string.IsNullOrWhiteSpace(currentHire.Exchange2010ManagedFolderPolicy))
            {
                command.Parameters.Add("ManagedFoldermailboxPolicy", currentHire.Exchange2010ManagedFolderPolicy);
                // Whenever a managed folder policy is given, the policy name is paired with this
                // valueless switch.
                command.Parameters.Add("ManagedFoldermailboxPolicyallowed");
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute1))
            {
                command.Parameters.Add("CustomAttribute1", currentHire.CustomAttribute1);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute2))
            {
                command.Parameters.Add("CustomAttribute2", currentHire.CustomAttribute2);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute3))
            {
                command.Parameters.Add("CustomAttribute3", currentHire.CustomAttribute3);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute4))
            {
                command.Parameters.Add("CustomAttribute4", currentHire.CustomAttribute4);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute5))
            {
                command.Parameters.Add("CustomAttribute5", currentHire.CustomAttribute5);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute6))
            {
                command.Parameters.Add("CustomAttribute6", currentHire.CustomAttribute6);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute7))
            {
                command.Parameters.Add("CustomAttribute7", currentHire.CustomAttribute7);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute8))
            {
                command.Parameters.Add("CustomAttribute8", currentHire.CustomAttribute8);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute9))
            {
                command.Parameters.Add("CustomAttribute9", currentHire.CustomAttribute9);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute10))
            {
                command.Parameters.Add("CustomAttribute10", currentHire.CustomAttribute10);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute11))
            {
                command.Parameters.Add("CustomAttribute11", currentHire.CustomAttribute11);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute12))
            {
                command.Parameters.Add("CustomAttribute12", currentHire.CustomAttribute12);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute13))
            {
                command.Parameters.Add("CustomAttribute13", currentHire.CustomAttribute13);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute14))
            {
                command.Parameters.Add("CustomAttribute14", currentHire.CustomAttribute14);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.CustomAttribute15))
            {
                command.Parameters.Add("CustomAttribute15", currentHire.CustomAttribute15);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.ForwardTo))
            {
                command.Parameters.Add("ForwardingAddress", currentHire.ForwardTo);
                // DeliverToMailboxAndForward is considered only when a forwarding address is set;
                // otherwise DeliverMessagetobothforwarding is ignored.
                if (currentHire.DeliverMessagetobothforwarding)
                {
                    command.Parameters.Add("DeliverToMailboxAndForward", 1);
                }


            }

            if (!String.IsNullOrWhiteSpace(currentHire.PrimarySMTPAddress))
            {
                command.Parameters.Add("PrimarySmtpAddress", currentHire.PrimarySMTPAddress);
                // Whenever an explicit primary address is sent, the email address policy is turned
                // off for this mailbox as well.
                command.Parameters.Add("EmailAddressPolicyEnabled", 0);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.GrantSendAsPermissionTo))
            {
                // The value held in GrantSendAsPermissionTo is passed as GrantSendOnBehalfTo.
                command.Parameters.Add("GrantSendOnBehalfTo", currentHire.GrantSendAsPermissionTo);
            }

            //Quotas
            if (!String.IsNullOrWhiteSpace(currentHire.ExchangeArchiveQuota) && !String.IsNullOrWhiteSpace(currentHire.Exchange2010ArchiveDatabase))
            {
                // Quota fields hold a bare number of megabytes and get "MB" appended, so "2048" is
                // sent as "2048MB". Archive quotas are sent only when an archive database is
                // configured, the same condition under which setExchange2010MailboxDatabase runs.
                string quota = currentHire.ExchangeArchiveQuota + "MB";
                command.Parameters.Add("ArchiveQuota", quota);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.ExchangeArchiveWarningQuota) && !String.IsNullOrWhiteSpace(currentHire.Exchange2010ArchiveDatabase))
            {
                string quota = currentHire.ExchangeArchiveWarningQuota + "MB";
                command.Parameters.Add("ArchiveWarningQuota", quota);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.IssueWarningAt))
            {
                string quota = currentHire.IssueWarningAt + "MB";
                command.Parameters.Add("IssueWarningQuota", quota);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.ProhibitSendAt))
            {
                string quota = currentHire.ProhibitSendAt + "MB";
                command.Parameters.Add("ProhibitSendQuota", quota);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.ProhibitSendandReceiveAt))
            {
                string quota = currentHire.ProhibitSendandReceiveAt + "MB";
                command.Parameters.Add("ProhibitSendReceiveQuota", quota);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.IssueWarningAt) ||
                !String.IsNullOrWhiteSpace(currentHire.ProhibitSendAt) ||
                !String.IsNullOrWhiteSpace(currentHire.ProhibitSendandReceiveAt))
            {
                // If any of the three mailbox quotas is set, database quota defaults are turned
                // off so the per-mailbox values take effect; archive quotas alone do not trigger
                // this.
                command.Parameters.Add("UseDatabaseQuotaDefaults", false);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.Keepdeleteditemsfor))
            {
                // Passed through unchanged, so Keepdeleteditemsfor must already be in a form that
                // Set-Mailbox accepts.
                command.Parameters.Add("RetainDeletedItemsFor", currentHire.Keepdeleteditemsfor);
            }

            // Like the policy below, this is a name passed as given and added only when non-blank.
            if (!string.IsNullOrWhiteSpace(currentHire.Exchange2010RetentionPolicy))
            {
                command.Parameters.Add("RetentionPolicy", currentHire.Exchange2010RetentionPolicy);
            }

            if (!String.IsNullOrWhiteSpace(currentHire.Exchange2010AddressBookPolicy))
            {
                command.Parameters.Add("AddressBookPolicy", currentHire.Exchange2010AddressBookPolicy);
            }

            using (Pipeline pipeline = runspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                this.reportProgress(30, "Trying to set Mailbox attributes");
                Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                //check pipeline error.
                if (pipeline.Error.Count > 0)
                {
                    object obj = pipeline.Error.Read();
                    string s1 = "";
                    if (obj is Collection<ErrorRecord>)
                    {
                        foreach (var o in (Collection<ErrorRecord>)obj)
                        {
                            s1 += o.ToString();
                            s1 += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed with pipeline error: " + s1);
                    this.reportProgress(30, "Failed to set Mailbox attributes: " + s1);
                    throw new Exception("Failed with pipeline error: " + s1);
                }
            }
        }

        /// <summary>
        /// Despite its name, this enables the archive: it reruns Enable-Mailbox with the Archive
        /// switch and the archive database, and it identifies the user by sAMAccountName rather
        /// than by UPN.
        /// </summary>
        private void setExchange2010MailboxDatabase(Runspace runspace)
        {

            this.reportProgress(30, "Trying to set ArchiveDatabase to: " + currentHire.Exchange2010ArchiveDatabase);
            Command command = new Command("Enable-Mailbox");
            command.Parameters.Add("DomainController", this.getSpecifiedDC());
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName));
            // Archive is a switch with no value; together with ArchiveDatabase it asks for an
            // archive mailbox in the named database.
            command.Parameters.Add("Archive");
            command.Parameters.Add("ArchiveDatabase", currentHire.Exchange2010ArchiveDatabase);
            Pipeline pipeline = runspace.CreatePipeline();
            pipeline.Commands.Add(command);
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Exchange: Running Enable-Mailbox -Archive ");
            Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
            //check pipeline error.
            if (pipeline.Error.Count > 0)
            {
                object obj = pipeline.Error.Read();
                string s1 = "";
                if (obj is Collection<ErrorRecord>)
                {
                    foreach (var o in (Collection<ErrorRecord>)obj)
                    {
                        s1 += o.ToString();
                        s1 += "\r\n";
                    }
                }
                LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed with pipeline error: " + s1);
                this.reportProgress(30, "Failed to set ArchiveDatabase: " + s1);
                throw new Exception("Failed with pipeline error: " + s1);
            }

            pipeline.Dispose();

        }
        /// <summary>
        /// Creates the primary mailbox for the UPN, with the sAMAccountName as its alias. The
        /// database and ActiveSync policy are passed only when they are set.
        /// </summary>
        private void enableExchange2010MailboxeForUser(Runspace runspace)
        {
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Exchange: Enabling mailbox ");
            Command command = new Command("Enable-Mailbox");
            command.Parameters.Add("DomainController", this.getSpecifiedDC());
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            command.Parameters.Add("Alias", currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName));

            if (!String.IsNullOrWhiteSpace(currentHire.Exchange2010MailboxDatabase))
            {
                command.Parameters.Add("Database", currentHire.Exchange2010MailboxDatabase);
            }
            if (!String.IsNullOrWhiteSpace(currentHire.Exchange2010ActiveSyncPolicy))
            {
                command.Parameters.Add("ActiveSyncmailboxpolicy", currentHire.Exchange2010ActiveSyncPolicy);
            }

            try
            {
                Pipeline pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(command);
                Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
                //check pipeline error.
                if (pipeline.Error.Count > 0)
                {
                    object obj = pipeline.Error.Read();
                    // Here the detail starts with the error object's own text, and each record is
                    // appended after a CRLF, so the message has content even when the object is
                    // not a collection.
                    string s = obj.ToString();
                    if (obj is Collection<ErrorRecord>)
                    {
                        foreach (var o in (Collection<ErrorRecord>)obj)
                        {
                            s += "\r\n";
                            s += o.ToString();
                        }
                    }
                    LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed with pipeline error: " + s);
                    throw new Exception("Failed with pipeline error: " + s);
                }
                pipeline.Dispose();
            }
            catch (Exception e)
            {
                // Logs any failure, including the one thrown just above, then rethrows it with
                // throw; so the caller gets the original exception and stack trace.
                LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to enable mailbox", e);
                throw;
            }
        }

        /// <summary>
        /// Makes one Get-User probe by sAMAccountName, and any returned object counts as found.
        /// When nothing comes back, the incoming flag is returned unchanged, so the result is true
        /// if either the earlier value or this probe is true. A call that returns no objects reads
        /// as not found.
        /// </summary>
        private bool waitForAdUserSeenOnExchange(Runspace runspace, bool DOEStheUSERexist_Exchange)
        {
            Command command2 = new Command("Get-User");
            command2.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName));
            command2.Parameters.Add("DomainController", this.getSpecifiedDC());

            Pipeline pipeline = runspace.CreatePipeline();
            pipeline.Commands.Add(command2);
            Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);
            if (results.Count != 0)
            {
                DOEStheUSERexist_Exchange = true;
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Exchange: AD object found ");
            }
            return DOEStheUSERexist_Exchange;
        }

        /// <summary>
        /// Builds the remote PowerShell connection used by createExchange2010Mailbox and opens it
        /// before returning; the caller owns the runspace and disposes it.
        /// </summary>
        private Runspace openExchange2010Runspace(string usernama, string password)
        {
            PSCredential credential = null;
            var server = currentHire.Exchange2010Server;
            if (usernama != null)
            {
                // PSCredential takes a SecureString, so the decrypted password is copied into one
                // character by character; with a null username no credential is built and null is
                // passed instead.
                var secStr = new SecureString();
                var pass = Crypto.decrypt(password);
                foreach (var c in pass.ToCharArray())
                {
                    secStr.AppendChar(c);
                }
                credential = new PSCredential(usernama, secStr);
            }
            this.reportProgress(30, "Trying to creat runspace on : " + server);
            //WinRM 
            var connectionInfo = new WSManConnectionInfo(new Uri("http://" + server + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
            // Authentication is Kerberos, and the three Skip flags turn off the certificate
            // authority, name and revocation checks for this connection.
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
            connectionInfo.SkipCACheck = true;
            connectionInfo.SkipCNCheck = true;
            connectionInfo.SkipRevocationCheck = true;
            var runspace = RunspaceFactory.CreateRunspace(connectionInfo);

            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Exchange: Opening connection");
            // Open throws if the session cannot be set up, before any cmdlet has run.
            runspace.Open();
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Exchange: Connection open. ");
            return runspace;
        }

        /// <summary>
        /// Writes the mailbox's WindowsEmailAddress and EmailAddresses to the user summary. It
        /// opens its own connection with a null credential, independent of the credentials given to
        /// createExchange2010Mailbox.
        /// </summary>
        public void generateUserSummaryExchange()
        {
            PSCredential credential = null;
            var server = currentHire.Exchange2010Server;
            var connectionInfo = new WSManConnectionInfo(new Uri("http://" + server + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
            connectionInfo.SkipCACheck = true;
            connectionInfo.SkipCNCheck = true;
            connectionInfo.SkipRevocationCheck = true;
            var runspace = RunspaceFactory.CreateRunspace(connectionInfo);
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Info: Exchange: Opening connection");
            runspace.Open();
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Info: Exchange: Connection open. ");

            // Looks the mailbox up by UPN, the same identity that Enable-Mailbox was given.
            Command command2 = new Command("Get-Mailbox");
            command2.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.userPrincipalName));
            command2.Parameters.Add("DomainController", this.getSpecifiedDC());
            Pipeline pipeline = runspace.CreatePipeline();
            pipeline.Commands.Add(command2);
            Collection<PSObject> results = AdUtil.invokePipeLine(pipeline);

            if (results != null)
            {
                // Every returned mailbox is written out as two summary lines.
                foreach (var r in results)
                {
                    UserSummaryLogger.Log("WindowsEmailAddress: " + r.Properties["WindowsEmailAddress"].Value.ToString());
                    UserSummaryLogger.Log("EmailAddresses: " + r.Properties["EmailAddresses"].Value.ToString());
                }
            }

            // An empty result is logged as an error but does not throw, so a missing mailbox does
            // not stop the caller.
            if (results.Count == 0)
            {
                LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Error: Exchange: Cannot find user in Exchange for User summary generation ");
            }
            pipeline.Dispose();
            runspace.Close();
            
        }

        /// <summary>
        /// Static and independent of currentHire, taking all its inputs as parameters. It runs
        /// Enable-RemoteMailbox for upn with the given remote routing address over its own
        /// connection opened with a null credential, and it adds domainController only when that
        /// value is non-empty.
        /// </summary>
        internal static void runEnableRemoteMailbox(string serverName, string domainController, string upn, string remoteAddress)
        {


            try
            {
                PSCredential credential = null;
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + serverName + "/PowerShell"),
                               "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                               credential);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                connectionInfo.SkipCACheck = true;
                connectionInfo.SkipCNCheck = true;
                connectionInfo.SkipRevocationCheck = true;

                LoggerSimple.LogDebug("Connecting to remote server: " + serverName);
                using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
                {
                    runspace.Open();
                    Command exchangeCommand = new Command("Enable-RemoteMailbox");
                    exchangeCommand.Parameters.Add("Identity", upn);
                    exchangeCommand.Parameters.Add("RemoteRoutingAddress", remoteAddress);
                    if (!string.IsNullOrEmpty(domainController))
                    {
                        exchangeCommand.Parameters.Add("DomainController", domainController);
                    }



                    Pipeline exchangePipeline = runspace.CreatePipeline();
                    exchangePipeline.Commands.Add(exchangeCommand);
                    Collection<PSObject> results = AdUtil.invokePipeLine(exchangePipeline);
                    //check pipeline error.
                    if (exchangePipeline.Error.Count > 0)
                    {
                        // Same error handling as the other steps, except that an error object
                        // which is not a collection is appended by its own text, so the message
                        // always has detail.
                        object obj = exchangePipeline.Error.Read();
                        string s = "";
                        if (obj is Collection<ErrorRecord>)
                        {
                            foreach (var o in (Collection<ErrorRecord>)obj)
                            {
                                s += o.ToString();
                                s += "\r\n";
                            }
                        }
                        else
                        {
                            s += obj.ToString();
                        }

                        LoggerSimple.LogError(upn, "Failed to run  enable-remotemailbox with pipeline error: " + s);
                        throw new Exception("Failed to run  enable-remotemailbox with pipeline error: " + s);
                    }
                }
            }
            catch (Exception e)
            {
                // Logs every failure, including a connection error from Open and the pipeline
                // error thrown above, then rethrows it unchanged.
                LoggerSimple.LogError(upn, "Failed to run Enable-RemoteMailbox:", e);
                throw;
            }


        }

    }
}
