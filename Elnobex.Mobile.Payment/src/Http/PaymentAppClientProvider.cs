/*
 * Hands out the single injected client wrapper for HttpRequestMessage traffic and returns that
 * same instance on every GetClient call.
 */
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;
using System.Net.Http;

namespace Elnobex.Mobile.Payment.Http
{
    public class PaymentAppClientProvider : IAppClientProvider<HttpRequestMessage, HttpResponseMessage>
    {
        /// <summary>
        /// Held for the provider's lifetime and shared with every caller of GetClient.
        /// </summary>
        private readonly IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> _paymentAppClientWrapper;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="paymentAppClientWrapper">The App client wrapper</param>
        public PaymentAppClientProvider(IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> paymentAppClientWrapper)
        {
            _paymentAppClientWrapper = paymentAppClientWrapper;
        }

        /// <inheritdoc/>
        public IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> GetClient()
        {
            return _paymentAppClientWrapper;
        }
    }
}
