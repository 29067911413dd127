/*
 * Device reference holding only an ID string, under the JSON key ID.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class JourneyActivateDevice
    {
        [JsonProperty("ID")]
        public string Id { get; set; }
    }
}
