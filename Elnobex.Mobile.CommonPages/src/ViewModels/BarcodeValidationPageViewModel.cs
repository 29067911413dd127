/*
 * Step view model that completes its step only when the barcode read matches the configured one.
 * Input comes two ways: the hardware scanner's callback, enabled while the page shows, and
 * ValidateCommand, which checks whatever EnteredBarcode holds. Both paths end in ValidateAsync.
 * There the base class's IsBusy flag lets only one check run at a time, and any input arriving
 * meanwhile is dropped. A match completes the step; a mismatch shows the configured message and
 * clears the entry.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Xamarin.Forms;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
    /// <summary>
    /// Completes the step once the barcode the step expects is scanned, or typed in and confirmed
    /// when the page shows an entry. Any other barcode is refused with the step's message.
    /// </summary>
    public class BarcodeValidationPageViewModel : StepViewModelBase
    {
        private readonly IBarcodeScanner _barcodeScanner;
        private readonly BarcodeValidationPageConfig _config;
        private string _enteredBarcode;

        public BarcodeValidationPageViewModel(Step step, ViewModelParameter parms, IBarcodeScanner barcodeScanner) : base(step, parms)
        {
            _barcodeScanner = barcodeScanner;
            _config = (BarcodeValidationPageConfig)step.Config;
            Title = step.Title;

            // EnteredBarcode is read when the command runs, so it checks what the entry holds at
            // the time of the tap.
            ValidateCommand = new Command(async () => await ValidateAsync(EnteredBarcode));
        }

        public string HeaderText => _config.HeaderText;

        public bool ShowEntry => _config.ShowEntry;

        public bool ShowConfirmButton => _config.ShowConfirmButton;

        public string EnteredBarcode
        {
            get => _enteredBarcode;
            set => SetProperty(ref _enteredBarcode, value);
        }

        public ICommand ValidateCommand { get; }

        /// <summary>
        /// The scanner gets a second to come up, as when the app starts again on this page.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on a pool thread so the delay does not hold up the page appearing. If the
            // scanner does not yet report Supported, it waits one second and then enables the
            // callback either way.
            Task.Run(async () =>
            {
                if (_barcodeScanner.IsScannerSupported != BarcodeScannerSupported.Supported)
                {
                    await Task.Delay(1000);
                }

                _barcodeScanner.EnableScanner(OnScanned);
            });
        }

        public override void OnDisappearing()
        {
            _barcodeScanner.DisableScanner();
            base.OnDisappearing();
        }

        /// <summary>
        /// Surrounding spaces and letter case are ignored.
        /// </summary>
        public static bool IsValidBarcode(string barcode, string validBarcode)
        {
            // Example: "  abc123 " against "ABC123" is valid; null, "" or "   " never is, and a
            // null valid barcode matches no input.
            return !string.IsNullOrWhiteSpace(barcode)
                   && string.Equals(barcode.Trim(), validBarcode?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private void OnScanned(string barcode)
        {
            // The scan sets a bound property and may show an alert, so it is posted to the main
            // thread.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                EnteredBarcode = barcode;
                await ValidateAsync(barcode);
            });
        }

        private async Task ValidateAsync(string barcode)
        {
            // Stops a scan and a tap, or two quick scans, from running checks side by side.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            if (IsValidBarcode(barcode, _config.ValidBarcode))
            {
                await Step.CompleteStep();
            }
            else
            {
                // Awaited, so the entry is cleared only after the alert is closed.
                await AlertService.DisplayOKAlert(string.Empty, _config.IncorrectBarcodeMessage);
                EnteredBarcode = string.Empty;
            }

            // Reset only after completion or the closed alert, so scans made while the alert shows
            // are dropped.
            IsBusy = false;
        }

        public class BarcodeValidationPageConfig : StepConfig
        {
            public BarcodeValidationPageConfig(string headerText, string validBarcode, string incorrectBarcodeMessage, bool showEntry, bool showConfirmButton)
            {
                HeaderText = headerText;
                ValidBarcode = validBarcode;
                IncorrectBarcodeMessage = incorrectBarcodeMessage;
                ShowEntry = showEntry;
                ShowConfirmButton = showConfirmButton;
            }

            public string HeaderText { get; }

            public string ValidBarcode { get; }

            public string IncorrectBarcodeMessage { get; }

            /// <summary>
            /// ShowEntry and ShowConfirmButton change only what the page shows, not how barcodes
            /// are checked.
            /// </summary>
            public bool ShowEntry { get; }

            public bool ShowConfirmButton { get; }
        }
    }
}
