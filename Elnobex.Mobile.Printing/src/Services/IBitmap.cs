/*
 * Disposable bitmap that exposes its width and height and reads single pixels by x and y.
 */
using System;

namespace Elnobex.Mobile.Printing.Services
{
    public interface IBitmap : IDisposable
    {
        int Width { get; }

        int Height { get; }

        int GetPixel(int x, int y);
    }
}
