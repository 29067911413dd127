/*
 * Android camera scanner, registered with the Xamarin.Forms DependencyService by the assembly
 * attribute; each call runs one ZXing scan and passes the outcome to the listener.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Elnobex.Mobile.Barcode.Input;
using ZXing.Mobile;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Barcode.Droid.NativeCameraBarcodeScanner))]

namespace Elnobex.Mobile.Barcode.Droid
{
    /// <summary>
    /// Reads a barcode with the camera through ZXing, set up by NativeBarcodeScanner.Init.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NativeCameraBarcodeScanner : INativeCameraBarcodeScanner
    {
        public async Task ScanAsync(Action<BarcodeScanResult> scanListener)
        {
            // A new scanner object is made for each call, and the listener runs only after Scan
            // completes.
            var result = await new MobileBarcodeScanner().Scan();

            // A null result gives BarcodeCaptured false and Data null.
            scanListener(new BarcodeScanResult
            {
                BarcodeCaptured = result != null,
                Data = result?.Text
            });
        }
    }
}
