/*
 * Turns a delivery note model into CPCL command text in line-print mode, as three separate pages:
 * the main body, an optional signature page and an optional footer page. Each page has its own
 * BeginPage/EndPage pair and the same font setup. The body runs top-down: a centred title and
 * header texts, a two-column info and address block, the delivery and collection line-item groups,
 * then a payment section with an optional tax overview. Line-item column widths are computed once
 * per body and shared by the header rows, item rows and totals rows. Every printed line ends up in
 * AppendPrintLines, which adds the left margin and a CPCL newline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model;
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Resources;
using Elnobex.Mobile.Printing.Services;
using Elnobex.Mobile.Printing.Zebra;

namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote
{
    /// <summary>
    /// Builds the CPCL text for a delivery note. The body, the signature image and the footer are
    /// each produced as a separate page.
    /// </summary>
    public class DeliveryNoteCpclBuilder : IDeliveryNoteCpclBuilder
    {
        /// <summary>
        /// The width of a print line in characters, without the left margin. All column widths are
        /// made to add up to this value, including the paddings between columns.
        /// </summary>
        private const int MaximumPrintWidth = 63;

        /// <summary>
        /// Three spaces between neighbouring columns. Its Length is subtracted once per gap in
        /// every width sum in this class, and the same Length is passed to the table and column
        /// helpers as the gap they insert.
        /// </summary>
        private const string CellPadding = "   ";

        /// <summary>
        /// Spaces put in front of every line by AppendPrintLines, outside the 63 characters the
        /// column math works with. A line filled to MaximumPrintWidth therefore takes 3 + 63 = 66
        /// character positions.
        /// </summary>
        private const int LeftMarginSize = 3;

        /// <summary>
        /// Passed to ExpandedGraphics together with the signature bitmap as the offset from the
        /// left margin. The column width constants play no part in placing the image.
        /// </summary>
        private const int ExpandedGraphicsImageOffsetFromLeftMargin = 36;

        /// <summary>
        /// Produces the raw CPCL command strings used here: page begin and end, line-print font
        /// setup, bold on and off, newlines and the expanded graphics command for the signature.
        /// </summary>
        private readonly ICpclCommandHelper _cpclCommandHelper;
        /// <summary>
        /// Only passed through to ExpandedGraphics, which uses it to turn the signature bitmap into
        /// graphics data.
        /// </summary>
        private readonly ICpclBitmapHelper _cpclBitmapHelper;
        /// <summary>
        /// Gives capped column widths computed from sample values, and lays out one row of values
        /// across CpclColumnConfig columns with a padding between them.
        /// </summary>
        private readonly ICpclTableHelper _cpclTableHelper;
        /// <summary>
        /// Wraps and aligns a single text to a given width. It is used for the title, header texts,
        /// group and section titles, and the footer texts.
        /// </summary>
        private readonly ICpclPrintLinesHelper _cpclPrintLinesHelper;
        /// <summary>
        /// Used only for the info and address block under the title, where two independent lists of
        /// lines are set in two columns.
        /// </summary>
        private readonly ICpclColumnHelper _cpclColumnHelper;
        /// <summary>
        /// Loads the signature image from its base64 string. The returned bitmap is disposed at the
        /// end of BuildSignatureImageCpcl.
        /// </summary>
        private readonly IBitmapLoader _bitmapLoader;

        /// <summary>
        /// Stores the helpers as given, with no null checks, so a missing helper only surfaces when
        /// a method that uses it runs.
        /// </summary>
        public DeliveryNoteCpclBuilder(
            ICpclCommandHelper cpclCommandHelper,
            ICpclBitmapHelper cpclBitmapHelper,
            ICpclTableHelper cpclTableHelper,
            ICpclPrintLinesHelper cpclPrintLinesHelper,
            ICpclColumnHelper cpclColumnHelper,
            IBitmapLoader bitmapLoader)
        {
            _cpclCommandHelper = cpclCommandHelper;
            _cpclBitmapHelper = cpclBitmapHelper;
            _cpclTableHelper = cpclTableHelper;
            _cpclColumnHelper = cpclColumnHelper;
            _cpclPrintLinesHelper = cpclPrintLinesHelper;
            _bitmapLoader = bitmapLoader;
        }

        /// <summary>
        /// The column widths are worked out once from the whole model, so the delivery and
        /// collection tables line up with each other.
        /// </summary>
        public string BuildCpcl(DeliveryNoteModel model)
        {
            // Built before anything is appended and passed unchanged to both PrintLineItemsGroup
            // calls. It also carries the unit price and tax flags that the header and item rows
            // use to decide how many values to emit.
            var lineItemRowsColumnConfigs = CreateLineItemRowsColumnConfigs(model);

            // Null groups or lists count as empty, so a group header is only printed when the
            // group has at least one product or bill-of-materials item.
            var hasDeliveryItems = model.DeliveryItems?.Products?.Any() == true || model.DeliveryItems?.BillOfMaterials?.Any() == true;
            var hasCollectionItems = model.CollectionItems?.Products?.Any() == true || model.CollectionItems?.BillOfMaterials?.Any() == true;

            // All body output goes into this one builder, so the order of the calls below is the
            // order of lines on the printed page.
            var strBuilder = new StringBuilder();

            // The page is opened and the line-print font is set once here. Nothing below changes
            // the font; later commands only switch bold on and off.
            strBuilder.Append(_cpclCommandHelper.BeginPage());
            strBuilder.Append(_cpclCommandHelper.SetLinePrint(DeliveryNoteCpclConstants.FontNum, DeliveryNoteCpclConstants.FontSize, DeliveryNoteCpclConstants.FontHeight));

            // The title block and the info/address block each end with their own blank line, which
            // separates them from what follows.
            PrintDeliveryNoteTitleAndHeaderText(strBuilder, model);
            PrintDeliveryNoteHeaderSection(strBuilder, model);

            // A group with no items is skipped entirely, including its bold heading and its column
            // header rows.
            if (hasDeliveryItems)
            {
                // Only the bold group heading is printed here. PrintLineItemsGroup prints the
                // column headers, the items and, with pricing, the subtotal and total rows.
                PrintLineItemsGroupHeader(strBuilder, DeliveryNoteStrings.Delivery);
                // DeliveryItems is non-null here because hasDeliveryItems can only be true when it
                // is. The package label heads the bill-of-materials part, and the total label
                // names the bold group total row.
                PrintLineItemsGroup(strBuilder, model.DeliveryItems, DeliveryNoteStrings.DeliveredPackage, DeliveryNoteStrings.TotalDelivered, model.ShowPricingInformation, lineItemRowsColumnConfigs);
            }

            if (hasCollectionItems)
            {
                PrintLineItemsGroupHeader(strBuilder, DeliveryNoteStrings.Collection);
                // Same layout and the same column configs as the delivery group, only with the
                // collection labels, so the columns of the two tables sit in the same positions.
                PrintLineItemsGroup(strBuilder, model.CollectionItems, DeliveryNoteStrings.CollectedPackage, DeliveryNoteStrings.TotalCollected, model.ShowPricingInformation, lineItemRowsColumnConfigs);
            }

            // Printed last on the body page. It returns without output when neither payment info
            // nor pricing info is shown, and EndPage then follows the last group directly.
            PrintPaymentSection(strBuilder, model);
            strBuilder.Append(_cpclCommandHelper.EndPage());

            return strBuilder.ToString();
        }

        /// <summary>
        /// Returns null when there is no signature, so the caller can skip this page.
        /// </summary>
        public string BuildSignatureImageCpcl(DeliveryNoteModel model)
        {
            // Whitespace-only strings count as missing, so for them neither a bitmap load nor a
            // page happens.
            if (string.IsNullOrWhiteSpace(model.SignatureImageBase64))
            {
                return null;
            }

            var strBuilder = new StringBuilder();

            // The bitmap is disposed only after the graphics command has been built from it.
            using (var bitmap = _bitmapLoader.LoadImageData(model.SignatureImageBase64))
            {
                // The page start and font repeat the body page setup, so this page, sent on its
                // own, carries its full setup.
                strBuilder.Append(_cpclCommandHelper.BeginPage());
                strBuilder.Append(_cpclCommandHelper.SetLinePrint(DeliveryNoteCpclConstants.FontNum, DeliveryNoteCpclConstants.FontSize, DeliveryNoteCpclConstants.FontHeight));

                // The image command is appended before the signatory text, and the bitmap is still
                // alive inside the using block while the helper reads it.
                strBuilder.Append(_cpclCommandHelper.ExpandedGraphics(bitmap, _cpclBitmapHelper, ExpandedGraphicsImageOffsetFromLeftMargin));

                if (!string.IsNullOrWhiteSpace(model.Signatory))
                {
                    // The name is passed as one line without going through the wrapping helper, so
                    // a name longer than the print width is not split by this code.
                    AppendPrintLines(strBuilder, new [] { model.Signatory });
                }

                strBuilder.Append(_cpclCommandHelper.EndPage());
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Returns null when none of the footer parts apply, so that no empty page is printed.
        /// </summary>
        public string BuildReceiptFooterCpcl(DeliveryNoteModel model)
        {
            // The check runs over the model's combined line items, and a single free-of-charge
            // item is enough to add the footnote.
            var combinedLineItems = model.GetCombinedLineItems();
            var freeOfChargeItemExists = combinedLineItems.Any(x => x.IsFreeOfCharge);
            var footerTextExists = !string.IsNullOrWhiteSpace(model.FooterText);

            // Example: no free-of-charge item, a blank FooterText and ShowPaymentInfo false give
            // null. Any one of the three being present produces a page.
            if (!freeOfChargeItemExists && !footerTextExists && !model.ShowPaymentInfo)
            {
                return null;
            }

            var strBuilder = new StringBuilder();
            strBuilder.Append(_cpclCommandHelper.BeginPage());
            strBuilder.Append(_cpclCommandHelper.SetLinePrint(DeliveryNoteCpclConstants.FontNum, DeliveryNoteCpclConstants.FontSize, DeliveryNoteCpclConstants.FontHeight));

            // The sections print in a fixed order: footnote, not-an-invoice text, footer text.
            // Each present section is followed by a blank line.
            if (freeOfChargeItemExists)
            {
                PrintFreeOfChargeFootnote(strBuilder);
                strBuilder.Append(_cpclCommandHelper.Newline(1));
            }

            // Called without a check, because the method itself prints nothing unless
            // ShowPaymentInfo is set.
            PrintReceiptIsNotAnInvoiceText(strBuilder, model);

            if (footerTextExists)
            {
                // PrintFooterText repeats the blank check, so it would also print nothing if
                // called for a blank text.
                PrintFooterText(strBuilder, model);
                strBuilder.Append(_cpclCommandHelper.Newline(1));
            }

            // The extra blank line leaves some paper below the last footer line.
            strBuilder.Append(_cpclCommandHelper.Newline(1));

            strBuilder.Append(_cpclCommandHelper.EndPage());

            return strBuilder.ToString();
        }

        /// <summary>
        /// The text comes from the resources, not the model. It is left aligned and wrapped to
        /// MaximumPrintWidth with no margin beyond the one AppendPrintLines adds.
        /// </summary>
        private void PrintFreeOfChargeFootnote(StringBuilder strBuilder)
        {
            var printLines = _cpclPrintLinesHelper.GeneratePrintLines(DeliveryNoteStrings.FreeOfChargeItemsFooter, MaximumPrintWidth, CpclPrintLineAlignment.Left);

            AppendPrintLines(strBuilder, printLines);
        }

        private void PrintReceiptIsNotAnInvoiceText(StringBuilder strBuilder, DeliveryNoteModel model)
        {
            // Printed only with payment info. Its trailing blank line is added inside this method,
            // while the footer text gets its blank line from the caller.
            if (!model.ShowPaymentInfo)
            {
                return;
            }

            var printLines = _cpclPrintLinesHelper.GeneratePrintLines(DeliveryNoteStrings.ReceiptIsNotAnInvoiceText, MaximumPrintWidth, CpclPrintLineAlignment.Center);
            AppendPrintLines(strBuilder, printLines);
            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private void PrintFooterText(StringBuilder strBuilder, DeliveryNoteModel model)
        {
            if (!string.IsNullOrWhiteSpace(model.FooterText))
            {
                // Centred and wrapped at the full print width. Unlike the header texts, this text
                // is not split at '\n' before wrapping.
                var printLines = _cpclPrintLinesHelper.GeneratePrintLines(model.FooterText, MaximumPrintWidth, CpclPrintLineAlignment.Center);
                AppendPrintLines(strBuilder, printLines);
            }
        }

        /// <summary>
        /// Builds the three column sets of the line-item tables: the material/description row, the
        /// customer material/quantity/price row, and the subtotal and total rows.
        /// </summary>
        private LineItemRowsColumnConfigs CreateLineItemRowsColumnConfigs(DeliveryNoteModel model)
        {
            // Whether a unit price or tax column is shown depends on values across all line items,
            // not only on the pricing flag.
            var displayUnitPriceColumn = model.CombinedUnitPrices.Any();
            var displayTaxPercentageColumn = model.CombinedTaxPercentages.Any();

            // The first row depends only on material numbers. The totals read widths from the
            // finished second-row configs, so the second row must be built before them.
            var firstRowLineItemsColumnConfigs = CreateFirstRowLineItemColumnConfigs(model);
            var secondRowLineItemsColumnConfigs = CreateSecondRowLineItemColumnConfigs(model, displayUnitPriceColumn, displayTaxPercentageColumn);
            var lineItemTotalsColumnConfigs = CalculateLineItemTotalsColumnConfigs(model.ShowPricingInformation, secondRowLineItemsColumnConfigs, displayUnitPriceColumn, displayTaxPercentageColumn);

            return new LineItemRowsColumnConfigs
            {
                FirstRowLineItemsColumnConfigs = firstRowLineItemsColumnConfigs,
                SecondRowLineItemsColumnConfigs = secondRowLineItemsColumnConfigs,
                LineItemTotalsColumnConfigs = lineItemTotalsColumnConfigs,
                DisplayUnitPriceColumn = displayUnitPriceColumn,
                DisplayTaxPercentageColumn = displayTaxPercentageColumn
            };
        }

        private CpclColumnConfig[] CalculateLineItemTotalsColumnConfigs(bool showPricingInfo, CpclColumnConfig[] secondRowLineItemColumnConfigs, bool displayUnitPriceColumn, bool displayTaxPercentageColumn)
        {
            if (!showPricingInfo)
            {
                // Without pricing info no subtotal or total rows are printed, so an empty array is
                // returned.
                return new CpclColumnConfig[] { };
            }

            // Index 4 only exists when the second row has a unit price column; without one the
            // totals use a fixed price width of 12.
            var unitPriceColumnWidth = displayUnitPriceColumn
                ? secondRowLineItemColumnConfigs[4].Width
                : 12;
            // The tax column is always the last second-row column when shown, so totals rows line
            // up with it.
            var taxPercentageColumnWidth = displayTaxPercentageColumn
                ? secondRowLineItemColumnConfigs[secondRowLineItemColumnConfigs.Length - 1].Width
                : 0;

            // Example: with unit prices and tax, a second-row config of width 10 at index 4 and a
            // last config of width 5 give totals columns of 63 - 6 - 10 - 5 = 42, 10 and 5.
            return CreateLineItemTotalsColumnConfigs(unitPriceColumnWidth, taxPercentageColumnWidth);
        }

        private CpclColumnConfig[] CreateFirstRowLineItemColumnConfigs(DeliveryNoteModel model)
        {
            // Both widths come from CalculateLineItemColumnWidthsForFirstRow. Both columns are
            // left aligned, for the material number and the description.
            var columnWidths = CalculateLineItemColumnWidthsForFirstRow(model);

            return new List<CpclColumnConfig>
            {
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Left,
                    Width = columnWidths[0]
                },
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Left,
                    Width = columnWidths[1]
                }
            }.ToArray();
        }

        private CpclColumnConfig[] CreateSecondRowLineItemColumnConfigs(DeliveryNoteModel model, bool displayUnitPriceColumn, bool displayTaxPercentageColumn)
        {
            // Holds 3 entries without pricing and 4 to 6 with it. The configs below consume them
            // in order, so for every combination of flags this method and
            // CalculateLineItemColumnWidthsForSecondRow must agree on the count.
            var columnWidths = CalculateLineItemColumnWidthsForSecondRow(model);

            var columnConfigs = new List<CpclColumnConfig>
            {
                new CpclColumnConfig
                {
                    // The customer material number is the only left-aligned column of this row.
                    // The quantity and price columns are all right aligned.
                    Alignment = CpclPrintLineAlignment.Left,
                    Width = columnWidths[0]
                },
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = columnWidths[1]
                },
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = columnWidths[2]
                }
            };

            // Without pricing info, the second row keeps only the customer material and
            // quantity columns. This matches the values given by the header and item rows,
            // which add price columns only when pricing info is shown.
            if (!model.ShowPricingInformation)
            {
                return columnConfigs.ToArray();
            }

            // Widths after index 2 are read in order: unit price if shown, then price, then tax.
            var index = 3;
            // Example with both flags and widths [c, p, a, d, pr, t]: the unit price takes d from
            // index 3, the price takes pr from index 4 and the tax takes t from index 5, six
            // columns in all.
            if (displayUnitPriceColumn)
            {
                columnConfigs.Add(new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = columnWidths[index++]
                });
            }

            // The price column is always present with pricing info. Without a unit price column it
            // takes index 3, which holds the remainder width.
            columnConfigs.Add(new CpclColumnConfig
            {
                Alignment = CpclPrintLineAlignment.Right,
                Width = columnWidths[index++]
            });

            // index has already moved past the price width, so this reads the entry right after
            // it.
            if (displayTaxPercentageColumn)
            {
                columnConfigs.Add(new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = columnWidths[index]
                });
            }

            return columnConfigs.ToArray();
        }

        private CpclColumnConfig[] CreateLineItemTotalsColumnConfigs(int priceColumnWidth, int taxPercentageColumnWidth)
        {
            // The padding count equals the number of columns after the first, because padding goes
            // between columns.
            var numColumns = taxPercentageColumnWidth > 0 ? 2 : 1;

            // The label column takes whatever is left, so label, price, optional tax and paddings
            // always add up to MaximumPrintWidth. Example: price 12 and tax 0 give 63 - 3 - 12 =
            // 48 for the label.
            var columnConfigs = new List<CpclColumnConfig>
            {
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = MaximumPrintWidth - (numColumns * CellPadding.Length) - priceColumnWidth - taxPercentageColumnWidth
                },
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = priceColumnWidth
                }
            };

            // A zero tax width means no tax column at all rather than an empty one, so the totals
            // rows then carry two values, not three.
            if (taxPercentageColumnWidth > 0)
            {
                columnConfigs.Add(
                    new CpclColumnConfig
                    {
                        Alignment = CpclPrintLineAlignment.Right,
                        Width = taxPercentageColumnWidth
                    });
            }

            return columnConfigs.ToArray();
        }

        private CpclColumnConfig[] CreatePaymentSectionColumnConfigs(int taxColumnWidth)
        {
            // Same scheme as the totals columns: one padding for two columns, two paddings for
            // three.
            var numColumns = taxColumnWidth > 0 ? 2 : 1;

            // The label column gets what is left after the fixed value width
            // MaxPaymentSectionValueWidth and the optional tax width, which keeps every payment
            // row at MaximumPrintWidth.
            var columnConfigs = new List<CpclColumnConfig>
            {
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Left,
                    Width = MaximumPrintWidth - (numColumns * CellPadding.Length) - DeliveryNoteCpclConstants.MaxPaymentSectionValueWidth - taxColumnWidth
                },
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = DeliveryNoteCpclConstants.MaxPaymentSectionValueWidth
                }
            };

            // PrintPaymentSection passes 0 when the model has no tax percentages. That drops the
            // third column, and every payment row then has two values.
            if (taxColumnWidth > 0)
            {
                columnConfigs.Add(
                    new CpclColumnConfig
                    {
                        Alignment = CpclPrintLineAlignment.Right,
                        Width = taxColumnWidth
                    });
            }

            return columnConfigs.ToArray();
        }

        private CpclColumnConfig[] CreateTaxOverviewSectionColumnConfigs(
            List<TaxOverviewLineItem> taxOverviewLineItems,
            int taxColumnWidth,
            IList<string> combinedPrices)
        {
            // Four columns give three paddings between them.
            const int numColumns = 3;

            // Sized from the overview's own percentage strings, together with the length of the
            // percent symbol header and MaxTaxPercentageColumnWidth.
            var taxPercentageColumnWidth = _cpclTableHelper.CalculateColumnWidth(taxOverviewLineItems.Select(x => x.TaxPercentageStr).ToArray(), DeliveryNoteStrings.PercentageSymbol.Length, DeliveryNoteCpclConstants.MaxTaxPercentageColumnWidth);
            // Sized from the combined line prices passed in, together with the Paid label's length
            // and MaxPaidColumnWidth. It is not sized from the overview tax amounts that this
            // column later shows.
            var paidColumnWidth = _cpclTableHelper.CalculateColumnWidth(combinedPrices.ToArray(), DeliveryNoteStrings.Paid.Length, DeliveryNoteCpclConstants.MaxPaidColumnWidth);

            // The sum column takes the remainder, so all four widths and three paddings add up to
            // MaximumPrintWidth. The last column, which reuses the payment tax width, starts at
            // the same position as the payment tax column.
            return new[]
            {
                new CpclColumnConfig
                {
                    Alignment = CpclPrintLineAlignment.Left,
                    Width = taxPercentageColumnWidth
                },
                new CpclColumnConfig // Sum column
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = MaximumPrintWidth - (numColumns * CellPadding.Length) - taxPercentageColumnWidth - paidColumnWidth - taxColumnWidth
                },
                new CpclColumnConfig // Paid column
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = paidColumnWidth
                },
                new CpclColumnConfig // Tax column
                {
                    Alignment = CpclPrintLineAlignment.Right,
                    Width = taxColumnWidth
                }
            };
        }

        private void PrintDeliveryNoteTitleAndHeaderText(StringBuilder strBuilder, DeliveryNoteModel model)
        {
            // The title comes from the resources and is centred and wrapped to the full print
            // width.
            var printLines = _cpclPrintLinesHelper.GeneratePrintLines(DeliveryNoteStrings.DeliveryNote, MaximumPrintWidth, CpclPrintLineAlignment.Center);

            // Bold is switched back to 0 after the title so that it does not carry over into the
            // header lines.
            strBuilder.Append(_cpclCommandHelper.SetBold(DeliveryNoteCpclConstants.BoldTextWeight));
            AppendPrintLines(strBuilder, printLines);
            strBuilder.Append(_cpclCommandHelper.SetBold(0));

            // Blank or whitespace-only header texts print nothing, not even an empty line.
            if (!string.IsNullOrWhiteSpace(model.HeaderText))
            {
                // Each given line is wrapped on its own, so manual line breaks in the header text
                // are kept.
                foreach (var lineText in model.HeaderText.Split('\n'))
                {
                    var headerTextPrintLines = _cpclPrintLinesHelper.GeneratePrintLines(lineText, MaximumPrintWidth, CpclPrintLineAlignment.Center);
                    AppendPrintLines(strBuilder, headerTextPrintLines);
                }
            }

            if (!string.IsNullOrWhiteSpace(model.HeaderText2))
            {
                // The second header text follows the first with the same per-line split, wrapping
                // and centring.
                foreach (var lineText in model.HeaderText2.Split('\n'))
                {
                    var headerTextPrintLines = _cpclPrintLinesHelper.GeneratePrintLines(lineText, MaximumPrintWidth, CpclPrintLineAlignment.Center);
                    AppendPrintLines(strBuilder, headerTextPrintLines);
                }
            }

            // A single blank line separates the title and header texts from the info and address
            // block.
            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private string[] GetTextLinesForHeaderInfoSection(DeliveryNoteModel model)
        {
            // The date line is always the first info line, so this list is never empty.
            // ToLocalTime converts the arrival time, and "g" formats it as short date and short
            // time in the current culture.
            var textLines = new List<string>
            {
                string.Format(DeliveryNoteStrings.DateLabelFormat, model.ArrivalDateTime.ToLocalTime().ToString("g"))
            };

            // A reference list is used only when it is non-null and non-empty. The order of these
            // checks is the top-to-bottom order of the info column.
            if (model.SalesOrderNumbers?.Any() == true)
            {
                AddTextLinesForOrderRefs(model.SalesOrderNumbers, textLines, DeliveryNoteStrings.SalesOrderNumberFormat);
            }

            if (model.DeliveryOrderRefs?.Any() == true)
            {
                AddTextLinesForOrderRefs(model.DeliveryOrderRefs, textLines, DeliveryNoteStrings.DeliveryOrderRefFormat);
            }

            if (model.CollectionOrderRefs?.Any() == true)
            {
                AddTextLinesForOrderRefs(model.CollectionOrderRefs, textLines, DeliveryNoteStrings.CollectionOrderRefFormat);
            }

            // The purchase order reference and the driver name are single lines and are added only
            // when they are not blank.
            if (!string.IsNullOrWhiteSpace(model.PurchaseOrderRef))
            {
                textLines.Add(string.Format(DeliveryNoteStrings.PurchaseOrderRefFormat, model.PurchaseOrderRef));
            }

            if (!string.IsNullOrWhiteSpace(model.DriverName))
            {
                textLines.Add(string.Format(DeliveryNoteStrings.DriverNameLabelFormat, model.DriverName));
            }

            return textLines.ToArray();
        }

        private void AddTextLinesForOrderRefs(List<string> orderRefs, List<string> infoTextLines, string orderRefFormatString)
        {
            // Example: refs ["A1", "", "B2"] give the formatted label line for A1, then 15 spaces
            // followed by B2. The empty middle entry adds nothing.
            for (var i = 0; i < orderRefs.Count; i++)
            {
                var orderRef = orderRefs[i];

                if (string.IsNullOrWhiteSpace(orderRef))
                {
                    continue;
                }

                if (i == 0)
                {
                    infoTextLines.Add(string.Format(orderRefFormatString, orderRef));
                }
                else
                {
                    // Later references are indented 15 spaces so they sit under the first value,
                    // not under its label. Empty entries are skipped, and if the first entry is
                    // empty no label is printed at all.
                    var textLine = string.Empty.PadRight(15) + orderRef;
                    infoTextLines.Add(textLine);
                }
            }
        }

        private static string[] GetTextLinesForHeaderAddressSection(DeliveryNoteModel model)
        {
            // The order is sold-to and ship-to number lines, customer name, address lines, the
            // postal code/town line, then country. Each is added only when not blank, so the
            // result can be empty.
            var textLines = new List<string>();

            if (!string.IsNullOrWhiteSpace(model.SoldToNumber))
            {
                textLines.Add(string.Format(DeliveryNoteStrings.SoldToNumberFormat, model.SoldToNumber));
            }

            if (!string.IsNullOrWhiteSpace(model.ShipToNumber))
            {
                textLines.Add(string.Format(DeliveryNoteStrings.ShipToNumberFormat, model.ShipToNumber));
            }

            if (!string.IsNullOrWhiteSpace(model.CustomerName))
            {
                textLines.Add(model.CustomerName);
            }

            if (!string.IsNullOrWhiteSpace(model.AddressLine1))
            {
                textLines.Add(model.AddressLine1);
            }

            if (!string.IsNullOrWhiteSpace(model.AddressLine2))
            {
                textLines.Add(model.AddressLine2);
            }

            // Postal code and town share one line when both are set. Otherwise whichever one is
            // present is printed alone.
            if (!string.IsNullOrWhiteSpace(model.PostalCode) && !string.IsNullOrWhiteSpace(model.Town))
            {
                textLines.Add($"{model.PostalCode} {model.Town}");
            }
            else if (!string.IsNullOrWhiteSpace(model.Town))
            {
                textLines.Add($"{model.Town}");
            }
            else if (!string.IsNullOrWhiteSpace(model.PostalCode))
            {
                textLines.Add($"{model.PostalCode}");
            }

            // Country is the last address line and is printed as given, without a label.
            if (!string.IsNullOrWhiteSpace(model.Country))
            {
                textLines.Add(model.Country);
            }

            return textLines.ToArray();
        }

        private string[] GeneratePrintLinesForHeaderSection(DeliveryNoteModel model)
        {
            // Both lists are built first, so that their longest lines can decide how the 63
            // characters are split between the two columns.
            var infoText = GetTextLinesForHeaderInfoSection(model);
            var addressText = GetTextLinesForHeaderAddressSection(model);

            // An empty list counts as length 0. With no address lines, the adjustment below gives
            // the info column all 60 characters and the address column a width of 0.
            var infoTextMaxLength = infoText.Any() ? infoText.Max(x => x.Length) : 0;
            var addressTextMaxLength = addressText.Any() ? addressText.Max(x => x.Length) : 0;

            // The info column is capped at 32 characters, which leaves at least 63 - 3 - 32 = 28
            // for the address.
            var infoColumnWidth = Math.Min(infoTextMaxLength, DeliveryNoteCpclConstants.MaxDeliveryNoteInfoColumnWidth);
            // Info, one padding and address always add up to MaximumPrintWidth. The adjustment
            // below keeps that sum, because it only moves width from the address column to the
            // info column.
            var addressColumnWidth = MaximumPrintWidth - CellPadding.Length - infoColumnWidth;

            // When the address is narrower than its share, the spare width goes to the info column
            // so the address sits flush right. Example: info 30 gives address 30; with the longest
            // address line at 20, info becomes 40 and address 20.
            if (addressTextMaxLength < addressColumnWidth)
            {
                infoColumnWidth += addressColumnWidth - addressTextMaxLength;
                addressColumnWidth = addressTextMaxLength;
            }

            var columnConfigs = new[]
            {
                new CpclColumnConfig
                {
                    Width = infoColumnWidth,
                    Alignment = CpclPrintLineAlignment.Left
                },
                new CpclColumnConfig
                {
                    Width = addressColumnWidth,
                    Alignment = CpclPrintLineAlignment.Left
                }
            };

            // The info and address texts are passed as separate lists, each with its own column
            // config, plus the padding length to put between the columns.
            return _cpclColumnHelper.GeneratePrintLinesForTextInColumns(
                infoText,
                columnConfigs[0],
                addressText,
                columnConfigs[1],
                CellPadding.Length);
        }

        private void PrintDeliveryNoteHeaderSection(StringBuilder strBuilder, DeliveryNoteModel model)
        {
            // The block is followed by one blank line before the first group heading or the
            // payment section.
            var printLines = GeneratePrintLinesForHeaderSection(model);
            AppendPrintLines(strBuilder, printLines);
            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private void PrintLineItemsGroupHeader(StringBuilder strBuilder, string groupHeaderText)
        {
            // Left aligned and wrapped like the other titles. Bold is on only for these lines and
            // is reset to 0 right after them.
            var printLines = _cpclPrintLinesHelper.GeneratePrintLines(groupHeaderText, MaximumPrintWidth, CpclPrintLineAlignment.Left);

            strBuilder.Append(_cpclCommandHelper.SetBold(DeliveryNoteCpclConstants.BoldTextWeight));
            AppendPrintLines(strBuilder, printLines);
            strBuilder.Append(_cpclCommandHelper.SetBold(0));
        }

        private void PrintLineItemsGroup(StringBuilder strBuilder, LineItemsGroup lineItemsGroup, string billOfMaterialsHeaderText, string groupTotalLabel, bool showPricingInfo, LineItemRowsColumnConfigs lineItemRowsColumnConfigs)
        {
            // The column headers print once per group, above both the products and the
            // bill-of-materials items.
            PrintLineItemColumnHeaders(strBuilder, showPricingInfo, lineItemRowsColumnConfigs);

            // Products and bill of materials are each optional within the group. A part with no
            // items prints neither its rows nor its subtotal.
            if (lineItemsGroup.Products?.Any() == true)
            {
                PrintLineItems(strBuilder, lineItemsGroup.Products, showPricingInfo, lineItemRowsColumnConfigs);

                if (showPricingInfo)
                {
                    // The label lands in the wide, right-aligned first totals column and the
                    // amount in the price-wide second column.
                    var subtotalRowValues = new List<string>
                    {
                        DeliveryNoteStrings.Subtotal,
                        lineItemsGroup.ProductsSubTotalStr
                    };

                    // An empty tax cell is added so the value count matches the totals column
                    // count.
                    if (lineItemRowsColumnConfigs.DisplayTaxPercentageColumn)
                    {
                        subtotalRowValues.Add(string.Empty);
                    }

                    PrintRow(strBuilder, subtotalRowValues.ToArray(), lineItemRowsColumnConfigs.LineItemTotalsColumnConfigs);
                }
            }

            if (lineItemsGroup.BillOfMaterials?.Any() == true)
            {
                // The package label that heads the bill-of-materials items is plain text, not bold
                // like the group heading.
                var lineItemsGroupHeaderPrintLines = _cpclPrintLinesHelper.GeneratePrintLines(billOfMaterialsHeaderText, MaximumPrintWidth, CpclPrintLineAlignment.Left);
                AppendPrintLines(strBuilder, lineItemsGroupHeaderPrintLines);

                PrintLineItems(strBuilder, lineItemsGroup.BillOfMaterials, showPricingInfo, lineItemRowsColumnConfigs);

                if (showPricingInfo)
                {
                    var subtotalRowValues = new List<string>
                    {
                        DeliveryNoteStrings.Subtotal,
                        lineItemsGroup.BillOfMaterialsSubTotalStr
                    };

                    if (lineItemRowsColumnConfigs.DisplayTaxPercentageColumn)
                    {
                        subtotalRowValues.Add(string.Empty);
                    }

                    PrintRow(strBuilder, subtotalRowValues.ToArray(), lineItemRowsColumnConfigs.LineItemTotalsColumnConfigs);
                }
            }

            // The group total is printed in bold, and bold is then turned off.
            if (showPricingInfo)
            {
                strBuilder.Append(_cpclCommandHelper.SetBold(DeliveryNoteCpclConstants.BoldTextWeight));

                var groupTotalRowValues = new List<string>
                {
                    groupTotalLabel,
                    lineItemsGroup.GroupTotalStr
                };

                if (lineItemRowsColumnConfigs.DisplayTaxPercentageColumn)
                {
                    groupTotalRowValues.Add(string.Empty);
                }

                PrintRow(strBuilder, groupTotalRowValues.ToArray(), lineItemRowsColumnConfigs.LineItemTotalsColumnConfigs);

                strBuilder.Append(_cpclCommandHelper.SetBold(0));
            }

            // A blank line ends every group, with or without pricing.
            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private void PrintLineItemColumnHeaders(StringBuilder strBuilder, bool showPricingInformation, LineItemRowsColumnConfigs lineItemRowsColumnConfigs)
        {
            // The first header row always has two labels, one for each first-row column.
            var columnHeadersRow1 = new List<string>
            {
                DeliveryNoteStrings.MaterialNum,
                DeliveryNoteStrings.Description
            };

            var columnHeadersRow2 = new List<string>
            {
                DeliveryNoteStrings.CustomerMaterialNumber,
                DeliveryNoteStrings.PlannedQty,
                DeliveryNoteStrings.DeliveredQty
            };

            // Labels are added under the same flags that CreateSecondRowLineItemColumnConfigs
            // uses. The row therefore has as many labels as columns: 3 without pricing and 4 to 6
            // with it.
            if (showPricingInformation)
            {
                if (lineItemRowsColumnConfigs.DisplayUnitPriceColumn)
                {
                    columnHeadersRow2.Add(DeliveryNoteStrings.PPU);
                }

                columnHeadersRow2.Add(DeliveryNoteStrings.Price);

                if (lineItemRowsColumnConfigs.DisplayTaxPercentageColumn)
                {
                    columnHeadersRow2.Add(DeliveryNoteStrings.Tax);
                }
            }

            PrintRow(strBuilder, columnHeadersRow1.ToArray(), lineItemRowsColumnConfigs.FirstRowLineItemsColumnConfigs);
            PrintRow(strBuilder, columnHeadersRow2.ToArray(), lineItemRowsColumnConfigs.SecondRowLineItemsColumnConfigs);
        }

        private void PrintPriceLine(StringBuilder strBuilder, CpclColumnConfig[] columnConfigs, string[] values, bool isBold, bool insertAdditionalNewline)
        {
            // Bold is switched on only around this one row and back to 0 after it, so it does not
            // carry into the next row.
            if (isBold)
            {
                strBuilder.Append(_cpclCommandHelper.SetBold(DeliveryNoteCpclConstants.BoldTextWeight));
            }

            PrintRow(strBuilder, values, columnConfigs);

            if (isBold)
            {
                strBuilder.Append(_cpclCommandHelper.SetBold(0));
            }

            // The optional blank line comes after bold has been reset, so it is not affected by
            // the weight.
            if (insertAdditionalNewline)
            {
                strBuilder.Append(_cpclCommandHelper.Newline(1));
            }
        }

        private void PrintPaymentSection(StringBuilder strBuilder, DeliveryNoteModel model)
        {
            // The section prints when either flag is set. With ShowPaymentInfo alone, the total
            // rows still print whenever their strings are set, because those methods check only
            // for blank strings.
            if (!model.ShowPaymentInfo && !model.ShowPricingInformation)
            {
                return;
            }

            // The same tax set that decides the line item tax column also decides the payment tax
            // column, so both show a tax column together or not at all.
            var taxStringsArray = model.CombinedTaxPercentages.ToArray();
            var displayTaxPercentageColumn = taxStringsArray.Any();

            // The tax column needs at least the Tax label's length. Its maximum is
            // MaxTaxPercentageColumnWidth, not the 12 used for the line-item tax column.
            var taxColumnWidth = taxStringsArray.Any()
                ? _cpclTableHelper.CalculateColumnWidth(taxStringsArray, DeliveryNoteStrings.Tax.Length, DeliveryNoteCpclConstants.MaxTaxPercentageColumnWidth)
                : 0;

            var columnConfigs = CreatePaymentSectionColumnConfigs(taxColumnWidth);

            // The section title is printed even when no payment header, total or payment line
            // follows it.
            PrintHeaderSectionTitle(strBuilder, DeliveryNoteStrings.PaymentSection);

            PrintPaymentHeaders(strBuilder, model.PaymentHeaders, columnConfigs, displayTaxPercentageColumn);

            // The tax overview uses its own column layout. Its last column has the same width as
            // the tax column of the payment section.
            if (model.CombinedTaxPercentages.Any())
            {
                // PrintTaxOverview itself returns early when the model has no overview lines, so
                // this check alone does not guarantee output.
                PrintTaxOverview(strBuilder, model.TaxOverview, taxColumnWidth, model.CombinedPrices);
            }

            // Delivery total, rounding and total to pay each skip themselves when their string is
            // blank, so any of them can be left out without an empty row.
            PrintDeliveryTotal(strBuilder, model, columnConfigs, displayTaxPercentageColumn);
            PrintRounding(strBuilder, model, columnConfigs, displayTaxPercentageColumn);
            PrintTotalToPay(strBuilder, model, columnConfigs, displayTaxPercentageColumn);

            // Payment received, method and reference print only with payment info, after the bold
            // total to pay and its blank line.
            if (model.ShowPaymentInfo)
            {
                PrintPaymentReceived(strBuilder, model, columnConfigs, displayTaxPercentageColumn);
            }
        }

        private void PrintHeaderSectionTitle(StringBuilder strBuilder, string title)
        {
            // Shared by the payment section and tax overview titles: left aligned, with bold only
            // for the title lines.
            var printLines = _cpclPrintLinesHelper.GeneratePrintLines(title, MaximumPrintWidth, CpclPrintLineAlignment.Left);

            strBuilder.Append(_cpclCommandHelper.SetBold(DeliveryNoteCpclConstants.BoldTextWeight));
            AppendPrintLines(strBuilder, printLines);
            strBuilder.Append(_cpclCommandHelper.SetBold(0));
        }

        private void PrintPaymentHeaders(StringBuilder strBuilder, List<HeaderLine> paymentHeaders, CpclColumnConfig[] columnConfigs, bool displayTaxPercentageColumn)
        {
            // With no headers there are no rows and also no trailing blank line.
            if (paymentHeaders == null || paymentHeaders.Count == 0)
            {
                return;
            }

            // Each header carries its own tax percentage. The total rows, by contrast, leave the
            // tax cell empty.
            foreach (var headerLine in paymentHeaders)
            {
                var taxPercentagePriceLine = new List<string>
                {
                    headerLine.Description,
                    headerLine.PriceStr
                };

                if (displayTaxPercentageColumn)
                {
                    taxPercentagePriceLine.Add(headerLine.TaxPercentageStr);
                }

                PrintPriceLine(strBuilder, columnConfigs, taxPercentagePriceLine.ToArray(), false, false);
            }

            // One blank line separates the header rows from the tax overview or the totals.
            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private void PrintTaxOverview(
            StringBuilder strBuilder,
            TaxOverview taxOverview,
            int taxColumnWidth,
            IList<string> combinedPrices)
        {
            // A null overview, a null list or an empty list prints nothing, not even the title.
            if (taxOverview?.TaxOverviewLineItems == null || taxOverview.TaxOverviewLineItems.Count == 0)
            {
                return;
            }

            // The configs are computed before the title because the column header row below uses
            // the same configs as the value rows.
            var columnConfigs = CreateTaxOverviewSectionColumnConfigs(taxOverview.TaxOverviewLineItems, taxColumnWidth, combinedPrices);

            PrintHeaderSectionTitle(strBuilder, DeliveryNoteStrings.TaxOverview);
            PrintTaxOverviewColumnHeaders(strBuilder, columnConfigs);

            foreach (var taxOverviewLineItem in taxOverview.TaxOverviewLineItems)
            {
                // The fourth column is left empty; it only keeps this table the same width as the
                // payment rows.
                var values = new[]
                {
                    taxOverviewLineItem.TaxPercentageStr,
                    taxOverviewLineItem.SummedLinePrice.ToString("N2"),
                    taxOverviewLineItem.TaxAmount.ToString("N2"),
                    string.Empty
                };

                // Overview rows print at normal weight and without extra blank lines between them.
                PrintPriceLine(strBuilder, columnConfigs, values, false, false);
            }

            // The total row leaves the percentage cell empty, puts the Subtotal label in the sum
            // column and puts the overview total under the Paid header.
            var totalValues = new[]
            {
                string.Empty,
                DeliveryNoteStrings.Subtotal,
                taxOverview.Total.ToString("N2"),
                string.Empty
            };

            PrintPriceLine(strBuilder, columnConfigs, totalValues, false, false);

            strBuilder.Append(_cpclCommandHelper.Newline(1));
        }

        private void PrintTaxOverviewColumnHeaders(StringBuilder strBuilder, CpclColumnConfig[] columnConfigs)
        {
            // Four labels for four columns. The last header is empty, matching the empty fourth
            // cell of every overview row.
            var values = new[]
            {
                DeliveryNoteStrings.PercentageSymbol,
                DeliveryNoteStrings.Sum,
                DeliveryNoteStrings.Paid,
                string.Empty
            };

            PrintRow(strBuilder, values, columnConfigs);
        }

        private void PrintDeliveryTotal(StringBuilder strBuilder, DeliveryNoteModel model, CpclColumnConfig[] columnConfigs, bool displayTaxPercentageColumn)
        {
            // A blank delivery total drops the whole row, label included.
            if (string.IsNullOrWhiteSpace(model.DeliveryTotalStr))
            {
                return;
            }

            var deliveryTotalPriceLine = new List<string>
            {
                DeliveryNoteStrings.Total_Delivery,
                model.DeliveryTotalStr
            };

            if (displayTaxPercentageColumn)
            {
                deliveryTotalPriceLine.Add(string.Empty);
            }

            // Printed at normal weight with no blank line after it, so rounding and total to pay
            // follow directly.
            PrintPriceLine(strBuilder, columnConfigs, deliveryTotalPriceLine.ToArray(), false, false);
        }

        private void PrintRounding(StringBuilder strBuilder, DeliveryNoteModel model, CpclColumnConfig[] columnConfigs, bool displayTaxPercentageColumn)
        {
            // A blank rounding string drops the row. Any other string, including a zero amount, is
            // printed as given.
            if (string.IsNullOrWhiteSpace(model.RoundingStr))
            {
                return;
            }

            var roundingPriceLine = new List<string>
            {
                DeliveryNoteStrings.Rounding,
                model.RoundingStr
            };

            if (displayTaxPercentageColumn)
            {
                roundingPriceLine.Add(string.Empty);
            }

            PrintPriceLine(strBuilder, columnConfigs, roundingPriceLine.ToArray(), false, false);
        }

        private void PrintTotalToPay(StringBuilder strBuilder, DeliveryNoteModel model, CpclColumnConfig[] columnConfigs, bool displayTaxPercentageColumn)
        {
            // A blank total to pay drops the row and also its trailing blank line.
            if (string.IsNullOrWhiteSpace(model.TotalToPayStr))
            {
                return;
            }

            var totalToPayPriceLine = new List<string>
            {
                DeliveryNoteStrings.TotalToPay,
                model.TotalToPayStr
            };

            if (displayTaxPercentageColumn)
            {
                totalToPayPriceLine.Add(string.Empty);
            }

            // Total to pay is printed in bold and followed by a blank line.
            PrintPriceLine(strBuilder, columnConfigs, totalToPayPriceLine.ToArray(), true, true);
        }

        private void PrintPaymentReceived(StringBuilder strBuilder, DeliveryNoteModel model, CpclColumnConfig[] columnConfigs, bool displayTaxPercentageColumn)
        {
            // This line is printed even when PaymentReceivedStr is empty. The same holds for the
            // method line.
            var paymentReceivedPriceLine = new List<string>
            {
                DeliveryNoteStrings.PaymentReceived,
                model.PaymentReceivedStr
            };

            if (displayTaxPercentageColumn)
            {
                paymentReceivedPriceLine.Add(string.Empty);
            }

            // Payment received is bold but has no blank line after it, so the method line follows
            // directly.
            PrintPriceLine(strBuilder, columnConfigs, paymentReceivedPriceLine.ToArray(), true, false);

            var paymentMethodLine = new List<string>
            {
                DeliveryNoteStrings.Method,
                model.PaymentMethod
            };

            if (displayTaxPercentageColumn)
            {
                paymentMethodLine.Add(string.Empty);
            }

            PrintPriceLine(strBuilder, columnConfigs, paymentMethodLine.ToArray(), false, false);

            // The reference line is the only optional line of this block. A blank reference ends
            // the block after the method line.
            if (string.IsNullOrWhiteSpace(model.PaymentReferenceId))
            {
                return;
            }

            var paymentRefIdLine = new List<string>
            {
                DeliveryNoteStrings.PaymentRefID,
                model.PaymentReferenceId
            };

            if (displayTaxPercentageColumn)
            {
                paymentRefIdLine.Add(string.Empty);
            }

            PrintPriceLine(strBuilder, columnConfigs, paymentRefIdLine.ToArray(), false, false);
        }

        private int[] CalculateLineItemColumnWidthsForFirstRow(DeliveryNoteModel model)
        {
            // Materialised once so that the material numbers are read in a single pass over the
            // combined items.
            var combinedLineItems = model.GetCombinedLineItems().ToArray();

            var materialNumbers = combinedLineItems.Select(x => x.MaterialNumberDisplayStr).ToArray();
            var materialNumberColWidth = _cpclTableHelper.CalculateColumnWidth(materialNumbers, DeliveryNoteStrings.MaterialNum.Length, DeliveryNoteCpclConstants.MaxMaterialNumberColumnWidth);

            // Four paddings are reserved even though the first row has only two columns, so the
            // description column is narrower by that much.
            var declaredColumnWidths = 4 * CellPadding.Length + materialNumberColWidth;
            var descriptionColWidth = MaximumPrintWidth - declaredColumnWidths;
            // The material number width is capped at 16 by the helper call, so 63 - 12 - 16 = 35
            // is the smallest width this check sees.
            if (descriptionColWidth < 1)
            {
                // Reached only if the width math goes below 1. Nothing is appended before this
                // runs, because the widths are computed before BuildCpcl starts writing.
                throw new ArgumentException("Invalid maximum column widths, zero remaining width for description column.");
            }

            // Example: a material number width of 10 gives 63 - 12 - 10 = 41 for the description.
            // With one padding between them, the printed row is 10 + 3 + 41 = 54 wide.
            return new List<int>
            {
                materialNumberColWidth,
                descriptionColWidth
            }.ToArray();
        }

        private int[] CalculateLineItemColumnWidthsForSecondRow(DeliveryNoteModel model)
        {
            // Both the first and second row widths come from the model's combined items, so the
            // two item rows are sized from the same items.
            var combinedLineItems = model.GetCombinedLineItems();

            // customer material column
            var customerMaterialNums = combinedLineItems.Select(x => x.CustomerMaterialNumberDisplayStr).ToArray();
            // Each width call gets the column's values, the length of its header label and a
            // column-specific maximum.
            var customerMaterialNumColWidth = _cpclTableHelper.CalculateColumnWidth(customerMaterialNums, DeliveryNoteStrings.CustomerMaterialNumber.Length, DeliveryNoteCpclConstants.MaxCustomerMaterialNumberColumnWidth);

            // qty columns
            var plannedQtyVals = combinedLineItems.Select(x => x.PlannedQty.ToString()).ToArray();
            var plannedQtyColWidth = _cpclTableHelper.CalculateColumnWidth(plannedQtyVals, DeliveryNoteStrings.PlannedQty.Length, DeliveryNoteCpclConstants.MaxPlannedQtyColumnWidth);

            var actualQtyVals = combinedLineItems.Select(x => x.ActualQty.ToString()).ToArray();
            var actualQtyColWidth = _cpclTableHelper.CalculateColumnWidth(actualQtyVals, DeliveryNoteStrings.DeliveredQty.Length, DeliveryNoteCpclConstants.MaxActualQtyColumnWidth);

            var columnWidths = new List<int>
            {
                customerMaterialNumColWidth,
                plannedQtyColWidth,
                actualQtyColWidth
            };

            // Shared maximum for the price and tax widths in this method. It is used for the tax
            // width instead of MaxTaxPercentageColumnWidth.
            const int maxPriceColWidth = 12;

            // Price columns are added only with pricing info, the same condition as
            // CreateSecondRowLineItemColumnConfigs.
            if (!model.ShowPricingInformation)
            {
                return columnWidths.ToArray();
            }

            // These three string sets decide which branch runs below. Each branch appends exactly
            // the widths that the matching config branch reads.
            var taxStringsArray = model.CombinedTaxPercentages.ToArray();
            var unitPriceStringsArray = model.CombinedUnitPrices.ToArray();
            var priceStringsArray = model.CombinedPrices.ToArray();

            // Example for both unit prices and taxes: widths 10, 5, 5, price 10 and tax 4 give 63
            // - 15 - 10 - 5 - 5 - 10 - 4 = 14 at index 3, and 10 + 5 + 5 + 14 + 10 + 4 + 15 = 63.
            if (taxStringsArray.Any() && unitPriceStringsArray.Any())
            {
                // The price width is sized from CombinedPrices with the Price label's length, and
                // the tax width from CombinedTaxPercentages with the Tax label's length.
                var priceColumnWidth = _cpclTableHelper.CalculateColumnWidth(priceStringsArray, DeliveryNoteStrings.Price.Length, maxPriceColWidth);
                var taxColumnWidth = _cpclTableHelper.CalculateColumnWidth(taxStringsArray, DeliveryNoteStrings.Tax.Length, maxPriceColWidth);

                // The description width is computed and added, but only the unit price, price and
                // tax widths are read back as columns; the price column sits at index 4 in this
                // branch, which is what CalculateLineItemTotalsColumnConfigs reads as the unit
                // price width.
                var descriptionColWidth = (MaximumPrintWidth - 5 * CellPadding.Length - customerMaterialNumColWidth - plannedQtyColWidth - actualQtyColWidth) - priceColumnWidth - taxColumnWidth;

                columnWidths.Add(descriptionColWidth);
                columnWidths.Add(priceColumnWidth);
                // Index 5 holds the tax width, which CreateSecondRowLineItemColumnConfigs reads
                // last.
                columnWidths.Add(taxColumnWidth);
            }
            else
            {
                if (taxStringsArray.Any())
                {
                    var taxColumnWidth = _cpclTableHelper.CalculateColumnWidth(taxStringsArray, DeliveryNoteStrings.Tax.Length, maxPriceColWidth);
                    // Only the tax column is shown here, so index 3 holds the description width,
                    // which CreateSecondRowLineItemColumnConfigs uses for the price column, and
                    // index 4 holds the tax width.
                    var descriptionColWidth = (MaximumPrintWidth - 4 * CellPadding.Length - customerMaterialNumColWidth - plannedQtyColWidth - actualQtyColWidth) - taxColumnWidth;

                    columnWidths.Add(descriptionColWidth);
                    // Five columns with four paddings: the remainder and the tax width fill the
                    // row exactly.
                    columnWidths.Add(taxColumnWidth);
                }
                else if (unitPriceStringsArray.Any())
                {
                    var priceColumnWidth = _cpclTableHelper.CalculateColumnWidth(priceStringsArray, DeliveryNoteStrings.Price.Length, maxPriceColWidth);
                    // Here index 3 holds the description width and index 4 the price width;
                    // CreateSecondRowLineItemColumnConfigs reads index 3 for the unit price column
                    // and index 4 for the price column.
                    var descriptionColWidth = (MaximumPrintWidth - 4 * CellPadding.Length - customerMaterialNumColWidth - plannedQtyColWidth - actualQtyColWidth) - priceColumnWidth;

                    columnWidths.Add(descriptionColWidth);
                    // Five columns with four paddings: the remainder and the price width fill the
                    // row exactly.
                    columnWidths.Add(priceColumnWidth);
                }
                else
                {
                    // With neither unit prices nor tax, only one extra width exists, and it
                    // becomes the price column at index 3.
                    var descriptionColWidth = MaximumPrintWidth - 3 * CellPadding.Length - customerMaterialNumColWidth - plannedQtyColWidth - actualQtyColWidth;
                    // Four columns with three paddings. This single remainder entry is the only
                    // price width in this case.
                    columnWidths.Add(descriptionColWidth);
                }
            }

            return columnWidths.ToArray();
        }

        private void PrintLineItems(StringBuilder strBuilder, List<LineItem> lineItems, bool showPricingInfo, LineItemRowsColumnConfigs lineItemRowsColumnConfigs)
        {
            // Values are added under the same flags and in the same order as the header labels, so
            // every item row lines up under its header row.
            foreach (var lineItem in lineItems)
            {
                // The Trim calls mean that a null Description or material string throws here.
                var firstRowValues = new List<string>
                {
                    lineItem.MaterialNumberDisplayStr.Trim(),
                    lineItem.Description.Trim()
                };

                var secondRowValues = new List<string>
                {
                    lineItem.CustomerMaterialNumberDisplayStr.Trim(),
                    lineItem.PlannedQty.ToString(),
                    lineItem.ActualQty.ToString()
                };

                if (showPricingInfo)
                {
                    if (lineItemRowsColumnConfigs.DisplayUnitPriceColumn)
                    {
                        // UnitPriceStr and TaxPercentageStr are passed as they are, while the
                        // price and the identifier strings are trimmed.
                        secondRowValues.Add(lineItem.UnitPriceStr);
                    }

                    secondRowValues.Add(lineItem.PriceStr.Trim());

                    if (lineItemRowsColumnConfigs.DisplayTaxPercentageColumn)
                    {
                        secondRowValues.Add(lineItem.TaxPercentageStr);
                    }
                }

                // Each line item takes two rows, laid out with the same column sets as the two
                // header rows.
                PrintRow(strBuilder, firstRowValues.ToArray(), lineItemRowsColumnConfigs.FirstRowLineItemsColumnConfigs);
                PrintRow(strBuilder, secondRowValues.ToArray(), lineItemRowsColumnConfigs.SecondRowLineItemsColumnConfigs);
            }
        }

        private void PrintRow(StringBuilder strBuilder, string[] values, CpclColumnConfig[] columnConfigs)
        {
            // Every caller builds values in the same order as its configs, with an empty string
            // wherever a column has no value.
            var printLines = _cpclTableHelper.GeneratePrintLinesForRow(values, columnConfigs, CellPadding.Length);

            // A row that produces no lines adds no output at all.
            if (printLines == null || !printLines.Any())
            {
                return;
            }

            // The lines returned for the row are appended as they are, each with the left margin
            // and a newline.
            AppendPrintLines(strBuilder, printLines.ToArray());
        }

        private void AppendPrintLines(StringBuilder strBuilder, string[] printLines)
        {
            // Each line gets the 3-space left margin and its own CPCL newline command.
            var leftMargin = string.Empty.PadLeft(LeftMarginSize);
            // The newline command is fetched once per call and reused for every line.
            var newline = _cpclCommandHelper.Newline(1);

            foreach (var printLine in printLines)
            {
                // Margin, line text and newline are joined before appending, so each printed line
                // is one piece of the output.
                strBuilder.Append(leftMargin + printLine + newline);
            }
        }
    }
}
