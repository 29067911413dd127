/*
 * Fetches consignments from the micro service client and turns them into Order objects through the
 * consignment mapper; the update and completion methods pass the caller's request object to the
 * matching client call and finish when that call's task completes. No state is kept beyond the two
 * injected dependencies, so the methods can be called in any order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.Mappers;
using ConsignmentRequestsFilter = Elnobex.Mobile.Communication.RequestObjects.ConsignmentRequestsFilter;
using Task = System.Threading.Tasks.Task;

namespace Elnobex.SmartFlow.Services
{
    public class OrderService : IOrderService
    {
        private readonly IMicroServiceClient _microServiceClient;
        private readonly IConsignmentMapper _consignmentMapper;

        public OrderService(IMicroServiceClient microServiceClient, IConsignmentMapper consignmentMapper)
        {
            _microServiceClient = microServiceClient;
            _consignmentMapper = consignmentMapper;
        }

        /// <summary>
        /// The whole Consignments collection goes to the mapper in one call, so the returned
        /// sequence is whatever the mapper builds from that list.
        /// </summary>
        public async Task<IEnumerable<Order>> GetOrdersAsync(ConsignmentRequestsFilter filter)
        {
            ConsignmentList consignmentList = await _microServiceClient.GetConsignmentsAsync(filter);

            // Lists are mapped with false and single orders with true; the flag's meaning is
            // defined by the mapper.
            return _consignmentMapper.Map(consignmentList.Consignments, false);
        }

        public async Task<Order> GetOrderByConsignmentReferenceAsync(string consignmentReference)
        {
            Consignment consignment = await _microServiceClient.GetConsignmentByConsignmentReferenceAsync(consignmentReference);

            // A missing consignment is returned as null rather than thrown.
            if(consignment == null)
            {
                return null;
            }

            return _consignmentMapper.Map(consignment, true);
        }

        /// <summary>
        /// Works like the consignment-reference lookup but queries by container id, and also
        /// returns null when the client finds no consignment.
        /// </summary>
        public async Task<Order> GetOrderForContainerIdAsync(string containerId)
        {
            Consignment consignment = await _microServiceClient.GetConsignmentForContainerIdAsync(containerId);

            if (consignment == null)
            {
                return null;
            }

            return _consignmentMapper.Map(consignment, true);
        }

        /// <summary>
        /// Takes the same CompleteOrder type as CompleteOrderAsync but calls the status-update
        /// endpoint, so the method the caller picks decides which server operation runs.
        /// </summary>
        public async Task UpdateOrderStatusAsync(CompleteOrder order)
        {
            await _microServiceClient.UpdateConsignmentStatusAsync(order);
        }

        public async Task CompleteOrderAsync(CompleteOrder order)
        {
            await _microServiceClient.CompleteConsignmentAsync(order);
        }

        /// <summary>
        /// Any exception from the client call reaches the caller, as in every method here, since
        /// none of them catches.
        /// </summary>
        public async Task UpdateOrderAsync(UpdateOrder order)
        {
            await _microServiceClient.UpdateConsignmentAsync(order);
        }
    }
}
