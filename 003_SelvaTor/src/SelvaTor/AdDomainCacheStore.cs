/*
 * Declares a cache contract for per-domain directory data. A domain is found by configured name,
 * FQDN and NetBIOS name. The domain record, its config data, groups, OUs and users each have their
 * own upsert, and there is a delete plus a string-list lookup for a user. AdDataType names four
 * data categories.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    public enum AdDataType
    {
        GROUP_DATA, USER_DATA, OU_DATA, EXCHANGE_DATA
    }

    public interface AdDomainCacheStore
    {
        AdDomainConfig getDomain(String configuredName, String domainFQDN, String domainNetbiosName);
        void addOrUpdateDomain(AdDomainConfig domain);
        void addOrUpdateDomainConfigData(AdDomainConfig domain);
        void addOrUpdateDomainGroups(AdDomainConfig domain);
        void addOrUpdateDomainOUs(AdDomainConfig domain);
        void addOrUpdateDomainUsers(AdDomainConfig domain);
        void deleteDomain(AdDomainConfig domain);
        IList<string> getUserGroups(AdDomainConfig userDomain, String sname, String upn);
    }
}
