using System;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Barcode.Input
{
    /// <summary>
    /// A scanner for UI tests: always supported, and Scan delivers a barcode as the hardware would.
    /// </summary>
    public class UiTestBarcodeScanner : IBarcodeScanner
    {
        private Action<string> _callback;

        public BarcodeScannerSupported IsScannerSupported => BarcodeScannerSupported.Supported;

        public Task InitialiseScanner()
        {
            return Task.CompletedTask;
        }

        public void EnableScanner(Action<string> callback)
        {
            _callback = callback;
        }

        public void DisableScanner()
        {
            _callback = null;
        }

        /// <summary>
        /// A scan while the scanner is disabled is dropped.
        /// </summary>
        public void Scan(string barcode)
        {
            _callback?.Invoke(barcode);
        }
    }
}
