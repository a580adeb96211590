using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace SelvaTor
{
    /// <summary>
    /// Sends every request of the proxy-aware client as HTTP/1.1, whatever version the request
    /// was built with, and hands it on to the inner handler.
    /// </summary>
    public class ForceHttp11Handler : DelegatingHandler
    {
        public ForceHttp11Handler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Version = HttpVersion.Version11;
            return base.SendAsync(request, cancellationToken);
        }
    }
}
