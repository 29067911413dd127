/*
 * Wraps the logger's timed events for HTTP communication. Starting returns an event id, which the
 * caller must keep and pass to completion. Completion logs the event under "Communication" with a
 * property dictionary, usually built by GetCommunicationEventProperties from the URL, status code
 * and current network state.
 */
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Elnobex.SmartFlow.Helpers
{
    public class AppInsightHelper : IAppInsightHelper
    {
        private readonly ILogger _logger;
        private readonly IConnectivityInfo _connectivityInfo;

        public AppInsightHelper(ILogger logger, IConnectivityInfo connectivityInfo)
        {
            _logger = logger;
            _connectivityInfo = connectivityInfo;
        }

        public Guid StartCommunicationTimedEvent(string requestMethod, string requestUrl)
        {
            return _logger.StartTimedEvent();
        }

        public void CompleteCommunicationTimedEvent(Guid eventId, HttpResponseMessage response, Dictionary<string, object> eventProperties)
        {
            _logger.CompleteTimedEvent(eventId, "Communication", eventProperties);
        }

        /// <summary>
        /// The response must be non-null because its StatusCode is read; network availability and
        /// connection type are sampled at call time and stored as strings.
        /// </summary>
        public Dictionary<string, object> GetCommunicationEventProperties
            (string requestUrl, HttpResponseMessage response, string eventName)
        {
            return new Dictionary<string, object>
            {
                { "EventName" , eventName},
                { "URL" , requestUrl },
                { "StatusCode" , response.StatusCode},
                { "NetworkAvailability" , _connectivityInfo.GetNeworkAvailability().ToString()},
                { "ConnectionType" , _connectivityInfo.GetConnectionType().ToString()},
            };
        }
    }
}
