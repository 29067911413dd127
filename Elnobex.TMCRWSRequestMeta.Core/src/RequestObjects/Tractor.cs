/*
 * Tractor reference holding one ID string under the JSON key ID.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class Tractor
    {
        [JsonProperty("ID")]
        public string Id { get; set; }
    }
}
