/*
 * Translates free-form property names into AdUserProperty values and supplies the fixed set of
 * editable user attributes. A static constructor fills two lookup tables once: lowercase aliases
 * to properties, and a few properties to friendly display names. getAdUserPropertyByName tries the
 * enum names first and the alias table second. The getModifiableAttribute methods give the
 * editable list and the value type each edit takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    public class AdUserPropertyHelper
    {
        /// <summary>
        /// Keys are all lowercase, and lookups lower the input before searching.
        /// </summary>
        private static IDictionary<String, AdUserProperty> adPropertyAlias;
        /// <summary>
        /// Only sn, givenName, memberOf and l have display names.
        /// </summary>
        private static IDictionary<AdUserProperty, String> adPropertyDisplayNames;

        static AdUserPropertyHelper()
        {
            adPropertyAlias = new SortedList<String, AdUserProperty>();
            adPropertyDisplayNames = new SortedList<AdUserProperty, String>();

            adPropertyAlias["firstname"] = AdUserProperty.givenName;
            adPropertyAlias["lastname"] = AdUserProperty.sn;
            adPropertyAlias["email"] = AdUserProperty.mail;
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
        /// Cuts the alias at its first '(' and looks up the rest in lowercase. For example,
        /// "City(x)" becomes "city" and maps to l. No match gives NOT_VALID rather than an
        /// exception.
        /// </summary>
        public static AdUserProperty getMappedAlias(string alias)
        {
            if (alias.Contains('('))
            {
                int pos = alias.IndexOf('(');
                alias = alias.Substring(0, pos);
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
        /// Enum names win over aliases and are compared case-insensitively. For example, "SN"
        /// returns sn directly, while "LastName" matches only through the alias table. A name that
        /// matches neither throws.
        /// </summary>
        public static AdUserProperty getAdUserPropertyByName(string name) 
        {
             Array values = Enum.GetValues(typeof(AdUserProperty));
            string lname = name.ToLower();
            foreach (AdUserProperty property in values)
            {
                if (property.ToString().ToLower().Equals(lname))
                    return property;
            }

            AdUserProperty mappedAlias = getMappedAlias(name);
            if (mappedAlias == AdUserProperty.NOT_VALID)
                throw new Exception("Invalid AD user property name: " + name);
            return mappedAlias;
            
        }
        /// <summary>
        /// Returns null for any property without an entry, so callers must supply their own
        /// fallback text.
        /// </summary>
        public static string getDisplayName(AdUserProperty prop)
        {
            if (adPropertyDisplayNames.ContainsKey(prop))
            {
                return adPropertyDisplayNames[prop];
            }
            else
                return null;
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change it freely. The list holds 42
        /// entries: 13 named before the loop, extensionAttribute1 through extensionAttribute14, and
        /// 15 after the loop.
        /// </summary>
        public static List<AdUserProperty> getModifiableAttributes()
        {
            List<AdUserProperty> attributes = new List<AdUserProperty>();
            attributes.Add(AdUserProperty.c);
            attributes.Add(AdUserProperty.carLicense);
            attributes.Add(AdUserProperty.co);
            attributes.Add(AdUserProperty.company);
            attributes.Add(AdUserProperty.countryCode);
            attributes.Add(AdUserProperty.department);
            attributes.Add(AdUserProperty.departmentNumber);
            attributes.Add(AdUserProperty.description);
            attributes.Add(AdUserProperty.displayName);
            attributes.Add(AdUserProperty.division);
            attributes.Add(AdUserProperty.employeeID);
            attributes.Add(AdUserProperty.employeeNumber);
            attributes.Add(AdUserProperty.employeeType);

            // Runs for i from 1 to 14; Enum.Parse throws if any of these names is not an
            // AdUserProperty member.
            for( int i = 1; i < 15; i++ )
                attributes.Add((AdUserProperty)Enum.Parse(typeof(AdUserProperty), "extensionAttribute" + i));

            attributes.Add(AdUserProperty.homePhone);
            attributes.Add(AdUserProperty.info);
            attributes.Add(AdUserProperty.ipPhone);
            attributes.Add(AdUserProperty.manager);
            attributes.Add(AdUserProperty.mobile);
            attributes.Add(AdUserProperty.msExchHideFromAddressLists);
            attributes.Add(AdUserProperty.pager);
            attributes.Add(AdUserProperty.postalAddress);
            attributes.Add(AdUserProperty.street);
            attributes.Add(AdUserProperty.st);
            attributes.Add(AdUserProperty.streetAddress);
            attributes.Add(AdUserProperty.telephoneNumber);
            attributes.Add(AdUserProperty.title);
            attributes.Add(AdUserProperty.wWWHomePage);
            attributes.Add(AdUserProperty.physicalDeliveryOfficeName);

            // Sorts by the enum name as text rather than by enum value, so extensionAttribute10
            // comes before extensionAttribute2.
            attributes.Sort(delegate(AdUserProperty x, AdUserProperty y) { return x.ToString().CompareTo(y.ToString()); });
      
            return attributes;
        }

        /// <summary>
        /// This Enum.Parse call is case-sensitive and throws ArgumentException for an unknown name.
        /// getAdUserPropertyByName, by contrast, ignores case and accepts aliases.
        /// </summary>
        public static Type getModifiableAttributeType(string property)
        {
            AdUserProperty prop = (AdUserProperty)Enum.Parse(typeof(AdUserProperty), property);
            return getModifiableAttributeType(prop);
        }

        /// <summary>
        /// Only msExchHideFromAddressLists takes a bool; every other property, modifiable or not,
        /// is edited as a string.
        /// </summary>
        public static Type getModifiableAttributeType(AdUserProperty property)
        {
                if (property == AdUserProperty.msExchHideFromAddressLists )
                return typeof(bool);
            else
                return typeof(String);
        }
        

    }
}
