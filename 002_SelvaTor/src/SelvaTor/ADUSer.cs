/*
 * Carries one directory user's account, naming, organizational and contact fields. Two users are
 * equal when their SAM account names match, ignoring case under the current culture; ToString
 * shows the principal name.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    public class AdUser
    {
        public string SAMAccountName { get; set; }
        public string Title { get; set; }
        public string PrincipalName { get; set; }
        public string CN { get; set; }
        public string Company { get; set; }
        public string DN { get; set; }
        public int PrimaruGroupID { get; set; }
        public ADOffice Office { get; set; }
        public IList<string> MemberOf { get; set; }
        public string Department { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ManagerName { get; set; }
        /// <summary>
        /// Only code in the same assembly can set EMail.
        /// </summary>
        public string EMail { get; internal set; }




        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj is AdUser == false)
                return false;
            AdUser user = (AdUser)obj;
            // Other fields, including DN and PrincipalName, play no part in equality.
            return this.SAMAccountName.Equals(user.SAMAccountName, StringComparison.CurrentCultureIgnoreCase);
        }

        public override string ToString()
        {
            return PrincipalName;
        }
    }
}
