/*
 * Carries the directory attributes read for one user, with identity based on PrincipalName.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    /// <summary>
    /// Active Directory User object
    /// </summary>
    public class AdUser
    {
        //the name used by the user to log in.
        public String SAMAccountName
        { get; set; }

        public String Title
        { get; set; }

        public String PrincipalName
        {
            get;
            set;
        }

        public String CN
        {
            get;
            set;
        }

        public String Company
        { get; set; }

        public String DN
        { get; set; }

        public int PrimaruGroupID
        {
            get;
            set;
        }


        public ADOffice Office
        { get; set; }

        public IList<string> MemberOf
        { get; set; }

        public String Department
        { get; set; }

        public String DisplayName
        { get; set; }

        public String FirstName
        { get; set; }

        public String LastName
        { get; set; }

        public String ManagerName
        { get; set; }


        /// <summary>
        /// EMail and azureID can be set only from within this assembly.
        /// </summary>
        public String EMail
        { get; internal set; }

        public String azureID
        { get; internal set; }

        // The directory the user was found in (Active Directory, Office 365 or Google).
        public String Source
        { get; set; }

        /// <summary>
        /// Two users are equal when their PrincipalName values match ignoring case under the
        /// current culture, so "Jdoe" equals "JDOE". A user whose PrincipalName is null equals
        /// nothing, not even itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this.PrincipalName == null)
            {
                return false;
            }

            return (obj is AdUser && this.PrincipalName.Equals(((AdUser)obj).PrincipalName, StringComparison.CurrentCultureIgnoreCase));
        }

        public override string ToString()
        {
            // Returns null when PrincipalName is unset.
            return PrincipalName;
        }
    }
}
