/*
 * Sends HTTP requests through an injected client and sets the Authorization header from the stored
 * token, depending on the auth type requested.
 */
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Payment.Http
{
    public class PaymentAppClientWrapper : IAppClientWrapper<HttpRequestMessage, HttpResponseMessage>
    {
        private readonly string _authToken;
        private readonly IHttpClientWrapper _httpClient;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="authToken">The auth token string</param>
        /// <param name="httpClient">The http client to interact with</param>
        public PaymentAppClientWrapper(string authToken, IHttpClientWrapper httpClient)
        {
            _authToken = authToken;
            _httpClient = httpClient;
        }

        /// <inheritdoc/>
        public Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request, AuthType authType)
        {
            // The header is set on every call, so a reused request sent with a non-Basic auth type
            // has any earlier Authorization value cleared.
            request.Headers.Authorization = GetAuthenticationHeader(authType);
            return _httpClient.SendAsync(request);
        }

        private AuthenticationHeaderValue GetAuthenticationHeader(AuthType authType)
        {
            // Only AuthType.Basic gets a header, whose parameter is the stored token as given with
            // no encoding here; every other type yields null.
            return authType != AuthType.Basic ? null : new AuthenticationHeaderValue("Basic", _authToken); 
        }
    }
}
