/*
 * Contract for a store of domain configurations and their cached groups, OUs and users. A domain
 * is looked up by configured name, FQDN or NetBIOS name, and the store can list the group names of
 * a user given by sname and UPN.
 */
using System;
using System.Collections.Generic;

namespace SelvaTor
{
    public interface AdDomainCacheStore
    {
        AdDomainConfig getDomain(string configuredName, string domainFQDN, string domainNetbiosName);
        void addOrUpdateDomain(AdDomainConfig domain);
        void addOrUpdateDomainConfigData(AdDomainConfig domain);

        void addOrUpdateDomainGroups(AdDomainConfig domain);
        void addOrUpdateDomainOUs(AdDomainConfig domain);

        void addOrUpdateDomainUsers(AdDomainConfig domain);

        void deleteDomain(AdDomainConfig domain);

        IList<String> getUserGroups(AdDomainConfig userDomain, String sname, string upn);
    }
}
