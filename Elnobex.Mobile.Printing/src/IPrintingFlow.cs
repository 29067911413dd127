/*
 * Contract for the printing flow. It holds the current PrintingModel, starts the receipt-printing
 * or printer-pairing flow for a data id with a completion callback, shows the page for each step,
 * and saves or completes the flow.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Printing.Models;

namespace Elnobex.Mobile.Printing
{
    public interface IPrintingFlow
    {
        PrintingModel PrintingModel { get; set; }

        Task StartPrintReceiptFlowAsync(string dataId, Action onComplete);

        Task StartPairPrinterFlowAsync(string dataId, Action onComplete);

        Task DisplayErrorPageAsync(Action onComplete);

        Task DisplayPairPrinterPageAsync(bool printReceiptOnSuccessfulPairing = false);

        Task DisplayTestPrintPageAsync();

        Task DisplayPrintReceiptPageAsync();

        void CompleteFlow();

        void SavePrintingModel();

        bool PrintReceiptOnSuccessfulPairing { get; }
    }
}
