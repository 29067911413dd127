/*
 * Contract that turns receipt data into CPCL command text for the receipt body and the signature
 * image, plus a footer built without any data.
 */
using Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models;

namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt
{
    public interface IReceiptCpclBuilder
    {
        string BuildCpcl(ReceiptData receiptData);

        string BuildSignatureImageCpcl(ReceiptData receiptData);

        string BuildReceiptFooterCpcl();
    }
}
