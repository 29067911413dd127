/*
 * Drives the printing screens for one data item. A start method records the data id and completion
 * callback, then loads the PrintingModel from the data provider. If no model is found it pushes an
 * error page; otherwise it shows the print receipt or pair printer page. Every page is created
 * with this flow instance, so pages navigate, save the model and finish through it. The data id,
 * callback, model and pairing flag are fields shared by all pages, and each start call overwrites
 * them.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Printing.Models;
using Elnobex.Mobile.Printing.Pages;
using Elnobex.Mobile.Printing.Services;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing
{
    public class PrintingFlow : IPrintingFlow
    {
        private readonly ILogger _logger;
        private readonly IPageFactory _pageFactory;
        private readonly IPrintingDataProvider _printingDataProvider;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Overwritten by both start methods and by DisplayErrorPageAsync; it runs only when
        /// CompleteFlow is called.
        /// </summary>
        private Action _onComplete;
        /// <summary>
        /// Set only by the start methods; SavePrintingModel uses it as the storage key, so saving
        /// before any start passes null.
        /// </summary>
        private string _dataId;

        public PrintingFlow(ILogger logger, IPageFactory pageFactory, INavigationService navigationService, IPrintingDataProvider printingDataProvider)
        {
            _logger = logger;
            _pageFactory = pageFactory;
            _navigationService = navigationService;
            _printingDataProvider = printingDataProvider;
        }

        public PrintingModel PrintingModel { get; set; }

        public async Task StartPrintReceiptFlowAsync(string dataId, Action onComplete)
        {
            _dataId = dataId;
            _onComplete = onComplete;

            _logger.LogMessage(Logging.LogLevel.Debug, $"Starting print receipt flow for DataId: {_dataId}");

            // Loaded before any page is shown, so pages can read PrintingModel from the flow they
            // receive.
            PrintingModel = _printingDataProvider.GetPrintingModel(dataId);

            if (PrintingModel == null)
            {
                _logger.LogMessage(Logging.LogLevel.Error, "No printing model");
                // A missing model pushes the error page onto the stack and returns without running
                // onComplete; the callback runs only once the error page calls CompleteFlow.
                await _navigationService.PushAsync(_pageFactory.CreatePage(PageType.Error, this));
                return;
            }

            // The receipt page replaces the navigation root instead of being pushed.
            await DisplayPrintReceiptPageAsync();
        }

        public async Task StartPairPrinterFlowAsync(string dataId, Action onComplete)
        {
            _dataId = dataId;
            _onComplete = onComplete;

            _logger.LogMessage(Logging.LogLevel.Debug, $"Starting pair printer flow for DataId: {_dataId}");

            PrintingModel = _printingDataProvider.GetPrintingModel(dataId);

            if (PrintingModel == null)
            {
                _logger.LogMessage(Logging.LogLevel.Error, "No printing model");
                await _navigationService.PushAsync(_pageFactory.CreatePage(PageType.Error, this));
                return;
            }

            // Called with the default argument, so starting the pair flow always resets
            // PrintReceiptOnSuccessfulPairing to false.
            await DisplayPairPrinterPageAsync();
        }

        public Task DisplayErrorPageAsync(Action onComplete)
        {
            _onComplete = onComplete;
            _logger.LogMessage(Logging.LogLevel.Debug, "Displaying error page.");
            var page = _pageFactory.CreatePage(PageType.Error, this);
            return _navigationService.ReplaceRootAsync(page);
        }

        public Task DisplayPairPrinterPageAsync(bool printReceiptOnSuccessfulPairing = false)
        {
            // Stored on the flow so the pair printer page, which receives this flow, can read it
            // after pairing.
            PrintReceiptOnSuccessfulPairing = printReceiptOnSuccessfulPairing;
            _logger.LogMessage(Logging.LogLevel.Debug, "Displaying pair printer page.");
            var page = _pageFactory.CreatePage(PageType.PairPrinter, this);
            return _navigationService.PushAsync(page);
        }

        public Task DisplayTestPrintPageAsync()
        {
            _logger.LogMessage(Logging.LogLevel.Debug, "Displaying test print page.");
            var page = _pageFactory.CreatePage(PageType.TestPrint, this);
            return _navigationService.PushAsync(page);
        }

        public Task DisplayPrintReceiptPageAsync()
        {
            _logger.LogMessage(Logging.LogLevel.Debug, "Displaying print receipt page.");
            var page = _pageFactory.CreatePage(PageType.PrintReceipt, this);
            // ReplaceRootAsync, unlike the PushAsync used for the pair and test pages, leaves no
            // earlier page to go back to.
            return _navigationService.ReplaceRootAsync(page);
        }

        public void CompleteFlow()
        {
            _logger.LogMessage(Logging.LogLevel.Debug, "Printing flow completed.");
            // The null-conditional call does nothing when no callback has been stored.
            _onComplete?.Invoke();
        }

        public bool PrintReceiptOnSuccessfulPairing { get; set; }

        public void SavePrintingModel()
        {
            _logger.LogMessage(Logging.LogLevel.Debug, "Saving printing model");
            _printingDataProvider.SavePrintingModel(_dataId, PrintingModel);
        }
    }
}
