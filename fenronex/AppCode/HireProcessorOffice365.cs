/*
 * Provisions a new hire's cloud mail account through PowerShell runspaces, taking one of three
 * paths according to the provisioning mode of the hire given to the constructor. In the "License
 * Only" and "Hybrid" paths, the code asks a sync server to run directory synchronisation and waits
 * for the user to appear online. It then sets the usage location and adds licenses; Hybrid first
 * enables a remote mailbox through HireProcessorExchange2010. Any other mode creates the online
 * user in a local runspace connected with the MSOnline module, then applies mailbox settings one
 * after another over a single remote Exchange Online session. The two static helpers at the end
 * open a WSMan session to a sync server to test for, or start, a synchronisation run.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Threading;
using System.Windows.Controls;
using FenroNex.Properties;
using BelneZo;
using SelvaTor;

namespace FenroNex.AppCode
{
    /// <summary>
    /// Each instance serves one hire: every method reads its settings from currentHire and reports
    /// through reportProgress. So one object should not be reused for a different hire.
    /// </summary>
    public class HireProcessorOffice365 : AbstractProcessor
    {
        #region Constructors
        /// <summary>
        /// New Hire progress handler.
        /// </summary>
        /// <param name="hireData">NewHire data class.</param>
        /// <param name="updateHandler">Handles visual progress.</param>
        public HireProcessorOffice365(NewHire hireData, HireProgressHandler updateHandler)
        {
            // The first log call in createOffice365Accunt reads SamAccountName from this object,
            // so a null hire fails there with a NullReferenceException.
            this.currentHire = hireData;
            this.ProgressHandler = updateHandler;
        }
        #endregion

        #region Office365

        /// <summary>
        /// Creates and Updates Office 365 Account properties.
        /// </summary>
        public void createOffice365Accunt()
        {
            LoggerSimple.LogInfo(currentHire.SamAccountName, "Creating Office 365 User");

            // The mode comparison is exact and case-sensitive. Any other text, including null,
            // falls through to the full account-creation path in the else branch.
            if (currentHire.UserConfig_Office365_Provisioning_Mode == "License Only")
            {
                reportProgress(55, "Assigning Office 365 license");
                // License Only: the user must already exist on premises and reach the cloud by
                // sync. No online account is created here.
                assignOffice365License(enableRemoteMailbox: false);

            }
            else if (currentHire.UserConfig_Office365_Provisioning_Mode == "Hybrid")
            {
                reportProgress(55, "Assigning Office 365 license and enable remote mailbox");
                assignOffice365License(enableRemoteMailbox: true);
            }
            else
            {
                // The module file is checked before any runspace is opened, so a missing module
                // stops the run before anything is created online.
                if (!System.IO.File.Exists(IdentConstants.MOSPSFile))
                {
                    LoggerSimple.LogError(currentHire.SamAccountName, "Missing file: " + IdentConstants.MOSPSFile);
                    throw new Exception("Microsoft Online Services Module for PowerShell is NOT installed.");
                }
                // The account must exist before the mailbox steps below can address it. This
                // runspace is disposed before the remote session opens, so the two connections are
                // never held at the same time.
                using (Runspace myRunSpace = openOffice365RunSpace())
                {
                    createOffice365Account(myRunSpace);
                }

                // The settings below run in this order on one shared session. Each step returns
                // early when its setting is null. The first step that throws ends the sequence,
                // and the using block still disposes the session.
                using (Runspace runspaceOffice365 = openOffice365RemoteRunSpace())
                {
                    LoggerSimple.LogInfo(currentHire.SamAccountName, "Creating Office 365 Exchange Mailbox");
                    setOffice365Upn(runspaceOffice365);
                    setOffice365AdditionalSmtpAddress(runspaceOffice365);
                    setOffice365ActiveSyncPOlicy(runspaceOffice365);
                    setOffice365RetionPolicy(runspaceOffice365);
                    addUserToOffice365DLs(runspaceOffice365);
                    AddOff365ForwardTo(runspaceOffice365);
                    grantOffice365SendOnBehalfTo(runspaceOffice365);
                    grantOffice365MailboxPermission(runspaceOffice365);
                    archiveOffice365Mailbox(runspaceOffice365);
                }
                // Completion is logged only when every step above has returned without throwing.
                LoggerSimple.LogInfo(currentHire.SamAccountName, "Creating Office 365 User...COMPLETED");
            }
        }

        /// <summary>
        /// This function assigns an Office 365 license to the user.
        /// Assigning a license requires that the user has replicated to the cloud.
        /// This function attempts to speed up replication with a DirSync.
        /// </summary>
        /// <param name="enableRemoteMailbox">True if provisioning mode is Hybrid</param>
        private void assignOffice365License(bool enableRemoteMailbox)
        {
            //Enable Dirctory Sync
            if (!string.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Sync_Server))
            {
                // A failure to start sync is logged and shown but not rethrown, so the wait below
                // still runs and may still find the user if it replicates by other means.
                try
                {
                    reportProgress(56, "Starting Office 365 DirSync on server: " + currentHire.UserConfig_Office365_Sync_Server);
                    startDircSync(currentHire.UserConfig_Office365_Sync_Server);
                    LoggerSimple.LogDebug("Office 365 DirSync started");
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError("DirSync", "Failed to start DirSync", ex);
                    reportProgress(56, "Office 365 DirSync error: " + ex.Message);
                }
            }

            // The five-minute window starts after the sync request, so time spent starting sync
            // does not count against it.
            DateTime startTime = DateTime.Now;

            #region Wait for Sync to Finish
            try
            {
                reportProgress(56, "Waiting for Office 365 DirSync");
                // The loop polls until the user is found or five minutes pass. Each check opens a
                // new runspace and connects, so the count of polls is below the nominal 60 at
                // five-second spacing. Running out of time does not throw, and the license steps
                // below run anyway.
                while ((DateTime.Now.Subtract(startTime).TotalMinutes) < 5.0)
                {
                    // A check that throws leaves the loop through the catch below and ends the
                    // whole method.
                    if (checkOffice365UserSync())
                    {
                        break;
                    }
                    Thread.Sleep(5000);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Office365", "Failed to check status for new Office 365 account", ex);
                reportProgress(58, "Failed to check Office 365 status: " + ex.Message);
                throw;
            }
            #endregion

            // In Hybrid mode the remote mailbox is enabled before any license is assigned, using
            // the hybrid server and the configured UPN rather than one built from SamAccountName.
            if (enableRemoteMailbox == true)
            {
                reportProgress(57, "Enable Office 365 remote mailbox");
                HireProcessorExchange2010.runEnableRemoteMailbox(currentHire.UserConfig_Office365_Hybrid_Server, currentHire.UserConfig_Office365_AccountUPN);
            }

            #region Assign Office 365 License
            reportProgress(58, "Start to assign Office 365 license");
            try
            {
                // Both commands share one connected runspace but run in separate pipelines, so the
                // usage location is committed before the license call, which requires one.
                using (Runspace runspaceOffice365 = openOffice365RunSpace())
                {
                    using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                    {
                        LoggerSimple.LogDebug("Set UsageLocation for Office 365 user: " + currentHire.UserConfig_Office365_AccountUPN + ". Location: " + currentHire.UserConfig_Office365_UsageLocation);
                        Command cmd = new Command("Set-MsolUser");
                        cmd.Parameters.Add("UserPrincipalName", currentHire.UserConfig_Office365_AccountUPN);
                        // A null usage-location setting is replaced by the US constant before the
                        // lookup. What the list returns for an unknown key depends on CountryList.
                        Country SelectedCountry = CountryList.countryList[currentHire.UserConfig_Office365_UsageLocation ?? IdentConstants.Office365_Usage_Location_US];
                        // A null country from the lookup falls back to the code "US".
                        cmd.Parameters.Add("UsageLocation", SelectedCountry != null ? SelectedCountry.TwoDigitCode : "US");
                        myPipeLine.Commands.Add(cmd);
                        AdUtil.invokePipeLine(myPipeLine);
                    }

                    using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                    {
                        LoggerSimple.LogDebug("Assigning license to Office 365 user: " + currentHire.UserConfig_Office365_AccountUPN + ". License: " + currentHire.UserConfig_Office365_AccountSkuId);
                        Command cmd = new Command("Set-MsolUserLicense");
                        cmd.Parameters.Add("UserPrincipalName", currentHire.UserConfig_Office365_AccountUPN);
                        // The SKU setting is split on commas with no trimming, so "a,b" gives two
                        // licenses, while "a, b" gives "a" and " b". A null setting throws here,
                        // which the catch below logs and rethrows.
                        string[] licenses = currentHire.UserConfig_Office365_AccountSkuId.Split(',');
                        cmd.Parameters.Add("AddLicenses", licenses);
                        myPipeLine.Commands.Add(cmd);
                        AdUtil.invokePipeLine(myPipeLine);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentHire.SamAccountName, "Failed to assign Office365 license", ex);
                reportProgress(58, "Office 365 error: " + ex.Message);
                throw;
            }
            #endregion
        }

        /// <summary>
        /// Called by assignOffice365License to check whether the account has replicated to Office 365
        /// </summary>
        /// <returns>True if replication is done</returns>
        private bool checkOffice365UserSync()
        {
            try
            {
                // Each call builds and connects a fresh runspace and disposes it before returning,
                // so the polling loop pays the connection cost on every attempt.
                using (Runspace runspaceOffice365 = openOffice365RunSpace())
                {
                    using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                    {
                        Command cmd = new Command("get-msoluser");
                        // The lookup uses the configured account UPN, the same value the license
                        // steps use, not the name built in createOffice365Account.
                        cmd.Parameters.Add("UserPrincipalName", this.currentHire.UserConfig_Office365_AccountUPN);
                        myPipeLine.Commands.Add(cmd);
                        Collection<PSObject> result = AdUtil.invokePipeLine(myPipeLine);
                        // Replication counts as done once get-msoluser returns at least one
                        // object. Whether a missing user gives an empty result or an exception
                        // depends on the cmdlet and AdUtil.invokePipeLine; an exception propagates
                        // to the wait loop.
                        return result.Count > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentHire.SamAccountName, "Failed to assign Office365 license", ex);
                throw;
            }
        }

        /// <summary>
        /// Archive Office 365 mailbox.
        /// </summary>
        private void archiveOffice365Mailbox(Runspace runspaceOffice365)
        {
            // Only an explicit true enables the archive, so false and an unset flag both skip it.
            if ((currentHire.UserConfig_Office365_ArchiveMailbox == true))
            {
                LoggerSimple.LogDebug("Archiving Office365 mailbox");
                Command cmd = new Command("Enable-Mailbox");
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                // Archive is added as a switch with no value, so Enable-Mailbox turns on the
                // archive for the existing mailbox.
                cmd.Parameters.Add("Archive");
                using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine.Commands.Add(cmd);
                    AdUtil.invokePipeLine(myPipeLine);
                }
            }
        }

        /// <summary>
        /// Grant Office 365 mailbox permission.
        /// </summary>
        private void grantOffice365MailboxPermission(Runspace runspaceOffice365)
        {
            if ((currentHire.UserConfig_Office365_GrantMailboxPermissionTo != null))
            {
                LoggerSimple.LogDebug("Granting Office365 mailbox permission");
                // This step blocks the thread for 20 seconds before the command whenever a grantee
                // is set, adding to the run time. The distribution-group step pauses the same way.
                Thread.Sleep(20 * 1000);
                Command cmd = new Command("Add-MailboxPermission");
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                cmd.Parameters.Add("User", currentHire.UserConfig_Office365_GrantMailboxPermissionTo);
                // The rights value is compared with the window's combo texts, so it must match
                // one of them exactly. Any other value adds no AccessRights parameter,
                // and the cmdlet is then called without one.
                if ((currentHire.UserConfig_Office365_AccessRights == IdentConstants.Office365_Access_Right_Full_Access))
                {
                    cmd.Parameters.Add("AccessRights", "FullAccess");
                }
                else if ((currentHire.UserConfig_Office365_AccessRights == IdentConstants.Office365_Access_Right_Read_Permission))
                {
                    cmd.Parameters.Add("AccessRights", "ReadPermission");
                }
                using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine.Commands.Add(cmd);
                    AdUtil.invokePipeLine(myPipeLine);
                }
            }
        }

        /// <summary>
        /// Grant Office 365 Send On Behalf To permissions.
        /// </summary>
        private void grantOffice365SendOnBehalfTo(Runspace runspaceOffice365)
        {
            // Only null skips this step; an empty string is still sent as the grantee.
            if ((currentHire.UserConfig_Office365_GrantSendOnBehalfTo != null))
            {
                LoggerSimple.LogDebug("Granting Office365 send-on-behalf-to");
                Command cmd = new Command("Set-Mailbox");
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                cmd.Parameters.Add("GrantSendOnBehalfTo", currentHire.UserConfig_Office365_GrantSendOnBehalfTo);
                using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine.Commands.Add(cmd);
                    AdUtil.invokePipeLine(myPipeLine);
                }
            }
        }

        /// <summary>
        /// Set Office 365 forward to.
        /// </summary>
        private void AddOff365ForwardTo(Runspace runspaceOffice365)
        {
            if ((currentHire.UserConfig_Office365_ForwardTo != null))
            {
                LoggerSimple.LogDebug("Setting Office365 forward-to");
                // The target is treated as an SMTP address when it contains "@" and as a recipient
                // identity otherwise. For example, "jdoe@domain" sets ForwardingSmtpAddress, while
                // "jdoe" sets ForwardingAddress. The two if blocks below are exclusive, so exactly
                // one parameter is added.
                bool isSmtp = currentHire.UserConfig_Office365_ForwardTo.Contains("@");
                Command cmd = new Command("Set-Mailbox");
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                if (isSmtp)
                {
                    cmd.Parameters.Add("ForwardingSmtpAddress", currentHire.UserConfig_Office365_ForwardTo);
                }
                if (!isSmtp)
                {
                    cmd.Parameters.Add("ForwardingAddress", currentHire.UserConfig_Office365_ForwardTo);
                }
                using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine.Commands.Add(cmd);
                    AdUtil.invokePipeLine(myPipeLine);
                }
            }
        }

        /// <summary>
        /// Add user to Office 365 DLs
        /// </summary>
        private void addUserToOffice365DLs(Runspace runspaceOffice365)
        {
            // An empty Groups collection skips this step, including the 20-second pause.
            if (currentHire.Groups.Count > 0)
            {
                LoggerSimple.LogDebug("Adding Office365 DLs");
                Thread.Sleep(20 * 1000);
                string Office365DlName;
                // The loop visits every group by index. Blank or whitespace names are skipped, and
                // each group gets its own pipeline. A failure on one group throws before the later
                // groups are added.
                for (int y = 0; y <= currentHire.Groups.Count - 1; y++)
                {
                    // ToString is called on each entry, so a null entry throws here.
                    Office365DlName = currentHire.Groups[y].ToString();
                    if (!String.IsNullOrWhiteSpace(Office365DlName))
                    {
                        Command cmd = new Command("Add-DistributionGroupMember");
                        cmd.Parameters.Add("Identity", Office365DlName);
                        cmd.Parameters.Add("Member", currentHire.SamAccountName);
                        using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                        {
                            myPipeLine.Commands.Add(cmd);
                            AdUtil.invokePipeLine(myPipeLine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assign Office 365 retention policy.
        /// </summary>
        private void setOffice365RetionPolicy(Runspace runspaceOffice365)
        {
            if ((currentHire.UserConfig_Office365_RententionPolicy != null))
            {
                LoggerSimple.LogDebug("Setting Office365 retention policy");
                Command cmd = new Command("Set-Mailbox");
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                cmd.Parameters.Add("RetentionPolicy", currentHire.UserConfig_Office365_RententionPolicy);
                using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine.Commands.Add(cmd);
                    AdUtil.invokePipeLine(myPipeLine);
                }
            }
        }

        /// <summary>
        /// Set Office 365 ActiveSync Policy.
        /// </summary>
        private void setOffice365ActiveSyncPOlicy(Runspace runspaceOffice365)
        {
            if ((currentHire.UserConfig_Office365_ActiveSyncPolicy != null))
            {
                LoggerSimple.LogDebug("Setting Office365 activesync policy");
                Command cmd = new Command("Set-CASMailbox");
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                cmd.Parameters.Add("ActiveSyncMailboxPolicy", currentHire.UserConfig_Office365_ActiveSyncPolicy);
                using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine.Commands.Add(cmd);
                    AdUtil.invokePipeLine(myPipeLine);
                }
            }
        }

        /// <summary>
        /// Assign Office 365 additional smptp address.
        /// </summary>
        private void setOffice365AdditionalSmtpAddress(Runspace runspaceOffice365)
        {
            // The address list is replaced as a whole, so this step first reads the current
            // addresses and then writes them back with the new one appended.
            if ((currentHire.UserConfig_Office365_AdditionalSMTPAddress != null))
            {
                LoggerSimple.LogDebug("Setting Office365 attional SMTP address");
                ArrayList adrList = new ArrayList();
                // get-Mailbox piped into Select-Object leaves one object whose only property is
                // EmailAddresses.
                Command cmd = new Command("get-Mailbox");
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                Command cmd1 = new Command("Select-Object");
                cmd1.Parameters.Add("Property", "EmailAddresses");

                using (Pipeline myPipeLine2 = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine2.Commands.Add(cmd);
                    myPipeLine2.Commands.Add(cmd1);
                    Collection<PSObject> output2 = AdUtil.invokePipeLine(myPipeLine2);
                    if (output2 != null)
                    {
                        foreach (PSObject psObject in output2)
                        {
                            // Select-Object creates note properties, which is why each property is
                            // read as PSNoteProperty.
                            foreach (PSNoteProperty myPropVar in psObject.Properties)
                            {
                                string b = myPropVar.Name;
                                object s = myPropVar.Value;
                                if (s != null)
                                {
                                    string str = s.ToString();
                                    // The collection's string form is split on single spaces, and
                                    // each token becomes one entry. For example, "SMTP:a@x
                                    // smtp:b@x" gives two entries before the new address is added.
                                    string[] va = str.Split(' ');
                                    foreach (string adr in va)
                                    {
                                        adrList.Add(adr);
                                    }
                                }
                            }
                        }
                    }
                }

                // The lowercase "smtp:" prefix adds the address as a secondary address, leaving
                // the primary one unchanged.
                adrList.Add("smtp:" + currentHire.UserConfig_Office365_AdditionalSMTPAddress);
                Command cmd2 = new Command("set-Mailbox");
                cmd2.Parameters.Add("Identity", currentHire.SamAccountName);
                // Entries read above are written back unchanged, so the result is the existing
                // addresses plus the one new address.
                cmd2.Parameters.Add("EmailAddresses", adrList);
                using (Pipeline myPipeLine3 = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine3.Commands.Add(cmd2);
                    AdUtil.invokePipeLine(myPipeLine3);
                }
            }
        }

        /// <summary>
        /// Assign Office 365 manager.
        /// </summary>
        private void setOffice365Upn(Runspace runspaceOffice365)
        {
            // Only null skips this step. The Manager field of the user is set to the configured
            // manager UPN.
            if ((currentHire.UserConfig_Office365_ManagerUPN != null))
            {
                LoggerSimple.LogDebug("Setting Office365 manager UPN");
                Command cmd = new Command("Set-User");
                cmd.Parameters.Add("Identity", currentHire.SamAccountName);
                cmd.Parameters.Add("Manager", currentHire.UserConfig_Office365_ManagerUPN);
                using (Pipeline myPipeLine = runspaceOffice365.CreatePipeline())
                {
                    myPipeLine.Commands.Add(cmd);
                    AdUtil.invokePipeLine(myPipeLine);
                }
            }
        }

        private Runspace openOffice365RemoteRunSpace()
        {
            // The credential is rebuilt from the environment settings each time a session is
            // opened.
            PSCredential creds = getOffice365Credential();
            WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://ps.outlook.com/powershell/"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", creds);
            // Basic authentication is used, and up to 9 connection redirects are followed before
            // opening fails.
            connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Basic;
            connectionInfo.MaximumConnectionRedirectionCount = 9;
            Runspace runspaceOffice365 = RunspaceFactory.CreateRunspace(connectionInfo);
            // The runspace is returned already open. Callers own it and must dispose it, as
            // createOffice365Accunt does with using.
            runspaceOffice365.Open();

            return runspaceOffice365;
        }
        private void createOffice365Account(Runspace Office365myRunSpace)
        {
            LoggerSimple.LogInfo(this.currentHire.SamAccountName, "Creating Office 365 MSOL Account");
            // Only the two constants are mapped: the UK one gives "GB" and the US one gives "US".
            // Every other value, including null, keeps this "US" default.
            string UsageLocation = "US";
            // Only the window's two combo texts are recognised. Every other value, including null,
            // gives "US".
            if ((currentHire.UserConfig_Office365_UsageLocation == IdentConstants.Office365_Usage_Location_UK))
            {
                UsageLocation = "GB";
            }
            else if ((currentHire.UserConfig_Office365_UsageLocation == IdentConstants.Office365_Usage_Location_US))
            {
                UsageLocation = "US";
            }
            using (Pipeline myPipeLine = Office365myRunSpace.CreatePipeline())
            {
                Command cmd = new Command("New-MsolUser");
                // The UPN is built from SamAccountName and the environment suffix; for example,
                // "jdoe" becomes "jdoe@" followed by the suffix. The license paths use the
                // configured UPN instead, and the Set-MsolUser call below must build the same
                // string to find this user.
                cmd.Parameters.Add("UserPrincipalName", currentHire.SamAccountName + "@" + currentHire.EnvironmentConfig_Office365_UPN);
                cmd.Parameters.Add("DisplayName", currentHire.DisplayName);
                // An empty SKU setting creates the user with no license. A null setting throws a
                // NullReferenceException before the account is created.
                if (currentHire.UserConfig_Office365_AccountSkuId.Length > 0)
                {
                    string[] License = currentHire.UserConfig_Office365_AccountSkuId.Split(',');
                    cmd.Parameters.Add("LicenseAssignment", License);
                }
                cmd.Parameters.Add("UsageLocation", UsageLocation);
                cmd.Parameters.Add("Password", currentHire.UserConfig_Office365_DefaultPassword);
                // Only an explicit true sends true. Any other value sends 0 for
                // ForceChangePassword.
                if ((currentHire.UserConfig_Office365_ForceChangePassword == true))
                {
                    cmd.Parameters.Add("ForceChangePassword", true);
                }
                else
                {
                    cmd.Parameters.Add("ForceChangePassword", 0);
                }
                myPipeLine.Commands.Add(cmd);
                AdUtil.invokePipeLine(myPipeLine);
            }
            // Profile fields go in a second call on the same runspace, after New-MsolUser has
            // returned. Each field is sent only when non-null, so empty strings are still written.
            using (Pipeline myPipeLine = Office365myRunSpace.CreatePipeline())
            {
                Command cmd = new Command("Set-MsolUser");
                cmd.Parameters.Add("UserPrincipalName", currentHire.SamAccountName + "@" + currentHire.EnvironmentConfig_Office365_UPN);
                if ((currentHire.LastName != null))
                {
                    cmd.Parameters.Add("LastName", currentHire.LastName);
                }
                if ((currentHire.FirstName != null))
                {
                    cmd.Parameters.Add("FirstName", currentHire.FirstName);
                }
                if ((currentHire.DeskPhone != null))
                {
                    cmd.Parameters.Add("PhoneNumber", currentHire.DeskPhone);
                }
                if ((currentHire.MobilePhone != null))
                {
                    cmd.Parameters.Add("MobilePhone", currentHire.MobilePhone);
                }
                if ((currentHire.Title != null))
                {
                    cmd.Parameters.Add("Title", currentHire.Title);
                }
                if ((currentHire.UserConfig_Office365_Department != null))
                {
                    cmd.Parameters.Add("Department", currentHire.UserConfig_Office365_Department);
                }
                if ((currentHire.UserConfig_Office365_Office != null))
                {
                    cmd.Parameters.Add("Office", currentHire.UserConfig_Office365_Office);
                }
                if ((currentHire.UserConfig_Office365_Fax != null))
                {
                    cmd.Parameters.Add("Fax", currentHire.UserConfig_Office365_Fax);
                }
                if ((currentHire.UserConfig_Office365_Street != null))
                {
                    cmd.Parameters.Add("StreetAddress", currentHire.UserConfig_Office365_Street);
                }
                if ((currentHire.UserConfig_Office365_City != null))
                {
                    cmd.Parameters.Add("City", currentHire.UserConfig_Office365_City);
                }
                if ((currentHire.UserConfig_Office365_Zip != null))
                {
                    cmd.Parameters.Add("PostalCode", currentHire.UserConfig_Office365_Zip);
                }
                if ((currentHire.UserConfig_Office365_State != null))
                {
                    cmd.Parameters.Add("State", currentHire.UserConfig_Office365_State);
                }
                if ((currentHire.UserConfig_Office365_AlternateEmailAddress != null))
                {
                    cmd.Parameters.Add("AlternateEmailAddresses", currentHire.UserConfig_Office365_AlternateEmailAddress);
                }
                // PasswordNeverExpires is always sent, whatever its value.
                cmd.Parameters.Add("PasswordNeverExpires", currentHire.UserConfig_Office365_PasswordNeverExpires);
                myPipeLine.Commands.Add(cmd);
                AdUtil.invokePipeLine(myPipeLine);
            }
        }
        private Runspace openOffice365RunSpace()
        {
            // The local runspace must import MSOnline and then connect before any Msol cmdlet can
            // run in it, so this order is required.
            RunspaceConfiguration RsConfiguration = RunspaceConfiguration.Create();
            Runspace myRunSpace = RunspaceFactory.CreateRunspace(RsConfiguration);
            myRunSpace.Open();
            using (Pipeline myPipeLine = myRunSpace.CreatePipeline())
            {
                Command cmd = new Command("Import-Module");
                cmd.Parameters.Add("Name", "MSOnline");
                myPipeLine.Commands.Add(cmd);
                AdUtil.invokePipeLine(myPipeLine);
            }
            PSCredential Creds = getOffice365Credential();
            using (Pipeline myPipeLine = myRunSpace.CreatePipeline())
            {
                Command cmd = new Command("Connect-MsolService");
                cmd.Parameters.Add("Credential", Creds);
                myPipeLine.Commands.Add(cmd);
                AdUtil.invokePipeLine(myPipeLine);
                // Returning from inside the using block disposes only the pipeline. The runspace
                // stays open and connected, and the caller must dispose it.
                return myRunSpace;
            }
        }
        private PSCredential getOffice365Credential()
        {
            // The password is copied character by character into a SecureString for PSCredential.
            // A null password throws on ToCharArray.
            string strPassword = currentHire.EnvironmentConfig_Office365_PW;
            SecureString secureStringPassword = new SecureString();
            foreach (char c in strPassword.ToCharArray())
            {
                secureStringPassword.AppendChar(c);
            }
            PSCredential Creds = new PSCredential(currentHire.EnvironmentConfig_Office365_UserID, secureStringPassword);
            return Creds;
        }


        /// <summary>
        /// Check if the server has Directory Synchronization (DirSync) installed.
        /// </summary>
        /// <param name="serverName">DirSync server</param>
        /// <returns></returns>
        internal static bool TestSyncServer(string serverName)
        {
            try
            {
                LoggerSimple.LogDebug("Check if DirSync is installed on server: " + serverName);
                String shellUri = "http://schemas.microsoft.com/powershell/Microsoft.PowerShell";
                PSCredential credentials = null;
                // The session uses plain WSMan on port 5985 without SSL and with a null
                // credential, so it runs under the identity of the current process.
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(useSsl: false, computerName: serverName, port: 5985, appName: "/wsman", shellUri: shellUri, credential: credentials);
                using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
                {
                    runspace.Open();
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Get-PSSnapin");
                        powerShell.AddParameter("Registered");
                        // The server counts as a sync server only if the string form of a
                        // registered snap-in equals the literal below exactly. If none matches,
                        // the method returns false.
                        var results = powerShell.Invoke();
                        foreach (var item in results)
                        {
                            if(item.ToString()== "MIIS.MA.Config")
                            {
                                LoggerSimple.LogDebug("Found DirSync installation on server: " + serverName);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Failed when testing Office365 Sync Server: " + ex.Message);
                // Connection or command failures are logged and thrown again to the caller. A
                // server that answers but lacks the snap-in returns false instead.
                throw ex;
            }
            return false;
        }

        /// <summary>
        /// Starts Directory Synchronization (DirSync) for Office365.
        /// </summary>
        /// <param name="serverName">Name of the DirSync server</param>
        internal static void startDircSync(String serverName)
        {
            try
            {
                String shellUri = "http://schemas.microsoft.com/powershell/Microsoft.PowerShell";
                PSCredential credentials = null;
                LoggerSimple.LogDebug("Trying to connect to Office365 Sync Server: " + serverName + ", port: 5985");
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(useSsl: false, computerName: serverName, port: 5985, appName: "/wsman", shellUri: shellUri, credential: credentials);
                // All three commands share this one runspace, so the snap-in and module loaded by
                // the first two are still present when the sync command runs. Each command gets
                // its own PowerShell instance, so no command is piped into the next.
                using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
                {
                    runspace.Open();
                    LoggerSimple.LogDebug("Running Add-PSSnapin on Office365 Sync Server: " + serverName);
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Add-PSSnapin");
                        powerShell.AddParameter("Name", "Coexistence-Configuration");
                        Collection<PSObject> results = powerShell.Invoke();
                        foreach (var item in results)
                        {
                            // Output from each command is written to the console and to the debug
                            // or info log. It is not inspected, so a command that reports a
                            // problem in its output but does not throw still lets the next one
                            // run.
                            System.Console.Out.WriteLine(item.ToString());

                            LoggerSimple.LogDebug("Add-PSSnapin outputer: " + item.ToString());
                        }
                    }
                    LoggerSimple.LogDebug("Running import-module -Name dirsync on Office365 Sync Server: " + serverName);
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("import-module");
                        powerShell.AddParameter("Name", "dirsync");
                        Collection<PSObject> results = powerShell.Invoke();
                        foreach (var item in results)
                        {
                            System.Console.Out.WriteLine(item.ToString());
                            LoggerSimple.LogInfo("DirSync import-module dirsync: " + item.ToString());
                        }
                    }
                    LoggerSimple.LogDebug("Running Start-OnlineCoexistenceSync on Office365 Sync Server: " + serverName);
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Start-OnlineCoexistenceSync");
                        Collection<PSObject> results = powerShell.Invoke();
                        foreach (var item in results)
                        {
                            System.Console.Out.WriteLine(item.ToString());
                            LoggerSimple.LogInfo("Start-OnlineCoexistenceSync output: " + item.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Failed when starting Office365 DirSync: " + ex.Message);
                // Failures are rethrown. assignOffice365License catches them and continues, so
                // there a failed sync start only delays or prevents the user's appearance online.
                throw ex;
            }
        }

        #endregion
    }
}
