/*
 * An application user with a name, password, e-mail and a list of roles. The constructor always
 * creates the list and adds the given role only when it is not null.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    public class BralafenUser
    {
        public BralafenUser(string name, string password, BralafenRole role)
        {
            this.Roles = new List<BralafenRole>();
            this.Name = name;
            this.Password = password;
            if (role != null)
                Roles.Add(role);
        }
        public int Id { get; set; }
        public string Name { get; set; }
        public IList<BralafenRole> Roles { get; set; }
        public string Password { get; set; }
        public string EMail { get; set; }

        /// <summary>
        /// Returns true if any role's name matches roleName ignoring case, or if any role is named
        /// exactly Admin, so admins pass every check. For example, roles [Admin] with "auditor"
        /// gives true, while roles [User] gives false. A null Roles list gives false.
        /// </summary>
        public bool hasRole(string roleName)
        {
            if (Roles != null)
            {
                foreach (BralafenRole r in Roles)
                {
                    if (r.Name.Equals(roleName, StringComparison.CurrentCultureIgnoreCase))
                        return true;
                    if (r.isOrHas(BralafenRole.BUILT_IN_ADMIN_ROLE))
                        return true;
                }
            }
            return false;
        }
    }
}
