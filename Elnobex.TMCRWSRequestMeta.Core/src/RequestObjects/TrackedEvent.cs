/*
 * Tracker event with a time, a code, device identity, battery level, GPS fix details, position,
 * motion and odometer, plus an AverageGpsCno summary. AverageGpsCno, declared in the same file,
 * holds four integer figures that cover two sampling windows.
 */
using System;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class TrackedEvent
    {
        public DateTime EventDateTime { get; set; }
        public int EventCode { get; set; }

        [JsonProperty("deviceID")]
        public string DeviceId { get; set; }
        public string DeviceType { get; set; }
        /// <summary>
        /// A byte, so it holds values from 0 to 255.
        /// </summary>
        public byte TrackerBatteryPercent { get; set; }
        public bool GpsFix { get; set; }
        public int? GpsNoOfSatellites { get; set; }

        /// <summary>
        /// The nullable AverageCno is separate from the AverageGpsCno object below.
        /// </summary>
        [JsonProperty("averageCNO")]
        public int? AverageCno { get; set; }
        /// <summary>
        /// Latitude, Longitude and OdometerInMetres are non-nullable doubles that read 0 when
        /// absent, and nothing in this class ties them to GpsFix.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Nullable, like Course and Hacc, so missing readings stay null.
        /// </summary>
        public float? SpeedInMetresPerSecond { get; set; }
        public int? Course { get; set; }
        public double OdometerInMetres { get; set; }
        public float? Hacc { get; set; }

        [JsonProperty("averageGPSCNO")]
        public AverageGpsCno AverageGpsCno { get; set; }
    }

    public class AverageGpsCno
    {
        /// <summary>
        /// The two keys differ in case, CNOover versus CNOOver, and serialization writes each
        /// exactly as given.
        /// </summary>
        [JsonProperty("averageCNOoverMultipleHours")]
        public int AverageCnoOverMultipleHours { get; set; }
        public int HoursInSample { get; set; }

        [JsonProperty("averageCNOOverLastHour")]
        public int AverageCnoOverLastHour { get; set; }
        public int SamplesInLastHour { get; set; }
    }
}
