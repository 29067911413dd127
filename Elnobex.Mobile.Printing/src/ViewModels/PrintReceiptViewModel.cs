/*
 * Runs the receipt print for the printing flow and shows its progress. Unless the constructor is
 * told not to, printing starts as soon as the view model is built. The print path checks that
 * Bluetooth is on and that the saved printer address is paired. It then builds print data from the
 * model's data, using a builder chosen by the model's instance, connects the socket and sends each
 * item in order, with the UI culture switched to the receipt culture only for that part. Every
 * outcome goes through SetPrintingState, which keeps the three flags and Title consistent, and the
 * remaining commands hand control back to the flow.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Printing.Exceptions;
using Elnobex.Mobile.Printing.Helpers;
using Elnobex.Mobile.Printing.PrintingInstances;
using Elnobex.Mobile.Printing.Resources;
using Elnobex.Mobile.Printing.Services;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing.ViewModels
{
    public class PrintReceiptViewModel : ViewModelBase
    {
        /// <summary>
        /// States the screen can show. SetPrintingState maps each one to the flags and the title.
        /// </summary>
        private enum PrintingState
        {
            InProgress,
            Failed,
            Completed
        }
        private readonly IPrintingFlow _printingFlow;
        private readonly IPrintingService _printingService;
        private readonly IBluetoothService _bluetoothService;
        private readonly INavigationService _navigationService;
        private readonly IBluetoothSocket _bluetoothSocket;
        private readonly ILogger _logger;
        private bool _printingInProgress;
        private bool _printingCompleted;
        private bool _printingFailed;
        private string _printingFailedReason;
        private static readonly string OperationPrintReceiptAsync =
            $"{nameof(PrintReceiptViewModel)}_{nameof(PrintReceiptAsync)}";

        private static readonly string OperationPairPrinterAsync =
            $"{nameof(PrintReceiptViewModel)}_{nameof(PairPrinterAsync)}";

        public PrintReceiptViewModel(
            IPrintingFlow printingFlow,
            IPrintingService printingService,
            IBluetoothService bluetoothService,
            INavigationService navigationService,
            ILogger logger,
            IBluetoothSocket bluetoothSocket,
            bool printReceipt = true)
        {
            _printingFlow = printingFlow;
            _printingService = printingService;
            _bluetoothService = bluetoothService;
            _navigationService = navigationService;
            _logger = logger;
            _bluetoothSocket = bluetoothSocket;
            CompleteCommand = new Command(OnCompletePrintingProcess);
            PrintReceiptCommand = new Command(async () => await PrintReceiptAsync());
            PairPrinterCommand = new Command(async () => await PairPrinterAsync());

            // Execute does not await the async command, so the constructor returns while printing
            // is still running. Pass false to build the view model without printing.
            if (printReceipt)
            {
                PrintReceiptCommand.Execute(null);
            }
        }

        #region Print receipt state
        public bool PrintingInProgress
        {
            get => _printingInProgress;
            set => SetProperty(ref _printingInProgress, value);
        }

        public bool PrintingCompleted
        {
            get => _printingCompleted;
            set => SetProperty(ref _printingCompleted, value);
        }

        public bool PrintingFailed
        {
            get => _printingFailed;
            set => SetProperty(ref _printingFailed, value);
        }

        public string PrintingFailedReason
        {
            get => _printingFailedReason;
            set => SetProperty(ref _printingFailedReason, value);
        }
        #endregion

        #region Print Receipt Command
        public ICommand PrintReceiptCommand { get; }
        /// <summary>
        /// Each early failure shows an alert, sets the failed state with the same text as the
        /// reason, and returns.
        /// </summary>
        private async Task PrintReceiptAsync()
        {
            try
            {
                _logger.LogEvent($"{OperationPrintReceiptAsync}- Processing print receipt request...");

                SetPrintingState(PrintingState.InProgress);
                if (!_bluetoothService.IsBluetoothEnabled)
                {
                    _logger.LogEvent($"{OperationPrintReceiptAsync}- Failed to print as bluetooth not enabled.");
                    await _navigationService.DisplayAlertAsync(Strings.TitlePrintingFailed, Strings.BluetoothNotEnabled, Strings.Ok);
                    SetPrintingState(PrintingState.Failed, Strings.BluetoothNotEnabled);
                    return;
                }
                // The address saved by the pairing page. It must belong to a paired device or
                // printing stops here.
                var printerAddress = _printingFlow.PrintingModel.PrinterAddress;
                if (!_bluetoothService.HasAlreadyPaired(printerAddress))
                {
                    _logger.LogEvent($"{OperationPrintReceiptAsync}- Failed to print as printer not paired.");

                    await _navigationService.DisplayAlertAsync(Strings.TitlePrintingFailed, Strings.PrinterNotPaired, Strings.Ok);
                    SetPrintingState(PrintingState.Failed, Strings.PrinterNotPaired);
                    return;
                }
                try
                {
                    // The receipt culture applies only while the print data is built and sent. The
                    // finally block restores the default even when printing throws.
                    CultureInfo.CurrentUICulture = LocaleHelper.ReceiptCultureInfo;
                    await ProcessPrintReceiptAsync(printerAddress);
                }
                finally
                {
                    CultureInfo.CurrentUICulture = LocaleHelper.DefaultUICultureInfo;
                }
                // Reached only when every item was sent without an exception.
                SetPrintingState(PrintingState.Completed);
                _logger.LogEvent($"{OperationPrintReceiptAsync}- Receipt printed successfully.");
            }
            catch (UnsupportedPrintingInstanceException e)
            {
                // Each handler resets the UI culture to the default before alerting. This
                // exception's own message is shown and stored as the reason, unlike the other two
                // cases, which use fixed strings.
                CultureInfo.CurrentUICulture = LocaleHelper.DefaultUICultureInfo;
                _logger.LogException(LogLevel.Error, e);
                await _navigationService.DisplayAlertAsync(Strings.TitlePrintingFailed, e.Message, Strings.Ok);
                SetPrintingState(PrintingState.Failed, e.Message);
            }
            catch (SocketConnectionFailedException e)
            {
                CultureInfo.CurrentUICulture = LocaleHelper.DefaultUICultureInfo;
                _logger.LogException(LogLevel.Error, e);
                await _navigationService.DisplayAlertAsync(Strings.TitlePrintingFailed, Strings.SocketConnectionFailed, Strings.Ok);
                SetPrintingState(PrintingState.Failed, Strings.SocketConnectionFailed);
            }
            catch (Exception e)
            {
                CultureInfo.CurrentUICulture = LocaleHelper.DefaultUICultureInfo;
                _logger.LogException(LogLevel.Error, e);
                await _navigationService.DisplayAlertAsync(Strings.TitlePrintingFailed, Strings.UnexpectedErrorOccurred, Strings.Ok);
                SetPrintingState(PrintingState.Failed, Strings.UnexpectedErrorOccurred);
            }
        }
        /// <summary>
        /// Builds the data first, then opens the socket only if it is not already connected. Items
        /// are sent one at a time in list order. The socket is disposed after the loop whether
        /// sending succeeded or threw, so it is released at the end of each run.
        /// </summary>
        private async Task ProcessPrintReceiptAsync(string macAddress)
        {
            var printDataBuilder = GetPrintDataBuilder();

            var printData = printDataBuilder.BuildPrintData(_printingFlow.PrintingModel.Data);

            if (!_bluetoothSocket.IsConnected)
            {
                await _bluetoothSocket.OpenAndConnectAsync(macAddress);
            }
            try
            {
                for (var i = 0; i < printData.Count; i++)
                {
                    var item = printData[i];
                    await _printingService.PrintWithSocketAsync(_bluetoothSocket, item);
                    // Pauses only between items, never after the last one. Three items give two
                    // pauses, about two seconds in all, and a single item gives none.
                    if (i < printData.Count - 1)
                    {
                        Thread.Sleep(1000); //wait 1 second before printing next item in the list
                    }
                }
            }
            finally
            {
                _bluetoothSocket.Dispose();
            }
        }
        /// <summary>
        /// Resolves the factory from the service locator on each call and asks it for the builder
        /// that matches the model's Instance.
        /// </summary>
        private IPrintDataBuilder GetPrintDataBuilder()
        {
            return IoC.ServiceLocator.Resolve<IPrintDataBuilderFactory>()
                .GetPrintDataBuilder(_printingFlow.PrintingModel.Instance);
        }
        #endregion

        #region Complete Command
        public ICommand CompleteCommand { get; }
        private void OnCompletePrintingProcess()
        {
            // Hands completion back to the printing flow.
            _printingFlow.CompleteFlow();
        }
        #endregion

        #region Pair Printer Command
        public ICommand PairPrinterCommand { get; }
        private async Task PairPrinterAsync()
        {
            _logger.LogMessage(LogLevel.Debug, $"{OperationPairPrinterAsync}- Start pair printer process.");

            // Asks the flow to show the pair printer page, passing true.
            await _printingFlow.DisplayPairPrinterPageAsync(true);
        }
        #endregion

        #region Printing State
        /// <summary>
        /// Sets all three flags on every call, so exactly one of them is true afterwards. Only
        /// Failed writes PrintingFailedReason, and the other states leave the previous reason in
        /// place. The reason defaults to an empty string when no text is given.
        /// </summary>
        private void SetPrintingState(PrintingState printingState, string printingFailedReason = "")
        {
            switch (printingState)
            {
                case PrintingState.InProgress:
                    Title = Strings.TitlePrintingInProgress;
                    PrintingInProgress = true;
                    PrintingCompleted = false;
                    PrintingFailed = false;
                    break;
                case PrintingState.Failed:
                    PrintingInProgress = false;
                    PrintingCompleted = false;
                    PrintingFailed = true;
                    Title = Strings.TitlePrintingFailed;
                    PrintingFailedReason = printingFailedReason;
                    break;
                case PrintingState.Completed:
                    Title = Strings.TitlePrintingComplete;
                    PrintingInProgress = false;
                    PrintingFailed = false;
                    PrintingCompleted = true;
                    break;
            }
        }
        #endregion
    }
}
