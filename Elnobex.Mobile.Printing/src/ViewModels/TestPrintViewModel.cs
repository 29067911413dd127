/*
 * Sends a fixed test page to the saved printer address over the Bluetooth socket and reports the
 * result on screen. Constructing the view model starts the test print unless told otherwise.
 * PrintingInProgress drives the derived PrintingCompleted, and TestPrintOutcomeMessage holds
 * either the success text or the failure reason. Completing the flow then either moves to receipt
 * printing or ends the flow, depending on the flow's PrintReceiptOnSuccessfulPairing setting.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Printing.Exceptions;
using Elnobex.Mobile.Printing.Resources;
using Elnobex.Mobile.Printing.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing.ViewModels
{
    public class TestPrintViewModel : ViewModelBase
    {
        private readonly IPrintingFlow _printingFlow;
        private readonly IPrintingService _printingService;
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly IBluetoothSocket _bluetoothSocket;
        private bool _printingInProgress;
        private string _testPrintOutcomeMessage;
        /// <summary>
        /// Printer command text sent as-is by the test print, with each line ending in CR LF.
        /// </summary>
        private const string TestPrintMessage =
            "! 0 200 200 210 1\r\n" +
            "TEXT 4 0 35 20 *********************************************\r\n" +
            "TEXT 4 0 300 60 Test Print ök\r\n" +
            "TEXT 4 0 35 110 *********************************************\r\n" +
            "PRINT\r\n";
        private static readonly string OperationTestPrintAsync =
            $"{nameof(TestPrintViewModel)}_TestPrintAsync";

        private static readonly string OperationOnCompleteFlow =
            $"{nameof(TestPrintViewModel)}_OnCompleteFlow";

        public TestPrintViewModel(
            IPrintingFlow printingFlow,
            IPrintingService printingService,
            ILogger logger,
            INavigationService navigationService,
            IBluetoothSocket bluetoothSocket,
            bool testPrint = true)
        {
            _printingFlow = printingFlow;
            _printingService = printingService;
            _logger = logger;
            _navigationService = navigationService;
            _bluetoothSocket = bluetoothSocket;
            TestPrintCommand = new Command(async () => await TestPrintAsync());
            CompleteFlowCommand = new Command(async () => await OnCompleteFlow());

            // Execute does not await, so the constructor returns while the test print runs. Pass
            // false to skip it.
            if (testPrint)
            {
                TestPrintCommand.Execute(null);
            }
        }
        public bool PrintingInProgress
        {
            get => _printingInProgress;
            set
            {
                // PrintingCompleted has no backing field, so its change is raised here, and only
                // when PrintingInProgress actually changes.
                if (SetProperty(ref _printingInProgress, value))
                {
                    OnPropertyChanged(nameof(PrintingCompleted));
                }
            }
        }

        public string TestPrintOutcomeMessage
        {
            get => _testPrintOutcomeMessage;
            set => SetProperty(ref _testPrintOutcomeMessage, value);
        }

        public bool PrintingCompleted => !PrintingInProgress;

        #region TestPrintCommand
        public ICommand TestPrintCommand { get; }
        /// <summary>
        /// Connects only when the socket is not already connected, sends the test text and records
        /// the outcome message. Each failure shows an alert and stores the same text as the
        /// outcome. The finally block disposes the socket and clears PrintingInProgress on every
        /// path, so PrintingCompleted becomes true whether or not printing succeeded.
        /// </summary>
        private async Task TestPrintAsync()
        {
            try
            {
                _logger.LogMessage(LogLevel.Debug,
                    $"{OperationTestPrintAsync}- Processing test print request...");
                PrintingInProgress = true;

                if (!_bluetoothSocket.IsConnected)
                {
                    await _bluetoothSocket.OpenAndConnectAsync(_printingFlow.PrintingModel.PrinterAddress);
                }

                await _printingService.PrintWithSocketAsync(_bluetoothSocket, TestPrintMessage);

                _logger.LogMessage(LogLevel.Debug,
                    $"{OperationTestPrintAsync}- Test print request processed successfully.");
                TestPrintOutcomeMessage = Strings.TestPrintComplete;
            }
            catch (BluetoothAdapterFailedException)
            {
                // A Bluetooth adapter failure is reported to the user as Bluetooth not being
                // enabled and is logged as an event rather than as an exception.
                _logger.LogEvent($"{OperationTestPrintAsync}- Failed to print as bluetooth not enabled.");
                await _navigationService.DisplayAlertAsync(Strings.TitleTestPrintFailed, Strings.BluetoothNotEnabled, Strings.Ok);
                TestPrintOutcomeMessage = Strings.BluetoothNotEnabled;
            }
            catch (SocketConnectionFailedException e)
            {
                _logger.LogException(LogLevel.Error, e);
                await _navigationService.DisplayAlertAsync(Strings.TitleTestPrintFailed, Strings.SocketConnectionFailed, Strings.Ok);
                TestPrintOutcomeMessage = Strings.SocketConnectionFailed;
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
                await _navigationService.DisplayAlertAsync(Strings.TitleTestPrintFailed, Strings.UnexpectedErrorOccurred, Strings.Ok);
                TestPrintOutcomeMessage = Strings.UnexpectedErrorOccurred;
            }
            finally
            {
                _bluetoothSocket.Dispose();
                PrintingInProgress = false;
            }
        }
        #endregion

        #region OnCompleteFlowCommand
        public ICommand CompleteFlowCommand { get; }
        /// <summary>
        /// When the flow asks for a receipt after pairing, the receipt page is shown next;
        /// otherwise the flow ends here. Any exception is logged and shown as a generic alert.
        /// </summary>
        private async Task OnCompleteFlow()
        {
            try
            {
                _logger.LogMessage(LogLevel.Debug,
                    $"{OperationOnCompleteFlow}- Processing on complete flow request...");
                if (_printingFlow.PrintReceiptOnSuccessfulPairing)
                {
                    await _printingFlow.DisplayPrintReceiptPageAsync();
                }
                else
                {
                    _printingFlow.CompleteFlow();
                }
                _logger.LogMessage(LogLevel.Debug,
                    $"{OperationOnCompleteFlow}- Complete flow request completed successfully.");
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
                await _navigationService.DisplayAlertAsync(Strings.TitleTestPrint, Strings.UnexpectedErrorOccurred, Strings.Ok);
            }
        }
        #endregion
    }
}
