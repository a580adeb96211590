/*
 * Fetches and caches lists from the Google Admin Directory API for one customer: groups, admin
 * roles, users, org unit paths, domains and user schemas. It also offers lookups built on those
 * lists. Each list has its own field and fill timestamp. A getter returns the stored list while
 * IsFresh says it is under CacheLifetime old; otherwise it refetches, following NextPageToken
 * where the API pages, and stamps the time. All getters and Invalidate share one lock, so only one
 * fetch runs at a time and a reset cannot interleave with a refill. GetUser and
 * CoerceCustomAttributeValue touch no cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Calendar.v3;
using Google.Apis.Drive.v3;
using Google.Apis.Services;

namespace SelvaTor
{
    /************************************
     * In-memory cache of Admin Directory lookups.
     *
     * Cached on a short timer (CacheLifetime) so moving a user or changing a group later in
     * the same working session is picked up on the next lookup. Invalidate() forces a
     * refetch; GetUser always asks the Admin SDK directly.
     ***********************************/
    public class GoogleLookupCache
    {
        /// <summary>
        /// Customer alias the Directory API accepts in place of a customer id, meaning the account
        /// the credentials belong to; every list call here passes it.
        /// </summary>
        public const string MyCustomer = "my_customer";

        /// <summary>
        /// How long a cached list stays trusted. Ten minutes covers the "move a user and watch
        /// the planned mapping update" loop without hammering the Directory API.
        /// </summary>
        private static readonly TimeSpan CacheLifetime = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Authorised Directory client supplied by the caller; every fetch in this class goes
        /// through it.
        /// </summary>
        private readonly DirectoryService directory;
        /// <summary>
        /// Single lock guarding all six list/timestamp pairs; a fetch in progress blocks every
        /// other getter and Invalidate until it returns, network time included.
        /// </summary>
        private readonly object cacheLock = new object();

        /// <summary>
        /// Each list is paired with the UTC time it was filled; DateTime.MinValue means never
        /// filled or invalidated, which IsFresh treats as stale.
        /// </summary>
        private IList<Group> cachedGroups;        private DateTime groupsCachedAt = DateTime.MinValue;
        private IList<Role> cachedRoles;          private DateTime rolesCachedAt = DateTime.MinValue;
        private IList<User> cachedUsers;          private DateTime usersCachedAt = DateTime.MinValue;
        private IList<string> cachedOrgUnitPaths; private DateTime orgUnitsCachedAt = DateTime.MinValue;
        private IList<string> cachedDomains;      private DateTime domainsCachedAt = DateTime.MinValue;
        private IList<Schema> cachedSchemas;      private DateTime schemasCachedAt = DateTime.MinValue;

        public GoogleLookupCache(DirectoryService directory)
        {
            this.directory = directory;
        }

        /// <summary>
        /// Forget everything fetched so far; the next lookup of each list refetches it.
        /// </summary>
        public void Invalidate()
        {
            // Only the timestamps are reset; the old lists stay in memory but IsFresh now rejects
            // them, so each is replaced on its next read. Taking the lock first waits for any
            // running fetch to finish.
            lock (cacheLock)
            {
                groupsCachedAt = DateTime.MinValue;
                rolesCachedAt = DateTime.MinValue;
                usersCachedAt = DateTime.MinValue;
                orgUnitsCachedAt = DateTime.MinValue;
                domainsCachedAt = DateTime.MinValue;
                schemasCachedAt = DateTime.MinValue;
            }
        }

        private static bool IsFresh(DateTime cachedAt)
        {
            // A list filled 9 minutes 59 seconds ago is returned as is, while at 10 minutes it is
            // refetched; UtcNow keeps the comparison clear of local clock changes.
            return cachedAt != DateTime.MinValue && DateTime.UtcNow - cachedAt < CacheLifetime;
        }

        /// <summary>
        /// Returns the cached list instance itself, so any change a caller makes to it is seen by
        /// every later caller until the next refetch.
        /// </summary>
        public IList<Group> GetGroups()
        {
            lock (cacheLock)
            {
                if (IsFresh(groupsCachedAt) && cachedGroups != null)
                {
                    return cachedGroups;
                }

                // Pages are collected into a new list that is swapped in only after the last page
                // arrives; if Execute throws, the exception leaves the method and the previous
                // list and timestamp stay as they were.
                List<Group> groups = new List<Group>();
                string pageToken = null;
                // Pages of up to 200 groups are requested until a response carries no
                // NextPageToken; the first request sends a null token, which asks for the first
                // page.
                do
                {
                    GroupsResource.ListRequest request = directory.Groups.List();
                    request.Customer = MyCustomer;
                    request.MaxResults = 200;
                    request.PageToken = pageToken;
                    Groups page = request.Execute();
                    // A page can come back without a groups collection, for example when the
                    // customer has none, so null is skipped instead of added.
                    if (page.GroupsValue != null)
                    {
                        groups.AddRange(page.GroupsValue);
                    }
                    pageToken = page.NextPageToken;
                }
                while (!string.IsNullOrEmpty(pageToken));

                cachedGroups = groups;
                groupsCachedAt = DateTime.UtcNow;
                return cachedGroups;
            }
        }

        /// <summary>
        /// Built from the cached groups on every call, so it shares their freshness; groups with a
        /// blank Email are left out, and each call returns a new list.
        /// </summary>
        public IList<string> GetGroupEmails()
        {
            List<string> emails = new List<string>();
            foreach (Group group in GetGroups())
            {
                if (!string.IsNullOrWhiteSpace(group.Email))
                {
                    emails.Add(group.Email);
                }
            }
            return emails;
        }

        public IList<Role> GetRoles()
        {
            lock (cacheLock)
            {
                if (IsFresh(rolesCachedAt) && cachedRoles != null)
                {
                    return cachedRoles;
                }

                List<Role> roles = new List<Role>();
                string pageToken = null;
                do
                {
                    // Roles.List takes the customer as an argument rather than a property, and
                    // each page holds up to 100 roles.
                    RolesResource.ListRequest request = directory.Roles.List(MyCustomer);
                    request.MaxResults = 100;
                    request.PageToken = pageToken;
                    Roles page = request.Execute();
                    if (page.Items != null)
                    {
                        roles.AddRange(page.Items);
                    }
                    pageToken = page.NextPageToken;
                }
                while (!string.IsNullOrEmpty(pageToken));

                cachedRoles = roles;
                rolesCachedAt = DateTime.UtcNow;
                return cachedRoles;
            }
        }

        /// <summary>
        /// Resolves an admin role name to its role id. Returns -1 when the role isn't found.
        /// </summary>
        public long GetRoleIdByName(string roleName)
        {
            // Blank names return -1 straight away, without touching the cache or the API.
            if (string.IsNullOrWhiteSpace(roleName))
            {
                return -1;
            }

            // Case-insensitive match on RoleName, so 'super admin' finds a role named 'Super
            // Admin'; the first matching role wins, and a match whose RoleId is null also yields
            // -1.
            foreach (Role role in GetRoles())
            {
                if (string.Equals(role.RoleName, roleName, StringComparison.OrdinalIgnoreCase))
                {
                    return role.RoleId.GetValueOrDefault(-1);
                }
            }
            return -1;
        }

        public IList<User> GetUsers()
        {
            lock (cacheLock)
            {
                if (IsFresh(usersCachedAt) && cachedUsers != null)
                {
                    return cachedUsers;
                }

                List<User> users = new List<User>();
                string pageToken = null;
                do
                {
                    UsersResource.ListRequest request = directory.Users.List();
                    request.Customer = MyCustomer;
                    // At 500 users per page, a customer with 1,200 users costs three requests per
                    // refill (500 + 500 + 200).
                    request.MaxResults = 500;
                    request.PageToken = pageToken;
                    Users page = request.Execute();
                    if (page.UsersValue != null)
                    {
                        users.AddRange(page.UsersValue);
                    }
                    pageToken = page.NextPageToken;
                }
                while (!string.IsNullOrEmpty(pageToken));

                cachedUsers = users;
                usersCachedAt = DateTime.UtcNow;
                return cachedUsers;
            }
        }

        /// <summary>
        /// Single user lookup by PrimaryEmail or unique id — bypasses the user cache and asks
        /// the Admin SDK directly, so users created after the last cache fill can still be
        /// resolved. Throws when the user doesn't exist.
        /// </summary>
        public User GetUser(string userKey)
        {
            // No lock is taken and nothing is stored, so this result never updates cachedUsers or
            // its timestamp.
            return directory.Users.Get(userKey).Execute();
        }

        public IList<string> GetOrgUnitPaths()
        {
            lock (cacheLock)
            {
                if (IsFresh(orgUnitsCachedAt) && cachedOrgUnitPaths != null)
                {
                    return cachedOrgUnitPaths;
                }

                List<string> paths = new List<string>();
                // Not paged: one request lists the org units, and the result is reduced to their
                // distinct, non-blank paths in the order returned.
                OrgunitsResource.ListRequest request = directory.Orgunits.List(MyCustomer);
                // Starting at '/' with type All asks for every descendant, not only the direct
                // children of the root.
                request.OrgUnitPath = "/";
                request.Type = OrgunitsResource.ListRequest.TypeEnum.All;
                OrgUnits result = request.Execute();

                if (result.OrganizationUnits != null)
                {
                    foreach (OrgUnit orgUnit in result.OrganizationUnits)
                    {
                        // paths.Contains is a linear scan that drops repeats while keeping
                        // first-seen order.
                        if (!string.IsNullOrWhiteSpace(orgUnit.OrgUnitPath) && !paths.Contains(orgUnit.OrgUnitPath))
                        {
                            paths.Add(orgUnit.OrgUnitPath);
                        }
                    }
                }

                if (paths.Count == 0)
                {
                    // Nothing returned: root is still a valid mapping target.
                    paths.Add("/");
                }

                cachedOrgUnitPaths = paths;
                orgUnitsCachedAt = DateTime.UtcNow;
                return cachedOrgUnitPaths;
            }
        }

        public IList<string> GetDomains()
        {
            lock (cacheLock)
            {
                if (IsFresh(domainsCachedAt) && cachedDomains != null)
                {
                    return cachedDomains;
                }

                List<string> domainNames = new List<string>();
                // Single unpaged call; entries with a blank DomainName are dropped, and unlike org
                // units, no default is added when the result is empty.
                Domains2 domains = directory.Domains.List(MyCustomer).Execute();
                if (domains.Domains != null)
                {
                    foreach (Domains domain in domains.Domains)
                    {
                        if (!string.IsNullOrWhiteSpace(domain.DomainName))
                        {
                            domainNames.Add(domain.DomainName);
                        }
                    }
                }

                cachedDomains = domainNames;
                domainsCachedAt = DateTime.UtcNow;
                return cachedDomains;
            }
        }

        /// <summary>
        /// User Schemas defined in the customer's Google Workspace (the custom fields of its
        /// users).
        /// </summary>
        public IList<Schema> GetCustomSchemas()
        {
            lock (cacheLock)
            {
                if (IsFresh(schemasCachedAt) && cachedSchemas != null)
                {
                    return cachedSchemas;
                }

                List<Schema> schemaList = new List<Schema>();
                // A single unpaged call returns the schemas; a null SchemasValue caches an empty
                // list, so the next fresh read does not call the API again.
                Schemas schemas = directory.Schemas.List(MyCustomer).Execute();
                if (schemas.SchemasValue != null)
                {
                    schemaList.AddRange(schemas.SchemasValue);
                }

                cachedSchemas = schemaList;
                schemasCachedAt = DateTime.UtcNow;
                return cachedSchemas;
            }
        }

        public SchemaFieldSpec GetSchemaField(string fieldName)
        {
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                return null;
            }

            // Searches every field of every cached schema by FieldName, case-insensitively; the
            // first match in schema order wins, so two schemas sharing a field name resolve to the
            // earlier one. Returns null for a blank name or no match.
            foreach (Schema schema in GetCustomSchemas())
            {
                // Schemas with no fields are skipped instead of being iterated.
                if (schema.Fields == null)
                {
                    continue;
                }
                foreach (SchemaFieldSpec field in schema.Fields)
                {
                    if (string.Equals(field.FieldName, fieldName, StringComparison.OrdinalIgnoreCase))
                    {
                        return field;
                    }
                }
            }
            return null;
        }

        public string GetSchemaNameForField(string fieldName)
        {
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                return null;
            }

            // Same search as GetSchemaField but returns the owning schema's name, so both calls
            // agree on a field's schema as long as the cache is not refilled between them.
            foreach (Schema schema in GetCustomSchemas())
            {
                if (schema.Fields == null)
                {
                    continue;
                }
                foreach (SchemaFieldSpec field in schema.Fields)
                {
                    if (string.Equals(field.FieldName, fieldName, StringComparison.OrdinalIgnoreCase))
                    {
                        return schema.SchemaName;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts a string value into something Google will accept for the given Schema
        /// field type; values that don't parse stay as the original string.
        /// </summary>
        public static object CoerceCustomAttributeValue(SchemaFieldSpec field, string rawValue)
        {
            // A null field or a null value is returned unchanged, so null stays null.
            if (field == null || rawValue == null)
            {
                return rawValue;
            }

            // A missing FieldType is treated as STRING; upper-casing makes the switch
            // case-insensitive, so 'int64' hits the INT64 case.
            string fieldType = (field.FieldType ?? "STRING").ToUpperInvariant();
            // Only the STRING, PHONE and EMAIL branch looks at this flag.
            bool multiValued = field.MultiValued.GetValueOrDefault(false);

            switch (fieldType)
            {
                case "STRING":
                case "PHONE":
                case "EMAIL":
                    if (multiValued)
                    {
                        List<Dictionary<string, object>> values = new List<Dictionary<string, object>>();
                        // Multi-valued text is split on commas, trimmed and wrapped as objects
                        // with a 'value' key, dropping empty parts: 'a, b,,c' becomes three
                        // entries a, b and c.
                        foreach (string part in rawValue.Split(','))
                        {
                            string trimmed = part.Trim();
                            if (!string.IsNullOrEmpty(trimmed))
                            {
                                values.Add(new Dictionary<string, object> { { "value", trimmed } });
                            }
                        }
                        return values;
                    }
                    return rawValue;

                case "BOOL":
                    bool boolValue;
                    // bool.TryParse accepts only 'true' or 'false' in any letter case, so 'yes' or
                    // '1' stay strings.
                    return bool.TryParse(rawValue, out boolValue) ? (object)boolValue : rawValue;

                case "DATE":
                    DateTime dateValue;
                    // Any text DateTime.TryParse accepts under the current culture is rewritten as
                    // yyyy-MM-dd, dropping any time part.
                    return DateTime.TryParse(rawValue, out dateValue)
                        ? (object)dateValue.ToString("yyyy-MM-dd")
                        : rawValue;

                case "INT64":
                    long longValue;
                    // '42' becomes the long 42, while '4.2' or a number beyond the long range
                    // fails TryParse and stays a string.
                    return long.TryParse(rawValue, out longValue) ? (object)longValue : rawValue;

                case "DECIMAL":
                    double doubleValue;
                    // double.TryParse uses the current culture, so the accepted decimal separator
                    // follows it.
                    return double.TryParse(rawValue, out doubleValue) ? (object)doubleValue : rawValue;

                default:
                    // TEXTAREA, ENUM and any unknown type stay as the original string.
                    return rawValue;
            }
        }
    }
}
