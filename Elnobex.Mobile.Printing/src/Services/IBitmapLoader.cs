/*
 * Builds a disposable bitmap from base64-encoded image data.
 */
namespace Elnobex.Mobile.Printing.Services
{
    public interface IBitmapLoader
    {
        IBitmap LoadImageData(string base64ImageData);
    }
}
