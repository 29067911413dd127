/*
 * Groups item rows, each group printed with its own total quantity line.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models
{
    public class LineItemsGroup
    {
        public List<LineItem> LineItems { get; set; }
        public double TotalActualQty { get; set; }
    }
}
