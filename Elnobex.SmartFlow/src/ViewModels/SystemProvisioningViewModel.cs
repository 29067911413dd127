/*
 * View model for setting up a host system from a provisioning code or a scanned vCard QR code, or
 * for moving on to the manual details page. A provisioning code is sent to the micro service, and
 * its reply fills the system name, URL and workflow id. A scan fills the same fields from the
 * vCard's N:, URL: and WF: lines. Both paths end in ExecuteSaveAsync, which copies the fields onto
 * HostSystem, ties the service connection to the system's id, validates, stores both, and then
 * activates the system or pops back to the previous page. This view model only assigns the default
 * service connection, in its constructor.
 */
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Communication;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace Elnobex.SmartFlow.ViewModels
{
    public partial class SystemProvisioningViewModel : SystemBaseViewModel
    {
        private readonly ILogger _logger;
        private readonly INativeCameraBarcodeScanner _nativeBarcodeCameraScanner;
        private readonly INavigationService _navigationService;
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly IMicroServiceClient _microServiceClient;
        private string _provisionCode;

        public SystemProvisioningViewModel(ViewModelParameter parms,
            INativeCameraBarcodeScanner nativeBarcodeCameraScanner,
            IWorkflowDownloader workflowDownloader,
            Mobile.Workflow.IWorkflowReader workflowReader,
            Mobile.Workflow.IWorkflowConfigReader workflowConfigReader,
            IHostSystemHandler hostSystemHandler,
            IMicroServiceClient microServiceClient)
            : base(parms, workflowDownloader, workflowReader, workflowConfigReader, hostSystemHandler)
        {
            _navigationService = parms.NavigationService;
            _nativeBarcodeCameraScanner = nativeBarcodeCameraScanner;
            _microServiceClient = microServiceClient;
            _logger = parms.Logger;
            _couchbaseDataService = DataServiceProxy.CouchbaseDataService;

            Title = Strings.SystemProvisioning;

            SendCodeCommand = new Command(async () => await OnSendCodeCommand());
            QrCodeCommand = new Command(async () => await OnQrCodeCommand());
            ManualSystemEntryCommand = new Command(async () => await OnManualSystemEntryCommand());

            // There is no connection picker here. The default connection is used, and UpdateSystem
            // later gives it the system's id and key.
            SelectedServiceConnection = ServiceConnection.DefaultServiceConnection;
        }

        private async Task OnSendCodeCommand()
        {        
            IsBusy = true;
            await ExecuteSendCodeAsync();
            IsBusy = false;
        }

        private async Task OnQrCodeCommand()
        {
            IsBusy = true;
            await ExecuteReadQrCodeAsync();
            IsBusy = false;
        }

        private async Task OnManualSystemEntryCommand()
        {
            IsBusy = true;
            await ExecuteManualSystemEntryAsync();
            IsBusy = false;
        }

        #region ICommand

        /// <summary>
        /// Send Code Command
        /// </summary>
        public ICommand SendCodeCommand { get; }

        /// <summary>
        /// Manual System Command
        /// </summary>
        public ICommand ManualSystemEntryCommand { get; }

        /// <summary>
        /// Scan Command
        /// </summary>
        public ICommand QrCodeCommand { get; }

        #endregion

        #region Binding

        /// <summary>
        /// Provision Code
        /// </summary>
        public string ProvisionCode
        {
            get => _provisionCode;
            set => SetProperty(ref _provisionCode, value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Navigate to the manual system entry view
        /// </summary>
        private async Task ExecuteManualSystemEntryAsync()
        {

            _logger.LogMessage(LogLevel.Info, "Manual System Setup button clicked");

            // SetSystem is not called on the resolved details view model, so its page opens in
            // whatever mode the instance holds, which is Add for a fresh one.
            SystemDetailsViewModel systemDetailsViewModel = Mobile.IocContainer.IoC.ServiceLocator.Resolve<SystemDetailsViewModel>();

            Page page = PageFactory.GetPage<SystemDetailsViewModel>(systemDetailsViewModel);

            await NavigationService.Push(page);
        }

        /// <summary>
        /// Executes Send Code asynchronously.
        /// </summary>
        private async Task ExecuteSendCodeAsync()
        {
            _logger.LogMessage(LogLevel.Info, "Send Provisioning Code button clicked");

            try
            {
                // Any failure here or in the preference write below, including a null reply, goes
                // to the catch and skips saving.
                ProvisioningInfo provisioningInfo = await _microServiceClient.GetMobileProvisioningInfoAsync(ProvisionCode);

                Name = provisioningInfo.TmcSystemName;
                Url = provisioningInfo.TmcSystemUrl;
                WorkflowId = provisioningInfo.WorkflowId;
                // The organisation is the system's InstanceGuid, which the workflow download asks
                // for.
                Mobile.IocContainer.IoC.ServiceLocator.Resolve<Mobile.Core.Helpers.IPreferencesWrapper>()
                    .Set("InstanceGuid", provisioningInfo.OrganisationId, HostSystem.Id);
            }
            catch (Exception exception)
            {
                // The failure is logged as a warning and shown as an alert. Nothing is stored,
                // though the fields may already hold values copied from the reply.
                _logger.LogException(LogLevel.Warning, exception);

                await AlertService.DisplayOKAlert(Title, Strings.FailedToGetSystemDetails);

                return;
            }

            // Reached only after both the provisioning reply and the preference write have
            // succeeded.
            await ExecuteSaveAsync();
        }

        /// <summary>
        /// Opens the camera to read a system QR code; OnScanListener takes the result.
        /// </summary>
        private async Task ExecuteReadQrCodeAsync()
        {
            _logger.LogMessage(LogLevel.Info, "Scan QR Code button clicked");

            // The scan result is handled in OnScanListener, not by code after this await.
            await _nativeBarcodeCameraScanner.ScanAsync(OnScanListener);
        }

        private void OnScanListener(BarcodeScanResult result)
        {
            // Nothing happens when no barcode was captured.
            if (result.BarcodeCaptured)
            {
                string rawBarcode = result.Data;

                // The payload must begin with BEGIN:VCARD and end exactly with END:VCARD, ignoring
                // case. A trailing newline after END:VCARD fails the second check, because
                // LastIndexOf then no longer equals Length minus 9.
                if (rawBarcode.IndexOf("BEGIN:VCARD", StringComparison.OrdinalIgnoreCase) != 0
                    || rawBarcode.LastIndexOf("END:VCARD", StringComparison.OrdinalIgnoreCase) !=
                    rawBarcode.Length - "END:VCARD".Length)
                {
                    // The alert task is not awaited, so the listener returns straight away.
                    AlertService.DisplayOKAlert(Title, Strings.UnrecognisedBarcode);
                    return;
                }

                // Cleared first, so a field whose line is missing ends up empty instead of keeping
                // an earlier value.
                Name = string.Empty;
                Url = string.Empty;
                WorkflowId = string.Empty;

                // Splitting on '\n' leaves any '\r' at the end of a line. The Trim calls below
                // remove it from the extracted values.
                string[] lines = rawBarcode.Split('\n');

                foreach (string line in lines)
                {
                    // Prefixes match only at the start of a line, ignoring case, and a later line
                    // with the same prefix overwrites an earlier one. Example: the line "n: Depot
                    // A" sets Name to "Depot A".
                    if (line.IndexOf("N:", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        Name = line.Substring("N:".Length).Trim();
                    }
                    else if (line.IndexOf("URL:", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Only the URL goes through PrepareURI; the name and workflow id are only
                        // trimmed.
                        Url = PrepareURI(line.Substring("URL:".Length).Trim());
                    }
                    else if (line.IndexOf("WF:", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        WorkflowId = line.Substring("WF:".Length).Trim();
                    }
                }

                // Starts the save on the main thread without awaiting it, so the listener returns
                // before saving finishes.
                MainThread.InvokeOnMainThreadAsync(ExecuteSaveAsync);
            }
        }

        /// <summary>
        /// Validates and saves the system, then activates it or returns to the previous page.
        /// </summary>
        private async Task ExecuteSaveAsync()
        {

            _logger.LogMessage(LogLevel.Info, "Validating and saving system");

            // Fields are prepared before UpdateSystem copies them, so validation and storage see
            // the prepared values.
            PrepareFields();
            UpdateSystem();

            // Always validated as a new system with no original name. A false result ends the save
            // before anything is stored.
            if (!await CheckIsValid(true, null))
            {
                return;
            }

            // The connection is stored before the system. UpdateSystem has already given it the
            // system's id and key.
            _couchbaseDataService.Save(SelectedServiceConnection);

            _couchbaseDataService.Save(HostSystem);

            Logger.LogEvent("SystemSaved",
                new Dictionary<string, object>
                {
                    {"Name", HostSystem.Name},
                    {"URL", HostSystem.TmcBaseUrl},
                    {"WorkFlowID", HostSystem.WorkflowId},
                    {"Environment", SelectedServiceConnection.Environment.ToString()}
                });

            // During first-time setup the system is activated directly. Otherwise
            // CheckSetActiveSystem runs and the page is popped. OnSaveComplete is invoked in both
            // cases.
            if (FirstTimeSetup)
            {
                var hostSystemActivator = new HostSystemActivator(_couchbaseDataService);
                hostSystemActivator.SetActiveSystem(HostSystem);
                OnSaveComplete?.Invoke();
            }
            else
            {
                // Passes false, so no service connection reset is requested from this page.
                await CheckSetActiveSystem(false);
                await NavigationService.Pop();
                OnSaveComplete?.Invoke();
            }
        }

        private void UpdateSystem()
        {
            HostSystem.Name = Name;
            HostSystem.TmcBaseUrl = Url;
            HostSystem.WorkflowId = WorkflowId;
            // Clears the workflow version whenever the fields are applied to the system.
            HostSystem.WorkflowVersion = null;

            // Links the connection to the system by id and by the key that KeyForId derives from
            // that id.
            SelectedServiceConnection.Id = HostSystem.Id;
            SelectedServiceConnection.Key = ServiceConnection.KeyForId(HostSystem.Id);
        }

        #endregion
    }
}
