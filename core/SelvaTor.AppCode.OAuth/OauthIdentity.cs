/*
 * Holds an admin consent flag and a tenant name, and converts them to and from an XML element
 * whose child names come from IdentConstants.
 */
using System.Xml.Linq;

namespace SelvaTor.AppCode.OAuth
{
    public class OauthIdentity
    {
        public bool AdminConsent { get; set; }
        public string Tenant { get; set; }

        public XElement ToXml()
        {
            var oauthXml = new XElement(IdentConstants.OAUTH_DATA);
            oauthXml.Add(new XElement(IdentConstants.OAUTH_ADMIN_CONSENT, AdminConsent));
            // A null Tenant becomes an empty element, which fromXml reads back as an empty string
            // rather than null.
            oauthXml.Add(new XElement(IdentConstants.OAUTH_ADMIN_TENANT, Tenant));
            return oauthXml;
        }

        /// <summary>
        /// Casting a missing consent element to bool throws ArgumentNullException, while a missing
        /// tenant element gives null.
        /// </summary>
        public static OauthIdentity fromXml(XElement oauthXml) => new OauthIdentity()
        {
            AdminConsent = (bool)oauthXml.Element(IdentConstants.OAUTH_ADMIN_CONSENT),
            Tenant = (string)oauthXml.Element(IdentConstants.OAUTH_ADMIN_TENANT)
        };
    }
}
