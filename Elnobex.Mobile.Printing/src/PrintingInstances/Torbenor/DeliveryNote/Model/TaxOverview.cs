/*
 * Groups tax per rate: each row holds a percentage string, a summed line price and a tax amount as
 * doubles, with an overall total beside them.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model
{
    public class TaxOverview
    {
        public List<TaxOverviewLineItem> TaxOverviewLineItems { get; set; }

        public double Total { get; set; }
    }

    public class TaxOverviewLineItem
    {
        public string TaxPercentageStr { get; set; }
        public double SummedLinePrice { get; set; }
        /// <summary>
        /// DeliveryNoteModel adds this to CombinedPrices only when its absolute value is at least
        /// 0.01.
        /// </summary>
        public double TaxAmount { get; set; }
    }
}
