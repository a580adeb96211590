/*
 * Runs the Google Workspace part of a user termination through the Directory, Gmail, Drive and
 * Calendar APIs. doGoogleOperation resolves the user's primary address into the
 * termUserGoogleEmail field, refuses protected accounts, loads service settings, fetches the user
 * from the Directory API, then calls each task step in a fixed order. Every step reads that field
 * rather than taking the address as an argument, so it must be set before any step runs. Each step
 * checks its own task setting and returns early when it is unset. Each step also wraps its work in
 * its own try/catch, so a failure logs, sets IdentConstants.CompletedWithErrors and adds a
 * notification without stopping the later steps. Inside the paging loops, a failure on one item is
 * only logged.
 */
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Calendar.v3;
using Google.Apis.Drive.v3;
using Google.Apis.Gmail.v1;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Google Workspace termination orchestration using the Google Directory / Gmail / Drive / Calendar APIs.
    /// </summary>
    public class TermProcessorGoogle : TermProcessorExchange
    {
        //  Accounts that must never be processed by Google Workspace termination
        private static readonly string[] ProtectedUsers = { "dev1@devteam.example", "dev2@devteam.example", "dev3@devteam.example" };

        // Primary Google Workspace email address of the user being processed
        private string termUserGoogleEmail;

        /// <summary>
        /// Adds no state of its own. The term data, note store and progress handler go to the
        /// Exchange base class, whose addNotificationMessage and resolveUserAttributeFormartMacro
        /// this class calls.
        /// </summary>
        public TermProcessorGoogle(NewTermData currentTermUser, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler)
            : base(currentTermUser, messageStore, progressHandler)
        {
        }

        /// <summary>
        /// Runs the whole Google Workspace flow for one user. Failures inside the steps are handled
        /// there. Only errors before the steps start, or errors outside their try blocks, reach the
        /// outer catch at the end.
        /// </summary>
        public void doGoogleOperation(NewTermData currentTermUser)
        {
            try
            {
                // Returns when the Google config is off. Nothing is logged as an error and
                // CompletedWithErrors stays untouched, so a disabled integration counts as a plain
                // skip.
                if (!currentTermUser.UserConfigGoogle)
                {
                    LoggerSimple.LogDebug("Skip Google Workspace operation. Google Workspace is not enabled");
                    return;
                }

                // Set first because every step below, and the protected-account check, reads this
                // field.
                termUserGoogleEmail = ResolvePrimaryEmail(currentTermUser);

                // The check runs on the resolved address, before settings are loaded or any API
                // call is made, so a listed account is never fetched or changed. The comparison
                // ignores case, so an upper-case form of a listed address is refused too.
                foreach (string protectedUser in ProtectedUsers)
                {
                    if (string.Equals(termUserGoogleEmail, protectedUser, StringComparison.OrdinalIgnoreCase))
                    {
                        LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace termination refused for protected user: " + protectedUser);
                        // Marks the whole run as completed with errors, so a refusal is reported
                        // like a failure rather than a skip.
                        IdentConstants.CompletedWithErrors = true;
                        addNotificationMessage("Google Workspace Operation refused: " + protectedUser + " is a protected account and cannot be terminated.", currentTermUser);
                        return;
                    }
                }

                // Logged before any API call, so the address used for every later request shows up
                // in the log even if the fetch below fails.
                LoggerSimple.LogInfo("Google Workspace. Resolved primary email: " + termUserGoogleEmail);

                // Built from the per-environment key file path, encrypted key, delegated admin
                // address and domain. The same settings object goes to each Gmail, Drive and
                // Calendar step, and each of those steps builds its own service for the user's
                // address from it.
                GoogleIdentitySettings googleSettings = GoogleServiceManager.GetSettings(
                    currentTermUser.EnvConfigGoogleServiceAccountKeyFilePath,
                    currentTermUser.EnvConfigGoogleServiceAccountKeyEncrypted,
                    currentTermUser.EnvConfigGoogleDelegatedAdminEmail,
                    currentTermUser.EnvConfigGoogleDomain);

                // One Directory service is shared by all admin-side steps: group ownership, group
                // removal, device wipe, record patch, alias move and delete.
                DirectoryService directory = GoogleServiceManager.CreateDirectoryService(googleSettings);

                // Fetched once. The record is reused by ForwardEmail to look up the manager
                // relation, so that step needs no second Directory call.
                Google.Apis.Admin.Directory.directory_v1.Data.User googleUser = directory.Users.Get(termUserGoogleEmail).Execute();
                // A null user stops the flow before any step runs, so no group, device, mail,
                // Drive or calendar change is attempted.
                if (googleUser == null)
                {
                    //  The AD user may have no Google Workspace account. Skip the rest of Google operations.
                    LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace user not found, skipping Google Workspace termination");
                    IdentConstants.CompletedWithErrors = true;
                    addNotificationMessage("Google Workspace Operation failed: user " + termUserGoogleEmail + " not found.", currentTermUser);
                    return;
                }

                // Ownership transfer must run before group removal. It lists groups by the user's
                // membership, and it ends by demoting the user to MEMBER. If removal ran first,
                // that list would be empty and no group would get its new owner.
                TransferGroupOwnership(directory, currentTermUser);
                RemoveUserFromGroups(directory, currentTermUser);
                WipeMobileDevices(directory, currentTermUser);
                ForwardEmail(googleSettings, googleUser, currentTermUser);
                SetOutOfOfficeReply(googleSettings, currentTermUser);
                DelegateEmail(googleSettings, currentTermUser);
                TransferDriveFiles(googleSettings, currentTermUser);
                DelegateCalendar(googleSettings, currentTermUser);
                CancelFutureMeetings(googleSettings, currentTermUser);
                // The suspend in the patch comes after the steps above that act as the user,
                // because a suspended account cannot be acted as.
                PatchUserRecord(directory, currentTermUser);
                // Aliases are listed from the outgoing account, so this step must come before
                // DeleteUser removes that account.
                MoveAlias(directory, currentTermUser);
                // Runs last because every earlier step addresses the account by
                // termUserGoogleEmail.
                DeleteUser(directory, currentTermUser);

                // Added even when some steps failed, because each step catches its own errors.
                // Those failures show up in their own notes and in CompletedWithErrors.
                addNotificationMessage("Google Workspace operations are done", currentTermUser);
            }
            catch (Exception ex)
            {
                // Logs against the sAMAccountName because termUserGoogleEmail may not be set yet
                // when this catch runs, for example when ResolvePrimaryEmail itself throws.
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Google Workspace operations failed", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        //  ---------------------------------------------------------------
        //  Email resolution
        //  ---------------------------------------------------------------
        private string ResolvePrimaryEmail(NewTermData currentTermUser)
        {
            //  1. Custom attribute macro
            if (!string.IsNullOrWhiteSpace(currentTermUser.EnvConfigGooglePrimaryEmailMacro))
            {
                // Sources are tried in order: the configured attribute macro, then sAMAccountName
                // at the Google domain, then the AD principal name. The first source that yields a
                // usable value is returned.
                string resolved = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigGooglePrimaryEmailMacro, currentTermUser);
                // The window's format is the part before the domain (its lookup shows the domain
                // box as the suffix), so the domain is added, as the Office 365 UPN gets its
                // suffix. A result still without "@" falls through to the next source instead of
                // being used as a bare name.
                if (!string.IsNullOrWhiteSpace(resolved) && !resolved.Contains("@") && !string.IsNullOrWhiteSpace(currentTermUser.EnvConfigGoogleDomain))
                {
                    resolved = resolved.Trim() + "@" + currentTermUser.EnvConfigGoogleDomain;
                }
                // If the configured domain is blank too, a bare name still lacks "@" at this point
                // and falls through to the next source.
                if (!string.IsNullOrWhiteSpace(resolved) && resolved.Contains("@"))
                {
                    return resolved.Trim();
                }
            }

            //  2. sAMAccountName + Google Workspace primary domain
            string domain = currentTermUser.EnvConfigGoogleDomain;
            // The per-term domain takes precedence. The domain from the parameterless GetSettings
            // call is only the fallback.
            if (string.IsNullOrWhiteSpace(domain))
            {
                domain = GoogleServiceManager.GetSettings().Domain;
            }
            // Needs both a sAMAccountName and a domain. If either is blank, the principal name is
            // returned unchecked, even if it is null.
            if (!string.IsNullOrWhiteSpace(currentTermUser.UserAdData.SAMAccountName) && !string.IsNullOrWhiteSpace(domain))
            {
                // The sAMAccountName is used as stored, with no trim, unlike the macro result.
                return currentTermUser.UserAdData.SAMAccountName + "@" + domain;
            }

            //  3. Fallback to the AD userPrincipalName
            return currentTermUser.UserAdData.PrincipalName;
        }

        //  ---------------------------------------------------------------
        //  Operations
        //  ---------------------------------------------------------------
        private void PatchUserRecord(DirectoryService directory, NewTermData currentTermUser)
        {
            try
            {
                // Builds one sparse User object and sends it in a single Patch call. Properties
                // left unset stay null and are not sent, so the rest of the user record keeps its
                // current values.
                bool hasChanges = false;
                Google.Apis.Admin.Directory.directory_v1.Data.User patch = new Google.Apis.Admin.Directory.directory_v1.Data.User();

                if (currentTermUser.TaskConfigGoogleDisableContactSharing)
                {
                    // Hides the user from the global address list.
                    patch.IncludeInGlobalAddressList = false;
                    hasChanges = true;
                }

                if (currentTermUser.TaskConfigGoogleSuspendUser)
                {
                    patch.Suspended = true;
                    hasChanges = true;
                }

                // The move needs both the flag and a non-blank path. A path with the flag off is
                // ignored.
                if (currentTermUser.TaskConfigGoogleIsMoveUserToOU && !string.IsNullOrWhiteSpace(currentTermUser.TaskConfigGoogleMoveUserToOU))
                {
                    string targetOu = currentTermUser.TaskConfigGoogleMoveUserToOU;
                    // Directory OU paths are rooted at "/". For example, "Staff/Former" becomes
                    // "/Staff/Former", and "/Staff/Former" is kept as it is.
                    if (!targetOu.StartsWith("/"))
                    {
                        targetOu = "/" + targetOu;
                    }
                    patch.OrgUnitPath = targetOu;
                    hasChanges = true;
                }

                // With no flag set there is no API call and no notification.
                if (hasChanges)
                {
                    // One request carries all three changes, so if it is rejected none of them is
                    // applied and the catch below reports them as a single failure.
                    directory.Users.Patch(patch, termUserGoogleEmail).Execute();
                    addNotificationMessage("Google Workspace Operation: updated user record (contact sharing / suspend / OU move)", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: update user record (suspend / OU / contact sharing)", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: update user record. Error: " + ex.Message, currentTermUser);
            }
        }

        private void RemoveUserFromGroups(DirectoryService directory, NewTermData currentTermUser)
        {
            try
            {
                // Runs only when the remove-from-all-groups task flag is set.
                if (!currentTermUser.TaskConfigGoogleRemoveFromAllGroups)
                {
                    return;
                }

                LoggerSimple.LogDebug("Start removing Google Workspace user: " + termUserGoogleEmail + " from all groups.");
                // Pages through every group of the account, not only the user's groups, and sends
                // one member Delete per group.
                string pageToken = null;
                do
                {
                    Google.Apis.Admin.Directory.directory_v1.GroupsResource.ListRequest listRequest = directory.Groups.List();
                    // "my_customer" is the Directory API alias for the account that the admin
                    // credentials belong to.
                    listRequest.Customer = "my_customer";
                    listRequest.PageToken = pageToken;
                    Google.Apis.Admin.Directory.directory_v1.Data.Groups result = listRequest.Execute();

                    // A page without groups ends the loop, and the success notification below
                    // still follows.
                    if (result.GroupsValue == null)
                    {
                        break;
                    }

                    foreach (Google.Apis.Admin.Directory.directory_v1.Data.Group group in result.GroupsValue)
                    {
                        try
                        {
                            // Throws for each group the user is not in. The inner catch logs at
                            // debug level only, so these failures never set CompletedWithErrors.
                            directory.Members.Delete(group.Id, termUserGoogleEmail).Execute();
                            LoggerSimple.LogDebug("Removed Google Workspace user from group: " + group.Email);
                        }
                        catch (Exception ex)
                        {
                            // The user may not be a direct member of this group - safe to ignore
                            LoggerSimple.LogDebug("Google Workspace user not in group (or removal failed): " + group.Email + " — " + ex.Message);
                        }
                    }

                    // A null or empty next token means the last page has been read.
                    pageToken = result.NextPageToken;
                } while (!string.IsNullOrEmpty(pageToken));

                addNotificationMessage("Google Workspace Operation: removed user from all groups", currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: remove user from groups", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: remove user from groups. Error: " + ex.Message, currentTermUser);
            }
        }

        private void WipeMobileDevices(DirectoryService directory, NewTermData currentTermUser)
        {
            try
            {
                // Runs when either wipe flag is set. Both flags can apply to the same device.
                if (!currentTermUser.TaskConfigGoogleMdmRemoteWipe && !currentTermUser.TaskConfigGoogleMdmWipeAccount)
                {
                    return;
                }

                //  List all devices and filter by the user email
                string pageToken = null;
                do
                {
                    // The list is not filtered by user, so every managed mobile device of the
                    // account is paged through and matched below.
                    Google.Apis.Admin.Directory.directory_v1.MobiledevicesResource.ListRequest listRequest = directory.Mobiledevices.List("my_customer");
                    listRequest.PageToken = pageToken;
                    Google.Apis.Admin.Directory.directory_v1.Data.MobileDevices result = listRequest.Execute();

                    if (result.Mobiledevices == null)
                    {
                        break;
                    }

                    foreach (Google.Apis.Admin.Directory.directory_v1.Data.MobileDevice device in result.Mobiledevices)
                    {
                        // Devices with no Email value are skipped. The rest are matched against
                        // the resolved address.
                        if (device.Email != null && device.Email.Contains(termUserGoogleEmail))
                        {
                            if (currentTermUser.TaskConfigGoogleMdmRemoteWipe)
                            {
                                Google.Apis.Admin.Directory.directory_v1.Data.MobileDeviceAction action = new Google.Apis.Admin.Directory.directory_v1.Data.MobileDeviceAction();
                                action.Action = "admin_remote_wipe";
                                // A failing action is not caught per device. It ends the whole
                                // step in the outer catch, so devices not yet reached get no
                                // action.
                                directory.Mobiledevices.Action(action, "my_customer", device.ResourceId).Execute();
                                LoggerSimple.LogDebug("Remote-wiped Google Workspace mobile device: " + device.ResourceId);
                            }

                            if (currentTermUser.TaskConfigGoogleMdmWipeAccount)
                            {
                                Google.Apis.Admin.Directory.directory_v1.Data.MobileDeviceAction action = new Google.Apis.Admin.Directory.directory_v1.Data.MobileDeviceAction();
                                // The account wipe is a separate request sent after the remote
                                // wipe. With both flags set, a device receives two actions.
                                action.Action = "admin_account_wipe";
                                directory.Mobiledevices.Action(action, "my_customer", device.ResourceId).Execute();
                                LoggerSimple.LogDebug("Account-wiped Google Workspace mobile device: " + device.ResourceId);
                            }
                        }
                    }

                    pageToken = result.NextPageToken;
                } while (!string.IsNullOrEmpty(pageToken));

                // Added even when no device matched the user.
                addNotificationMessage("Google Workspace Operation: mobile device wipe done", currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: mobile device wipe", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: mobile device wipe. Error: " + ex.Message, currentTermUser);
            }
        }

        private void ForwardEmail(GoogleIdentitySettings settings, Google.Apis.Admin.Directory.directory_v1.Data.User user, NewTermData currentTermUser)
        {
            try
            {
                // Holds either an address or the keyword "manager", compared after trimming and
                // ignoring case.
                string forwardTo = currentTermUser.TaskConfigGoogleForwardEmailTo;
                if (string.IsNullOrWhiteSpace(forwardTo))
                {
                    return;
                }

                if (string.Equals(forwardTo.Trim(), "manager", StringComparison.OrdinalIgnoreCase))
                {
                    // Looked up on the Google user record fetched at the start of the flow, not in
                    // AD.
                    forwardTo = GetManagerEmail(user);
                    if (string.IsNullOrWhiteSpace(forwardTo))
                    {
                        // Logged as an error, but CompletedWithErrors is not set, so a missing
                        // manager counts as a skip.
                        LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace email forwarding skipped: no manager email on the user's Google profile");
                        addNotificationMessage("Google Workspace Operation: email forwarding skipped, no manager email found.", currentTermUser);
                        return;
                    }
                }

                // The Gmail service acts as the user, so both settings calls below change that
                // user's own mailbox.
                using (GmailService gmail = GoogleServiceManager.CreateGmailService(settings, termUserGoogleEmail))
                {
                    // The forwarding address is registered first. Auto-forwarding is then turned
                    // on only for an address whose returned verification status is accepted.
                    Google.Apis.Gmail.v1.Data.ForwardingAddress forwardingAddress =
                        gmail.Users.Settings.ForwardingAddresses.Create(
                            new Google.Apis.Gmail.v1.Data.ForwardingAddress { ForwardingEmail = forwardTo.Trim() }, termUserGoogleEmail).Execute();

                    // Any other status leaves forwarding off. The warning in the else branch does
                    // not set CompletedWithErrors.
                    if (string.Equals(forwardingAddress.VerificationStatus, "accepted", StringComparison.OrdinalIgnoreCase))
                    {
                        //  "trash" forwards each message to the forwarding address and moves the original into Trash
                        gmail.Users.Settings.UpdateAutoForwarding(new Google.Apis.Gmail.v1.Data.AutoForwarding
                        {
                            Enabled = true,
                            EmailAddress = forwardTo.Trim(),
                            Disposition = "trash"
                        }, termUserGoogleEmail).Execute();
                        addNotificationMessage("Google Workspace Operation: forwarded email to " + forwardTo, currentTermUser);
                    }
                    else
                    {
                        LoggerSimple.LogWarn(termUserGoogleEmail, "Google Workspace forwarding address " + forwardTo + " is not verified (status: " + forwardingAddress.VerificationStatus + "); auto-forwarding was not enabled");
                        addNotificationMessage("Google Workspace Operation: forwarding address " + forwardTo + " is not verified, auto-forwarding was not enabled.", currentTermUser);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: forward email", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: forward email. Error: " + ex.Message, currentTermUser);
            }
        }

        private void SetOutOfOfficeReply(GoogleIdentitySettings settings, NewTermData currentTermUser)
        {
            try
            {
                // The configured text becomes the HTML body under the fixed subject "Out of
                // Office". No start or end time is set on the vacation settings.
                if (string.IsNullOrWhiteSpace(currentTermUser.TaskConfigGoogleOutOfOfficeReply))
                {
                    return;
                }

                using (GmailService gmail = GoogleServiceManager.CreateGmailService(settings, termUserGoogleEmail))
                {
                    gmail.Users.Settings.UpdateVacation(new Google.Apis.Gmail.v1.Data.VacationSettings
                    {
                        EnableAutoReply = true,
                        ResponseSubject = "Out of Office",
                        ResponseBodyHtml = currentTermUser.TaskConfigGoogleOutOfOfficeReply
                    }, termUserGoogleEmail).Execute();

                    addNotificationMessage("Google Workspace Operation: set out of office reply", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: set out of office reply", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: set out of office reply. Error: " + ex.Message, currentTermUser);
            }
        }

        private void DelegateEmail(GoogleIdentitySettings settings, NewTermData currentTermUser)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(currentTermUser.TaskConfigGoogleDelegateEmail))
                {
                    return;
                }

                // Trimmed before use. This single address is added as a delegate on the user's
                // mailbox.
                string delegateTo = currentTermUser.TaskConfigGoogleDelegateEmail.Trim();

                using (GmailService gmail = GoogleServiceManager.CreateGmailService(settings, termUserGoogleEmail))
                {
                    // A failed create lands in the catch below and marks the run with errors.
                    gmail.Users.Settings.Delegates.Create(new Google.Apis.Gmail.v1.Data.Delegate { DelegateEmail = delegateTo }, termUserGoogleEmail).Execute();
                    addNotificationMessage("Google Workspace Operation: delegated email access to " + delegateTo, currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: delegate email", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: delegate email. Error: " + ex.Message, currentTermUser);
            }
        }

        private void TransferDriveFiles(GoogleIdentitySettings settings, NewTermData currentTermUser)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(currentTermUser.TaskConfigGoogleTransferDriveDocsTo))
                {
                    return;
                }

                string newOwner = currentTermUser.TaskConfigGoogleTransferDriveDocsTo.Trim();
                // Both counters feed the final message. For example, 40 transfers and 2 failures
                // give "transferred 40 Drive file(s) to ... (2 failed, see the log)".
                int transferred = 0;
                int failed = 0;

                using (DriveService drive = GoogleServiceManager.CreateDriveService(settings, termUserGoogleEmail))
                {
                    string pageToken = null;
                    do
                    {
                        Google.Apis.Drive.v3.FilesResource.ListRequest listRequest = drive.Files.List();
                        // Lists only files the user owns that are not in the trash. "me" is the
                        // user the Drive service acts as.
                        listRequest.Q = "'me' in owners and trashed = false";
                        // Limits each response to the page token plus each file's id and name, the
                        // only values used below.
                        listRequest.Fields = "nextPageToken,files(id,name)";
                        listRequest.PageSize = 100;
                        listRequest.PageToken = pageToken;
                        Google.Apis.Drive.v3.Data.FileList result = listRequest.Execute();

                        if (result.Files == null)
                        {
                            break;
                        }

                        foreach (var file in result.Files)
                        {
                            try
                            {
                                Google.Apis.Drive.v3.Data.Permission permission = new Google.Apis.Drive.v3.Data.Permission();
                                permission.Type = "user";
                                permission.Role = "owner";
                                permission.EmailAddress = newOwner;

                                Google.Apis.Drive.v3.PermissionsResource.CreateRequest createRequest = drive.Permissions.Create(permission, file.Id);
                                // The Drive API requires TransferOwnership to be true when the new
                                // permission's role is owner.
                                createRequest.TransferOwnership = true;
                                createRequest.Execute();
                                transferred++;
                            }
                            catch (Exception ex)
                            {
                                // A per-file failure is counted and logged, but it does not set
                                // CompletedWithErrors. Only the count in the final message shows
                                // it.
                                failed++;
                                LoggerSimple.LogError(termUserGoogleEmail, "Failed to transfer Google Drive file ownership: " + file.Name + " (" + file.Id + ")", ex);
                            }
                        }

                        pageToken = result.NextPageToken;
                    } while (!string.IsNullOrEmpty(pageToken));
                }

                addNotificationMessage("Google Workspace Operation: transferred " + transferred + " Drive file(s) to " + newOwner + (failed > 0 ? " (" + failed + " failed, see the log)" : ""), currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: transfer Drive files", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: transfer Drive files. Error: " + ex.Message, currentTermUser);
            }
        }

        private void TransferGroupOwnership(DirectoryService directory, NewTermData currentTermUser)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(currentTermUser.TaskConfigGoogleGroupOwnershipTo))
                {
                    return;
                }

                string newOwner = currentTermUser.TaskConfigGoogleGroupOwnershipTo.Trim();
                string pageToken = null;
                do
                {
                    // With UserKey set, the list holds only groups the user belongs to. The list
                    // does not say whether the user owns each group, so every listed group gets
                    // the new owner and the demotion below.
                    Google.Apis.Admin.Directory.directory_v1.GroupsResource.ListRequest listRequest = directory.Groups.List();
                    listRequest.UserKey = termUserGoogleEmail;
                    listRequest.PageToken = pageToken;
                    Google.Apis.Admin.Directory.directory_v1.Data.Groups result = listRequest.Execute();

                    if (result.GroupsValue == null)
                    {
                        break;
                    }

                    foreach (Google.Apis.Admin.Directory.directory_v1.Data.Group group in result.GroupsValue)
                    {
                        try
                        {
                            //  Is the new owner already a member of the group?
                            Google.Apis.Admin.Directory.directory_v1.Data.Member existingMember = null;
                            try
                            {
                                // Throws when the address is not in the group. The empty catch
                                // leaves existingMember null, which is then read as not a member.
                                // Any other error is read the same way, and the Insert below then
                                // reports it.
                                existingMember = directory.Members.Get(group.Id, newOwner).Execute();
                            }
                            catch (Exception)
                            {
                                //  Not a member yet
                            }

                            if (existingMember == null)
                            {
                                // Not yet a member: added straight in with the OWNER role.
                                directory.Members.Insert(new Google.Apis.Admin.Directory.directory_v1.Data.Member { Email = newOwner, Role = "OWNER" }, group.Id).Execute();
                            }
                            else if (!string.Equals(existingMember.Role, "OWNER", StringComparison.OrdinalIgnoreCase))
                            {
                                // Already a member but not an owner: promoted. A new owner who is
                                // already an OWNER gets no call.
                                directory.Members.Update(new Google.Apis.Admin.Directory.directory_v1.Data.Member { Role = "OWNER" }, group.Id, newOwner).Execute();
                            }

                            //  Demote the outgoing user to a regular member after the new owner has been added
                            directory.Members.Update(new Google.Apis.Admin.Directory.directory_v1.Data.Member { Role = "MEMBER" }, group.Id, termUserGoogleEmail).Execute();
                            // The demotion runs only after the new owner is in place. If adding or
                            // promoting the owner throws, the outgoing user keeps their role in
                            // that group.
                            LoggerSimple.LogDebug("Transferred Google Workspace group ownership: " + group.Email + " to " + newOwner);
                        }
                        catch (Exception ex)
                        {
                            // A per-group failure is only logged. The step still ends with the
                            // success notification.
                            LoggerSimple.LogError(termUserGoogleEmail, "Failed to transfer Google Workspace group ownership: " + group.Email, ex);
                        }
                    }

                    pageToken = result.NextPageToken;
                } while (!string.IsNullOrEmpty(pageToken));

                addNotificationMessage("Google Workspace Operation: transferred group ownership to " + newOwner, currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: transfer group ownership", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: transfer group ownership. Error: " + ex.Message, currentTermUser);
            }
        }

        private void DelegateCalendar(GoogleIdentitySettings settings, NewTermData currentTermUser)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(currentTermUser.TaskConfigGoogleDelegateCalendarTo))
                {
                    return;
                }

                string delegateTo = currentTermUser.TaskConfigGoogleDelegateCalendarTo.Trim();

                using (CalendarService calendar = GoogleServiceManager.CreateCalendarService(settings, termUserGoogleEmail))
                {
                    string pageToken = null;
                    do
                    {
                        Google.Apis.Calendar.v3.CalendarListResource.ListRequest listRequest = calendar.CalendarList.List();
                        // Lists only calendars on which the user's access role is owner. Calendars
                        // the user can only read or edit are left out.
                        listRequest.MinAccessRole = Google.Apis.Calendar.v3.CalendarListResource.ListRequest.MinAccessRoleEnum.Owner;
                        listRequest.PageToken = pageToken;
                        Google.Apis.Calendar.v3.Data.CalendarList result = listRequest.Execute();

                        if (result.Items == null)
                        {
                            break;
                        }

                        foreach (Google.Apis.Calendar.v3.Data.CalendarListEntry calendarEntry in result.Items)
                        {
                            try
                            {
                                // Each rule gives the delegate, as a single-user scope, the owner
                                // role on that calendar.
                                Google.Apis.Calendar.v3.Data.AclRule aclRule = new Google.Apis.Calendar.v3.Data.AclRule();
                                aclRule.Scope = new Google.Apis.Calendar.v3.Data.AclRule.ScopeData();
                                aclRule.Scope.Type = "user";
                                aclRule.Scope.Value = delegateTo;
                                aclRule.Role = "owner";

                                calendar.Acl.Insert(aclRule, calendarEntry.Id).Execute();
                                LoggerSimple.LogDebug("Delegated Google calendar " + calendarEntry.Id + " to " + delegateTo);
                            }
                            catch (Exception ex)
                            {
                                // A per-calendar failure is only logged, so the success
                                // notification below still names the delegate.
                                LoggerSimple.LogError(termUserGoogleEmail, "Failed to delegate Google calendar: " + calendarEntry.Id, ex);
                            }
                        }

                        pageToken = result.NextPageToken;
                    } while (!string.IsNullOrEmpty(pageToken));
                }

                addNotificationMessage("Google Workspace Operation: delegated calendars to " + delegateTo, currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: delegate calendar", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: delegate calendar. Error: " + ex.Message, currentTermUser);
            }
        }

        private void CancelFutureMeetings(GoogleIdentitySettings settings, NewTermData currentTermUser)
        {
            try
            {
                if (!currentTermUser.TaskConfigGoogleCancelFutureMeetings)
                {
                    return;
                }

                using (CalendarService calendar = GoogleServiceManager.CreateCalendarService(settings, termUserGoogleEmail))
                {
                    string pageToken = null;
                    int cancelled = 0;
                    do
                    {
                        // Only the user's primary calendar is read. Other calendars the user owns
                        // keep their events.
                        Google.Apis.Calendar.v3.EventsResource.ListRequest listRequest = calendar.Events.List("primary");
                        // The Calendar API matches events that end after TimeMin, so a meeting
                        // already in progress is included too.
                        listRequest.TimeMin = DateTime.UtcNow;
                        // Expands recurring series into separate instances, so each future
                        // instance is deleted on its own and past instances stay.
                        listRequest.SingleEvents = true;
                        listRequest.PageToken = pageToken;
                        Google.Apis.Calendar.v3.Data.Events result = listRequest.Execute();

                        if (result.Items == null)
                        {
                            break;
                        }

                        foreach (Google.Apis.Calendar.v3.Data.Event calendarEvent in result.Items)
                        {
                            //  Only cancel meetings (events with attendees)
                            if (calendarEvent.Attendees == null || calendarEvent.Attendees.Count == 0)
                            {
                                continue;
                            }

                            try
                            {
                                Google.Apis.Calendar.v3.EventsResource.DeleteRequest deleteRequest = calendar.Events.Delete("primary", calendarEvent.Id);
                                // Attendees are notified of each cancellation.
                                deleteRequest.SendNotifications = true;
                                deleteRequest.Execute();
                                // Only successful deletes are counted. The notification after the
                                // loop reports this number.
                                cancelled++;
                            }
                            catch (Exception ex)
                            {
                                LoggerSimple.LogError(termUserGoogleEmail, "Failed to cancel Google calendar event: " + calendarEvent.Id, ex);
                            }
                        }

                        pageToken = result.NextPageToken;
                    } while (!string.IsNullOrEmpty(pageToken));

                    addNotificationMessage("Google Workspace Operation: cancelled " + cancelled + " future meeting(s)", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: cancel future meetings", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: cancel future meetings. Error: " + ex.Message, currentTermUser);
            }
        }

        private void MoveAlias(DirectoryService directory, NewTermData currentTermUser)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(currentTermUser.TaskConfigGoogleMoveAliasTo))
                {
                    return;
                }

                // Trimmed target account that receives every alias.
                string newPrimary = currentTermUser.TaskConfigGoogleMoveAliasTo.Trim();

                // Reads all aliases of the outgoing account in one call, with no paging.
                Google.Apis.Admin.Directory.directory_v1.Data.Aliases aliases = directory.Users.Aliases.List(termUserGoogleEmail).Execute();
                // With no aliases, the step writes a debug log and returns without any
                // notification.
                if (aliases.AliasesValue == null || aliases.AliasesValue.Count == 0)
                {
                    LoggerSimple.LogDebug("Google Workspace user has no aliases to move: " + termUserGoogleEmail);
                    return;
                }

                foreach (Google.Apis.Admin.Directory.directory_v1.Data.Alias alias in aliases.AliasesValue)
                {
                    try
                    {
                        //  Delete the alias address from the old account, then add it to the new primary account
                        Google.Apis.Admin.Directory.directory_v1.Data.Alias newAlias = new Google.Apis.Admin.Directory.directory_v1.Data.Alias();
                        // Only the address is copied onto a fresh Alias object. The list entry
                        // itself is not sent back.
                        newAlias.AliasValue = alias.AliasValue;

                        // An address held by one account cannot be added to another, so it is
                        // deleted from the old account first. If Delete throws, the alias stays on
                        // the old account; if Insert throws, the log below names the alias.
                        directory.Users.Aliases.Delete(termUserGoogleEmail, alias.AliasValue).Execute();
                        directory.Users.Aliases.Insert(newAlias, newPrimary).Execute();
                        LoggerSimple.LogDebug("Moved Google Workspace alias " + alias.AliasValue + " to " + newPrimary);
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(termUserGoogleEmail, "Failed to move Google Workspace alias: " + alias.AliasValue, ex);
                    }
                }

                // Added even if some moves failed. Those failures appear only in the log.
                addNotificationMessage("Google Workspace Operation: moved aliases to " + newPrimary, currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: move alias", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: move alias. Error: " + ex.Message, currentTermUser);
            }
        }

        private void DeleteUser(DirectoryService directory, NewTermData currentTermUser)
        {
            try
            {
                // Runs only when the task flag is set. A protected address never reaches this
                // point, because doGoogleOperation returns before any step.
                if (!currentTermUser.TaskConfigGoogleDeleteUser)
                {
                    return;
                }

                // Deletes by the resolved address. Any step that could not run earlier has no
                // later chance once the account is gone.
                directory.Users.Delete(termUserGoogleEmail).Execute();
                addNotificationMessage("Google Workspace Operation: deleted user " + termUserGoogleEmail, currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(termUserGoogleEmail, "Google Workspace operation failed: delete user", ex);
                IdentConstants.CompletedWithErrors = true;
                addNotificationMessage("Google Workspace Operation failed: delete user. Error: " + ex.Message, currentTermUser);
            }
        }

        //  ---------------------------------------------------------------
        //  Helpers
        //  ---------------------------------------------------------------

        //  Resolves the Manager relation email from the user record already fetched at the start of the
        //  Google Workspace flow
        private static string GetManagerEmail(Google.Apis.Admin.Directory.directory_v1.Data.User user)
        {
            // Returns null when the record has no relations or no usable manager entry.
            // ForwardEmail treats null or blank as no manager.
            if (user.Relations == null)
            {
                return null;
            }

            foreach (Google.Apis.Admin.Directory.directory_v1.Data.UserRelation relation in user.Relations)
            {
                // The first relation of type "manager" with a non-blank value is returned, matched
                // ignoring case. Any later manager entries are ignored.
                if (string.Equals(relation.Type, "manager", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(relation.Value))
                {
                    return relation.Value.Trim();
                }
            }

            return null;
        }
    }
}
