/*
 * Layout values for delivery note CPCL output. They cover the font number, size, height and width,
 * the bold weight, a line width of 63 characters, a three-space column gap and indent, and the
 * maximum widths of the table columns, the payment values and the info field before text wraps.
 */
namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote
{
    public static class DeliveryNoteCpclConstants
    {
        public const int IndentSize = 3; // For Indenting

        public const int MaxCharsPerLine = 63;

        public const int FontNum = 7;
        public const int FontSize = 0;
        public const int FontHeight = 24;
        public const int FontWidth = 12;

        public const string ColumnSpace = "   "; // Three spaces

        public const uint BoldTextWeight = 2;

        public const int MaxMaterialNumberColumnWidth = 16;

        public const int MaxCustomerMaterialNumberColumnWidth = 16;

        public const int MaxPlannedQtyColumnWidth = 12;

        public const int MaxActualQtyColumnWidth = 12;

        public const int MaxPriceColumnWidth = 12;

        public const int MaxPaymentSectionValueWidth = 25;

        public const int MaxDeliveryNoteInfoColumnWidth = 32;

        public const int MaxTaxPercentageColumnWidth = 12;

        public const int MaxPaidColumnWidth = 12;
    }
}
