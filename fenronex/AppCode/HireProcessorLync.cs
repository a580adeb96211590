/*
 * Provisions a new hire on the Lync server through remote PowerShell, and can later log the SIP
 * address and line URI the server holds for that user. createLyncAccount opens one WS-Management
 * runspace to the front-end server named in the hire data. It polls Get-CsAdUser until the account
 * is visible or a retry limit passes, runs Enable-CSUser, then applies a telephony mode and each
 * policy whose hire field is non-null, each as its own pipeline on that runspace. Every wrapper
 * that changes the user builds a Command with the user's UPN and the domain controller from
 * getSpecifiedDC, runs it through AdUtil.invokePipeLine, and turns error-stream output into a
 * logged exception that stops the remaining steps. The constructor sets the hire record and
 * progress handler once; generateUserSummaryLync opens its own runspace and only reads.
 */
using System;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Remoting;
using SelvaTor;
using System.Collections.ObjectModel;
using System.Management.Automation;
using BelneZo;
using System.Management.Automation.Host;


namespace FenroNex.AppCode
{
    /// <summary>
    /// currentHire, ProgressHandler, getSpecifiedDC and reportProgress are not declared in this
    /// class; every method here relies on them as members inherited from AbstractProcessor.
    /// </summary>
    public class HireProcessorLync : AbstractProcessor
    {
        /// <summary>
        /// Only stores the two arguments, with no null checks, so a null hire record fails at the
        /// first member access inside createLyncAccount or generateUserSummaryLync.
        /// </summary>
        public HireProcessorLync(NewHire hireData, HireProgressHandler updateHandler)
        {
            currentHire = hireData;
            ProgressHandler = updateHandler;
        }

        /// <summary>
        /// Runs the whole provisioning sequence on one runspace: wait for the AD object, enable the
        /// user, set telephony, then grant policies. Any wrapper that throws ends the sequence at
        /// that step and nothing already applied is undone, so a failed run can leave an enabled
        /// user with only some policies set.
        /// </summary>
        public void createLyncAccount()
        {
            
            #region "Create CS"
            //create runspace connected to Lync
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Connecting to " + currentHire.LyncFEserver);
            // The using block disposes the runspace, and with it the remote session, on normal
            // exit and when a wrapper throws part way through.
            using (Runspace lyncrunspace = openLyncRunSpace())
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Connection opened to " + currentHire.LyncFEserver);

                //check to make sure our CS user is created already
                bool DOEStheUSERexist_Lync = false;
                // Attempt counter for the visibility poll; with 6-second sleeps it bounds the wait
                // to roughly two minutes.
                int i = 0;
                do
                {
                    // Trace: attempts 1 to 20 query and, if nothing is found, sleep 6 s. On
                    // attempt 21 the flag is forced true, the query still runs, and if it is still
                    // empty there is one more 6 s sleep before the loop exits, so at most 21
                    // queries and 126 s of sleeping.
                    i++;
                    if (i > 20)
                    {
                        // Forcing the flag ends the loop even though the object was never
                        // returned, so Enable-CSUser is attempted anyway and any failure surfaces
                        // as its pipeline error instead.
                        DOEStheUSERexist_Lync = true;
                        LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: AD Object found, Timeout expired. Proceeding anyway");
                    }
                    // getCsUserExit only ever sets the flag to true, when Get-CsAdUser returns at
                    // least one object; the returned collection is used here just to decide
                    // whether to sleep.
                    Collection<PSObject> getCsUserExitResult = getCsUserExit(lyncrunspace, ref DOEStheUSERexist_Lync);

                    if (getCsUserExitResult.Count == 0)
                    {
                        LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: AD Object NOT found. Sleeping for 6 seconds and will check again");
                        // Blocks the calling thread for 6000 ms between polls; nothing else runs
                        // on this thread meanwhile.
                        System.Threading.Thread.Sleep(6000);
                    }
                }
                while (DOEStheUSERexist_Lync == false);

                //if we made it past check we can create the CS User
                createCsUser(lyncrunspace);
                // Reported only after Enable-CSUser has succeeded, so a later policy failure
                // throws after progress 60 has already gone out.
                reportProgress(60, "Created Lync user");

                #region Telephony Lync
                //telephony Lync: depends on want they want
                if (currentHire.LyncTelephony != null)
                {
                    // All four telephony methods are called, but each acts only when LyncTelephony
                    // equals its own exact, case-sensitive string, so at most one of them issues a
                    // command. A non-null value matching none of "Audio/Video Disabled", "PC-to-PC
                    // Only", "Enterprise Voice", "Remote Call Control" or "Remote Call Control
                    // Only" changes nothing.
                    setCsUserAudioVideoDisabled(lyncrunspace);
                    setCsUserPcToPc(lyncrunspace);
                    serCsUserEnterpriseVoiceEnabled(lyncrunspace);
                    setCsUserRemoteCallOnly(lyncrunspace);

                }
                #endregion Telephony Lync


                #region "non telephony stuff"
                // This runs after the telephony step, which for Enterprise Voice, PC-to-PC and
                // Audio/Video Disabled sends null line URIs. The hire's own LineURI, LineServerURI
                // and PrivateLine are therefore applied last and are not cleared again. The inner
                // parentheses do not change the logic; any one non-null field is enough.
                if (currentHire.LineURI != null ||
                    (currentHire.LineServerURI != null||
                    currentHire.PrivateLine != null))
                {
                    setCsUserLineUri(lyncrunspace);
                }

                // Each policy is granted only when its hire field is non-null. An empty string is
                // not null and is passed to the cmdlet unchanged.
                if (currentHire.ConferencingPolicy != null)
                {
                    setCsUserConferencingPolicy(lyncrunspace);
                }

                if (currentHire.ExternalAccessPolicy != null)
                {
                    setCsUserExternalAccessPolicy(lyncrunspace);
                }
                if (currentHire.ArchivingPolicy != null)
                {
                    setCsUserArchivePolicy(lyncrunspace);
                }
                if (currentHire.ClientVersionPolicy != null)
                {
                    setCsUserClientVersionPolicy(lyncrunspace);
                }

                if (currentHire.PINPolicy != null)
                {
                    setCsUserPinPolicy(lyncrunspace);
                }

                // The remaining grants run in the order written, one pipeline each, and a failure
                // in one stops all the grants after it.
                if (currentHire.LocationPolicy != null)
                {
                    setCsUserLocationPOlicy(lyncrunspace);
                }

                if (currentHire.ClientPolicy != null)
                {
                    setCsUserClientPolicy(lyncrunspace);
                }

                // Dial plan and voice policy are granted last, after the line URI and the other
                // policies have been set.
                if (currentHire.DialPlan != null)
                {
                    grantCsUserDialPLan(lyncrunspace);
                }

                if (currentHire.VoicePolicy != null)
                {
                    grantCsUserVoicePolicy(lyncrunspace);
                }
                #endregion "non telephony stuff"
            }
            #endregion
        }
        #region " powershell "

