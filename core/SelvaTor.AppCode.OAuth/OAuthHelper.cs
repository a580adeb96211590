/*
 * Provisions and deprovisions Office 365 accounts through the Microsoft Graph SDK, using app-only
 * authentication with a client secret. Nearly every operation first calls getGraphServiceClient(),
 * which refuses to build a client until the persisted settings record admin consent, so
 * getAdminConsent must have succeeded beforehand. Most public methods wrap their work in Task.Run.
 * Several of them block on the .Result of another helper in this class, such as resolving a
 * manager, owner or group by display name, or a SKU by part number. Listing and lookup methods
 * page through Graph results by following OdataNextLink until a page has none, and request only
 * the fields they need. Failures are handled case by case: some methods rethrow, some only log,
 * and some return null.
 */
using Azure.Core;
using Azure.Identity;
using Microsoft.Graph;
using Microsoft.Graph.Groups;
using Microsoft.Graph.Groups.Item.Owners;
using Microsoft.Graph.Groups.Item.Owners.Ref;
using Microsoft.Graph.Models;
using Microsoft.Graph.SubscribedSkus;
using Microsoft.Graph.Users;
using Microsoft.Graph.Users.Item.AssignLicense;
using Microsoft.Graph.Users.Item.Events;
using Microsoft.Graph.Users.Item.MemberOf;
using Microsoft.Graph.Users.Item.TransitiveMemberOf;
using Microsoft.Kiota.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelvaTor;
using SelvaTor.AppCode;
using FenroNex.AppCode;
namespace SelvaTor.AppCode.OAuth
{
    // Utility class for Office 365 provisioning related tasks

    public class OAuthHelper
    {
        /// <summary>
        /// The same client id goes into the admin consent URL and into every
        /// ClientSecretCredential, so the tenant-wide consent granted through that URL is what the
        /// later app-only token requests rely on.
        /// </summary>
        public static readonly string clientId = "YOUR_CLIENT_ID";

        /// <summary>
        /// Paired with clientId to build each ClientSecretCredential. Diagnostics log only whether
        /// it is empty, never its value.
        /// </summary>
        private static readonly string clientSecret = "YOUR_CLIENT_SECRET"; 

        /// <summary>
        /// Reads the persisted OAuth identity on every call, so a newly recorded consent or tenant
        /// takes effect without a restart. Each call builds a new client.
        /// </summary>
        public static GraphServiceClient getGraphServiceClient()
        {
            // The null test comes first so that reading AdminConsent cannot throw a
            // NullReferenceException before any identity has been stored. Either missing identity
            // or missing consent gives the same message.
            if ((PersistSetting.getInstance().CommonSettings.OauthIdentity == null) ||
                (!PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent))
            {
                throw new Exception("Please click on \"Admin Consent\" to get admin approval for AZure AD");
            }
            // The tenant comes from the same stored identity that recorded the consent, so tokens
            // are requested against the tenant that approved the app.
            return getGraphServiceClient(PersistSetting.getInstance().CommonSettings.OauthIdentity.Tenant);
        }

        /// <summary>
        /// This overload skips the consent check and uses the tenant it is given. Azure.Identity
        /// fetches the token only when the first request is sent, so a wrong tenant or secret shows
        /// up as an error from the first Graph call, not here.
        /// </summary>
        public static GraphServiceClient getGraphServiceClient(string tenant)
        {
            LoggerSimple.LogInfo("Diag: tenant=" + tenant);
            LoggerSimple.LogInfo("Diag: secret configured=" + !string.IsNullOrEmpty(clientSecret));
            // The HttpClient comes from ProxyHttpClientFactory, so all Graph traffic from this
            // client uses whatever that factory configures.
            var httpClient = ProxyHttpClientFactory.Create();
            var clientSecretCredential = new ClientSecretCredential(tenant, clientId, clientSecret);
            var graphClient = new GraphServiceClient(httpClient, clientSecretCredential);
            return graphClient;
        }

        // Sent with the consent request; the local /adminconsent endpoint accepts only a reply
        // that carries it back.
        public static readonly string AdminConsentState = Guid.NewGuid().ToString("N");

        // For initial config, gets admin consent
        public static Task getAdminConsent()
        {
            // Opens the consent page by handing the URL to Process.Start. The returned task
            // completes once that call returns, not when an administrator approves; the approval
            // arrives later at the local /adminconsent endpoint.
            return Task.Run(() =>
            {
                LoggerSimple.LogInfo("Trying to get admin consent for Office 365 operations");
                // AdminConsentState is a static readonly GUID created once per process. A reply
                // that carries the state from an earlier run of the program therefore does not
                // match.
                var state = AdminConsentState;
                // The common endpoint lets an administrator of any tenant approve the app. The
                // redirect target is the local HTTP server address with "/adminconsent" appended,
                // which must be the endpoint that checks the state.
                var authorizeUrl = "https://login.microsoftonline.com/common/adminconsent?" +
                                    "client_id=" + clientId +
                                    "&state=" + state +
                                    "&redirect_uri=" + HttpServerConfig.GetLocalHttpAddress() + "/adminconsent";
                LoggerSimple.LogInfo("Admin consent URL: " + authorizeUrl);
                System.Diagnostics.Process.Start(authorizeUrl);
            });
        }
        
