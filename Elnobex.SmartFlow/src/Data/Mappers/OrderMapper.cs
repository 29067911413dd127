/*
 * Turns an order and its step timings into the requests sent when an order is completed at
 * collection or made ready after picking. Both public methods share the container, item and reason
 * code builders; the picking path reports every item with an actual quantity of zero, while the
 * collection path reports each item's unclaused quantity. Each timing is converted to UTC and then
 * moved to the order's collection offset. Tasks that have a timing go out as task results, and
 * every timing whose name matches no task goes out as a plain step timing, so no timing entry is
 * sent in both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Workflow.Metrics;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using ReasonCode = Elnobex.Mobile.Communication.RequestObjects.ReasonCode;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public class OrderMapper : IOrderMapper
    {
        /// <summary>
        /// The completion time is the current UTC time shown at the order's offset: at 10:00 UTC
        /// with an offset of 60 minutes it becomes 11:00+01:00.
        /// </summary>
        public CompleteOrder MapFromCollection(Order order, Dictionary<string, FlowTimingResult> timings)
            => new CompleteOrder
               {
                   ConsignmentReference = order.Number,
                   Status = "Completed",
                   CompletedDateTime = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromMinutes(order.CollectionDateTimeOffsetInMinutes)),
                   Signatory = order.Signatory,
                   Signature = order.Signature,
                   Containers = GetContainers(order.Containers, false),
                   Tasks = GetTasks(order.Tasks, timings, order.CollectionDateTimeOffsetInMinutes),
                   StepTimings = GetStepTimings(timings, order.Tasks, order.CollectionDateTimeOffsetInMinutes),
                   AssignedToUser = order.AssignedToUser
               };

        /// <summary>
        /// Marks the order collection-ready with its containers and step timings; tasks, signatures
        /// and a completion time are not part of this request.
        /// </summary>
        public UpdateOrder MapFromPicking(Order order, Dictionary<string, FlowTimingResult> timings)
            => new UpdateOrder
               {
                   ConsignmentReference = order.Number,
                   Status = "CollectionReady",
                   Containers = GetContainers(order.Containers, true),
                   StepTimings = GetStepTimings(timings, order.Tasks, order.CollectionDateTimeOffsetInMinutes)
               };
        
        /// <summary>
        /// Each container's Name is sent as its container id; the picking flag is passed down to
        /// control the item quantities.
        /// </summary>
        private List<ContainerEntity> GetContainers(IEnumerable<Container> containers, bool picking) =>
            containers.Select(container => new ContainerEntity
                                           {
                                               ContainerId = container.Name,
                                               Type = container.ContainerType,
                                               Items = GetItems(container.Items, picking)
                                           }).ToList();

        /// <summary>
        /// When picking, ActualQuantity is always 0; otherwise it is the item's unclaused quantity.
        /// Each item's clauses are sent as its reason codes.
        /// </summary>
        private List<ItemEntity> GetItems(IEnumerable<Item> items, bool picking) =>
            items.Select(item => new ItemEntity
                                 {
                                     ItemCode = item.ItemCode,
                                     Description = item.Description,
                                     ActualQuantity = picking ? 0 : item.UnclausedQuantity,
                                     ReasonCodes = GetReasonCodes(item.Clauses)
                                 }).ToList();

        /// <summary>
        /// Each clause becomes one reason code with the clause code's Code and the clause quantity;
        /// a clause whose ClauseCode is null would throw here.
        /// </summary>
        private List<ReasonCode> GetReasonCodes(IEnumerable<ItemClause> clauses) =>
            clauses.Select(clause => new ReasonCode
                                     {
                                         Code = clause.ClauseCode.Code,
                                         Quantity = clause.Quantity
                                     }).ToList();

        /// <summary>
        /// Only tasks whose name is a key in timings are kept, which also keeps the timings indexer
        /// from throwing KeyNotFoundException. Each start and end is converted with
        /// ToUniversalTime, which treats an Unspecified DateTime as local time, and then moved to
        /// the collection offset.
        /// </summary>
        private List<TaskResultEntity> GetTasks(
            IEnumerable<TaskResult> tasks,
            Dictionary<string, FlowTimingResult> timings,
            int collectionDateTimeOffsetInMinutes) =>
            tasks.Where(x => timings.ContainsKey(x.TaskName))
                 .Select(task => new TaskResultEntity
                                 {
                                     TaskName = task.TaskName,
                                     Passed = task.Passed,
                                     Signatory = task.Signatory,
                                     Signature = task.Signature,
                                     Start = new DateTimeOffset(timings[task.TaskName].Start.ToUniversalTime()).ToOffset(TimeSpan.FromMinutes(collectionDateTimeOffsetInMinutes)),
                                     End = new DateTimeOffset(timings[task.TaskName].End.ToUniversalTime()).ToOffset(TimeSpan.FromMinutes(collectionDateTimeOffsetInMinutes))
                                 }).ToList();
        
        /// <summary>
        /// Steps named after an order task are dropped, because those times already go out with the
        /// task results. With timings Scan and IdCheck and one task IdCheck, only Scan is kept
        /// here; with no tasks, every timing is kept. Start and end get the same UTC-then-offset
        /// conversion used for tasks.
        /// </summary>
        private List<Timing> GetStepTimings(
            Dictionary<string, FlowTimingResult> timings,
            IList<TaskResult> orderTasks,
            int collectionDateTimeOffsetInMinutes)
            => timings.Select(timing => new Timing
                                        {
                                            StepName = timing.Key,
                                            StepTimes = new TimeWindow
                                                        {
                                                            Start = new DateTimeOffset(timing.Value.Start.ToUniversalTime()).ToOffset(TimeSpan.FromMinutes(collectionDateTimeOffsetInMinutes)),
                                                            End = new DateTimeOffset(timing.Value.End.ToUniversalTime()).ToOffset(TimeSpan.FromMinutes(collectionDateTimeOffsetInMinutes))
                                                        }
                                        }).Where(x => orderTasks.All(y => y.TaskName != x.StepName) || !orderTasks.Any()).ToList();
    }
}
