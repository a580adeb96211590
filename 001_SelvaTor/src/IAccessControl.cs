/*
 * One access entry: a permission, a role, and whether it's allowed.
 */
namespace SelvaTor
{
    public interface IAccessControl
    {
        BralafenPermission Permission { get; set; }

        BralafenRole Role { get; set; }

        bool Allowed { get; set; }
    }
}
