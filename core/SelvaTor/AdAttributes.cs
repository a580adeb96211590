/*
 * Collects LDAP attribute names as string constants. Each value is the name the directory uses,
 * which for some constants differs from the constant's suffix.
 */
namespace SelvaTor
{
    public class AdAttributes
    {
        public const string AD_PROPERTY_displayName = "displayName";
        public const string AD_PROPERTY_givenName = "givenName";
        public const string AD_PROPERTY_sn = "sn";
        public const string AD_PROPERTY_department = "department";
        public const string AD_PROPERTY_title = "title";
        public const string AD_PROPERTY_physicalDeliveryOfficeName = "physicalDeliveryOfficeName";
        public const string AD_PROPERTY_StreetAddress = "StreetAddress";
        /// <summary>
        /// City, state and country use their short LDAP names. co holds the country as text, unlike
        /// the two-letter c.
        /// </summary>
        public const string AD_PROPERTY_city = "l";
        public const string AD_PROPERTY_state = "st";
        public const string AD_PROPERTY_postalCode = "postalCode";
        public const string AD_PROPERTY_country = "co";
        public const string AD_PROPERTY_userPrincipalName = "userPrincipalName";
        public const string AD_PROPERTY_distinguishedName = "distinguishedName";
        public const string AD_PROPERTY_cn = "cn";
        public const string AD_PROPERTY_sAMAccountName = "sAMAccountName";
        public const string AD_PROPERTY_company = "company";
        public const string AD_PROPERTY_manager = "manager";
        /// <summary>
        /// A user's primaryGroupID holds the relative ID of its primary group, which equals the
        /// primaryGroupToken that group exposes.
        /// </summary>
        public const string AD_PROPERTY_primaryGroupID = "primaryGroupID";
        public const string AD_PROPERTY_primaryGroupToken = "primaryGroupToken";
        public const string AD_PROPERTY_member = "member";
        /// <summary>
        /// nETBIOSName, dnsRoot and nCName are read from crossRef objects that describe a domain
        /// partition.
        /// </summary>
        public const string AD_PROPERTY_nETBIOSName = "nETBIOSName";
        public const string AD_PROPERTY_dnsRoot = "dnsRoot";
        public const string AD_PROPERTY_nCName = "nCName";
        /// <summary>
        /// uPNSuffixes lists extra suffixes allowed after the @ in a userPrincipalName.
        /// </summary>
        public const string AD_PROPERTY_uPNSuffixes = "uPNSuffixes";
        public const string AD_PROPERTY_memberOf = "memberOf";
        public const string AD_PROPERTY_name = "name";
        /// <summary>
        /// gidNumber is the numeric Unix group ID from the RFC 2307 schema.
        /// </summary>
        public const string AD_PROPERTY_gidNumber = "gidNumber";
    }
}
