using System;
using System.Collections.Generic;
using System.Globalization;
using Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt;
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote;
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model;
using Elnobex.Mobile.Printing.Zebra;
using Xunit;
using Receipt = Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models;

namespace Elnobex.Tests.Printing
{
    /// <summary>
    /// xUnit runs the constructor and Dispose around every test, so each test runs in de-DE and the
    /// culture is restored afterwards.
    /// </summary>
    public class CpclBuilderTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the culture before
        /// it is switched.
        /// </summary>
        private readonly CultureInfo _culture = CultureInfo.CurrentCulture;
        private readonly CpclPrintLinesHelper _lines = new CpclPrintLinesHelper();

        public CpclBuilderTests()
        {
            // The app culture formats dates and amounts; German differs from the invariant culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = _culture;
        }

        /// <summary>
        /// CPCL lines end in CRLF. The final CRLF makes Contains match whole lines only.
        /// </summary>
        private static string Lines(params string[] lines) => string.Join("\r\n", lines) + "\r\n";

        private DeliveryNoteCpclBuilder DeliveryNoteBuilder()
        {
            return new DeliveryNoteCpclBuilder(new CpclCommandHelper(), new CpclBitmapHelper(), new CpclTableHelper(_lines), _lines, new CpclColumnHelper(_lines), null);
        }

