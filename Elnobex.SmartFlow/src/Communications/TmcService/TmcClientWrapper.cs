/*
 * Sends HTTP requests through one injected HttpClient after setting the Authorization header for
 * an auth type. SendAsync always uses the TMC header, logs the response or failure, and wraps the
 * call in a timed communication event when given an event name. SendRequestAsync uses the caller's
 * auth type and does no logging or timing. The header token is read from secure storage on each
 * request.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService.HttpClient;
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.Communications.TmcService
{
    public class TmcClientWrapper : IAppClientWrapper<HttpRequestMessage, HttpResponseMessage>, IHttpClientWrapper
    {
        private readonly HttpClient _httpClient;
        private readonly ILogger _logger;
        private readonly IAppInsightHelper _appInsightHelper;

        public TmcClientWrapper(HttpClient httpClient, ILogger logger, IAppInsightHelper appInsightHelper)
        {
            _httpClient = httpClient;
            _logger = logger;
            _appInsightHelper = appInsightHelper;
        }

        /// <summary>
        /// Overwrites any Authorization header already on the request; an unsupported authType
        /// throws before anything is sent.
        /// </summary>
        public async Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request, AuthType authType)
        {
            request.Headers.Authorization = await GetAuthenticationHeader(authType);

            return await _httpClient.SendAsync(request);
        }

        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage httpRequestMessage, string eventName = null)
        {
            // Timing happens only for a non-blank event name, and Guid.Empty marks that no event
            // was started. The start is recorded before the header lookup.
            var raiseEvent = !string.IsNullOrWhiteSpace(eventName);
            var eventId = raiseEvent
                ? _appInsightHelper.StartCommunicationTimedEvent(httpRequestMessage.Method.Method, httpRequestMessage.RequestUri.ToString())
                : Guid.Empty;

            httpRequestMessage.Headers.Authorization = await GetAuthenticationHeader(AuthType.Tmc);

            HttpResponseMessage response;
            // On failure the exception is logged as a debug message and as an error, then
            // rethrown, so a started timed event is never completed.
            try
            {
                response = await _httpClient.SendAsync(httpRequestMessage);
                _logger.LogMessage(LogLevel.Debug, $"{nameof(SendAsync)}; response: {response}");
            }
            catch (Exception ex)
            {
                _logger.LogMessage(LogLevel.Debug,
                    $"{nameof(SendAsync)}; failed with {ex.Message}");
                _logger.LogException(LogLevel.Error, ex);
                throw;
            }

            // Also skipped when the helper itself returned Guid.Empty at the start.
            if (raiseEvent && eventId != Guid.Empty)
            {
                var properties = _appInsightHelper.GetCommunicationEventProperties(httpRequestMessage.RequestUri.ToString(), response, eventName);
                _appInsightHelper.CompleteCommunicationTimedEvent(eventId, response, properties);
            }

            return response;
        }


        /// <summary>
        /// Tmc sends the stored token unchanged as a Basic credential. Anonymous, Ssoid and Ssbid
        /// give null, which clears the request's Authorization header. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private async Task<AuthenticationHeaderValue> GetAuthenticationHeader(AuthType authType)
        {
            AuthenticationHeaderValue authenticationHeaderValue;
            // Resolved from the service locator on every call rather than injected.
            var secureStorage = IoC.ServiceLocator.Resolve<ISecureStorageWrapper>();

            switch (authType)
            {

                case AuthType.Tmc:
                    try
                    {
                        var tmcAuthToken = await secureStorage.GetAsync(Constants.TmcAuthToken);

                        _logger.LogMessage(LogLevel.Debug, "TMC auth token retrieved");

                        authenticationHeaderValue = new AuthenticationHeaderValue("Basic", tmcAuthToken);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogException(LogLevel.Error, ex);
                        throw;
                    }

                    break;
                
                default:
                    throw new ArgumentOutOfRangeException(nameof(authType), authType, null);

                case AuthType.Anonymous:
                case AuthType.Ssoid:
                case AuthType.Ssbid:
                    authenticationHeaderValue = null;

                    break;
            }

            return authenticationHeaderValue;
        }

        /// <summary>
        /// Returns an empty request, GET by default with no URI, for the caller to fill in.
        /// </summary>
        public Task<HttpRequestMessage> CreateRequestAsync()
        {
            return Task.FromResult(new HttpRequestMessage());
        }
    }
}
