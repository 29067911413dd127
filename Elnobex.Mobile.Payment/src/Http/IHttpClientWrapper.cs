/*
 * Sends an HTTP request behind an interface and returns the response asynchronously.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Payment.Http
{
    public interface IHttpClientWrapper
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);
    }
}
