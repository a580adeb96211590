/*
 * Holds one directory group: its DN and CN, a primary token number, and its member strings, which
 * are copied into a thread-safe BlockingCollection.
 */
using System.Collections.Concurrent;

namespace SelvaTor
{
    public class AdGroup
    {
        public string DN { get; set; }
        public string CN { get; set; }
        public BlockingCollection<string> Members { get; set; }
        public int PrimaryToken { get; set; }

        public AdGroup(string dn, string cn, string[] members, int primaryToken)
        {
            this.DN = dn;
            this.CN = cn;
            Members = new BlockingCollection<string>();
            // A null member array leaves Members empty instead of failing; otherwise entries keep
            // their given order, duplicates included.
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
