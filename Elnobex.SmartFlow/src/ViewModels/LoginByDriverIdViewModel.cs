/*
 * Logs a driver on with a driver ID that is typed into Pin or read by a barcode scanner. A scan
 * writes Pin and then runs the same login path as the login command from the base class. A
 * non-blank Pin is stored as login details on the step's data source, and the step is completed
 * along its Default outcome. Preferences for the active system decide whether manual entry is on
 * and whether the scan prompt is shown. The scanner is enabled when the page appears and disabled
 * when it disappears.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class LoginByDriverIdViewModel : LoginViewModelBase
    {
        private readonly IBarcodeScanner _barcodeScanner;
        private string _pin;
        private readonly Step _step;
        public bool ManualEntry { get; set; }
        public bool BarcodeEntryLogonIsVisible { get; set; }

        public LoginByDriverIdViewModel(Step step, ViewModelParameter parms, Helpers.IHostSystemProvider hostSystemProvider, IPreferencesWrapper preferencesWrapper, IBarcodeScanner barcodeScanner) : base(step, parms)
        {
            Title = Strings.AppName;
            _step = step;
            _barcodeScanner = barcodeScanner;

            OnScannedCommand = new Command<string>(async (barcode) => await OnBarcodeScanned(barcode));

            // With no active system, an empty string is passed as the system ID to both preference
            // lookups.
            var activeSystemId = hostSystemProvider.GetActiveSystem()?.Id ?? string.Empty;

            ManualEntry = preferencesWrapper.Get<bool>("Workflow.Logon.DriverPin.ManualEntry", false, activeSystemId);
            BarcodeEntryLogonIsVisible = preferencesWrapper.Get<bool>("Workflow.Logon.BarcodeEntryLogonIsVisible", true, activeSystemId);
        }

        public string LogonText
        {
            get
            {
                if (!BarcodeEntryLogonIsVisible)
                {
                    return Strings.EnterDriverId;
                }

                return Strings.ScanDriverId;
            }
        }

        public System.Windows.Input.ICommand OnScannedCommand { get; set; }

        public string Pin
        {
            get { return _pin; }
            set { SetProperty(ref _pin, value); }
        }

        protected override async Task ExecuteLoginCommandAsync()
        {
            try
            {
                IsBusy = true;

                // A blank or whitespace Pin shows a failure alert and leaves the step incomplete,
                // and the finally block still clears IsBusy.
                if (!CheckCanLogon())
                {
                    await AlertService.DisplayOKAlert(Strings.Logon, Strings.LogonFailed);
                    return;
                }

                var eventId = Logger.StartTimedEvent();

                // DataSource is replaced before CompleteStep runs, so the step receives the
                // current Pin.
                _step.DataSource = new LoginDetails() { Pin = Pin };
                await _step.CompleteStep("Default");

                var eventProperties = new Dictionary<string, object>() { { "Method", "LoginByDriverIdViewModel.ExecuteLoginCommandAsync" } };
                Logger.CompleteTimedEvent(eventId, "Processing", eventProperties);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private bool CheckCanLogon()
        {
            return !string.IsNullOrWhiteSpace(Pin);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Task.Run keeps the possible one-second wait off the calling thread, and OnAppearing
            // returns without waiting for it.
            Task.Run(async () => await WaitForBarcodeScanner());
        }

        private async Task WaitForBarcodeScanner()
        {
            // If the scanner is not yet reported as supported, it is checked once more after one
            // second. If it is still unsupported, scanning stays off for this appearance.
            if(_barcodeScanner.IsScannerSupported != BarcodeScannerSupported.Supported)
            {
                await Task.Delay(1000);
            }

            if(_barcodeScanner.IsScannerSupported == BarcodeScannerSupported.Supported)
            {
                _barcodeScanner.EnableScanner(ExecuteBarcodeScan);
            }
        }

        private void ExecuteBarcodeScan(string barcode)
        {
            OnBarcodeScanned(barcode);
        }

        private async Task OnBarcodeScanned(string barcode)
        {
            Pin = barcode;
            await ExecuteLoginCommandAsync();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _barcodeScanner.DisableScanner();
        }
    }
}
