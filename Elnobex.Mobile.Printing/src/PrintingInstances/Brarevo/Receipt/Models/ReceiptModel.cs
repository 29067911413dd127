/*
 * Wraps a list of receipts to deserialize as one payload.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models
{
    public class ReceiptModel
    {
        public List<ReceiptData> Receipts { get; set; }
    }
}
