/*
 * Plain data holder for one directory user's attributes as used in group handling. The constructor
 * starts DirectReports and AllReports as empty lists, so callers can add to them without a null
 * check unless they later assign null.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class ADUserForGroup
    {
        public ADUserForGroup()
        {
            DirectReports = new List<string>();
            AllReports = new List<string>();
        }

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
    }
}