        /// <summary>
        /// Grants the hire's VoicePolicy to the user identified by UPN, targeting the domain
        /// controller from getSpecifiedDC.
        /// </summary>
        private void grantCsUserVoicePolicy(Runspace lyncrunspace)
        {
            #region "Grant CS Voice Policy"

            Command cmd = new Command("Grant-CsVoicePolicy");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("PolicyName", currentHire.VoicePolicy);
            Pipeline pipe = lyncrunspace.CreatePipeline();
            pipe.Commands.Add(cmd);
            AdUtil.invokePipeLine(pipe);
            // Error handling shared by every wrapper: a non-empty error stream means the cmdlet
            // reported a problem even if invokePipeLine returned normally, and the step is turned
            // into an exception.
            if (pipe.Error.Count > 0)
            {
                // Read takes a single item from the error stream. Text is collected only if that
                // item is a Collection<ErrorRecord>; otherwise result stays empty and the message
                // carries no detail.
                object errors = pipe.Error.Read();
                string result = "";
                if (errors is Collection<ErrorRecord>)
                {
                    foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                    {
                        result += error.ToString();
                        result += "\r\n";
                    }
                }
                LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                // The plain Exception propagates out of createLyncAccount, skipping every step
                // after this one.
                throw new Exception("Failed with pipeline error: " + result);
            }
            // This is the only wrapper that releases its pipeline with an explicit Dispose call
            // instead of a using block.
            pipe.Dispose();
            #endregion "Grant CS Voice Policy"
        }

        /// <summary>
        /// Grants the hire's DialPlan by UPN; same build, invoke and error pattern as the voice
        /// policy wrapper, with the pipeline in a using block.
        /// </summary>
        private void grantCsUserDialPLan(Runspace lyncrunspace)
        {
            #region "Grant CS Dial Plan"

            Command cmd = new Command("Grant-CsDialPlan");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("PolicyName", currentHire.DialPlan);
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
            #endregion "Grant CS Dial Plan"
        }

