/*
 * Shows the signed-in user's orders grouped by status and starts the order workflow when an order
 * is tapped or a container barcode is scanned. Orders are read from the local data store into
 * _orders, which is the shared source for grouping, searching and barcode matching. The backend is
 * contacted on first appearance, on refresh, when paging further, and when a search or scan finds
 * nothing locally. IsBusy and IsRefreshing keep operations from overlapping, and _orderStarted
 * blocks further starts from the moment a flow is pushed until the screen appears again, when the
 * scanner is also reattached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Elnobex.SmartFlow.Data.Mappers;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Services;
using Elnobex.SmartFlow.Workflows;
using Realms.Exceptions;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// The page binds to its commands, and the host calls its lifecycle overrides as the page
    /// appears, disappears or rotates.
    /// </summary>
    public class OrdersViewModel : StepViewModelBase
    {
        private readonly IBarcodeScanner _barcodeScanner;
        private readonly ISmartflowApp _app;
        private readonly IMupDataDownloader _mupDataDownloader;
        private readonly IOrderService _orderService;
        private readonly ISsoClient _ssoClient;
        private readonly ICouchbaseDataService _couchbaseDataService;
        /// <summary>
        /// Sorted by planned start date when loaded from the store, then extended by later pages;
        /// search results fetched from the backend are shown but never added here.
        /// </summary>
        private List<Order> _orders;
        /// <summary>
        /// Replaced on each download, so logging out through the back button cancels only the
        /// latest download.
        /// </summary>
        private CancellationTokenSource _downloadCancellationTokenSource;
        private bool _orderStarted;
        private ObservableCollection<GroupedOrderList> _visibleOrders;
        private bool _isRefreshing;
        private bool _searchButtonEnabled;
        private bool _refreshButtonEnabled;
        private bool _largeScreenLayout;

        public ICommand StartOrderCommand { get; }
        public ICommand LoadMoreOrdersCommand { get; }
        public ICommand SearchOrderCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand PressBackLogoutCommand { get; }

        /// <summary>
        /// Last backend page already merged; a full download resets it to 1, so the first load-more
        /// asks for page 2.
        /// </summary>
        private int _pageNumber = 1;
        /// <summary>
        /// Makes the automatic download run only on the first appearance, not each time the user
        /// returns from an order flow.
        /// </summary>
        private bool _isFirstOnAppearing = true;
        private string _searchText = string.Empty;

        public OrdersViewModel(Step step, ViewModelParameter parms) : base(step, parms)
        {
            _app = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            _barcodeScanner = IoC.ServiceLocator.Resolve<IBarcodeScanner>();
            _orderService = IoC.ServiceLocator.Resolve<IOrderService>();
            _mupDataDownloader = IoC.ServiceLocator.Resolve<IMupDataDownloader>();
            _ssoClient = IoC.ServiceLocator.Resolve<ISsoClient>();
            // The data store comes from the step parameters rather than from the service locator.
            _couchbaseDataService = parms.DataServiceProxy.CouchbaseDataService;

            StartOrderCommand = new Command<Order>(
                async order => { await StartOrderAsync(order); },
                CheckOrderListTapIsValid);

            // Passing true marks this as a user refresh, which drives IsRefreshing and selects the
            // refresh wording for error alerts.
            RefreshCommand = new Command(async () => await DownloadOrdersAsync(true),
            () => IsNotBusy && !IsRefreshing);

            PressBackLogoutCommand = new Command(async () => await LogoutOnBackPressAsync());

            LoadMoreOrdersCommand = new Command(async () => { await LoadMoreOrdersAsync(); },
                () => IsNotBusy && !IsRefreshing);

            SearchOrderCommand = new Command(async () => { await SearchOrderAsync(); },
                () => IsNotBusy && !IsRefreshing);

            // The layout is chosen before the first load, so the list template matches the current
            // page width from the start.
            SetOrderViewType();

            // Loads the orders already stored locally, so the list is populated before the first
            // download started in OnAppearing finishes.
            GetOrders();

            RefreshButtonEnabled = true;
        }

        public string UsersName => _app.MicroServiceUserSession?.UsersFullName;

        public string OrderCountText
        {
            get
            {
                // A null list and an empty list both give zero; with 12 loaded orders the title is
                // formatted with 12.
                var ordersCount = _orders?.Any() ?? false ? _orders.Count : 0;
                return string.Format(Strings.OrdersListTitle, ordersCount);
            }
        }

        public ObservableCollection<GroupedOrderList> VisibleOrders
        {
            get => _visibleOrders;
            set => SetProperty(ref _visibleOrders, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            private set => SetProperty(ref _isRefreshing, value);
        }

        public bool SearchButtonEnabled
        {
            get => _searchButtonEnabled;
            set => SetProperty(ref _searchButtonEnabled, value);
        }

        public bool RefreshButtonEnabled
        {
            get => _refreshButtonEnabled;
            set => SetProperty(ref _refreshButtonEnabled, value);
        }

        public bool LargeScreenLayout
        {
            get => _largeScreenLayout;
            set => SetProperty(ref _largeScreenLayout, value);
        }

        /// <summary>
        /// This is computed from the large flag and raises no change event of its own, so
        /// SetOrderViewType raises it explicitly.
        /// </summary>
        public bool SmallScreenLayout => !_largeScreenLayout;

        public string SearchText
        {
            get => _searchText;
            set
            {
                // SetProperty returns false when the value is unchanged, so assigning the same
                // text again neither reloads the list nor toggles the buttons.
                if (!SetProperty(ref _searchText, value)) return;
                // Clearing the text restores the full local list and brings back the refresh
                // button; a non-empty text only enables searching, and filtering happens only when
                // the search command runs.
                if (string.IsNullOrEmpty(_searchText))
                {
                    RefreshButtonEnabled = true;
                    SearchButtonEnabled = false;
                    LoadDefaultOrdersList();
                }
                else
                {
                    RefreshButtonEnabled = false;
                    SearchButtonEnabled = true;
                }
            }
        }

        /// <summary>
        /// Matching is an exact, case-insensitive comparison of whole container names, so "c-01"
        /// finds "C-01" but "C-0" finds nothing. Scans are ignored while busy or once a flow has
        /// started, so a second scan cannot push another workflow.
        /// </summary>
        private async Task OnBarcodeScannedAsync(string barcode)
        {
            if (IsBusy || _orderStarted) return;

            // Filter the orders that are currently loaded to include only the orders with the scanned container.
            var orders = _orders
                .Where(o => o.Containers.Any(c => c.Name.ToUpperInvariant().Equals(barcode.ToUpperInvariant())))
                .ToList();

            if (orders.Any())
            {
                // Start the first matching order.
                var order = orders.First();

                // When several loaded orders share the container, the one earliest in _orders is
                // used, which for stored orders is the earliest planned start.
                await StartOrderAsync(order);
            }
            else
            {
                // Not on local device. Check backend for order with scanned container.
                await CheckAndLoadOrderForScannedContainerAsync(barcode);
            }
        }

        /// <summary>
        /// Only four statuses start a flow. The other listed statuses show an error alert with the
        /// invalid-scan sound, and a status not listed does nothing. saveOrder is true only for
        /// orders fetched from the backend by container, so they are stored locally before the flow
        /// starts.
        /// </summary>
        private async Task StartOrderAsync(Order order, bool saveOrder = false)
        {
            // IsBusy stays set while an alert is awaited, so taps and scans remain blocked until
            // the user dismisses it.
            IsBusy = true;

            switch (order.Status)
            {
                case OrderStatus.New:
                case OrderStatus.CollectionRequest:
                case OrderStatus.CollectionRequestEscalated:
                case OrderStatus.CollectionReady:
                    {
                        StartFlow(order, saveOrder);
                        break;
                    }

                case OrderStatus.PickingStarted:
                    {
                        await DisplayAlertAsync(Strings.TitleError, Strings.ErrorCollectionAlreadyStarted);
                        break;
                    }

                case OrderStatus.InProgress:
                    {
                        await DisplayAlertAsync(Strings.TitleError, Strings.ErrorCollectionInProgress);
                        break;
                    }

                case OrderStatus.Cancelled:
                    {
                        await DisplayAlertAsync(Strings.TitleError, Strings.ErrorOrderHasBeenCancelled);
                        break;
                    }

                case OrderStatus.Completed:
                    {
                        await DisplayAlertAsync(Strings.TitleError, Strings.ErrorOrderHasBeenCompleted);
                        break;
                    }
            }

            IsBusy = false;
        }

        /// <summary>
        /// The order reaches the pushed workflow through the session's OrderFlowData. The session
        /// is dereferenced without a check, so it must exist here.
        /// </summary>
        private void StartFlow(Order order, bool saveOrder)
        {
            // While set, this blocks any further order taps until this screen appears again, so a
            // second flow cannot be pushed while one is starting.
            _orderStarted = true;

            if (saveOrder)
            {
                _couchbaseDataService.Save(order);
            }

            _app.MicroServiceUserSession.OrderFlowData = new OrderFlowData(order);

            Logger.LogMessage(LogLevel.Info, $"StartFlow(Order order) order={order.Number}, orderStatus={order.Status}");

            var workflow = new WorkflowBuilder().BuildOrderFlow();

            _app.PushWorkflow(workflow, true);
        }

        /// <summary>
        /// The invalid-scan sound plays even when the alert follows a tap rather than a scan.
        /// </summary>
        private async Task DisplayAlertAsync(string title, string message)
        {
            AudioPlayerHelper.PlayInvalidBarcodeScanAudio();
            await AlertService.DisplayOKAlert(title, message);
        }

        /// <summary>
        /// Skipped while a search, download or refresh holds IsBusy or IsRefreshing; otherwise the
        /// store is read again, so orders saved since the last load also appear.
        /// </summary>
        private void LoadDefaultOrdersList()
        {
            if (IsBusy || IsRefreshing) return;
            IsBusy = true;
            GetOrders();
            IsBusy = false;
        }

        /// <summary>
        /// Three tiers, each tried only when the one before finds nothing: order number or customer
        /// name containing the text, then any container name containing it, then a backend query by
        /// consignment reference. Case is ignored, so "ab1" finds order "XAB12". An empty text
        /// shows every loaded order.
        /// </summary>
        private async Task SearchOrderAsync()
        {
            try
            {
                IsBusy = true;
                var orders = _orders;

                if (!string.IsNullOrEmpty(SearchText))
                {
                    orders = orders.Where(o =>
                                o.Number.ToUpperInvariant().Contains(SearchText.ToUpperInvariant()) ||
                                o.CustomerName.ToUpperInvariant().Contains(SearchText.ToUpperInvariant()))
                            .ToList();
                    if (!orders.Any())
                    {
                        orders = _orders.Where(o => o.Containers.Any(
                                            c => c.Name.ToUpperInvariant().Contains(SearchText.ToUpperInvariant())))
                                    .ToList();
                    }

                    // The backend lookup asks for page 1 only, sorted by priority status, for the
                    // user's sites joined with commas; sites A and B become "A,B". No status
                    // filter is set, so orders of any status can come back.
                    if (orders.ToList().Count == 0)
                    {
                        var filter = new ConsignmentRequestsFilter
                        {
                            SiteId = string.Join(",", _app.MicroServiceUserSession.SiteIds), PageNumber = 1, ConsignmentReference = SearchText,
                            SortColumn = "PriorityStatus", SortOrder = "asc"
                        };
                        orders = (await _orderService.GetOrdersAsync(filter)).ToList();
                    }
                }
                // Only the visible groups change; _orders and the store are untouched, so clearing
                // the search restores the earlier list.
                VisibleOrders = GroupOrders(orders);
                OnPropertyChanged(nameof(VisibleOrders));
                // OrderCountText reads _orders, so the title keeps the count of loaded orders, not
                // the number of matches.
                OnPropertyChanged(nameof(OrderCountText));
            }
            catch (NoConnectionException ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(Strings.TitleErrorServiceCommunicationIssue, Strings.ErrorNoNetworkConnectivity);
            }
            catch (ApiException ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(ex.Title, ex.Message);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(Strings.TitleErrorSearchingOrders, Strings.ErrorSearchingOrdersMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds one group per PriorityOrderStatus value, in the enum's declared order, each
        /// mapped to an OrderStatus; groups without orders are left out. Orders with statuses New,
        /// New and Completed give two groups, placed by where their priority values sit in the
        /// enum. An order whose status no priority value maps to appears in no group.
        /// </summary>
        public ObservableCollection<GroupedOrderList> GroupOrders(IEnumerable<Order> orders)
        {
            var groupedOrders = new ObservableCollection<GroupedOrderList>();
            // Null or empty input gives an empty collection rather than null, so bindings always
            // receive a list.
            if (orders == null || !orders.Any()) return groupedOrders;
            var priorityStatuses = (PriorityOrderStatus[])Enum.GetValues(typeof(PriorityOrderStatus));
            foreach (var priorityOrderStatus in priorityStatuses)
            {
                var orderStatus = OrderStatusMapper.MapFromPriorityOrderStatus(priorityOrderStatus);
                var result = orders.Where(x => x.Status == orderStatus).ToList();
                if (result == null || result.Any())
                {
                    var groupOrder = CreateGroupedOrderList(result, orderStatus);
                    groupedOrders.Add(groupOrder);
                }
            }

            return groupedOrders;
        }

        private GroupedOrderList CreateGroupedOrderList(IEnumerable<Order> orders, OrderStatus orderStatus)
        {
            // Title and colour both come from the status, so every order in a group shares them.
            var list = new GroupedOrderList
            {
                GroupTitle = OrderStatusMapper.MapToStringResource(orderStatus),
                GroupColour = OrderStatusMapper.MapToColour(_app, orderStatus)
            };
            list.AddRange(orders);

            return list;
        }

        /// <summary>
        /// Asks the backend for the order that owns a scanned container when no loaded order has
        /// it. A found order is started with saveOrder true, which stores it locally; if none is
        /// found, an alert names the scanned value.
        /// </summary>
        private async Task CheckAndLoadOrderForScannedContainerAsync(string containerId)
        {
            try
            {
                var eventId = Logger.StartTimedEvent();
                IsBusy = true;

                var order = await _orderService.GetOrderForContainerIdAsync(containerId);

                if (order != null)
                {
                    await StartOrderAsync(order, true);
                }
                else
                {
                    AudioPlayerHelper.PlayInvalidBarcodeScanAudio();
                    await AlertService.DisplayOKAlert(Strings.TitleError,
                            string.Format(Strings.ErrorOrderNotFoundForScannedContainer, containerId));
                }

                // Timing is recorded only when no exception occurs, because any exception skips
                // this line.
                Logger.CompleteTimedEvent(eventId, "Processing", new Dictionary<string, object> { { "Method", "CheckAndLoadOrderForScannedContainerAsync" } });
            }
            catch (NoConnectionException ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(Strings.TitleErrorServiceCommunicationIssue, Strings.ErrorNoNetworkConnectivity);
            }
            catch (ApiException ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                // API errors here use the update-order title together with the service's message.
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, ex.Message);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(Strings.TitleErrorUpdatingOrder, Strings.ErrorGettingOrders);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void GetOrders()
        {
            // The whole list is rebuilt from the store, so downloaded and paged orders saved there
            // reappear, sorted again by planned start date.
            _orders = _couchbaseDataService.GetAll<Order>().OrderBy(x => x.PlannedStartDate).ToList();
            VisibleOrders = GroupOrders(_orders);
            OnPropertyChanged(nameof(VisibleOrders));
            OnPropertyChanged(nameof(OrderCountText));
        }

        /// <summary>
        /// The downloader writes orders into the store and the list is then reloaded from it; this
        /// view model never handles the downloaded orders directly.
        /// </summary>
        private async Task DownloadOrdersAsync(bool refreshOrderList = false)
        {
            try
            {
                IsRefreshing = refreshOrderList;
                IsBusy = true;
                // Clearing the search gives back the full list. The setter's reload is skipped
                // because IsBusy is already true, and GetOrders after the download refreshes the
                // list instead.
                SearchText = string.Empty;
                _pageNumber = 1; // Only download page 1.

                _downloadCancellationTokenSource = new CancellationTokenSource();
                await _mupDataDownloader.DownloadOrdersAsync(_downloadCancellationTokenSource.Token);

                GetOrders();

                // Reset so that LoadMoreOrdersAsync may request further pages after a fresh
                // download.
                _app.MicroServiceUserSession.AllOrdersDownloadedFromBackend = false;
            }
            catch (NoConnectionException ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(Strings.TitleErrorServiceCommunicationIssue, Strings.ErrorNoNetworkConnectivity);
            }
            catch (ApiException ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(ex.Title, ex.Message);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                var title = refreshOrderList ? Strings.TitleErrorRefreshingOrders : Strings.TitleErrorFetchingOrders;
                var message = refreshOrderList ? Strings.ErrorRefreshingOrdersList : Strings.ErrorGettingOrders;
                await AlertService.DisplayOKAlert(title, message);
            }
            finally
            {
                // Cleared in finally, so a failed download never leaves the refresh indicator
                // running.
                IsRefreshing = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Set when a paging call throws and cleared when one succeeds; while offline it stops
        /// repeated attempts that would each show an alert.
        /// </summary>
        private bool FailedToLoadMoreOrders { get; set; }

        /// <summary>
        /// Appends the next backend page when the list is scrolled to its end. It does nothing
        /// while busy, while a search text is set, after a page came back empty, or when offline
        /// after a failed attempt. After a download _pageNumber is 1 and this requests page 2; an
        /// empty page 2 sets it back to 1 and stops paging until the next download.
        /// </summary>
        private async Task LoadMoreOrdersAsync()
        {
            if (IsBusy)
            {
                return;
            }

            if (!string.IsNullOrEmpty(SearchText))
            {
                return;
            }

            if (_app.MicroServiceUserSession.AllOrdersDownloadedFromBackend ||
                (!ConnectionHelper.HasConnection() && FailedToLoadMoreOrders))
            {
                return;
            }

            try
            {
                IsBusy = true;
                _pageNumber++;

                var filter = new ConsignmentRequestsFilter
                {
                    SiteId = string.Join(",", _app.MicroServiceUserSession.SiteIds), PageNumber = _pageNumber, ConsignmentReference = SearchText,
                    Status = "New,CollectionRequest,CollectionRequestEscalated,PickingStarted,CollectionReady", SortColumn = "PriorityStatus", SortOrder = "asc"
                };

                var orders = (await _orderService.GetOrdersAsync(filter)).ToList();

                if (!orders.Any())
                {
                    // Undoes the increment, so the page number stays at the last page that held
                    // data.
                    _pageNumber--;
                    _app.MicroServiceUserSession.AllOrdersDownloadedFromBackend = true;
                    IsBusy = false;
                    return;
                }

                foreach (var o in orders)
                {
                    // Each order is saved as well as appended, so it survives the next reload from
                    // the store. Until then it sits at the end of _orders, which decides the order
                    // a scan picks first.
                    _couchbaseDataService.Save(o);
                    _orders.Add(o);
                }

                VisibleOrders = GroupOrders(_orders);
                OnPropertyChanged(nameof(VisibleOrders));
                OnPropertyChanged(nameof(OrderCountText));

                FailedToLoadMoreOrders = false;
            }
            catch (NoConnectionException ex)
            {
                // Each failure undoes the increment, so the next attempt asks for the same page
                // again.
                _pageNumber--;
                FailedToLoadMoreOrders = true;
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(Strings.TitleErrorServiceCommunicationIssue, Strings.ErrorNoNetworkConnectivity);
            }
            catch (ApiException ex)
            {
                _pageNumber--;
                FailedToLoadMoreOrders = true;
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(ex.Title, ex.Message);
            }
            catch (Exception ex)
            {
                _pageNumber--;
                FailedToLoadMoreOrders = true;
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(Strings.TitleErrorSearchingOrders, Strings.ErrorSearchingOrdersMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Can-execute check for taps. A tap is refused while busy, after a flow has started, when
        /// this step is not the workflow's current step, for a null order, and for statuses that
        /// cannot be started; any other status is accepted.
        /// </summary>
        private bool CheckOrderListTapIsValid(Order order)
        {
            try
            {
                if (IsBusy) return false;

                if (_orderStarted) return false;

                if (Step != Step.Workflow?.CurrentStep) return false;

                if (order is null) return false;

                switch (order.Status)
                {
                    case OrderStatus.InProgress:
                    case OrderStatus.Completed:
                    case OrderStatus.Cancelled:
                    case OrderStatus.PickingStarted:
                        return false;
                    default:
                        return true;
                }
            }
            catch (RealmInvalidObjectException)
            {
                // Reading a stored order whose underlying database object is no longer valid
                // throws this exception; such an order is treated as not tappable.
                return false;
            }
        }

        /// <summary>
        /// Logs out only after the user confirms. With single sign-on enabled the SSO client logs
        /// off; otherwise completing this step moves the workflow on. Either way, any running
        /// download is then cancelled.
        /// </summary>
        private async Task LogoutOnBackPressAsync()
        {
            var userConfirm = await AlertService.DisplayAreYouSureAlert(Strings.AreYouSureLogout);

            if (!userConfirm) return;

            if (_ssoClient.IsSsoEnabled)
            {
                _ssoClient.LogOff(false);
            }
            else
            {
                await Step.CompleteStep();
            }

            // Null when no download has run yet.
            _downloadCancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// A page width below 400 selects the small layout; 360 gives small, while 400 or 800 gives
        /// large. A missing main page, or any error while reading the width, counts as 0 and falls
        /// back to the small layout.
        /// </summary>
        private void SetOrderViewType()
        {
            double width;
            try
            {
                width = Xamarin.Forms.Application.Current.MainPage?.Width ?? 0;
            }
            catch
            {
                width = 0;
            }

            if (width < 400)
            {
                LargeScreenLayout = false;
                OnPropertyChanged(nameof(SmallScreenLayout));
            }
            else
            {
                LargeScreenLayout = true;
                OnPropertyChanged(nameof(SmallScreenLayout));
            }
        }

        /// <summary>
        /// Runs each time the page shows, including on return from an order flow. It clears
        /// _orderStarted so taps and scans work again, and reattaches the scanner.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            _orderStarted = false;

            _barcodeScanner.EnableScanner(ExecuteBarcodeScan);

            if (_isFirstOnAppearing)
            {
                _isFirstOnAppearing = false;
                // Not awaited, so OnAppearing returns while the download runs; the download
                // catches and reports its own errors.
                DownloadOrdersAsync();
            }
        }

        /// <summary>
        /// Scanner callback; the work is posted to the UI thread because OnBarcodeScannedAsync
        /// updates bound properties and shows alerts.
        /// </summary>
        public void ExecuteBarcodeScan(string barcode)
        {
            Device.BeginInvokeOnMainThread(async () => await OnBarcodeScannedAsync(barcode));
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            // Detaching means scans made on other screens no longer reach this list.
            _barcodeScanner.DisableScanner();
        }

        public override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press so the page is not popped; the command shows
            // the logout confirmation instead, and the parameterless command ignores the argument.
            PressBackLogoutCommand.Execute(true);
            return true;
        }

        public override void OnOrientationChanged(Orientation newOrientation)
        {
            base.OnOrientationChanged(newOrientation);
            // Rotation changes the page width, so the layout choice is made again.
            SetOrderViewType();
        }
    }
}
