/*
 * Turns a request body into compact JSON text. Property names come from
 * JsonPropertyOrCamelCaseContractResolver, and DateTime values use Microsoft's
 * "/Date(milliseconds)/" form instead of ISO 8601.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Helpers
{
    public class Serializer
    {
        public string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(
                obj,
                Formatting.None,
                new JsonSerializerSettings
                {
                    ContractResolver = new JsonPropertyOrCamelCaseContractResolver(),
                    DateFormatHandling = DateFormatHandling.MicrosoftDateFormat
                });
        }
    }
}
