using SelvaTor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace SelvaTor
{
    public class ZNUser
    {
        /**
        * Adds proper AD country code attributes to the attribute list, based on the country name held in the "co" attribute.
        *
        * Method uses the Globalization classes of .NET to look for a valid CultureInfo matching the supposed country name in the attribute list.
        * If a valid Culture is found a RegionInfo object is created from this CultureInfo object and used for extracting
        * the two letter abbreviation and the numeric country code.
        * If no valid culture is found, exit the method without parsing the errornous Country attribute.
        *
        * @See: Extension_Methods.cs
        * @See	: RegionInfo class
        * @See: CultureInfo class
        * @See: Globalization namespace (.NET)
        */
        public void TranslateCountryCode()
        {
            List<ActiveDirectoryAttribute> countryList = this.attributes.Where(country => country.LDAP == "co").ToList();
            if (!(countryList.FirstOrDefault() is null))
            {
                ActiveDirectoryAttribute countryADAttribute = attributes.Where(p => p.LDAP == "co").First();
                string countryName = countryADAttribute.value;
                // countryName must not be null here, because Trim would throw. An empty name or
                // one made only of spaces is skipped.
                if (!"".Equals(countryName.Trim()))
                {
                    foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures).OrderBy(c => IsExactCountryMatch(c, countryName) ? 0 : 1))
                    {
                        RegionInfo regionInfo = new RegionInfo(culture.Name);
                        if (countryName == culture.EnglishName || countryName == culture.DisplayName ||
                            culture.EnglishName.Contains(countryName) || culture.DisplayName.Contains(countryName)
                            || culture.Name.Contains(countryName) || culture.NativeName.Contains(countryName)
                            || culture.Name == countryName || culture.NativeName == countryName)
                        {
                            //Short 2 letter code for countries
                            LoggerSimple.LogDebug("Adding Country Abbreviation: " + regionInfo.TwoLetterISORegionName);
                            attributes.Add(new ActiveDirectoryAttribute() { LDAP = "c", ADUC = "Country Abbreviation", value = regionInfo.TwoLetterISORegionName});
                            //Numerical code for the country
                            LoggerSimple.LogDebug("Adding Country code: " + regionInfo.NumericIsoCode().ToString());
                            attributes.Add(new ActiveDirectoryAttribute() { LDAP = "countryCode", ADUC = "Country code", value = regionInfo.NumericIsoCode().ToString()});
                            // Stops after the first match so each attribute is added only once per
                            // call.
                            return;
                        }
                    }
                }
            }
            return;
        }

        private static bool IsExactCountryMatch(CultureInfo culture, string countryName)
        {
            RegionInfo regionInfo = new RegionInfo(culture.Name);
            return countryName == regionInfo.EnglishName || countryName == regionInfo.DisplayName
                || countryName == regionInfo.NativeName || countryName == regionInfo.TwoLetterISORegionName
                || countryName == culture.EnglishName || countryName == culture.DisplayName
                || countryName == culture.Name || countryName == culture.NativeName;
        }

        public string OU = null;
        public string memberOf = null;
        public ActiveDirectoryAttribute primaryKey = new ActiveDirectoryAttribute();
        public List<ActiveDirectoryAttribute> attributes = new List<ActiveDirectoryAttribute>();
    }
}
