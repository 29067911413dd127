/*
 * Wraps a Bluetooth LE device for a device list, exposing its name, pairing state and localized
 * status, plus a settable MAC address and selection colour.
 */
using Plugin.BluetoothLE;
using Xamarin.Forms;
using Resources = Elnobex.Mobile.Printing.Resources.Strings;

namespace Elnobex.Mobile.Printing.Models
{
    public class DeviceModel
    {
        public DeviceModel(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; }

        public string Name => Device.Name;

        public bool IsPaired => Device.PairingStatus == PairingStatus.Paired;

        /// <summary>
        /// The resource key is the PairingStatus name as text, so each status value needs a
        /// matching string resource.
        /// </summary>
        public string Status => Resources.Strings.ResourceManager.GetString(Device.PairingStatus.ToString());

        public string MacAddress { get; set; }

        public Color SelectedItemBackgroundColour { get; set; }
    }
}
