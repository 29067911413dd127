/*
 * Builds the outgoing request for an order, an UpdateOrder from picking or a CompleteOrder from
 * collection, each using flow timing results keyed by string.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Workflow.Metrics;
using Elnobex.SmartFlow.Data.ClickAndCollect;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public interface IOrderMapper
    {
        UpdateOrder MapFromPicking(Order order, Dictionary<string, FlowTimingResult> timings);
        
        CompleteOrder MapFromCollection(Order order, Dictionary<string, FlowTimingResult> timings);
    }  
}
