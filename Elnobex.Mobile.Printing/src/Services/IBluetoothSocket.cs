/*
 * Disposable socket that opens and connects to a device by MAC address and exposes the platform
 * socket object.
 */
using System;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Printing.Services
{
    public interface IBluetoothSocket : IDisposable
    {
        Task OpenAndConnectAsync(string macAddress);

        object NativeBluetoothSocket { get; }

        bool IsConnected { get; }
    }
}
