/*
 * Internal JourneyActivateBody variant that adds a departure time and a device departure time,
 * under the keys atd and deviceATD.
 */
using System;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    internal class JourneyActivateOnDepartureOfFirstSiteVisit : JourneyActivateBody
    {
        [JsonProperty("atd")]
        public DateTime AtdUtc { get; set; }

        [JsonProperty("deviceATD")]
        public DateTime DeviceAtdUtc { get; set; }
    }
}
