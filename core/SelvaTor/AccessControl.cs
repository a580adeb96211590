/*
 * Holds one access rule: whether a given BralafenRole is allowed or denied a given
 * BralafenPermission. The constructor sets all three values, and each can still be changed through
 * its property afterwards.
 */
namespace SelvaTor
{
    public class AccessControl : IAccessControl
    {
        public AccessControl(BralafenPermission permission, BralafenRole role, bool allowed)
        {
            this.permission = permission;
            this.role = role;
            this.allowed = allowed;
        }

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
        public bool Allowed
        {
            get => allowed; set => allowed = value;
        }
    }
}