        private static DeliveryNoteModel DeliveryNote()
        {
            return new DeliveryNoteModel
            {
                ArrivalDateTime = new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Local),
                SoldToNumber = "100200",
                ShipToNumber = "300400",
                CustomerName = "Harbour Cafe",
                SalesOrderNumbers = new List<string> { "SO-1001", "SO-1002" },
                DeliveryItems = new LineItemsGroup
                {
                    Products = new List<LineItem>
                    {
                        new LineItem { MaterialNumber = "MAT-001", Description = "Cola 330ml can x 24", PlannedQty = 10, ActualQty = 10, PriceStr = "617.00", UnitPriceStr = "61.70", TaxPercentageStr = "20%" },
                        new LineItem { MaterialNumber = "MAT-002", Description = "Promo glasses", PlannedQty = 2, ActualQty = 2, PriceStr = "0.00", UnitPriceStr = "0.00", TaxPercentageStr = "20%", IsFreeOfCharge = true }
                    },
                    ProductsSubTotalStr = "1,234.00",
                    GroupTotalStr = "1,234.00"
                },
                TaxOverview = new TaxOverview
                {
                    TaxOverviewLineItems = new List<TaxOverviewLineItem> { new TaxOverviewLineItem { TaxPercentageStr = "20%", SummedLinePrice = 1234.5, TaxAmount = 246.9 } },
                    Total = 246.9
                },
                TotalToPayStr = "1,480.90",
                PaymentReceivedStr = "1,480.90",
                PaymentMethod = "Card",
                ShowPricingInformation = true
            };
        }

        [Fact]
        public void ReceiptWrapsDescriptionsInTheirColumnAndFitsTheGroupTotalUnderTheQuantities()
        {
            var builder = new ReceiptCpclBuilder(new CpclCommandHelper(), new CpclTableHelper(_lines), _lines, new CpclBitmapHelper(), null);
            var receipt = new Receipt.ReceiptData
            {
                ReceiptTitle = "Delivery Receipt",
                ReceiptDateTime = new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Utc),
                Depot = new Receipt.Site { Name = "Brarevo Depot" },
                Site = new Receipt.Site { Name = "Corner Shop" },
                LineItemGroups = new List<Receipt.LineItemsGroup>
                {
                    new Receipt.LineItemsGroup
                    {
                        LineItems = new List<Receipt.LineItem>
                        {
                            new Receipt.LineItem { Name = "P-100", Description = "Lager keg 50 litre returnable container with deposit", Units = "Keg", ActualQty = 1.5 },
                            new Receipt.LineItem { Name = "P-200", Description = "Cider", Units = "Case", ActualQty = 12 }
                        },
                        TotalActualQty = 13.5
                    }
                }
            };

            var cpcl = builder.BuildCpcl(receipt);

            // A description wider than its column wraps onto a following line, with the other
            // columns left blank.
            Assert.Contains(Lines(
                "   PRODUCT   DESCRIPTION                              UNITS    QTY",
                "   P-100     Lager keg 50 litre returnable            Keg      1.5",
                "             container with deposit                               ",
                "   P-200     Cider                                    Case      12",
                "! U1 SETBOLD 2",
                "                                                      TOTAL   13.5",
                "! U1 SETBOLD 0"), cpcl);
        }

        [Fact]
        public void DeliveryNoteTotalsLineUpWithThePriceColumnEvenWhenWiderThanThePrices()
        {
            // "Total delivered" is wider than the price column, yet its amount stays aligned under
            // the prices.
            var cpcl = DeliveryNoteBuilder().BuildCpcl(DeliveryNote());

            Assert.Contains(Lines(
                "   Cust. Mat.   Planned   Delivered    Unit Price      Price   Tax",
                "   MAT-001        Cola 330ml can x 24                    ",
                "                     10          10         61.70     617.00   20%",
                "   * MAT-002      Promo glasses                          ",
                "                      2           2          0.00       0.00   20%",
                "                                         Subtotal   1,234.00      ",
                "! U1 SETBOLD 2",
                "                                  Total delivered   1,234.00      "), cpcl);
        }

        [Fact]
        public void DeliveryNoteWithAPaymentButNoPricingPrintsTheItemsWithoutPriceColumns()
        {
            var model = DeliveryNote();
            model.ShowPricingInformation = false;

            var cpcl = DeliveryNoteBuilder().BuildCpcl(model);

            Assert.Contains(Lines(
                "   Cust. Mat.   Planned   Delivered",
                "   MAT-001        Cola 330ml can x 24                    ",
                "                     10          10"), cpcl);
            // The payment line is still printed when pricing is hidden.
            Assert.Contains(Lines("   Payment received                                 1,480.90      "), cpcl);
        }

        [Fact]
        public void DeliveryNoteHeaderPutsOrderReferencesUnderTheirLabelAndTheAddressOnTheRight()
        {
            var cpcl = DeliveryNoteBuilder().BuildCpcl(DeliveryNote());

            Assert.Contains(Lines(
                "   Date:          05.03.2024 14:30                 Sold-to: 100200",
                "   Sales Order:   SO-1001                          Ship-to: 300400",
                "                  SO-1002                          Harbour Cafe   "), cpcl);
        }

        [Fact]
        public void DeliveryNoteTaxOverviewFormatsAmountsInTheAppCulture()
        {
            var cpcl = DeliveryNoteBuilder().BuildCpcl(DeliveryNote());

            Assert.Contains(Lines(
                "! U1 SETBOLD 2",
                "   Tax overview                                                   ",
                "! U1 SETBOLD 0",
                "   %                                          Sum       Paid      ",
                "   20%                                   1.234,50     246,90      ",
                "                                         Subtotal     246,90      "), cpcl);
        }

        [Fact]
        public void DeliveryNoteFooterExplainsFreeOfChargeItemsAndIsLeftOutWhenNothingApplies()
        {
            var model = DeliveryNote();
            var builder = DeliveryNoteBuilder();

            var footer = builder.BuildReceiptFooterCpcl(model);

            Assert.StartsWith("! U1 BEGIN-PAGE\r\n", footer);
            Assert.Contains("   * Free of charge item ", footer);
            Assert.Contains("                   This receipt is not an invoice.                \r\n", footer);

            model.DeliveryItems.Products[1].IsFreeOfCharge = false;
            model.PaymentReceivedStr = "0.00";
            // With no free-of-charge item and "0.00" received, no footer is built and the result
            // is null.
            Assert.Null(builder.BuildReceiptFooterCpcl(model));
        }
    }
}
