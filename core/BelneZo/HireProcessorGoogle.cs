using System;
using System.Collections.Generic;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using SelvaTor;
using User = Google.Apis.Admin.Directory.directory_v1.Data.User;

namespace BelneZo
{
    /// <summary>
    /// Creates the Google Workspace user of a hire through the Admin SDK Directory API, acting as
    /// the delegated admin of the template: the user with its name, password, org unit, work data
    /// and custom attributes, then its group memberships, aliases and admin roles.
    /// </summary>
    public class HireProcessorGoogle : AbstractAdProcessor
    {
        public HireProcessorGoogle(HireDataAd hireData, HireProgressHandler updateHandler, NotificationMessageStore notificationMessageStore) : base(hireData)
        {
            ProgressHandler = updateHandler;
            this.notificationMessageStore = notificationMessageStore;
        }

        /// <summary>
        /// A failure to create the user is thrown. Groups, aliases and roles are added one by
        /// one; each failure is logged and reported, and the next one still runs.
        /// </summary>
        public void createGoogleAccount()
        {
            // Every later step addresses the user by this address: the insert, group membership,
            // aliases and, when the insert returns no id, the role assignment.
            string primaryEmail = currentHire.UserConfig_Google_PrimaryEmail;
            LoggerSimple.LogInfo(primaryEmail, "Creating Google Workspace user");

            GoogleIdentitySettings googleSettings = GoogleServiceManager.GetSettings(
                currentHire.EnvironmentConfig_Google_ServiceAccountKeyFilePath,
                currentHire.EnvironmentConfig_Google_ServiceAccountKeyEncrypted,
                currentHire.EnvironmentConfig_Google_DelegatedAdminEmail,
                currentHire.EnvironmentConfig_Google_Domain);
            DirectoryService directory = GoogleServiceManager.CreateDirectoryService(googleSettings);
            // One cache serves both the custom-attribute schema lookups before the insert and the
            // role lookups after it.
            GoogleLookupCache lookupCache = new GoogleLookupCache(directory);

            User user = new User();
            user.PrimaryEmail = primaryEmail;
            user.Name = new UserName { GivenName = currentHire.getAdPropertyAsString(AdUserProperty.givenName), FamilyName = currentHire.getAdPropertyAsString(AdUserProperty.sn) };
            user.Password = currentHire.UserConfig_Google_DefaultPassword;
            user.ChangePasswordAtNextLogin = currentHire.UserConfig_Google_RequireUserChangePassword;
            user.IncludeInGlobalAddressList = currentHire.UserConfig_Google_ContactSharing;
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Google_OrgUnitPath))
            {
                // Org unit paths are absolute: "Sales" is sent as "/Sales".
                user.OrgUnitPath = currentHire.UserConfig_Google_OrgUnitPath.StartsWith("/") ? currentHire.UserConfig_Google_OrgUnitPath : "/" + currentHire.UserConfig_Google_OrgUnitPath;
            }
            // Always exactly one organization entry, marked primary, even when department, title,
            // cost center and employee type are all empty.
            user.Organizations = new List<UserOrganization> { new UserOrganization {
                Department = currentHire.UserConfig_Google_Department,
                Title = currentHire.UserConfig_Google_Title,
                CostCenter = currentHire.UserConfig_Google_CostCenter,
                Description = currentHire.UserConfig_Google_EmployeeType,
                Primary = true } };
            // With no employee id, ExternalIds stays null; the same holds for Relations when no
            // manager is given.
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Google_EmployeeId))
            {
                user.ExternalIds = new List<UserExternalId> { new UserExternalId { Type = "organization", Value = currentHire.UserConfig_Google_EmployeeId } };
            }
            if (!String.IsNullOrWhiteSpace(currentHire.UserConfig_Google_ManagerEmail))
            {
                user.Relations = new List<UserRelation> { new UserRelation { Type = "manager", Value = currentHire.UserConfig_Google_ManagerEmail } };
            }
            List<UserPhone> phones = new List<UserPhone>();
            addTyped(phones, currentHire.UserConfig_Google_WorkPhone, v => new UserPhone { Type = "work", Value = v });
            addTyped(phones, currentHire.UserConfig_Google_MobilePhone, v => new UserPhone { Type = "mobile", Value = v });
            // Blank phone values are skipped, so an empty list becomes null instead of an empty
            // collection on the request.
            user.Phones = phones.Count > 0 ? phones : null;
            List<UserAddress> addresses = new List<UserAddress>();
            addTyped(addresses, currentHire.UserConfig_Google_WorkAddress, v => new UserAddress { Type = "work", Formatted = v });
            addTyped(addresses, currentHire.UserConfig_Google_HomeAddress, v => new UserAddress { Type = "home", Formatted = v });
            user.Addresses = addresses.Count > 0 ? addresses : null;
            // Built before the insert, so an unknown custom attribute only drops that attribute
            // and never stops the user from being created.
            user.CustomSchemas = getCustomSchemas(lookupCache, currentHire.UserConfig_Google_CustomAttributes);

            // Progress runs 26 before the insert, 27 after every group, alias or role step, and 28
            // at the end.
            reportProgress(26, "Creating Google Workspace user " + primaryEmail);
            // Not wrapped in runStep: a failure here propagates to the caller, and no group, alias
            // or role step runs.
            User created = directory.Users.Insert(user).Execute();
            LoggerSimple.LogInfo(primaryEmail, "Google Workspace user created");

            // Each entry is used as the group key exactly as typed; "a@x, ,b@x" adds two
            // memberships.
            foreach (string group in splitList(currentHire.UserConfig_Google_Groups, ','))
            {
                runStep("add to group " + group, () => directory.Members.Insert(new Member { Email = primaryEmail, Role = "MEMBER" }, group).Execute());
            }
            foreach (string alias in splitList(currentHire.UserConfig_Google_EmailAlias, ','))
            {
                runStep("add alias " + alias, () => directory.Users.Aliases.Insert(new Alias { AliasValue = alias }, primaryEmail).Execute());
            }
            foreach (string roleName in splitList(currentHire.UserConfig_Google_Roles, ','))
            {
                runStep("assign role " + roleName, () =>
                {
                    // A negative id means the name was not found. The throw lets runStep log and
                    // report it while the remaining roles still run.
                    long roleId = lookupCache.GetRoleIdByName(roleName);
                    if (roleId < 0)
                    {
                        throw new Exception("role not found");
                    }
                    // The returned user id is preferred, and the primary email is the fallback.
                    // CUSTOMER scope grants the role across the whole customer, not one org unit.
                    directory.RoleAssignments.Insert(new RoleAssignment { RoleId = roleId, AssignedTo = created == null || created.Id == null ? primaryEmail : created.Id, ScopeType = "CUSTOMER" }, GoogleLookupCache.MyCustomer).Execute();
                });
            }

            reportProgress(28, "Google Workspace user created: " + primaryEmail);
        }

        /// <summary>
        /// Every exception is caught. Success and failure both report progress 27, and a failure
        /// adds the exception message.
        /// </summary>
        private void runStep(string step, Action action)
        {
            try
            {
                action();
                reportProgress(27, "Google Workspace: " + step);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentHire.UserConfig_Google_PrimaryEmail, "Google Workspace: failed to " + step, ex);
                reportProgress(27, "Google Workspace: failed to " + step + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Null, empty or whitespace values add nothing; other values are trimmed before create is
        /// called.
        /// </summary>
        private static void addTyped<T>(List<T> list, string value, Func<string, T> create)
        {
            if (!String.IsNullOrWhiteSpace(value))
            {
                list.Add(create(value.Trim()));
            }
        }

        /// <summary>
        /// Null text gives an empty list. Parts are trimmed and blank parts dropped, but duplicates
        /// are kept: "a,,a " gives "a" and "a".
        /// </summary>
        private static List<string> splitList(string text, char separator)
        {
            List<string> items = new List<string>();
            foreach (string part in (text ?? "").Split(separator))
            {
                if (!String.IsNullOrWhiteSpace(part))
                {
                    items.Add(part.Trim());
                }
            }
            return items;
        }

        /// <summary>
        /// Custom attributes are "field=value" entries separated by ';'. Each field is looked up in
        /// the customer's user schemas and its value converted to the field's type; an unknown
        /// field is logged and left out.
        /// </summary>
        private IDictionary<string, IDictionary<string, object>> getCustomSchemas(GoogleLookupCache lookupCache, string customAttributes)
        {
            List<string> entries = splitList(customAttributes, ';');
            // No entries means null, so the user is created without custom schemas.
            if (entries.Count == 0)
            {
                return null;
            }
            Dictionary<string, IDictionary<string, object>> schemas = new Dictionary<string, IDictionary<string, object>>();
            foreach (string entry in entries)
            {
                int pos = entry.IndexOf('=');
                // pos > 0 needs a name before '='. "=x" and "dept" with no '=' get no lookup and
                // are logged as unknown.
                string fieldName = pos > 0 ? entry.Substring(0, pos).Trim() : entry;
                string schemaName = pos > 0 ? lookupCache.GetSchemaNameForField(fieldName) : null;
                if (schemaName == null)
                {
                    LoggerSimple.LogError(currentHire.UserConfig_Google_PrimaryEmail, "Google Workspace: unknown custom attribute " + entry);
                    continue;
                }
                // Fields of the same schema share one inner dictionary, created on the first field
                // seen.
                if (!schemas.ContainsKey(schemaName))
                {
                    schemas[schemaName] = new Dictionary<string, object>();
                }
                // Only the first '=' splits: "note=a=b" gives field "note" and value "a=b". A
                // repeated field keeps the last value.
                schemas[schemaName][fieldName] = GoogleLookupCache.CoerceCustomAttributeValue(lookupCache.GetSchemaField(fieldName), entry.Substring(pos + 1).Trim());
            }
            // When every entry was unknown, null is returned as well.
            return schemas.Count > 0 ? schemas : null;
        }
    }
}
