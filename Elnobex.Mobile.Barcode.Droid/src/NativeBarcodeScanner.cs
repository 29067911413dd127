/*
 * Passes the Android application to ZXing's MobileBarcodeScanner.Initialize, which is the only
 * thing this static helper does.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using ZXing.Mobile;

namespace Elnobex.Mobile.Barcode.Droid
{
    [ExcludeFromCodeCoverage]
    public static class NativeBarcodeScanner
    {
        public static void Init(Application app)
        {
            MobileBarcodeScanner.Initialize(app);
        }
    }
}
