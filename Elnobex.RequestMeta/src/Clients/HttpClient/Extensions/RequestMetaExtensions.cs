/*
 * Lets a request description send itself: the extension wraps the supplied client provider in a
 * new HttpClientWrapper and returns its parsed response.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;

namespace Elnobex.RequestMeta.Clients.HttpClient.Extensions
{
    public static class RequestMetaExtensions
    {
        public static async Task<IAppClientResponse<HttpResponseMessage, TSuccessObject, TUnsuccessfulObject>> SendRequestAsync<TSuccessObject, TUnsuccessfulObject>(
            this IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta, IAppClientProvider<HttpRequestMessage, HttpResponseMessage> appClientProvider)
        {
            // The wrapper holds only the provider, so building one per call carries no state
            // between sends.
            var httpClient = new HttpClientWrapper<TSuccessObject, TUnsuccessfulObject>(appClientProvider);
            return await httpClient.SendRequestAsync(requestMeta);
        }
    }
}
