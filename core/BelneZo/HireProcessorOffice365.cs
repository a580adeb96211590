/*
 * Provisions a new hire's Office 365 account in one of three ways, chosen by the provisioning-mode
 * setting. "License Only" and "Hybrid" wait for an on-premises directory sync to bring the user
 * into the tenant, then set its usage location and license. Any other mode creates the cloud
 * account directly, waits for its mailbox, then applies manager, extra SMTP address, groups,
 * forwarding, company and address-list settings. Cloud changes go through OAuthHelper, while sync
 * is triggered on a configured server over PowerShell remoting, trying AD Connect, then the
 * scheduled task, then the older coexistence cmdlet. Every wait blocks the calling thread with
 * Thread.Sleep, and progress is reported at percentages between 50 and 76.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Remoting;
using System.Management.Automation.Runspaces;
using System.Security;
using SelvaTor.AppCode.OAuth;
using SelvaTor;
using FenroNex.AppCode;


namespace BelneZo
{
    /// <summary>
    /// Provisions Office 365 for a single hire; every method reads its settings from currentHire,
    /// which the constructor assigns.
    /// </summary>
    public class HireProcessorOffice365 : AbstractAdProcessor
    {
        /// <summary>
        /// Starts true and is cleared by the first assignOffice365License call on this instance, so
        /// later calls skip the 5-second pause and the initial sync and go straight to polling.
        /// </summary>
        private bool needWaitForSync = true;

        /// <summary>
        /// Stores the hire, the progress callback and the notification store in inherited members;
        /// hireData is also passed to the base constructor.
        /// </summary>
        public HireProcessorOffice365(HireDataAd hireData, HireProgressHandler updateHandler, NotificationMessageStore notificationMessageStore) : base(hireData)
        {
            currentHire = hireData;
            ProgressHandler = updateHandler;
            this.notificationMessageStore = notificationMessageStore;
        }

        /// <summary>
        /// The mode strings are matched exactly and are case-sensitive, so a value such as "hybrid"
        /// falls through to the cloud-only creation path. The two early returns skip the manager,
        /// SMTP address, forwarding, attribute and address-list steps; those modes only license the
        /// user and add groups.
        /// </summary>
        public void createOffice365Account()
        {
            LoggerSimple.LogInfo(currentHire.UserConfig_Office365_AccountUPN, "Creating Office 365 User");
            if (currentHire.UserConfig_Office365_Provisioning_Mode == "License Only")
            {
                reportProgress(55, "License only mode. Assigning Office 365 license");
                // false: license only, with no remote mailbox.
                assignOffice365License(false);
                addUserToOffice365DLs();
                return;
            }
            if (currentHire.UserConfig_Office365_Provisioning_Mode == "Hybrid")
            {
                reportProgress(55, "Hybrid mode. Assigning Office 365 license and enable remote mailbox");
                // true asks for a remote mailbox, but assignOffice365License enables it only when
                // a hybrid server is configured as well.
                assignOffice365License(true);
                addUserToOffice365DLs();
                return;
            }

            // Validates the SKUs, creates the account and assigns the license. If every license
            // attempt fails it throws, and none of the steps below run.
            createOffice365AccountInternal();

            reportProgress(50, "Waiting for cloud account to be created");
            // Fixed 10-second pause before the first mailbox check.
            System.Threading.Thread.Sleep(10000);
            LoggerSimple.LogInfo(currentHire.UserConfig_Office365_AccountUPN, "Creating Office 365 Exchange Mailbox");
            

            // The mailbox is polled only when a license is configured; otherwise the follow-up
            // steps run at once.
            if (!string.IsNullOrEmpty(this.currentHire.UserConfig_Office365_LiceneMode_License))
            {
                // Up to 30 checks, 10 seconds apart, for roughly five minutes. If the mailbox
                // never appears the loop ends without an error and the follow-up steps still run.
                // The counter starts at 0, so the third failed check reports "2/30".
                for (int i = 0; i < 30; i++)
                {
                    // .Result blocks until the lookup finishes. A failed lookup throws an
                    // AggregateException that nothing here catches, so it ends the whole method.
                    if (OAuthHelper.hasMailbox(currentHire.UserConfig_Office365_AccountUPN).Result)
                    {
                        reportProgress(55, "Cloud mailbox has been created");
                        LoggerSimple.LogInfo(currentHire.UserConfig_Office365_AccountUPN, "Cloud mailbox has been created");
                        break;
                    }
                    reportProgress(55, "Waiting for cloud mailbox creation: " + i + "/30");
                    System.Threading.Thread.Sleep(10000);
                }
            }
            // setOffice365ManagerUpn catches its own errors, so a bad manager never stops group
            // assignment. addUserToOffice365DLs throws after it has tried every group, and that
            // throw skips forwarding, attributes and address-list hiding.
            setOffice365ManagerUpn();
            setOffice365AdditionalSmtpAddress();
            addUserToOffice365DLs();
            AddOff365ForwardTo();
            setOffice365Attributes();
            // Passes null because the method ignores its runspace parameter and works through
            // OAuthHelper.
            hideFromGlobalAddressListOffice365(null);
            LoggerSimple.LogInfo(currentHire.UserConfig_Office365_AccountUPN, "Creating Office 365 User...COMPLETED");
        }

        /// <summary>
        /// Ignores the runspace argument and returns the same mailbox lookup used in
        /// createOffice365Account, blocking on .Result.
        /// </summary>
        private bool checkForMailboxCreation(Runspace runspaceOffice365)
        {
            return OAuthHelper.hasMailbox(currentHire.UserConfig_Office365_AccountUPN).Result;
        }

        /// <summary>
        /// Steps run in a fixed order: check SKUs, trigger sync, poll until the synced user
        /// appears, optionally enable a remote mailbox, set usage location, assign the license and
        /// verify it. The license cannot be assigned until the user exists in the tenant, so a
        /// failed sync throws before any license work starts.
        /// </summary>
        private void assignOffice365License(bool enableRemoteMailbox)
        {
            LoggerSimple.LogDebug("Start to assign Office365 license");
            if (string.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_LiceneMode_License))
            {
                // No license SKU configured on the template: fail early with a clear, actionable message.
                throw new Exception("No Office 365 license is configured for this hire (the template license setting is blank). Set a license SKU before provisioning in Hybrid or License Only mode.");
            }
            // Throws on an unknown SKU or one with no active units, before any sync is started.
            validateLicenseSkuAvailability();
            reportProgress(56, "Waiting 5 seconds before starting DirSync");
            // Only the first call on this instance pauses and forces a sync; later calls rely on
            // the sync already started.
            if (needWaitForSync)
            {
                // Five one-second sleeps give the 5-second wait named in the progress message.
                for (int i = 0; i < 5; i++)
                {
                    System.Threading.Thread.Sleep(1000);
                }
                // Does nothing when no sync server is configured, and logs start errors instead of
                // throwing them, so polling always follows.
                startAdSync();
                needWaitForSync = false;
            }
            DateTime startDateTime = DateTime.Now;
            bool foundDirSyncUser = false;
            // The outer 5-minute limit is only checked between 2-minute polling windows, and a new
            // sync starts after each window that ends without the user. Trace: windows run from 0
            // to 2, 2 to 4 and 4 to 6 minutes, so a user that never appears is given up on after
            // about six minutes and three re-syncs.
            while (DateTime.Now.Subtract(startDateTime).TotalMinutes < 5)
            {
                DateTime startTime = DateTime.Now;
                while (DateTime.Now.Subtract(startTime).TotalMinutes < 2)
                {
                    // Elapsed time is measured from the start of the outer loop, so the count can
                    // pass 300, as traced above.
                    reportProgress(56, "Waiting for Office 365 DirSync for: " + currentHire.UserConfig_Office365_AccountUPN + ". Waited: " + (int)DateTime.Now.Subtract(startDateTime).TotalSeconds + "/300 seconds");
                    try
                    {
                        // checkOffice365UserSync returns false instead of throwing when the lookup
                        // fails, so a lookup error counts as "not synced yet".
                        if (checkOffice365UserSync())
                        {
                            reportProgress(57, "Found Office 365 user.  DirSync completed for: " + currentHire.UserConfig_Office365_AccountUPN);
                            foundDirSyncUser = true;
                            break;
                        }
                        // A 5-second gap allows about 24 checks per 2-minute window.
                        System.Threading.Thread.Sleep(5000);
                    }
                    catch (Exception e)
                    {
                        LoggerSimple.LogDebug("Office365", "Check status for new Office 365 account: " + e.Message);
                        reportProgress(58, "Check Office 365 status: " + e.Message);
                    }
                }
                if (foundDirSyncUser)
                {
                    break;
                }
                startAdSync();
            }
            // Reached only after the outer loop runs out of time without finding the user.
            if (!foundDirSyncUser)
            {
                // Dump the tenant's synced-user list to the logs for diagnosis.
                OAuthHelper.dumpOffice365UserSync();
                String syncServer = currentHire.UserConfig_Office365_Sync_Server;
                // The sync server is added to the message only when one is configured.
                string errorMessage = "Cannot find user in Office 365. DirSync did not work for user: " + currentHire.UserConfig_Office365_AccountUPN
                    + (String.IsNullOrWhiteSpace(syncServer) ? "" : " (sync server: " + syncServer + ")")
                    + "\r\r\nPlease check Azure AD Connect settings and ensure Office 365 UPN domain match";
                LoggerSimple.LogError(currentHire.UserConfig_Office365_AccountUPN, errorMessage);
                reportProgress(58, errorMessage);
                throw new Exception(errorMessage);
            }

            // Runs only once the cloud user exists. In Hybrid mode with no hybrid server
            // configured the remote mailbox step is skipped without any message.
            if (enableRemoteMailbox && !String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Hybrid_Server))
            {
                reportProgress(57, "Enable Office 365 remote mailbox");
                HireProcessorExchange2010.runEnableRemoteMailbox(
                    currentHire.UserConfig_Office365_Hybrid_Server,
                    currentHire.UserConfig_Office365_Hybrid_DomainController,
                    currentHire.getAdPropertyAsString(AdUserProperty.mail),
                    currentHire.UserConfig_Office365_RemoteRoutingAddress
                    );
            }

            reportProgress(58, "Start to assign Office 365 license for: " + currentHire.UserConfig_Office365_AccountUPN);

            // Fallback chain: the configured country name, then the US constant, then the literal
            // "US" if even that name is missing from CountryList. For example, a name not in the
            // list logs a warning and uses the US entry's two-letter code.
            String usageLocationForLicense = currentHire.UserConfig_Office365_UsageLocation;
            if (String.IsNullOrWhiteSpace(usageLocationForLicense))
            {
                usageLocationForLicense = IdentConstants.Office365_Usage_Location_US;
            }
            // The setting is looked up by country name, and the two-letter code is what gets sent
            // to the tenant.
            Country country = CountryList.getCountryByName(usageLocationForLicense);
            if (country == null)
            {
                LoggerSimple.LogWarn("Cannot find country: " + usageLocationForLicense);
                country = CountryList.getCountryByName(IdentConstants.Office365_Usage_Location_US);
            }
            LoggerSimple.LogDebug("Office 365 user country: " + (country!=null ?  country.TwoDigitCode : "Not set, use US"));
            // The literal "US" is used only when the fallback lookup also returns null.
            String usageLocationCode = country != null ? country.TwoDigitCode : "US";
            try
            {
                // Here a usage-location failure is fatal: Wait throws an AggregateException into
                // the catch below, which rethrows it. In createOffice365AccountInternal the same
                // failure is only logged.
                OAuthHelper.setUsageLocation(currentHire.UserConfig_Office365_AccountUPN, usageLocationCode).Wait();
                // One attempt only, unlike the five retries in createOffice365AccountInternal; any
                // error goes straight to the catch.
                OAuthHelper.assignLicenseForUser(currentHire.UserConfig_Office365_AccountUPN, currentHire.UserConfig_Office365_LiceneMode_License, currentHire.UserConfig_Office365_LicenseMode_AccountServiePaln);
                // Verify that the tenant now shows a license for the user; report an explicit error otherwise.
                if (!checkOffice365UserLicenseAssigned())
                {
                    throw new Exception("Office 365 license verification failed for " + currentHire.UserConfig_Office365_AccountUPN + ": no license is assigned to the user after assignment. Check the license SKU and available licenses in the tenant, then assign the license manually.");
                }
            }
            catch (Exception e)
            {
                // Logs and reports the error, then rethrows the same exception to the caller.
                LoggerSimple.LogError(currentHire.UserConfig_Office365_AccountUPN, "Failed to assign Office365 license", e);
                reportProgress(58, "Office 365 error: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Starts a sync only when a sync server is configured. Failures are logged and reported
        /// but never thrown, so callers keep polling.
        /// </summary>
        private void startAdSync()
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Sync_Server))
            {
                try
                {
                    reportProgress(56, "Starting Office 365 DirSync on server: " + currentHire.UserConfig_Office365_Sync_Server);
                    // The version setting decides which sync methods are tried; see startDircSync.
                    startDircSync(currentHire.UserConfig_Office365_Sync_Server, currentHire.UserConfig_Office365_Sync_Version);
                    LoggerSimple.LogDebug("Office 365 DirSync started");
                }
                catch (Exception e)
                {
                    LoggerSimple.LogError("DirSync", "Failed to start DirSync", e);
                    reportProgress(56, "Office 365 DirSync error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// A non-null object id means the user exists in the tenant. Any lookup exception is logged
        /// as a warning and read as "not synced".
        /// </summary>
        private bool checkOffice365UserSync()
        {
            try
            {
                LoggerSimple.LogDebug(currentHire.UserConfig_Office365_AccountUPN, "Check if user is synced for Office 365. UPN: " + currentHire.UserConfig_Office365_AccountUPN);
                String userObjectId = OAuthHelper.findUserByUPN(currentHire.UserConfig_Office365_AccountUPN);
                return userObjectId != null;
            }
            catch (Exception e)
            {
                LoggerSimple.LogWarn(currentHire.UserConfig_Office365_AccountUPN, "Failed to check Office365 DirSync user", e);
                return false;
            }
        }

        /// <summary>
        /// Blocks on the async license lookup. A failing lookup is logged and returns false.
        /// </summary>
        private bool checkOffice365UserLicenseAssigned()
        {
            try
            {
                var licenseAssigned = OAuthHelper.isUserLicenced(currentHire.UserConfig_Office365_AccountUPN);
                return licenseAssigned.Result;
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(currentHire.UserConfig_Office365_AccountUPN, "Failed to check Office 365 license for  user", e);
                return false;
            }
        }

        /// <summary>
        /// Validates that every configured Office 365 license SKU exists in the tenant and has a free unit before provisioning.
        /// A blank SKU list is a no-op.
        /// </summary>
        private void validateLicenseSkuAvailability()
        {
            // The setting is a comma-separated list of SKU ids.
            String licenses = currentHire.UserConfig_Office365_LiceneMode_License;
            if (string.IsNullOrWhiteSpace(licenses))
            {
                return;
            }
            // All tenant SKUs are fetched once and every token is checked against them. .Result
            // blocks, and a failure surfaces as an AggregateException.
            BlockingCollection<Office365Sku> allTenantSkus = OAuthHelper.getAllLicenses().Result;
            foreach (String skuToken in licenses.Split(','))
            {
                // Tokens are trimmed and blank tokens are skipped, so "A, ,B" checks only A and B.
                String skuId = skuToken.Trim();
                if (string.IsNullOrWhiteSpace(skuId))
                {
                    continue;
                }
                Office365Sku matchedSku = null;
                // Linear scan with an exact, case-sensitive match on AccountSkuId; the first match
                // wins.
                foreach (Office365Sku tenantSku in allTenantSkus)
                {
                    if (tenantSku.AccountSkuId == skuId)
                    {
                        matchedSku = tenantSku;
                        break;
                    }
                }
                if (matchedSku == null)
                {
                    throw new Exception("Invalid Office 365 license SKU: '" + skuId + "'. The SKU does not exist in this tenant. Check the template license setting.");
                }
                // Only ActiveUnits is tested; ComsumedUnit appears only in the message. The first
                // SKU that fails stops the check with an exception.
                if (matchedSku.ActiveUnits <= 0)
                {
                    throw new Exception("No free Office 365 licenses for SKU '" + skuId + "' (free: " + matchedSku.ActiveUnits + ", consumed: " + matchedSku.ComsumedUnit + "). Free up or buy a license before provisioning.");
                }
            }
        }

        /// <summary>
        /// Runs Enable-Mailbox with the Archive switch on the given runspace, only when the archive
        /// flag is set. Archive is added with no value, so it is passed as a switch.
        /// </summary>
        private void archiveOffice365Mailbox(Runspace runspaceOffice365)
        {
            if (currentHire.UserConfig_Office365_ArchiveMailbox)
            {
                LoggerSimple.LogDebug("Archiving Office365 mailbox");
                Command enableMailbox = new Command("Enable-Mailbox");
                enableMailbox.Parameters.Add("Identity", currentHire.UserConfig_Office365_AccountUPN);
                enableMailbox.Parameters.Add("Archive");

                using (Pipeline pipeline = runspaceOffice365.CreatePipeline())
                {
                    pipeline.Commands.Add(enableMailbox);
                    var result = AdUtil.invokePipeLine(pipeline);
                }
            }
        }

        /// <summary>
        /// Grants another user access to the new mailbox through the given runspace, only when a
        /// grantee is configured.
        /// </summary>
        private void grantOffice365MailboxPermission(Runspace runspaceOffice365)
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_GrantMailboxPermissionTo))
            {
                LoggerSimple.LogDebug("Granting Office365 mailbox permission");
                // Waits 20 seconds before running Add-MailboxPermission.
                System.Threading.Thread.Sleep(20000);

                Command grantMailboxPermission = new Command("Add-MailboxPermission");
                grantMailboxPermission.Parameters.Add("Identity", currentHire.UserConfig_Office365_AccountUPN);
                grantMailboxPermission.Parameters.Add("User", currentHire.UserConfig_Office365_GrantMailboxPermissionTo);
                // AutoMapping is passed as a plain boolean taken from the hire's flag.
                grantMailboxPermission.Parameters.Add("AutoMapping", currentHire.AutoMapiing ? true : false);


                // AccessRights is added only for the exact values "FullAccess" or
                // "ReadPermission"; any other value leaves the parameter out.
                if (currentHire.UserConfig_Office365_AccessRights == "FullAccess")
                {
                    grantMailboxPermission.Parameters.Add("AccessRights", "FullAccess");
                }
                else if (currentHire.UserConfig_Office365_AccessRights == "ReadPermission")
                {
                    grantMailboxPermission.Parameters.Add("AccessRights", "ReadPermission");
                }

                using (Pipeline pipeline = runspaceOffice365.CreatePipeline())
                {
                    pipeline.Commands.Add(grantMailboxPermission);
                    var collection = AdUtil.invokePipeLine(pipeline);
                }
            }
        }

        /// <summary>
        /// Sets GrantSendOnBehalfTo on the mailbox with Set-Mailbox, only when a value is
        /// configured. The whole string is passed as one parameter value.
        /// </summary>
        private void grantOffice365SendOnBehalfTo(Runspace runspaceOffice365)
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_GrantSendOnBehalfTo))
            {
                LoggerSimple.LogDebug("Granting Office365 send-on-behalf-to");
                Command sendOnBehalfTo = new Command("Set-Mailbox");
                sendOnBehalfTo.Parameters.Add("Identity", currentHire.UserConfig_Office365_AccountUPN);
                sendOnBehalfTo.Parameters.Add("GrantSendOnBehalfTo", currentHire.UserConfig_Office365_GrantSendOnBehalfTo);

                using (Pipeline pipeline = runspaceOffice365.CreatePipeline())
                {
                    pipeline.Commands.Add(sendOnBehalfTo);
                    var collection = AdUtil.invokePipeLine(pipeline);
                }
            }
        }

        /// <summary>
        /// The runspace parameter is ignored; hiding is done through OAuthHelper, and only when the
        /// hide flag is set.
        /// </summary>
        private void hideFromGlobalAddressListOffice365(Runspace runspaceOffice365)
        {
            if (currentHire.UserConfig_Office365_HideFromGal)
            {
                LoggerSimple.LogDebug("Hide Office365 mailbox from global address list");
                OAuthHelper.hideFromGlobalAddressList(currentHire.UserConfig_Office365_AccountUPN);
            }
        }

        /// <summary>
        /// The whole forward-to string is passed to OAuthHelper as is, without being split.
        /// </summary>
        private void AddOff365ForwardTo()
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_ForwardTo))
            {
                OAuthHelper.setForwardMailAddresses(currentHire.UserConfig_Office365_AccountUPN, currentHire.UserConfig_Office365_ForwardTo);
                LoggerSimple.LogDebug("Setting Office365 forward-to");
            }
        }

        /// <summary>
        /// Returns at once when the hire has no groups. Null or blank entries are skipped. Each
        /// group is tried in turn, and failures are gathered and thrown together at the end.
        /// </summary>
        private void addUserToOffice365DLs()
        {
            if (currentHire.Office365Groups == null || currentHire.Office365Groups.Count == 0)
            {
                return;
            }
            LoggerSimple.LogDebug("Adding Office365 DLs");
            // Collect per-group failures and report them together.
            List<String> failedGroups = new List<String>();
            for (int i = 0; i < currentHire.Office365Groups.Count; i++)
            {
                String groupName = currentHire.Office365Groups[i]?.ToString();
                if (string.IsNullOrWhiteSpace(groupName))
                {
                    continue;
                }
                try
                {
                    // Wait wraps any async failure in an AggregateException. Only that type is
                    // caught, so any other exception stops the loop at once.
                    OAuthHelper.addUserToGroup(currentHire.UserConfig_Office365_AccountUPN, groupName).Wait();
                }
                catch (AggregateException ae)
                {
                    // Unwraps the AggregateException so the log and progress message show the real
                    // cause.
                    Exception cause = ae.InnerException ?? ae;
                    failedGroups.Add(groupName);
                    LoggerSimple.LogError(currentHire.UserConfig_Office365_AccountUPN, "Failed to assign Office365 group: " + groupName + ". " + cause.Message, cause);
                    reportProgress(58, "Office 365 group error for '" + groupName + "': " + cause.Message);
                }
            }
            // Runs after every group has been tried. For example, if two of three groups fail, the
            // message lists both names, separated by commas.
            if (failedGroups.Count > 0)
            {
                string message = "Failed to add user to Office 365 group(s): " + string.Join(", ", failedGroups) + ". Add the user to these groups manually (Entra ID / Exchange Admin Center), or check that the app registration has GroupMember.ReadWrite.All permission with admin consent.";
                LoggerSimple.LogError(currentHire.UserConfig_Office365_AccountUPN, message);
                reportProgress(58, message);
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Applies the retention policy with Set-Mailbox through the given runspace, only when one
        /// is configured.
        /// </summary>
        private void setOffice365RetionPolicy(Runspace runspaceOffice365)
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_RententionPolicy))
            {
                LoggerSimple.LogDebug("Setting Office365 retention policy");
                Command grantMailboxPermission = new Command("Set-Mailbox");
                grantMailboxPermission.Parameters.Add("Identity", currentHire.UserConfig_Office365_AccountUPN);
                grantMailboxPermission.Parameters.Add("RetentionPolicy", currentHire.UserConfig_Office365_RententionPolicy);
                using (Pipeline pipeline = runspaceOffice365.CreatePipeline())
                {
                    pipeline.Commands.Add(grantMailboxPermission);
                    var collection = AdUtil.invokePipeLine(pipeline);
                }
            }
        }

        /// <summary>
        /// Applies the address book policy with Set-Mailbox through the given runspace, only when
        /// one is configured.
        /// </summary>
        private void setOffice365AddressBookPolicy(Runspace runspaceOffice365)
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_AddressBookPolicy))
            {
                LoggerSimple.LogDebug("Setting Office365 address book policy");
                Command grantMailboxPermission = new Command("Set-Mailbox");
                grantMailboxPermission.Parameters.Add("Identity", currentHire.UserConfig_Office365_AccountUPN);
                grantMailboxPermission.Parameters.Add("AddressBookPolicy", currentHire.UserConfig_Office365_AddressBookPolicy);
                using (Pipeline pipeline = runspaceOffice365.CreatePipeline())
                {
                    pipeline.Commands.Add(grantMailboxPermission);
                    var collection = AdUtil.invokePipeLine(pipeline);
                }
            }
        }

        /// <summary>
        /// Applies the ActiveSync mailbox policy with Set-CASMailbox rather than Set-Mailbox, only
        /// when one is configured.
        /// </summary>
        private void setOffice365ActiveSyncPOlicy(Runspace runspaceOffice365)
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_ActiveSyncPolicy))
            {
                LoggerSimple.LogDebug("Setting Office365 activesync policy");
                Command grantMailboxPermission = new Command("Set-CASMailbox");
                grantMailboxPermission.Parameters.Add("Identity", currentHire.UserConfig_Office365_AccountUPN);
                grantMailboxPermission.Parameters.Add("ActiveSyncMailboxPolicy", currentHire.UserConfig_Office365_ActiveSyncPolicy);
                using (Pipeline pipeline = runspaceOffice365.CreatePipeline())
                {
                    pipeline.Commands.Add(grantMailboxPermission);
                    var collection = AdUtil.invokePipeLine(pipeline);
                }
            }
        }

        /// <summary>
        /// The configured value is put into a one-item list without being split, so several
        /// addresses in one string are passed as a single entry.
        /// </summary>
        private void setOffice365AdditionalSmtpAddress()
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_AdditionalSMTPAddress))
            {
                LoggerSimple.LogDebug("Setting Office365 attional SMTP addresses");
                List<string> attionalAddresses = new List<String>();
                attionalAddresses.Add(currentHire.UserConfig_Office365_AdditionalSMTPAddress);
                OAuthHelper.setAttionalMailAddresses(currentHire.UserConfig_Office365_AccountUPN, attionalAddresses);
            }
        }

        /// <summary>
        /// Only the company value is sent, and only when it is non-blank.
        /// </summary>
        private void setOffice365Attributes()
        {
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Company))
            {
                OAuthHelper.setUserAttributes(currentHire.UserConfig_Office365_AccountUPN, currentHire.UserConfig_Office365_Company);
            }
        }

        /// <summary>
        /// Sets the Office 365 manager. A manager UPN is resolved to the display name required by OAuthHelper.setUserManager.
        /// Failures are logged and reported, and processing continues.
        /// </summary>
        private void setOffice365ManagerUpn()
        {
            try
            {
                // The manager UPN setting is used first, with the plain manager setting as the
                // fallback. If both are blank the method returns without a message.
                String managerValue = currentHire.UserConfig_Office365_ManagerUPN;
                if (string.IsNullOrWhiteSpace(managerValue))
                {
                    managerValue = currentHire.UserConfig_Office365_Manager;
                }
                if (string.IsNullOrWhiteSpace(managerValue))
                {
                    return;
                }

                string managerDisplayName = managerValue;
                // A value containing "@" is read as a UPN and resolved to a display name, and the
                // method returns with an error if no user is found. A value without "@" is passed
                // through unchanged as the display name.
                if (managerValue.Contains("@"))
                {
                    string foundDisplayName = OAuthHelper.findUserDisplayNameByUPN(managerValue);
                    if (string.IsNullOrWhiteSpace(foundDisplayName))
                    {
                        string message = "Cannot set Office 365 manager: no user found for UPN '" + managerValue + "'";
                        LoggerSimple.LogError(currentHire.UserConfig_Office365_AccountUPN, message);
                        reportProgress(55, message);
                        return;
                    }
                    managerDisplayName = foundDisplayName;
                }

                // Wait surfaces failures as an AggregateException, which the catch below logs and
                // reports without rethrowing.
                OAuthHelper.setUserManager(currentHire.UserConfig_Office365_AccountUPN, managerDisplayName).Wait();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(currentHire.UserConfig_Office365_AccountUPN, "Failed to set Office 365 manager; continuing with group assignment", e);
                reportProgress(55, "Failed to set Office 365 manager: " + e.Message);
            }
        }

        /// <summary>
        /// Creates the cloud account, waits up to about a minute for it to appear, sets the usage
        /// location and assigns the license with retries. Only a license failure on the final
        /// attempt escapes to the caller.
        /// </summary>
        private void createOffice365AccountInternal()
        {
            String upn = currentHire.UserConfig_Office365_AccountUPN;
            LoggerSimple.LogInfo(upn, "Creating Office 365 Account");

            // Validate before creating the account, so an invalid or out-of-stock SKU fails while no account exists yet.
            validateLicenseSkuAvailability();

            reportProgress(75, "Creating Office365 user account");

            // Create the Office365 user account
            OAuthHelper.createNewOffice365Account(currentHire).Wait();

            // Wait for the Office365 account to be fully provisioned before assigning license
            reportProgress(76, "Waiting for Office365 account to be ready for license assignment");
            // Up to 30 lookups, 2 seconds apart, for about 60 seconds. The logged readiness time
            // is i × 2, so a hit on the fourth lookup (i = 3) logs "6 seconds" and leaves out the
            // time spent on the calls themselves.
            bool userReady = false;
            for (int i = 0; i < 30; i++)
            {
                try
                {
                    String userObjectId = OAuthHelper.findUserByUPN(upn);
                    if (userObjectId != null)
                    {
                        LoggerSimple.LogInfo(upn, "Office365 account is ready after " + (i * 2) + " seconds");
                        userReady = true;
                        break;
                    }
                }
                catch
                {
                    // Ignore errors, just wait
                }
                reportProgress(76, "Waiting for Office365 account: " + i + "/30");
                System.Threading.Thread.Sleep(2000);
            }
            // A timeout is only logged; the license assignment below still runs.
            if (!userReady)
            {
                LoggerSimple.LogWarn(upn, "Office365 account did not become ready within timeout, attempting license assignment anyway");
            }

            // Set the usage location (required for license assignment). Non-fatal: a failure here is logged and the
            // license assignment still runs.
            try
            {
                // Same country fallback chain as in assignOffice365License.
                String usageLocation = currentHire.UserConfig_Office365_UsageLocation;
                if (String.IsNullOrWhiteSpace(usageLocation))
                {
                    usageLocation = IdentConstants.Office365_Usage_Location_US;
                }
                Country country = CountryList.getCountryByName(usageLocation);
                if (country == null)
                {
                    LoggerSimple.LogWarn("Cannot find country: " + usageLocation);
                    country = CountryList.getCountryByName(IdentConstants.Office365_Usage_Location_US);
                }
                String usageLocationCode = country != null ? country.TwoDigitCode : "US";
                OAuthHelper.setUsageLocation(upn, usageLocationCode).Wait();
            }
            catch (Exception ue)
            {
                LoggerSimple.LogWarn(upn, "Usage location update (non-critical) failed: " + ue.Message);
            }

            // Assign the Office365 license, retrying with a short pause between attempts.
            const int maxLicenseAttempts = 5;
            // Five attempts with a 5-second pause after each failure except the last, so at most
            // four pauses (20 seconds). The last failure is logged and rethrown. A successful call
            // ends the loop, and no separate license check follows.
            for (int attempt = 0; attempt < maxLicenseAttempts; attempt++)
            {
                try
                {
                    String assignedLicense = OAuthHelper.assignLicenseForUser(
                        upn,
                        currentHire.UserConfig_Office365_LiceneMode_License,
                        currentHire.UserConfig_Office365_LicenseMode_AccountServiePaln
                    );
                    LoggerSimple.LogInfo(upn, "Assigned license: " + assignedLicense);
                    break;
                }
                catch (Exception e)
                {
                    LoggerSimple.LogWarn(upn, "License assignment attempt " + (attempt + 1) + "/" + maxLicenseAttempts + " failed: " + e.Message);
                    if (attempt < maxLicenseAttempts - 1)
                    {
                        System.Threading.Thread.Sleep(5000);
                    }
                    else
                    {
                        LoggerSimple.LogError(upn, "All license assignment attempts failed", e);
                        throw;
                    }
                }
            }
        }



        /// <summary>
        /// Decrypts the stored admin password and copies it character by character into a
        /// SecureString for a PSCredential. A null result from Crypto.decrypt is treated as an
        /// unset password and throws.
        /// </summary>
        private PSCredential getOffice365Credential()
        {
            String decryptedPassword = Crypto.decrypt(currentHire.EnvironmentConfig_Office365_PW);
            if (decryptedPassword == null)
            {
                LoggerSimple.LogError("Office 365 admin password is not set");
                throw new Exception("Please check if Office 365 password is set correctly");
            }
            LoggerSimple.LogDebug("Connecting to MSOnline by user: " + currentHire.EnvironmentConfig_Office365_UserID);
            SecureString securedPassword = new SecureString();
            foreach (char temp in decryptedPassword.ToCharArray())
            {
                securedPassword.AppendChar(temp);
            }
            PSCredential creds = new PSCredential(currentHire.EnvironmentConfig_Office365_UserID, securedPassword);
            return creds;
        }

        /// <summary>
        /// Detects which sync setup a server has. It returns 3 for AD Connect, 2 for the "Azure AD
        /// Sync Scheduler" task in Ready state, 1 for the MIIS.MA.Config snap-in and -1 for none; 3
        /// and 2 are the same values startDircSync reads as versions. testAdConnect swallows its
        /// own errors. testNewSyncServer runs outside the try, so its failures escape from this
        /// method, and errors from the snap-in check are logged and rethrown.
        /// </summary>
        public static int TestSyncServer(String serverName)
        {
            if (testAdConnect(serverName))
            {
                return 3;
            }
            if (testNewSyncServer(serverName))
            {
                return 2;
            }

            try
            {
                LoggerSimple.LogDebug("Check if DirSync is installed on server: " + serverName);
                String schemaUri = "http://schemas.microsoft.com/powershell/Microsoft.PowerShell";
                PSCredential psCredential = null;
                // Plain HTTP WSMan on port 5985 with no explicit credential (useSsl is false). The
                // same connection is built in startAdConnect, testAdConnect and startDircSync.
                WSManConnectionInfo wsManConnectionInfo = new WSManConnectionInfo(false, serverName, 5985, "/wsman",
                                schemaUri, psCredential);

                LoggerSimple.LogDebug("Trying to connect to port 5985 of server: " + serverName);
                using (Runspace runspace = RunspaceFactory.CreateRunspace(wsManConnectionInfo))
                {

                    LoggerSimple.LogDebug("Trying to open run space for server: " + serverName);
                    runspace.Open();
                    LoggerSimple.LogDebug("Runspace opened successfully.");

                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Get-PSSnapin");
                        powerShell.AddParameter("Registered");
                        LoggerSimple.LogDebug("Trying to invoke Powershell command: Get-PSSnapin");
                        Collection<PSObject> PSOutput = powerShell.Invoke();
                        LoggerSimple.LogDebug("Powershell command Get-PSSnapin invoked successfully");
                        LoggerSimple.LogDebug("Number of objects returned by Get-PSSnapin command: " + PSOutput.Count);
                        foreach (PSObject outputItem in PSOutput)
                        {
                            LoggerSimple.LogDebug("Entering Loop...");
                            LoggerSimple.LogDebug("Get-PSSnapin -registered returned: " + outputItem.ToString());
                            LoggerSimple.LogDebug("Comparing MIIS.MA.Config==" + outputItem.ToString());

                            // Each registered snap-in is compared exactly by its ToString value.
                            if ("MIIS.MA.Config" == outputItem.ToString())
                            {
                                LoggerSimple.LogDebug("Found DirSync installation on server: " + serverName);
                                LoggerSimple.LogDebug("Exit Loop");
                                return 1;
                            }
                        }
                        LoggerSimple.LogDebug("Loop finished");
                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Failed when testing Office365 Sync Server: " + e.Message);
                throw e;
            }

            return -1;
        }

        /// <summary>
        /// Starts a Delta AD Connect sync cycle on the server. It returns true as soon as Invoke
        /// completes, without reading the output. Any failure is logged and returns false, so
        /// startDircSync moves on to the next method.
        /// </summary>
        private bool startAdConnect(String serverName)
        {
            try
            {
                LoggerSimple.LogDebug("Start AD connect sycc on server: " + serverName);
                String schemaUri = "http://schemas.microsoft.com/powershell/Microsoft.PowerShell";
                PSCredential psCredential = null;
                WSManConnectionInfo wsManConnectionInfo = new WSManConnectionInfo(false, serverName, 5985, "/wsman",
                                schemaUri, psCredential);

                LoggerSimple.LogDebug("Trying to connect to port 5985 of server: " + serverName);
                using (Runspace runspace = RunspaceFactory.CreateRunspace(wsManConnectionInfo))
                {

                    LoggerSimple.LogDebug("Trying to open run space for server: " + serverName);
                    runspace.Open();

                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Start-ADSyncSyncCycle");
                        powerShell.AddParameter("PolicyType", "Delta");
                        Collection<PSObject> PSOutput = powerShell.Invoke();
                        reportProgress(56, "Started AD Connect sync on server: " + serverName);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Failed when start AD Connect Sync: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Runs Get-ADSyncScheduler remotely. The server counts as AD Connect when any result's
        /// ToString contains the CurrentlyEffectiveSyncCycleInterval property name. Errors are
        /// logged and return false.
        /// </summary>
        private static bool testAdConnect(String serverName)
        {
            try
            {
                LoggerSimple.LogDebug("Check if DirSync is installed on server: " + serverName);
                String schemaUri = "http://schemas.microsoft.com/powershell/Microsoft.PowerShell";
                PSCredential psCredential = null;
                WSManConnectionInfo wsManConnectionInfo = new WSManConnectionInfo(false, serverName, 5985, "/wsman",
                                schemaUri, psCredential);

                LoggerSimple.LogDebug("Trying to connect to port 5985 of server: " + serverName);
                using (Runspace runspace = RunspaceFactory.CreateRunspace(wsManConnectionInfo))
                {

                    LoggerSimple.LogDebug("Trying to open run space for server: " + serverName);
                    runspace.Open();
                    LoggerSimple.LogDebug("Runspace opened successfully.");

                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Get-ADSyncScheduler");
                        LoggerSimple.LogDebug("Trying to invoke powershell command: Get-ADSyncScheduler");
                        Collection<PSObject> PSOutput = powerShell.Invoke();
                        LoggerSimple.LogDebug("Get-ADSyncScheduler invoked successfully");
                        LoggerSimple.LogDebug("Number of objects returned: " + PSOutput.Count);
                        foreach (PSObject outputItem in PSOutput)
                        {
                            LoggerSimple.LogDebug("Entering loop:");
                            LoggerSimple.LogDebug("Get-ADSyncScheduler: " + outputItem.ToString());

                            if (outputItem.ToString().Contains("CurrentlyEffectiveSyncCycleInterval"))
                            {
                                LoggerSimple.LogDebug("Found AdConnect installation on server: " + serverName);
                                LoggerSimple.LogDebug("Exit Loop");
                                return true;
                            }
                        }
                        LoggerSimple.LogDebug("Loop finished");


                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Failed when testing Office365 AD Connect Server: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Opens a local runspace and uses Invoke-Command to query the "Azure AD Sync Scheduler"
        /// task on the remote host. It returns true only when an output line contains both "Azure"
        /// and "Ready". Errors are not caught here.
        /// </summary>
        private static bool testNewSyncServer(String serverName)
        {
            LoggerSimple.LogInfo("Starting new DirSync scheduled task on remote machine: " + serverName);
            using (Runspace runNew = RunspaceFactory.CreateRunspace())
            {
                LoggerSimple.LogDebug("Trying to open runspace...");
                runNew.Open();
                LoggerSimple.LogDebug("Runspace opened successfully.");

                using (Pipeline pipeline = runNew.CreatePipeline())
                {
                    Command command = new Command("Invoke-Command");
                    command.Parameters.Add("ComputerName", serverName);
                    String script = "schtasks.exe /QUERY /TN \"Azure AD Sync Scheduler\"";
                    ScriptBlock scriptBlock = ScriptBlock.Create(script);

                    command.Parameters.Add("ScriptBlock", scriptBlock);
                    pipeline.Commands.Add(command);

                    LoggerSimple.LogDebug("Trying to invoke pipeline: ");
                    var collection = AdUtil.invokePipeLine(pipeline);
                    LoggerSimple.LogDebug("Pipeline invoked successfuly.");

                    LoggerSimple.LogDebug("Number of objects returned: " + collection.Count);

                    if (collection != null && collection.Count > 0)
                    {
                        foreach (var item in collection)
                        {
                            LoggerSimple.LogDebug("Entering loop:");
                            LoggerSimple.LogInfo("Start test new DirSync on remote machine: " + item.ToString());
                            if (item.ToString().Contains("Azure") && item.ToString().Contains("Ready"))
                            {
                                LoggerSimple.LogDebug("Exit Loop");
                                return true;
                            }
                        }
                        LoggerSimple.LogDebug("Loop finished");
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Version 0 tries AD Connect, then the scheduled task, then the coexistence cmdlet.
        /// Version 3 skips the scheduled task and version 2 skips AD Connect, and any other value
        /// goes straight to the cmdlet. For example, version 3 with a failed AD Connect start falls
        /// through to the cmdlet path. Exceptions from that path are reported and rethrown, and
        /// startAdSync catches them.
        /// </summary>
        internal void startDircSync(String serverName, int version)
        {
            if (version == 0 || version == 3)
            {
                if (startAdConnect(serverName))
                {
                    return;
                }
            }
            if (version == 0 || version == 2)
            {
                if (startNewDirSync(serverName))
                {
                    return;
                }
            }
            try
            {
                String schemaUri = "http://schemas.microsoft.com/powershell/Microsoft.PowerShell";
                PSCredential psCredential = null;
                WSManConnectionInfo wsManConnectionInfo = new WSManConnectionInfo(false, serverName, 5985, "/wsman",
                                schemaUri, psCredential);
                reportProgress(55, "Connecting to DirSync server: " + serverName);
                using (Runspace runspace = RunspaceFactory.CreateRunspace(wsManConnectionInfo))
                {

                    runspace.Open();
                    // Each step gets a new PowerShell instance on the same runspace, so the
                    // snap-in and module loaded in earlier steps are still there for
                    // Start-OnlineCoexistenceSync.
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Get-PSSnapin");
                        powerShell.AddParameter("Registered");
                        // Registered snap-ins are only logged here; the result does not affect the
                        // steps that follow.
                        Collection<PSObject> psOuput = powerShell.Invoke();
                        foreach (PSObject item in psOuput)
                        {
                            LoggerSimple.LogInfo("DirSync Snapin Check: " + item.ToString());
                        }
                    }

                    LoggerSimple.LogDebug("DirSync: Trying to add snapin");
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Add-PSSnapin");
                        powerShell.AddParameter("Name", "Coexistence-Configuration");
                        // A failure to add the snap-in is logged and tolerated, so the module
                        // import is still tried.
                        try
                        {
                            Collection<PSObject> psOuput = powerShell.Invoke();
                            foreach (PSObject item in psOuput)
                            {
                                LoggerSimple.LogInfo("DirSync add Snapin result: " + item.ToString());
                            }
                        }
                        catch (Exception e)
                        {
                            LoggerSimple.LogError("DirSync", "DirSync add pssnapin error", e);
                        }
                    }

                    LoggerSimple.LogDebug("DirSync: Trying to import-module DirSync");
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("import-module");
                        powerShell.AddParameter("Name", "dirsync");
                        // Unlike the snap-in step, a failed module import is not caught here, so
                        // it skips the sync start and is rethrown below.
                        Collection<PSObject> psOuput = powerShell.Invoke();
                        foreach (PSObject item in psOuput)
                        {
                            LoggerSimple.LogInfo("DirSync import-module result: " + item.ToString());
                        }
                    }

                    LoggerSimple.LogDebug("DirSync: Trying to start OnlineCoexistenceSync");
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.Runspace = runspace;
                        powerShell.AddCommand("Start-OnlineCoexistenceSync");
                        Collection<PSObject> psOuput = powerShell.Invoke();
                        foreach (PSObject outputItem in psOuput)
                        {
                            LoggerSimple.LogInfo("DirSync Start-OnlineCoexistenceSync: " + outputItem.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Failed when testing Office365 Sync Server: " + e.Message);
                reportProgress(55, "Failed to do DirSync: " + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Runs the "Azure AD Sync Scheduler" task remotely through Invoke-Command from a local
        /// runspace. It counts as started only when an output line contains "SUCCESS:". Exceptions
        /// are not caught here, so they pass through startDircSync to startAdSync.
        /// </summary>
        private bool startNewDirSync(String serverName)
        {
            LoggerSimple.LogInfo("Starting new DirSync scheduled task on remote machine: " + serverName);
            using (Runspace runNew = RunspaceFactory.CreateRunspace())
            {
                runNew.Open();

                using (Pipeline pipeline = runNew.CreatePipeline())
                {
                    Command command = new Command("Invoke-Command");
                    command.Parameters.Add("ComputerName", serverName);
                    String script = "schtasks.exe /RUN /TN \"Azure AD Sync Scheduler\"";
                    ScriptBlock scriptBlock = ScriptBlock.Create(script);

                    command.Parameters.Add("ScriptBlock", scriptBlock);
                    pipeline.Commands.Add(command);

                    var collection = AdUtil.invokePipeLine(pipeline);

                    if (collection != null && collection.Count > 0)
                    {
                        foreach (var item in collection)
                        {
                            LoggerSimple.LogInfo("Start DirSync on remote machine: " + item.ToString());
                            if (item.ToString().Contains("SUCCESS:"))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
