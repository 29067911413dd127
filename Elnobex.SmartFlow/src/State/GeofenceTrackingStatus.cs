/*
 * Whether geofence tracking is off, or is watching for arrival or for departure.
 */
namespace Elnobex.SmartFlow.State
{
    public enum GeofenceTrackingStatus
    {
        Disabled,
        MonitoringForArrival,
        MonitoringForDeparture
    }
}
