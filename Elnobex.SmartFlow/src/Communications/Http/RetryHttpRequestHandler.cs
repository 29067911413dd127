using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Communications.Http
{
    /// <summary>
    /// Repeats a send until it succeeds, up to MaxAttempts attempts.
    /// </summary>
    public class RetryHttpRequestHandler : DelegatingHandler
    {
        private const int MaxAttempts = 1;

        public RetryHttpRequestHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {

        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = null;

            // With MaxAttempts at 1 the loop sends exactly once; the last response, success or not,
            // is returned.
            for (int i = 0; i < MaxAttempts; i++)
            {
                response = await base.SendAsync(request, cancellationToken);
                if (response.IsSuccessStatusCode)
                    return response;
            }
            return response;
        }
    }
}