        #region setCS Policies

        /// <summary>
        /// Grants the hire's ClientPolicy by UPN, logging and throwing if the error stream is
        /// non-empty.
        /// </summary>
        private void setCsUserClientPolicy(Runspace lyncrunspace)
        {
            Command cmd = new Command("Grant-CsClientPolicy");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("PolicyName", currentHire.ClientPolicy);
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }
        /// <summary>
        /// Grants the hire's LocationPolicy by UPN, with the same error handling as the other
        /// grants.
        /// </summary>
        private void setCsUserLocationPOlicy(Runspace lyncrunspace)
        {
            Command cmd = new Command("Grant-CsLocationPolicy");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("PolicyName", currentHire.LocationPolicy);
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }
        /// <summary>
        /// Grants the hire's PINPolicy by UPN.
        /// </summary>
        private void setCsUserPinPolicy(Runspace lyncrunspace)
        {
            Command cmd = new Command("Grant-CsPinPolicy");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("PolicyName", currentHire.PINPolicy);
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    // Unlike the other wrappers, there is no LogError call before this throw, so
                    // the error text reaches only the exception.
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }
        /// <summary>
        /// Grants the hire's ClientVersionPolicy by UPN, logging and throwing on pipeline errors.
        /// </summary>
        private void setCsUserClientVersionPolicy(Runspace lyncrunspace)
        {
            Command cmd = new Command("Grant-CsClientVersionPolicy");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("PolicyName", currentHire.ClientVersionPolicy);
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }
        /// <summary>
        /// Grants the hire's ArchivingPolicy by UPN.
        /// </summary>
        private void setCsUserArchivePolicy(Runspace lyncrunspace)
        {
            // Fixed 2-second pause before this grant; the external access and conferencing grants
            // pause the same way, adding up to 6 s when all three are set.
            System.Threading.Thread.Sleep(2000);
            Command cmd = new Command("Grant-CsArchivingPolicy");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("PolicyName", currentHire.ArchivingPolicy);
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }
        /// <summary>
        /// Grants the hire's ExternalAccessPolicy by UPN after a 2-second pause.
        /// </summary>
        private void setCsUserExternalAccessPolicy(Runspace lyncrunspace)
        {
            System.Threading.Thread.Sleep(2000);
            Command cmd = new Command("Grant-CSExternalAccessPolicy");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("PolicyName", currentHire.ExternalAccessPolicy);
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }
        /// <summary>
        /// Grants the hire's ConferencingPolicy by UPN after a 2-second pause.
        /// </summary>
        private void setCsUserConferencingPolicy(Runspace lyncrunspace)
        {
            System.Threading.Thread.Sleep(2000);
            Command cmd = new Command("Grant-csConferencingpolicy");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            // PowerShell parameter names are matched without regard to case, so "policyname" binds
            // the same as "PolicyName" in the other grants.
            cmd.Parameters.Add("policyname", currentHire.ConferencingPolicy);
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }
        #endregion setCs Policies
        
        /// <summary>
        /// Runs Set-CSUser with only the line fields that are non-null, so a missing value leaves
        /// the user's current setting alone instead of clearing it. The caller guarantees at least
        /// one of the three is set.
        /// </summary>
        private void setCsUserLineUri(Runspace lyncrunspace)
        {
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Running Set-CSUser");

            Command cmd = new Command("Set-CSUser");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            if (currentHire.LineURI != null)
            {
                cmd.Parameters.Add("LineURI", currentHire.LineURI);
            }
            if (currentHire.LineServerURI != null)
            {
                cmd.Parameters.Add("LineServerURI", currentHire.LineServerURI);
            }
            if (currentHire.PrivateLine != null) //https://technet.microsoft.com/en-us/library/gg398309.aspx
            {
                // PrivateLine is added under the same rule as the URI fields: only when non-null.
                cmd.Parameters.Add("PrivateLine", currentHire.PrivateLine);
            }
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }


