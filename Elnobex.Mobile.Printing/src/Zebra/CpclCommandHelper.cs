/*
 * Builds CPCL command strings, each ending in CRLF. Page, line-print and bold commands are fixed
 * templates. Newline repeats CRLF. ExpandedGraphics wraps the hex from the bitmap helper in an EG
 * command followed by PRINT.
 */
using System;
using System.Text;
using Elnobex.Mobile.Printing.Services;

namespace Elnobex.Mobile.Printing.Zebra
{
    public class CpclCommandHelper : ICpclCommandHelper
    {
        private const string CRLF = "\r\n";

        public string BeginPage()
        {
            return "! U1 BEGIN-PAGE\r\n";
        }

        public string EndPage()
        {
            return "! U1 END-PAGE\r\n";
        }

        public string Newline(int numLines)
        {
            var sb = new StringBuilder(CRLF);
            // numLines 3 gives three CRLFs; 1, 0 or any negative count still gives one, because
            // the builder starts with a CRLF.
            for (var i = 1; i < numLines; i++)
            {
                sb.Append(CRLF);
            }

            return sb.ToString();
        }

        public string SetLinePrint(int fontNum, int fontSize, int fontHeight)
        {
            return $"! U1 SETLP {fontNum} {fontSize} {fontHeight}{CRLF}";
        }

        public string SetBold(uint weight)
        {
            // weight is unsigned, so only the upper bound needs checking, and 0 to 5 are accepted.
            if (weight > 5)
            {
                throw new ArgumentException("Text weight must be between 0 and 5.", nameof(weight));
            }

            return $"! U1 SETBOLD {weight}{CRLF}";
        }

        public string ExpandedGraphics(IBitmap bitmap, ICpclBitmapHelper cpclBitmapHelper, int xOffset)
        {
            int byteWidth;
            var eg = cpclBitmapHelper.ConvertBitmapToHex(bitmap, out byteWidth);

            var sb = new StringBuilder();
            sb.Append($"! U1 X {xOffset}\r\n");
            sb.Append($"! U\r\n");
            // byteWidth and the hex string come from the same conversion, so the data holds
            // exactly byteWidth * height bytes.
            sb.Append($"EG {byteWidth} {bitmap.Height} 0 0 {eg}{CRLF}");
            sb.Append($"PRINT\r\n");
            // The Y command is given the bitmap height in dots, the same height passed to EG.
            sb.Append($"! U1 Y {bitmap.Height}\r\n");
            sb.Append(CRLF);
            return sb.ToString();
        }
    }
}
