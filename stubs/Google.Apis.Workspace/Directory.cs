// Stand-in for the Google Admin SDK Directory API client (Google.Apis.Admin.Directory.directory_v1), with only
// the service members, request options and data fields the suite uses. Google Workspace is a server these
// machines lack: users, aliases, group members and role assignments that calls insert, patch or delete are
// kept in memory for the run (see StandIn.cs); Get and List return what the run stored, else null / an empty
// list; a patch, update or delete of what the run did not store fails as not found. Org units, roles, schemas, domains and mobile devices are never stored by the suite, so their lists
// are empty; a device action is kept and not answered. A group is known from the members stored in it.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Services;
using Google.Apis.Workspace;

namespace Google.Apis.Admin.Directory.directory_v1
{
    public class DirectoryService : BaseClientService
    {
        internal static readonly Dictionary<string, User> StoredUsers = new Dictionary<string, User>();
        internal static readonly Dictionary<string, List<Alias>> StoredAliases = new Dictionary<string, List<Alias>>();
        internal static readonly Dictionary<string, List<Member>> StoredMembers = new Dictionary<string, List<Member>>();
        internal static readonly List<MobileDeviceAction> StoredDeviceActions = new List<MobileDeviceAction>();
        internal static readonly List<RoleAssignment> StoredRoleAssignments = new List<RoleAssignment>();

        public DirectoryService(Initializer initializer)
            : base(initializer)
        {
            Users = new UsersResource();
            Members = new MembersResource();
            Groups = new GroupsResource();
            Mobiledevices = new MobiledevicesResource();
            Orgunits = new OrgunitsResource();
            Roles = new RolesResource();
            Schemas = new SchemasResource();
            Domains = new DomainsResource();
            RoleAssignments = new RoleAssignmentsResource();
        }

        public static class Scope
        {
            public static string AdminDirectoryUser = "https://www.googleapis.com/auth/admin.directory.user";
            public static string AdminDirectoryGroup = "https://www.googleapis.com/auth/admin.directory.group";
            public static string AdminDirectoryGroupMember = "https://www.googleapis.com/auth/admin.directory.group.member";
            public static string AdminDirectoryOrgunit = "https://www.googleapis.com/auth/admin.directory.orgunit";
            public static string AdminDirectoryRolemanagement = "https://www.googleapis.com/auth/admin.directory.rolemanagement";
            public static string AdminDirectoryUserschemaReadonly = "https://www.googleapis.com/auth/admin.directory.userschema.readonly";
            public static string AdminDirectoryDomain = "https://www.googleapis.com/auth/admin.directory.domain";
            public static string AdminDirectoryCustomerReadonly = "https://www.googleapis.com/auth/admin.directory.customer.readonly";
            public static string AdminDirectoryDeviceMobile = "https://www.googleapis.com/auth/admin.directory.device.mobile";
            public static string AdminDirectoryDeviceMobileAction = "https://www.googleapis.com/auth/admin.directory.device.mobile.action";
        }

        public UsersResource Users { get; private set; }
        public MembersResource Members { get; private set; }
        public GroupsResource Groups { get; private set; }
        public MobiledevicesResource Mobiledevices { get; private set; }
        public OrgunitsResource Orgunits { get; private set; }
        public RolesResource Roles { get; private set; }
        public SchemasResource Schemas { get; private set; }
        public DomainsResource Domains { get; private set; }
        public RoleAssignmentsResource RoleAssignments { get; private set; }

        public override string Name { get { return "admin"; } }
        public override string BaseUri { get { return "https://admin.googleapis.com/"; } }
        public override string BasePath { get { return ""; } }
        public override IList<string> Features { get { return new string[0]; } }

        // A user is found by its primary email or its id.
        internal static string FindUserKey(string userKey)
        {
            // Aliases never find a user here, though the real API also accepts an alias as the
            // user key.
            string key = Store.Key(userKey);
            if (StoredUsers.ContainsKey(key))
                return key;
            return StoredUsers.Where(u => Store.Key(u.Value.Id) == key).Select(u => u.Key).FirstOrDefault();
        }
    }

