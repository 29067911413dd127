/*
 * Lets the user choose and pair a Bluetooth printer for the printing flow. Construction fills the
 * device list from the paired devices. A scan swaps in the list returned by the Bluetooth service
 * and is stopped by the user, by selecting a device, or by a ten-second timeout. Selecting a
 * device stops any scan, highlights that device and enables the connect button. Pairing then saves
 * the device's MAC address into the flow's printing model before it pairs the device or offers the
 * test print page. The current CancellationTokenSource is shared by the scan start, StopScan and
 * the timeout callback, and only one is held at a time.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Printing.Models;
using Elnobex.Mobile.Printing.Resources;
using Elnobex.Mobile.Printing.Services;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing.ViewModels
{
    public class PairPrinterViewModel : ViewModelBase
    {
        private readonly IPrintingFlow _printingFlow;
        private readonly IBluetoothService _bluetoothService;
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private DeviceModel _selectedDevice;
        /// <summary>
        /// Source for the running scan, or null when no scan is active. The cancellation callback
        /// compares its identity to tell whether that callback belongs to the current scan.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private ObservableCollection<DeviceModel> _scannedDevices;
        private bool _enableConnectDeviceButton;
        private bool _isScanning;
        /// <summary>
        /// Prefixes for log messages, one per operation, so each log line can be matched to the
        /// method that wrote it.
        /// </summary>
        private static readonly string OperationLoadPairedDevices =
            $"{nameof(PairPrinterViewModel)}_LoadPairedDevices";

        private static readonly string OperationScanDevicesAsync =
            $"{nameof(PairPrinterViewModel)}_ScanDevicesAsync";

        private static readonly string OperationPairDeviceAsync =
            $"{nameof(PairPrinterViewModel)}_PairDeviceAsync";

        private static readonly string OperationStopScan =
            $"{nameof(PairPrinterViewModel)}_StopScan";

        public PairPrinterViewModel(
            IPrintingFlow printingFlow,
            IBluetoothService bluetoothService,
            ILogger logger,
            INavigationService navigationService)
        {
            _printingFlow = printingFlow;
            _bluetoothService = bluetoothService;
            _logger = logger;
            _navigationService = navigationService;
            // Execute on these async commands does not wait for the task, so each method handles
            // its own exceptions.
            ScanDevicesCommand = new Command(async () => await ScanDevicesAsync());
            SelectDeviceCommand = new Command<DeviceModel>(SelectDevice);
            PairDeviceCommand = new Command(async () => await PairDeviceAsync());
            StopScanCommand = new Command(StopScan);
            // Runs before the constructor returns. If the service throws, the list starts empty
            // rather than unset.
            LoadPairedDevices();
        }

        #region Load Paired Device Operations
        /// <summary>
        /// Fills the list with the devices the Bluetooth service reports as paired. Any exception
        /// is logged and replaced by an empty collection, so bindings and SelectDevice still have a
        /// list to work on.
        /// </summary>
        private void LoadPairedDevices()
        {
            try
            {
                _logger.LogMessage(LogLevel.Debug, $"{OperationLoadPairedDevices}- Loading paired devices...");
                ScannedDevices = _bluetoothService.GetPairedDevices();
                _logger.LogMessage(LogLevel.Debug, $"{OperationLoadPairedDevices}- Paired devices loaded successfully.");
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
                ScannedDevices = new ObservableCollection<DeviceModel>();
            }
        }

        public ObservableCollection<DeviceModel> ScannedDevices
        {
            get => _scannedDevices;
            set => SetProperty(ref _scannedDevices, value);
        }

        public bool EnableConnectDeviceButton
        {
            get => _enableConnectDeviceButton;
            set => SetProperty(ref _enableConnectDeviceButton, value);
        }

        public bool IsScanning
        {
            get => _isScanning;
            set
            {
                // SetProperty reports whether the value changed. Only then is IsNotScanning's
                // change raised, because that property is derived from this field and has no
                // setter of its own.
                if (SetProperty(ref _isScanning, value))
                {
                    OnPropertyChanged(nameof(IsNotScanning));
                }
            }
        }

        public bool IsNotScanning => !IsScanning;
        #endregion

        #region Scan Commands
        public ICommand ScanDevicesCommand { get; }
        /// <summary>
        /// Starts a scan. The connect button is disabled first, so a device chosen earlier cannot
        /// be paired until one is selected again. With Bluetooth off, it alerts, opens the system
        /// Bluetooth settings where the platform allows, and returns without touching IsScanning or
        /// IsBusy.
        /// </summary>
        private async Task ScanDevicesAsync()
        {
            try
            {
                _logger.LogMessage(LogLevel.Debug, $"{OperationScanDevicesAsync}- Started scanning bluetooth devices...");
                EnableConnectDeviceButton = false;
                if (!_bluetoothService.IsBluetoothEnabled)
                {
                    _logger.LogMessage(LogLevel.Debug, $"{OperationScanDevicesAsync}- Bluetooth not enabled.");

                    await _navigationService.DisplayAlertAsync(Strings.TitleScanFailed, Strings.BluetoothNotEnabled, Strings.Ok);

                    if (_bluetoothService.CanOpenBluetoothSettings)
                    {
                        _bluetoothService.OpenBluetoothSettings();
                    }
                    return;
                }
                IsScanning = true;
                IsBusy = true;
                _cancellationTokenSource = new CancellationTokenSource();
                var cancellationToken = _cancellationTokenSource.Token;
                // The token passed to the service here is the one that StopScan or the timeout
                // later cancels. The list is replaced by whatever collection the service returns.
                ScannedDevices = _bluetoothService
                    .ScanDevices(cancellationToken);
                // 10000 ms: the token cancels itself ten seconds after this point unless StopScan
                // cancels it earlier.
                _cancellationTokenSource.CancelAfter(10000);
                // The callback runs on whichever thread cancels the token, including the timer
                // thread after the timeout, so StopScan is posted to the main thread and runs
                // only while this scan's source is still the current one.
                var scanSource = _cancellationTokenSource;
                cancellationToken.Register(() => Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (_cancellationTokenSource == scanSource)
                    {
                        StopScan();
                    }
                }));
                _logger.LogMessage(LogLevel.Debug, $"{OperationScanDevicesAsync}- Bluetooth devices scanned successfully.");
            }
            catch (Exception e)
            {
                // On failure the user sees a generic alert and the busy flag is cleared.
                _logger.LogException(LogLevel.Error, e);
                await _navigationService.DisplayAlertAsync(Strings.TitleScanFailed, Strings.UnexpectedErrorOccurred, Strings.Ok);
                IsBusy = false;
            }
        }
        #endregion

        #region Stop Scan Commands
        public ICommand StopScanCommand { get; }
        /// <summary>
        /// Ends the current scan, whether it is called by the stop command, by SelectDevice or by
        /// the token's callback. With no scan running it only clears the flags, since
        /// CleanupCancellationToken returns early on a null source.
        /// </summary>
        private void StopScan()
        {
            _logger.LogMessage(LogLevel.Debug, $"{OperationStopScan}- Bluetooth scan stopped.");
            IsBusy = false;
            IsScanning = false;
            // Cancelling here also fires the registration on this token; the posted call finds
            // the source already replaced and does nothing, so no recursion.
            CleanupCancellationToken();
        }
        /// <summary>
        /// Cancels and disposes the current source and then clears the field. Setting it to null is
        /// what makes any callback already posted for that source skip StopScan.
        /// </summary>
        private void CleanupCancellationToken()
        {
            if (_cancellationTokenSource == null)
            {
                return;
            }

            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
        }
        #endregion

        #region Select Device Commands
        public ICommand SelectDeviceCommand { get; }

        /// <summary>
        /// Marks one device as chosen, stopping a running scan first. Every item is reset to the
        /// default background before the chosen one gets the highlight colour, so at most one row
        /// is highlighted. deviceModel must not be null, because its colour is set directly.
        /// </summary>
        private void SelectDevice(DeviceModel deviceModel)
        {
            if (IsScanning)
            {
                StopScan();
            }
            // ToList takes a snapshot of the collection so ForEach can be used over its items.
            ScannedDevices.ToList().ForEach(item =>
            {
                item.SelectedItemBackgroundColour = Color.Default;
            });
            _selectedDevice = deviceModel;
            _selectedDevice.SelectedItemBackgroundColour = Color.FromHex("#E4E4E4");

            // A new collection instance with the same items makes the bound list pick up the
            // changed background colours. The explicit notification raises the change again,
            // whatever SetProperty did.
            ScannedDevices = new ObservableCollection<DeviceModel>(ScannedDevices);
            OnPropertyChanged(nameof(ScannedDevices));

            // Pairing is offered only once a device is held in _selectedDevice.
            EnableConnectDeviceButton = true;
        }
        #endregion

        #region Pair Device Commands
        public ICommand PairDeviceCommand { get; }

        /// <summary>
        /// Pairs the selected device. The MAC address is saved to the printing model before any
        /// pairing attempt, so it stays saved even when pairing fails. An already paired device
        /// skips pairing: the user is asked whether to continue, and on yes the test print page is
        /// shown. Otherwise the service's result picks the success or failure path. Any exception
        /// shows a generic alert and clears IsBusy.
        /// </summary>
        private async Task PairDeviceAsync()
        {
            IsBusy = true;
            try
            {
                _logger.LogEvent($"{OperationPairDeviceAsync}- Processing pair device request for device: {_selectedDevice.MacAddress}");

                _printingFlow.PrintingModel.PrinterAddress = _selectedDevice.MacAddress;

                _printingFlow.SavePrintingModel();

                if (_selectedDevice.Device.PairingStatus == Plugin.BluetoothLE.PairingStatus.Paired)
                {
                    _logger.LogEvent($"{OperationPairDeviceAsync}- Device: {_selectedDevice.MacAddress} already paired.");

                    if (await _navigationService.DisplayYesOrNoAlertAsync(Strings.TitlePairDevice, Strings.PrinterAlreadyPaired))
                    {
                        await _printingFlow.DisplayTestPrintPageAsync();
                    }
                    IsBusy = false;
                    return;
                }
                var paired = await _bluetoothService.PairDeviceAsync(_selectedDevice.Device);
                if (paired)
                {
                    OnSuccessPair();
                    return;
                }
                await OnFailedToPair();
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
                await _navigationService.DisplayAlertAsync(Strings.TitleFailedToPair, Strings.UnexpectedErrorOccurred, Strings.Ok);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Logs the success and starts the test print page. The returned task is not awaited, so
        /// IsBusy is cleared as soon as the call has started.
        /// </summary>
        private void OnSuccessPair()
        {
            _logger.LogEvent($"{OperationPairDeviceAsync}- Device {_selectedDevice.MacAddress} paired successfully.");
            _printingFlow.DisplayTestPrintPageAsync();
            IsBusy = false;
        }

        /// <summary>
        /// Clears IsBusy before any retry so the retry run can set it again. Answering yes runs
        /// PairDeviceCommand again, which starts a new PairDeviceAsync for the same selected
        /// device.
        /// </summary>
        private async Task OnFailedToPair()
        {
            _logger.LogEvent($"{OperationPairDeviceAsync}- Failed to pair device: {_selectedDevice.MacAddress}.");

            var retryPairPrinter = await _navigationService.DisplayYesOrNoAlertAsync(Strings.TitleFailedToPair, Strings.FailedToPairPrinter);
            IsBusy = false;
            if (retryPairPrinter)
            {
                PairDeviceCommand.Execute(null);
            }
        }
        #endregion
    }
}
