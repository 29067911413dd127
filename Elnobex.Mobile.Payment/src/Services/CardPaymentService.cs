/*
 * Sends two calls to the remote payment API: one creates a card payment session for an amount, and
 * one asks the server to check the result URL reached after payment. Each call first checks
 * connectivity, then builds its request from a factory chosen by the configured base URL. It sends
 * the request with the config's auth token and turns a non-success HTTP status into an exception
 * that the same method catches. Every failure path (no connection, unsuccessful status or any
 * other exception) is logged and ends in a null result, so callers must treat null as failure
 * rather than expect an exception.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Exceptions;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Payment.Http;
using Elnobex.Mobile.Payment.Model;
using Elnobex.RequestMeta.Clients.HttpClient.Extensions;
using Elnobex.RequestMeta.Core;

namespace Elnobex.Mobile.Payment.Services
{
    public class CardPaymentService : ICardPaymentService
    {
        private readonly IConnectionHelper _connectionHelper;
        private readonly IHttpClientWrapper _httpClient;
        private readonly IRwsRequestMetaFactoryProvider _rwsRequestMetaFactoryProvider;
        private readonly ILogger _logger;

        public CardPaymentService(IConnectionHelper connectionHelper, IHttpClientWrapper httpClient, IRwsRequestMetaFactoryProvider rwsRequestMetaFactoryProvider, ILogger logger)
        {
            _connectionHelper = connectionHelper;
            _httpClient = httpClient;
            _rwsRequestMetaFactoryProvider = rwsRequestMetaFactoryProvider;
            _logger = logger;
        }

        /// <summary>
        /// The amount, currency and route identifiers are passed straight to the request factory.
        /// previousCardPaymentTokenIdToUse may be null, and it is forwarded unchanged.
        /// </summary>
        public async Task<CreateCardPaymentResponse> CreateCardPaymentRequestAsync(TmcApiConfig tmcApiConfig, 
            string routeId, 
            string journeyId, 
            string journeyDropId, 
            string currencyCode, 
            decimal amountToPay, 
            int? previousCardPaymentTokenIdToUse)
        {
            try
            {
                // The NotConnectedException catch below handles the no-connection case and returns
                // null without sending anything.
                _connectionHelper.EnsureHasConnection();
                _logger.LogMessage(LogLevel.Info, $"Creating worldpay card payment request for balance: {amountToPay} {currencyCode}");
                var request = GetRwsRequestMetaFactory(tmcApiConfig.TmcBaseUrl)
                    .CreateCardPaymentRequest(routeId, journeyId, journeyDropId, currencyCode, amountToPay, previousCardPaymentTokenIdToUse);
       
                // A fresh provider is built on every call so that this call's AuthToken is used,
                // while the shared _httpClient is only wrapped.
                var clientProvider = new PaymentAppClientProvider(new PaymentAppClientWrapper(tmcApiConfig.AuthToken, _httpClient));
                var response = await request.SendRequestAsync<CreateCardPaymentResponse, BadRequest>(clientProvider);

                _logger.LogMessage(LogLevel.Info, $"CreateCardPaymentRequestAsync - {response.Response.StatusCode}");

                // A non-success status is wrapped with its status code and the BadRequest body.
                // The catch below logs it and returns null, so the caller never receives the
                // exception.
                if (!response.Response.IsSuccessStatusCode)
                {
                    throw new UnsuccessfulResponseException(response.Response.StatusCode, response.UnsuccessfulObject);
                }

                return response.SuccessObject;
            }
            catch (NotConnectedException)
            {
                _logger.LogMessage(LogLevel.Info, "No network connection detected");
                return null;
            }
            catch (UnsuccessfulResponseException ex)
            {
                _logger.LogException(LogLevel.Error, ex);
                return null;
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
                return null;
            }
        }
        
        public async Task<ValidateCardPaymentSuccessUrlResponse> ValidateCardPaymentSuccessUrlAsync(TmcApiConfig tmcApiConfig,
            string successUrl)
        {
            try
            {
                // Same connectivity check, send and null-on-failure handling as
                // CreateCardPaymentRequestAsync, applied to the success-URL check.
                _connectionHelper.EnsureHasConnection();
                _logger.LogMessage(LogLevel.Info, "Validating worldpay card payment success url: " + successUrl);
                var request = GetRwsRequestMetaFactory(tmcApiConfig.TmcBaseUrl)
                    .ValidateCardPaymentSuccessUrl(successUrl);

                var clientProvider = new PaymentAppClientProvider(new PaymentAppClientWrapper(tmcApiConfig.AuthToken, _httpClient));
                var response = await request.SendRequestAsync<ValidateCardPaymentSuccessUrlResponse, BadRequest>(clientProvider);
                
                _logger.LogMessage(LogLevel.Info, $"ValidateCardPaymentSuccessUrlAsync - {response.Response.StatusCode}");

                if (!response.Response.IsSuccessStatusCode)
                {
                    throw new UnsuccessfulResponseException(response.Response.StatusCode, response.UnsuccessfulObject);
                }
                
                return response.SuccessObject;
            }
            catch (NotConnectedException)
            {
                _logger.LogMessage(LogLevel.Info, "No network connection detected");
                return null;
            }
            catch (UnsuccessfulResponseException ex)
            {
                _logger.LogException(LogLevel.Error, ex);
                return null;
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
                return null;
            }
        }
        
        private TMCRWSRequestMeta.IRwsRequestMetaFactory GetRwsRequestMetaFactory(string url)
        {
            var uri = new Uri(url);
            var path = uri.Segments[uri.Segments.Length - 1];
            // The search runs on OriginalString, so a segment that Uri escapes differently can
            // give -1, and then the Replace fallback below is used.
            var index = uri.OriginalString.LastIndexOf(path, StringComparison.Ordinal);
            var baseUrl = index >= 0 ? uri.OriginalString.Substring(0, index) : uri.OriginalString.Replace(path, "");
            return _rwsRequestMetaFactoryProvider.CreateRwsRequestMetaFactory(baseUrl, path);
        }        
    }
}
