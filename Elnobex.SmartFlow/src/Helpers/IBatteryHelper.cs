/*
 * Exposes the device battery charge level as a double.
 */
namespace Elnobex.SmartFlow.Helpers
{
    public interface IBatteryHelper
    {
        double ChargeLevel { get; }
    }
}
