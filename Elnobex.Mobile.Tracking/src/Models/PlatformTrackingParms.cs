/*
 * Settings and callbacks for the platform tracking layer: location criteria, minimum update
 * interval and distance, and handlers for initialisation, each location update and status changes.
 */
using System;

namespace Elnobex.Mobile.Tracking.Models
{
  public class PlatformTrackingParms
  {
    /// <summary>
    /// Leaves every property at its default, null criteria and callbacks and zero limits, to be set
    /// afterwards.
    /// </summary>
    public PlatformTrackingParms()
    {
    }

    public PlatformTrackingParms(LocationCriteria locationCriteria,
      int minLocationUpdateIntervalMilliseconds,
      int minLocationUpdateDistanceMeters,
      Action onTrackingInitialized,
      Action<LocationUpdate> onLocationUpdate,
      Action onStatusChanged)
    {
      // Stores the arguments as given without checks, so null callbacks or negative limits pass
      // through.
      LocationCriteria = locationCriteria;
      MinLocationUpdateIntervalMilliseconds = minLocationUpdateIntervalMilliseconds;
      MinLocationUpdateDistanceMeters = minLocationUpdateDistanceMeters;
      OnTrackingInitialised = onTrackingInitialized;
      OnLocationUpdate = onLocationUpdate;
      OnStatusChanged = onStatusChanged;
    }

    public LocationCriteria LocationCriteria { get; set; }

    public int MinLocationUpdateIntervalMilliseconds { get; set; }

    public int MinLocationUpdateDistanceMeters { get; set; }

    public Action OnTrackingInitialised { get; set; }

    public Action<LocationUpdate> OnLocationUpdate { get; set; }

    public Action OnStatusChanged { get; set; }
  }
}
