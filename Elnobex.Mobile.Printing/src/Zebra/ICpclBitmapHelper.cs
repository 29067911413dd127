/*
 * Converts a bitmap to hex text for CPCL and returns its width in bytes through byteWidth.
 */
using Elnobex.Mobile.Printing.Services;

namespace Elnobex.Mobile.Printing.Zebra
{
    public interface ICpclBitmapHelper
    {
        string ConvertBitmapToHex(IBitmap bitmap, out int byteWidth);
    }
}