        /// <summary>
        /// Handles only the exact value "Remote Call Control Only" and returns without any command
        /// for every other value.
        /// </summary>
        private void setCsUserRemoteCallOnly(Runspace lyncrunspace)
        {
            if (currentHire.LyncTelephony != "Remote Call Control Only")
            {
                return;
            }

            LoggerSimple.LogInfo(currentHire.SamAccountName, "Lync Telephony: Remote Call Control Only");
            Command cmd = new Command("Set-CSUser");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            // Turns Enterprise Voice off and remote call control on in the same Set-CSUser call,
            // so the user never ends up with both enabled.
            cmd.Parameters.Add("EnterpriseVoiceEnabled", false); //bugfix EV/RCC
            cmd.Parameters.Add("RemoteCallControlTelephonyEnabled", true); //bugfix EV/RCC
            // Both URIs are added unconditionally, so a null hire value is sent as a null
            // parameter value rather than being left out.
            cmd.Parameters.Add("LineURI", currentHire.LineURI);
            cmd.Parameters.Add("LineServerURI", currentHire.LineServerURI);

            // Disabling audio/video is what separates this mode from plain "Remote Call Control",
            // which sends false for the same parameter.
            cmd.Parameters.Add("AudioVideoDisabled", true);

            

            using (Pipeline pipe = lyncrunspace.CreatePipeline()) //dispose
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }

        /// <summary>
        /// Handles two values of LyncTelephony: "Enterprise Voice" and "Remote Call Control". Any
        /// other value falls through both branches without running a command.
        /// </summary>
        private void serCsUserEnterpriseVoiceEnabled(Runspace lyncrunspace)
        {
            #region "Enterprise Voice"
            if (currentHire.LyncTelephony == "Enterprise Voice")
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Lync Telephony: Enterprise Voice");
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Running Set-CSUser -EnterpriseVoiceEnabled $true -LineServerUri $null -LineUri $null -RemoteCallControlTelephonyEnabled $false");

                Command cmd = new Command("Set-CSUser");
                cmd.Parameters.Add("Identity", currentHire.UPNname);
                cmd.Parameters.Add("DomainController", getSpecifiedDC());

                cmd.Parameters.Add("EnterpriseVoiceEnabled", true);
                // Passing null for both URIs clears them on the user; setCsUserLineUri later puts
                // back whichever the hire supplies.
                cmd.Parameters.Add("LineServerUri", null);
                cmd.Parameters.Add("LineUri", null);
                cmd.Parameters.Add("RemoteCallControlTelephonyEnabled", false);

                using (Pipeline pipe = lyncrunspace.CreatePipeline())
                {
                    pipe.Commands.Add(cmd);
                    AdUtil.invokePipeLine(pipe);

                    if (pipe.Error.Count > 0)
                    {
                        object errors = pipe.Error.Read();
                        string result = "";
                        if (errors is Collection<ErrorRecord>)
                        {
                            foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                            {
                                result += error.ToString();
                                result += "\r\n";
                            }
                        }
                        LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                        throw new Exception("Failed with pipeline error: " + result);
                    }
                }
            }

