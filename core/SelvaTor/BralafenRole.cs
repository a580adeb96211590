/*
 * A role identified by Name, with two shared built-in roles, Admin and User. Equality and hashing
 * use Name only, so separate instances with the same name compare equal.
 */
using System;

namespace SelvaTor
{
    public class BralafenRole
    {
        public static BralafenRole BUILT_IN_ADMIN_ROLE = new BralafenRole("Admin", "Built-in administrator role");
        public static BralafenRole BUILT_IN_USER_ROLE = new BralafenRole("User", "Built-in user role");

        public BralafenRole(string name, String description)
        {
            this.Name = name;
            this.Description = description;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// True when this role has the same name as role, or when this role is named Admin. An
        /// Admin role passes isOrHas(User), but a User role fails isOrHas(Admin). Names are
        /// compared case-sensitively.
        /// </summary>
        public bool isOrHas(BralafenRole role)
        {
            if (Name == role.Name)
                return true;
            if (Name == BUILT_IN_ADMIN_ROLE.Name)
                return true;
            return false;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return obj is BralafenRole && ((BralafenRole)obj).Name == Name;
        }
        /// <summary>
        /// A null Name hashes to 0, which stays consistent with Equals, where two null names are
        /// equal.
        /// </summary>
        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }
        public override string ToString()
        {
            return Name;
        }
    }
}
