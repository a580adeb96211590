/*
 * Describes an office address and gives it a single-line text form, an ordering and value
 * equality. getFullName joins the non-blank fields. CompareTo, Equals and GetHashCode all use the
 * same six fields under current-culture string comparison, so offices that compare as equal also
 * hash alike.
 */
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
        /// Joins the non-blank fields in declaration order with single spaces. For example,
        /// OfficeName "HQ" and City "Oslo" with the rest null gives "HQ Oslo"; if every field is
        /// blank the result is an empty string.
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
        /// Compares field by field in a fixed order, and the first field whose culture-aware
        /// comparison differs decides. For example, equal OfficeName values with StreeAddress "A
        /// St" against "B St" return a negative number. Any argument that is not an ADOffice, null
        /// included, returns -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ADOffice == false)
                return -1;
            ADOffice comparableObj = (ADOffice)obj;
            // A null field sorts before any non-null value, on either side.
            if (string.Compare(this.OfficeName, comparableObj.OfficeName) != 0)
                return string.Compare(this.OfficeName, comparableObj.OfficeName);
            if (string.Compare(this.StreeAddress, comparableObj.StreeAddress) != 0)
                return string.Compare(this.StreeAddress, comparableObj.StreeAddress);
            if (string.Compare(this.City, comparableObj.City) != 0)
                return string.Compare(this.City, comparableObj.City);
            if (string.Compare(this.State, comparableObj.State) != 0)
                return string.Compare(this.State, comparableObj.State);
            if (string.Compare(this.PostalCode, comparableObj.PostalCode) != 0)
                return string.Compare(this.PostalCode, comparableObj.PostalCode);
            if (string.Compare(this.Country, comparableObj.Country) != 0)
                return string.Compare(this.Country, comparableObj.Country);
            return 0;
        }
        /// <summary>
        /// Null or another type is never equal. Two offices are equal only when all six fields
        /// compare equal under the current culture.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj is ADOffice)
            {
                ADOffice comparableObj = (ADOffice)obj;
                // Equality rests on CompareTo.
                return this.CompareTo(comparableObj) == 0;
            }
            return false;
        }


        public override int GetHashCode()
        {
            // Hash over the same fields and comparison that Equals uses.
            unchecked
            {
                // Starts at 17, then for each field multiplies by 31 and adds that field's culture
                // hash, with null adding 0. The unchecked block makes the arithmetic wrap around
                // instead of throwing, even in a build with overflow checking turned on.
                int hash = 17;
                foreach (string s in new[] { OfficeName, StreeAddress, City, State, PostalCode, Country })
                    hash = hash * 31 + (s == null ? 0 : StringComparer.CurrentCulture.GetHashCode(s));
                return hash;
            }
        }

    }
}