                #endregion "Enterprise Voice"
                #region "Remote Call Control"
            else if (currentHire.LyncTelephony == "Remote Call Control")
            {
                // Remote call control mode: Enterprise Voice off, remote call control on, the
                // hire's URIs sent as they are, and audio/video left enabled.
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010 Telephony: Remote Call Control");
                Command cmd = new Command("Set-CSUser");
                cmd.Parameters.Add("Identity", currentHire.UPNname);
                cmd.Parameters.Add("DomainController", getSpecifiedDC());
                cmd.Parameters.Add("EnterpriseVoiceEnabled", false);
                cmd.Parameters.Add("RemoteCallControlTelephonyEnabled", true);
                cmd.Parameters.Add("LineURI", currentHire.LineURI);
                cmd.Parameters.Add("LineServerURI", currentHire.LineServerURI);
                cmd.Parameters.Add("AudioVideoDisabled", false);
                using (Pipeline pipe = lyncrunspace.CreatePipeline())
                {
                    pipe.Commands.Add(cmd);
                    AdUtil.invokePipeLine(pipe);

                    if (pipe.Error.Count > 0)
                    {
                        object errors = pipe.Error.Read();
                        string result = "";
                        if (errors is Collection<ErrorRecord>)
                        {
                            foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                            {
                                result += error.ToString();
                                result += "\r\n";
                            }
                        }
                        LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                        throw new Exception("Failed with pipeline error: " + result);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Acts only for "PC-to-PC Only": keeps audio/video enabled while clearing both line URIs
        /// and turning remote call control off.
        /// </summary>
        private void setCsUserPcToPc(Runspace lyncrunspace)
        {
            #region  "PC To PC"
            if (currentHire.LyncTelephony == "PC-to-PC Only")
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Lync Telephony: PC-to-PC Only");
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Running Set-CSUser -AudioVideoDisabled $false -LineServerUri $null -LineUri $null -RemoteCallControlTelephonyEnabled $false");

                Command cmd = new Command("Set-CSUser");
                cmd.Parameters.Add("Identity", currentHire.UPNname);
                cmd.Parameters.Add("DomainController", getSpecifiedDC());
                
                cmd.Parameters.Add("AudioVideoDisabled", false);
                cmd.Parameters.Add("LineServerUri", null);
                cmd.Parameters.Add("LineUri", null);
                cmd.Parameters.Add("RemoteCallControlTelephonyEnabled", false);
                using (Pipeline pipe = lyncrunspace.CreatePipeline())
                {
                    pipe.Commands.Add(cmd);
                    AdUtil.invokePipeLine(pipe);
                    if (pipe.Error.Count > 0)
                    {
                        object errors = pipe.Error.Read();
                        string result = "";
                        if (errors is Collection<ErrorRecord>)
                        {
                            foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                            {
                                result += error.ToString();
                                result += "\r\n";
                            }
                        }
                        LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                        throw new Exception("Failed with pipeline error: " + result);
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Acts only for "Audio/Video Disabled": sets AudioVideoDisabled to true, clears both line
        /// URIs and turns remote call control off.
        /// </summary>
        private void setCsUserAudioVideoDisabled(Runspace lyncrunspace)
        {
            #region "Audio/Video Disabled"
            if (currentHire.LyncTelephony == "Audio/Video Disabled")
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Lync Telephony: Audio/Video Disabled");
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Running Set-CSUser -AudioVideoDisabled $true -LineServerUri $null -LineUri $null -RemoteCallControlTelephonyEnabled $false ");

                Command cmd = new Command("Set-CSUser");
                cmd.Parameters.Add("Identity", currentHire.UPNname);
                cmd.Parameters.Add("DomainController", getSpecifiedDC());

                

                cmd.Parameters.Add("AudioVideoDisabled", true);
                cmd.Parameters.Add("LineServerUri", null);
                cmd.Parameters.Add("LineUri", null);
                cmd.Parameters.Add("RemoteCallControlTelephonyEnabled", false);
                using (Pipeline pipe = lyncrunspace.CreatePipeline())
                {
                    pipe.Commands.Add(cmd);
                    AdUtil.invokePipeLine(pipe);
                    if (pipe.Error.Count > 0)
                    {
                        object errors = pipe.Error.Read();
                        string result = "";
                        if (errors is Collection<ErrorRecord>)
                        {
                            foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                            {
                                result += error.ToString();
                                result += "\r\n";
                            }
                        }
                        LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                        throw new Exception("Failed with pipeline error: " + result);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Enables the user for Lync on the hire's RegistrarPool, choosing how the SIP address is
        /// formed from SipAddressType. Every later step in createLyncAccount depends on this
        /// succeeding.
        /// </summary>
        private void createCsUser(Runspace lyncrunspace)
        {
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Running Enable-CSUser");

            Command cmd = new Command("Enable-CSUser");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            cmd.Parameters.Add("registrarpool", currentHire.RegistrarPool);
            // Matches are exact and case-sensitive. For FirstLastName and SamAccountName the
            // address is built from a user attribute plus the hire's SipDomain. For EmailAddress
            // and UserPrincipalName no domain is sent.
            if (currentHire.SipAddressType == "FirstLastName")
            {
                cmd.Parameters.Add("SipAddressType", "FirstLastName");
                cmd.Parameters.Add("SipDomain", currentHire.SipDomain);
            }

            if (currentHire.SipAddressType == "EmailAddress")
            {
                // The value sent is lowercase "emailaddress" even though the hire field is
                // compared against "EmailAddress".
                cmd.Parameters.Add("SipAddressType", "emailaddress");
            }

            if (currentHire.SipAddressType == "UserPrincipalName")
            {
                cmd.Parameters.Add("SipAddressType", "UserPrincipalName");
            }
            if (currentHire.SipAddressType == "SamAccountName")
            {
                cmd.Parameters.Add("SipAddressType", "SamAccountName");
                cmd.Parameters.Add("SipDomain", currentHire.SipDomain);
            }
            // Custom sends an explicit SipAddress instead of a SipAddressType. A null or unmatched
            // SipAddressType adds neither parameter, so Enable-CSUser runs with only identity,
            // domain controller and pool.
            if (currentHire.SipAddressType == "Custom")
            {
                cmd.Parameters.Add("SipAddress", currentHire.CustomSIPAddress);
            }

            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);
                AdUtil.invokePipeLine(pipe);
                if (pipe.Error.Count > 0)
                {
                    object errors = pipe.Error.Read();
                    string result = "";
                    if (errors is Collection<ErrorRecord>)
                    {
                        foreach (ErrorRecord error in (Collection<ErrorRecord>)errors)
                        {
                            result += error.ToString();
                            result += "\r\n";
                        }
                    }
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed with pipeline error: " + result);
                    throw new Exception("Failed with pipeline error: " + result);
                }
            }
        }
        #endregion " powershell "

        /// <summary>
        /// Reads the user back with Get-CsUser and writes its SIP address and line URI to the user
        /// summary log. It changes nothing, runs no error-stream check, and does no waiting.
        /// </summary>
        public void generateUserSummaryLync()
        {
            #region "Create CS"
            //create runspace connected to Lync
            using (Runspace lyncrunspace = openLyncRunSpace())
            {
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Connection opened to " + currentHire.LyncFEserver);

                //check to make sure our CS user is created, if so print info
                Command cmd = new Command("Get-CsUser");
                // Looks the user up by SamAccountName, while every provisioning wrapper identifies
                // the user by UPNname.
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                cmd.Parameters.Add("DomainController", getSpecifiedDC());
                using (Pipeline pipe = lyncrunspace.CreatePipeline())
                {
                    pipe.Commands.Add(cmd);

                    Collection<PSObject> objects = AdUtil.invokePipeLine(pipe);


                    // Each returned object is logged separately, and a property whose value is
                    // null is skipped rather than written as empty.
                    if (objects != null)
                    {
                        foreach (PSObject data in objects)
                        {
                            if (data.Properties["SipAddress"].Value != null)
                            {
                                UserSummaryLogger.Log("SIP Address: " + data.Properties["SipAddress"].Value.ToString());
                            }
                            if (data.Properties["LineURI"].Value != null)
                            {
                                UserSummaryLogger.Log("Line URI: " + data.Properties["LineURI"].Value.ToString());
                            }
                        }
                    }

                    // An empty result is only logged as information; no exception is raised, so
                    // summary generation never stops the caller.
                    if (objects.Count == 0)
                    {
                        LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: User Object NOT found for User summary generation");
                    }
                }
            }
            #endregion
        }

        #region "Powershell CMDLETS"
        /// <summary>
        /// Builds and opens a remote runspace; the caller owns it and must dispose it, which both
        /// public methods do through using blocks.
        /// </summary>
        private Runspace openLyncRunSpace()
        {
            PSCredential psCred = null;
            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://" + currentHire.LyncFEserver + "/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", psCred);

            // Negotiate picks Kerberos or NTLM for that process identity.
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Negotiate;
            // Certificate revocation is not checked for the HTTPS connection to the front-end
            // server.
            connectionInfo.SkipRevocationCheck = true;

            Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);

            // Open connects synchronously and throws if the server cannot be reached or
            // authentication fails, before createLyncAccount's polling starts.
            runspace.Open();

            return runspace;
        }

        /// <summary>
        /// Runs Get-CsAdUser for the hire's UPN to see whether the Lync server can already see the
        /// AD account. It returns whatever came back and does not inspect the error stream.
        /// </summary>
        private Collection<PSObject> getCsUserExit(Runspace lyncrunspace, ref bool DOEStheUSERexist_Lync)
        {
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: Verifying Lync can access AD object ");

            Command cmd = new Command("Get-CsAdUser");
            cmd.Parameters.Add("Identity", currentHire.UPNname);
            cmd.Parameters.Add("DomainController", getSpecifiedDC());
            using (Pipeline pipe = lyncrunspace.CreatePipeline())
            {
                pipe.Commands.Add(cmd);

                Collection<PSObject> objects = AdUtil.invokePipeLine(pipe);


                // The ref flag is only ever raised here, never lowered, so the caller's timeout
                // assignment and this one cannot undo each other.
                if (objects.Count != 0)
                {
                    DOEStheUSERexist_Lync = true;
                    LoggerSimple.LogInfo(currentHire.SamAccountName, "Info: Lync 2010: AD Object found");
                }

                // Returned from inside the using block; the pipeline is disposed after the
                // collection has already been handed back.
                return objects;
            }

        }
        #endregion "Powershell CMDLETS"
    }
}
