/*
 * Contract for the app-facing controller of a vehicle platform. It mirrors the platform's
 * lifecycle calls, with Init taking no arguments, and adds the platform's state, type, driver
 * cards and options. It raises events when the driver card or the platform state changes.
 */
using System;
using System.Collections.Generic;

namespace Elnobex.SmartFlow.VehiclePlatform
{
    public interface IVehiclePlatformController
    {
        event EventHandler DriverCardChanged;
        event EventHandler VehiclePlatformStateChanged;
        void Init();
        void Stop();
        void Connect();
        void Disconnect();
        bool IsInitialized { get; }
        bool IsConnected { get; }
        VehiclePlatformState VehiclePlatformState { get; }
        VehiclePlatformType VehiclePlatformType { get; }
        List<DriverCard> DriverCards { get; }
        string VehiclePlatformVersion { get; }
        void SimulateDriverCard(DriverCard driverCard);
        void EnableQuickLaunch(bool enable);
        VehiclePlatformOptions VehiclePlatformOptions { get; }
    }
}
