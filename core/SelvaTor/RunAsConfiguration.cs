/*
 * Plain settings holder: domain, user name, password and an EnableRunAs switch.
 */
namespace SelvaTor
{
    public class RunAsConfiguration
    {
        public string DomainName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool EnableRunAs { get; set; }
    }
}
