/*
 * Runs the order actions of the click-and-collect workflow: most public Trigger methods work on
 * the shared OrderFlowData (order, current container, signature results), change the order, save
 * it to the local Couchbase store, and on failure log the error, show an OK alert and return false
 * instead of throwing. Starting picking or collection first sends the new status to the order
 * service, and only when that succeeds records PreviousOrderStatus, sets the new status and
 * assigned user, and saves locally. Cancelling later reverts to that PreviousOrderStatus, so a
 * start must have run first for the revert to mean anything. An incoming order notification
 * fetches the order by consignment reference, checks its status, replaces the local copy and
 * pushes a new order workflow. The Evaluation methods answer workflow branch questions from the
 * order's status or its restricted containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.Metrics;
using Elnobex.SmartFlow.Application;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Elnobex.SmartFlow.Data.Mappers;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Notifications;
using Elnobex.SmartFlow.Services;
using Elnobex.SmartFlow.Workflows;
using Newtonsoft.Json;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Localisation;
using ReasonCode = Elnobex.SmartFlow.Data.ClickAndCollect.ReasonCode;

namespace Elnobex.SmartFlow.BusinessLogic
{
    /// <summary>
    /// Holds no order state of its own beyond OrderFlowData; everything else is read from or
    /// written to the App session, the current workflow and the Couchbase store.
    /// </summary>
    public class OrderLogic : BaseLogic, IOrderNotificationProcessor
    {
        /// <summary>
        /// Resolved by the field initialiser, which runs before the constructor body; only the
        /// log-off action uses it, to remove the stored tokens.
        /// </summary>
        private readonly ISecureStorageWrapper _secureStorageWrapper = IoC.ServiceLocator.Resolve<ISecureStorageWrapper>();
        private readonly IOrderService _orderService;
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly IOrderMapper _orderMapper;
        private readonly ISmartFlowInactivityService _smartFlowInactivityService;
        private readonly IPlatformNotificationService _platformNotificationService;

        /// <summary>
        /// Captures the session's OrderFlowData object when this instance is built; if the session
        /// later gets a new OrderFlowData, this property keeps pointing at the old one unless it is
        /// set again.
        /// </summary>
        public OrderFlowData OrderFlowData { get; set; }

        public OrderLogic(ICouchbaseDataService couchbaseDataService, IPlatformNotificationService platformNotificationService, BaseLogicParameters parameters) : base(parameters)
        {
            // With no session, the null-conditional leaves OrderFlowData null, and methods that
            // dereference it throw inside their try blocks and end in an alert.
            OrderFlowData = App.MicroServiceUserSession?.OrderFlowData;
            _orderService = IoC.ServiceLocator.Resolve<IOrderService>();
            _couchbaseDataService = couchbaseDataService;
            _orderMapper = IoC.ServiceLocator.Resolve<IOrderMapper>();
            _smartFlowInactivityService = IoC.ServiceLocator.Resolve<ISmartFlowInactivityService>();
            _platformNotificationService = platformNotificationService;
        }

        /// <summary>
        /// Reverts the order to the status it had before this user started on it, first on the
        /// server and then in the local store; returns false when there is no order or either step
        /// fails.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerCancelOrderAsync()
        {
            var order = OrderFlowData?.Order;

            if (order == null)
            {
                // No order means nothing to cancel, so this returns false without showing an
                // alert.
                return false;
            }

            // Example: an order that was New when picking started has PreviousOrderStatus New, so
            // the request reports New back to the service.
            var newOrderStatus = order.PreviousOrderStatus;
            var request = new CompleteOrder { ConsignmentReference = order.Number, Status = newOrderStatus.ToString() };

            try
            {
                await _orderService.UpdateOrderStatusAsync(request);
            }
            catch (OrderStatusException e)
            {
                // A status conflict from the service is only logged at Info and does not stop the
                // method, so the local revert below still runs.
                Logger.LogException(LogLevel.Info, e);
            }
            catch (NoConnectionException e)
            {
                // This catch must stay above catch (Exception) so that a lost connection shows the
                // network message and not the generic one.
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorCancellingOrderFlow, Strings.ErrorNoNetworkConnectivity);
                return false;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                // Service errors carry a message meant for the user and are shown as they are; any
                // other exception gets the generic cancel message.
                string message = (e is ApiException) ? e.Message : Strings.ErrorFailedToCancelTheOrder;
                await AlertService.DisplayOKAlert(Strings.TitleErrorCancellingOrderFlow, message);
                return false;
            }

            try
            {
                // This check reads the status before the assignment below overwrites it;
                // containers are set back to Ready only when cancelling during picking.
                if (order.Status == OrderStatus.PickingStarted)
                {
                    order.SetAllContainersToStatus(ContainerStatus.Ready);
                }

                order.Status = newOrderStatus;
                // Saved only after the service accepted the new status, or after it reported a
                // status conflict.
                _couchbaseDataService.Save(order);

            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                string message = (e is ApiException) ? e.Message : Strings.ErrorFailedToCancelTheOrder;
                await AlertService.DisplayOKAlert(Strings.TitleErrorCancellingOrderFlow, message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends an age-check TaskResult to the order's Tasks and saves the order. Passed is true
        /// unless AgeCheckFailed is exactly true, so null or false both count as passed. Each call
        /// appends another entry, with no check for an existing one.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerOrderAgeSignatureCaptureAsync()
        {
            try
            {
                // A null OrderFlowData or a missing signature result throws here and ends in the
                // age-check signature alert.
                var signatureResult = OrderFlowData.AgeCheckSignatureResult;

                var taskResult = new TaskResult
                {
                    Passed = OrderFlowData.Order.AgeCheckFailed != true,
                    Signatory = OrderFlowData.Order.AssignedToUser,
                    Signature = JsonConvert.SerializeObject(signatureResult.Signature),
                    TaskName = "Age Check"
                };

                OrderFlowData.Order.Tasks.Add(taskResult);

                _couchbaseDataService.Save(OrderFlowData.Order);

                return true;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                string message = (e is ApiException) ? e.Message : Strings.AgeCheckSignatureErrorMessage;
                await AlertService.DisplayOKAlert(Strings.AgeCheckSignatureErrorTitle, message);
                return false;
            }
        }

        /// <summary>
        /// Writes the acceptance signature onto the order itself; a repeat call replaces the
        /// Signatory and Signature from the previous one.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerOrderAcceptanceSignatureCaptureAsync()
        {
            try
            {
                var signatureResult = OrderFlowData.AcceptanceSignatureResult;

                // The printed name from the signature result becomes the order's Signatory.
                OrderFlowData.Order.Signatory = signatureResult.PrintedName;
                OrderFlowData.Order.Signature = JsonConvert.SerializeObject(signatureResult.Signature);

                _couchbaseDataService.Save(OrderFlowData.Order);

                return true;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                string message = (e is ApiException) ? e.Message : Strings.AcceptanceSignatureErrorMessage;
                await AlertService.DisplayOKAlert(Strings.AcceptanceSignatureErrorTitle, message);
                return false;
            }
        }

        /// <summary>
        /// Clauses every restricted item with the fixed restricted reason code, marks the age check
        /// as failed and saves. If that reason code is not in the store, the helper has already
        /// shown an alert and this returns true without clausing anything or setting
        /// AgeCheckFailed.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerOrderClauseRestrictedItemsAsync()
        {
            try
            {
                var reasonCode = await GetRestrictedReasonCodeAsync();
                if (reasonCode == null)
                {
                    return true;
                }

                // Flattens the items of all containers and keeps only those flagged Restricted.
                var restrictedItems = OrderFlowData.Order.Containers.SelectMany(x => x.Items).Where(x => x.Restricted);

                foreach (var item in restrictedItems)
                {
                    // Items that already hold a clause with this code are skipped. Example: if an
                    // item was clauses with the code on an earlier run, a second run leaves it
                    // alone, so repeating the action does not clause it twice.
                    var alreadyClausedItem = item.Clauses.FirstOrDefault(x => x.ClauseCode.Code == reasonCode.Code);

                    if (alreadyClausedItem == null)
                    {
                        item.ClauseRemainingQuantity(reasonCode);
                    }
                }

                // Setting this flag makes a later age-signature capture record Passed as false.
                OrderFlowData.Order.AgeCheckFailed = true;
                _couchbaseDataService.Save(OrderFlowData.Order);

                return true;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                string message = (e is ApiException) ? e.Message : Strings.FailedToClauseItem;
                await AlertService.DisplayOKAlert(Strings.FailedAgeErrorTitle, message);
                return false;
            }
        }

        /// <summary>
        /// Clears the pending item clause on the session's OrderFlowData directly, not on this
        /// instance's property, and always reports success.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerOrderItemAddRejectionAsync()
        {
            App.MicroServiceUserSession.OrderFlowData.CurrentItemClause = null;
            return await System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// Looks up the reason code whose Code equals the fixed key. When the store returns no
        /// match, or returns null so that the null-conditional yields null, it shows the
        /// missing-code alert and returns null; callers treat null as "skip".
        /// </summary>
        private async System.Threading.Tasks.Task<ReasonCode> GetRestrictedReasonCodeAsync()
        {
            const string reasonCodeKey = "RI";
            var reasonCode = _couchbaseDataService.GetAll<ReasonCode>()?.FirstOrDefault(x => x.Code == reasonCodeKey);

            if (reasonCode == null)
            {
                await AlertService.DisplayOKAlert(Strings.FailedAgeErrorTitle, string.Format(Strings.MissingReasonCode, reasonCodeKey));
            }

            return reasonCode;
        }

        /// <summary>
        /// Logs the user out locally: it clears the login flag and the session, so later reads of
        /// App.MicroServiceUserSession see null. It removes both stored tokens and stops the
        /// inactivity service only if it is running. It has no error handling and always returns a
        /// completed true result.
        /// </summary>
        public System.Threading.Tasks.Task<bool> TriggerClickAndCollectLogOffAsync()
        {
            App.IsLoggedIn = false;

            App.MicroServiceUserSession = null;

            _secureStorageWrapper.Remove("MicroServiceAccessToken");
            _secureStorageWrapper.Remove("MicroServiceRefreshToken");

            if(_smartFlowInactivityService.IsInactivityServiceEnabled)
            {
                _smartFlowInactivityService.StopInactivityService(true);
            }

            return System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// Marks the current container as Missing and saves the whole order, since the container is
        /// stored as part of the order document.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerContainerMissingAsync()
        {
            try
            {
                // The status is reset before Missing is set, so the container's earlier state does
                // not carry over.
                OrderFlowData.CurrentContainer.ResetStatus();
                OrderFlowData.CurrentContainer.Status = ContainerStatus.Missing;

                _couchbaseDataService.Save(OrderFlowData.Order);

                return true;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                string message = Strings.FailedToClauseMissingContainer;
                // The failure alert title is built from the container's name; if CurrentContainer
                // itself is null this line throws again from inside the catch.
                string title = OrderFlowData.CurrentContainer.Name;
                await AlertService.DisplayOKAlert(string.Format(Strings.FailedContainerActionsTitle, title), message);
                return false;
            }
        }

        /// <summary>
        /// Marks the current container Missing and clauses the remaining quantity of every item in
        /// it with the reason code whose Code is the fixed key. Unlike the restricted-items path,
        /// it does not skip items that already hold that clause.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerItemsMissingAsync()
        {
            try
            {
                const string reasonCodeKey = "MI";
                var reasonCode = _couchbaseDataService.GetAll<ReasonCode>()
                    ?.FirstOrDefault(x => x.Code == reasonCodeKey);

                OrderFlowData.CurrentContainer.ResetStatus();
                OrderFlowData.CurrentContainer.Status = ContainerStatus.Missing;
                foreach (var item in OrderFlowData.CurrentContainer.Items)
                {
                    item.ClauseRemainingQuantity(reasonCode);
                }

                _couchbaseDataService.Save(OrderFlowData.Order);

                return true;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                string message = (e is ApiException) ? e.Message : Strings.FailedToClauseMissingItems;
                string title = OrderFlowData.CurrentContainer.Name;
                await AlertService.DisplayOKAlert(string.Format(Strings.FailedContainerActionsTitle, title), message);
                return false;
            }
        }

        /// <summary>
        /// Clears the current container's status and saves the order; no other field changes.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerContainerResetAsync()
        {
            try
            {
                OrderFlowData.CurrentContainer.ResetStatus();
                _couchbaseDataService.Save(OrderFlowData.Order);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                string message = (e is ApiException) ? e.Message : Strings.FailedToResetContainer;
                string title = OrderFlowData.CurrentContainer.Name;
                await AlertService.DisplayOKAlert(string.Format(Strings.FailedContainerActionsTitle, title), message);
                return false;
            }
        }

        /// <summary>
        /// Starts picking. StartPickingAsync shows its own alert on failure, so a false result is
        /// returned here with no second alert.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerStartOrderAsync()
        {
            try
            {
                var result = await StartPickingAsync();
                if (result)
                {
                    // PreviousOrderStatus must be copied before Status is overwritten;
                    // TriggerCancelOrderAsync relies on it to revert.
                    OrderFlowData.Order.PreviousOrderStatus = OrderFlowData.Order.Status;
                    OrderFlowData.Order.Status = OrderStatus.PickingStarted;
                    // The order is assigned to the user held in the session, which is the same
                    // name sent to the service in StartPickingAsync.
                    OrderFlowData.Order.AssignedToUser = App.MicroServiceUserSession.Username;

                    _couchbaseDataService.Save(OrderFlowData.Order);

                    // Runs only after a successful start and save, and marks any click-and-collect
                    // notification for this order as actioned.
                    ActionNotificationForOrder(OrderFlowData.Order);
                }

                return result;
            }
            catch (ApiException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, e.Message);
                return false;
            }
            catch (NoConnectionException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorNoNetworkConnectivity);
                return false;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorUpdatingOrder);
                return false;
            }
        }

        /// <summary>
        /// Starts a collection with the same sequence as starting picking, but sets InProgress and
        /// does not touch notifications.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerStartCollectionAsync()
        {
            try
            {
                var result = await StartCollectionAsync();

                if (!result)
                {
                    return false;
                }

                // Copied before the overwrite so that a cancel can revert to it.
                OrderFlowData.Order.PreviousOrderStatus = OrderFlowData.Order.Status;
                OrderFlowData.Order.Status = OrderStatus.InProgress;
                OrderFlowData.Order.AssignedToUser = App.MicroServiceUserSession.Username;

                _couchbaseDataService.Save(OrderFlowData.Order);

                return true;
            }
            catch (ApiException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, e.Message);
                return false;
            }
            catch (NoConnectionException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorNoNetworkConnectivity);
                return false;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorUpdatingCollection);
                return false;
            }
        }

        /// <summary>
        /// Sends PickingStarted with the session user to the order service and returns true only if
        /// that call returns. Every exception is handled here with an alert, so callers get false
        /// and never an exception from the service call.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> StartPickingAsync()
        {
            var result = false;
            try
            {
                // The timed event is completed only on the success path; any exception skips the
                // CompleteTimedEvent call below.
                var eventId = Logger.StartTimedEvent();
                {
                    var payload = new CompleteOrder
                    {
                        ConsignmentReference = OrderFlowData.Order.Number,
                        Status = OrderStatus.PickingStarted.ToString(),
                        AssignedToUser = App.MicroServiceUserSession.Username
                    };
                    await _orderService.UpdateOrderStatusAsync(payload);

                    result = true;
                }
                Logger.CompleteTimedEvent(eventId, "Processing", new Dictionary<string, object> { { "Method", "StartPickingAsync" } });
            }
            catch (OrderStatusException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                // The exception carries the order's status as the service sees it, which picks the
                // message shown.
                await HandleUnavailableToPickAsync(e.OrderStatus);
            }
            catch (ApiException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, e.Message);
            }
            catch (NoConnectionException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorNoNetworkConnectivity);
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorUpdatingOrder);
            }

            return result;
        }

        /// <summary>
        /// Turns the status reported by the service into a message explaining why picking cannot
        /// start. Example: Cancelled shows the cancelled message, while a status not listed here,
        /// such as New, falls to the generic update error.
        /// </summary>
        private async System.Threading.Tasks.Task HandleUnavailableToPickAsync(OrderStatus orderStatus)
        {
            switch (orderStatus)
            {
                case OrderStatus.Cancelled:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorOrderHasBeenCancelled);
                    break;
                case OrderStatus.InProgress:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorCollectionInProgress);
                    break;
                case OrderStatus.CollectionReady:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorOrderIsReadyForCollection);
                    break;
                case OrderStatus.PickingStarted:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorCollectionAlreadyStarted);
                    break;
                case OrderStatus.Completed:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorOrderHasBeenCompleted);
                    break;
                default:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorUpdatingOrder);
                    break;
            }
        }

        /// <summary>
        /// Sends the picked order to the service. The mapper builds the request from the order and
        /// the current workflow's timings, and the fixed OrganisationId is set after mapping. The
        /// timings are removed from the workflow only once the update succeeds, so on failure they
        /// stay in place.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> CompletePickingAsync()
        {
            var result = false;
            try
            {
                var eventId = Logger.StartTimedEvent();
                var timings = new TimingCalculator().GetTimings(App.CurrentWorkflow);
                var request = _orderMapper.MapFromPicking(OrderFlowData.Order, timings);

                request.OrganisationId = "MIC001";

                await _orderService.UpdateOrderAsync(request);

                RemoveAllCompletedTimings(timings);
                Logger.CompleteTimedEvent(eventId, "Processing",
                    new Dictionary<string, object> { { "Method", "CompletePickingAsync" } });

                result = true;
            }
            catch (ApiException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, e.Message);
            }
            catch (NoConnectionException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorNoNetworkConnectivity);
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorUpdatingOrder);
            }

            return result;
        }

        /// <summary>
        /// For each timing key that was sent, removes the first workflow timing with that name.
        /// Only one metric per name is removed, so any duplicates with the same name stay.
        /// </summary>
        private void RemoveAllCompletedTimings(Dictionary<string, FlowTimingResult> timings)
        {
            foreach (var timing in timings)
            {
                var flowTimingMetric = App.CurrentWorkflow.Timings.FirstOrDefault(x => x.Name == timing.Key);
                if (flowTimingMetric != null)
                {
                    App.CurrentWorkflow.Timings.Remove(flowTimingMetric);
                }
            }
        }

        /// <summary>
        /// Sends InProgress with the session user to the order service. Its error handling mirrors
        /// StartPickingAsync, but status conflicts are reported through the collection messages.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> StartCollectionAsync()
        {
            var result = false;

            try
            {
                var eventId = Logger.StartTimedEvent();
                {
                    var payload = new CompleteOrder
                    {
                        ConsignmentReference = OrderFlowData.Order.Number,
                        Status = OrderStatus.InProgress.ToString(),
                        AssignedToUser = App.MicroServiceUserSession.Username
                    };

                    await _orderService.UpdateOrderStatusAsync(payload);

                    result = true;
                }
                Logger.CompleteTimedEvent(eventId, "Processing", new Dictionary<string, object> { { "Method", "StartCollectionAsync" } });
            }
            catch (OrderStatusException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await HandleUnavailableToCollectStatus(e.OrderStatus);
            }
            catch (ApiException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, e.Message);
            }
            catch (NoConnectionException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorNoNetworkConnectivity);
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorUpdatingCollection);
            }

            return result;
        }

        /// <summary>
        /// Maps the status reported by the service to a message explaining why collection cannot
        /// start. New and both collection-request statuses share the not-collected-yet message.
        /// CollectionReady is not listed, so it falls to the generic collection error.
        /// </summary>
        public async System.Threading.Tasks.Task HandleUnavailableToCollectStatus(OrderStatus orderStatus)
        {
            switch (orderStatus)
            {
                case OrderStatus.Cancelled:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorOrderHasBeenCancelled);
                    break;
                case OrderStatus.InProgress:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorCollectionInProgress);
                    break;
                case OrderStatus.New:
                case OrderStatus.CollectionRequest:
                case OrderStatus.CollectionRequestEscalated:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorOrderHasNotBeenCollectedYet);
                    break;
                case OrderStatus.PickingStarted:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorCollectionAlreadyStarted);
                    break;
                case OrderStatus.Completed:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorOrderHasBeenCompleted);
                    break;
                default:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingCollection, Strings.ErrorUpdatingCollection);
                    break;
            }
        }

        /// <summary>
        /// Checks the fetched order's own status before picking, with the same statuses and
        /// messages as HandleUnavailableToPickAsync. Any other status, such as New, passes without
        /// an alert.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ValidateOrderStatusOkForPicking(Order order)
        {
            switch (order.Status)
            {
                case OrderStatus.Cancelled:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorOrderHasBeenCancelled);
                    return false;
                case OrderStatus.InProgress:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorCollectionInProgress);
                    return false;
                case OrderStatus.CollectionReady:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorOrderIsReadyForCollection);
                    return false;
                case OrderStatus.PickingStarted:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorCollectionAlreadyStarted);
                    return false;
                case OrderStatus.Completed:
                    await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorOrderHasBeenCompleted);
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Completes picking on the service and, only then, sets CollectionReady locally and saves.
        /// CompletePickingAsync handles its own errors and alerts, so a false result returns here
        /// with no second alert.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerCompletePickingAsync()
        {
            try
            {
                var result = await CompletePickingAsync();

                if (!result)
                {
                    return false;
                }

                OrderFlowData.Order.Status = OrderStatus.CollectionReady;

                _couchbaseDataService.Save(OrderFlowData.Order);

                return true;
            }
            catch (ApiException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, e.Message);
            }
            catch (NoConnectionException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorNoNetworkConnectivity);
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorUpdatingOrder);
            }

            return false;
        }

        /// <summary>
        /// Completes the order. The status is set to Completed and saved before mapping, so the
        /// mapped request carries Completed. The local document is deleted only after
        /// CompleteOrderAsync returns; if any step throws, the delete is skipped and the saved copy
        /// stays with status Completed.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> TriggerCompleteOrderAsync()
        {
            try
            {
                var eventId = Logger.StartTimedEvent();

                OrderFlowData.Order.Status = OrderStatus.Completed;

                _couchbaseDataService.Save(OrderFlowData.Order);

                var timings = new TimingCalculator().GetTimings(App.CurrentWorkflow);
                var request = _orderMapper.MapFromCollection(OrderFlowData.Order, timings);

                request.OrganisationId = "MIC001";

                await _orderService.CompleteOrderAsync(request);

                // Removes the finished order from the local store by its document key.
                _couchbaseDataService.Delete(OrderFlowData.Order.Key);

                Logger.CompleteTimedEvent(eventId, "Processing", new Dictionary<string, object> { { "Method", "OrderLogic.TriggerCompleteOrderAsync" } });

                return true;
            }
            catch (ApiException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, e.Message);
            }
            catch (NoConnectionException e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorNoNetworkConnectivity);
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorUpdatingOrder);
            }

            return false;
        }

        /// <summary>
        /// Handles a notification for a consignment reference. It refuses while an order workflow
        /// is already current, fetches the order from the service, and stops with an alert if the
        /// order is not found or its status does not allow picking. Otherwise it replaces the local
        /// copy, creates fresh OrderFlowData on the session and pushes a new order workflow.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ProcessOrderForReceivedNotificationAsync(string consignmentRef)
        {
            try
            {
                // This check runs before any service call, so an order already in progress is
                // never disturbed by a notification.
                if (App.CurrentWorkflow is OrderFlow)
                {
                    await AlertService.DisplayOKAlert(Strings.OrderNotificationTitle, Strings.OrderNotificationOrderInProgress);
                    return false;
                }

                var order = await _orderService.GetOrderByConsignmentReferenceAsync(consignmentRef);
                if (order == null)
                {
                    await AlertService.DisplayOKAlert(Strings.OrderNotificationTitle, Strings.OrderNotificationOrderNotFound);
                    return false;
                }

                var okReceivedStatus = await ValidateOrderStatusOkForPicking(order);

                if (!okReceivedStatus)
                {
                    return false;
                }

                // Only the first local order with the same number is deleted before the fetched
                // order is saved in its place.
                var localOrder = _couchbaseDataService.GetAll<Order>().FirstOrDefault(x => x.Number == consignmentRef);

                if (localOrder != null)
                {
                    _couchbaseDataService.Delete(localOrder.Key);
                }

                _couchbaseDataService.Save(order);

                // The new flow data goes onto the session; the OrderFlowData property of this
                // instance is not updated here.
                App.MicroServiceUserSession.OrderFlowData = new OrderFlowData(order);

                Logger.LogMessage(LogLevel.Debug, "StartFlow(Order order) order=" + order.Number + ", orderStatus=" + order.Status.ToString());

                var workflow = new WorkflowBuilder().BuildOrderFlow();
                // The workflow is pushed only after the order is saved and the session is
                // prepared, because the flow reads both.
                App.PushWorkflow(workflow, true);

                return true;
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Warn, e);
                await AlertService.DisplayOKAlert(Strings.OrderNotificationFailedTitle, Strings.OrderNotificationFailed);
                return false;
            }
        }

        /// <summary>
        /// Reads through the session rather than this instance's property; it throws if the session
        /// or its order is null.
        /// </summary>
        public bool EvaluationCheckIfItemsRestricted()
        {
            return App.MicroServiceUserSession.OrderFlowData.Order.HasRestrictedContainers;
        }

        /// <summary>
        /// Marks the click-and-collect notification for an order as actioned. It looks up the link
        /// document, reads the notification it points to, purges the link and cancels the platform
        /// notification. The actioned time is stamped only once; a notification that already has
        /// one is left unchanged. Purge and cancel still happen when the notification document
        /// itself is missing.
        /// </summary>
        public void ActionNotificationForOrder(Order order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            var cncNotificationOrder = GetCnCNotificationOrder(order.Number);

            if (cncNotificationOrder == null)
            {
                return;
            }

            var cncNotification = _couchbaseDataService.Get<CnCNotification>(cncNotificationOrder.DocumentId);
            // This key must be built with the same prefix as in GetCnCNotificationOrder, or the
            // purge would miss the link document just read.
            _couchbaseDataService.Purge("CnCNotificationOrder::" + order.Number);

            _platformNotificationService.Cancel(cncNotificationOrder.NotificationId);

            if (cncNotification == null)
            {
                return;
            }

            if (cncNotification.ActionedDateTime.HasValue)
            {
                return;
            }

            // The time is stored in UTC so that it does not depend on the device's time zone.
            cncNotification.ActionedDateTime = DateTimeOffset.UtcNow;
            _couchbaseDataService.Save(cncNotification);
        }

        /// <summary>
        /// Builds the link document key from the prefix and the order number. Example: order number
        /// 12345 gives the key CnCNotificationOrder::12345.
        /// </summary>
        private CnCNotificationOrder GetCnCNotificationOrder(string orderNumber)
        {
            var cncNotificationOrderKeyPrefix = "CnCNotificationOrder::";
            var cncNotificationOrderKey = cncNotificationOrderKeyPrefix + orderNumber;

            return _couchbaseDataService.Get<CnCNotificationOrder>(cncNotificationOrderKey);
        }

        /// <summary>
        /// Returns true for the statuses from which loading can start: New, CollectionRequest and
        /// CollectionRequestEscalated. These are the same statuses that
        /// HandleUnavailableToCollectStatus reports as not collected yet.
        /// </summary>
        public bool EvaluationCheckIfStartingLoading()
        {
            switch (this.OrderFlowData.Order.Status)
            {
                case OrderStatus.New:
                case OrderStatus.CollectionRequest:
                case OrderStatus.CollectionRequestEscalated:
                    return true;                    
                default:
                    return false;
            }

        }
    }
}
