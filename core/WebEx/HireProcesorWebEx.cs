using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using SelvaTor;

namespace WebEx
{
    /// <summary>
    /// Creates the WebEx user of a hire with a CreateUser request of the WebEx XML API, posted to
    /// the XML service of the configured site with the admin's security context.
    /// </summary>
    public class HireProcesorWebEx
    {
        private const string ServiceNamespace = "http://www.webex.com/schemas/2002/06/service";

        private HireDataWebEx hireData;
        private NotificationMessageStore notificationMessageStore;

        public HireProcesorWebEx(HireDataWebEx hireData, NotificationMessageStore notificationMessageStore)
        {
            this.hireData = hireData;
            this.notificationMessageStore = notificationMessageStore;
        }

        /// <summary>
        /// The server's FAILURE answer comes back as a result with its reason; a failed connection
        /// throws.
        /// </summary>
        public WebExServiceResult createWebExAccount()
        {
            WebExConfig config = hireData.WebExConfig;
            string url = "https://" + config.DomainName + ".webex.com/WBXService/XMLService";
            LoggerSimple.LogInfo(hireData.UserName, "Creating WebEx user at " + url);

            StringBuilder meetingTypes = new StringBuilder();
            foreach (string sessionType in hireData.SessionTypes)
            {
                meetingTypes.Append("<meetingType>" + esc(sessionType) + "</meetingType>");
            }
            // -1 means the name is not in the list, and the timeZoneID element is then left out.
            int timeZoneId = WebExTimeZoneList.getTimeZoneId(hireData.TimeZone);
            // Every value is escaped, because post inserts bodyContent into the request unchanged.
            string bodyContent = "<bodyContent xsi:type=\"java:com.webex.service.binding.user.CreateUser\">"
                + "<firstName>" + esc(hireData.FirstName) + "</firstName>"
                + "<lastName>" + esc(hireData.LastName) + "</lastName>"
                + "<webExId>" + esc(hireData.UserName) + "</webExId>"
                + "<email>" + esc(hireData.EMailAddress) + "</email>"
                + "<password>" + esc(hireData.UserPassword) + "</password>"
                + "<address><addressType>PERSONAL</addressType>"
                + "<address1>" + esc(hireData.Address1) + "</address1>"
                + "<address2>" + esc(hireData.Address2) + "</address2>"
                + "<city>" + esc(hireData.City) + "</city>"
                + "<state>" + esc(hireData.State) + "</state>"
                + "<zipCode>" + esc(hireData.ZipCode) + "</zipCode>"
                + "<country>" + esc(hireData.Country) + "</country></address>"
                + "<phones><phone>" + esc(hireData.Phone) + "</phone><mobilePhone>" + esc(hireData.MobilePhone) + "</mobilePhone></phones>"
                + (timeZoneId >= 0 ? "<timeZoneID>" + timeZoneId + "</timeZoneID>" : "")
                + "<privilege><host>true</host></privilege>"
                + (meetingTypes.Length > 0 ? "<meetingTypes>" + meetingTypes + "</meetingTypes>" : "")
                + "<active>ACTIVATED</active>"
                + "</bodyContent>";
            // Throws if the connection fails, if the server answers with an HTTP error status, or
            // if the answer is not XML.
            WebExServiceResult serviceResult = getResult(post(config, bodyContent));

            string message = serviceResult.Succeded ? "WebEx user created: " + hireData.UserName : "WebEx user creation failed: " + serviceResult.Reason;
            if (serviceResult.Succeded)
            {
                LoggerSimple.LogInfo(hireData.UserName, message);
            }
            else
            {
                LoggerSimple.LogError(hireData.UserName, message);
            }
            // Without a store, the result is only logged. The store key comes from the
            // %samaccountname% macro, not from hireData.UserName.
            if (notificationMessageStore != null)
            {
                notificationMessageStore.getUserStore(MacroManager.getInstance().computeMacro("%samaccountname%")).addNotificationMessage(message);
            }
            return serviceResult;
        }

        /// <summary>
        /// Lists the meeting (session) types of the site with a LstMeetingType request. The answer
        /// is the XML that HireDataWebEx.parseWebExSessionTypes reads; a FAILURE answer throws
        /// with the server's reason.
        /// </summary>
        public static string listMeetingTypes(WebExConfig config)
        {
            // The raw answer is returned only after a SUCCESS result, so callers never parse a
            // FAILURE answer.
            string answer = post(config, "<bodyContent xsi:type=\"java:com.webex.service.binding.meetingtype.LstMeetingType\"></bodyContent>");
            WebExServiceResult serviceResult = getResult(answer);
            if (!serviceResult.Succeded)
            {
                throw new Exception("WebEx session types could not be listed: " + serviceResult.Reason);
            }
            return answer;
        }

        /// <summary>
        /// Posts one request to the XML service of the site, with the admin's security context,
        /// and returns the answer.
        /// </summary>
        private static string post(WebExConfig config, string bodyContent)
        {
            string url = "https://" + config.DomainName + ".webex.com/WBXService/XMLService";
            // The admin password is decrypted only into this request body.
            string request = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>"
                + "<serv:message xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:serv=\"" + ServiceNamespace + "\">"
                + "<header><securityContext>"
                + "<webExID>" + esc(config.WebExId) + "</webExID>"
                + "<password>" + esc(Crypto.decrypt(config.AdminAccountPasswordEncrypted)) + "</password>"
                + "<siteID>" + esc(config.SiteId) + "</siteID>"
                + "</securityContext></header>"
                + "<body>" + bodyContent + "</body></serv:message>";

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = "POST";
            webRequest.ContentType = "application/xml; charset=utf-8";
            byte[] body = Encoding.UTF8.GetBytes(request);
            using (Stream stream = webRequest.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            string answer;
            // GetResponse throws WebException for an HTTP error status, so only answers with a
            // success status reach the caller.
            using (WebResponse webResponse = webRequest.GetResponse())
            using (StreamReader reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
            {
                answer = reader.ReadToEnd();
            }
            return answer;
        }

        private static WebExServiceResult getResult(string answer)
        {
            // <serv:header><serv:response><serv:result>SUCCESS|FAILURE</serv:result><serv:reason>...
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(answer);
            // Elements are matched by local name within the service namespace, whatever prefix the
            // server uses. Indexing past the end of an XmlNodeList yields null, so a missing
            // result counts as failure and a missing reason stays null.
            XmlNode result = doc.GetElementsByTagName("result", ServiceNamespace)[0];
            XmlNode reason = doc.GetElementsByTagName("reason", ServiceNamespace)[0];
            WebExServiceResult serviceResult = new WebExServiceResult();
            serviceResult.Succeded = result != null && result.InnerText == "SUCCESS";
            serviceResult.Reason = reason == null ? null : reason.InnerText;
            return serviceResult;
        }

        private static string esc(string value)
        {
            // A null value is sent as an empty element instead of throwing.
            return SecurityElement.Escape(value ?? "");
        }
    }
}
