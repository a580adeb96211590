using System;

namespace SelvaTor
{
    public class ADOffice : IComparable
    {
        public string OfficeName { get; set; }
        public string StreeAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }

        /// <summary>
        /// Joins the non-blank fields with single spaces, for example "HQ 1 Main St Springfield"
        /// when only three are set.
        /// </summary>
        public string getFullName()
        {
            string fullName = "";

            if (!string.IsNullOrWhiteSpace(this.OfficeName))
            {
                fullName += this.OfficeName + " ";
            }
            if (!string.IsNullOrWhiteSpace(this.StreeAddress))
            {
                fullName += this.StreeAddress + " ";
            }
            if (!string.IsNullOrWhiteSpace(this.City))
            {
                fullName += this.City + " ";
            }
            if (!string.IsNullOrWhiteSpace(this.State))
            {
                fullName += this.State + " ";
            }
            if (!string.IsNullOrWhiteSpace(this.PostalCode))
            {
                fullName += this.PostalCode + " ";
            }
            if (!string.IsNullOrWhiteSpace(this.Country))
            {
                fullName += this.Country + " ";
            }
            return fullName.Trim();
        }

        /// <summary>
        /// Compares field by field in declaration order; a non-ADOffice argument always sorts first
        /// as -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ADOffice == false)
                return -1;
            ADOffice comparableObj = (ADOffice)obj;
            // A null field on this side is skipped rather than compared, so an office with
            // OfficeName null and one with OfficeName "A" compare equal on that field, and the
            // result is not symmetric.
            if (this.OfficeName != null && this.OfficeName != comparableObj.OfficeName) 
                return this.OfficeName.CompareTo(comparableObj.OfficeName);
            if (this.StreeAddress != null && this.StreeAddress != comparableObj.StreeAddress)
                return this.StreeAddress.CompareTo(comparableObj.StreeAddress);
            if (this.City != null && this.City != comparableObj.City)
                return this.City.CompareTo(comparableObj.City);
            if (this.State != null && this.State != comparableObj.State)
                return this.State.CompareTo(comparableObj.State);
            if (this.PostalCode != null && this.PostalCode != comparableObj.PostalCode)
                return this.PostalCode.CompareTo(comparableObj.PostalCode);
            if (this.Country != null && this.Country != comparableObj.Country)
                return this.Country.CompareTo(comparableObj.Country);
            return 0;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj is ADOffice)
            {
                ADOffice comparableObj = (ADOffice)obj;
                // Equality rests on CompareTo, so it inherits that null skipping and can be true
                // one way and false the other.
                return this.CompareTo(comparableObj) == 0;
            }
            return false;
        }


        public override int GetHashCode()
        {
            // Reference hash; two offices that are Equals get different hashes, so hashed
            // collections will not treat them as the same key.
            return base.GetHashCode();
        }

    }
}
