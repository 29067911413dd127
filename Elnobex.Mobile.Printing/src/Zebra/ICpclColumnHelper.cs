/*
 * Lays out two columns of text values side by side as print lines, each column with its own config
 * and a given spacing.
 */
namespace Elnobex.Mobile.Printing.Zebra
{
    public interface ICpclColumnHelper
    {
        string[] GeneratePrintLinesForTextInColumns(
            string[] leftColumnValues, CpclColumnConfig leftColumnConfig,
            string[] rightColumnValues, CpclColumnConfig rightColumnConfig,
            int colSpacing);
    }
}
