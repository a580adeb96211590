/*
 * Plain data holders for building groups. ADUserForGroup carries one directory user's attributes
 * and report lists. GroupUser describes a target group with its naming, scope and placement fields
 * and the users assigned to it.
 */
using Microsoft.SqlServer.Server;
using System.Collections.Generic;

namespace SelvaTor
{
    public class ADUserForGroup
    {
        public string sAMAccountName { get; set; }
        public string PhysicalDeliveryOfficeName { get; set; }
        public string Department { get; set; }
        public string Title { get; set; }
        public string Country { get; set; }
        public string EmployeeType { get; set; }
        public string Company { get; set; }
        public string GivenName { get; set; }
        public string UserAccountControl { get; set; }
        public string distinguishedName { get; set; }
        


        public List<string> DirectReports { get; set; }
        public List<string> AllReports { get; set; }

        /// <summary>
        /// Both report lists start empty, so callers can add to them without a null check.
        /// </summary>
        public ADUserForGroup()
        {
            DirectReports = new List<string>();
            AllReports = new List<string>();
        }
    }

    


    public class GroupUser
    {
        public string GroupPrefix { get; set; }
        public string GroupName { get; set; }
        public int GroupScopeAndType { get; set; }
        public string extensionAttribute4 { get; set; }
        public string extensionAttribute5 { get; set; }
        public string OUPath { get; set; }
 
        public GroupBase GroupBase { get; set; }

        public CheckedGroupName CheckedGroupName { get; set; }
        
        public List<ADUserForGroup> ADUserForGroup { get; set; }


        /// <summary>
        /// Only the user list is created here; UsersForDirectReport and UsersForAllReport stay null
        /// until assigned.
        /// </summary>
        public GroupUser()
        {
            ADUserForGroup = new List<ADUserForGroup>();
        }


        public List<string> UsersForDirectReport { get; set; }
        public List<string> UsersForAllReport { get; set; }
    }

}
