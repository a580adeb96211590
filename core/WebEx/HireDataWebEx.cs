using System;
using System.Collections.Generic;
using System.Xml;
using SelvaTor;

namespace WebEx
{
    /// <summary>
    /// The WebEx part of a hire: the site configuration and the values of the new user.
    /// SessionTypes holds the ids of the meeting types the user may host, as text.
    /// </summary>
    public class HireDataWebEx
    {
        public WebExConfig WebExConfig { get; set; } = new WebExConfig();
        public string EMailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        /// <summary>
        /// A name of WebExTimeZoneList, e.g. "GMT-08:00, Pacific (San Francisco)".
        /// </summary>
        public string TimeZone { get; set; }
        public List<string> SessionTypes { get; set; } = new List<string>();

        /// <summary>
        /// Takes the site configuration, the session types ("1,3,5") and the time zone from the
        /// template items of the account. The user's own values are computed by the caller.
        /// </summary>
        public void setWebExDataFromAccountData(IDictionary<string, object> account)
        {
            this.WebExConfig.DomainName = Util.getDataAsString(account, IdentConstants.EnvironmentConfig_WebEx_DomainName);
            this.WebExConfig.SiteId = Util.getDataAsString(account, IdentConstants.EnvironmentConfig_WebEx_Site_ID);
            this.WebExConfig.WebExId = Util.getDataAsString(account, IdentConstants.EnvironmentConfig_WebEx_AdminUser);
            this.WebExConfig.AdminAccountPasswordEncrypted = Util.getDataAsString(account, IdentConstants.EnvironmentConfig_WebEx_AdminPassword);
            this.TimeZone = Util.getDataAsString(account, IdentConstants.UserConfig_WebEx_TimeZone);
            string sessionTypes = Util.getDataAsString(account, IdentConstants.EnvironmentConfig_WebEx_SessionType);
            if (!String.IsNullOrWhiteSpace(sessionTypes))
            {
                foreach (string index in sessionTypes.Split(','))
                {
                    this.SessionTypes.Add(index.Trim());
                }
            }
        }

        /// <summary>
        /// Reads the meeting types of a site from the WebEx XML API answer that lists them
        /// (meetingType elements with meetingTypeID and displayName). The key is the name, the
        /// value the SessionType.
        /// </summary>
        public static Dictionary<string, object> parseWebExSessionTypes(string meetingTypesXml)
        {
            Dictionary<string, object> sessionTypes = new Dictionary<string, object>();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(meetingTypesXml);
            foreach (XmlElement meetingType in doc.GetElementsByTagName("meetingType", "*"))
            {
                string id = null;
                string name = null;
                foreach (XmlNode child in meetingType.ChildNodes)
                {
                    if (child.LocalName == "meetingTypeID") id = child.InnerText;
                    if (child.LocalName == "displayName") name = child.InnerText;
                }
                int index;
                if (name != null && Int32.TryParse(id, out index))
                {
                    sessionTypes[name] = new SessionType() { Index = index, Name = name };
                }
            }
            return sessionTypes;
        }
    }
}