    public class UsersResource
    {
        internal UsersResource()
        {
            Aliases = new AliasesResource();
        }

        public AliasesResource Aliases { get; private set; }

        public StandInCall<User> Get(string userKey)
        {
            return new StandInCall<User>(() =>
            {
                string key = DirectoryService.FindUserKey(userKey);
                return key == null ? null : Store.Copy(DirectoryService.StoredUsers[key]);
            });
        }

        public ListRequest List()
        {
            return new ListRequest();
        }

        public StandInCall<User> Insert(User body)
        {
            return new StandInCall<User>(() =>
            {
                // A stored user with the same email is replaced and no id is given. The real API
                // rejects the duplicate and answers with the id it assigned.
                DirectoryService.StoredUsers[Store.Key(body.PrimaryEmail)] = Store.Copy(body);
                return Store.Copy(body);
            });
        }

        public StandInCall<User> Patch(User body, string userKey)
        {
            return new StandInCall<User>(() =>
            {
                string key = DirectoryService.FindUserKey(userKey);
                if (key == null)
                    throw Store.NotFound("admin", "User " + userKey);
                User patched = Store.Merge(DirectoryService.StoredUsers[key], body);
                DirectoryService.StoredUsers[key] = patched;
                return Store.Copy(patched);
            });
        }

        public StandInCall<string> Delete(string userKey)
        {
            return new StandInCall<string>(() =>
            {
                string key = DirectoryService.FindUserKey(userKey);
                if (key == null)
                    throw Store.NotFound("admin", "User " + userKey);
                DirectoryService.StoredUsers.Remove(key);
                return "";
            });
        }

        public class ListRequest : StandInRequest<Users>
        {
            internal ListRequest() { }

            public string Customer { get; set; }
            public int? MaxResults { get; set; }
            public string PageToken { get; set; }

            // All stored users come in one page.
            protected override Users Run()
            {
                return new Users { UsersValue = Store.CopyAll(DirectoryService.StoredUsers.Values) };
            }
        }

        public class AliasesResource
        {
            internal AliasesResource() { }

            public StandInCall<Aliases> List(string userKey)
            {
                return new StandInCall<Aliases>(() =>
                    new Aliases { AliasesValue = Store.CopyAll(Store.Items(DirectoryService.StoredAliases, userKey)) });
            }

            public StandInCall<Alias> Insert(Alias body, string userKey)
            {
                return new StandInCall<Alias>(() =>
                {
                    // The user key is neither resolved nor checked, and an alias already held is
                    // replaced. The real API fails for an unknown user or a taken alias.
                    List<Alias> aliases = Store.Items(DirectoryService.StoredAliases, userKey);
                    aliases.RemoveAll(a => Store.Key(a.AliasValue) == Store.Key(body.AliasValue));
                    aliases.Add(Store.Copy(body));
                    return Store.Copy(body);
                });
            }

            public StandInCall<string> Delete(string userKey, string alias)
            {
                return new StandInCall<string>(() =>
                {
                    if (Store.Items(DirectoryService.StoredAliases, userKey).RemoveAll(a => Store.Key(a.AliasValue) == Store.Key(alias)) == 0)
                        throw Store.NotFound("admin", "Alias " + alias);
                    return "";
                });
            }
        }
    }

    public class MembersResource
    {
        internal MembersResource() { }

        public StandInCall<Member> Get(string groupKey, string memberKey)
        {
            // A member that was not stored gives null here, where the real API fails as not found.
            return new StandInCall<Member>(() => Store.Copy(Find(groupKey, memberKey)));
        }

        public StandInCall<Member> Insert(Member body, string groupKey)
        {
            return new StandInCall<Member>(() =>
            {
                // The group is not checked, and a member already in it is replaced. The real API
                // rejects a duplicate member.
                List<Member> members = Store.Items(DirectoryService.StoredMembers, groupKey);
                members.RemoveAll(m => Store.Key(m.Email) == Store.Key(body.Email));
                members.Add(Store.Copy(body));
                return Store.Copy(body);
            });
        }

