/*
 * Fixed layout values for receipt CPCL output: the font number, size, width, height and bold
 * weight, the column widths and line width in characters, and the gap, indent and divider strings.
 */
namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt
{
    public static class ReceiptCpclConstants
    {
        /// <summary>
        /// The three column widths, 16 + 12 + 12, plus two three-character gaps add up to 46
        /// characters, which fits within MaxCharsPerLine of 63.
        /// </summary>
        public const int MaxProductColumnWidth = 16;

        public const int MaxUnitsColumnWidth = 12;

        public const int MaxActualQtyColumnWidth = 12;

        public const int FontSize = 0;

        public const int FontNum = 7;

        public const int FontWidth = 12;

        public const int FontHeight = 24;

        public const uint BoldTextWeight = 2;

        public const int MaxCharsPerLine = 63;

        public const string ColumnSpace = "   ";

        public const int IndentSize = 3;

        public const string SplitLine = "---------------------------------------------------------------";
    }

}
