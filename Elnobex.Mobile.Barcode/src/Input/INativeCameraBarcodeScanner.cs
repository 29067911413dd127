using System;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Barcode.Input
{
    /// <summary>
    /// Reads a barcode (such as a QR code) with the camera.
    /// </summary>
    public interface INativeCameraBarcodeScanner
    {
        /// <summary>
        /// Opens the camera scanner; the listener gets the result once the scan ends or is
        /// cancelled.
        /// </summary>
        Task ScanAsync(Action<BarcodeScanResult> scanListener);
    }
}
