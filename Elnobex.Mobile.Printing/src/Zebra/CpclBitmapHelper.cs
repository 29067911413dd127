/*
 * Converts a bitmap into the hex data used by CPCL's EG command at one bit per pixel. Each row is
 * padded to a whole number of bytes. A pixel is set when its inverted average grey is at least
 * 128, and transparent pixels stay unset. byteWidth reports the bytes per row, which
 * CpclCommandHelper.ExpandedGraphics passes to EG together with the hex.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Elnobex.Mobile.Printing.Services;

namespace Elnobex.Mobile.Printing.Zebra
{
    [ExcludeFromCodeCoverage]
    public class CpclBitmapHelper : ICpclBitmapHelper
    {
        public string ConvertBitmapToHex(IBitmap bitmap, out int byteWidth)
        {
            // Pad the width to a multiple of 8 bits
            var width = bitmap.Width;
            // Width 10 gives 8 - 2 = 6, so paddedWidth becomes 16 and byteWidth 2. Width 16 gives
            // 8, which is the already-aligned case, so paddedWidth stays 16.
            var paddedWidth = 8 - bitmap.Width % 8;
            if (paddedWidth == 8)
                paddedWidth = width;
            else
                paddedWidth += width;

            byteWidth = paddedWidth / 8;

            var sb = new StringBuilder();

            for (var y = 0; y < bitmap.Height; y++)
            {
                int mask = 0x80;
                int pixelVal = 0;
                for (int x = 0; x < paddedWidth; x++)
                {
                    int pixel = 0;
                    if (x < bitmap.Width)
                    {
                        // Calculate the colour
                        var pixelARGB = bitmap.GetPixel(x, y);
                        var alpha = pixelARGB & 0xff000000;

                        // Only include the pixel if it is not fully transparent
                        if (alpha != 0)
                        {
                            var red = (pixelARGB & 0xff0000) >> 16;
                            var green = (pixelARGB & 0xff00) >> 8;
                            var blue = pixelARGB & 0xff;

                            // Convert RGB to grayscale
                            pixel = 255 - (red + green + blue) / 3;
                        }
                    }

                    // Encode pixels into a monochrome bitmap
                    if (pixel >= 128)
                    {
                        pixelVal = pixelVal | mask;
                    }

                    // Because paddedWidth is a multiple of 8, the mask reaches zero exactly at the
                    // end of every row, so no bits carry over into the next row.
                    mask = mask >> 1;
                    if (mask == 0)
                    {
                        // Two uppercase hex digits per byte, so each row contributes 2 * byteWidth
                        // characters.
                        sb.Append(pixelVal.ToString("X2"));
                        mask = 0x80;
                        pixelVal = 0;
                    }
                }
            }

            return sb.ToString();
        }
    }
}
