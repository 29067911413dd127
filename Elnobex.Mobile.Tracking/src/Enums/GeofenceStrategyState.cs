/*
 * States of geofence monitoring: off, watching for arrival, or watching for departure.
 */
namespace Elnobex.Mobile.Tracking.Enums
{
  public enum GeofenceStrategyState
  {
    Disabled,
    MonitoringForArrival,
    MonitoringForDeparture,
  }
}
