/*
 * Maps micro service consignments to orders, one at a time or as a sequence; ignoreStatus defaults
 * to false in both overloads.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.SmartFlow.Data.ClickAndCollect;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public interface IConsignmentMapper
    {
        IEnumerable<Order> Map(IEnumerable<Consignment> consignmentList, bool ignoreStatus = false);
        Order Map(Consignment consignment, bool ignoreStatus = false);
    }
}
