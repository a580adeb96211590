/*
 * Builds an HttpClient whose handler goes through the proxy named in the ProxyAddress app setting,
 * adds ProxyUID/ProxyPWD credentials when a user is set, and wraps the handler in
 * ForceHttp11Handler.
 */
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Security;

namespace SelvaTor
{
    public class ProxyHttpClientFactory
    {
        public static HttpClient Create()
        {
            string proxyAddress = ConfigurationManager.AppSettings["ProxyAddress"];
            string proxyUID = ConfigurationManager.AppSettings["ProxyUID"];
            string proxyPWD = ConfigurationManager.AppSettings["ProxyPWD"];

            var handler = new HttpClientHandler();
            // A blank or missing address leaves the handler's default proxy settings as they are.
            if (!string.IsNullOrWhiteSpace(proxyAddress))
            {
                WebProxy wp = new WebProxy(proxyAddress);
                if (!string.IsNullOrWhiteSpace(proxyUID))
                {
                    wp.Credentials = new NetworkCredential(proxyUID, proxyPWD);
                }
                handler.Proxy = wp;
                handler.UseProxy = true;

            }

            var client = new HttpClient(new ForceHttp11Handler(handler));
            return client;
        }
    }
}
