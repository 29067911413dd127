namespace Elnobex.Mobile.Barcode.Input
{
    public class BarcodeScanResult
    {
        /// <summary>
        /// False when the scan was cancelled; Data is then null.
        /// </summary>
        public bool BarcodeCaptured { get; set; }

        public string Data { get; set; }
    }
}
