/*
 * Runs a workflow step in which the driver logs on to a journey with a trailer id and a tractor
 * id. The trailer id comes from the step's Config, and the tractor id comes from a hardware
 * scanner callback, the scanned-barcode command or a bound entry. Every route ends in
 * ExecuteLogonIfPossible, which checks both ids and sends a journey logon request to the TMC
 * client. An accepted journey is stored in the user session and replaces the app's workflow.
 * Failures show a Retry/OK alert, and Retry reruns the whole logon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Workflows;
using static Elnobex.SmartFlow.Workflows.JourneyLogonByVehicleFlow;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Xamarin.Forms;
using LogLevel = Elnobex.Mobile.Logging.LogLevel;

namespace Elnobex.SmartFlow.ViewModels
{
    public class JourneyLogonViewModel : StepViewModelBase
    {
        /// <summary>
        /// Step result the surrounding flow receives when the driver taps the can't-scan button.
        /// </summary>
        public const string StepResultCantScan = "CantScan";
        /// <summary>
        /// Route classes 5 and 6 are the only ones CheckJourneyIsValid accepts.
        /// </summary>
        private const int RouteClassIdLoading = 5;
        private const int RouteClassIdDelivery = 6;

        private readonly Step _step;
        private readonly IBarcodeScanner _barcodeScanner;
        private string _tractorId;
        private readonly ITmcClient _tmcClient;
        private readonly IDeviceInfo _deviceInfo;
        private readonly TmcUserSession _userSession;

        public ICommand CantScanCommand { get; private set; }
        public ICommand OnScannedCommand { get; private set; }
        public ICommand LogonCommand { get; private set; }
        private JourneyLogonFlowData JourneyLogonFlowData { get; set; }
        public string TrailerId { get; set; }
        /// <summary>
        /// Raises change notification so a bound entry shows a tractor id that a scan has filled
        /// in.
        /// </summary>
        public string TractorId
        {
            get { return _tractorId; }
            set { SetProperty(ref _tractorId, value); }
        }
        public bool ShowEntry { get; set; }
        /// <summary>
        /// ShowEntry is assigned once in SetConfig and does not notify, so this derived value is
        /// fixed for the life of the view model.
        /// </summary>
        public bool ShowCantScan => !ShowEntry;

        public JourneyLogonViewModel(Step step, ViewModelParameter parms, IBarcodeScanner barcodeScanner, ITmcClient tmcClient, IDeviceInfo deviceInfo, ISmartflowApp app)
            : base(step, parms)
        {
            // Runs first so that TrailerId and the flow data are in place before the commands can
            // fire; a step config that is not a Config makes the cast throw.
            SetConfig();

            Title = Strings.JourneyLogon2;
            _barcodeScanner = barcodeScanner;
            _tmcClient = tmcClient;
            _deviceInfo = deviceInfo;
            _userSession = app.TmcUserSession;
            _step = step;

            CantScanCommand = new Command(async () => await ExecuteCantScanCommand());
            OnScannedCommand = new Command<string>(async (barcode) => await OnBarcodeScanned(barcode));
            LogonCommand = new Command(async () => await ExecuteLogonIfPossible(true));
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Moves the scanner wait off the calling thread so that the one-second delay does not
            // hold up appearance.
            Task.Run(async () => await WaitForBarcodeScanner());
        }

        private async Task ExecuteCantScanCommand()
        {
            Logger.LogMessage(LogLevel.Debug, $"Button Clicked: Text - {Strings.CantScan}, ViewModel - JourneyLogonViewModel");

            try
            {
                IsBusy = true;
                await Step.CompleteStep(StepResultCantScan);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks support, waits once for one second if the scanner is not ready yet, then checks
        /// again; if it is still unsupported, no callback is registered.
        /// </summary>
        private async Task WaitForBarcodeScanner()
        {
            if (_barcodeScanner.IsScannerSupported != BarcodeScannerSupported.Supported)
            {
                await Task.Delay(1000);
            }

            if (_barcodeScanner.IsScannerSupported == BarcodeScannerSupported.Supported)
            {
                _barcodeScanner.EnableScanner(ExecuteBarcodeScan);
            }
        }

        /// <summary>
        /// Callback from the hardware scanner. Unlike OnBarcodeScanned, it fills TractorId only
        /// when it is empty, so a typed or earlier value is kept.
        /// </summary>
        private void ExecuteBarcodeScan(string barcode)
        {
            if (string.IsNullOrEmpty(TractorId))
            {
                TractorId = barcode;
            }

            ExecuteLogonIfPossible(false);
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _barcodeScanner.DisableScanner();
        }

        /// <summary>
        /// Always overwrites TractorId with the scanned value before trying to log on.
        /// </summary>
        private async Task OnBarcodeScanned(string barcode)
        {
            TractorId = barcode;
            await ExecuteLogonIfPossible(false);
        }

        /// <summary>
        /// Scan paths pass false so that an incomplete form stays silent, while the Logon button
        /// passes true to show which id is missing.
        /// </summary>
        public async Task ExecuteLogonIfPossible(bool showValidationErrors)
        {
            if (ValidateLogonIsPossible(showValidationErrors))
            {
                await ExecuteLogon();
            }
        }

        /// <summary>
        /// The trailer id is checked first, so only one alert is shown at a time, naming the first
        /// empty field.
        /// </summary>
        private bool ValidateLogonIsPossible(bool showValidationErrors)
        {
            if (string.IsNullOrEmpty(TrailerId))
            {
                if (showValidationErrors)
                {
                    AlertService.DisplayOKAlert(string.Empty, Strings.TrailerIdRequired);
                }

                return false;
            }

            if (string.IsNullOrEmpty(TractorId))
            {
                if (showValidationErrors)
                {
                    AlertService.DisplayOKAlert(string.Empty, Strings.TractorIdRequired);
                }

                return false;
            }

            return true;
        }

        private async Task ExecuteLogon()
        {
            IsBusy = true;
            var logonFailed = false;
            var retryRequested = false;
            var eventId = Logger.StartTimedEvent();

            try
            {
                // The request type is fully qualified, which keeps it apart from other
                // JourneyLogon names in scope.
                TMCRWSRequestMeta.Core.RequestObjects.JourneyLogon tmcLogonRequest = null;
                try
                {
                    tmcLogonRequest = new TMCRWSRequestMeta.Core.RequestObjects.JourneyLogon
                    {
                        DriverId = _userSession.Driver.Id,
                        Device = new JourneyDevice { Id = _deviceInfo.DeviceId() },
                        TractorId = _tractorId,
                        TrailerId = TrailerId,
                        CurrentJourneyId = -1
                    };
                    
                    // Validation has already ensured that both ids are non-empty. If the same
                    // barcode was given for both, the tractor id is blanked so the request carries
                    // only the trailer.
                    if (tmcLogonRequest.TractorId.Equals(tmcLogonRequest.TrailerId))
                    {
                        tmcLogonRequest.TractorId = string.Empty;
                    }

                    var multiJourneyLogon = await _tmcClient.PerformJourneyLogOn(tmcLogonRequest);
                    // Only the first journey in the response is used.
                    var journey = new Journey(multiJourneyLogon.Journeys[0]);

                    var valid = await CheckJourneyIsValid(journey);
                    // A journey can pass the route-class check and still be rejected when any
                    // vehicle resource has no profile; this is treated as a failure the driver can
                    // retry.
                    if (valid && journey.VehicleResources.Any(x => x.Profile == null))
                    {
                        logonFailed = true;
                        retryRequested = await AlertService.DisplayAlert(string.Empty, Strings.MissingVehicleProfiles,
                            Strings.Retry, Strings.OK);
                    }
                    else if (valid)
                    {
                        // Session state is set before StartWorkflow, so the new workflow can read
                        // the tractor, trailer and journey data.
                        _userSession.Tractor = journey.TractorResource;
                        _userSession.Trailer = journey.TrailerResource;
                        _userSession.JourneyFlowData = new JourneyFlowData(journey);

                        StartWorkflow(_userSession.JourneyFlowData);
                    }

                    // Timing is recorded only when no exception reached a catch block.
                    Logger.CompleteTimedEvent(eventId, "Processing",
                        new Dictionary<string, object>
                            {
                                { "Method", "JourneyLogonViewModel.ExecuteLogon"}
                            } );
                }
                catch (UnsuccessfulResponseException ure)
                {
                    Logger.LogException(LogLevel.Error, ure);
                    // The error code is mapped to a user message, and an HTTP 401 replaces that
                    // message with the unauthorized text.
                    var message = IoC.ServiceLocator.Resolve<IStatusCodeHelper>().GetErrorMessage(ure.ErrorCode);
                    if (ure.HttpStatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        message = Strings.Unauthorized;
                    }

                    logonFailed = true;
                    retryRequested = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
                }
                catch (TaskCanceledException tce)
                {
                    Logger.LogException(LogLevel.Error, tce);
                    logonFailed = true;
                    retryRequested = await AlertService.DisplayAlert(string.Empty, Strings.ConnectionError,
                        Strings.Retry, Strings.OK);
                }
                catch (NoConnectionException nce)
                {
                    Logger.LogException(LogLevel.Error, nce);
                    logonFailed = true;
                    retryRequested = await AlertService.DisplayAlert(string.Empty, Strings.ConnectionError,
                        Strings.Retry, Strings.OK);
                }
                catch (Exception ex)
                {
                    Logger.LogException(LogLevel.Error, ex);
                    logonFailed = true;
                    retryRequested = await AlertService.DisplayAlert(string.Empty, Strings.UnexpectedError, Strings.Retry,
                        Strings.OK);
                }
            }
            finally
            {
                // IsBusy is cleared before the retry check, so each retried call sets it again
                // itself.
                IsBusy = false;
            }

            // Retry calls this method again without any limit on depth. Every other outcome,
            // including a successful logon, completes the step with "UnsuccessfulResponse".
            if (logonFailed && retryRequested)
            {
                await ExecuteLogon();
            }
            else
            {
                await _step.CompleteStep("UnsuccessfulResponse");
            }
        }

        /// <summary>
        /// A null journey is reported as an invalid tractor id; any route class other than 5 or 6
        /// is rejected with its own alert.
        /// </summary>
        private async Task<bool> CheckJourneyIsValid(Journey journey)
        {
            if (journey == null)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidTractorId);
                return false;
            }

            if (journey.RouteClassId != RouteClassIdLoading && journey.RouteClassId != RouteClassIdDelivery)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.UnhandledRouteClassId);
                return false;
            }

            return true;
        }

        private void StartWorkflow(JourneyFlowData journeyFlowData)
        {
            var workflowBuilder = new WorkflowBuilder();
            // The new flow is chosen by the journey's route class, so only the classes accepted
            // above reach this call.
            var workflow = workflowBuilder.BuildFlow(journeyFlowData.Journey.RouteClassId);

            // The app is resolved from the container here, although the constructor receives the
            // same interface for the session.
            var app = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            app.SetWorkflow(workflow, true);

        }

        private void SetConfig()
        {
            var config = (Config)Step.Config;
            ShowEntry = config.ShowEntry;
            JourneyLogonFlowData = config.JourneyLogonFlowData;

            TrailerId = JourneyLogonFlowData.TrailerId;
        }

        /// <summary>
        /// Settings the flow definition gives this step: whether manual entry is shown, and the
        /// flow data that supplies the trailer id.
        /// </summary>
        public class Config : StepConfig
        {
            public bool ShowEntry { get; set; }
            public JourneyLogonFlowData JourneyLogonFlowData { get; set; }

            public Config(bool showEntry, JourneyLogonFlowData journeyLogonFlowData)
            {
                ShowEntry = showEntry;
                JourneyLogonFlowData = journeyLogonFlowData;
            }
        }
    }
}
