/*
 * Holds one office address and gives it a printable form, a total order and value equality.
 * CompareTo ranks offices field by field, and Equals is defined as CompareTo returning zero.
 * GetHashCode hashes the same six fields, so offices that are equal under CompareTo hash alike.
 * fromXml builds an office from the child elements of a cached configuration element.
 */
using System;
using System.Xml.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Active Directory Office(s)s
    /// </summary>
    public class ADOffice : IComparable
    {

        public string OfficeName
        { get; set; }

        public string StreeAddress
        { get; set; }

        public string City
        { get; set; }

        public string State
        { get; set; }

        public string PostalCode
        { get; set; }

        public string Country
        { get; set; }

        /// <summary>
        /// Joins the non-blank fields with single spaces in the order office, street, city, state,
        /// postal code, country. An office with OfficeName "HQ" and City "Paris" and nothing else
        /// yields "HQ Paris", and one with every field blank yields an empty string; Trim drops the
        /// space left after the last part.
        /// </summary>
        public string getFullName()
        {
            string officeComponents = "";

            if (!string.IsNullOrWhiteSpace(OfficeName))
            {
                officeComponents += OfficeName + " ";
            }

            if (!string.IsNullOrWhiteSpace(StreeAddress))
            {
                officeComponents += StreeAddress + " ";
            }

            if (!string.IsNullOrWhiteSpace(City))
            {
                officeComponents += City + " ";
            }

            if (!string.IsNullOrWhiteSpace(State))
            {
                officeComponents += State + " ";
            }


            if (!string.IsNullOrWhiteSpace(PostalCode))
            {
                officeComponents += PostalCode + " ";
            }

            if (!string.IsNullOrWhiteSpace(Country))
            {
                officeComponents += Country + " ";
            }

            return officeComponents.Trim();
        }


        /// <summary>
        /// Orders by the first field that differs, in the same field order as getFullName, using
        /// culture-aware, case-sensitive string.Compare. Two offices that differ only in Country
        /// sort by Country, and offices whose six fields all match, including all-null ones,
        /// compare as 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is ADOffice))
            {
                return -1; //This is bad, it should not have been called at all.
            }

            ADOffice otherOffice = (ADOffice)obj;

            // A null field sorts before any value on either side, so the order is symmetric.
            if (string.Compare(this.OfficeName, otherOffice.OfficeName) != 0)
            {
                return string.Compare(this.OfficeName, otherOffice.OfficeName);
            }

            if (string.Compare(this.StreeAddress, otherOffice.StreeAddress) != 0)
            {
                return string.Compare(this.StreeAddress, otherOffice.StreeAddress);
            }

            if (string.Compare(this.City, otherOffice.City) != 0)
            {
                return string.Compare(this.City, otherOffice.City);
            }

            if (string.Compare(this.State, otherOffice.State) != 0)
            {
                return string.Compare(this.State, otherOffice.State);
            }


            if (string.Compare(this.PostalCode, otherOffice.PostalCode) != 0)
            {
                return string.Compare(this.PostalCode, otherOffice.PostalCode);
            }

            if (string.Compare(this.Country, otherOffice.Country) != 0)
            {
                return string.Compare(this.Country, otherOffice.Country);
            }
            return 0;
        }

        /// <summary>
        /// Equality comes from CompareTo, so it follows the null handling there.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            else if (obj is ADOffice)
            {
                ADOffice other = (ADOffice)obj;
                return (this.CompareTo(other) == 0);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Combines the field hashes with the same culture rules CompareTo uses.
            unchecked
            {
                // Starting at 17 and multiplying by 31 before each field makes the result depend
                // on field order, so an office with City "A" and State "B" hashes differently from
                // one with those values swapped. unchecked lets the products wrap on overflow
                // instead of throwing.
                int hash = 17;
                hash = hash * 31 + FieldHash(OfficeName);
                hash = hash * 31 + FieldHash(StreeAddress);
                hash = hash * 31 + FieldHash(City);
                hash = hash * 31 + FieldHash(State);
                hash = hash * 31 + FieldHash(PostalCode);
                hash = hash * 31 + FieldHash(Country);
                return hash;
            }
        }

        private static int FieldHash(string value)
        {
            // A null field contributes 0, matching CompareTo, where two null fields compare equal.
            return value == null ? 0 : StringComparer.CurrentCulture.GetHashCode(value);
        }

        /// <summary>
        /// Each property comes from the named child element, and the explicit string cast yields
        /// null when that element is missing, so absent fields stay null rather than throwing. A
        /// null element gives a null office rather than an empty one.
        /// </summary>
        public static ADOffice fromXml(XElement ele)
        {
            if (ele == null)
            {
                return null;
            }
            ADOffice newOffice = new ADOffice();
            newOffice.OfficeName = (string)ele.Element("UserConfig_AD_Office");
            newOffice.City = (string)ele.Element("UserConfig_AD_City");
            newOffice.State = (string)ele.Element("UserConfig_AD_State");
            newOffice.Country = (string)ele.Element("UserConfig_AD_Country");
            newOffice.StreeAddress = (string)ele.Element("UserConfig_AD_Street");
            newOffice.PostalCode = (string)ele.Element("UserConfig_AD_Zip");
            return newOffice;
        }


    }
}
