/*
 * Holds the data for one delivery note: customer and address fields, a delivery group and a
 * collection group of line items, payment header lines, a tax overview, and preformatted total and
 * payment strings. It also flattens both groups into one line list. From that list, the groups'
 * totals, the tax overview rows and the payment headers, it builds lists of tax-percentage, price
 * and unit-price strings. Each of these list properties builds a new list on every read, so a read
 * reflects the model as it is at that moment. Duplicates are kept and nothing is sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model
{
    public class DeliveryNoteModel
    {
        public DateTime Date { get; set; }
        public string CustomerNumber { get; set; }
        public string SoldToNumber { get; set; }
        public string ShipToNumber { get; set; }
        public DateTime ArrivalDateTime { get; set; }

        public List<string> SalesOrderNumbers { get; set; }
        public List<string> DeliveryOrderRefs { get; set; }
        public List<string> CollectionOrderRefs { get; set; }

        public string PurchaseOrderRef { get; set; }

        public string DriverName { get; set; }

        public string CustomerName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string Town { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string Currency { get; set; }

        public LineItemsGroup DeliveryItems { get; set; }
        public LineItemsGroup CollectionItems { get; set; }

        /// <summary>
        /// May be null; both header combiners check for that before looping.
        /// </summary>
        public List<HeaderLine> PaymentHeaders { get; set; }

        public TaxOverview TaxOverview { get; set; }

        public string DeliveryTotalStr { get; set; }
        public string RoundingStr { get; set; }
        public string TotalToPayStr { get; set; }

        public string PaymentReceivedStr { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentReferenceId { get; set; }

        public string SignatureImageBase64 { get; set; }
        public string Signatory { get; set; }
        public string HeaderText { get; set; }
        public string HeaderText2 { get; set; }
        public string FooterText { get; set; }

        public bool ShowPricingInformation { get; set; }

        /// <summary>
        /// Builds the list in this order: delivery products, delivery bill of materials, collection
        /// products, collection bill of materials. The result holds the same LineItem objects, not
        /// copies. A null group or list is skipped, so the result is empty rather than null. For
        /// example, two delivery products and one collection bill-of-materials line give three
        /// entries, in that order.
        /// </summary>
        public IList<LineItem> GetCombinedLineItems()
        {
            var combinedLines = new List<LineItem>();
            // The "== true" comparison turns the null that ?. yields for a missing group or list
            // into a skip.
            if (DeliveryItems?.Products?.Any() == true)
                combinedLines.AddRange(DeliveryItems.Products);
            if (DeliveryItems?.BillOfMaterials?.Any() == true)
                combinedLines.AddRange(DeliveryItems.BillOfMaterials);

            if (CollectionItems?.Products?.Any() == true)
                combinedLines.AddRange(CollectionItems.Products);
            if (CollectionItems?.BillOfMaterials?.Any() == true)
                combinedLines.AddRange(CollectionItems.BillOfMaterials);

            return combinedLines;
        }

        /// <summary>
        /// Reads line items first, then tax overview rows, then payment headers, and keeps repeats.
        /// For example, a line at "20%" and an overview row at "20%" give ["20%", "20%"].
        /// </summary>
        public IList<string> CombinedTaxPercentages
        {
            get
            {
                var combinedTaxPercentages = new List<string>();

                CombineTaxPercentageValuesFromLineItems(combinedTaxPercentages);
                CombineTaxPercentageValuesFromTaxOverview(combinedTaxPercentages);
                CombineTaxPercentageValuesFromPaymentHeaders(combinedTaxPercentages);

                return combinedTaxPercentages;
            }
        }

        private void CombineTaxPercentageValuesFromLineItems(List<string> combinedTaxPercentages)
        {
            var combinedLineItems = GetCombinedLineItems();
            if (combinedLineItems == null)
                return;

            foreach (var lineItem in combinedLineItems)
            {
                if (!string.IsNullOrWhiteSpace(lineItem.TaxPercentageStr))
                    combinedTaxPercentages.Add(lineItem.TaxPercentageStr);
            }
        }

        private void CombineTaxPercentageValuesFromTaxOverview(List<string> combinedTaxPercentages)
        {
            // "!= true" returns when the overview or its row list is null, or when the list is
            // empty.
            if (TaxOverview?.TaxOverviewLineItems?.Any() != true)
                return;

            foreach (var taxOverviewLineItem in TaxOverview.TaxOverviewLineItems)
            {
                if (!string.IsNullOrWhiteSpace(taxOverviewLineItem.TaxPercentageStr))
                    combinedTaxPercentages.Add(taxOverviewLineItem.TaxPercentageStr);
            }
        }

        private void CombineTaxPercentageValuesFromPaymentHeaders(List<string> combinedTaxPercentages)
        {
            if (PaymentHeaders == null)
                return;

            foreach (var paymentHeader in PaymentHeaders)
            {
                if (!string.IsNullOrWhiteSpace(paymentHeader.TaxPercentageStr))
                    combinedTaxPercentages.Add(paymentHeader.TaxPercentageStr);
            }
        }

        /// <summary>
        /// Same sources as CombinedTaxPercentages plus the groups' subtotals and totals, but tax
        /// overview rows give their formatted tax amount instead of a string.
        /// </summary>
        public IList<string> CombinedPrices
        {
            get
            {
                var combinedPrices = new List<string>();

                CombinePriceValuesFromLineItems(combinedPrices);
                CombinePriceValuesFromLineItemsGroups(combinedPrices);
                CombinePriceValuesFromTaxOverview(combinedPrices);
                CombinePriceValuesFromPaymentHeaders(combinedPrices);

                return combinedPrices;
            }
        }

        private void CombinePriceValuesFromLineItems(List<string> combinedPrices)
        {
            var combinedLineItems = GetCombinedLineItems();
            if (combinedLineItems == null)
                return;

            foreach (var lineItem in combinedLineItems)
            {
                if (!string.IsNullOrWhiteSpace(lineItem.PriceStr))
                    combinedPrices.Add(lineItem.PriceStr);
            }
        }

        private void CombinePriceValuesFromLineItemsGroups(List<string> combinedPrices)
        {
            // Subtotal and group total rows print in the price column as well.
            foreach (var lineItemsGroup in new[] { DeliveryItems, CollectionItems })
            {
                if (lineItemsGroup == null)
                    continue;

                foreach (var total in new[] { lineItemsGroup.ProductsSubTotalStr, lineItemsGroup.BillOfMaterialsSubTotalStr, lineItemsGroup.GroupTotalStr })
                {
                    if (!string.IsNullOrWhiteSpace(total))
                        combinedPrices.Add(total);
                }
            }
        }

        private void CombinePriceValuesFromTaxOverview(List<string> combinedPrices)
        {
            if (TaxOverview?.TaxOverviewLineItems?.Any() != true)
                return;

            foreach (var taxOverviewLineItem in TaxOverview.TaxOverviewLineItems)
            {
                // Amounts whose absolute value is under 0.01 are left out, so 0.004 and -0.005 add
                // nothing, while 0.01 adds "0.01".
                if (Math.Abs(taxOverviewLineItem.TaxAmount) < 0.01)
                    continue;

                // "N2" formats with two decimals and group separators in the current culture, so
                // 1234.5 becomes "1,234.50" under an en-US culture.
                combinedPrices.Add(taxOverviewLineItem.TaxAmount.ToString("N2"));
            }
        }

        private void CombinePriceValuesFromPaymentHeaders(List<string> combinedPrices)
        {
            if (PaymentHeaders == null)
                return;

            foreach (var paymentHeader in PaymentHeaders)
            {
                // A header's price is added only when its tax percentage is non-blank. A header
                // with a price but no tax percentage therefore adds nothing here.
                if (!string.IsNullOrWhiteSpace(paymentHeader.TaxPercentageStr))
                    combinedPrices.Add(paymentHeader.PriceStr);
            }
        }

        /// <summary>
        /// Draws only from line items, in the order GetCombinedLineItems gives, and skips blank
        /// unit prices.
        /// </summary>
        public IList<string> CombinedUnitPrices
        {
            get
            {
                var combinedUnitPrices = new List<string>();
                var combinedLineItems = GetCombinedLineItems();
                if (combinedLineItems == null)
                    return combinedUnitPrices;

                foreach (var lineItem in combinedLineItems)
                {
                    if (!string.IsNullOrWhiteSpace(lineItem.UnitPriceStr))
                        combinedUnitPrices.Add(lineItem.UnitPriceStr);
                }

                return combinedUnitPrices;
            }
        }

        /// <summary>
        /// Compares text, not a number, so it is true for any non-blank value except the exact
        /// string "0.00".
        /// </summary>
        public bool ShowPaymentInfo => !string.IsNullOrWhiteSpace(PaymentReceivedStr) && PaymentReceivedStr != "0.00";
    }

    /// <summary>
    /// One payment header row. Its tax percentage feeds CombinedTaxPercentages, and its price goes
    /// into CombinedPrices when that tax percentage is set.
    /// </summary>
    public class HeaderLine
    {
        public string Description { get; set; }
        public string PriceStr { get; set; }
        public string TaxPercentageStr { get; set; }
    }
}
