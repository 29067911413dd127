/*
 * Sends text to a printer over a given Bluetooth socket.
 */
using System.Threading.Tasks;

namespace Elnobex.Mobile.Printing.Services
{
    public interface IPrintingService
    {
        Task PrintWithSocketAsync(IBluetoothSocket bluetoothSocket, string text);
    }
}
