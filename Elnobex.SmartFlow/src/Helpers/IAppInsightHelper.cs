/*
 * Times communication events: Start returns a Guid that Complete takes back along with the
 * response and event properties, which GetCommunicationEventProperties builds from the URL,
 * response and event name.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IAppInsightHelper
    {
        Guid StartCommunicationTimedEvent(string requestMethod, string requestUrl);
        void CompleteCommunicationTimedEvent(Guid eventId, HttpResponseMessage response, Dictionary<string, object> eventProperties);
        Dictionary<string, object> GetCommunicationEventProperties(string requestUrl, HttpResponseMessage response, string eventName);
    }
}
