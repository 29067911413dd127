/*
 * Gives the device battery charge from Xamarin.Essentials, as a fraction from 0 to 1.
 */
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.Helpers
{
    public class BatteryHelper : IBatteryHelper
    {
        public double ChargeLevel => Battery.ChargeLevel;
    }
}
