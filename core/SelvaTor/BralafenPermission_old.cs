/*
 * Pairs a name with a display name, both set through the constructor.
 */
namespace SelvaTor
{
    public class BralafenPermission_old
    {
        public BralafenPermission_old(string name, string displayName)
        {
            this.Name = name;
            this.DisplayName = displayName;
        }

        public string Name { get; set; }
        public string DisplayName { get; set; }
    }
}
