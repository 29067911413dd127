using System.Collections.Generic;

namespace Elnobex.Mobile.Printing.Zebra
{
    public interface ICpclTableHelper
    {
        /// <summary>
        /// Calculate the width (number of characters) required to print a value in each column in a table
        /// </summary>
        /// <param name="values">List of cell values in the table column</param>
        /// <param name="minWidth">Minimum column width, e.g. header width</param>
        /// <param name="maxWidth">Maximum column width before wrapping</param>
        /// <returns>Column width</returns>
        int CalculateColumnWidth(string[] values, int minWidth, int maxWidth);

        /// <summary>
        /// Each cell wraps in its own column; the row yields as many lines as its tallest cell.
        /// </summary>
        List<string> GeneratePrintLinesForRow(string[] values, CpclColumnConfig[] columnConfigs, int colSpacing);
    }
}
