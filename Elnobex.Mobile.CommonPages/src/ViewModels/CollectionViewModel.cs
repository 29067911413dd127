/*
 * Drives a workflow step page that shows a collection of items and turns each user action into a
 * call on the owning step. The constructor copies optional event triggers and settings from the
 * step's CollectionPageConfig, and it builds commands for row taps, long presses, buttons, barcode
 * scans, searches and pull-to-refresh, each of which forwards to Step.ExecuteTrigger. A
 * single-selection tap is validated, copied into the step's data source, and then either starts a
 * child flow or completes the step. A multi-selection tap toggles a Selected property by
 * reflection and keeps a running count. IsBusy is shared across the handlers and is tested by the
 * CanExecute of every command except refresh. The integrated scanner is switched on when the page
 * appears and off when it disappears, and its scans feed the same barcode path as
 * OnScannedCommand.
 */
namespace Elnobex.Mobile.CommonPages.ViewModels
{
    using Elnobex.Mobile.Barcode.Input;
    using Elnobex.Mobile.Core;
    using Elnobex.Mobile.IocContainer;
    using Elnobex.Mobile.Logging;
    using Elnobex.Mobile.Workflow;
    using Elnobex.Mobile.Workflow.StepResults;
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;
    using EventTrigger = Elnobex.Mobile.Workflow.EventTrigger;
    using MethodInfo = Elnobex.Mobile.Workflow.MethodInfo;

    public class CollectionViewModel : StepViewModelBase
    {
        private readonly Step _step;
        private readonly StepResult _nextStepResult;
        private readonly string _selectedItemSourceProperty;
        private readonly string _selectedItemDestinationProperty;
        /// <summary>
        /// Runs before a single-selection tap is acted on; a false result cancels the tap.
        /// </summary>
        private readonly EventTrigger _validationEventTrigger;
        /// <summary>
        /// Runs only when a row is about to become selected, never when one is deselected.
        /// </summary>
        private readonly EventTrigger _multiSelectValidationEventTrigger;
        private readonly EventTrigger _multiSelectCountChangedEventTrigger;
        private readonly EventTrigger _barcodeEventTrigger;
        private readonly EventTrigger _searchEventTrigger;
        private readonly EventTrigger _childFlowEventTrigger;
        private readonly EventTrigger _refreshEventTrigger;
        /// <summary>
        /// Auto-search runs only for text strictly longer than this value.
        /// </summary>
        private readonly int _minTextLengthBeforeAutoSearch;
        private readonly EventTrigger _buttonClickedTrigger;
        private readonly bool _isIntegratedScannerEnabled;
        private readonly IBarcodeScanner _barcodeScanner;

        private bool _barcodeScanButtonEnabled;
        private string _searchText = string.Empty;
        private bool _hasSideLayout;
        private bool _searchButtonEnabled;
        private SelectionMode _selectionMode;
        private int _totalSelected;
        private bool _isRefreshing;

