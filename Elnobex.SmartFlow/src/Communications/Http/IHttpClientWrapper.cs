/*
 * Wraps sending an HttpRequestMessage and awaiting its HttpResponseMessage.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Communications.Http
{
    public interface IHttpClientWrapper
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);
    }
}
