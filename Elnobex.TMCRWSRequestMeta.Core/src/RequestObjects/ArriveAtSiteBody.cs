/*
 * Request body for arriving at a site, holding the device, two arrival timestamps, a barcode
 * reference string and an optional position.
 */
using System;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class ArriveAtSiteBody
    {
        public JourneyDevice Device { get; set; }

        public DateTime Ata { get; set; }

        /// <summary>
        /// The attribute names the JSON key explicitly as deviceATA, matching the other bodies that
        /// carry device times.
        /// </summary>
        [JsonProperty("deviceATA")]
        public DateTime DeviceAta { get; set; }

        public string BarcodeNoReadRef { get; set; }

        /// <summary>
        /// Nullable, so an absent position stays null and is not mistaken for a real coordinate of
        /// 0.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
