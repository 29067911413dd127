/*
 * Declares starting and stopping the handling of platform state change events, and updating the
 * platform state on demand.
 */
namespace Elnobex.SmartFlow.Helpers
{
    public interface IVehiclePlatformConnectionHelper
    {
        void StartPlatformStateChangedEventHandling();
        void StopPlatformStateChangedEventHandling();
        void UpdatePlatformState();
    }
}
