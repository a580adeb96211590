/*
 * Creates an HttpWebRequest for a URL and applies the same proxy app settings as
 * ProxyHttpClientFactory: the address when it is not blank, and credentials only when a user name
 * is set.
 */
using System.Configuration;
using System.Net;

namespace SelvaTor
{
    public static class ProxyWebRequestFactory
    {
        public static HttpWebRequest Create(string url)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            string proxyAddress = ConfigurationManager.AppSettings["ProxyAddress"];
            string proxyUID = ConfigurationManager.AppSettings["ProxyUID"];
            string proxyPWD = ConfigurationManager.AppSettings["ProxyPWD"];

            // Without an address, the request keeps its default proxy, WebRequest.DefaultWebProxy.
            if (!string.IsNullOrWhiteSpace(proxyAddress))
            {
                WebProxy wp = new WebProxy(proxyAddress);

                if (!string.IsNullOrWhiteSpace(proxyUID))
                {
                    wp.Credentials = new NetworkCredential(proxyUID, proxyPWD);
                }

                webRequest.Proxy = wp;
            }

            return webRequest;
        }
    }
}
