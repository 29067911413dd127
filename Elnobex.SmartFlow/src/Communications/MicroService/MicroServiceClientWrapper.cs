/*
 * Sends HTTP requests to micro services with a bearer access token, retrying and refreshing the
 * token when needed. SendAsync is the entry point: it can time the call as a communication event,
 * and it hands a failed "cc/complete" response to a helper. SendRequestAsync checks connectivity,
 * fetches a token if none is cached, adds the user agent and Authorization header, and sends
 * through a Polly retry policy. The token is held in _accessToken and in secure storage;
 * SetAuthentication reads it from storage, so GetAccessToken must write there before a retry.
 * Token failures are raised as ApiException.
 */
using IdentityModel.Client;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.RequestMeta.Clients.HttpClient;
using Elnobex.RequestMeta.Clients.HttpClient.Extensions;
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.Helpers;
using Newtonsoft.Json;
using Polly;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Communications.MicroService
{
    internal class MicroServiceClientWrapper : IAppClientWrapper<HttpRequestMessage, HttpResponseMessage>, Elnobex.Mobile.RMQService.HttpClient.IHttpClientWrapper
    {
        private readonly ISsoClient _ssoClient;
        private readonly ISecureStorageWrapper _secureStorageWrapper;
        private readonly IHttpClientWrapper _httpClientWrapper;
        private readonly ITokenClientWrapper _tokenClientWrapper;
        private readonly ILogger _logger;
        private readonly string _ssoScopes;
        private readonly ISmartflowApp _app;
        private readonly IAppInsightHelper _appInsightHelper;
        private const string AppName = "SmartFlow";
        /// <summary>
        /// Counts retries after the first attempt, so a request can be sent up to four times.
        /// </summary>
        public const int NumberOfRetries = 3;

        /// <summary>
        /// Cached token; when it is null or empty, the next send first requests a new one.
        /// </summary>
        private string _accessToken;

        public MicroServiceClientWrapper(IHttpClientWrapper httpClientWrapper, ITokenClientWrapper tokenClientWrapper,
            ISsoClient ssoClient, string ssoScopes, ISecureStorageWrapper secureStorageWrapper, ISmartflowApp app,
            IAppInsightHelper appInsightHelper)
        {
            _httpClientWrapper = httpClientWrapper;
            _ssoClient = ssoClient;
            _secureStorageWrapper = secureStorageWrapper;
            _app = app;
            _appInsightHelper = appInsightHelper;

            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _tokenClientWrapper = tokenClientWrapper;
            _ssoScopes = ssoScopes;
            // Fills the cache from secure storage at construction, waiting synchronously for the
            // read.
            _accessToken = secureStorageWrapper.GetAsync(SsoPreferences.MicroServiceAccessToken.ToString()).Result;
        }

        /// <summary>
        /// This is the method called from MetaClient for transaction requests, and from the RabbitMQ code for Realm sync requests.
        /// </summary>
        /// <param name="httpRequestMessage">The request.</param>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage httpRequestMessage,
            string eventName = null)
        {
            _logger.LogMessage(LogLevel.Debug, $"{nameof(SendAsync)} url={httpRequestMessage.RequestUri}");

            // An event is timed only when a non-blank event name is given.
            var raiseEvent = !string.IsNullOrWhiteSpace(eventName);
            var eventId = raiseEvent
                ? _appInsightHelper.StartCommunicationTimedEvent(httpRequestMessage.Method.Method,
                    httpRequestMessage.RequestUri.ToString())
                : Guid.Empty;
            var httpResponseMessage =
                await SendRequestAsync(httpRequestMessage, AuthType.AccessToken);

            // Only non-OK responses to a path ending in "cc/complete" go to the helper, which may
            // adjust the response before it is timed and returned.
            if (httpResponseMessage.StatusCode != HttpStatusCode.OK &&
                httpRequestMessage.RequestUri.AbsolutePath.EndsWith("cc/complete"))
            {
                var microServiceClientHelper = IoC.ServiceLocator.Resolve<IMicroServiceClientWrapperHelper>();
                await microServiceClientHelper.ChangeStatusToOkIfCompleteConsignmentIsAlreadyCompletedAsync(httpResponseMessage);
            }

            if (raiseEvent && eventId != Guid.Empty)
            {
                var properties = _appInsightHelper.GetCommunicationEventProperties(
                    httpRequestMessage.RequestUri.ToString(), httpResponseMessage, eventName);
                _appInsightHelper.CompleteCommunicationTimedEvent(eventId, httpResponseMessage, properties);
            }

            return httpResponseMessage;
        }

        public async Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request, AuthType authType)
        {
            _logger.LogMessage(LogLevel.Debug, $"{nameof(SendRequestAsync)} url={request.RequestUri}");

            ConnectionHelper.CheckIfConnected();

            if (string.IsNullOrEmpty(_accessToken))
            {
                await GetAccessToken();
            }

            // Headers set here are copied by the clone, so the user agent carries over to retries.
            AddUserAgentHeader(request);
            await SetAuthentication(request, authType);

            // Retries on 401 or 408 responses or on an UnauthorizedAccessException; any other
            // status returns at once, and any other exception propagates.
            var policy = Policy.Handle<UnauthorizedAccessException>()
                .OrResult<HttpResponseMessage>(responseMessage =>
                    responseMessage.StatusCode == HttpStatusCode.Unauthorized ||
                    responseMessage.StatusCode == HttpStatusCode.RequestTimeout)
                .RetryAsync(NumberOfRetries, async (failedResponseMessage, retryCount) =>
                {
                    // For an exception outcome Result is null, so status logging and the 401
                    // refresh apply only to responses.
                    var responseMessage = failedResponseMessage.Result;
                    if (responseMessage != null)
                    {
                        _logger.LogMessage(LogLevel.Warning, $"{nameof(SendRequestAsync)} - request failed due to status={responseMessage.StatusCode}");

                        if (responseMessage.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            await RefreshAccessToken();
                        }
                    }

                    if (failedResponseMessage.Exception != null)
                    {
                        _logger.LogException(LogLevel.Warning, failedResponseMessage.Exception);
                        if (failedResponseMessage.Exception is UnauthorizedAccessException)
                            await RefreshAccessToken();
                    }

                    _logger.LogMessage(LogLevel.Debug, $"{nameof(SendRequestAsync)} - request retryCount={retryCount}");
                    // Sends a clone because the sent message cannot be reused. Reassigning the
                    // captured variable makes the next ExecuteAsync call send the clone. The clone
                    // drops Authorization, and SetAuthentication then adds it back with the
                    // current stored token.
                    request = await request.CloneAsync();
                    await SetAuthentication(request, authType);
                });
            //wrap the code in the polly retry policy
            var response = await policy.ExecuteAsync(() => _httpClientWrapper.SendAsync(request));

            _logger.LogMessage(LogLevel.Debug, $"{nameof(SendRequestAsync)} status={response.StatusCode} url={request.RequestUri}");
            return response;
        }

        private async Task RefreshAccessToken()
        {
            // Clearing storage as well as the field makes sure SetAuthentication later reads the
            // new token and not the rejected one.
            _secureStorageWrapper.Remove(SsoPreferences.MicroServiceAccessToken.ToString());
            _accessToken = null;
            await GetAccessToken();
        }

        private async Task SetAuthentication(HttpRequestMessage request, AuthType authType)
        {
            switch (authType)
            {
                case AuthType.None:
                    {
                        break;
                    }

                case AuthType.AccessToken:
                    {
                        var token = await _secureStorageWrapper.GetAsync(SsoPreferences.MicroServiceAccessToken.ToString());
                        // Reads the token from storage rather than _accessToken, so it reflects
                        // the latest write from GetAccessToken.
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                        break;
                    }

                default:
                    // Any AuthType besides None and AccessToken is rejected.
                    throw new InvalidOperationException($"Unsupported AuthType {authType}");
            }
        }

        private async Task GetAccessToken()
        {
            _logger.LogMessage(LogLevel.Debug, nameof(GetAccessToken));


            TokenResponse tokenResponse;

            // With SSO on, the stored refresh token is exchanged for new tokens; otherwise a
            // client-credentials request is made for the configured scopes.
            if (_ssoClient.IsSsoEnabled)
            {
                var refreshToken = await _secureStorageWrapper.GetAsync(SsoPreferences.MicroServiceRefreshToken.ToString());
                tokenResponse = await _tokenClientWrapper.RequestRefreshTokenAsync(refreshToken);
            }
            else
            {
                //request a new access_token
                tokenResponse = await _tokenClientWrapper.RequestClientCredentialsAsync(_ssoScopes);
            }

            ThrowIfTokenError(tokenResponse);

            // A null token in the response leaves the previously stored value in place.
            if (tokenResponse.AccessToken != null)
            {
                _accessToken = tokenResponse.AccessToken;
                await _secureStorageWrapper.SetAsync(SsoPreferences.MicroServiceAccessToken.ToString(), _accessToken);
            }

            if (tokenResponse.RefreshToken != null)
            {
                await _secureStorageWrapper.SetAsync(SsoPreferences.MicroServiceRefreshToken.ToString(),
                    tokenResponse.RefreshToken);
            }
        }

        private void AddUserAgentHeader(HttpRequestMessage requestMessage)
        {
            // Skips the add when a product named AppName is already present, as on a cloned
            // request, so retries do not repeat it.
            if (requestMessage.Headers.UserAgent.Any(x => x.Product.Name == AppName))
                return;

            requestMessage.Headers.UserAgent.Add(new ProductInfoHeaderValue(AppName, _app.AppVersion));
        }

        private static void ThrowIfTokenError(TokenResponse tokenResponse)
        {
            if (!tokenResponse.IsError)
                return;

            // HTTP-level failures give a message of the status number and reason, such as "401 -
            // Unauthorized".
            if (tokenResponse.ErrorType == ResponseErrorType.Http)
                throw new ApiException(
                    $"{(int)tokenResponse.HttpStatusCode} - {tokenResponse.HttpErrorReason}");

            var error = new
            {
                error = "",
                error_description = ""
            };
            // Other errors read error_description from the raw JSON body; the anonymous object
            // only gives the shape to deserialize into, and a missing description gives an empty
            // message.
            throw new ApiException(JsonConvert.DeserializeAnonymousType(tokenResponse.Raw, error).error_description ?? "");
        }

        /// <summary>
        /// Returns an empty request that the caller fills in before sending it.
        /// </summary>
        public Task<HttpRequestMessage> CreateRequestAsync()
        {
            return Task.FromResult(new HttpRequestMessage());
        }
    }
}
