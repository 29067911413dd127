/*
 * Contract for one vehicle platform: it is initialized with options and callbacks, connected or
 * disconnected, and stopped. It also offers driver card simulation and a quick-launch switch.
 */
namespace Elnobex.SmartFlow.VehiclePlatform
{
    public interface IVehiclePlatform
    {
        bool IsInitialized { get; }
        bool IsConnected { get; }
        string Version { get; }
        void EnableQuickLaunch(bool enable);
        void SimulateDriverCard(DriverCard driverCard);
        void Init(VehiclePlatformOptions vehiclePlatformOptions, VehiclePlatformCallbacks vehiclePlatformCallbacks);
        void Stop();
        void Connect();
        void Disconnect();
    }
}
