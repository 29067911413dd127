/*
 * Wraps the token client so that client-credentials and refresh-token requests each run inside a
 * logger timed event. Each public method starts an event, awaits the token client, closes the
 * event through CompleteTimedEvent with its own method name and the reply's status, and returns
 * the response unchanged.
 */
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.Client;

namespace Elnobex.SmartFlow.Communications.Http
{
    /// <summary>
    /// Times each token request and logs it as a "Communication" event with its HTTP status.
    /// </summary>
    public class TokenClientWrapper : ITokenClientWrapper
    {
        private readonly TokenClient _tokenClient;
        private readonly ILogger _logger;

        public TokenClientWrapper(TokenClient tokenClient)
        {
            _tokenClient = tokenClient;
            // The logger comes from the service locator, so the IoC container must be set up
            // before an instance is built.
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        public async Task<TokenResponse> RequestClientCredentialsAsync(string scope, object extra = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var eventId = _logger.StartTimedEvent();
            // Only an IDictionary<string, string> passes through as extra; any other object
            // becomes null through the as-cast.
            var response = await _tokenClient.RequestClientCredentialsTokenAsync(scope, extra as IDictionary<string, string>, cancellationToken);
            // The status is recorded even on success, when it may not reflect an error.
            CompleteTimedEvent(eventId, nameof(RequestClientCredentialsAsync), response.HttpStatusCode);
            return response;
        }

        public async Task<TokenResponse> RequestRefreshTokenAsync(string refreshToken, object extra = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var eventId = _logger.StartTimedEvent();
            var response = await _tokenClient.RequestRefreshTokenAsync(refreshToken, null, extra as IDictionary<string, string>, cancellationToken);
            CompleteTimedEvent(eventId, nameof(RequestRefreshTokenAsync), response.HttpStatusCode);
            return response;
        }

        /// <summary>
        /// statusCode.ToString() logs the enum name, for example "Unauthorized" for 401.
        /// </summary>
        private void CompleteTimedEvent(System.Guid eventId, string eventName, HttpStatusCode statusCode)
        {
            var properties = new Dictionary<string, object>
            {
                {"EventName",  eventName},
                {"StatusCode", statusCode.ToString() }
            };

            _logger.CompleteTimedEvent(eventId, "Communication", properties);
        }
    }
}
