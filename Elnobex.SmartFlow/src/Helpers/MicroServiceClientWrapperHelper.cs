/*
 * Rewrites a failed HTTP response to status OK when its JSON body is an array of errors whose
 * first Field says something "is already completed". The response is changed in place.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Communications.MicroService;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Helpers
{
    public class MicroServiceClientWrapperHelper : IMicroServiceClientWrapperHelper
    {
        public async Task ChangeStatusToOkIfCompleteConsignmentIsAlreadyCompletedAsync(HttpResponseMessage response)
        {
            if (response.Content == null)
                return;

            var result = await response.Content.ReadAsStringAsync();

            ResponseError itemToAdd = null;
            // Lower-cased "type" and "field" are checked first so that bodies unlikely to be an
            // error array are not parsed. A body that fails to parse leaves the status unchanged.
            if (!string.IsNullOrEmpty(result) && result.ToLowerInvariant().Contains("type") && result.ToLowerInvariant().Contains("field"))
            {
                try
                {
                    var errors = JsonConvert.DeserializeObject<ResponseError[]>(result);
                    itemToAdd = errors?.FirstOrDefault();
                }
                catch (JsonException)
                {
                    return;
                }
            }

            // Only the first error is examined, and the phrase match is case-sensitive.
            if (itemToAdd?.Field != null && itemToAdd.Field.Contains("is already completed"))
                response.StatusCode = HttpStatusCode.OK;
        }
    }
}
