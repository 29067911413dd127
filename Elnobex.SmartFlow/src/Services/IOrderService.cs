/*
 * Contract for fetching orders by filter, consignment reference or container id, and for updating
 * or completing them; every call is asynchronous. The aliases fix which filter type and which Task
 * these names mean in this file.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using ConsignmentRequestsFilter = Elnobex.Mobile.Communication.RequestObjects.ConsignmentRequestsFilter;
using Task = System.Threading.Tasks.Task;

namespace Elnobex.SmartFlow.Services
{
    public interface IOrderService
    {
        Task<IEnumerable<Order>> GetOrdersAsync(ConsignmentRequestsFilter filter);
        Task<Order> GetOrderByConsignmentReferenceAsync(string consignmentReference);
        Task<Order> GetOrderForContainerIdAsync(string containerId);
        /// <summary>
        /// Takes the same CompleteOrder type that CompleteOrderAsync takes.
        /// </summary>
        Task UpdateOrderStatusAsync(CompleteOrder order);
        Task CompleteOrderAsync(CompleteOrder order);
        Task UpdateOrderAsync(UpdateOrder order);
    }
}