        public StandInCall<Member> Update(Member body, string groupKey, string memberKey)
        {
            return new StandInCall<Member>(() =>
            {
                List<Member> members = Store.Items(DirectoryService.StoredMembers, groupKey);
                Member stored = Find(groupKey, memberKey);
                if (stored == null)
                    throw Store.NotFound("admin", "Member " + memberKey);
                members.Remove(stored);
                Member updated = Store.Merge(stored, body);
                members.Add(updated);
                return Store.Copy(updated);
            });
        }

        public StandInCall<string> Delete(string groupKey, string memberKey)
        {
            return new StandInCall<string>(() =>
            {
                if (Store.Items(DirectoryService.StoredMembers, groupKey).RemoveAll(m => Store.Key(m.Email) == Store.Key(memberKey)) == 0)
                    throw Store.NotFound("admin", "Member " + memberKey);
                return "";
            });
        }

        private static Member Find(string groupKey, string memberKey)
        {
            return Store.Items(DirectoryService.StoredMembers, groupKey).FirstOrDefault(m => Store.Key(m.Email) == Store.Key(memberKey));
        }
    }

    public class GroupsResource
    {
        internal GroupsResource() { }

        public ListRequest List()
        {
            return new ListRequest();
        }

        public class ListRequest : StandInRequest<Groups>
        {
            internal ListRequest() { }

            public string Customer { get; set; }
            public string UserKey { get; set; }
            public int? MaxResults { get; set; }
            public string PageToken { get; set; }

            // The groups that hold stored members (with UserKey: those that hold that user), in one page.
            protected override Groups Run()
            {
                var groups = DirectoryService.StoredMembers
                    .Where(g => g.Value.Count > 0 && (UserKey == null || g.Value.Any(m => Store.Key(m.Email) == Store.Key(UserKey))))
                    .Select(g => new Group { Id = g.Key, Email = g.Key })
                    .ToList();
                return new Groups { GroupsValue = groups };
            }
        }
    }

    public class MobiledevicesResource
    {
        internal MobiledevicesResource() { }

        public ListRequest List(string customerId)
        {
            return new ListRequest();
        }

        public StandInCall<string> Action(MobileDeviceAction body, string customerId, string resourceId)
        {
            return new StandInCall<string>(() =>
            {
                // The device is not looked up, so no action fails as not found, unlike the real
                // API for an unknown device.
                DirectoryService.StoredDeviceActions.Add(Store.Copy(body));
                return "";
            });
        }

        public class ListRequest : StandInRequest<MobileDevices>
        {
            internal ListRequest() { }

            public string PageToken { get; set; }

            protected override MobileDevices Run()
            {
                return new MobileDevices { Mobiledevices = new List<MobileDevice>() };
            }
        }
    }

    public class OrgunitsResource
    {
        internal OrgunitsResource() { }

        public ListRequest List(string customerId)
        {
            return new ListRequest();
        }

        public class ListRequest : StandInRequest<OrgUnits>
        {
            internal ListRequest() { }

            public string OrgUnitPath { get; set; }
            public TypeEnum? Type { get; set; }

            public enum TypeEnum
            {
                All
            }

            protected override OrgUnits Run()
            {
                return new OrgUnits { OrganizationUnits = new List<OrgUnit>() };
            }
        }
    }

    public class RolesResource
    {
        internal RolesResource() { }

        public ListRequest List(string customer)
        {
            return new ListRequest();
        }

        public class ListRequest : StandInRequest<Roles>
        {
            internal ListRequest() { }

            public int? MaxResults { get; set; }
            public string PageToken { get; set; }

            protected override Roles Run()
            {
                return new Roles { Items = new List<Role>() };
            }
        }
    }

    public class SchemasResource
    {
        internal SchemasResource() { }

        public StandInCall<Schemas> List(string customerId)
        {
            return new StandInCall<Schemas>(() => new Schemas { SchemasValue = new List<Schema>() });
        }
    }

