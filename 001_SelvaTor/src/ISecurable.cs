/*
 * Objects that carry an access control list. Entries are added or deleted either as objects or by
 * permission, role and allow flag, and are looked up or checked per permission and role.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public interface ISecurable
    {
        IList<IAccessControl> AccessControlList { get; set; }

        void addAccessControl(IAccessControl accessControl);

        void addAccessControl(BralafenPermission permission, BralafenRole role, bool allow);
        void deleteAccessControl(IAccessControl accessControl);

        void deleteAccessControl(BralafenPermission permission, BralafenRole role, bool allow);

        IAccessControl checkAccessControl(BralafenPermission perm, BralafenRole role);
        bool checkPermission(BralafenPermission perm, BralafenRole role);
    }
}
