/*
 * Driver reference in a journey logon body. Its id is sent under the exact key "ID".
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class Driver
    {
        [JsonProperty("ID")]
        public string Id { get; set; }
    }
}