    public class RoleAssignmentsResource
    {
        internal RoleAssignmentsResource() { }

        public StandInCall<RoleAssignment> Insert(RoleAssignment body, string customer)
        {
            return new StandInCall<RoleAssignment>(() =>
            {
                // The assignment comes back as sent, without the id the real API assigns.
                DirectoryService.StoredRoleAssignments.Add(Store.Copy(body));
                return Store.Copy(body);
            });
        }
    }

    public class DomainsResource
    {
        internal DomainsResource() { }

        public StandInCall<Domains2> List(string customer)
        {
            return new StandInCall<Domains2>(() => new Domains2 { Domains = new List<Data.Domains>() });
        }
    }
}

namespace Google.Apis.Admin.Directory.directory_v1.Data
{
    public class User
    {
        public string Id { get; set; }
        public string PrimaryEmail { get; set; }
        public UserName Name { get; set; }
        public bool? Suspended { get; set; }
        public bool? IncludeInGlobalAddressList { get; set; }
        public string OrgUnitPath { get; set; }
        public string Password { get; set; }
        public bool? ChangePasswordAtNextLogin { get; set; }
        public IList<UserRelation> Relations { get; set; }
        public IList<UserOrganization> Organizations { get; set; }
        public IList<UserExternalId> ExternalIds { get; set; }
        public IList<UserPhone> Phones { get; set; }
        public IList<UserAddress> Addresses { get; set; }
        public IDictionary<string, IDictionary<string, object>> CustomSchemas { get; set; }
    }

    public class UserName
    {
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
        public string FullName { get; set; }
    }

    public class UserOrganization
    {
        public string Department { get; set; }
        public string Title { get; set; }
        public string CostCenter { get; set; }
        public string Description { get; set; }
        public bool? Primary { get; set; }
    }

    public class UserExternalId
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class UserPhone
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class UserAddress
    {
        public string Type { get; set; }
        public string Formatted { get; set; }
    }

    public class RoleAssignment
    {
        public long? RoleId { get; set; }
        public string AssignedTo { get; set; }
        public string ScopeType { get; set; }
    }

    public class UserRelation
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class Users
    {
        public IList<User> UsersValue { get; set; }
        public string NextPageToken { get; set; }
    }

    public class Alias
    {
        public string AliasValue { get; set; }
    }

    public class Aliases
    {
        public IList<Alias> AliasesValue { get; set; }
    }

    public class Member
    {
        public string Email { get; set; }
        public string Role { get; set; }
    }

    public class Group
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
    }

    public class Groups
    {
        public IList<Group> GroupsValue { get; set; }
        public string NextPageToken { get; set; }
    }

    public class MobileDevice
    {
        public string ResourceId { get; set; }
        public IList<string> Email { get; set; }
    }

    public class MobileDevices
    {
        public IList<MobileDevice> Mobiledevices { get; set; }
        public string NextPageToken { get; set; }
    }

    public class MobileDeviceAction
    {
        public string Action { get; set; }
    }

    public class OrgUnit
    {
        public string OrgUnitPath { get; set; }
    }

    public class OrgUnits
    {
        public IList<OrgUnit> OrganizationUnits { get; set; }
    }

    public class Role
    {
        public long? RoleId { get; set; }
        public string RoleName { get; set; }
        public string RoleDescription { get; set; }
    }

    public class Roles
    {
        public IList<Role> Items { get; set; }
        public string NextPageToken { get; set; }
    }

    public class SchemaFieldSpec
    {
        public string FieldName { get; set; }
        public string FieldType { get; set; }
        public bool? MultiValued { get; set; }
    }

    public class Schema
    {
        public string SchemaName { get; set; }
        public IList<SchemaFieldSpec> Fields { get; set; }
    }

    public class Schemas
    {
        public IList<Schema> SchemasValue { get; set; }
    }

    public class Domains
    {
        public string DomainName { get; set; }
    }

    public class Domains2
    {
        public IList<Domains> Domains { get; set; }
    }
}
