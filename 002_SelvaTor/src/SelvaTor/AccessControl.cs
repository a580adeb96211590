/*
 * Holds one permission, one role and a flag saying whether that role has that permission. All
 * three are set by the constructor and stay writable through the properties.
 */
using ZNLogManager;

namespace SelvaTor
{
    public class AccessControl : IAccessControl
    {
        private BralafenPermission permission;

        public BralafenPermission Permission
        {
            get { return permission; }
            set { permission = value; }
        }
        private BralafenRole role;

        public BralafenRole Role
        {
            get { return role; }
            set { role = value; }
        }
        private bool allowed;

        /// <summary>
        /// Nothing is checked: any permission, role and flag are stored as given.
        /// </summary>
        public AccessControl(BralafenPermission permission, BralafenRole role, bool allowed)
        {
            this.permission = permission;
            this.role = role;
            this.allowed = allowed;
        }

        public bool Allowed
        {
            get { return allowed; }
            set { allowed = value; }
        }
    }


}
