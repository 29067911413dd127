/*
 * Event arguments carrying one VehiclePlatformState value, set in the constructor and read-only
 * afterwards.
 */
using System;

namespace Elnobex.SmartFlow.VehiclePlatform
{
    class VehiclePlatformStateChangedEventArgs : EventArgs
    {
        public VehiclePlatformStateChangedEventArgs(VehiclePlatformState vehiclePlatformState)
        {
            VehiclePlatformState = vehiclePlatformState;
        }

        public VehiclePlatformState VehiclePlatformState { get; }
    }
}
