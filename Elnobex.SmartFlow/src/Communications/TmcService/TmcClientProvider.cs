/*
 * Exposes one injected client wrapper through both provider interfaces, returning that same
 * instance on every call.
 */
using System.Net.Http;
using Elnobex.Mobile.RMQService.HttpClient;
using Elnobex.RequestMeta.Core.Client;

namespace Elnobex.SmartFlow.Communications.TmcService
{
    public class TmcClientProvider : IAppClientProvider<HttpRequestMessage, HttpResponseMessage>, IHttpClientProvider
    {
        private readonly IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> _tmcClientWrapper;

        public TmcClientProvider(IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> tmcClientWrapper)
        {
            _tmcClientWrapper = tmcClientWrapper;
        }


        public IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> GetClient()
        {
            return _tmcClientWrapper;
        }

        /// <summary>
        /// The cast requires the injected wrapper to also implement IHttpClientWrapper; otherwise
        /// an InvalidCastException is thrown here.
        /// </summary>
        public IHttpClientWrapper GetHttpClient()
        {
            return (IHttpClientWrapper)_tmcClientWrapper;
        }
    }
}
