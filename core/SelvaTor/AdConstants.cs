namespace SelvaTor
{
    /// <summary>
    /// LDAP attribute names read during domain discovery.
    /// </summary>
    public static class AdConstants
    {
        public const string cn = "cn";
        public const string company = "company";
        public const string configurationNamingContext = "configurationNamingContext";
        public const string defaultNamingContext = "defaultNamingContext";
        public const string department = "department";
        public const string displayName = "displayName";
        public const string distinguishedName = "distinguishedName";
        public const string dNSHostName = "dNSHostName";
        public const string dnsRoot = "dnsRoot";
        public const string gidNumber = "gidNumber";
        public const string givenName = "givenName";
        public const string manager = "manager";
        public const string name = "name";
        public const string nCName = "nCName";
        public const string nETBIOSName = "nETBIOSName";
        public const string physicalDeliveryOfficeName = "physicalDeliveryOfficeName";
        public const string postalCode = "postalCode";
        public const string sAMAccountName = "sAMAccountName";
        public const string serverName = "serverName";
        public const string sn = "sn";
        public const string title = "title";
        public const string userPrincipalName = "userPrincipalName";
    }
}
