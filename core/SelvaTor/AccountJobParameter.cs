/*
 * Groups a template, a domain configuration and an account into one serializable object; each
 * property stays null until a caller sets it.
 */
using System.Management.Automation.Runspaces;
using System;
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;

namespace SelvaTor
{
    [Serializable]
    public class AccountJobParameter
    {
        public ITemplate template { get; set; } = null;
        public AdDomainConfig domainAdmin { get; set; } = null;
        public IAccount account { get; set; } = null;
    }

}
