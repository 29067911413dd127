/*
 * Logs a haulier on with a PIN that is typed into HaulierPin or read by a barcode scanner. The
 * login path exchanges the PIN with the TMC client for a haulier ID, downloads the workflow, loads
 * its config and completes the step along Default. It then starts the messaging service, marks the
 * app logged in and saves its state. Each failure is logged and shown as an alert chosen by the
 * exception type, and the timed event is closed on every exit. The scanner is enabled on appearing
 * and disabled on disappearing, and each scan runs the same login path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.RmqService;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Barcode.Input;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class LoginByHaulierPinViewModel : LoginViewModelBase
    {
        private readonly ITmcClient _tmcClient;
        private readonly ISmartflowApp _app;
        private readonly IWorkflowDownloader _workflowDownloader;
        private readonly IWorkflowConfigLoader _workflowConfigLoader;
        private readonly Step _step;
        private string _haulierPin;

        /// <summary>
        /// Unlike the other services, which arrive through the constructor, this one comes from the
        /// service locator when the object is built.
        /// </summary>
        private readonly IBarcodeScanner _barcodeScanner = IoC.ServiceLocator.Resolve<IBarcodeScanner>();

        public LoginByHaulierPinViewModel(
            Step step,
            ViewModelParameter parms,
            ITmcClient tmcClient,
            ISmartflowApp app,
            IWorkflowDownloader workflowDownloader,
            IWorkflowConfigLoader workflowConfigLoader) : base(step, parms)
        {
            Title = Strings.AppName;
            _step = step;
            _tmcClient = tmcClient;
            _app = app;
            _workflowDownloader = workflowDownloader;
            _workflowConfigLoader = workflowConfigLoader;
            OnBarcodeScannedCommand = new Command<string>(async (barcode) => await ExecuteOnBarcodeScannedCommand(barcode));
        }

        public string HaulierPin
        {
            get { return _haulierPin; }
            set { SetProperty(ref _haulierPin, value); }
        }

        public ICommand OnBarcodeScannedCommand { get; }

        protected override async Task ExecuteLoginCommandAsync()
        {
            // The timed event and its properties are created outside the try, so the finally block
            // can complete the event on every exit, including the early return for a blank PIN.
            var eventId = Logger.StartTimedEvent();
            var eventProperties = new Dictionary<string, object> { { "Method", "LoginByHaulierPinViewModel.ExecuteLoginCommandAsync" } };
            try
            {
                IsBusy = true;
                // CheckCanLogon shows its own alert for a blank PIN, so this return adds none.
                if (!await CheckCanLogon())
                {
                    return;
                }

                // Order matters: the haulier ID is set before the workflow download and config
                // load, and IsLoggedIn is set only after the step and the messaging service have
                // started, then saved with the haulier ID. Any failure leaves IsLoggedIn unchanged.
                _app.HaulierId = await _tmcClient.RequestHaulierId(HaulierPin);
                await _workflowDownloader.DownloadWorkflow();
                await _workflowConfigLoader.LoadConfig();
                await _step.CompleteStep("Default");
                IoC.ServiceLocator.Resolve<IRmqServiceController>().StartService();
                _app.IsLoggedIn = true;
                _app.SaveState();
            }
            catch (UnsuccessfulResponseException ex)
            {
                Logger.LogException(Elnobex.Mobile.Logging.LogLevel.Error, ex);
                // The status code helper turns the error code carried by the failed response into
                // the message shown to the user.
                var message = IoC.ServiceLocator.Resolve<IStatusCodeHelper>().GetErrorMessage(ex.ErrorCode);
                await AlertService.DisplayOKAlert(string.Empty, message);
            }
            catch (TaskCanceledException ex)
            {
                // A cancelled task is reported with the same connection error message as a missing
                // connection.
                Logger.LogException(Elnobex.Mobile.Logging.LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(string.Empty, Strings.ConnectionError);
            }
            catch (NoConnectionException ex)
            {
                Logger.LogException(Elnobex.Mobile.Logging.LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(string.Empty, Strings.ConnectionError);
            }
            catch (Exception ex)
            {
                // Any other failure, including one from the download, the config load or the step
                // completion, gets the generic login error.
                Logger.LogException(Elnobex.Mobile.Logging.LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(Strings.Logon, Strings.LoginError);
            }
            finally
            {
                IsBusy = false;
                Logger.CompleteTimedEvent(eventId, "Processing", eventProperties);
            }
        }

        private async Task ExecuteOnBarcodeScannedCommand(string barcode)
        {
            HaulierPin = barcode;
            await ExecuteLoginCommandAsync();
        }

        /// <summary>
        /// Blank or whitespace PINs are rejected with a prompt to scan or enter one. Any other text
        /// passes, and whether the PIN is valid is left to the TMC request.
        /// </summary>
        private async Task<bool> CheckCanLogon()
        {
            if (string.IsNullOrWhiteSpace(HaulierPin))
            {
                await AlertService.DisplayOKAlert(Strings.HaulierPin, Strings.ScanOrEnterHaulierPin);
                return false;
            }

            return true;
        }



        public override void OnAppearing()
        {
            base.OnAppearing();
            // Runs the scanner wait in the background so that OnAppearing returns at once.
            Task.Run(async () => await WaitForBarcodeScanner());
        }

        private async Task WaitForBarcodeScanner()
        {
            // A scanner not reported as supported is checked once more after one second. If it is
            // still unsupported, scanning stays off.
            if (_barcodeScanner.IsScannerSupported != BarcodeScannerSupported.Supported)
            {
                await Task.Delay(1000);
            }

            if (_barcodeScanner.IsScannerSupported == BarcodeScannerSupported.Supported)
            {
                _barcodeScanner.EnableScanner(ExecuteBarcodeScan);
            }
        }

        private void ExecuteBarcodeScan(string barcode)
        {
            ExecuteOnBarcodeScannedCommand(barcode);
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _barcodeScanner.DisableScanner();
        }

        /// <summary>
        /// An empty config type for this step that adds no settings to StepConfig.
        /// </summary>
        public class LoginByHaulierPinViewModelConfig : StepConfig { }
    }
}
