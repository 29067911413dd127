/*
 * Device reference made of an ID string under the key ID and a clause code version string.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class JourneyDevice
    {
        [JsonProperty("ID")]
        public string Id { get; set; }

        public string ClauseCodeVersion { get; set; }
    }
}
