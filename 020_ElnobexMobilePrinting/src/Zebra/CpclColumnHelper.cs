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

        /// <summary>
        /// Merges two independently wrapped columns line by line, so the shorter column is padded
        /// with blanks up to the height of the taller one.
        /// </summary>
        public string[] GeneratePrintLinesForTextInColumns(string[] leftColumnValues, CpclColumnConfig leftColumnConfig, string[] rightColumnValues, CpclColumnConfig rightColumnConfig, int colSpacing)
        {
            // Each value may wrap into several lines, and the lines of all values are stacked in
            // order within their column.
            var etPrintLinesLeft = new List<string>();
            var etPrintLinesRight = new List<string>();

            foreach (var value in leftColumnValues)
            {
                etPrintLinesLeft.AddRange(
                    _cpclPrintLinesHelper.GeneratePrintLines(
                        value,
                        leftColumnConfig.Width,
                        leftColumnConfig.Alignment
                    )
                );
            }

            foreach (var value in rightColumnValues)
            {
                etPrintLinesRight.AddRange(
                    _cpclPrintLinesHelper.GeneratePrintLines(
                        value,
                        rightColumnConfig.Width,
                        rightColumnConfig.Alignment
                    )
                );
            }

            // Row count is the taller column, e.g. 3 left lines and 1 right line give 3 rows, with
            // the right side blank on rows 2 and 3.
            var etMaxNumRowPrintLines = Math.Max(etPrintLinesLeft.Count, etPrintLinesRight.Count);
            var etPrintLines = new List<string>();

            var etColSpacingString = string.Empty.PadLeft(colSpacing);
            // Blank fillers keep the right column at a fixed offset, even where the left column
            // has run out of lines.
            var leftEmptyValue = string.Empty.PadLeft(leftColumnConfig.Width);
            var rightEmptyValue = string.Empty.PadLeft(rightColumnConfig.Width);

            for (int etCurPrintLine = 0; etCurPrintLine < etMaxNumRowPrintLines; ++etCurPrintLine)
            {
                var sb = new StringBuilder();

                if (etCurPrintLine < etPrintLinesLeft.Count)
                    sb.Append(etPrintLinesLeft[etCurPrintLine]);
                else
                    sb.Append(leftEmptyValue);

                sb.Append(etColSpacingString);

                if (etCurPrintLine < etPrintLinesRight.Count)
                    sb.Append(etPrintLinesRight[etCurPrintLine]);
                else
                    sb.Append(rightEmptyValue);
                etPrintLines.Add(sb.ToString());
            }

            return etPrintLines.ToArray();
        }
    }
}