        /// <summary>
        /// Summary: Get all available domains for enterprise account
        /// </summary>
        /// <returns></returns>
        public static Task<BlockingCollection<string>> getUpnList()
        {
            // Each domain's Id is its domain name, so the collection holds the suffixes that can
            // follow "@" in a UPN. The collection is filled completely before the task returns it.
            // Only the first response page is read.
            return Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();
                BlockingCollection<string> upns = new BlockingCollection<string>();
                var domains = (await graphServiceClient.Domains.GetAsync()).Value;
                foreach (var domain in domains)
                {
                    upns.Add(domain.Id);
                }
                return upns;
            });
        }

        /// <summary>
        /// Resolves to true only when the user has at least one assigned license. An empty or
        /// absent license list gives false. If Graph cannot find the user it throws, and that
        /// faults the returned task.
        /// </summary>
        public static Task<bool> isUserLicenced(string upn)
        {
            return Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();
                Microsoft.Graph.Models.User? user;
                user = await graphServiceClient.Users[upn].GetAsync((requestConfiguration) => {
                    // Only assignedLicenses is selected, so the response is small and every other
                    // property on the returned user is null.
                    requestConfiguration.QueryParameters.Select = new string[] { "assignedLicenses" };
                });

                if (user != null && user.AssignedLicenses != null && user.AssignedLicenses.Count > 0)
                    return true;
                return false;
            });
        }

        /// <summary>
        /// Treats a user as having a mailbox when the Mail property is set. No mailbox endpoint is
        /// queried.
        /// </summary>
        public static Task<bool> hasMailbox(string upn)
        {
            return Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();
                var user = await graphServiceClient.Users[upn].GetAsync();
                return (user.Mail != null);
            });
        }

        /// <summary>
        /// Resolves the user by UPN to get the object id, and resolves the group by exact display
        /// name. It then posts a member reference. Errors from Graph are not caught here, so they
        /// fault the returned task.
        /// </summary>
        public static Task addUserToGroup(string upn, string groupName)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                var user = await graphServiceClient.Users[upn].GetAsync();

                // Blocking on .Result is done inside this Task.Run, so it ties up a pool thread
                // rather than the caller's thread. When the lookup fails it surfaces as an
                // AggregateException.
                var group = findGroupByDisplayName(groupName).Result;
                if (group == null)
                {
                    throw new Exception("Office 365 group not found: '" + groupName + "'");
                }

                // The $ref endpoint takes an absolute directoryObjects URL built from the user's
                // object id, not the UPN.
                var requestBody = new Microsoft.Graph.Models.ReferenceCreate
                {
                    OdataId = "https://graph.microsoft.com/v1.0/directoryObjects/" + user.Id
                };
                await graphServiceClient.Groups[group.Id].Members.Ref.PostAsync(requestBody);
            }

            );
        }

        /// <summary>
        /// Merges the user's existing otherMails into the caller's list and writes the combined
        /// list back. The caller's list is extended in place. For example, passing [x] for a user
        /// whose otherMails is [y] sends [x, y], and the caller's list then holds both.
        /// </summary>
        public static Task setAttionalMailAddresses(string upn, List<string> mails)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                var user = await graphServiceClient.Users[upn].GetAsync();
                if (user.OtherMails != null)
                {
                    foreach (string mail in user.OtherMails)
                    {
                        mails.Add(mail);
                    }
                }

                var reqUser = new Microsoft.Graph.Models.User();
                // A PATCH of otherMails replaces the whole collection, which is why the existing
                // entries are appended first; otherwise they would be dropped.
                reqUser.OtherMails = mails;
                await graphServiceClient.Users[upn].PatchAsync(reqUser);
            });
        }

        /// <summary>
        /// Sets only the password on a fresh profile and PATCHes it onto the user. The force-change
        /// flag is left unset here. Graph errors, such as a password that breaks complexity rules,
        /// fault the returned task.
        /// </summary>
        public static Task resetUserPassword(string upn, string pwd)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                var pwdProfile = new PasswordProfile();
                pwdProfile.Password = pwd;
                var reqUser = new Microsoft.Graph.Models.User();
                reqUser.PasswordProfile = pwdProfile;
                await graphServiceClient.Users[upn].PatchAsync(reqUser);
            });
        }

        /// <summary>
        /// forwardAddress is a display name, not a mail address. It is resolved to a user, and that
        /// user's Mail and DisplayName become the forwarding target of a new inbox rule on the
        /// upn's mailbox. Only the rule creation is inside the try, so only its failure is logged
        /// instead of rethrown.
        /// </summary>
        public static Task setForwardMailAddresses(string upn, string forwardAddress)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                var rule = new MessageRule();
                rule.DisplayName = "Forwarded for: " + upn;
                // Sequence sets this rule's place in the order in which inbox rules are evaluated;
                // lower numbers run first.
                rule.Sequence = 2;
                rule.IsEnabled = true;
                var action = new MessageRuleActions();
                List<Recipient> recipients = new List<Recipient>();
                var recipient = new Recipient();
                // findUserByDisplayName compares names exactly and case-sensitively, and returns
                // the first match in server order.
                var forwardUser = findUserByDisplayName(forwardAddress).Result;
                var email = new EmailAddress();
                email.Address = forwardUser.Mail;
                email.Name = forwardUser.DisplayName;
                recipient.EmailAddress = email;
                recipients.Add(recipient);
                action.ForwardTo = recipients;
                rule.Actions = action;
                try
                {
                    // "inbox" is a well-known folder name in Graph, so no folder id lookup is
                    // needed.
                    await graphServiceClient.Users[upn].MailFolders["inbox"].MessageRules.PostAsync(rule);
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError(upn, "Failed to set mail forwarding to " + forwardAddress, ex);
                }
            });
        }
        /// <summary>
        /// Creates the same kind of forwarding rule as setForwardMailAddresses, but targets the
        /// upn's manager in Azure AD. When fetching the manager fails (Graph reports an error when
        /// none is set), the failure is logged and the method returns without creating a rule.
        /// </summary>
        public static Task setForwardMailToManager(string upn)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                DirectoryObject? manager = null;
                try
                {
                    manager = await graphServiceClient.Users[upn].Manager.GetAsync();
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogInfo("Trying to find manager but failed: " + ex.Message);
                }
                if (manager == null)
                {
                    LoggerSimple.LogInfo("Trying to set mail forwarding to manager but " + upn + " does not have manager in Azure");
                    return;
                }

                // The manager endpoint returns a DirectoryObject, which has no Mail or
                // DisplayName, so the manager is read again as a user by id.
                var managerRequest = await graphServiceClient.Users[manager.Id].GetAsync();
                var rule = new MessageRule();
                rule.DisplayName = "Forwarded for: " + upn;
                rule.Sequence = 2;
                rule.IsEnabled = true;
                var action = new MessageRuleActions();
                List<Recipient> recipients = new List<Recipient>();
                var recipient = new Recipient();
                var email = new EmailAddress();
                email.Address = managerRequest.Mail;
                email.Name = managerRequest.DisplayName;
                recipient.EmailAddress = email;
                recipients.Add(recipient);
                action.ForwardTo = recipients;
                rule.Actions = action;
                try
                {
                    await graphServiceClient.Users[upn].MailFolders["inbox"].MessageRules.PostAsync(rule);
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError(upn, "Failed to set mail forwarding to manager", ex);
                }

            });
        }

        /// <summary>
        /// Does nothing unless the termination data asks for OOO to be cleared. The user read
        /// before the try is outside the error handling, so a missing user faults the task. A
        /// failing settings PATCH is only logged.
        /// </summary>
        public static Task clearOutOfOfficeReply(NewTermData termData, string upn)
        {
            return Task.Run(async () =>
            {
                if (termData.TaskConfigOffice365ClearOOO)
                {
                    var graphServiceClient = getGraphServiceClient();
                    var user = await graphServiceClient.Users[upn].GetAsync();

                    try
                    {
                        // Only Status is set, so Graph leaves the stored reply texts and schedule
                        // as they are and only switches automatic replies off.
                        var settings = new MailboxSettings
                        {
                            AutomaticRepliesSetting = new AutomaticRepliesSetting
                            {
                                Status = AutomaticRepliesStatus.Disabled,
                            },
                            AdditionalData = new Dictionary<string, object>()
                            {
                            {"@odata.context", "https://graph.microsoft.com/v1.0/$metadata#Me/mailboxSettings"}
                            }
                        };

                        var user2 = new Microsoft.Graph.Models.User();
                        user2.MailboxSettings = settings;
                        // Mailbox settings are written by PATCHing the user with a MailboxSettings
                        // object, not through a separate settings request.
                        await graphServiceClient.Users[upn].PatchAsync(user2);
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(upn, "Failed to clear out of office reply", ex);
                    }
                }
            });
        }

        /// <summary>
        /// Skips the whole operation when the configured text is null, empty or whitespace.
        /// AlwaysEnabled turns replies on with no scheduled end, so they stay on until something
        /// changes them again.
        /// </summary>
        public static Task setOutOfOfficeReply(NewTermData termData, string upn)
        {
            return Task.Run(async () =>
            {
                // The message text comes from TaskConfigOffice365SetOOOto and is used for both
                // internal and external replies.
                if (!string.IsNullOrWhiteSpace(termData.TaskConfigOffice365SetOOOto))
                {
                    var graphServiceClient = getGraphServiceClient();

                    try
                    {
                        var settings = new MailboxSettings
                        {
                            AutomaticRepliesSetting = new AutomaticRepliesSetting
                            {
                                Status = AutomaticRepliesStatus.AlwaysEnabled,
                                ExternalReplyMessage = termData.TaskConfigOffice365SetOOOto,
                                InternalReplyMessage = termData.TaskConfigOffice365SetOOOto
                            },
                            AdditionalData = new Dictionary<string, object>()
                            {
                            {"@odata.context", "https://graph.microsoft.com/v1.0/$metadata#Me/mailboxSettings"}
                            }
                        };

                        var user = new Microsoft.Graph.Models.User();
                        user.MailboxSettings = settings;
                        await graphServiceClient.Users[upn].PatchAsync(user);
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(upn, "Failed to set out of office reply", ex);
                    }
                }
            });
        }

        /// <summary>
        /// Deletes every event of the user, 50 at a time, when the termination flag is set. For
        /// example, with 120 events: page one (50, with nextLink) is deleted and refetched, leaving
        /// 70; the next 50 are deleted and refetched; the final 20 come without nextLink, are
        /// deleted, and the loop ends.
        /// </summary>
        public static Task removeCalendarItems(NewTermData termData, string upn)
        {
            return Task.Run(async () =>
            {
                if (termData.TaskConfigOffice365RemoveCalendarItems)
                {
                    try
                    {
                        var graphServiceClient = getGraphServiceClient();
                        var eventsResp = await graphServiceClient.Users[upn].Events.GetAsync((requestConfiguration) =>
                        {
                            // Top bounds each page to 50 events, which also bounds how many
                            // deletes run before the next refetch.
                            requestConfiguration.QueryParameters.Top = 50;
                        });

                        while (eventsResp?.Value != null)
                        {
                            foreach (var evt in eventsResp.Value)
                            {
                                // After a page is deleted the first page is fetched again,
                                // because the server's skip-based nextLink would pass over the
                                // events that moved up. The first failure stops the whole loop and
                                // is only logged.
                                await graphServiceClient.Users[upn].Events[evt.Id].DeleteAsync();
                            }

                            // The nextLink check uses the page that was just deleted. A page
                            // without one was the last, so no further fetch is needed.
                            if (string.IsNullOrEmpty(eventsResp.OdataNextLink))
                            {
                                break;
                            }

                            // The refetch uses the same request as the first call, not the
                            // nextLink, which is why a nextLink only signals that more events
                            // exist.
                            eventsResp = await graphServiceClient.Users[upn].Events.GetAsync((requestConfiguration) =>
                            {
                                requestConfiguration.QueryParameters.Top = 50;
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(upn, "Failed to remove calendar item", ex);
                    }
                }
            });
        }


        /// <summary>
        /// Scans all users, 50 per page, and returns the first one whose DisplayName equals the
        /// argument exactly and case-sensitively ("Ann Lee" does not match "ann lee"). It returns
        /// null when no page contains a match. Only the selected fields are filled on the result.
        /// </summary>
        public static Task<Microsoft.Graph.Models.User?> findUserByDisplayName(string displayName)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                var usersResp = await graphServiceClient.Users.GetAsync((requestConfiguration) =>
                {
                    requestConfiguration.QueryParameters.Top = 50;
                    requestConfiguration.QueryParameters.Select = "id,country,state,city,companyName,department,officeLocation,displayName,surName,mail,givenName,userPrincipalName,postalCode,streetAddress".Split(',');
                });

                // A null response or a null Value ends the scan the same way as reaching the last
                // page.
                while (usersResp?.Value != null)
                {
                    foreach (var user in usersResp.Value)
                    {
                        if (user.DisplayName == displayName)
                        {
                            return user;
                        }
                    }

                    if (string.IsNullOrEmpty(usersResp.OdataNextLink))
                    {
                        break;
                    }

                    // The nextLink URL from Graph already carries the $top and $select options, so
                    // following pages return the same field set.
                    usersResp = await graphServiceClient.Users
                        .WithUrl(usersResp.OdataNextLink)
                        .GetAsync();
                }

                return null;
            });
        }

        /// <summary>
        /// Get list of all the users - id, givenName, surName, userPrincipalName
        /// </summary>
        public static void dumpOffice365UserSync()
        {
            // Writes one info line per user. It is a diagnostic only: nothing is returned, and
            // errors are not propagated.
            LoggerSimple.LogInfo("Diag: Dumping cloud users's UPN, givenName and surName");
            try
            {
                // Blocking on .Result wraps any failure, including a missing admin consent, in an
                // AggregateException. The catch below therefore logs that wrapper's message as a
                // warning.
                List<Microsoft.Graph.Models.User> users = listUsers().Result;

                foreach (var user in users)
                {
                    LoggerSimple.LogInfo("Found user: " + user.UserPrincipalName + " FOR: " + user.GivenName + " " + user.Surname);
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogWarn("Failed to dump Office36 user: " + e.Message);
            }
        }

        /// <summary>
        /// Returns the UPN as Graph stores it, or null. Graph accepts an object id in place of a
        /// UPN in this path, so passing an id also yields the UPN. It blocks until the lookup
        /// finishes.
        /// </summary>
        public static string findUserByUPN(string upn)
        {
            // findUserByUPNAsync turns lookup errors into null, so a missing user and a failed
            // call both end in the null return below.
            var user = (findUserByUPNAsync(upn));
            if (user == null || user.Result == null)
            {
                return null;
            }

            return user.Result.UserPrincipalName;
        }

        /// <summary>
        /// Same blocking lookup as findUserByUPN, but returns the display name, or null when the
        /// lookup yields no user.
        /// </summary>
        public static string findUserDisplayNameByUPN(string upn)
        {
            var user = (findUserByUPNAsync(upn));
            if (user == null || user.Result == null)
            {
                return null;
            }

            return user.Result.DisplayName;

        }

        /// <summary>
        /// The GraphServiceClient is created outside the try, so a missing admin consent faults the
        /// task. Any error from the request itself, including "not found", is logged at info level
        /// and turned into a null result.
        /// </summary>
        public static Task<Microsoft.Graph.Models.User?> findUserByUPNAsync(string upn)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                try
                {
                    return await graphServiceClient.Users[upn].GetAsync((requestConfiguration) => {
                        // The select list matches findUserByDisplayName's, so users from either
                        // lookup carry the same populated fields.
                        requestConfiguration.QueryParameters.Select = "id,country,state,city,companyName,department,officeLocation,displayName,surName,mail,givenName,userPrincipalName,postalCode,streetAddress".Split(',');
                    });
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogInfo("Error: " + ex.Message);
                }

                return null;
            }
            );
        }

        /// <summary>
        /// Collects every user in the tenant, following nextLink until the last page. Only id,
        /// surname, given name and UPN are requested, so every other property is null. Errors fault
        /// the task.
        /// </summary>
        public static Task<List<Microsoft.Graph.Models.User>> listUsers()
        {
            return Task.Run(async () =>
            {
                List<Microsoft.Graph.Models.User> allUsers = new List<Microsoft.Graph.Models.User>();
                GraphServiceClient graphServiceClient = getGraphServiceClient();

                var usersResp = await graphServiceClient.Users.GetAsync((requestConfiguration) => {
                    requestConfiguration.QueryParameters.Top = 50;
                    requestConfiguration.QueryParameters.Select = "id,surName,givenName,userPrincipalName".Split(',');
                });

                while (usersResp?.Value != null)
                {
                    foreach (var user in usersResp.Value)
                    {
                        allUsers.Add(user);
                    }

                    if (string.IsNullOrEmpty(usersResp.OdataNextLink))
                    {
                        break;
                    }

                    usersResp = await graphServiceClient.Users
                        .WithUrl(usersResp.OdataNextLink)
                        .GetAsync();
                }

                return allUsers;
            });
        }

        /// <summary>
        /// PATCHes only CompanyName, so no other attribute of the user is sent or changed.
        /// </summary>
        public static Task setUserAttributes(string upn, string company)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                var user = new Microsoft.Graph.Models.User();

                user.CompanyName = company;

                await graphServiceClient.Users[upn].PatchAsync(user);
            });
        }

        /// <summary>
        /// ShowInAddressList set to false is the only property in the PATCH, which hides the user
        /// from the global address list.
        /// </summary>
        public static Task hideFromGlobalAddressList(string upn)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                var user = new Microsoft.Graph.Models.User();

                user.ShowInAddressList = false;

                await graphServiceClient.Users[upn].PatchAsync(user);
            });
        }

        /// <summary>
        /// The manager is resolved by display name and set through the manager reference endpoint.
        /// A name that matches no user throws.
        /// </summary>
        public static Task setUserManager(string upn, string manager)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();

                // The manager must match a display name exactly. The first match in server order
                // is used, so if two users share the name, the earlier one wins.
                var managerUser = findUserByDisplayName(manager).Result;
                if (managerUser == null)
                {
                    throw new Exception("Cannot find manager: " + manager);
                }
                // A PUT on manager/$ref sets the reference whether or not the user already has a
                // manager, so it replaces any previous one.
                await graphServiceClient.Users[upn].Manager.Ref.PutAsync(new Microsoft.Graph.Models.ReferenceUpdate
                {
                    OdataId = "https://graph.microsoft.com/v1.0/users/" + managerUser.Id
                });
            });
        }

        /// <summary>
        /// Deletes the user by UPN or id. Graph moves a deleted user into its deleted items rather
        /// than purging it. Any failure is logged and swallowed, so the task always completes
        /// successfully once the client is built.
        /// </summary>
        public static Task removeAzureUser(string upn)
        {
            return Task.Run(async () =>
            {
                var graphServiceClient = getGraphServiceClient();
                try
                {
                    await graphServiceClient.Users[upn].DeleteAsync();
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError(upn, "Failed to delete user ", ex);
                }
            });
        }

        /// <summary>
        /// Reads the user, collects the SKU id of every assigned license, and sends a single
        /// assignLicense call that removes all of them. A user with an empty license list still
        /// gets a request, with both lists empty. Errors from the user read fault the task; only
        /// the assign call's error is logged.
        /// </summary>
        public static Task removeAzureUserLicense(string upn)
        {
            return Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();

                Microsoft.Graph.Models.User user = await graphServiceClient.Users[upn].GetAsync();
                if (user == null)
                {
                    throw new Exception("Trying to remove license, but use does not exist");
                }

                if (user.AssignedLicenses != null)
                {
                    List<Guid?> disabledGuids = new List<Guid?>();
                    foreach (AssignedLicense assLic in user.AssignedLicenses)
                    {
                        disabledGuids.Add(assLic.SkuId.Value);
                    }

                    // assignLicense needs both lists present, so AddLicenses is sent as an empty
                    // list rather than left out.
                    var requestBody = new Microsoft.Graph.Users.Item.AssignLicense.AssignLicensePostRequestBody
                    {
                        AddLicenses = new List<AssignedLicense>(),
                        RemoveLicenses = disabledGuids
                    };

                    try
                    {
                        await graphServiceClient.Users[upn].AssignLicense.PostAsync(requestBody);
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(upn, "Failed to remove azure license", ex);
                    }
                }
            });
        }

        /// <summary>
        /// Tries the same PATCH up to maxRetries times, waiting 3 seconds between attempts. The
        /// worst case is 5 calls with 4 × 3 = 12 seconds of waiting. For example, two failures
        /// followed by a success make 3 calls and wait 6 seconds. After the last failure an error
        /// is logged and the task still completes without throwing.
        /// </summary>
        public static Task setUsageLocation(string upn, string location)
        {
            return Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();
                // The same request object is reused on every attempt, since only UsageLocation is
                // set on it.
                var userInfo = new Microsoft.Graph.Models.User { UsageLocation = location };

                const int maxRetries = 5;
                for (int attempt = 0; attempt < maxRetries; attempt++)
                {
                    try
                    {
                        await graphServiceClient.Users[upn].PatchAsync(userInfo);
                        LoggerSimple.LogInfo(upn, "Usage location set to " + location);
                        break;
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogWarn(upn, "Set usage location attempt " + (attempt + 1) + "/" + maxRetries + " failed: " + ex.Message);
                        // The delay runs only between attempts. After the final failure the error
                        // is logged immediately instead.
                        if (attempt < maxRetries - 1)
                        {
                            await Task.Delay(3000);
                        }
                        else
                        {
                            LoggerSimple.LogError(upn, "Failed to set usage location to " + location + " after " + maxRetries + " attempts", ex);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Builds and posts a new cloud user from hire data. It picks a two-letter usage location,
        /// derives the mail nickname from the AD mail attribute, fills the properties Graph needs
        /// for creation, and adds each optional attribute only when it is non-blank. Creation
        /// errors are logged and rethrown.
        /// </summary>
        public static Task createNewOffice365Account(HireDataAd currentHire)
        {
            return Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();

                string usageLocation = currentHire.UserConfig_Office365_UsageLocation;
                // A null or blank usage location falls back to the constant name before the
                // country lookup, so the lookup always receives a name.
                if (string.IsNullOrWhiteSpace(usageLocation))
                {
                    usageLocation = IdentConstants.Office365_Usage_Location_US;
                }

                // getCountryByName takes a country name, and TwoDigitCode is read from the match.
                // An unknown name logs a warning and retries with the fallback constant. If that
                // also fails, the literal "US" is used.
                Country usageCountry = CountryList.getCountryByName(usageLocation);
                if (usageCountry == null)
                {
                    LoggerSimple.LogWarn("Cannot find country: " + usageLocation);
                    usageCountry = CountryList.getCountryByName(IdentConstants.Office365_Usage_Location_US);
                }

                string twoDigitCountryCode = (usageCountry != null) ? usageCountry.TwoDigitCode : "US";
                LoggerSimple.LogInfo(currentHire.UserConfig_Office365_AccountUPN, "New  Office 365 Account location: " + twoDigitCountryCode);

                // The local part before "@" of the mail address is the account's mail nickname.
                string mailNickName = currentHire.getAdPropertyAsString(AdUserProperty.mail);
                // A value like "name@domain" yields "name". A value without "@" is used as the
                // nickname whole.
                if (mailNickName.Contains("@"))
                {
                    mailNickName = mailNickName.Substring(0, mailNickName.IndexOf('@'));
                }

                // accountEnabled, displayName, mailNickname, passwordProfile and userPrincipalName
                // are what Graph needs to create a user. UsageLocation is set at creation because
                // Graph refuses license assignment to users who have none.
                var user = new Microsoft.Graph.Models.User
                {
                    AccountEnabled = true,
                    UserPrincipalName = currentHire.UserConfig_Office365_AccountUPN,
                    DisplayName = currentHire.getAdPropertyAsString(AdUserProperty.displayName),
                    MailNickname = mailNickName,
                    PasswordProfile = new PasswordProfile
                    {
                        ForceChangePasswordNextSignIn = currentHire.UserConfig_Office365_ForceChangePassword,
                        Password = currentHire.UserConfig_Office365_DefaultPassword,
                    },
                    UsageLocation = twoDigitCountryCode
                };

                // Add all optional Azure attributes if set for the user
                if (currentHire.UserConfig_Office365_PasswordNeverExpires)
                {
                    // "DisablePasswordExpiration" is the Graph password policy value that stops
                    // this account's password from expiring.
                    user.PasswordPolicies = "DisablePasswordExpiration";
                }

                string val = currentHire.getAdPropertyAsString(AdUserProperty.telephoneNumber);
                if (!String.IsNullOrWhiteSpace(val))
                {
                    // BusinessPhones is a collection in Graph, so the single AD telephone number
                    // becomes a one-element list.
                    user.BusinessPhones = new List<string> { val };
                }
                val = currentHire.getAdPropertyAsString(AdUserProperty.mobile);
                if (!String.IsNullOrWhiteSpace(val))
                {
                    user.MobilePhone = val;
                }
                val = currentHire.getAdPropertyAsString(AdUserProperty.displayName);
                if (!String.IsNullOrWhiteSpace(val))
                {
                    user.DisplayName = val;
                }
                val = currentHire.getAdPropertyAsString(AdUserProperty.sn);
                if (!String.IsNullOrWhiteSpace(val))
                {
                    user.Surname = val;
                }
                val = currentHire.getAdPropertyAsString(AdUserProperty.givenName);
                if (!String.IsNullOrWhiteSpace(val))
                {
                    user.GivenName = val;
                }
                val = currentHire.getAdPropertyAsString(AdUserProperty.title);
                if (!String.IsNullOrWhiteSpace(val))
                {
                    user.JobTitle = val;
                }
                // Department, office, fax and the postal address come from the Office 365 user
                // configuration fields, while phones, names and title come from AD properties.
                if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Department))
                {
                    user.Department = currentHire.UserConfig_Office365_Department;
                }
                if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Office))
                {
                    user.OfficeLocation = currentHire.UserConfig_Office365_Office;
                }

                if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Fax))
                {
                    user.FaxNumber = currentHire.UserConfig_Office365_Fax;
                }
                
                if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Street))
                    user.StreetAddress = currentHire.UserConfig_Office365_Street;
                if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_City))
                    user.City = currentHire.UserConfig_Office365_City;
                if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_State))
                    user.State = currentHire.UserConfig_Office365_State;
                if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Office365_Zip))
                    user.PostalCode = currentHire.UserConfig_Office365_Zip;

                // A creation failure, such as a duplicate UPN or a password that breaks policy, is
                // logged and rethrown, so the task fails.
                try
                {
                    // The create request carries only the properties set above. Any property left
                    // unset is not sent.
                    await graphServiceClient.Users.PostAsync(user);
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError(currentHire.UserConfig_Office365_AccountUPN, "Failed to create Office 365 account", ex);
                    throw;
                }
            });
        }

        /// <summary>
        /// Runs only when a new owner's display name is configured. It resolves that user and reads
        /// the terminated user's group memberships. For each group it loads the owners, and for
        /// each mail-enabled group the terminated user owns, it hands off to checkandChangeOwner to
        /// swap in the new owner. All errors are logged under the terminated user's AD principal
        /// name.
        /// </summary>
        public static Task changeDLOwnerShip(NewTermData currentTermUser, string upn)
        {
            return Task.Run(async () =>
            {
                if (!string.IsNullOrWhiteSpace(currentTermUser.TaskConfigOffice365ChangeDLOwnerto))
                {
                    try
                    {
                        var newOwner = findUserByDisplayName(currentTermUser.TaskConfigOffice365ChangeDLOwnerto).Result;

                        var graphServiceClient = getGraphServiceClient();
                        var exuser = await graphServiceClient.Users[upn].GetAsync();
                        var newOwnerId = newOwner.Id;

                        // MemberOf lists only direct memberships, so groups the user belongs to
                        // through nesting are not visited.
                        var memberOfOutput = await graphServiceClient.Users[upn].MemberOf.GetAsync();
                        foreach (DirectoryObject dir in memberOfOutput.Value)
                        {
                            var groupResp = await graphServiceClient.Groups[dir.Id].GetAsync((requestConfiguration) =>
                            {
                                // Expanding owners lets ownership be tested from the same group
                                // response without a second request.
                                requestConfiguration.QueryParameters.Expand = new string[] { "owners" };
                            });
                            if (groupResp != null)
                            {
                                // Only mail enabled groups are considered
                                if (groupResp.MailEnabled == true)
                                {
                                    if (groupResp.Owners != null)
                                    {
                                        var userIsOnwerOfGroup = false;
                                        var owners = groupResp.Owners;
                                        if (owners != null)
                                        {
                                            // Check if the user is an owner of the current group
                                            foreach (DirectoryObject ownerUser in owners)
                                            {
                                                // Ownership is matched by object id, which is why
                                                // the terminated user was read by UPN first.
                                                if (ownerUser.Id == exuser.Id)
                                                {
                                                    userIsOnwerOfGroup = true;
                                                    break;
                                                }
                                            }

                                            if (userIsOnwerOfGroup)
                                            {
                                                // Replace old owner with new one
                                                checkandChangeOwner(graphServiceClient, exuser, groupResp, newOwnerId);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(currentTermUser.UserAdData.PrincipalName, "Failed to check and change DL ownership", ex);
                    }
                }
            });
        }

        /// <summary>
        /// Reads the owner list again from the owners endpoint and returns if the user is no longer
        /// an owner. Otherwise it deletes the old owner reference and then posts the new one. An
        /// error at either step is logged and ends the method, so a failed add leaves the removal
        /// in place.
        /// </summary>
        private static Task checkandChangeOwner(GraphServiceClient graphServiceClient, Microsoft.Graph.Models.User exuser, Group groupResp, string newOwnerId)
        {
            return Task.Run(async () =>
            {
                try
                {
                    var ownerResp = await graphServiceClient.Groups[groupResp.Id].Owners.GetAsync();
                    bool isOwner = false;
                    foreach (DirectoryObject owner in ownerResp.Value)
                    {
                        if (owner.Id == exuser.Id)
                        {
                            isOwner = true;
                            break;
                        }
                    }
                    if (!isOwner)
                    {
                        return;
                    }

                    // The owner reference is removed by the user's object id under the group's
                    // owners collection.
                    await graphServiceClient.Groups[groupResp.Id].Owners[exuser.Id].Ref.DeleteAsync();

                    var requestBody = new Microsoft.Graph.Models.ReferenceCreate
                    {
                        OdataId = "https://graph.microsoft.com/v1.0/users/" + newOwnerId
                    };
                    // The new owner is added as an absolute users URL built from its object id,
                    // the form the $ref endpoint expects.
                    await graphServiceClient.Groups[groupResp.Id].Owners.Ref.PostAsync(requestBody);
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError(exuser.UserPrincipalName, "Failed to change DL ownership", ex);
                }
            });
        }


        /// <summary>
        /// Loads every user with 15 selected fields, then filters in memory. Both sides are
        /// lowercased, so the search is a case-insensitive substring match. An empty search term
        /// returns everyone. For example, "ann" under "First Name" matches a given name of "Anne".
        /// </summary>
        public static IList<AdUser> lookupUsers(string searchType, string searchData)
        {
            searchData = searchData.ToLower();

            IList<Microsoft.Graph.Models.User> allUsers = getAllUserDataAsync().Result;
            IList<AdUser> res = new List<AdUser>();
            foreach (var user in allUsers)
            {
                bool found = false;
                if (String.IsNullOrEmpty(searchData))
                {
                    found = true;
                }
                else
                {
                    // searchType must equal one of these labels exactly. Any other value,
                    // including null, falls to the default branch, which matches against all six
                    // fields at once.
                    switch (searchType)
                    {
                        case "Display Name":
                            // A user with an optional property (name, title, department) unset is
                            // skipped by that test instead of failing the whole search.
                            if (user.DisplayName.ToLower().Contains(searchData))
                            {
                                found = true;
                            }
                            break;
                        case "User Principal Name":
                            if (user.UserPrincipalName.ToLower().Contains(searchData))
                            {
                                found = true;
                            }
                            break;
                        case "First Name":
                            if (user.GivenName?.ToLower().Contains(searchData) == true)
                            {
                                found = true;
                            }
                            break;
                        case "Last Name":
                            if (user.Surname?.ToLower().Contains(searchData) == true)
                            {
                                found = true;
                            }
                            break;
                        case "Title":
                            if (user.JobTitle?.ToLower().Contains(searchData) == true)
                            {
                                found = true;
                            }
                            break;
                        case "Department":
                            if (user.Department?.ToLower().Contains(searchData) == true)
                            {
                                found = true;
                            }
                            break;
                        default:
                            // The default branch is an OR across all six fields, so a term that
                            // appears in any one of them is enough to match.
                            if (user.Department?.ToLower().Contains(searchData) == true ||
                                user.JobTitle?.ToLower().Contains(searchData) == true ||
                                user.Surname?.ToLower().Contains(searchData) == true ||
                                user.GivenName?.ToLower().Contains(searchData) == true ||
                                user.UserPrincipalName.ToLower().Contains(searchData) ||
                                user.DisplayName.ToLower().Contains(searchData))
                            {
                                found = true;
                            }
                            break;
                    }
                }

                if (found)
                {
                    // Each match is copied into an AdUser. azureID holds the Graph object id, not
                    // an AD identifier.
                    AdUser usr = new AdUser();
                    usr.DisplayName = user.DisplayName;
                    usr.Department = user.Department;
                    usr.PrincipalName = user.UserPrincipalName;
                    usr.Title = user.JobTitle;
                    usr.FirstName = user.GivenName;
                    usr.LastName = user.Surname;
                    usr.EMail = user.Mail;
                    usr.azureID = user.Id;
                    res.Add(usr);
                }
            }
            return res;
        }

        /// <summary>
        /// Builds one office entry per user that has OfficeLocation set, so two users in the same
        /// office give two entries. mailboxes receives the display names, not the addresses, of
        /// users whose Mail is set.
        /// </summary>
        internal static void getAllUserData(out IList<ADOffice>? offices, out IList<string>? mailboxes)
        {
            offices = new List<ADOffice>();
            mailboxes = new List<string>();

            IList<Microsoft.Graph.Models.User> allUsers = getAllUserDataAsync().Result;
            foreach (var user in allUsers)
            {
                if (user.OfficeLocation != null)
                {
                    ADOffice off = new ADOffice();
                    off.OfficeName = user.OfficeLocation;
                    off.City = user.City;
                    off.Country = user.Country;
                    off.PostalCode = user.PostalCode;
                    off.State = user.State;
                    off.StreeAddress = user.StreetAddress;
                    offices.Add(off);
                }

                if (user.Mail != null)
                {
                    mailboxes.Add(user.DisplayName);
                }
            }
        }

        /// <summary>
        /// Pages through every user 50 at a time, with the 15 fields that lookupUsers and
        /// getAllUserData read, including jobTitle. Errors fault the task and surface through the
        /// callers' .Result.
        /// </summary>
        private static System.Threading.Tasks.Task<System.Collections.Generic.IList<Microsoft.Graph.Models.User>> getAllUserDataAsync()
        {
            return Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();

                IList<Microsoft.Graph.Models.User> allUsers = new List<Microsoft.Graph.Models.User>();
                var usersResp = await graphServiceClient.Users.GetAsync((requestConfiguration) => {
                    requestConfiguration.QueryParameters.Top = 50;
                    requestConfiguration.QueryParameters.Select = "id,country,state,city,companyName,department,jobTitle,officeLocation,displayName,surName,mail,givenName,userPrincipalName,postalCode,streetAddress".Split(',');
                });

                while (usersResp?.Value != null)
                {
                    foreach (var user in usersResp.Value)
                    {
                        allUsers.Add(user);
                    }

                    if (string.IsNullOrEmpty(usersResp.OdataNextLink))
                    {
                        break;
                    }

                    usersResp = await graphServiceClient.Users
                        .WithUrl(usersResp.OdataNextLink)
                        .GetAsync();
                }

                return allUsers;
            });
        }

        /// <summary>
        /// Returns the display name of every group across all pages. No $top is given, so Graph's
        /// default page size applies. The list is empty, not null, when the tenant has no groups.
        /// </summary>
        internal static Task<IList<string>?> getOffice365Groups()
        {
            return System.Threading.Tasks.Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();

                IList<string> groups = new List<string>();
                var groupsResp = await graphServiceClient.Groups.GetAsync();

                while (groupsResp?.Value != null)
                {
                    foreach (var group in groupsResp.Value)
                    {
                        groups.Add(group.DisplayName);
                    }

                    if (groupsResp.OdataNextLink == null)
                        break;

                    groupsResp = await graphServiceClient.Groups
                        .WithUrl(groupsResp.OdataNextLink)
                        .GetAsync();
                }
                return groups;
            });
        }

        /// <summary>
        /// Returns the first group, in server order, whose display name matches exactly and
        /// case-sensitively, or null after the last page. The group comes back with Graph's default
        /// properties, including Id.
        /// </summary>
        internal static Task<Group?> findGroupByDisplayName(string groupName)
        {
            return Task.Run(async () =>
            {
                GraphServiceClient graphServiceClient = getGraphServiceClient();
                var groupsResp = await graphServiceClient.Groups.GetAsync();

                while (groupsResp?.Value != null)
                {
                    foreach (var group in groupsResp.Value)
                    {
                        if (group.DisplayName == groupName)
                        {
                            return group;
                        }
                    }

                    if (groupsResp.OdataNextLink == null)
                        break;

                    groupsResp = await graphServiceClient.Groups
                        .WithUrl(groupsResp.OdataNextLink)
                        .GetAsync();
                }
                return null;
            });
        }


        /// <summary>
        /// Builds one Office365Sku per subscribed SKU, with the available count and the service
        /// plan names. The available count is enabled prepaid units minus consumed units: 25
        /// enabled and 20 consumed give 5. That difference is what the log labels "Prepaid Unit".
        /// </summary>
        public static Task<BlockingCollection<Office365Sku>> getAllLicenses()
        {
            return Task.Run(async () =>
            {
                BlockingCollection<Office365Sku> licnese = new BlockingCollection<Office365Sku>();

                var subscribedSkus = (await getGraphServiceClient().SubscribedSkus.GetAsync()).Value;
                foreach (var group in subscribedSkus)
                {
                    var units = group.PrepaidUnits.Enabled.GetValueOrDefault() - group.ConsumedUnits.GetValueOrDefault();
                    LoggerSimple.LogInfo("Subscribed SKU: " + group.SkuPartNumber + " Prepaid Unit: " + units + " Consumed:" + group.ConsumedUnits);

                    var office365Sku = new Office365Sku(group.SkuPartNumber, units, group.ConsumedUnits.GetValueOrDefault());
                    // AppliesTo tells whether the SKU is assigned to users or to the whole
                    // company.
                    office365Sku.AccountSkuUser = group.AppliesTo;
                    licnese.Add(office365Sku);
                    IList<string> servicePlans = new List<string>();
                    foreach (ServicePlanInfo servicePlanInfo in group.ServicePlans)
                    {
                        LoggerSimple.LogInfo("  Service plan: " + servicePlanInfo.ServicePlanName);
                        servicePlans.Add(servicePlanInfo.ServicePlanName);
                    }
                    // The plan list is attached after the SKU is already in the collection.
                    // Because the collection holds the object reference, the entry sees the plans.
                    office365Sku.ServicePlans = servicePlans;
                }

                return licnese;
            });
        }

        /// <summary>
        /// Returns the first subscribed SKU whose part number matches exactly, or null. Each call
        /// fetches the SKU list anew.
        /// </summary>
        private static Task<Microsoft.Graph.Models.SubscribedSku?> getLicenseDetails(string skuName)
        {
            return Task.Run(async () =>
            {
                var subscribedSkus = (await getGraphServiceClient().SubscribedSkus.GetAsync()).Value;
                foreach (var group in subscribedSkus)
                {
                    if (group.SkuPartNumber == skuName)
                    {
                        return group;
                    }
                }
                return null;
            });
        }

        /// <summary>
        /// Returns the plan names of the SKU with this part number. The result is null when no SKU
        /// matches and an empty list when the SKU has no plans, so callers can tell the two cases
        /// apart.
        /// </summary>
        private static async Task<IList<string>?> getPlansForSku(string skuName)
        {
            IList<string> plans = new List<string>();
            var subscribedSkus = (await getGraphServiceClient().SubscribedSkus.GetAsync()).Value;
            foreach (var group in subscribedSkus)
            {
                if (group.SkuPartNumber == skuName)
                {
                    foreach (ServicePlanInfo servicePlanInfo in group.ServicePlans)
                    {
                        plans.Add(servicePlanInfo.ServicePlanName);
                    }
                    return plans;
                }
            }
            return null;
        }

        /// <summary>
        /// The same lookup as getLicenseDetails, awaited directly without Task.Run.
        /// assignLicenseForUserAsync calls it once per requested SKU, so each SKU costs one fetch
        /// of the subscribed SKU list.
        /// </summary>
        private static async Task<Microsoft.Graph.Models.SubscribedSku> getSkuDetail(string skuName)
        {
            var subscribedSkus = (await getGraphServiceClient().SubscribedSkus.GetAsync()).Value;
            foreach (var group in subscribedSkus)
            {
                if (group.SkuPartNumber == skuName)
                {
                    return group;
                }
            }
            return null;
        }

        // Returns the UPN
        public static string assignLicenseForUser(string upn, string skus, string disabledPlans)
        {
            // Blocks until the assignment finishes and returns the UPN from the user object Graph
            // sends back. It returns null when skus is null. An invalid SKU name or a Graph error
            // is thrown from .Result as an AggregateException.
            var user = (assignLicenseForUserAsync(upn, skus, disabledPlans));
            var result = user != null ? user.Result : null;
            if (result == null)
            {
                return null;
            }

            return result.UserPrincipalName;
        }

        public static Task<Microsoft.Graph.Models.User> assignLicenseForUserAsync(string upn, string skus, string disabledPlans)
        {
            return Task.Run(async () =>
            {
                if (skus == null)
                {
                    return null;
                }
                GraphServiceClient graphServiceClient = getGraphServiceClient();

                var assignLicense = new List<AssignedLicense>();
                // An empty skus string splits into one blank entry. The loop below skips blank
                // entries, so the request then adds no licenses.
                string[] skuArray = skus.Split(',');
                if (skuArray.Length == 0)
                {
                    return null;
                }

                // Groups the disabled plan names by SKU name as comma-joined strings. Entries
                // without "@@" are ignored. Names are trimmed around the separator, so "P1 @@
                // SKU_A" counts the same as "P1@@SKU_A".
                IDictionary<string, string> planArray = new SortedList<string, string>();
                if (!String.IsNullOrWhiteSpace(disabledPlans))
                {
                    string[] skuList = disabledPlans.Split(',');
                    foreach (string planEntry in skuList)
                    {
                        // all disabled plans must be appended with @@ and SKU name
                        if (planEntry.Contains("@@"))
                        {
                            int index = planEntry.IndexOf("@@");
                            string planName = planEntry.Substring(0, index).Trim();
                            string skuName = planEntry.Substring(index + 2).Trim();
                            if (planArray.ContainsKey(skuName))
                            {
                                planArray[skuName] = (planArray[skuName]) + "," + planName;
                            }
                            else
                            {
                                planArray[skuName] = planName;
                            }
                        }
                    }
                }
                foreach (string skuname in skuArray)
                {
                    string trimmedSkuName = skuname.Trim();
                    if (!String.IsNullOrWhiteSpace(trimmedSkuName))
                    {
                        var assignedLicense = new Microsoft.Graph.Models.AssignedLicense();

                        // An unknown SKU name throws before any request is sent, so either every
                        // listed SKU is assigned in the one call or none is.
                        var skuDetail = getSkuDetail(trimmedSkuName).Result;
                        if (skuDetail == null)
                        {
                            throw new Exception("Invalid SKU name: " + trimmedSkuName);
                        }
                        assignedLicense.SkuId = skuDetail.SkuId;

                        // Add disabled plan if found and matches
                        if (planArray.ContainsKey(trimmedSkuName))
                        {
                            var disabledPlanNames = planArray[trimmedSkuName].Split(',');
                            var disabledPlanIds = new List<Guid?>();
                            foreach (string planName in disabledPlanNames)
                            {
                                foreach (Microsoft.Graph.Models.ServicePlanInfo planInfo in skuDetail.ServicePlans)
                                {
                                    // Plan names must match a service plan name of that SKU
                                    // exactly. Names that match nothing, or plans without an id,
                                    // add nothing to the disabled list.
                                    if (planInfo.ServicePlanName == planName)
                                    {
                                        if (planInfo.ServicePlanId.HasValue)
                                        {
                                            disabledPlanIds.Add(planInfo.ServicePlanId.Value);
                                        }
                                    }
                                }
                            }

                            assignedLicense.DisabledPlans = disabledPlanIds;
                        }

                        assignLicense.Add(assignedLicense);
                    }
                }
                // RemoveLicenses is sent as an empty list because assignLicense needs both lists.
                // All SKUs go out in one call, so Graph applies them together.
                var requestBody = new Microsoft.Graph.Users.Item.AssignLicense.AssignLicensePostRequestBody
                {
                    AddLicenses = assignLicense,
                    RemoveLicenses = new List<Guid?>()
                };

                var result = await graphServiceClient.Users[upn].AssignLicense.PostAsync(requestBody);

                return result;
            });
        }
    }
}
