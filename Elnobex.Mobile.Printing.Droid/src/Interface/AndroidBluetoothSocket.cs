/*
 * Opens and holds one RFCOMM connection to a printer, found by MAC address through the default
 * adapter. It exposes the native socket so the printing service can write to it. A failed
 * connection disposes the socket and rethrows as a printing exception, so after the call there is
 * either a connected socket or no socket at all.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Android.Bluetooth;
using Elnobex.Mobile.Printing.Exceptions;
using Elnobex.Mobile.Printing.Interface;
using Elnobex.Mobile.Printing.Services;
using Java.Util;
using Xamarin.Forms;

[assembly: Dependency(typeof(AndroidBluetoothSocket))]
namespace Elnobex.Mobile.Printing.Interface
{
    /// <summary>
    /// An RFCOMM serial port connection to the printer.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AndroidBluetoothSocket : IBluetoothSocket
    {
        /// <summary>
        /// This is the service record the socket asks the printer for, and every connection uses
        /// the same UUID.
        /// </summary>
        private static readonly UUID SerialPortServiceUuid = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

        private BluetoothSocket _socket;

        public object NativeBluetoothSocket => _socket;

        public bool IsConnected => _socket?.IsConnected == true;

        /// <summary>
        /// Throws BluetoothAdapterFailedException when Bluetooth is off, and
        /// SocketConnectionFailedException when the printer can't be reached.
        /// </summary>
        public async Task OpenAndConnectAsync(string macAddress)
        {
            var adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter == null || !adapter.IsEnabled)
            {
                throw new BluetoothAdapterFailedException("Bluetooth is not enabled.");
            }

            try
            {
                var device = adapter.GetRemoteDevice(macAddress);
                // Discovery slows a connection down, so it is stopped first.
                adapter.CancelDiscovery();
                _socket = device.CreateRfcommSocketToServiceRecord(SerialPortServiceUuid);
                await _socket.ConnectAsync();
            }
            catch (Exception e)
            {
                // Dispose clears _socket, so IsConnected reads false after a failure. The message
                // of the original error, for example from an address the adapter rejects, is
                // carried into the new exception.
                Dispose();
                throw new SocketConnectionFailedException($"Unable to connect to {macAddress}: {e.Message}");
            }
        }

        public void Dispose()
        {
            _socket?.Close();
            _socket?.Dispose();
            _socket = null;
        }
    }
}
