/*
 * Puts HttpClient's SendAsync behind IHttpClientWrapper, passing each request straight to the
 * given client and returning its response task unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Communications.Http
{
    public class HttpClientWrapper : IHttpClientWrapper
    {
        private readonly HttpClient _httpClient;

        public HttpClientWrapper(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            return _httpClient.SendAsync(request);
        }
    }
}
