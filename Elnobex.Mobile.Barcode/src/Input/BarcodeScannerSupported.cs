namespace Elnobex.Mobile.Barcode.Input
{
    /// <summary>
    /// Whether the device has a hardware scanner the app can drive. Scanners report NotSupported
    /// until their initialisation finds one.
    /// </summary>
    public enum BarcodeScannerSupported
    {
        NotSupported,
        Supported
    }
}
