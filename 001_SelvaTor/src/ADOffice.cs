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
        /// Joins only the non-blank parts with single spaces, e.g. Office "HQ", City "Oslo",
        /// Country "NO" with the rest blank gives "HQ Oslo NO".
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
        /// Compares field by field in the order office name, street, city, state, postal code,
        /// country, and the first field that differs decides the result.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is ADOffice))
            {
                // Returns -1 for anything that is not an ADOffice, including null.
                return -1; //This is bad, it should not have been called at all.
            }

            ADOffice otherOffice = (ADOffice)obj;

            // A null field on this side is skipped even when the other side has a value, so
            // a.CompareTo(b) can be 0 while b.CompareTo(a) is not.
            if (this.OfficeName != null && this.OfficeName != otherOffice.OfficeName)
            {
                return this.OfficeName.CompareTo(otherOffice.OfficeName);
            }

            if (this.StreeAddress != null && this.StreeAddress != otherOffice.StreeAddress)
            {
                return this.StreeAddress.CompareTo(otherOffice.StreeAddress);
            }

            if (this.City != null && this.City != otherOffice.City)
            {
                return this.City.CompareTo(otherOffice.City);
            }

            if (this.State != null && this.State != otherOffice.State)
            {
                return this.State.CompareTo(otherOffice.State);
            }


            if (this.PostalCode != null && this.PostalCode != otherOffice.PostalCode)
            {
                return this.PostalCode.CompareTo(otherOffice.PostalCode);
            }

            if (this.Country != null && this.Country != otherOffice.Country)
            {
                return this.Country.CompareTo(otherOffice.Country);
            }
            return 0;
        }

        /// <summary>
        /// Equality comes from CompareTo, so it inherits the one-sided null handling there.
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
            // Uses the reference hash, so two offices that are Equals can still hash differently
            // in dictionaries and sets.
            return base.GetHashCode();
        }

        public static ADOffice fromXml(XElement ele)
        {
            if (ele == null)
            {
                return null;
            }
            ADOffice newOffice = new ADOffice();
            // A missing element casts to null rather than throwing, so absent fields stay null.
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
