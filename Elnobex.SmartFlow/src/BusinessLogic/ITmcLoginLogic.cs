/*
 * Contract for journey logon logic: logging on to an unplanned journey, and refreshing the
 * journeys available, each reporting success as a bool.
 */
using System.Threading.Tasks;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Communications.TmcService.DataConverter;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public interface ITmcLoginLogic
    {
        /// <summary>
        /// The full name separates the app's journey type from the Journey type in the imported
        /// response objects namespace.
        /// </summary>
        Task<bool> LogonToUnplannedJourneyAsync(Elnobex.SmartFlow.Data.SmartFlow.Journey journey);
        Task<bool> RefreshAvailableJourneysAsync();
    }
}
