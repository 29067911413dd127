/*
 * Wraps text to a width using ConvertToMultiline and pads each wrapped line for left, right or
 * centre alignment. An alignment value without a case leaves the lines unpadded.
 */
using System;
using Elnobex.Mobile.Printing.Extensions;

namespace Elnobex.Mobile.Printing.Zebra
{
    public class CpclPrintLinesHelper : ICpclPrintLinesHelper
    {
        public string[] GeneratePrintLines(string text, int requiredWidth, CpclPrintLineAlignment alignment)
        {
            var printLines = text.ConvertToMultiline(requiredWidth);

            for (var i = 0; i < printLines.Length; i++)
            {
                switch (alignment)
                {
                    case CpclPrintLineAlignment.Left:
                        printLines[i] = printLines[i].PadRight(requiredWidth);
                        break;
                    case CpclPrintLineAlignment.Right:
                        printLines[i] = printLines[i].PadLeft(requiredWidth);
                        break;
                    case CpclPrintLineAlignment.Center:
                        // With width 10 and a 3-character line, floor(5 - 1.5) = 3, giving 3
                        // spaces, the text, then 4 spaces. A line longer than the width gives a
                        // PadLeft total below its length, and the line is returned unchanged.
                        var amount = (int)Math.Floor((requiredWidth / 2d) - (printLines[i].Length / 2d));
                        printLines[i] = printLines[i].PadLeft(amount + printLines[i].Length).PadRight(requiredWidth);
                        break;
                }
            }

            return printLines;
        }
    }
}
