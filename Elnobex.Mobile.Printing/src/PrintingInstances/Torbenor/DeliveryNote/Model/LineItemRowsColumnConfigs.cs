/*
 * Collects the CPCL column layouts for a line item's first and second rows and for the totals row.
 * Two flags choose whether the unit-price and tax-percentage columns appear.
 */
using Elnobex.Mobile.Printing.Zebra;

namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model
{
    public class LineItemRowsColumnConfigs
    {
        public CpclColumnConfig[] FirstRowLineItemsColumnConfigs { get; set; }
        public CpclColumnConfig[] SecondRowLineItemsColumnConfigs { get; set; }
        public CpclColumnConfig[] LineItemTotalsColumnConfigs { get; set; }

        public bool DisplayUnitPriceColumn { get; set; }
        public bool DisplayTaxPercentageColumn { get; set; }
    }
}
