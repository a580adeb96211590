/*
 * Holds one directory user as a primary key, a list of LDAP-named attribute records, an OU and a
 * memberOf string. TranslateCountryCode reads the first "co" attribute and searches the machine's
 * specific cultures for one whose names match it. For the first match it appends a "c" attribute
 * with that region's two-letter ISO name and a "countryCode" attribute with the region's
 * NumericIsoCode() result. It adds nothing when "co" is absent, its value is blank, or no culture
 * matches.
 */
using System.Globalization;
using System;
using System.Management;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;


namespace SelvaTor
{
    public class User
    {
        public ActiveDirectoryAttribute primaryKey = new ActiveDirectoryAttribute();
        /// <summary>
        /// Lookups in TranslateCountryCode take the first entry whose LDAP name matches, so any
        /// later entry with the same name is ignored.
        /// </summary>
        public List<ActiveDirectoryAttribute> attributes = new List<ActiveDirectoryAttribute>();
        public string OU;
        public string memberOf;
        public void TranslateCountryCode()
        {
            if (attributes.Where(country => country.LDAP == "co").FirstOrDefault() != null)
            {
                string CountryNameRead = attributes.Where(p => p.LDAP == "co").First().value;
                // Whitespace-only values count as blank, but the matching below uses the untrimmed
                // value, so surrounding spaces would defeat the exact comparisons.
                if (!CountryNameRead.Trim().Equals(""))
                {
                    CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                        .OrderBy(c => ((CountryNameRead == c.EnglishName)
                            || (CountryNameRead == c.DisplayName)
                            || (CountryNameRead == c.Name)
                            || (CountryNameRead == c.NativeName)
                            || (CountryNameRead == new RegionInfo(c.Name).EnglishName)
                            || (CountryNameRead == new RegionInfo(c.Name).DisplayName)) ? 0 : 1)
                        .ToArray();
                    // Cultures whose name, or whose region's name, equals the value are tried
                    // first; the rest keep the order GetCultures returns them, and the first
                    // match wins. A match can be exact or a substring of the English, display,
                    // native or culture name, so a partial country name is enough.
                    foreach (var culture in cultures)
                    {
                        // The added codes come from the culture's region. For example, "Germany"
                        // is contained in de-DE's English name "German (Germany)", so the region
                        // yields "DE".
                        RegionInfo myRI1 = new RegionInfo(culture.Name);         
                        if ((CountryNameRead == culture.EnglishName)
                            || (CountryNameRead == culture.DisplayName)
                            || (culture.EnglishName.Contains(CountryNameRead)
                            || (culture.DisplayName.Contains(CountryNameRead)))
                            || (culture.Name.Contains(CountryNameRead))
                            || (culture.NativeName.Contains(CountryNameRead))
                            || (culture.Name == CountryNameRead)
                            || (culture.NativeName == CountryNameRead))
                        {
                            LoggerSimple.LogDebug("Adding Country Abbreviation: " + myRI1.TwoLetterISORegionName);
                            // Existing "c" or "countryCode" entries are not replaced, so a second
                            // call appends another pair.
                            attributes.Add(new ActiveDirectoryAttribute { LDAP = "c", ADUC = "Country Abbreviation", value = myRI1.TwoLetterISORegionName });
                            LoggerSimple.LogDebug("Adding Country code: " + myRI1.NumericIsoCode().ToString());
                            attributes.Add(new ActiveDirectoryAttribute { LDAP = "countryCode", ADUC = "Country code", value = myRI1.NumericIsoCode().ToString() });
                            return;
                        }
                    }

                }
            }
            return;
        }
    }
}
