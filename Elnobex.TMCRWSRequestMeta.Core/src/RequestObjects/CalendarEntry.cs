/*
 * Calendar entry request body. CalendarEntryBody wraps it so the serialized JSON nests it under a
 * "calendarEntry" key.
 */
using System;
using Newtonsoft.Json;


namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class CalendarEntry
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public string Text { get; set; }
        public string TimeClassification { get; set; }
        public int? EstimatedDurationInMinutes { get; set; }

        /// <summary>
        /// This keeps "vehicleID" in place of the camel-cased "vehicleId".
        /// </summary>
        [JsonProperty("vehicleID")]
        public string VehicleId { get; set; }
        public bool? ScheduledBreak { get; set; }
        public TaskResult TaskResult { get; set; }
    }

    /// <summary>
    /// Wrapper that only supplies the outer JSON object around the entry.
    /// </summary>
    class CalendarEntryBody
    {
        public CalendarEntry CalendarEntry { get; set; }
    }
}
