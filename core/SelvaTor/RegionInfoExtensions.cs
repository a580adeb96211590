using System.Globalization;
using FenroNex.AppCode;

namespace SelvaTor
{
    /// <summary>
    /// The ISO 3166-1 numeric code of a region (AD attribute countryCode), taken from the country
    /// list by the region's two-letter code; 0 when the list does not hold the region.
    /// </summary>
    public static class RegionInfoExtensions
    {
        public static int NumericIsoCode(this RegionInfo regionInfo)
        {
            Country country = CountryList.getCountryByTwoDigitCode(regionInfo.TwoLetterISORegionName);
            return country == null ? 0 : country.CodeNumber;
        }
    }
}
