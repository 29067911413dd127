/*
 * Sends printer command text over an already connected Bluetooth socket, encoded as UTF-8 and
 * flushed before the call completes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading.Tasks;
using Android.Bluetooth;
using Elnobex.Mobile.Printing.Interface;
using Elnobex.Mobile.Printing.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(AndroidPrintingService))]
namespace Elnobex.Mobile.Printing.Interface
{
    /// <summary>
    /// Writes printer commands to a connected Bluetooth socket.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AndroidPrintingService : IPrintingService
    {
        public async Task PrintWithSocketAsync(IBluetoothSocket bluetoothSocket, string text)
        {
            // The native object must be an Android BluetoothSocket, as AndroidBluetoothSocket
            // supplies, and it must already be connected before this call.
            var socket = (BluetoothSocket)bluetoothSocket.NativeBluetoothSocket;
            var bytes = Encoding.UTF8.GetBytes(text);
            await socket.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            await socket.OutputStream.FlushAsync();
        }
    }
}
