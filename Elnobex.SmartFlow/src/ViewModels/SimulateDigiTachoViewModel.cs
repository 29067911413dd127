/*
 * Lets a user enter card numbers for two tachograph slots. On Done it closes the page and sends
 * both numbers to the vehicle platform controller as simulated driver cards.
 */
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.VehiclePlatform;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SimulateDigiTachoViewModel : ViewModelBase
    {
        public SimulateDigiTachoViewModel(ViewModelParameter parms,
            IVehiclePlatformController vehiclePlatformController) : base(parms)
        {
            Title = Strings.SimulateDigiTacho;

            DoneCommand = new Command(async () =>
            {
                await NavigationService.Pop();

                await System.Threading.Tasks.Task.Delay(1000); // Provide time for view to be popped.

                // Both slots are always sent, slot 1 first. A field left null is sent as an empty
                // string.
                vehiclePlatformController.SimulateDriverCard(new DriverCard{ Slot = 1, CardId = SlotOneCardNumber ?? string.Empty});
                vehiclePlatformController.SimulateDriverCard(new DriverCard { Slot = 2, CardId = SlotTwoCardNumber ?? string.Empty });
            }, () => IsNotBusy);
        }

        public string SlotOneCardNumber { get; set; }
        public string SlotTwoCardNumber { get; set; }

        public ICommand DoneCommand { get; set; }
    }
}
