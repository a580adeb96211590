namespace WebEx
{
    /// <summary>
    /// The WebEx site and the admin account the hire uses to create users. DomainName is the site
    /// name: the XML API of the site is https://DomainName.webex.com/WBXService/XMLService.
    /// </summary>
    public class WebExConfig
    {
        public string DomainName { get; set; }
        public string SiteId { get; set; }
        public string WebExId { get; set; }
        public string AdminEMail { get; set; }
        /// <summary>
        /// The admin password as Crypto.encrypt gives it.
        /// </summary>
        public string AdminAccountPasswordEncrypted { get; set; }
    }
}
