/*
 * Turns server consignments into `Order` objects for the mobile UI. It drops consignments whose
 * status is missing, does not parse as an `OrderStatus` name, or is Cancelled or Completed, unless
 * `ignoreStatus` is set. The list overload calls the single overload for each consignment, then
 * logs and skips any consignment that throws, so one bad record does not stop the rest. `GetOrder`
 * builds the order header first, then adds contact numbers, then containers with their items. Each
 * container's restriction flag and status are derived only after its items are filled in. Each
 * item reason code gets its description from the local Couchbase `ReasonCode` records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Elnobex.SmartFlow.Data.SmartFlow;
using Consignment = Elnobex.Mobile.Communication.ResponseObjects.Consignment;

namespace Elnobex.SmartFlow.Data.Mappers
{
    /// <summary>
    /// Class to be used to map consignment details to <see cref="Order"/> details.
    /// </summary>
    public class ConsignmentMapper : IConsignmentMapper
    {
        /// <summary>
        /// Used only by the list overload, to record a consignment that threw while being mapped.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Queried in `MapToItemClauses` for the local descriptions of reason codes.
        /// </summary>
        private readonly ICouchbaseDataService _couchbaseDataService;

        public ConsignmentMapper(ILogger logger, ICouchbaseDataService couchbaseDataService)
        {
            _logger = logger;
            _couchbaseDataService = couchbaseDataService;
        }

        /// <summary>
        /// Maps a collection of consignments to Order.
        /// Excludes Cancelled and Completed consignments.
        /// </summary>
        /// <param name="consignmentList">Consignment list to map into <see cref="Order"/>.</param>
        /// <param name="ignoreStatus">Parameter used to ignore the status, so cancelled/completed will be available.</param>
        /// <returns>The validated collection of <see cref="Order"/>.</returns>
        public IEnumerable<Order> Map(IEnumerable<Consignment>  consignmentList, bool ignoreStatus = false)
        {
            var orderList = new List<Order>();

            // A consignment missing `Destination`, `Contact`, `Address`, `Source`, `Containers` or
            // item `Restrictions` throws while being mapped, and the catch below absorbs it.
            foreach (var consignment in consignmentList)
            {
                try
                {
                    if (consignment.Status == null)
                    {
                        continue;
                    }

                    var order = Map(consignment, ignoreStatus);
                    // Null means the status was filtered out or did not parse; such consignments
                    // are dropped silently, without logging.
                    if (order == null)
                    {
                        continue;
                    }

                    orderList.Add(order);
                }
                catch (Exception exception)
                {
                    // The exception is not rethrown, so the caller gets a shorter list and cannot
                    // tell which consignments failed.
                    _logger.LogException(LogLevel.Error, exception);
                }
            }

            return orderList;
        }

        /// <summary>
        /// Maps a consignment to Order.
        /// Only the relevant details form the consignment object are mapped to be consumed by the UI in the mobile.
        /// </summary>
        /// <param name="consignment">Consignment to map into <see cref="Order"/>.</param>
        /// <param name="ignoreStatus">Parameter used to ignore the status, so cancelled/completed will be available.</param>
        /// <returns>The validated <see cref="Order"/>.</returns>
        public Order Map(Consignment consignment, bool ignoreStatus = false)
        {
            // Consignments with no Status are ignored for customer pinboard use.
            if (consignment.Status == null)
            {
                return null;
            }

            // Null here covers both a filtered Cancelled or Completed status and text that is not
            // an `OrderStatus` name.
            var orderStatus = GetOrderStatus(consignment.Status, ignoreStatus);
            if (orderStatus == null)
            {
                return null;
            }

            return GetOrder(consignment, orderStatus.Value);
        }

        private static OrderStatus? GetOrderStatus(string status, bool ignoreStatus = false)
        {
            // Only want to assume cancelled & completed statuses if not ignoring current status.
            if (!ignoreStatus)
            {
                // The comparison is ordinal and case-sensitive against the enum member names, so
                // "Cancelled" is filtered here and "cancelled" is not.
                if (status.Equals(OrderStatus.Cancelled.ToString()) || status.Equals(OrderStatus.Completed.ToString()))
                {
                    return null;
                }
            }
          
            // `Enum.TryParse` without ignoreCase is also case-sensitive, so "cancelled" fails to
            // parse and the consignment is still dropped; numeric text also parses.
            if (Enum.TryParse(status, out OrderStatus orderStatus))
            {
                return orderStatus;
            }

            return null;
        }

        private Order GetOrder(Consignment consignment, OrderStatus orderStatus)
        {
            // The header goes first because `DetermineContainerStatus` reads `order.Status` for
            // every container.
            var order = MapToOrder(consignment, orderStatus);

            foreach (var phone in consignment.Destination.Contact.Phone)
            {
                order.ContactNumbers.Add(MapToContactNumber(phone));
            }

            foreach (var container in consignment.Containers)
            {
                var orderContainer = MapToContainer(container);

                foreach (var item in container.Items)
                {
                    orderContainer.Items.Add(MapToItem(item));
                }

                // True if at least one item is age-restricted; a container with no items is not
                // restricted.
                orderContainer.Restricted = orderContainer.Items.Any(x => x.Restricted);
                // This overwrites the Ready status that `MapToContainer` set.
                orderContainer.Status = DetermineContainerStatus(order, orderContainer);

                order.Containers.Add(orderContainer);
            }

            return order;
        }

        private static Order MapToOrder(Consignment consignment, OrderStatus orderStatus)
        {
            // When there is no planned window, `PlannedStartDate` falls back to
            // `DateTime.MinValue` and the offset falls back to 0.
            var order = new Order
            {
                Number = consignment.ConsignmentReference,
                CustomerName = consignment.Destination.Contact.FullName,
                AddressLine1 = consignment.Destination.Address.Line1,
                AddressLine2 = consignment.Destination.Address.Line2,
                AddressLine3 = consignment.Destination.Address.Line3,
                County = consignment.Destination.Address.County,
                PostCode = consignment.Destination.Address.PostCode,
                Country = consignment.Destination.Address.Country,
                PlannedStartDate = consignment?.PlannedTime?.Window?.StartDateTimeInUtc ?? DateTime.MinValue,
                CollectionWindow = BuildCollectionWindow(consignment),
                Requested = BuildRequestedDateTime(consignment, orderStatus),
                CollectionDateTimeOffsetInMinutes = consignment.PlannedTime?.Window?.StartDateTimeOffsetInMinutes ?? default,
                Status = orderStatus,
                SourceId = consignment.Source.Id
            };

            return order;
        }

        // Container Status is only relevant to restricted items for consignments that have been assigned.
        private static ContainerStatus DetermineContainerStatus(Order order, Container container)
        {
            // Ready is kept for every order status other than CollectionReady.
            var containerStatus = ContainerStatus.Ready;

            // This status is the only time we know which containers require age checks. We only apply these at remote locations after they have been assigned.
            if (order.Status == OrderStatus.CollectionReady)
            {
                // For example, a CollectionReady order whose container has claused items gives
                // NeedsAgeCheck; in any other status that container stays Ready.
                containerStatus = container.HasClausedItems == false ? ContainerStatus.Ready : ContainerStatus.NeedsAgeCheck;
            }

            return containerStatus;
        }

        private static string BuildCollectionWindow(Consignment consignment)
        {
            // Without a window the UI gets an empty string rather than a time range.
            if (consignment?.PlannedTime?.Window == null)
            {
                return string.Empty;
            }

            // Both ends are converted to device local time and only hours and minutes are kept.
            // For example, a window of 08:00–09:00 UTC on a device at UTC+1 gives "09:00 - 10:00".
            var collectionFrom = consignment.PlannedTime.Window.StartDateTimeInUtc.ToLocalTime();
            var collectionTo = consignment.PlannedTime.Window.EndDateTimeInUtc.ToLocalTime();

            return $"{collectionFrom:HH:mm} - {collectionTo:HH:mm}";
        }

        private static string BuildRequestedDateTime(Consignment consignment, OrderStatus orderStatus)
        {
            // Only the two collection-request statuses show a requested time; every other status
            // shows `Strings.NA`.
            if (orderStatus != OrderStatus.CollectionRequest && orderStatus != OrderStatus.CollectionRequestEscalated)
            {
                return Strings.NA;
            }

            var requestedDateTimeFromUtc = consignment?.CollectionRequestDateTimeUtc.ToLocalTime();

            // The "ddd HH:mm" format gives the current culture's abbreviated day name, for example
            // "Tue 14:30".
            return $"{requestedDateTimeFromUtc:ddd HH:mm}";
        }

        private static ContactNumber MapToContactNumber(Mobile.Communication.ResponseObjects.Phone phone)
        {
            return new ContactNumber
            {
                Number = phone.Number,
                Type = phone.Type
            };
        }

        private static Container MapToContainer(Mobile.Communication.ResponseObjects.Container container)
        {
            return new Container
            {
                Name = container.ContainerId,
                ContainerType = container.Type,
                ParentContainerId = container.ParentContainerId,
                Status = ContainerStatus.Ready
            };
        }

        private Item MapToItem(Mobile.Communication.ResponseObjects.Item item)
        {
            var newItem = new Item
            {
                ItemCode = item.ItemCode,
                ItemBarcode = item.ItemBarcode,
                Description = item.Description,
                PlannedQuantity = item.PlannedQuantity,
                OrderedQuantity = item.OrderedQuantity,
                Restricted = item.Restrictions.AgeRestricted
            };

            // Clauses are attached after the item is built, because they depend on a lookup in the
            // store.
            MapToItemClauses(item, newItem);

            return newItem;
        }

        private void MapToItemClauses(Mobile.Communication.ResponseObjects.Item item, Item newItem)
        {
            // A null or empty `ReasonCodes` leaves the item's `Clauses` untouched.
            if (item.ReasonCodes == null || item.ReasonCodes.Count == 0)
            {
                return;
            }

            foreach (var reasonCode in item.ReasonCodes)
            {
                // The store is read again for every reason code, and the first record with the
                // same code wins. If no record matches, `Description` is null but the clause is
                // still added.
                var localReasonCode = _couchbaseDataService.GetAll<ReasonCode>().FirstOrDefault(x => x.Code == reasonCode.Code);

                var clause = new ItemClause
                {
                    ClauseCode = new ReasonCode
                    {
                        Code = reasonCode.Code,
                        Description = localReasonCode?.Description
                    },
                    Quantity = reasonCode.Quantity
                };

                // A code repeated in `ReasonCodes` produces one clause per occurrence.
                newItem.Clauses.Add(clause);
            }
        }
    }
}
