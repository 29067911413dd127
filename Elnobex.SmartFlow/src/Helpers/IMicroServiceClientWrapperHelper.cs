/*
 * Declares one awaitable call that is handed an HttpResponseMessage to process after a service
 * request.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IMicroServiceClientWrapperHelper
    {
        Task ChangeStatusToOkIfCompleteConsignmentIsAlreadyCompletedAsync(HttpResponseMessage response);
    }
}
