/*
 * System event record that keeps every identifier, including the journey and drop IDs, as a
 * string, alongside display names, two info fields and an event time. It has the
 * SendSystemEventBody fields plus RuleId and JourneyId.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class SystemEvent
    {
        public string RuleId { get; set; }
        public string JourneyId { get; set; }
        public string JourneyDropId { get; set; }
        public string Source { get; set; }
        public string DisplayName { get; set; }
        public string DriverDisplayName { get; set; }
        public string EventInfo1 { get; set; }
        public string EventInfo2 { get; set; }
        /// <summary>
        /// Holds DateTime.MinValue when unset.
        /// </summary>
        public DateTime EventDateTime { get; set; }
    }
}
