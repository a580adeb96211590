/*
 * Names the Active Directory user attributes the program works with and turns text into them.
 * AdUserProperty lists LDAP attribute names, and NOT_VALID marks a failed lookup.
 * AdUserPropertyHelper resolves a string first against the enum names and then against a small
 * table of friendly aliases. It also supplies display labels for a few attributes, lists which
 * attributes may be edited, and gives the value type each edit takes. The static constructor fills
 * both lookup tables once before any helper method runs, and nothing else writes to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Active Directory native user mapping from LDAP
    /// WARNING: DO NOT REORDER UNLESS IN THE SAME ORDER AS THE DropDownList
    /// </summary>
    public enum AdUserProperty
    {

        //Added for version 7.1
        directReports,
        /// <summary>
        /// directReports above is 0 and each later member counts up by one, so inserting or moving
        /// a member renumbers every member after it.
        /// </summary>
        c,
        carLicense,
        co,
        company,

        countryCode,

        department,
        departmentNumber,
        description,
        displayName,
        division,
        employeeID,
        employeeNumber,
        employeeType,
        extensionAttribute1,
        extensionAttribute2,
        extensionAttribute3,
        extensionAttribute4,
        extensionAttribute5,
        extensionAttribute6,
        extensionAttribute7,
        extensionAttribute8,
        extensionAttribute9,
        extensionAttribute10,
        extensionAttribute11,
        extensionAttribute12,
        extensionAttribute13,
        extensionAttribute14,


        homePhone,


        info,
        ipPhone,



        manager,
        mobile,
        msExchHideFromAddressLists,
        pager,
        physicalDeliveryOfficeName,
        postalAddress,

        street,
        st,
        streetAddress,
        telephoneNumber,
        title,
        wWWHomePage,




        //ADDED for 7.0
        memberOf,
        givenName,
        sn,
        mail,
        proxyAddresses,
        l,
        userPrincipalName,
        states,
        homeDirectory,
        distinguishedName,
        cn,
        ObjectCategory,
        ObjectClass,
        ObjectGUID,
        objectSid,
        /// <summary>
        /// Returned by getMappedAlias when an alias is unknown; getAdUserPropertyByName turns that
        /// result into an exception.
        /// </summary>
        NOT_VALID
    }

    #region DataImportFormat

    //The user format for data import
    public class AdUserPropertyHelper
    {

        /// <summary>
        /// Maps friendly names such as "firstname" to attributes; every key is stored lower-case,
        /// so lookups must lower the input first.
        /// </summary>
        private static IDictionary<String, AdUserProperty> adPropertyAlias;

        /// <summary>
        /// Display labels for the four attributes that have one.
        /// </summary>
        private static IDictionary<AdUserProperty, String> adPropertyDisplayNames;


        /// <summary>
        /// Runs once before the class is first used, so both tables are complete before any lookup.
        /// </summary>
        static AdUserPropertyHelper()
        {
            adPropertyAlias = new SortedList<String, AdUserProperty>();
            adPropertyDisplayNames = new SortedList<AdUserProperty, string>();

            adPropertyAlias["firstname"] = AdUserProperty.givenName;
            adPropertyAlias["lastname"] = AdUserProperty.sn;
            adPropertyAlias["email"] = AdUserProperty.mail;
            // The alias "country" resolves to c and "streetaddress" to street, not to the co or
            // streetAddress members.
            adPropertyAlias["country"] = AdUserProperty.c;
            adPropertyAlias["city"] = AdUserProperty.l;
            adPropertyAlias["upn"] = AdUserProperty.userPrincipalName;
            adPropertyAlias["streetaddress"] = AdUserProperty.street;
            adPropertyAlias["group"] = AdUserProperty.memberOf;
            adPropertyAlias["homefolderpath"] = AdUserProperty.homeDirectory;
            adPropertyAlias["deskphone"] = AdUserProperty.telephoneNumber;



            adPropertyDisplayNames[AdUserProperty.sn] = "Last name, surname";
            adPropertyDisplayNames[AdUserProperty.givenName] = "First name";
            adPropertyDisplayNames[AdUserProperty.memberOf] = "Group";
            adPropertyDisplayNames[AdUserProperty.l] = "City";

        }

        /// <summary>
        /// Cuts the alias at the first '(' and looks up the lower-cased rest, so "City(Text)"
        /// becomes "city" and returns l, while unknown text returns NOT_VALID instead of throwing.
        /// A null alias throws NullReferenceException at the first call on it.
        /// </summary>
        public static AdUserProperty getMappedAlias(String alias)
        {
            //extract out any bracket values
            if (alias.ToCharArray().Contains('('))
            {
                int indexOfB = alias.IndexOf('(');
                alias = alias.Substring(0, indexOfB);

            }


            if (adPropertyAlias.ContainsKey(alias.ToLower()))
            {
                return adPropertyAlias[alias.ToLower()];
            }
            else
            {
                return AdUserProperty.NOT_VALID;
            }
        }


        /// <summary>
        /// Tries an enum name ignoring case first, then an alias: "SN" matches sn in the loop,
        /// "FirstName" misses every enum name and resolves through the alias table to givenName,
        /// and "foo" throws.
        /// </summary>
        public static AdUserProperty getAdUserPropertyByName(string name)
        {
            Array values = Enum.GetValues(typeof(AdUserProperty));
            string compName = name.ToLower();
            foreach (AdUserProperty val in values)
            {
                if (val.ToString().ToLower().Equals(compName))
                {
                    return (AdUserProperty)val;
                }
            }

            //If it is not in the enum then maybe it is an alias
            AdUserProperty value = AdUserPropertyHelper.getMappedAlias(name);

            // Unlike getMappedAlias, an unresolved name here is an error rather than a NOT_VALID
            // result.
            if (value == AdUserProperty.NOT_VALID)
            {
                throw new Exception("Invalid AD user property name: " + name);
            }
            else
            {
                return value;

            }

        }

        /// <summary>
        /// Returns null for any attribute without a label, so callers need their own fallback text.
        /// </summary>
        public static String getDisplayName(AdUserProperty prop)
        {
            if (adPropertyDisplayNames.ContainsKey(prop))
            {
                return adPropertyDisplayNames[prop];
            }
            return null;
        }

        /// <summary>
        /// List of Attributes that can be modified 
        /// </summary>
        /// <returns></returns>
        public static List<AdUserProperty> getModifiableAttributes()
        {
            // Builds a new list on every call, so callers may change it without affecting later
            // calls. It holds 42 attributes and leaves out directReports and every member declared
            // after wWWHomePage.
            List<AdUserProperty> retVal = new List<AdUserProperty>();

            //Add atributes in alphabetical order
            retVal.Add(AdUserProperty.c);
            retVal.Add(AdUserProperty.carLicense);
            retVal.Add(AdUserProperty.co);
            retVal.Add(AdUserProperty.company);


            retVal.Add(AdUserProperty.countryCode);
            retVal.Add(AdUserProperty.department);
            retVal.Add(AdUserProperty.departmentNumber);
            retVal.Add(AdUserProperty.description);
            retVal.Add(AdUserProperty.displayName);
            retVal.Add(AdUserProperty.division);
            retVal.Add(AdUserProperty.employeeID);
            retVal.Add(AdUserProperty.employeeNumber);
            retVal.Add(AdUserProperty.employeeType);



            // Adds extensionAttribute1 through extensionAttribute14 by name, since i stops at 14;
            // Enum.Parse would throw ArgumentException for any name in that range that was not
            // declared.
            for (int i = 1; i < 15; i++)
            {
                retVal.Add((AdUserProperty)Enum.Parse(typeof(AdUserProperty), "extensionAttribute" + i));
            }



            retVal.Add(AdUserProperty.homePhone);


            retVal.Add(AdUserProperty.info);
            retVal.Add(AdUserProperty.ipPhone);


            retVal.Add(AdUserProperty.manager);
            retVal.Add(AdUserProperty.mobile);
            retVal.Add(AdUserProperty.msExchHideFromAddressLists);
            retVal.Add(AdUserProperty.pager);
            retVal.Add(AdUserProperty.postalAddress);

            retVal.Add(AdUserProperty.street);
            retVal.Add(AdUserProperty.st);
            retVal.Add(AdUserProperty.streetAddress);
            retVal.Add(AdUserProperty.telephoneNumber);
            retVal.Add(AdUserProperty.title);
            retVal.Add(AdUserProperty.wWWHomePage);

            retVal.Add(AdUserProperty.physicalDeliveryOfficeName);

            // The final order comes from this sort, not from the insertion order above. Names
            // compare as culture-aware, case-sensitive strings, so extensionAttribute10 to
            // extensionAttribute14 land before extensionAttribute2.
            retVal.Sort(delegate (AdUserProperty x, AdUserProperty y)
            {
                return x.ToString().CompareTo(y.ToString());
            });

            return retVal;

        }


        /// <summary>
        /// Parses the exact, case-sensitive enum name with no alias lookup, so "Mobile" or
        /// "firstname" throws ArgumentException where getAdUserPropertyByName would succeed.
        /// </summary>
        public static Type getModifiableAttributeType(string property)
        {
            return getModifiableAttributeType((AdUserProperty)Enum.Parse(typeof(AdUserProperty), property));
        }

        /// <summary>
        /// Only msExchHideFromAddressLists maps to Boolean; every other value, including attributes
        /// absent from getModifiableAttributes, maps to String.
        /// </summary>
        public static Type getModifiableAttributeType(AdUserProperty property)
        {

            //******** BOOLEANS *************
            if (property == AdUserProperty.msExchHideFromAddressLists)
            {
                return typeof(Boolean);
            }

            //All other types will be treated as String
            return typeof(String);
        }
    }






    #endregion

}
