/*
 * Fetches today's orders and the reason codes from remote services and replaces the locally stored
 * copies of each with the new results. Both download methods follow the same order: fetch first,
 * then purge every stored item of that type, then save the fetched items one by one, so a failing
 * request leaves the existing local data in place. An ApiException gets a title from Strings and
 * is rethrown for the caller to handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Services;
using Elnobex.SmartFlow.Communications.MicroService;
using ReasonCode = Elnobex.SmartFlow.Data.ClickAndCollect.ReasonCode;

namespace Elnobex.SmartFlow.Helpers
{
    public class MupDataDownloader : IMupDataDownloader
    {
        private readonly ISmartflowApp _app;
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly IReasonCodeService _reasonCodeService;
        private readonly IOrderService _orderService;
        private readonly ILogger _logger;

        private const string ReasonCodeType = "clickandcollect";

        public MupDataDownloader(
            ISmartflowApp app, 
            ICouchbaseDataService couchbaseDataService, 
            IReasonCodeService reasonCodeService,
            IOrderService orderService,
            ILogger logger)
        {
            _app = app;
            _couchbaseDataService = couchbaseDataService;
            _reasonCodeService = reasonCodeService;
            _orderService = orderService;
            _logger = logger;
        }

        public async Task DownloadOrdersAsync(CancellationToken cancellationToken)
        {
            try
            {
                var eventId = _logger.StartTimedEvent();

                // The cast makes the call use the IEnumerable<string> overload of Join, so site
                // ids "12" and "40" become the single value "12,40".
                var siteIds = string.Join(",", (IEnumerable<string>)_app.MicroServiceUserSession.SiteIds);
                // FromDate and ToDate span the whole current local day, from midnight to one tick
                // before the next midnight (23:59:59.9999999).
                var filter = new ConsignmentRequestsFilter
                {
                    FromDate = DateTime.Today.Date,
                    ToDate = DateTime.Today.AddDays(1).AddTicks(-1),
                    SiteId = siteIds,
                    Status = "New,CollectionRequest,CollectionRequestEscalated,PickingStarted,CollectionReady",
                    SortColumn = "PriorityStatus",
                    SortOrder = "asc"
                };

                var orders = await _orderService.GetOrdersAsync(filter);
                var ordersAsList = orders.ToList();
                // Cancellation is checked only after the fetch has finished and before the purge;
                // a cancelled call returns without changing stored orders, and the fetch itself
                // never sees the token.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Purging before saving means orders that are missing from today's query results
                // are removed from local storage.
                _couchbaseDataService.PurgeAll<Order>();

                foreach (var order in ordersAsList)
                {
                    _couchbaseDataService.Save(order);
                }

                var messageProperties = new Dictionary<string, object>
                {
                    { "Method", "MupDataDownloader.DownloadOrdersAsync" },
                    { "EventName", "FetchAndSave" }
                };
                // Reached only when all orders were saved; the cancellation return and the
                // exception path leave the timed event from the start of the method uncompleted.
                _logger.CompleteTimedEvent(eventId, "Process", messageProperties);
            }
            catch (ApiException apiException)
            {
                apiException.Title = Strings.TitleErrorFetchingOrders;
                // A bare throw keeps the original stack trace, and exception types other than
                // ApiException pass through without a title.
                throw;
            }
        }

        public async Task DownloadReasonCodesAsync()
        {
            try
            {
                var reasonCodes = await _reasonCodeService.GetReasonCodesAsync(ReasonCodeType);
                // No cancellation check applies here, and the purge runs only after the request
                // has returned.
                _couchbaseDataService.PurgeAll<ReasonCode>();
                foreach (var reasonCode in reasonCodes)
                {
                    _couchbaseDataService.Save(reasonCode);
                }
            }
            catch (ApiException apiException)
            {
                apiException.Title = Strings.TitleErrorFetchingReasonCodes;
                throw;
            }
        }
    }
}
