/*
 * Groups settable delegates for vehicle platform lifecycle events, errors and driver card changes,
 * each null until a caller assigns it.
 */
using System;

namespace Elnobex.SmartFlow.VehiclePlatform
{
    public class VehiclePlatformCallbacks
    {
        public Action OnInitialized { get; set; }

        public Action OnConnected { get; set; }

        public Action OnDisconnected { get; set; }

        public Action OnStopped { get; set; }

        public Action<Exception> OnError { get; set; }

        public Action<DriverCard> OnDriverCardChanged { get; set; }
    }
}
