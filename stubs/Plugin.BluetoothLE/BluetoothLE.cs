// Stand-in for Plugin.BluetoothLE: the device, pairing status and adapter types that the printing
// module names. The platform project supplies the devices and sets the adapter.
namespace Plugin.BluetoothLE
{
    public enum PairingStatus
    {
        Unavailable,
        NotPaired,
        Paired
    }

    /// <summary>
    /// A Bluetooth device seen by the adapter.
    /// </summary>
    public interface IDevice
    {
        string Name { get; }

        PairingStatus PairingStatus { get; }
    }

    /// <summary>
    /// The device's Bluetooth adapter.
    /// </summary>
    public interface IAdapter
    {
    }

    public static class CrossBleAdapter
    {
        /// <summary>
        /// The platform's adapter; null until the platform sets it.
        /// </summary>
        public static IAdapter Current { get; set; }
    }
}