        public CollectionViewModel(Step step, ViewModelParameter parms)
            : base(step, parms)
        {
            this._step = step;
            // With any other config type every trigger stays null, so most actions do nothing, and
            // the minimum search length falls back to the default below.
            if (step.Config is CollectionPageConfig config)
            {
                this._nextStepResult = config.NextStepResult;
                this._selectedItemSourceProperty = config.SelectedItemSourceProperty;
                this._selectedItemDestinationProperty = config.SelectedItemDestinationProperty;
                this._validationEventTrigger = config.ValidationEventTrigger;
                this._multiSelectValidationEventTrigger = config.MultiSelectValidationEventTrigger;
                this._multiSelectCountChangedEventTrigger = config.MultiSelectCountChangedEventTrigger;
                this._barcodeEventTrigger = config.BarcodeEventTrigger;
                this._searchEventTrigger = config.SearchEventTrigger;
                this._childFlowEventTrigger = config.ChildFlowEventTrigger;
                this._minTextLengthBeforeAutoSearch = config.MinTextLengthBeforeAutoSearch;
                this._isIntegratedScannerEnabled = config.EnableIntegratedScanner;
                this._buttonClickedTrigger = config.ButtonClickedTrigger;
                this._hasSideLayout = config.HasSideLayout;
                this._refreshEventTrigger = config.RefreshEventTrigger;
            }

            // Zero or negative values mean the default of 3. For example, a config value of 0
            // becomes 3, so auto-search starts at the fourth character.
            if (this._minTextLengthBeforeAutoSearch <= 0)
            {
                this._minTextLengthBeforeAutoSearch = 3;
            }

            // Filtering needs both a barcode trigger and a search trigger, so either one alone
            // leaves CanFilter false.
            this.CanFilter = this._barcodeEventTrigger != null && this._searchEventTrigger != null;

            this.TotalSelected = 0;

            // Only the starting state; the SearchText setter later sets this flag from the text
            // whether or not CanFilter is true.
            this.BarcodeScanButtonEnabled = this.CanFilter;

            // Most commands report themselves unavailable while IsBusy is set, which stops taps
            // from overlapping with a trigger that is still running.
            this.OnRowTappedCommand = new Command<object>(
                async (obj) => await this.ExecuteOnRowTappedCommand(obj),
                (x) => !this.IsBusy);
            this.OnRowTappedAndHeldCommand = new Command<object>(
                async (obj) => await this.ExecuteOnRowTappedAndHeldCommand(obj),
                (x) => !this.IsBusy);
            this.OnButtonClickedCommand = new Command<object>(
                async (obj) => await this.ExecuteButtonClickedCommand(obj),
                (x) => !this.IsBusy);
            this.OnScannedCommand = new Command<string>(
                async (barcode) => await this.OnBarcodeScanned(barcode),
                (x) => !this.IsBusy);
            // Reads _searchText when the command runs, not when it is created, so the current text
            // is searched.
            this.OnSearchCommand = new Command(
                async () => await this.ExecuteSearchCommand(this._searchText),
                () => !this.IsBusy);
            this.OnAutoSearchCommand = new Command<object>(
                async (obj) => await this.ExecuteAutoSearchCommand(obj),
                (x) => !this.IsBusy);
            // Refresh is gated on IsRefreshing and on a configured trigger rather than on IsBusy.
            this.OnRefreshCommand = new Command(
                async () => await this.ExecuteRefreshCommand(),
                this.CanExecuteRefreshCommand);

            // Used only when the config enables the integrated scanner.
            this._barcodeScanner = IoC.ServiceLocator.Resolve<IBarcodeScanner>();
        }

        public ICommand OnRowTappedCommand { get; }

        public ICommand OnRowTappedAndHeldCommand { get; }

        public ICommand OnButtonClickedCommand { get; }

        public ICommand OnScannedCommand { get; }

        public ICommand OnSearchCommand { get; }

        public ICommand OnAutoSearchCommand { get; }

        public ICommand OnRefreshCommand { get; }

        public bool BarcodeScanButtonEnabled
        {
            get
            {
                return this._barcodeScanButtonEnabled;
            }

            set
            {
                this.SetProperty(ref this._barcodeScanButtonEnabled, value);
            }
        }

        public bool CanFilter { get; set; }

        public bool HasSideLayout
        {
            get
            {
                return this._hasSideLayout;
            }

            set
            {
                this.SetProperty(ref this._hasSideLayout, value);
            }
        }

        /// <summary>
        /// Derived from two other properties and raises no change notification of its own.
        /// </summary>
        public bool HasSideContent
        {
            get
            {
                return this.CanFilter || this.HasSideLayout;
            }
        }

        public bool SearchButtonEnabled
        {
            get
            {
                return this._searchButtonEnabled;
            }

            set
            {
                this.SetProperty(ref this._searchButtonEnabled, value);
            }
        }

