/*
 * Builds CPCL command strings for page start and end, line feeds, line-print font setup and bold
 * weight, and expanded graphics for a bitmap at an x offset.
 */
using Elnobex.Mobile.Printing.Services;

namespace Elnobex.Mobile.Printing.Zebra
{
    public interface ICpclCommandHelper
    {
        string BeginPage();

         string EndPage();

         string Newline(int numLines);

         string SetLinePrint(int fontNum, int fontSize, int fontHeight);

         string SetBold(uint weight);

         string ExpandedGraphics(IBitmap bitmap, ICpclBitmapHelper cpclBitmapHelper, int xOffset);
    }
}
