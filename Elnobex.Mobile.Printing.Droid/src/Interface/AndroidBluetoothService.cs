/*
 * Lists bonded devices, runs a discovery scan and bonds with a device through the default Android
 * Bluetooth adapter. ScanDevices registers a broadcast receiver for discovery results and returns
 * a collection that fills on the main thread as devices are found. StopScan cancels discovery and
 * unregisters that receiver; it runs at the start of every scan and when the scan's token is
 * cancelled. Only one receiver is held at a time, in _discoveryReceiver. Pairing requests a bond
 * and polls its state until it settles.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Elnobex.Mobile.Printing.Interface;
using Elnobex.Mobile.Printing.Models;
using Elnobex.Mobile.Printing.Services;
using Plugin.BluetoothLE;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(AndroidBluetoothService))]
namespace Elnobex.Mobile.Printing.Interface
{
    /// <summary>
    /// The phone's Bluetooth adapter: bonded devices, discovery and pairing.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AndroidBluetoothService : IBluetoothService
    {
        /// <summary>
        /// These are the intent action and extra key Android uses for each device that discovery
        /// finds, plus the action for the system Bluetooth settings screen.
        /// </summary>
        private const string ActionFound = "android.bluetooth.device.action.FOUND";
        private const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        private const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";

        private DiscoveryReceiver _discoveryReceiver;

        /// <summary>
        /// The adapter is null on a phone without Bluetooth. The status properties treat that as
        /// false, while GetPairedDevices, ScanDevices, PairDeviceAsync and HasAlreadyPaired need an
        /// adapter to be present.
        /// </summary>
        private static BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;

        public bool IsBluetoothEnabled => Adapter?.IsEnabled == true;

        public bool IsScanning => Adapter?.IsDiscovering == true;

        public bool CanOpenBluetoothSettings => true;

        public ObservableCollection<DeviceModel> GetPairedDevices()
        {
            return new ObservableCollection<DeviceModel>(Adapter.BondedDevices.Select(CreateDeviceModel));
        }

        /// <summary>
        /// Devices are added as discovery reports them, each address once.
        /// </summary>
        public ObservableCollection<DeviceModel> ScanDevices(CancellationToken cancellationToken)
        {
            // Stopping first removes any receiver left from an earlier scan, so results from two
            // scans never feed the new collection.
            StopScan();

            var devices = new ObservableCollection<DeviceModel>();
            // Adding is posted to the main thread, where a bound ObservableCollection must change.
            // A device whose address is already listed, in any letter case, is skipped.
            _discoveryReceiver = new DiscoveryReceiver(device => Device.BeginInvokeOnMainThread(() =>
            {
                if (devices.All(x => !string.Equals(x.MacAddress, device.Address, StringComparison.OrdinalIgnoreCase)))
                {
                    devices.Add(CreateDeviceModel(device));
                }
            }));
            Application.Context.RegisterReceiver(_discoveryReceiver, new IntentFilter(ActionFound));
            Adapter.StartDiscovery();
            // Cancelling the token stops discovery and removes the receiver. If the token is
            // already cancelled, StopScan runs at once, before the collection is returned.
            cancellationToken.Register(StopScan);

            return devices;
        }

        public void StopScan()
        {
            Adapter?.CancelDiscovery();

            // Exchange takes the receiver out atomically, so a token callback and a direct call
            // can't both unregister it. A second call finds null and only cancels discovery.
            var receiver = Interlocked.Exchange(ref _discoveryReceiver, null);
            if (receiver != null)
            {
                Application.Context.UnregisterReceiver(receiver);
            }
        }

        /// <summary>
        /// Bonding runs in the background once requested, so the state is polled until it settles.
        /// </summary>
        public async Task<bool> PairDeviceAsync(IDevice device)
        {
            // The cast accepts only devices this service created; any other IDevice throws
            // InvalidCastException.
            var nativeDevice = ((AndroidBluetoothDevice)device).NativeDevice;
            if (nativeDevice.BondState == Bond.Bonded)
            {
                return true;
            }

            // A false result means the bond request could not start, so no polling is done.
            if (!nativeDevice.CreateBond())
            {
                return false;
            }

            // Polls every 500 ms until the state leaves Bonding. The result is true only when the
            // state ends Bonded, so a refused or failed bond returns false.
            while (nativeDevice.BondState == Bond.Bonding)
            {
                await Task.Delay(500);
            }

            return nativeDevice.BondState == Bond.Bonded;
        }

        public bool HasAlreadyPaired(string macAddress)
        {
            return Adapter.BondedDevices.Any(x => string.Equals(x.Address, macAddress, StringComparison.OrdinalIgnoreCase));
        }

        public void OpenBluetoothSettings()
        {
            var intent = new Intent(ActionBluetoothSettings);
            // NewTask is needed because the activity is started from the application context
            // rather than from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);
        }

        private static DeviceModel CreateDeviceModel(BluetoothDevice device)
        {
            return new DeviceModel(new AndroidBluetoothDevice(device))
            {
                MacAddress = device.Address
            };
        }

        private class DiscoveryReceiver : BroadcastReceiver
        {
            private readonly Action<BluetoothDevice> _onDeviceFound;

            public DiscoveryReceiver(Action<BluetoothDevice> onDeviceFound)
            {
                _onDeviceFound = onDeviceFound;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // Intents without a device extra are ignored.
                if (intent.Extras?.Get(ExtraDevice) is BluetoothDevice device)
                {
                    _onDeviceFound(device);
                }
            }
        }
    }
}
