/*
 * Sends a request described by a request meta object through the given client provider, and can
 * time the call as a communication event. When raiseEvent is true, an event starts before the send
 * and is completed afterwards with properties built from the URL, the response and eventName. The
 * response wrapper comes back unchanged either way.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.RequestMeta.Clients.HttpClient.Extensions;
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.Communications.Http
{
    public class RequestSender : IRequestSender
    {
        private readonly IAppInsightHelper _appInsightHelper;
        private readonly ILogger _logger;

        public RequestSender(IAppInsightHelper appInsightHelper)
        {
            _appInsightHelper = appInsightHelper;
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        public async Task<IAppClientResponse<HttpResponseMessage, TSuccessObject, TUnsuccessfulObject>> SendRequestAsync<TSuccessObject, TUnsuccessfulObject>(
            IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta, IAppClientProvider<HttpRequestMessage, HttpResponseMessage> appClientProvider, string eventName, bool raiseEvent = true)
        {
            _logger.LogMessage(LogLevel.Debug, $"SendRequestAsync url={requestMeta.Url}");

            // Guid.Empty means no event was started, and the check after the send skips completion
            // in that case, even if raiseEvent is true.
            var eventId = raiseEvent
                ? _appInsightHelper.StartCommunicationTimedEvent(requestMeta.Method.ToString(), requestMeta.Url)
                : Guid.Empty;

            var appClientResponse = await requestMeta.SendRequestAsync(appClientProvider);

            if (raiseEvent && eventId != Guid.Empty)
            {
                var properties = _appInsightHelper.GetCommunicationEventProperties(requestMeta.Url, appClientResponse.Response, eventName);
                _appInsightHelper.CompleteCommunicationTimedEvent(eventId, appClientResponse.Response, properties);
            }

            return appClientResponse;
        }
    }
}
