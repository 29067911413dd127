/*
 * Splits text into print lines of a required width, aligned left, centre or right.
 */
using Elnobex.Mobile.Printing.Extensions;

namespace Elnobex.Mobile.Printing.Zebra
{
    public enum CpclPrintLineAlignment
    {
        Left,
        Center,
        Right
    }

    public interface ICpclPrintLinesHelper
    {
        string[] GeneratePrintLines(string text, int requiredWidth, CpclPrintLineAlignment alignment);
    }
}
