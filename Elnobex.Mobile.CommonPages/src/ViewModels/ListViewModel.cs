/*
 * Runs a workflow list step. It turns row taps, long presses, button clicks, searches and barcode
 * scans into calls to the step's configured event triggers. A plain tap runs an optional
 * validation trigger and copies a value from the tapped item into the step's data. It then starts
 * a child flow or completes the step. Long presses, and taps made while any row is selected,
 * toggle multi-selection instead. Commands are unavailable while IsBusy is set. The integrated
 * scanner is enabled in OnAppearing and disabled in OnDisappearing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Xamarin.Forms;
using EventTrigger = Elnobex.Mobile.Workflow.EventTrigger;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
	public class ListViewModel : StepViewModelBase
	{
		public ICommand OnRowTappedCommand { get; }
		public ICommand OnRowTappedAndHeldCommand { get; }
		public ICommand OnButtonClickedCommand { get; }
		public ICommand OnScannedCommand { get; }
		public ICommand OnSearchCommand { get; }
		public ICommand OnAutoSearchCommand { get; }

		public bool BarcodeScanButtonEnabled
		{
			get => _barcodeScanButtonEnabled;
			set => SetProperty(ref _barcodeScanButtonEnabled, value, false);
		}

		/// <summary>
		/// True only when both a barcode trigger and a search trigger are configured; it also sets
		/// the scan button's initial state.
		/// </summary>
		public bool CanFilter { get; set; }

		public bool HasSideLayout
		{
			get => _hasSideLayout;
			set => SetProperty(ref _hasSideLayout, value, false);
		}

		public bool HasSideContent => CanFilter || HasSideLayout;

		public bool SearchButtonEnabled
		{
			get => _searchButtonEnabled;
			set => SetProperty(ref _searchButtonEnabled, value, false);
		}

		public string SearchText
		{
			get => _searchText;
			set
			{
				// SetProperty returning false means the text did not change, so the button states
				// stay as they are.
				if (!SetProperty(ref _searchText, value, false))
					return;

				// Empty or whitespace text enables the scan button and disables search; any other
				// text does the reverse.
				if (string.IsNullOrWhiteSpace(_searchText))
				{
					BarcodeScanButtonEnabled = true;
					SearchButtonEnabled = false;
				}
				else
				{
					BarcodeScanButtonEnabled = false;
					SearchButtonEnabled = true;
				}
			}
		}

		public bool SelectionMode
		{
			get => _selectionMode;
			set => SetProperty(ref _selectionMode, value, false);
		}

		public int TotalSelected
		{
			get => _totalSelected;
			set => SetProperty(ref _totalSelected, value, false);
		}

		private string _searchText = string.Empty;
		private readonly Step _step;
		private readonly StepResult _nextStepResult;
		private readonly string _selectedItemSourceProperty;
		private readonly string _selectedItemDestinationProperty;
		private readonly EventTrigger _validationEventTrigger;
		private readonly EventTrigger _multiSelectValidationEventTrigger;
		private readonly EventTrigger _multiSelectCountChangedEventTrigger;
		private readonly EventTrigger _barcodeEventTrigger;
		private readonly EventTrigger _searchEventTrigger;
		private readonly EventTrigger _childFlowEventTrigger;
		private readonly int _minTextLengthBeforeAutoSearch;
		private readonly EventTrigger _buttonClickedTrigger;
		private readonly bool _isIntegratedScannerEnabled;
		private readonly IBarcodeScanner _barcodeScanner;
		private bool _barcodeScanButtonEnabled;
		private bool _hasSideLayout;
		private bool _searchButtonEnabled;
		private bool _selectionMode;
		private int _totalSelected;

		public ListViewModel(Step step, ViewModelParameter parms) : base(step, parms)
		{
			_step = step;
			// Without a ListPageConfig every trigger stays null, so taps, searches and scans do
			// nothing beyond their busy handling.
			if (step.Config is ListPageConfig listPageConfig)
			{
				_nextStepResult = listPageConfig.NextStepResult;
				_selectedItemSourceProperty = listPageConfig.SelectedItemSourceProperty;
				_selectedItemDestinationProperty = listPageConfig.SelectedItemDestinationProperty;
				_validationEventTrigger = listPageConfig.ValidationEventTrigger;
				_multiSelectValidationEventTrigger = listPageConfig.MultiSelectValidationEventTrigger;
				_multiSelectCountChangedEventTrigger = listPageConfig.MultiSelectCountChangedEventTrigger;
				_barcodeEventTrigger = listPageConfig.BarcodeEventTrigger;
				_searchEventTrigger = listPageConfig.SearchEventTrigger;
				_childFlowEventTrigger = listPageConfig.ChildFlowEventTrigger;
				_minTextLengthBeforeAutoSearch = listPageConfig.MinTextLengthBeforeAutoSearch;
				_isIntegratedScannerEnabled = listPageConfig.EnableIntegratedScanner;
				_buttonClickedTrigger = listPageConfig.ButtonClickedTrigger;
				// Assigned to the backing field, so no change notification is raised during
				// construction.
				_hasSideLayout = listPageConfig.HasSideLayout;
			}

			// Zero or negative means unset; auto-search then waits for more than 3 characters.
			if (_minTextLengthBeforeAutoSearch <= 0)
				_minTextLengthBeforeAutoSearch = 3;

			CanFilter = _barcodeEventTrigger != null && _searchEventTrigger != null;
			TotalSelected = 0;
			BarcodeScanButtonEnabled = CanFilter;

			// Each command's CanExecute checks !IsBusy, so controls bound to it reject input while
			// another action is running.
			OnRowTappedCommand = new Command<object>(async (obj) => { await ExecuteOnRowTappedCommand(obj); },
				x => !IsBusy);
			OnRowTappedAndHeldCommand =
				new Command<object>(async (obj) => { await ExecuteOnRowTappedAndHeldCommand(obj); }, x => !IsBusy);
			OnButtonClickedCommand = new Command<object>(async (obj) => { await ExecuteButtonClickedCommand(obj); }, x => !IsBusy);
			OnScannedCommand = new Command<string>(async (barcode) => { await OnBarcodeScanned(barcode); }, x => !IsBusy);
			OnSearchCommand = new Command(async () => { await ExecuteSearchCommand(_searchText); }, () => !IsBusy);
			OnAutoSearchCommand = new Command<object>(async (obj) => { await ExecuteAutoSearchCommand(obj); }, x => !IsBusy);

			_barcodeScanner = IoC.ServiceLocator.Resolve<IBarcodeScanner>();
		}

		/// <summary>
		/// When the step is completed or a child flow starts, IsBusy is left true, so the page
		/// ignores further taps. It is reset only on the paths that stay on this page.
		/// </summary>
		private async Task ExecuteOnRowTappedCommand(object obj)
		{
			IsBusy = true;

			// While any row is selected, a tap toggles selection instead of navigating.
			if (SelectionMode)
			{
				await SetSelectedRow(obj);
				IsBusy = false;
				return;
			}

			var baseObj = GetBaseObject(obj);

			if (_validationEventTrigger != null)
			{
				// EventData is written onto the shared trigger object from the config before every
				// run.
				_validationEventTrigger.EventData = baseObj;
				if (!await _step.ExecuteTrigger(_validationEventTrigger))
				{
					IsBusy = false;
					return;
				}
			}

			if (!string.IsNullOrEmpty(_selectedItemDestinationProperty) && _step.DataSource != null)
			{
				SetSelectedItemDestinationProperty(
					_selectedItemSourceProperty,
					_selectedItemDestinationProperty,
					baseObj);
			}

			if (_childFlowEventTrigger != null)
			{
				// The configured trigger's EventData holds the child flow name (cast to string). A
				// fresh trigger with the same handler carries the name, the item and the next step
				// result, so the configured trigger itself is not changed.
				var listPageChildFlowInfo = new ListPageChildFlowInfo
				{
					ChildFlowName = (string)_childFlowEventTrigger.EventData,
					SelectedItem = baseObj,
					NextStepResult = _nextStepResult,
				};

				var childFlowTrigger = new EventTrigger
				{
					EventData = listPageChildFlowInfo,
					EventHandler = new MethodInfo
					{
						DeclaringType = _childFlowEventTrigger.EventHandler.DeclaringType,
						MethodName = _childFlowEventTrigger.EventHandler.MethodName,
					},
				};

				if (!await _step.ExecuteTrigger(childFlowTrigger))
					IsBusy = false;
			}
			else if (_nextStepResult is ChangeStepStepResult changeStepResult)
			{
				await _step.CompleteStep(changeStepResult);
			}
			else
				IsBusy = false;
		}

		/// <summary>
		/// Unwraps ObservableListViewModel&lt;T&gt; rows to the wrapped object; any other object is
		/// returned as is. A null argument throws on GetType.
		/// </summary>
		private object GetBaseObject(object obj)
		{
			var objType = obj.GetType();
			if(objType.IsGenericType && objType.GetGenericTypeDefinition() == typeof(ObservableListViewModel<>))
			{
				return objType.GetProperty("BaseObject").GetValue(obj, null);
			}

			return obj;
		}

		private async Task ExecuteOnRowTappedAndHeldCommand(object obj)
		{
			await SetSelectedRow(obj);
		}

		/// <summary>
		/// Works on any row type with a bool Selected property; rows without one are ignored.
		/// </summary>
		private async Task SetSelectedRow(object obj)
		{
			var selectedProperty = obj.GetType().GetProperty("Selected");
			if (selectedProperty == null)
				return;

			var selectedPropertyValue = (bool) selectedProperty.GetValue(obj);

			// Validation runs only when a row is being selected; deselecting is never blocked.
			if (!selectedPropertyValue && _multiSelectValidationEventTrigger != null)
			{
				_multiSelectValidationEventTrigger.EventData = obj;
				if (!await _step.ExecuteTrigger(_multiSelectValidationEventTrigger))
				{
					return;
				}
			}

			// For example, two rows selected and one is deselected: TotalSelected becomes 1 and
			// SelectionMode stays true. When the last is deselected it becomes 0 and SelectionMode
			// turns off.
			selectedPropertyValue = !selectedPropertyValue;
			selectedProperty.SetValue(obj, selectedPropertyValue);

			if (selectedPropertyValue)
				TotalSelected += 1;
			else
				TotalSelected -= 1;

			SelectionMode = TotalSelected != 0;

			if (_multiSelectCountChangedEventTrigger != null)
			{
				// The count-changed trigger receives the new total after each toggle.
				_multiSelectCountChangedEventTrigger.EventData = TotalSelected;
				await _step.ExecuteTrigger(_multiSelectCountChangedEventTrigger);
			}
		}

		private async Task ExecuteButtonClickedCommand(object obj)
		{
			IsBusy = true;

			try
			{
				if(_buttonClickedTrigger != null)
				{
					_buttonClickedTrigger.EventData = obj;
					if (!await _step.ExecuteTrigger(_buttonClickedTrigger))
					{
						IsBusy = false;
					}
				}
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Copies the named property of the selected item into the named property of the step's
		/// data. With no source name, the whole item is copied.
		/// </summary>
		private void SetSelectedItemDestinationProperty(
			string selectedItemSourcePropertyName,
			string selectedItemDestinationPropertyName,
			object selectedItem)
		{
			// A missing property makes GetProperty return null, and the exception from the
			// following call is logged here rather than stopping the tap.
			try
			{
				object sourceValue = selectedItem;
				var destinationType = _step.DataSource.GetType();

				if (!string.IsNullOrEmpty(selectedItemSourcePropertyName))
					sourceValue = selectedItem
						.GetType()
						.GetProperty(selectedItemSourcePropertyName)
						.GetValue(selectedItem);

				destinationType
					.GetProperty(selectedItemDestinationPropertyName)
					.SetValue(_step.DataSource, sourceValue);
			}
			catch (Exception e)
			{
				Logger.LogException(LogLevel.Error, e);
			}
		}

		private async Task OnBarcodeScanned(string barcode)
		{
			if (_barcodeEventTrigger == null)
				return;

			try
			{
				IsBusy = true;
				_barcodeEventTrigger.EventData = barcode;
				await _step.ExecuteTrigger(_barcodeEventTrigger);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Runs a search when the text is cleared after being non-empty, or when it is longer than
		/// the minimum. With the default of 3, "abc" does not search, "abcd" does, and clearing
		/// runs a search with an empty string.
		/// </summary>
		private async Task ExecuteAutoSearchCommand(object obj)
		{
			if (_searchEventTrigger == null)
				return;

			if (!(obj is TextChangedEventArgs e))
				return;

			if ((string.IsNullOrEmpty(e.NewTextValue) && !string.IsNullOrEmpty(e.OldTextValue)) ||
				(!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length > _minTextLengthBeforeAutoSearch))
				await PerformSearchAsync(e.NewTextValue);
		}

		private async Task ExecuteSearchCommand(string searchText)
		{
			Logger.LogMessage(LogLevel.Info, $"Button Clicked: Text - {searchText}, ViewModel - ListViewModel");
			await PerformSearchAsync(searchText);
		}

		private async Task PerformSearchAsync(string searchText)
		{
			if (_searchEventTrigger == null)
				return;

			try
			{
				IsBusy = true;

				_searchEventTrigger.EventData = searchText;
				await _step.ExecuteTrigger(_searchEventTrigger);
			}
			finally
			{
				IsBusy = false;
			}
		}

		public override void OnDisappearing()
		{
			base.OnDisappearing();
			if (_isIntegratedScannerEnabled)
				_barcodeScanner.DisableScanner();
		}

		public override void OnAppearing()
		{
			base.OnAppearing();
			if (_isIntegratedScannerEnabled)
				_barcodeScanner.EnableScanner(ExecuteBarcodeScan);
		}

		/// <summary>
		/// The scanner's callback is marshalled onto the UI thread, because the handler changes
		/// bound properties such as IsBusy.
		/// </summary>
		private void ExecuteBarcodeScan(string barcode)
		{
			Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => { await OnBarcodeScanned(barcode); });
		}

		public class ListPageConfig : StepConfig
		{
			public ListPageConfig()
			{
			}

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
		}

		/// <summary>
		/// Payload given to the child-flow handler: the flow name, the tapped item (unwrapped) and
		/// the step result configured for this page.
		/// </summary>
		public class ListPageChildFlowInfo
		{
			public string ChildFlowName { get; set; }
			public object SelectedItem { get; set; }
			public StepResult NextStepResult { get; set; }
		}
	}
}
