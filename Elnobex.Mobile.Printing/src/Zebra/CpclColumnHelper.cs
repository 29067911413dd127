/*
 * Lays out two columns side by side. Every value of each column is wrapped and aligned to that
 * column's width by the print lines helper. The resulting lines are joined index by index with
 * colSpacing spaces between them. When one column has fewer lines, its missing lines are filled
 * with blanks of that column's width.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Elnobex.Mobile.Printing.Zebra
{
    public class CpclColumnHelper : ICpclColumnHelper
    {
        private readonly ICpclPrintLinesHelper _cpclPrintLinesHelper;

        public CpclColumnHelper(ICpclPrintLinesHelper cpclPrintLinesHelper)
        {
            _cpclPrintLinesHelper = cpclPrintLinesHelper;
        }

        public string[] GeneratePrintLinesForTextInColumns(string[] leftColumnValues, CpclColumnConfig leftColumnConfig, string[] rightColumnValues, CpclColumnConfig rightColumnConfig, int colSpacing)
        {
            var leftPrintLines = new List<string>();
            var rightPrintLines = new List<string>();

            // Each value may wrap to several lines, and all of a column's values are stacked in
            // order, so a left value and the right value at the same index are not kept on the
            // same line.
            foreach (var value in leftColumnValues)
            {
                leftPrintLines.AddRange(
                    _cpclPrintLinesHelper.GeneratePrintLines(
                        value,
                        leftColumnConfig.Width,
                        leftColumnConfig.Alignment
                    )
                );
            }

            foreach (var value in rightColumnValues)
            {
                rightPrintLines.AddRange(
                    _cpclPrintLinesHelper.GeneratePrintLines(
                        value,
                        rightColumnConfig.Width,
                        rightColumnConfig.Alignment
                    )
                );
            }

            var maxNumRowPrintLines = Math.Max(leftPrintLines.Count, rightPrintLines.Count);
            var printLines = new List<string>();

            // PadLeft on an empty string gives that many spaces; a negative count makes PadLeft
            // throw ArgumentOutOfRangeException.
            var colSpacingString = string.Empty.PadLeft(colSpacing);
            // The blank fill matches the width that left, right and centre alignment pad to, which
            // keeps the right column starting at the same position on every line.
            var leftEmptyValue = string.Empty.PadLeft(leftColumnConfig.Width);
            var rightEmptyValue = string.Empty.PadLeft(rightColumnConfig.Width);

            for (int curPrintLine = 0; curPrintLine < maxNumRowPrintLines; ++curPrintLine)
            {
                var sb = new StringBuilder();

                if (curPrintLine < leftPrintLines.Count)
                    sb.Append(leftPrintLines[curPrintLine]);
                else
                    sb.Append(leftEmptyValue);

                sb.Append(colSpacingString);

                if (curPrintLine < rightPrintLines.Count)
                    sb.Append(rightPrintLines[curPrintLine]);
                else
                    sb.Append(rightEmptyValue);
                printLines.Add(sb.ToString());
            }

            return printLines.ToArray();
        }
    }
}
