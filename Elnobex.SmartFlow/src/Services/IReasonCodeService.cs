/*
 * Contract for fetching reason codes asynchronously, filtered by a reason code type string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Data.ClickAndCollect;

namespace Elnobex.SmartFlow.Services
{
    public interface IReasonCodeService
    {
        Task<IEnumerable<ReasonCode>> GetReasonCodesAsync(string reasonCodeType);
    }
}
