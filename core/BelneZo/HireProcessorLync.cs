/*
 * Enables a newly hired directory user on a communications server through Cs cmdlets run in a
 * remote PowerShell WSMan runspace. createLyncAccount polls Get-CsAdUser until the server sees the
 * directory object or about twenty passes go by. It returns early if Get-CsUser already finds the
 * account; otherwise it runs Enable-CSUser and the telephony, line and policy commands whose
 * fields on currentHire are non-blank. Commands identify the user by the hire's mail attribute
 * and, except Set-CsClientPin, target the domain controller from getSpecifiedDC. Each enable, set
 * and grant helper logs and throws on a pipeline error, stopping later steps.
 * generateUserSummaryLync logs the account's SIP address and line URI.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using ProgressHandler = SelvaTor.HireProgressHandler;
using SelvaTor;

namespace BelneZo
{
    /// <summary>
    /// Holds per-hire state for one provisioning run. The runspace is not stored in a field: each
    /// public method opens its own and passes it to every private helper, so the helpers only ever
    /// run inside createLyncAccount or generateUserSummaryLync.
    /// </summary>
    public class HireProcessorLync : AbstractAdProcessor
    {
        /// <summary>
        /// Key written into every log line. It is assigned only at the start of createLyncAccount,
        /// so generateUserSummaryLync logs with the value left by an earlier createLyncAccount call
        /// on this instance, or with null if none ran.
        /// </summary>
        string samAccountName;


        /// <summary>
        /// Passes hireData to the base and also stores it, the progress handler and the
        /// notification store in members not declared in this class; currentHire is where every
        /// helper reads its settings.
        /// </summary>
        public HireProcessorLync(HireDataAd hireData, ProgressHandler updateHandler, NotificationMessageStore notificationMessageStore)
            : base(hireData)
        {
            currentHire = hireData;
            this.ProgressHandler = updateHandler;
            this.notificationMessageStore = notificationMessageStore;
        }

        /// <summary>
        /// Runs the whole provisioning sequence in one runspace. The directory wait comes first so
        /// that Enable-CSUser runs against an object Get-CsAdUser can already see, and every
        /// telephony and policy step follows Enable-CSUser because they change the enabled account.
        /// An exception from opening the runspace or from any helper propagates to the caller,
        /// after the using block has disposed the runspace.
        /// </summary>
        public void createLyncAccount()
        {
            // Read before anything else so that the connection messages and every helper's log
            // lines carry the account name.
            samAccountName = currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName);

            LoggerSimple.LogInfo(samAccountName, "Info: Lync 2010: Connecting to " + currentHire.LyncFEserver);
            // The using block disposes the runspace on every exit: normal completion, the early
            // return when the account already exists, and exceptions thrown by helpers.
            using (Runspace lyncrunspace = openLyncRunSpace())
            {
                LoggerSimple.LogInfo(samAccountName, "Info: Lync 2010: Connection opened to " + currentHire.LyncFEserver);

                // Wait loop: each pass queries Get-CsAdUser, and returned rows set the flag
                // through ref and break out. Only a thrown query waits six seconds before the next
                // pass. On pass 21 the flag is set before the query, so that pass is the last
                // whatever happens. If passes 1 to 21 all throw, the loop sleeps 21 times, about
                // 126 seconds, and then proceeds without the object.
                Boolean DOEStheUSERexist_Lync = false;
                int number = 0;
                do
                {
                    base.reportProgress(55, "Check and wait for LynC user's AD account is created for new AD user");
                    number++;
                    if (number > 20)
                    {
                        DOEStheUSERexist_Lync = true;
                        LoggerSimple.LogInfo(samAccountName, "Info: Lync 2010: AD Object not found, Timeout expired. Proceeding anyway");
                    }
                    try
                    {
                        Collection<PSObject> collpso = getCsUserExit(lyncrunspace, ref DOEStheUSERexist_Lync); // Calling the "Get-CsAdUser" part of the script
                        // Count > 0 is the same test getCsUserExit uses to set the flag, so the
                        // break and the loop condition agree.
                        if (collpso.Count > 0)
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        LoggerSimple.LogInfo(samAccountName, "Info: Lync 2010: AD Object NOT found. Sleeping for 6 seconds and will check again");
                        System.Threading.Thread.Sleep(6000);
                    }
                } while (!DOEStheUSERexist_Lync);

                // Existing-account check by mail: any returned row means the account is already
                // enabled, and the method returns without touching it, so a rerun applies no
                // policy or telephony setting. An exception from the lookup is ignored and
                // creation continues.
                try
                {
                    Collection<PSObject> result_collection = getCsUserData(lyncrunspace, currentHire.getAdPropertyAsString(AdUserProperty.mail));
                    if (result_collection.Count > 0)
                    {
                        base.reportProgress(55, "LynC user existed already, skip Lync account creation:" + samAccountName);
                        return;
                    }
                }
                catch
                {
                }
                // Proceed with the creation of the user for Lync 2010 FE and/or Mediation Server
                createCsUser(lyncrunspace);
                // Progress moves to 60 here, but each later helper reports 55 again, so the
                // reported value drops back after creation.
                base.reportProgress(60, "Created Lync user");
                // The four telephony helpers compare LyncTelephony with exact, distinct strings
                // ("Audio/Video Disabled", "PC-to-PC Only", "Enterprise Voice" or "Remote Call
                // Control", "Remote Call Control Only"), so at most one of them issues a command.
                // Any other non-blank value only produces the progress message.
                if (!String.IsNullOrWhiteSpace(currentHire.LyncTelephony))
                {
                    base.reportProgress(55, "Setting Lync user telephony attributes");


                    // Call strategy function to set all Lync attributes after creating the actual user
                    setCsUserAudioVideoDisabled(lyncrunspace);
                    setCsUserPcToPc(lyncrunspace);
                    serCsUserEnterpriseVoiceEnabled(lyncrunspace);
                    setCsUserRemoteCallOnly(lyncrunspace);
                }

                // Set user attributes
                if (!String.IsNullOrWhiteSpace(currentHire.LineURI) || (!String.IsNullOrWhiteSpace(currentHire.LineServerURI)) || (!String.IsNullOrWhiteSpace(currentHire.PrivateLine)))
                {
                    setCsUserLineUri(lyncrunspace);
                }

                // Each policy below is granted only when its field is non-blank, in this fixed
                // order. A throw from one leaves the earlier grants in place and skips the rest,
                // including the PIN.
                if (!String.IsNullOrWhiteSpace(currentHire.ConferencingPolicy))
                {
                    setCsUserConferencingPolicy(lyncrunspace);
                }

                if (!String.IsNullOrWhiteSpace(currentHire.ExternalAccessPolicy))
                {
                    setCsUserExternalAccessPolicy(lyncrunspace);
                }

                if (!String.IsNullOrWhiteSpace(currentHire.ArchivingPolicy))
                {
                    setCsUserArchivePolicy(lyncrunspace);
                }

                if (!String.IsNullOrWhiteSpace(currentHire.ClientVersionPolicy))
                {
                    setCsUserClientVersionPolicy(lyncrunspace);
                }

                if (!String.IsNullOrWhiteSpace(currentHire.PINPolicy))
                {
                    setCsUserPinPolicy(lyncrunspace);
                }
                if (!String.IsNullOrWhiteSpace(currentHire.LocationPolicy))
                {
                    setCsUserLocationPOlicy(lyncrunspace);
                }
                if (!String.IsNullOrWhiteSpace(currentHire.ClientPolicy))
                {
                    setCsUserClientPolicy(lyncrunspace);
                }
                if (!String.IsNullOrWhiteSpace(currentHire.DialPlan))
                {
                    grantCsUserDialPLan(lyncrunspace);
                }
                if (!String.IsNullOrWhiteSpace(currentHire.VoicePolicy))
                {
                    grantCsUserVoicePolicy(lyncrunspace);
                }

                // The PIN is set last. setCsClientPin retries while the server reports a "homed"
                // error, which can add about 40 seconds of waiting.
                if (!String.IsNullOrWhiteSpace(currentHire.CustomPIN))
                {
                    setCsClientPin(lyncrunspace);
                }
            }
        }

        /// <summary>
        /// Grants the hire's VoicePolicy through Grant-CsVoicePolicy, identified by mail on the
        /// chosen domain controller. The error handling below is repeated, with its own progress
        /// text, in most helpers of this class.
        /// </summary>
        private void grantCsUserVoicePolicy(Runspace lyncrunspace)
        {
            // grant-CsVoicePolicy -Identity $ad_username -DomainController $domainController -PolicyName $voice_policy 
            Command command = new Command("Grant-CsVoicePolicy");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());

            base.reportProgress(55, "Setting Lync user voice policy");
            command.Parameters.Add("PolicyName", currentHire.VoicePolicy);

            Pipeline pipeline = lyncrunspace.CreatePipeline();
            pipeline.Commands.Add(command);
            // Only the error stream decides the outcome; the rows returned by
            // AdUtil.invokePipeLine are not used here.
            AdUtil.invokePipeLine(pipeline);
            // Error.Read takes one item from the error stream. Only when that item is a
            // Collection<ErrorRecord> are its records joined, each followed by CRLF, into
            // error_msg. Any other item type leaves error_msg empty, so the log, the progress text
            // and the exception carry only their fixed prefixes. The throw ends
            // createLyncAccount's sequence.
            if (pipeline.Error.Count > 0)
            {
                object error_obj = pipeline.Error.Read();
                String error_msg = "";
                if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                {
                    foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                    {
                        error_msg += er;
                        error_msg += "\r\n";
                    }
                }
                LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                base.reportProgress(55, "Failed to set Lync user voice policy: " + error_msg);
                throw new Exception("Failed with pipeline error: " + error_msg);
            }
            pipeline.Dispose();
        }

        /// <summary>
        /// Grants the DialPlan by mail on the chosen domain controller. The using block disposes
        /// the pipeline both after success and when the error branch throws.
        /// </summary>
        private void grantCsUserDialPLan(Runspace lyncrunspace)
        {
            // grant-CsDialPlan -Identity $ad_username -DomainController $domainController -PolicyName $dial_plan 
            Command command = new Command("Grant-CsDialPlan");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());

            base.reportProgress(55, "Setting Lync user dial plan policy");
            command.Parameters.Add("PolicyName", currentHire.DialPlan);

            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user dial plan policy: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Grants ClientPolicy with the same identity, domain controller and error handling as the
        /// other grant helpers.
        /// </summary>
        private void setCsUserClientPolicy(Runspace lyncrunspace)
        {
            // grant-CsClientPolicy -Identity $ad_username -DomainController $domainController -PolicyName $client_policy 
            Command command = new Command("Grant-CsClientPolicy");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());

            base.reportProgress(55, "Setting Lync user client policy");
            command.Parameters.Add("PolicyName", currentHire.ClientPolicy);

            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user client policy: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Grants LocationPolicy with the same identity, domain controller and error handling as
        /// the other grant helpers.
        /// </summary>
        private void setCsUserLocationPOlicy(Runspace lyncrunspace)
        {
            // grant-CsLocationPolicy -Identity $ad_username -DomainController $domainController -PolicyName $location_policy 
            Command command = new Command("Grant-CsLocationPolicy");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());

            base.reportProgress(55, "Setting Lync user location policy");
            command.Parameters.Add("PolicyName", currentHire.LocationPolicy);

            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user location policy: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Sets the hire's CustomPIN and, unlike the grant helpers, passes no DomainController. The
        /// first failed run starts the retry loop whatever its message, and that first message is
        /// never reported: only the error from the last retry decides whether the method throws.
        /// Worst case is twenty retries at two seconds each, about 40 seconds, after which the
        /// homed error is thrown.
        /// </summary>
        private void setCsClientPin(Runspace lyncrunspace)
        {
            //set-csclientpin -Identity $ad_username  -Pin $custom_pin 
            Command command = new Command("Set-CsClientPin");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("Pin", currentHire.CustomPIN);

            base.reportProgress(55, "Setting Lync user PIN");

            Pipeline pipeline = lyncrunspace.CreatePipeline();
            pipeline.Commands.Add(command);
            AdUtil.invokePipeLine(pipeline);
            string error_msg = string.Empty;
            if (pipeline.Error.Count > 0)
            {
                // An error item here is cast straight to ErrorRecord, and only its
                // Exception.Message is used, instead of a joined collection of records as in the
                // other helpers.
                ErrorRecord error_first = (ErrorRecord)pipeline.Error.Read();

                // This retries every two seconds while the error message contains "homed", for up
                // to 20 attempts; after that the homed error is thrown below. Any other error ends
                // the loop and is thrown below. A clean run clears the record and exits.
                int attempts = 0;
                do
                {
                    attempts++;
                    // Each attempt gets a fresh pipeline because a PowerShell pipeline can be
                    // invoked only once. The same Command object, with its Identity and Pin
                    // parameters, is reused.
                    pipeline = lyncrunspace.CreatePipeline();
                    pipeline.Commands.Add(command);
                    // The two-second pause comes before every retry, including the first, so the
                    // server has time between attempts.
                    Thread.Sleep(2000);
                    AdUtil.invokePipeLine(pipeline);
                    if (pipeline.Error.Count > 0)
                    {
                        error_first = (ErrorRecord)pipeline.Error.Read();
                        if (error_first.Exception.Message.Contains("homed") && attempts < 20)
                        {
                            continue;
                        }
                        error_msg = error_first.Exception.Message;
                        break;
                    }
                    // Clearing the record marks success: the loop condition then fails and
                    // error_msg stays empty, so nothing is thrown.
                    error_first = null;
                } while (error_first != null && error_first.Exception.Message.Contains("homed"));
            }
            if (!String.IsNullOrEmpty(error_msg))
            {
                LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                base.reportProgress(55, "Failed to set Lync user PIN: " + error_msg);
                throw new Exception("Failed with pipeline error: " + error_msg);
            }
        }

        /// <summary>
        /// Grants PINPolicy by mail on the chosen domain controller. It runs before setCsClientPin
        /// in createLyncAccount, so a failure here means the custom PIN is never set.
        /// </summary>
        private void setCsUserPinPolicy(Runspace lyncrunspace)
        {
            // grant-CsPinPolicy -Identity $ad_username -DomainController $domainController -PolicyName $pin_policy
            Command command = new Command("Grant-CsPinPolicy");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());

            base.reportProgress(55, "Setting Lync user pin policy");
            command.Parameters.Add("PolicyName", currentHire.PINPolicy);

            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user pin policy: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Grants ClientVersionPolicy with the same identity, domain controller and error handling
        /// as the other grant helpers.
        /// </summary>
        private void setCsUserClientVersionPolicy(Runspace lyncrunspace)
        {
            // grant-csclientversionpolicy -Identity $ad_username -DomainController $domainController -PolicyName $clientversion_policy
            Command command = new Command("Grant-CsClientVersionPolicy");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());

            base.reportProgress(55, "Setting Lync user client version policy");
            command.Parameters.Add("PolicyName", currentHire.ClientVersionPolicy);

            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user client version policy: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Grants ArchivingPolicy after a fixed two-second pause that blocks the calling thread.
        /// The conferencing and external access helpers pause the same way, so a hire with all
        /// three policies waits six seconds in total.
        /// </summary>
        private void setCsUserArchivePolicy(Runspace lyncrunspace)
        {
            Thread.Sleep(2000);
            // grant-csarchivingpolicy -Identity $ad_username -DomainController $domainController -PolicyName $archiving_policy
            Command command = new Command("Grant-CsArchivingPolicy");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());

            base.reportProgress(55, "Setting Lync user archive policy");
            command.Parameters.Add("PolicyName", currentHire.ArchivingPolicy);

            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user archive policy: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Grants ExternalAccessPolicy after the same two-second pause. Its parameters are added
        /// before the progress report, which does not change the command that runs.
        /// </summary>
        private void setCsUserExternalAccessPolicy(Runspace lyncrunspace)
        {
            Thread.Sleep(2000);
            // Grant-CSExternalAccessPolicy -Identity $ad_username -DomainController $domainController -PolicyName $ext_access_policy
            Command command = new Command("Grant-CSExternalAccessPolicy");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());
            command.Parameters.Add("PolicyName", currentHire.ExternalAccessPolicy);

            base.reportProgress(55, "Setting Lync user external access policy");

            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user external access policy: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Grants ConferencingPolicy after a two-second pause. PowerShell cmdlet and parameter
        /// names are case-insensitive, so "Grant-csConferencingpolicy" and "policyname" resolve
        /// like the capitalised forms used elsewhere.
        /// </summary>
        private void setCsUserConferencingPolicy(Runspace lyncrunspace)
        {
            Thread.Sleep(2000);
            Command command = new Command("Grant-csConferencingpolicy");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());
            command.Parameters.Add("policyname", currentHire.ConferencingPolicy);

            base.reportProgress(55, "Setting Lync user conference policy");

            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user conference policy: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Issues one Set-CSUser carrying only the line fields that have values. LineURI and
        /// LineServerURI are left out when they are blank or equal to the literal text "$null", so
        /// that text in hire data is never sent as a string; PrivateLine has no such check.
        /// Example: LineURI "$null" with a non-blank PrivateLine sends only Identity,
        /// DomainController and PrivateLine.
        /// </summary>
        private void setCsUserLineUri(Runspace lyncrunspace)
        {
            LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: Running Set-CSUser");
            Command command = new Command("Set-CSUser");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());
            if ((!String.IsNullOrWhiteSpace(currentHire.LineURI)) && (currentHire.LineURI != "$null"))
            {
                command.Parameters.Add("LineURI", currentHire.LineURI);
            }
            if ((!String.IsNullOrWhiteSpace(currentHire.LineServerURI)) && (currentHire.LineServerURI != "$null"))
            {
                command.Parameters.Add("LineServerURI", currentHire.LineServerURI);
            }
            if (!String.IsNullOrWhiteSpace(currentHire.PrivateLine))
            {
                command.Parameters.Add("PrivateLine", currentHire.PrivateLine);
            }

            base.reportProgress(55, "Setting Lync user line server URI");
            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user line server URI: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }
        /// <summary>
        /// Applies the "Remote Call Control Only" mode: enterprise voice off, remote call control
        /// on, audio and video disabled. LineURI and LineServerURI are passed exactly as they are,
        /// even when blank. Any other LyncTelephony value returns before a command is built.
        /// </summary>
        private void setCsUserRemoteCallOnly(Runspace lyncrunspace)
        {
            if (currentHire.LyncTelephony != "Remote Call Control Only")
            {
                return;
            }
            LoggerSimple.LogInfo(this.samAccountName, "Lync Telephony: Remote Call Control Only");

            Command command = new Command("Set-CSUser");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());
            command.Parameters.Add("EnterpriseVoiceEnabled", false);
            command.Parameters.Add("RemoteCallControlTelephonyEnabled", true);
            command.Parameters.Add("LineURI", currentHire.LineURI);
            command.Parameters.Add("LineServerURI", currentHire.LineServerURI);
            command.Parameters.Add("AudioVideoDisabled", true);
            base.reportProgress(55, "Setting Lync user to remote call control only");
            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to set Lync user telephony attributes: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }
        /// <summary>
        /// Handles two telephony modes. "Enterprise Voice" turns enterprise voice on and remote
        /// call control off, and passes null for both line URIs. "Remote Call Control" turns
        /// enterprise voice off and remote call control on, keeps audio and video enabled, and
        /// passes the hire's line URIs. Other values do nothing.
        /// </summary>
        private void serCsUserEnterpriseVoiceEnabled(Runspace lyncrunspace)
        {
            if (currentHire.LyncTelephony == "Enterprise Voice")
            {
                LoggerSimple.LogInfo(this.samAccountName, "Lync Telephony: Enterprise Voice");
                LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: Running Set-CSUser -EnterpriseVoiceEnabled $true -LineServerUri $null -LineUri $null -RemoteCallControlTelephonyEnabled $false");


                Command command = new Command("Set-CSUser");
                command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
                command.Parameters.Add("DomainController", base.getSpecifiedDC());
                command.Parameters.Add("EnterpriseVoiceEnabled", true);
                command.Parameters.Add("LineServerUri", null);
                command.Parameters.Add("LineUri", null);
                command.Parameters.Add("RemoteCallControlTelephonyEnabled", false);

                base.reportProgress(55, "Setting Lync user enterprise voice disabled");
                using (Pipeline pipeline = lyncrunspace.CreatePipeline())
                {
                    pipeline.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeline);
                    if (pipeline.Error.Count > 0)
                    {
                        object error_obj = pipeline.Error.Read();
                        String error_msg = "";
                        if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                        {
                            foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                            {
                                error_msg += er;
                                error_msg += "\r\n";
                            }
                        }
                        LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                        base.reportProgress(55, "Failed to set Lync user telephony attributes: " + error_msg);
                        throw new Exception("Failed with pipeline error: " + error_msg);
                    }
                }
            }
            else if (currentHire.LyncTelephony == "Remote Call Control")
            {
                LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010 Telephony: Remote Call Control");


                Command command = new Command("Set-CSUser");
                command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
                command.Parameters.Add("DomainController", base.getSpecifiedDC());
                command.Parameters.Add("EnterpriseVoiceEnabled", false);
                command.Parameters.Add("RemoteCallControlTelephonyEnabled", true);
                command.Parameters.Add("LineURI", currentHire.LineURI);
                command.Parameters.Add("LineServerURI", currentHire.LineServerURI);
                command.Parameters.Add("AudioVideoDisabled", false);

                using (Pipeline pipeline = lyncrunspace.CreatePipeline())
                {
                    pipeline.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeline);
                    if (pipeline.Error.Count > 0)
                    {
                        object error_obj = pipeline.Error.Read();
                        String error_msg = "";
                        if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                        {
                            foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                            {
                                error_msg += er;
                                error_msg += "\r\n";
                            }
                        }
                        LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                        throw new Exception("Failed with pipeline error: " + error_msg);
                    }
                }
            }
        }

        /// <summary>
        /// For "PC-to-PC Only", sets AudioVideoDisabled and RemoteCallControlTelephonyEnabled both
        /// to false and sends no line URI or enterprise voice parameter, so those stay as
        /// Enable-CSUser left them.
        /// </summary>
        private void setCsUserPcToPc(Runspace lyncrunspace)
        {
            if (currentHire.LyncTelephony == "PC-to-PC Only")
            {
                LoggerSimple.LogInfo(this.samAccountName, "Lync Telephony: PC-to-PC Only");
                LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: Running Set-CSUser -AudioVideoDisabled $false -LineServerUri $null -LineUri $null -RemoteCallControlTelephonyEnabled $false");

                Command command = new Command("Set-CSUser");
                command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
                command.Parameters.Add("DomainController", base.getSpecifiedDC());
                command.Parameters.Add("AudioVideoDisabled", false);
                command.Parameters.Add("RemoteCallControlTelephonyEnabled", false);

                base.reportProgress(55, "Setting Lync user pc-to-pc disabled");
                using (Pipeline pipeline = lyncrunspace.CreatePipeline())
                {
                    pipeline.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeline);
                    if (pipeline.Error.Count > 0)
                    {
                        object error_obj = pipeline.Error.Read();
                        String error_msg = "";
                        if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                        {
                            foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                            {
                                error_msg += er;
                                error_msg += "\r\n";
                            }
                        }
                        LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                        base.reportProgress(55, "Failed to setLync user telephony attributes: " + error_msg);
                        throw new Exception("Failed with pipeline error: " + error_msg);
                    }
                }
            }
        }

        /// <summary>
        /// For "Audio/Video Disabled", disables audio, video and remote call control and passes
        /// null line URIs. setCsUserLineUri runs afterwards and is then the only step that can
        /// still write line values.
        /// </summary>
        private void setCsUserAudioVideoDisabled(Runspace lyncrunspace)
        {
            if (currentHire.LyncTelephony == "Audio/Video Disabled")
            {
                LoggerSimple.LogInfo(this.samAccountName, "Lync Telephony: Audio/Video Disabled");
                LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: Running Set-CSUser -AudioVideoDisabled $true -LineServerUri $null -LineUri $null -RemoteCallControlTelephonyEnabled $false ");


                Command command = new Command("Set-CSUser");
                command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
                command.Parameters.Add("DomainController", base.getSpecifiedDC());
                command.Parameters.Add("AudioVideoDisabled", true);
                command.Parameters.Add("LineServerUri", null);
                command.Parameters.Add("LineUri", null);
                command.Parameters.Add("RemoteCallControlTelephonyEnabled", false);

                base.reportProgress(55, "Setting Lync user audio/video disabled");

                using (Pipeline pipeline = lyncrunspace.CreatePipeline())
                {
                    pipeline.Commands.Add(command);
                    AdUtil.invokePipeLine(pipeline);
                    if (pipeline.Error.Count > 0)
                    {
                        object error_obj = pipeline.Error.Read();
                        String error_msg = "";
                        if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                        {
                            foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                            {
                                error_msg += er;
                                error_msg += "\r\n";
                            }
                        }
                        LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                        base.reportProgress(55, "Failed to set Lync user telephony attributes: " + error_msg);
                        throw new Exception("Failed with pipeline error: " + error_msg);
                    }
                }
            }
        }

        /// <summary>
        /// Enables the user on RegistrarPool through Enable-CSUser. SipAddressType chooses the SIP
        /// parameters: "FirstLastName" and "SamAccountName" also pass SipDomain, "EmailAddress" and
        /// "UserPrincipalName" pass the type alone, and "Custom" passes CustomSIPAddress as
        /// SipAddress with no type. The comparisons are exact and case-sensitive, so any other
        /// value, such as "emailaddress", adds no SIP parameter.
        /// </summary>
        private void createCsUser(Runspace lyncrunspace)
        {
            LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: Running Enable-CSUser");
            Command command = new Command("Enable-CSUser");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());
            command.Parameters.Add("registrarpool", currentHire.RegistrarPool);
            if (currentHire.SipAddressType == "FirstLastName")
            {
                command.Parameters.Add("SipAddressType", "FirstLastName");
                command.Parameters.Add("SipDomain", currentHire.SipDomain);
            }
            if (currentHire.SipAddressType == "EmailAddress")
            {
                command.Parameters.Add("SipAddressType", "emailaddress");
            }
            if (currentHire.SipAddressType == "UserPrincipalName")
            {
                command.Parameters.Add("SipAddressType", "UserPrincipalName");
            }
            if (currentHire.SipAddressType == "SamAccountName")
            {
                command.Parameters.Add("SipAddressType", "SamAccountName");
                command.Parameters.Add("SipDomain", currentHire.SipDomain);
            }
            if (currentHire.SipAddressType == "Custom")
            {
                command.Parameters.Add("SipAddress", currentHire.CustomSIPAddress);
            }

            base.reportProgress(55, "Trying to creating Lync account");
            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                AdUtil.invokePipeLine(pipeline);
                if (pipeline.Error.Count > 0)
                {
                    object error_obj = pipeline.Error.Read();
                    String error_msg = "";
                    if (error_obj is System.Collections.ObjectModel.Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord er in ((System.Collections.ObjectModel.Collection<ErrorRecord>)error_obj))
                        {
                            error_msg += er;
                            error_msg += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(this.samAccountName, "Failed with pipeline error: " + error_msg);
                    base.reportProgress(55, "Failed to create Lync account: " + error_msg);
                    throw new Exception("Failed with pipeline error: " + error_msg);
                }
            }
        }

        /// <summary>
        /// Writes the account's SIP address and line URI to the user summary. It tries Get-CsUser
        /// up to five times and sleeps five seconds after each empty result, so an account that
        /// never appears costs about 25 seconds and writes nothing to the summary. The first
        /// non-empty result is logged and ends the loop.
        /// </summary>
        public void generateUserSummaryLync()
        {
            using (Runspace lyncrunspace = openLyncRunSpace())
            {
                LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: Connection opened to " + currentHire.LyncFEserver);
                for (int i = 0; i < 5; i++)
                {
                    Collection<PSObject> result_Collection = getCsUserData(lyncrunspace, currentHire.getAdPropertyAsString(AdUserProperty.mail));
                    if (result_Collection.Count == 0)
                    {
                        LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: User Object NOT found for User summary generation");
                        System.Threading.Thread.Sleep(5000);
                    }
                    else
                    {
                        if (result_Collection == null)
                        {
                            break;
                        }
                        // Each returned object contributes its SipAddress and LineURI lines,
                        // skipping values that are null.
                        foreach (PSObject Result_PSObject in result_Collection)
                        {
                            if (Result_PSObject.Properties["SipAddress"].Value != null)
                            {
                                UserSummaryLogger.Log("SIP Address: " + Result_PSObject.Properties["SipAddress"].Value.ToString());
                            }
                            if (Result_PSObject.Properties["LineURI"].Value != null)
                            {
                                UserSummaryLogger.Log("Line URI: " + Result_PSObject.Properties["LineURI"].Value.ToString());
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs Get-CsUser for the given identity on the chosen domain controller and returns
        /// whatever AdUtil.invokePipeLine yields; both callers pass the hire's mail. The connection
        /// log line is written on every call, so summary retries repeat it.
        /// </summary>
        private Collection<PSObject> getCsUserData(Runspace lyncrunspace, String accountName)
        {
            LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: Connection opened to " + currentHire.LyncFEserver);
            Command command = new Command("Get-CsUser");
            command.Parameters.Add("Identity", accountName);
            command.Parameters.Add("DomainController", base.getSpecifiedDC());
            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                return AdUtil.invokePipeLine(pipeline);
            }
        }



        /// <summary>
        /// Opens a remote runspace over HTTPS to the /OCSPowerShell endpoint on LyncFEserver. With
        /// null credentials and NegotiateWithImplicitCredential, the connection authenticates as
        /// the identity of the running process. The certificate authority, name and revocation
        /// checks stay on, so the server certificate must validate for that host name. Open is
        /// synchronous and throws when the connection fails, and the caller owns and disposes the
        /// returned runspace.
        /// </summary>
        private Runspace openLyncRunSpace()
        {
            base.reportProgress(55, "Trying to create LynC runspace on: " + currentHire.LyncFEserver);
            PSCredential creds = null;
            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://" + currentHire.LyncFEserver + "/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", creds);
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;
            connectionInfo.SkipCACheck = false;
            connectionInfo.SkipCNCheck = false;
            connectionInfo.SkipRevocationCheck = false;
            Runspace lyncrunspace = RunspaceFactory.CreateRunspace(connectionInfo);
            lyncrunspace.Open();
            return lyncrunspace;
        }

        /// <summary>
        /// Uses Get-CsAdUser by mail to check whether the server can see the directory object. The
        /// ref flag is only ever set to true here, never back to false. The results are returned so
        /// the caller can test the count itself, and an exception from the invocation propagates to
        /// createLyncAccount's retry handler.
        /// </summary>
        private Collection<PSObject> getCsUserExit(Runspace lyncrunspace, ref Boolean DOEStheUSERexist_Lync)
        {
            LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: Verifying Lync can access AD object ");
            Command command = new Command("Get-CsAdUser");
            command.Parameters.Add("Identity", currentHire.getAdPropertyAsString(AdUserProperty.mail));
            command.Parameters.Add("DomainController", base.getSpecifiedDC());
            using (Pipeline pipeline = lyncrunspace.CreatePipeline())
            {
                pipeline.Commands.Add(command);
                Collection<PSObject> results_LynCexists = AdUtil.invokePipeLine(pipeline);
                if (results_LynCexists.Count != 0)
                {
                    DOEStheUSERexist_Lync = true;
                    LoggerSimple.LogInfo(this.samAccountName, "Info: Lync 2010: AD Object found");
                }
                return results_LynCexists;
            }
        }
    }
}
