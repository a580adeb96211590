/*
 * Data holder tying one group's naming, scope/type value, extension attributes and OU path to its
 * member users. Only ADUserForGroup is created in the constructor; UsersForDirectReport and
 * UsersForAllReport stay null until assigned.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class GroupUser
    {
        public string GroupPrefix { get; set; }
        public string GroupName { get; set; }
        public int GroupScopeAndType { get; set; }
        public string extensionAttribute4{ get; set; }
        public string extensionAttribute5 { get; set; }
        public string OUPath { get; set; }
        public GroupUser()
        {
            ADUserForGroup = new List<ADUserForGroup>();
        }
        public GroupBase GroupBase { get; set; }
        public CheckedGroupName CheckedGroupName { get; set; }
        public List<ADUserForGroup> ADUserForGroup { get; set; }
        public List<string> UsersForDirectReport { get; set; }
        public List<string> UsersForAllReport { get; set; }
    }
}
