/*
 * Wraps a native Android Bluetooth device so shared printing code sees its name and whether it is
 * bonded, while the Android services can still reach the native object.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Bluetooth;
using Plugin.BluetoothLE;

namespace Elnobex.Mobile.Printing.Interface
{
    /// <summary>
    /// An Android Bluetooth device as the printing module lists it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AndroidBluetoothDevice : IDevice
    {
        public AndroidBluetoothDevice(BluetoothDevice nativeDevice)
        {
            NativeDevice = nativeDevice;
        }

        public BluetoothDevice NativeDevice { get; }

        public string Name => NativeDevice.Name;

        /// <summary>
        /// A device that is still bonding counts as not paired.
        /// </summary>
        public PairingStatus PairingStatus => NativeDevice.BondState == Bond.Bonded ? PairingStatus.Paired : PairingStatus.NotPaired;
    }
}
