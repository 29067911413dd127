/*
 * Sizes and lays out table rows for CPCL text. CalculateColumnWidth picks a column width from its
 * values within given bounds. GeneratePrintLinesForRow checks its inputs and wraps each cell with
 * the print lines helper. It then joins the cells line by line, padding cells that run out of
 * lines with spaces of their column's width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Elnobex.Mobile.Printing.Zebra
{
    public class CpclTableHelper : ICpclTableHelper
    {
        private readonly ICpclPrintLinesHelper _cpclPrintLinesHelper;

        public CpclTableHelper(ICpclPrintLinesHelper cpclPrintLinesHelper)
        {
            _cpclPrintLinesHelper = cpclPrintLinesHelper;
        }

        public int CalculateColumnWidth(string[] values, int minWidth, int maxWidth)
        {
            // With minWidth 3, maxWidth 8 and the values "ab", " hello ", "longervalue": trimmed
            // lengths 2, 5 and 11 give 3, then 5, then 8, and the loop stops. An empty array
            // returns minWidth.
            var requiredWidth = minWidth;

            for (var row = 0; row < values.Length; row++)
            {
                var val = values[row].Trim();
                var valLength = val.Length;
                if (valLength > requiredWidth)
                {
                    requiredWidth = Math.Min(maxWidth, valLength);
                    if (requiredWidth == maxWidth)
                        break;
                }
            }

            return requiredWidth;
        }

        public List<string> GeneratePrintLinesForRow(string[] values, CpclColumnConfig[] columnConfigs, int colSpacing)
        {
            var numColumns = values.Length;

            // Every check runs before any cell is wrapped, so bad input throws without partial
            // output.
            if (numColumns != columnConfigs.Length)
            {
                throw new ArgumentException("Array length mismatch.");
            }

            if (colSpacing < 0)
            {
                // Zero spacing passes this check and joins the columns with no gap.
                throw new ArgumentException("Value must be positive.", nameof(colSpacing));
            }

            if (columnConfigs.Any(x => x.Width < 1))
            {
                throw new ArgumentException("All column widths must be greater than zero.", nameof(columnConfigs));
            }

            var columnLines = new string[numColumns][];

            for (var i = 0; i < numColumns; i++)
            {
                columnLines[i] = _cpclPrintLinesHelper.GeneratePrintLines(
                    values[i],
                    columnConfigs[i].Width,
                    columnConfigs[i].Alignment
                );
            }

            // With zero columns, Max on the empty array throws InvalidOperationException.
            var maxNumPrintLinesForRow = columnLines.Max(x => x.Length);

            var printLines = new List<string>();

            for (var line = 0; line < maxNumPrintLinesForRow; line++)
            {
                var sb = new StringBuilder();
                for (var col = 0; col < numColumns; col++)
                {
                    // Spacing goes only between columns, never before the first or after the last.
                    if (col > 0)
                    {
                        sb.Append(string.Empty.PadLeft(colSpacing));
                    }

                    if (line < columnLines[col].Length)
                    {
                        sb.Append(columnLines[col][line]);
                    }
                    else
                    {
                        // A cell with fewer lines is filled with its column's width in spaces,
                        // which keeps later columns aligned.
                        sb.Append(string.Empty.PadLeft(columnConfigs[col].Width));
                    }
                }

                printLines.Add(sb.ToString());
            }

            return printLines;
        }
    }
}
