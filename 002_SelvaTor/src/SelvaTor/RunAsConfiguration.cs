/*
 * Settings holder for a domain, user name, password and an EnableRunAs flag, with no behavior.
 */
using System;

namespace SelvaTor
{
    public class RunAsConfiguration
    {
        public String DomainName { get; set; }
        public String UserName { get; set; }
        public String Password { get; set; }

        public bool EnableRunAs { get; set; }
    }
}
