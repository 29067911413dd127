/*
 * Drives the loading step of a click-and-collect order: the order's containers are listed in
 * groups by container type, and each one is marked loaded, ready again or missing, either by
 * scanning its name or from a popup action menu. Scans and popup events both end in the
 * MarkContainerAs methods. These change the container's status, save the whole Order to Couchbase
 * and call BuildContainerList. That rebuild regroups the containers, moves loaded ones to the end
 * of each group, recomputes the group and page counts, and refreshes whether CompleteCommand can
 * run. Expansion state is stored on the containers themselves, so it survives each rebuild and is
 * saved with the order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Pages;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Container = Elnobex.SmartFlow.Data.ClickAndCollect.Container;

namespace Elnobex.SmartFlow.ViewModels
{
    public class LoadingPageViewModel : StepViewModelBase
    {
        #region fields

        private readonly ISmartflowApp _app;
        private readonly IBarcodeScanner _barcodeScanner;
        private readonly ICouchbaseDataService _couchbaseDataService;
        /// <summary>
        /// Passed on unchanged to the popup view model and to CompleteStepCommand.
        /// </summary>
        private readonly ViewModelParameter _parms;
        /// <summary>
        /// Set by SetConfig from Step.Config; it supplies the read-only flag and the reason code
        /// used for missing containers.
        /// </summary>
        private LoadingPageConfig _stepConfig;
        private ObservableCollection<LoadingItemGroup> _groups;
        private string _loaded;
        private string _pending;
        private string _missing;
        private bool _readOnly;

        #endregion fields

        public LoadingPageViewModel(Step step, ViewModelParameter parms)
            : base(step, parms)
        {
            _parms = parms;
            _barcodeScanner = IoC.ServiceLocator.Resolve<IBarcodeScanner>();
            _app = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            // The order is read once from the session; every status change alters this same
            // instance, and this instance is what gets saved.
            Order = _app.MicroServiceUserSession.OrderFlowData.Order;
            _couchbaseDataService = DataServiceProxy.CouchbaseDataService;
            ContainerSelectedCommand = new Command<Container>(async (container) => await ExecuteShowActionContainerMenuAsync(container),
                container => NotReadOnly && IsNotBusy);
            ContainerLoadCommand = new Command<Container>(ExecuteContainerLoad, container => IsNotBusy);
            ToggleGroupExpansionCommand = new Command<LoadingItemGroup>(ToggleGroupExpansion, x => IsNotBusy);
            CancelOrderCommand = new Command( async () => await ExecuteCancelOrderCommand());
            // Enabled only once every container is actioned; BuildContainerList calls
            // ChangeCanExecute, so this is checked again after each change.
            CompleteCommand = new Command(ExecuteCompleteCommand, () => Order.AllContainersActioned);
            StartCollectionCommand = new Command(ExecuteStartCollectionCommand);
            SetConfig();
        }

        public Order Order { get; set; }

        #region commands

        public ICommand ContainerSelectedCommand { get; }

        public ICommand ContainerLoadCommand { get; }
        public ICommand CompleteCommand { get; }
        public ICommand ToggleGroupExpansionCommand { get; }
        public ICommand CancelOrderCommand { get; }
        public ICommand StartCollectionCommand { get; }

        #endregion commands

        #region bindable properties

        public ObservableCollection<LoadingItemGroup> Groups
        {
            get => _groups;
            set => SetProperty(ref _groups, value);
        }

        public string NumLoaded
        {
            get => _loaded;
            set => SetProperty(ref _loaded, value);
        }

        public string NumPending
        {
            get => _pending;
            set => SetProperty(ref _pending, value);
        }

        public string NumMissing
        {
            get => _missing;
            set => SetProperty(ref _missing, value);
        }

        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                // NotReadOnly is derived from the same field, so its change is raised only when
                // ReadOnly really changes.
                if (SetProperty(ref _readOnly, value))
                {
                    OnPropertyChanged("NotReadOnly");
                }
            }
        }

        public bool NotReadOnly => !_readOnly;

        #endregion bindable properties

        #region page life cycle

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The scanner is enabled on each appearance and disabled in OnDisappearing, so scans
            // reach this page only while it is shown; the list is also rebuilt from the current
            // Order each time.
            _barcodeScanner.EnableScanner(async x => await OnBarcodeScannedAsync(x));
            BuildContainerList();
        }

        public override bool OnBackButtonPressed()
        {
            // The cancel task is started without being awaited; returning true reports the back
            // press as handled, so leaving goes through the cancel path.
            ExecuteCancelOrderCommand();
            return true;
        }

        #endregion page life cycle

        #region methods

        public void ExecuteContainerLoad(Container container)
        {
            // Only Ready containers can be loaded here; picked or missing containers are ignored
            // and go through the action menu instead.
            if (IsBusy || container == null || container.Status != ContainerStatus.Ready)
            {
                return;
            }

            IsBusy = true;

            Logger.LogMessage(LogLevel.Debug, $"ExecuteContainerLoad(Container container) container={container.Name}");

            MarkContainerAsPicked(container);

            IsBusy = false;
        }

        private async Task ExecuteCancelOrderCommand()
        {
            if (IsBusy)
            {
                return;
            }

            // In read-only mode the step ends with the CancelOrder result at once, without a
            // confirmation.
            if (ReadOnly)
            {
                CompleteStepWithResultCommand.Execute("CancelOrder");
                return;
            }

            var userResponse = await AlertService.DisplayYesNoAlert(
                Strings.StopLoadingOrderTitle,
                Strings.StopLoadingOrderMessage);

            // IsBusy is set only after the dialog closes, so commands guarded by IsNotBusy stay
            // enabled while the question is shown.
            IsBusy = true;

            if (userResponse)
            {
                var eventId = Logger.StartTimedEvent();
                CompleteStepWithResultCommand.Execute("CancelOrder");
                Logger.CompleteTimedEvent(eventId, "Processing",
                    new Dictionary<string, object> { { "Method", nameof(ExecuteCancelOrderCommand) } });
            }

            IsBusy = false;
        }

        public async Task ExecuteContainerUnloadAsync(Container container)
        {
            // Ready containers are handled by ExecuteContainerLoad, so this path opens the menu
            // only for containers already picked or missing.
            if (IsBusy || container.Status == ContainerStatus.Ready)
            {
                return;
            }

            Logger.LogMessage(LogLevel.Debug, $"ExecuteContainerUnloadAsync(Container container) container={container.Name}");

            await ExecuteShowActionContainerMenuAsync(container);
        }

        public void ExecuteCompleteCommand()
        {
            Logger.LogMessage(LogLevel.Debug, $"ExecuteCompleteCommand() - complete loading for order={Order.Number}");

            CompleteStepCommand.Execute(_parms);
        }

        /// <summary>
        /// Completes the step with the same parameters as ExecuteCompleteCommand; the two differ
        /// only in their log message.
        /// </summary>
        private void ExecuteStartCollectionCommand()
        {
            Logger.LogMessage(LogLevel.Debug, $"ExecuteStartCollectionCommand() - starting collection for order={Order.Number}");

            CompleteStepCommand.Execute(_parms);
        }

        public async Task ExecuteShowActionContainerMenuAsync(Container container)
        {
            // Returns early when a menu popup is already on the navigation stack, so repeated taps
            // or scans cannot open a second menu.
            if (container == null ||
                NavigationService.GetCurrentStack().Any(x => x.GetType() == typeof(ActionContainerMenu)))
            {
                return;
            }

            Logger.LogMessage(LogLevel.Debug, $"ExecuteShowActionContainerMenuAsync(Container container) container={container.Name}");

            var model = new ActionContainerMenuViewModel(_parms, Order, container);

            // Each popup gets its own view model, and its choices call back into the Mark methods
            // below, which save the order and rebuild the list.
            model.OnContainerReady += MarkContainerAsReady;
            model.OnContainerAccepted += MarkContainerAsPicked;
            model.OnContainerMissing += MarkContainerAsMissing;
            model.OnShowContainerDetails += ShowContainerDetails;

            var page = (PopupPage)PageFactory.GetPage(model);

            await NavigationService.PushPopup(page);
        }

        /// <summary>
        /// Sets the container back to Ready, clears the clauses on its claused items, saves the
        /// order and rebuilds the list; MarkContainerAsPicked does the same with the Picked status.
        /// </summary>
        public void MarkContainerAsReady(Container container)
        {
            Logger.LogMessage(LogLevel.Debug, $"MarkContainerAsReady(Container container) container={container.Name}");

            container.Status = ContainerStatus.Ready;

            foreach (var item in container.Items)
            {
                if (item.IsClaused)
                {
                    item.Clauses.Clear();
                }
            }

            _couchbaseDataService.Save(Order);
            BuildContainerList();
        }

        public void MarkContainerAsPicked(Container container)
        {
            Logger.LogMessage(LogLevel.Debug, $"MarkContainerAsPicked(Container container) container={container.Name}");

            container.Status = ContainerStatus.Picked;

            foreach (var item in container.Items)
            {
                if (item.IsClaused)
                {
                    item.Clauses.Clear();
                }
            }

            _couchbaseDataService.Save(Order);
            BuildContainerList();
        }

        public void MarkContainerAsMissing(Container container)
        {
            Logger.LogMessage(LogLevel.Debug, $"MarkContainerAsMissing(Container container) container={container.Name}");

            // The reason code is looked up first. If it is not found, the user is alerted and the
            // change to Missing stays in memory only, with no save and no rebuild.
            var reasonCode = GetMissingClauseCode();

            container.Status = ContainerStatus.Missing;

            if (reasonCode == null)
            {
                return;
            }

            foreach (var item in container.Items)
            {
                item.ClauseRemainingQuantity(reasonCode);
            }

            _couchbaseDataService.Save(Order);
            BuildContainerList();
        }

        public void ShowContainerDetails(Container container)
        {
            Logger.LogMessage(LogLevel.Debug, $"ShowContainerDetails(Container container) container={container.Name}");

            // The container is stored in the shared session before CompleteStep, so the step
            // reached by the ContainerDetails result can read it.
            _app.MicroServiceUserSession.OrderFlowData.CurrentContainer = container;

            Step.CompleteStep("ContainerDetails");
        }

        public async Task OnBarcodeScannedAsync(string barcode)
        {
            // Barcodes are matched to container names, ignoring case under the current culture; a
            // barcode that matches no container of this order plays the invalid-scan sound and
            // shows an error.
            var scannedContainer =
                Order.Containers
                    .FirstOrDefault(x => x.Name.Equals(barcode, StringComparison.CurrentCultureIgnoreCase));

            if (scannedContainer == null)
            {
                AudioPlayerHelper.PlayInvalidBarcodeScanAudio();
                await AlertService.DisplayOKAlert(Strings.TitleError,
                    string.Format(Strings.ErrorScannedContainerNotRequiredForOrder, barcode));
                return;
            }

            // If container is not yet picked, Try to Pick
            if (scannedContainer.Status == ContainerStatus.Ready)
            {
                ExecuteContainerLoad(scannedContainer);
                return;
            }

            // If container is already picked, Show/try to Unload it
            await ExecuteContainerUnloadAsync(scannedContainer);
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _barcodeScanner.DisableScanner();
        }

        #region private methods

        protected void SetConfig()
        {
            // Step.Config is cast directly, so a step whose config has another type throws here,
            // during construction.
            _stepConfig = (LoadingPageConfig)Step.Config;
            ReadOnly = _stepConfig.ReadOnly;
        }

        private void BuildContainerList()
        {
            var groups = new Collection<LoadingItemGroup>();

            //Set up each group
            foreach (var container in Order.Containers)
            {
                // Groups are keyed by ContainerType, in order of first appearance, and the first
                // container of a type decides whether its group starts expanded. Example: types A,
                // B, A give groups A then B.
                var group = groups.FirstOrDefault(g => g.Title.Equals(container.ContainerType));

                if (@group == null)
                {
                    group = new LoadingItemGroup
                    {
                        Title = container.ContainerType,
                        Expanded = container.Expanded,
                        Collapsed = container.Collapsed
                    };

                    groups.Add(group);
                }

                // Expanded groups hold the containers themselves; collapsed groups hold none and
                // only count them, with ProcessedContainers counting those whose IsReady is false.
                if (group.Expanded)
                {
                    group.Add(container);
                }
                //Check collapsed
                else
                {
                    if (container.ContainerType != group.Title)
                    {
                        continue;
                    }

                    group.ContainerCount++;

                    if (!container.IsReady)
                    {
                        group.ProcessedContainers++;
                    }
                }
            }

            OrderContainerStatus(groups);
            UpdateGroupLoadedUnLoaded(groups);

            Groups = new ObservableCollection<LoadingItemGroup>(groups);

            // Page totals cover the whole order, whatever the grouping. Example: 5 containers with
            // 2 picked and 1 missing show 2 loaded, 1 missing and 5 - 2 - 1 = 2 pending.
            var numOrderLoaded = Order.Containers.Count(s => s != null && s.IsPicked);
            var numOrderMissing = Order.Containers.Count(s => s != null && s.IsMissing);

            NumLoaded = string.Format(Strings.NumLoaded, numOrderLoaded);
            NumMissing = string.Format(Strings.NumMissing, numOrderMissing);
            NumPending = string.Format(Strings.NumPending, Order.Containers.Count - numOrderLoaded - numOrderMissing);

            ((Command)CompleteCommand).ChangeCanExecute();
        }

        /// <summary>
        /// Rebuilds each group with non-picked containers first and picked ones after, keeping
        /// their relative order, so [A picked, B ready, C missing] becomes [B, C, A]. An empty
        /// group, such as a collapsed one, is left in place, which keeps the ContainerCount and
        /// ProcessedContainers that the copy does not carry.
        /// </summary>
        private static void OrderContainerStatus(IList<LoadingItemGroup> groups)
        {
            // move loaded containers to the back of the list
            for (var i = 0; i < groups.Count; i++)
            {
                var group = groups[i];

                var tobeLoaded = new LoadingItemGroup
                {
                    Title = group.Title,
                    Expanded = group.Expanded,
                    Collapsed = group.Collapsed
                };

                foreach (var container in group)
                {
                    if (!container.IsPicked)
                    {
                        tobeLoaded.Add(container);
                    }
                }

                foreach (var container in group)
                {
                    if (container.IsPicked)
                    {
                        tobeLoaded.Add(container);
                    }
                }

                if (tobeLoaded.Any())
                {
                    groups[i] = tobeLoaded;
                }
            }
        }

        private static void UpdateGroupLoadedUnLoaded(IEnumerable<LoadingItemGroup> groups)
        {
            foreach (var group in groups)
            {
                // NumGroupUnLoaded starts as the number of listed containers and is replaced by
                // ContainerCount for collapsed groups; the label then reads (loaded/total).
                group.NumGroupUnLoaded = group.Count;

                CountContainersPerGroup(group);

                group.NumLoadUnLoad = $"({group.NumGroupLoaded}/{group.NumGroupUnLoaded})";
            }
        }

        private static void CountContainersPerGroup(LoadingItemGroup group)
        {
            // The loop length is the larger of the listed count and the counted total, so a
            // collapsed group, which lists nothing, still gets one pass per counted container.
            var length = group.Count;

            if (group.ContainerCount > group.Count)
            {
                length = group.ContainerCount;
            }

            CheckLoadedUnLoadedContainers(length, group);
        }

        /// <summary>
        /// In an expanded group, each listed container whose IsReady is false counts as loaded, so
        /// picked and missing both count: 3 listed with 1 ready gives (2/3). In a collapsed group
        /// the loaded figure is copied from ProcessedContainers and the total is set from
        /// ContainerCount on the last pass: 4 counted with 1 ready gives (3/4). An empty group with
        /// no count never enters the loop and shows (0/0).
        /// </summary>
        private static void CheckLoadedUnLoadedContainers(int length, LoadingItemGroup group)
        {
            for (var j = 0; j < length; j++)
            {
                if (group.Expanded)
                {
                    if (!group[j].IsReady)
                    {
                        group.NumGroupLoaded += 1;
                    }

                    if (j == length - 1 && group.ContainerCount != 0)
                    {
                        group.NumGroupUnLoaded = group.ContainerCount;
                    }
                }
                else
                {
                    group.NumGroupLoaded = group.ProcessedContainers;

                    if (j == length - 1 && group.ContainerCount != 0)
                    {
                        group.NumGroupUnLoaded = group.ContainerCount;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the group's expansion flags onto every container of that type and saves the
        /// order, because BuildContainerList reads the flags back from the containers.
        /// </summary>
        private void UpdateGroupExpandedList(IEnumerable<LoadingItemGroup> groups, string title)
        {
            var group = groups.FirstOrDefault(t => t.Title == title);

            if (group == null)
            {
                return;
            }

            foreach (var container in Order.Containers)
            {
                if (container.ContainerType != group.Title)
                {
                    continue;
                }

                container.Expanded = group.Expanded;
                container.Collapsed = group.Collapsed;
            }

            _couchbaseDataService.Save(Order);

        }

        /// <summary>
        /// Flips Expanded, keeps Collapsed as its inverse, and writes the flags to the containers
        /// before rebuilding; a rebuild done first would read the old flags back.
        /// </summary>
        private void ToggleGroupExpansion(LoadingItemGroup group)
        {
            if (group == null)
            {
                return;
            }

            IsBusy = true;

            if (group.Expanded)
            {
                group.Expanded = false;
                group.Collapsed = !group.Expanded;
                UpdateGroupExpandedList(Groups, group.Title);
                BuildContainerList();
            }
            else
            {
                group.Expanded = true;
                group.Collapsed = !group.Expanded;
                UpdateGroupExpandedList(Groups, group.Title);
                BuildContainerList();
            }

            IsBusy = false;
        }

        private ReasonCode GetMissingClauseCode()
        {
            // Finds the reason code whose Code equals the configured MissingClauseCode; a null
            // list from GetAll also gives null. The alert is not awaited, so null is returned at
            // once.
            var reasonCode = _couchbaseDataService.GetAll<ReasonCode>()?
                .FirstOrDefault(x => x.Code == _stepConfig.MissingClauseCode);

            if (reasonCode == null)
            {
                AlertService.DisplayOKAlert(Title, $"Clause code {_stepConfig.MissingClauseCode} was not found.");
            }

            return reasonCode;
        }

        #endregion private methods

        /// <summary>
        /// One group in the grouped list: the collection holds the containers shown while it is
        /// expanded, and the counters serve collapsed groups and the header label. New groups start
        /// expanded.
        /// </summary>
        public class LoadingItemGroup : ObservableCollection<Container>
        {
            public LoadingItemGroup()
            {
                Expanded = true;
                Collapsed = !Expanded;
            }

            public string Title { get; set; }
            public bool Expanded { get; set; }
            public bool Collapsed { get; set; }
            public string NumLoadUnLoad { get; set; }
            public int NumGroupLoaded { get; set; }
            public int NumGroupUnLoaded { get; set; }
            public int ContainerCount { get; set; }
            public int ProcessedContainers { get; set; }
        }

        /// <summary>
        /// Step settings read by SetConfig: the reason code looked up for missing containers and
        /// whether the page is read-only.
        /// </summary>
        public class LoadingPageConfig : StepConfig
        {
            public string MissingClauseCode { get; set; }
            public bool ReadOnly { get; set; }
        }

        #endregion methods
    }
}
