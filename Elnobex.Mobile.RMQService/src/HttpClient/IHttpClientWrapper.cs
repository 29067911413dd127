/*
 * Abstracts HTTP sending: create a request, then send it, optionally tagged with an event name.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Elnobex.Mobile.RMQService.HttpClient
{
    public interface IHttpClientWrapper
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage httpRequestMessage, string eventName = null);
        Task<HttpRequestMessage> CreateRequestAsync();
    }
}
