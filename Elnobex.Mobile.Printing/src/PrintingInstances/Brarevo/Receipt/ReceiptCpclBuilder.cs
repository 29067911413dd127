/*
 * Turns a ReceiptData into CPCL command text for a line printer, split into separate pages: the
 * main receipt, an optional signature page and a fixed footer. BuildCpcl appends the depot block,
 * then title and reference, then the site block, then the item table to one StringBuilder in that
 * order. Column widths for the table are computed once from all groups, so every group's rows and
 * totals share one layout. All text goes through AppendPrintLines, which indents each line and
 * ends it with the helper's newline command.
 */
using Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models;
using Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Resources;
using Elnobex.Mobile.Printing.Services;
using Elnobex.Mobile.Printing.Zebra;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt
{
    public class ReceiptCpclBuilder : IReceiptCpclBuilder
    {
        /// <summary>
        /// Characters per printed line; text wrap widths and column width sums are measured against
        /// it.
        /// </summary>
        private const int CpclMaxPrintLineWidth = 63;
        /// <summary>
        /// Only its length, 3, is used: it is the gap between adjacent table columns, so four
        /// columns take three gaps.
        /// </summary>
        private const string ColumnTextBuffer = "   ";

        private readonly ICpclCommandHelper _cpclCommandHelper;
        private readonly ICpclTableHelper _cpclTableHelper;
        private readonly ICpclPrintLinesHelper _cpclPrintLinesHelper;
        private readonly ICpclBitmapHelper _cpclBitmapHelper;
        private readonly IBitmapLoader _bitmapLoader;

        public ReceiptCpclBuilder(ICpclCommandHelper cpclCommandHelper, ICpclTableHelper cpclTableHelper, ICpclPrintLinesHelper cpclPrintLinesHelper, ICpclBitmapHelper cpclBitmapHelper, IBitmapLoader bitmapLoader)
        {
            _cpclCommandHelper = cpclCommandHelper;
            _cpclTableHelper = cpclTableHelper;
            _cpclPrintLinesHelper = cpclPrintLinesHelper;
            _cpclBitmapHelper = cpclBitmapHelper;
            _bitmapLoader = bitmapLoader;
        }

        /// <summary>
        /// Depot and Site must be non-null and LineItemGroups a non-null list, because the section
        /// methods read their members without checks. The line-print font is set once, after
        /// BeginPage and before any section text.
        /// </summary>
        public string BuildCpcl(ReceiptData receiptData)
        {
            var strBuilder = new StringBuilder();
            strBuilder.Append(_cpclCommandHelper.BeginPage());
            strBuilder.Append(_cpclCommandHelper.SetLinePrint(ReceiptCpclConstants.FontNum, ReceiptCpclConstants.FontSize, ReceiptCpclConstants.FontHeight));

            // Print order follows call order, since every section appends to the same builder.
            PrintDepotSection(strBuilder, receiptData);
            PrintReceiptTitleAndReferenceText(strBuilder, receiptData);
            PrintSiteSection(strBuilder, receiptData);
            PrintLineItemsGroup(strBuilder, receiptData);

            strBuilder.Append(_cpclCommandHelper.EndPage());
            return strBuilder.ToString();
        }

        private void PrintDepotSection(StringBuilder strBuilder, ReceiptData receiptData)
        {
            // Blank or whitespace fields are skipped, so they leave no empty line; longer text is
            // wrapped to 63 characters by the print-lines helper.
            if (!string.IsNullOrWhiteSpace(receiptData.Depot.Name))
            {
                var nameLines = _cpclPrintLinesHelper.GeneratePrintLines(receiptData.Depot.Name, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Left);
                AppendPrintLines(strBuilder, nameLines);
            }

            if (!string.IsNullOrWhiteSpace(receiptData.Depot.Address1))
            {
                var address1Lines = _cpclPrintLinesHelper.GeneratePrintLines(receiptData.Depot.Address1, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Left);
                AppendPrintLines(strBuilder, address1Lines);
            }

            // The timestamp is converted to local time and formatted with the "g" pattern, the
            // current culture's short date plus short time; ToLocalTime treats a value of Kind
            // Unspecified as UTC.
            var receiptDateTimeLines = _cpclPrintLinesHelper.GeneratePrintLines(receiptData.ReceiptDateTime.ToLocalTime().ToString("g"), CpclMaxPrintLineWidth, CpclPrintLineAlignment.Left);
            AppendPrintLines(strBuilder, receiptDateTimeLines);

            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private void PrintReceiptTitleAndReferenceText(StringBuilder strBuilder, ReceiptData receiptData)
        {
            if (!string.IsNullOrWhiteSpace(receiptData.ReceiptTitle))
            {
                // Title and reference are centred, unlike the left-aligned address blocks.
                var printLines = _cpclPrintLinesHelper.GeneratePrintLines(receiptData.ReceiptTitle, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Center);
                AppendPrintLines(strBuilder, printLines);
            }

            if (!string.IsNullOrWhiteSpace(receiptData.ReceiptReference))
            {
                var printLines = _cpclPrintLinesHelper.GeneratePrintLines(receiptData.ReceiptReference, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Center);
                AppendPrintLines(strBuilder, printLines);
            }

            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private void PrintSiteSection(StringBuilder strBuilder, ReceiptData receiptData)
        {
            if (!string.IsNullOrWhiteSpace(receiptData.Site.Name))
            {
                var nameLines = _cpclPrintLinesHelper.GeneratePrintLines(receiptData.Site.Name, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Left);
                AppendPrintLines(strBuilder, nameLines);
            }

            if (!string.IsNullOrWhiteSpace(receiptData.Site.Address1))
            {
                var address1Lines = _cpclPrintLinesHelper.GeneratePrintLines(receiptData.Site.Address1, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Left);
                AppendPrintLines(strBuilder, address1Lines);
            }

            if (!string.IsNullOrWhiteSpace(receiptData.Site.Address2))
            {
                var address2Lines = _cpclPrintLinesHelper.GeneratePrintLines(receiptData.Site.Address2, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Left);
                AppendPrintLines(strBuilder, address2Lines);
            }

            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private void PrintLineItemsGroup(StringBuilder strBuilder, ReceiptData receiptData)
        {
            // Widths come from every group combined, so all groups print in one column layout.
            var columnWidths = CalculateColumnWidthsForLineItems(receiptData);

            // Index order must be product, description, units, quantity, to match the header list
            // and the value lists built in PrintLineItems.
            var columnConfigs = new List<CpclColumnConfig>
            {
                new CpclColumnConfig { Alignment = CpclPrintLineAlignment.Left, Width = columnWidths[0] },
                new CpclColumnConfig { Alignment = CpclPrintLineAlignment.Left, Width = columnWidths[1] },
                new CpclColumnConfig { Alignment = CpclPrintLineAlignment.Left, Width = columnWidths[2] },
                new CpclColumnConfig { Alignment = CpclPrintLineAlignment.Right, Width = columnWidths[3] }
            };

            // Two-column layout for total rows: the label column spans everything left of the
            // quantity column, so the total lands under the quantities. Example: a quantity width
            // of 8 gives a label width of 63 - 3 - 8 = 52, and 52 + 3 + 8 = 63.
            var subtotalColumnConfigs = new List<CpclColumnConfig>
            {
                new CpclColumnConfig { Alignment = CpclPrintLineAlignment.Right, Width =  CpclMaxPrintLineWidth - ColumnTextBuffer.Length - columnWidths[3] },
                new CpclColumnConfig { Alignment = CpclPrintLineAlignment.Right, Width = columnWidths[3] }
            };

            // Headers print even when there are no items.
            PrintLineItemsColumnHeaders(strBuilder, columnConfigs.ToArray());

            // With no groups, or only groups with empty lists, a centred notice prints instead of
            // rows, and the early return skips all total lines.
            if (receiptData.LineItemGroups.Count == 0 || receiptData.LineItemGroups.All(x => x.LineItems.Count == 0))
            {
                PrintNoItemsToDisplayLine(strBuilder);
                return;
            }

            // Each group prints its rows, then a bold total and a blank line; a group with an
            // empty list among non-empty ones still prints its total line.
            foreach (var group in receiptData.LineItemGroups)
            {
                PrintLineItems(strBuilder, group.LineItems, columnConfigs.ToArray());
                PrintTotalQuantityLine(strBuilder, group.TotalActualQty, subtotalColumnConfigs.ToArray(),
                    isBold: true, insertAdditionalNewline: true);
            }
        }

        private int[] CalculateColumnWidthsForLineItems(ReceiptData receiptData)
        {
            var lineItems = GetCombinedLineItems(receiptData.LineItemGroups);

            var productColumnValues = lineItems.Select(x => x.Name).ToArray();
            var unitColumnValues = lineItems.Select(x => x.Units).ToArray();
            // The group totals print in the quantity column too.
            var qtyColumnValues = lineItems.Select(x => x.ActualQty)
                .Concat(receiptData.LineItemGroups.Select(x => x.TotalActualQty))
                .Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray();

            // Each measured column passes its header text length and a cap from
            // ReceiptCpclConstants to the table helper. Quantities are formatted with the
            // invariant culture here and again when printed, so the measured text matches the
            // printed text.
            var productColumnWidthWithBuffer = _cpclTableHelper.CalculateColumnWidth(productColumnValues, ReceiptStrings.PRODUCT.Length, ReceiptCpclConstants.MaxProductColumnWidth);
            var unitColumnWidthWithBuffer = _cpclTableHelper.CalculateColumnWidth(unitColumnValues, ReceiptStrings.UNITS.Length, ReceiptCpclConstants.MaxUnitsColumnWidth);
            var qtyColumnWidthWithBuffer = _cpclTableHelper.CalculateColumnWidth(qtyColumnValues, ReceiptStrings.QTY.Length, ReceiptCpclConstants.MaxActualQtyColumnWidth);
            // Description is not measured; it takes what remains of 63 after three gaps and the
            // other three columns. Example: product 20, units 6 and quantity 8 give 63 - 9 - 20 -
            // 6 - 8 = 20.
            var descColumnWidthWithBuffer = CpclMaxPrintLineWidth - (3 * ColumnTextBuffer.Length) - productColumnWidthWithBuffer - unitColumnWidthWithBuffer - qtyColumnWidthWithBuffer;

            var columnWidths = new List<int>
            {
                productColumnWidthWithBuffer,
                descColumnWidthWithBuffer,
                unitColumnWidthWithBuffer,
                qtyColumnWidthWithBuffer,
            };

            return columnWidths.ToArray();
        }

        /// <summary>
        /// Skips null groups and groups whose list is null or empty; the result holds the same item
        /// objects, in group order.
        /// </summary>
        private IList<LineItem> GetCombinedLineItems(List<LineItemsGroup> lineItemGroups)
        {
            var lineItems = new List<LineItem>();
            foreach (var lineItemGroup in lineItemGroups)
            {
                if (lineItemGroup?.LineItems?.Any() == true)
                {
                    lineItems.AddRange(lineItemGroup.LineItems);
                }
            }

            return lineItems;
        }

        /// <summary>
        /// Header labels come from ReceiptStrings resources and use the same column configs as item
        /// rows.
        /// </summary>
        private void PrintLineItemsColumnHeaders(StringBuilder strBuilder, CpclColumnConfig[] lineItemColumnConfigs)
        {
            var receiptLineItemHeaders = new List<string>
            {
                ReceiptStrings.PRODUCT,
                ReceiptStrings.DESCRIPTION,
                ReceiptStrings.UNITS,
                ReceiptStrings.QTY
            };
            PrintRow(strBuilder, receiptLineItemHeaders.ToArray(), lineItemColumnConfigs);
        }

        private void PrintLineItems(StringBuilder strBuilder, List<LineItem> lineItems, CpclColumnConfig[] columnConfigs)
        {
            foreach (var lineItem in lineItems)
            {
                // Name, Description and Units must be non-null, because Trim is called on them.
                // Widths were measured on the untrimmed Name and Units, so trimming can only
                // shorten a value relative to what was measured.
                var receiptLineItems = new List<string>
                {
                    lineItem.Name.Trim(),
                    lineItem.Description.Trim(),
                    lineItem.Units.Trim(),
                    lineItem.ActualQty.ToString(CultureInfo.InvariantCulture),
                };

                PrintRow(strBuilder, receiptLineItems.ToArray(), columnConfigs);
            }
        }

        /// <summary>
        /// Bold is switched on for this one row only, and SetBold(0) turns it off afterwards so the
        /// following rows print at normal weight.
        /// </summary>
        private void PrintTotalQuantityLine(StringBuilder strBuilder, double totalQuantity, CpclColumnConfig[] columnConfigs, bool isBold = true, bool insertAdditionalNewline = true)
        {
            if (isBold)
            {
                strBuilder.Append(_cpclCommandHelper.SetBold(ReceiptCpclConstants.BoldTextWeight));
            }
            var columnValues = new string[]
            {
                ReceiptStrings.TOTAL,
                totalQuantity.ToString(CultureInfo.InvariantCulture)
            };
            PrintRow(strBuilder, columnValues, columnConfigs);

            if (isBold)
            {
                strBuilder.Append(_cpclCommandHelper.SetBold(0));
            }

            if (insertAdditionalNewline)
            {
                strBuilder.Append(_cpclCommandHelper.Newline(1));
            }
        }

        private void PrintNoItemsToDisplayLine(StringBuilder strBuilder)
        {
            // Blank lines above and below set the centred notice apart from the header row.
            strBuilder.Append(_cpclCommandHelper.Newline(1));
            var printLines = _cpclPrintLinesHelper.GeneratePrintLines(ReceiptStrings.NoItemsToDisplay, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Center);
            AppendPrintLines(strBuilder, printLines);
            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        /// <summary>
        /// Returns null when there is no signature, and the caller leaves that page out. The image
        /// is placed 36 dots in from the left margin, and the bitmap is disposed once the commands
        /// are built.
        /// </summary>
        public string BuildSignatureImageCpcl(ReceiptData receiptData)
        {
            if (string.IsNullOrWhiteSpace(receiptData.SignatureImageBase64))
            {
                return null;
            }

            var strBuilder = new StringBuilder();
            using (var bitmap = _bitmapLoader.LoadImageData(receiptData.SignatureImageBase64))
            {
                var imageOffsetFromLeftMargin = 36;
                strBuilder.Append(_cpclCommandHelper.BeginPage());
                strBuilder.Append(_cpclCommandHelper.SetLinePrint(ReceiptCpclConstants.FontNum, ReceiptCpclConstants.FontSize, ReceiptCpclConstants.FontHeight));
                // The bitmap must still be undisposed when this call runs; the using block keeps
                // it alive until EndPage is appended.
                strBuilder.Append(_cpclCommandHelper.ExpandedGraphics(bitmap, _cpclBitmapHelper, imageOffsetFromLeftMargin));

                if (!string.IsNullOrWhiteSpace(receiptData.Signatory))
                {
                    // The signatory is appended as a single line without going through
                    // GeneratePrintLines, so it is indented but not wrapped or aligned.
                    AppendPrintLines(strBuilder, new[] { receiptData.Signatory });
                }

                strBuilder.Append(_cpclCommandHelper.EndPage());
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Builds a separate page holding only the centred separator text from
        /// ReceiptCpclConstants; it reads no receipt data.
        /// </summary>
        public string BuildReceiptFooterCpcl()
        {
            var strBuilder = new StringBuilder();
            strBuilder.Append(_cpclCommandHelper.BeginPage());
            strBuilder.Append(_cpclCommandHelper.SetLinePrint(ReceiptCpclConstants.FontNum, ReceiptCpclConstants.FontSize, ReceiptCpclConstants.FontHeight));

            var printLines = _cpclPrintLinesHelper.GeneratePrintLines(ReceiptCpclConstants.SplitLine, CpclMaxPrintLineWidth, CpclPrintLineAlignment.Center);
            AppendPrintLines(strBuilder, printLines);

            strBuilder.Append(_cpclCommandHelper.EndPage());
            return strBuilder.ToString();
        }

        private void PrintRow(StringBuilder strBuilder, string[] values, CpclColumnConfig[] columnConfigs)
        {
            // Values and configs are matched by index, and the helper also gets the same
            // 3-character gap used in the width sums.
            var lines = _cpclTableHelper.GeneratePrintLinesForRow(values, columnConfigs, ColumnTextBuffer.Length);

            // Nothing is appended when the table helper returns null or no lines.
            if (lines != null && lines.Any())
            {
                AppendPrintLines(strBuilder, lines.ToArray());
            }
        }

        private void AppendPrintLines(StringBuilder strBuilder, IEnumerable<string> printLines)
        {
            // Each string is prefixed with IndentSize spaces and followed by one newline command,
            // so every element of printLines becomes one printed line.
            var lineBuffer = string.Empty.PadLeft(ReceiptCpclConstants.IndentSize, ' ');
            var newLine = _cpclCommandHelper.Newline(1);
            foreach (var printLine in printLines)
            {
                strBuilder.Append(lineBuffer + printLine + newLine);
            }
        }
    }
}
