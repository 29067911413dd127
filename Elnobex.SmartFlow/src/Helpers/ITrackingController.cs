/*
 * Declares control of location tracking: starting and stopping it, watching geofences for arrival
 * or departure with a callback that receives a bool, and clearing the tracking data.
 */
using System;
using System.Collections.Generic;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ITrackingController
    {
        bool IsTracking { get; }
        void StartTracking();
        void StopTracking();
        void StartMonitoringForArrival(List<Geofence> geofences, Action<bool> hasArrivedAtSite);
        void StopMonitoringForArrival();
        void StartMonitoringForDeparture(List<Geofence> geofences, Action<bool> hasDepartedFromSite);
        void StopMonitoringForDeparture();
        void ClearTrackingData();
    }
}
