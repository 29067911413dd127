using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using static Elnobex.SmartFlow.Workflows.JourneyLogonByVehicleFlow;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// View model that supports the journey flow for trailers
    /// </summary>
    public class JourneyLogonForTrailerViewModel : StepViewModelBase
    {
        /// <summary>
        /// Step result used to branch the flow to manual entry when scanning is not possible.
        /// </summary>
        public const string StepResultCantScan = "CantScan";

        /// <summary>
        /// The unique identification of the trailer
        /// </summary>
        private string _trailerId;
        public bool ShowEntry { get; set; }
        public bool ShowCantScan => !ShowEntry;

        private JourneyLogonFlowData JourneyLogonFlowData { get; set; }

        private readonly IBarcodeScanner _barcodeScanner;

        public ICommand CantScanCommand { get; private set; }
        public ICommand ContinueCommand { get; private set; }

        public ICommand OnScannedCommand { get; private set; }

        /// <summary>
        /// The unique identification of the trailer
        /// </summary>
        public string TrailerId
        {
            get => _trailerId;
            set => SetProperty(ref _trailerId, value);
        }


        /// <inheritdoc />
        public override void OnAppearing()
        {
            base.OnAppearing();
            // Runs off the UI thread so the one-second wait for the scanner does not block the
            // page.
            Task.Run(async () => await WaitForBarcodeScanner());
        }

        private async Task WaitForBarcodeScanner()
        {
            // Waits one second for the scanner to report support, then checks once more; if still
            // unsupported, scanning stays off.
            if (_barcodeScanner.IsScannerSupported !=
                BarcodeScannerSupported.Supported)
            {
                await Task.Delay(1000);
            }

            //Enable the scanner once the page is loaded
            if (_barcodeScanner.IsScannerSupported == BarcodeScannerSupported.Supported)
            {
                _barcodeScanner.EnableScanner(ExecuteBarcodeScan);
            }
        }

        public void ExecuteBarcodeScan(string barcode)
        {
            // The returned task is not awaited, so the scanner callback does not wait for
            // validation.
            OnBarcodeScanned(barcode);
        }
        /// <summary>
        /// Initializes a new instance of the JourneyLogonForTrailerViewModel class
        /// </summary>
        /// <param name="step">
        /// The instance of the current workflow step
        /// </param>
        /// <param name="parms">
        /// Dependency injection view model parameters
        /// </param>
        /// <param name="barcodeScanner">
        /// Contains functionality for using a barcode scanner
        /// </param>
        public JourneyLogonForTrailerViewModel(Step step, ViewModelParameter parms, IBarcodeScanner barcodeScanner) : base(step, parms)
        {
            // SetConfig reads Step.Config, which the base constructor has already set; the config
            // must be a Config or the cast throws.
            SetConfig();
            Title = Strings.JourneyLogon1;
            _barcodeScanner = barcodeScanner;

            CantScanCommand = new Command(async () => await ExecuteCantScanCommand());

            OnScannedCommand = new Command<string>(async (barcode) => await OnBarcodeScanned(barcode));

            ContinueCommand = new Command(async () => await ValidateTrailerId());
        }

        private async Task ExecuteCantScanCommand()
        {
            Logger.LogMessage(LogLevel.Debug, $"Button Clicked: Text - {Strings.CantScan}, ViewModel - JourneyLogonForTrailerViewModel");

            IsBusy = true;
            try
            {
                await Step.CompleteStep(StepResultCantScan);
            }
            finally
            {
                IsBusy = false;
            }
        }

       

        private async Task OnBarcodeScanned(string barcode)
        {
            // The scanned value replaces any typed id before validation.
            TrailerId = barcode;

            await ValidateTrailerId();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            // Scanning stops when the page leaves so scans do not fill in an id on another page.
            _barcodeScanner.DisableScanner();
        }

        /// <summary>
        /// Validates the physical or manually input trailer id
        /// </summary>
        private async Task ValidateTrailerId()
        {
            // An empty or null id only shows an alert; whitespace passes this check.
            if (string.IsNullOrEmpty(TrailerId))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.TrailerIdRequired);
                return;
            }

            // The id is written to the shared flow data before completing, so the next step can
            // read it.
            JourneyLogonFlowData.TrailerId = TrailerId;
            await Step.CompleteStep("Default");
        }
      
        /// <summary>
        /// Sets properties from the config
        /// </summary>
        private void SetConfig()
        {
            var stepConfig = (Config)Step.Config;
            ShowEntry = stepConfig.ShowEntry;
            JourneyLogonFlowData = stepConfig.JourneyLogonFlowData;
        }

        /// <summary>
        /// The step config containing parameters to initialise the JourneyLogonForTrailerViewModel
        /// </summary>
        public class Config : StepConfig
        {
            /// <summary>
            /// Indicates if the user needs to scan the trailer.
            /// If false, the user will instead be able to continue using an alternate method
            /// </summary>
            public bool ShowEntry { get; set; }

            /// <summary>
            ///  Micro service data flow
            /// </summary>
            public JourneyLogonFlowData JourneyLogonFlowData { get; set; }

            public Config(bool showEntry, JourneyLogonFlowData journeyLogonFlowData)
            {
                ShowEntry = showEntry;
                JourneyLogonFlowData = journeyLogonFlowData;
            }
        }
    }
}
