/*
 * Enumerates user attributes by their directory attribute names, each with a fixed number from 0
 * to 71, with NOT_VALID as the final value.
 */
namespace SelvaTor
{
    public enum AdUserProperty
    {
        /// <summary>
        /// Every member has an explicit value, so stored numbers stay stable when members are added
        /// or reordered; a new member must take an unused number.
        /// </summary>
        cn = 0,
        sAMAccountName = 1,
        carLicense = 2,
        c = 3,
        co = 4,
        countryCode = 5,
        department = 6,
        departmentNumber = 7,
        description = 8,
        displayName = 9,
        division = 10,
        employeeID = 11,
        employeeNumber = 12,
        employeeType = 13,
        /// <summary>
        /// The extensionAttribute members follow text sort order, not numeric order:
        /// extensionAttribute1 is 14, extensionAttribute10 to extensionAttribute15 are 15 to 20,
        /// and extensionAttribute2 is 21, so a member's number can't be worked out from its suffix.
        /// </summary>
        extensionAttribute1 = 14,
        extensionAttribute10 = 15,
        extensionAttribute11 = 16,
        extensionAttribute12 = 17,
        extensionAttribute13 = 18,
        extensionAttribute14 = 19,
        extensionAttribute15 = 20,
        extensionAttribute2 = 21,
        extensionAttribute3 = 22,
        extensionAttribute4 = 23,
        extensionAttribute5 = 24,
        extensionAttribute6 = 25,
        extensionAttribute7 = 26,
        extensionAttribute8 = 27,
        extensionAttribute9 = 28,
        givenName = 29,
        homeDirectory = 30,
        homeDrive = 31,
        homePhone = 32,
        info = 33,
        initials = 34,
        ipPhone = 35,
        l = 36,
        mail = 37,
        mailNickName = 38,
        proxyAddresses = 39,
        manager = 40,
        memberOf = 41,
        msExchHideFromAddressLists = 42,
        pager = 43,
        personalPager = 44,
        personalTitle = 45,
        physicalDeliveryOfficeName = 46,
        postalAddress = 47,
        postalCode = 48,
        postOfficeBox = 49,
        profilePath = 50,
        roomNumber = 51,
        sn = 52,
        st = 53,
        street = 54,
        streetAddress = 55,
        telephoneNumber = 56,
        thumbnailPhoto = 57,
        title = 58,
        unixHomeDirectory = 59,
        unixUserPassword = 60,
        userPrincipalName = 61,
        wWWHomePage = 62,
        company = 63,
        facsimileTelephoneNumber = 64,
        gidNumber = 65,
        loginShell = 66,
        mobile = 67,
        msSFU30Name = 68,
        msSFU30NisDomain = 69,
        scriptPath = 70,
        uidNumber = 71,
        /// <summary>
        /// NOT_VALID sits after every real attribute at 72, one past the highest attribute number.
        /// </summary>
        NOT_VALID = 72
    }
}
