/*
 * Contract for finding Bluetooth printers. It scans for devices or lists paired ones as observable
 * collections, pairs a device, checks whether a MAC address is already paired, and reports on or
 * opens the Bluetooth settings.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.Printing.Models;
using Plugin.BluetoothLE;

namespace Elnobex.Mobile.Printing.Services
{
    public interface IBluetoothService
    {
        /// <summary>
        /// The scan can be stopped through the cancellation token or by calling StopScan.
        /// </summary>
        ObservableCollection<DeviceModel> ScanDevices(CancellationToken cancellationToken);

        ObservableCollection<DeviceModel> GetPairedDevices();

        bool IsBluetoothEnabled { get; }

        bool IsScanning { get; }

        Task<bool> PairDeviceAsync(IDevice device);

        void StopScan();

        bool HasAlreadyPaired(string macAddress);

        bool CanOpenBluetoothSettings { get; }

        void OpenBluetoothSettings();
    }
}
