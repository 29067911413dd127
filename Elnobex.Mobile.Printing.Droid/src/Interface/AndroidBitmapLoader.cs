/*
 * Turns base64 image text into a bitmap that the printing code can measure and read pixel by
 * pixel, wrapping the Android bitmap so shared code needs no Android types.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Graphics;
using Elnobex.Mobile.Printing.Interface;
using Elnobex.Mobile.Printing.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(AndroidBitmapLoader))]
namespace Elnobex.Mobile.Printing.Interface
{
    /// <summary>
    /// Decodes base64 image data (PNG, JPEG) into an Android bitmap.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AndroidBitmapLoader : IBitmapLoader
    {
        public IBitmap LoadImageData(string base64ImageData)
        {
            // Invalid base64 throws FormatException here. Bytes that Android cannot decode give a
            // null bitmap, which the wrapper holds until one of its members is used.
            var imageData = Convert.FromBase64String(base64ImageData);
            return new AndroidBitmap(BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length));
        }

        private class AndroidBitmap : IBitmap
        {
            private readonly Bitmap _bitmap;

            public AndroidBitmap(Bitmap bitmap)
            {
                _bitmap = bitmap;
            }

            public int Width => _bitmap.Width;

            public int Height => _bitmap.Height;

            public int GetPixel(int x, int y)
            {
                return _bitmap.GetPixel(x, y);
            }

            /// <summary>
            /// Recycle frees the native pixel memory before the wrapper is disposed, so the bitmap
            /// must not be read afterwards.
            /// </summary>
            public void Dispose()
            {
                _bitmap.Recycle();
                _bitmap.Dispose();
            }
        }
    }
}
