/*
 * HTTP client provider for micro service calls that can also rebuild its client through
 * UpdateClient.
 */
using System.Net.Http;
using Elnobex.RequestMeta.Core.Client;

namespace Elnobex.SmartFlow.Communications.MicroService
{
    public interface IMicroServiceClientProvider : IAppClientProvider<HttpRequestMessage, HttpResponseMessage>
    {
        void UpdateClient();
    }
}
