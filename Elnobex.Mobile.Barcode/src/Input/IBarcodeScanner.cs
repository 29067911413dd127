using System;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Barcode.Input
{
    /// <summary>
    /// The device's hardware barcode scanner. Scans reach the callback given to EnableScanner
    /// until DisableScanner is called.
    /// </summary>
    public interface IBarcodeScanner
    {
        BarcodeScannerSupported IsScannerSupported { get; }

        Task InitialiseScanner();

        void EnableScanner(Action<string> callback);

        void DisableScanner();
    }
}