        public string SearchText
        {
            get
            {
                return this._searchText;
            }

            // Blank text shows the scan button and hides search, and any other text does the
            // reverse. An unchanged value returns early, so the buttons keep their state.
            set
            {
                if (!this.SetProperty(ref this._searchText, value))
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(this._searchText))
                {
                    this.BarcodeScanButtonEnabled = true;
                    this.SearchButtonEnabled = false;
                }
                else
                {
                    this.BarcodeScanButtonEnabled = false;
                    this.SearchButtonEnabled = true;
                }
            }
        }

        public SelectionMode SelectionMode
        {
            get { return this._selectionMode; }
            set { this.SetProperty(ref this._selectionMode, value); }
        }

        public int TotalSelected
        {
            get { return this._totalSelected; }
            set { this.SetProperty(ref this._totalSelected, value); }
        }

        public bool IsRefreshing
        {
            get { return this._isRefreshing; }
            set { this.SetProperty(ref this._isRefreshing, value); }
        }

        /// <summary>
        /// IsBusy is cleared on every exit that keeps the page alive. After CompleteStep, or after
        /// a successful child-flow trigger, it is left set, which keeps the commands blocked.
        /// </summary>
        private async Task ExecuteOnRowTappedCommand(object obj)
        {
            this.IsBusy = true;

            // In multi-select mode a tap only toggles the row and never navigates.
            if (this.SelectionMode == SelectionMode.Multiple)
            {
                await this.SetSelectedRow(obj);
                this.IsBusy = false;

                return;
            }

            // Triggers and the data source receive the unwrapped item, not the list wrapper.
            var baseObj = GetBaseObject(obj);

            if (this._validationEventTrigger != null)
            {
                // The configured trigger object is reused, so its EventData is overwritten on
                // every tap.
                this._validationEventTrigger.EventData = baseObj;

                if (!await this._step.ExecuteTrigger(this._validationEventTrigger))
                {
                    this.IsBusy = false;

                    return;
                }
            }

            // The copy needs a destination property name and a data source; the source property
            // name may be empty.
            if (!string.IsNullOrEmpty(this._selectedItemDestinationProperty)
                && this._step.DataSource != null)
            {
                this.SetSelectedItemDestinationProperty(this._selectedItemSourceProperty, this._selectedItemDestinationProperty, baseObj);
            }

            if (this._childFlowEventTrigger != null)
            {
                // The flow name comes from the configured trigger's EventData, which must
                // therefore hold a string or null for the cast to succeed.
                var childFlowInfo = new CollectionPageChildFlowInfo
                {
                    ChildFlowName = (string)this._childFlowEventTrigger.EventData,
                    SelectedItem = baseObj,
                    NextStepResult = this._nextStepResult
                };

                // A fresh trigger is built so the configured trigger's EventData, the flow name,
                // is never overwritten by the payload.
                var trigger = new EventTrigger
                {
                    EventData = childFlowInfo,
                    EventHandler = new MethodInfo
                    {
                        DeclaringType = this._childFlowEventTrigger.EventHandler.DeclaringType,
                        MethodName = this._childFlowEventTrigger.EventHandler.MethodName
                    }
                };

                if (!await this._step.ExecuteTrigger(trigger))
                {
                    this.IsBusy = false;
                }
            }
            else
            {
                // Only a ChangeStepStepResult completes the step; any other result, or none,
                // leaves the page where it is.
                if (this._nextStepResult is ChangeStepStepResult result)
                {
                    await this._step.CompleteStep(result);
                }
                else
                {
                    this.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Unwraps an ObservableListViewModel&lt;T&gt; row by reading its BaseObject property
        /// through reflection, and returns any other object unchanged. A null argument throws at
        /// GetType.
        /// </summary>
        private static object GetBaseObject(object obj)
        {
            var objType = obj.GetType();

            if (!objType.IsGenericType
                || objType.GetGenericTypeDefinition() != typeof(ObservableListViewModel<>))
            {
                return obj;
            }

            // The name is the same for every T, so nameof on the object instantiation finds the
            // property on whatever closed type the row has.
            var baseObjectProp = objType.GetProperty(nameof(ObservableListViewModel<object>.BaseObject));

            return baseObjectProp?.GetValue(obj);
        }

        /// <summary>
        /// A long press toggles selection in any SelectionMode and does not set IsBusy.
        /// </summary>
        private async Task ExecuteOnRowTappedAndHeldCommand(object obj)
        {
            await this.SetSelectedRow(obj);
        }

        /// <summary>
        /// Toggles a bool property named Selected. Rows without that property are ignored, and a
        /// non-bool property throws at the cast. For example, with TotalSelected at 2, tapping an
        /// unselected row that passes validation sets Selected to true, raises the count to 3, and
        /// passes 3 to the count-changed trigger.
        /// </summary>
        private async Task SetSelectedRow(object obj)
        {
            var selectedProperty = obj.GetType().GetProperty("Selected");
            if (selectedProperty == null)
            {
                return;
            }

            var selectedPropertyValue = (bool)selectedProperty.GetValue(obj);

            if (!selectedPropertyValue && this._multiSelectValidationEventTrigger != null)
            {
                this._multiSelectValidationEventTrigger.EventData = obj;

                if (!await this._step.ExecuteTrigger(this._multiSelectValidationEventTrigger))
                {
                    return;
                }
            }

            selectedPropertyValue = !selectedPropertyValue;
            selectedProperty.SetValue(obj, selectedPropertyValue);

            // The count is not clamped; it only follows the toggles made through this method.
            this.TotalSelected += selectedPropertyValue ? +1 : -1;

            if (this._multiSelectCountChangedEventTrigger != null)
            {
                this._multiSelectCountChangedEventTrigger.EventData = this.TotalSelected;
                await this._step.ExecuteTrigger(this._multiSelectCountChangedEventTrigger);
            }
        }

        /// <summary>
        /// The trigger's result is discarded, and the finally block clears IsBusy even when the
        /// trigger throws.
        /// </summary>
        private async Task ExecuteButtonClickedCommand(object obj)
        {
            this.IsBusy = true;

            try
            {
                if (this._buttonClickedTrigger != null)
                {
                    this._buttonClickedTrigger.EventData = obj;
                    _ = await this._step.ExecuteTrigger(this._buttonClickedTrigger);
                }
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Copies either the whole item or one of its properties onto a property of the step's data
        /// source. For example, with source "Id" and destination "SelectedId", item.Id is written
        /// to DataSource.SelectedId. If the source property is missing, null is written. If the
        /// destination is missing, nothing is written. Reflection errors such as a type mismatch
        /// are logged, not rethrown.
        /// </summary>
        private void SetSelectedItemDestinationProperty(string selectedItemSourcePropertyName, string selectedItemDestinationPropertyName, object selectedItem)
        {
            try
            {
                var selectedItemSourcePropertyValue = selectedItem;

                var dataSourceType = this._step.DataSource.GetType();

                if (!string.IsNullOrEmpty(selectedItemSourcePropertyName))
                {
                    selectedItemSourcePropertyValue = selectedItem.GetType().GetProperty(selectedItemSourcePropertyName)?.GetValue(selectedItem);
                }

                dataSourceType.GetProperty(selectedItemDestinationPropertyName)?.SetValue(this._step.DataSource, selectedItemSourcePropertyValue);
            }
            catch (Exception ex)
            {
                this.Logger.LogException(LogLevel.Error, ex);
            }
        }

        /// <summary>
        /// Shared by the scan command and the integrated scanner callback.
        /// </summary>
        private async Task OnBarcodeScanned(string barcode)
        {
            if (this._barcodeEventTrigger == null)
            {
                return;
            }

            try
            {
                this.IsBusy = true;

                this._barcodeEventTrigger.EventData = barcode;

                await this._step.ExecuteTrigger(this._barcodeEventTrigger);
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Searches when the text is cleared, so the list resets, or when it exceeds the minimum
        /// length. With the minimum at 3, "abc" does not search, "abcd" does, and changing "ab" to
        /// "" does.
        /// </summary>
        private async Task ExecuteAutoSearchCommand(object obj)
        {
            if (this._searchEventTrigger == null)
            {
                return;
            }

            if (!(obj is TextChangedEventArgs args))
            {
                return;
            }

            if ((string.IsNullOrEmpty(args.NewTextValue) && !string.IsNullOrEmpty(args.OldTextValue))
                || (!string.IsNullOrEmpty(args.NewTextValue) && args.NewTextValue.Length > this._minTextLengthBeforeAutoSearch))
            {
                await this.PerformSearchAsync(args.NewTextValue);
            }
        }

        private async Task ExecuteSearchCommand(string searchText)
        {
            this.Logger.LogMessage(LogLevel.Debug, $"Button Clicked: Text - {searchText}, ViewModel - ListViewModel");

            await this.PerformSearchAsync(searchText);
        }

        /// <summary>
        /// Single path for button and auto-search; IsBusy is cleared in the finally block even when
        /// the trigger fails.
        /// </summary>
        private async Task PerformSearchAsync(string searchText)
        {
            if (this._searchEventTrigger == null)
            {
                return;
            }

            try
            {
                this.IsBusy = true;

                this._searchEventTrigger.EventData = searchText;

                await this._step.ExecuteTrigger(this._searchEventTrigger);
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        private bool CanExecuteRefreshCommand()
        {
            return !this.IsRefreshing && this._refreshEventTrigger != null;
        }

        /// <summary>
        /// Without a trigger, IsRefreshing is still cleared so the refresh state does not stay on.
        /// </summary>
        private async Task ExecuteRefreshCommand()
        {
            if (this._refreshEventTrigger == null)
            {
                this.IsRefreshing = false;
                return;
            }

            try
            {
                this.IsBusy = true;
                this.IsRefreshing = true;

                await this._step.ExecuteTrigger(this._refreshEventTrigger);
            }
            finally
            {
                this.IsBusy = false;
                this.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Paired with OnAppearing so the scanner is active only while this page is shown.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();

            if (this._isIntegratedScannerEnabled)
            {
                this._barcodeScanner.DisableScanner();
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            if (this._isIntegratedScannerEnabled)
            {
                this._barcodeScanner.EnableScanner(this.ExecuteBarcodeScan);
            }
        }

        /// <summary>
        /// Runs scan handling on the UI thread because it sets bindable properties. The task is
        /// discarded so the scanner callback returns at once.
        /// </summary>
        private void ExecuteBarcodeScan(string barcode)
        {
            _ = Device.InvokeOnMainThreadAsync(
                async () => await this.OnBarcodeScanned(barcode));
        }

        /// <summary>
        /// Settings read once by the constructor; a null trigger turns the matching feature off.
        /// </summary>
        public class CollectionPageConfig : StepConfig
        {
            public StepResult NextStepResult { get; set; }

            public string SelectedItemSourceProperty { get; set; }

            public string SelectedItemDestinationProperty { get; set; }

            public EventTrigger ValidationEventTrigger { get; set; }

            public EventTrigger MultiSelectValidationEventTrigger { get; set; }

            public EventTrigger MultiSelectCountChangedEventTrigger { get; set; }

            public EventTrigger BarcodeEventTrigger { get; set; }

            public EventTrigger SearchEventTrigger { get; set; }

            public int MinTextLengthBeforeAutoSearch { get; set; }

            public EventTrigger ButtonClickedTrigger { get; set; }

            public EventTrigger ChildFlowEventTrigger { get; set; }

            public bool EnableIntegratedScanner { get; set; }

            public bool HasSideLayout { get; set; }

            public EventTrigger RefreshEventTrigger { get; set; }
        }

        /// <summary>
        /// Payload handed to the child-flow handler: the flow to start, the tapped item, and the
        /// result for the step to use afterwards.
        /// </summary>
        public class CollectionPageChildFlowInfo
        {
            public string ChildFlowName { get; set; }

            public object SelectedItem { get; set; }

            public StepResult NextStepResult { get; set; }
        }
    }
}
