using System.Collections.Concurrent;
using System.DirectoryServices;
using System.Security.Principal;

namespace SelvaTor
{
    /// <summary>
    /// Group snapshot used by callers. Members is thread-safe so several workers can add at once.
    /// </summary>
    public class AdGroup
    {
        public string DN { get; set; }
        public string CN { get; set; }
        public BlockingCollection<string> Members { get; set; }
        public int PrimaryToken { get; set; }

        /// <summary>
        /// Creates a new group object.
        /// </summary>
        /// <param name="dn">The Distinguished Name of the group as returned by Active Directory</param>
        /// <param name="cn">The CN for the object.</param>
        /// <param name="members">The members of the group, in distinguished name format</param>
        /// <param name="primaryToken">The PrimaryToken of the group.</param>
        public AdGroup(string dn, string cn, string[] members, int primaryToken)
        {
            this.DN = dn;
            this.CN = cn;
            this.Members = new BlockingCollection<string>();
            if (members != null)
            {
                foreach (string member in members)
                {
                    Members.Add(member);
                }
            }
            this.PrimaryToken = primaryToken;
        }
    }
}
