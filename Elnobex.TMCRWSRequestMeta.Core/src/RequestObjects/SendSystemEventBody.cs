/*
 * System event fields sent by a caller. SystemEvent holds the same fields plus RuleId and
 * JourneyId. JourneyDropId is a string here, whereas CompleteJourneySiteVisit and TaskResult use
 * an int.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class SendSystemEventBody
    {
        public string JourneyDropId { get; set; }
        public string Source { get; set; }
        public string DisplayName { get; set; }
        public string DriverDisplayName { get; set; }
        public string EventInfo1 { get; set; }
        public string EventInfo2 { get; set; }
        public DateTime EventDateTime { get; set; }
    }
}
