/*
 * Contract for a journey tracker. It is configured with JourneyTrackingParms, starts or stops
 * listening, reports availability, refreshes parameters and resets the tracked distance. It also
 * watches a list of geofences for arrival or departure, answering through the supplied bool
 * callback.
 */
using Elnobex.Mobile.Tracking.Enums;
using Elnobex.Mobile.Tracking.Geofence;
using Elnobex.Mobile.Tracking.Helpers;
using Elnobex.Mobile.Tracking.Models;
using System;
using System.Collections.Generic;
using static Elnobex.Mobile.Tracking.Helpers.LocationHelper;

namespace Elnobex.Mobile.Tracking
{
  /// <summary>
  ///   Provides the ability to track a device's current location.
  /// </summary>
  public interface IJourneyTrackingController
  {
    bool InitializeTracking(JourneyTrackingParms parms);

    void StartListening();

    void StopListening();

    bool IsListening { get; }

    TrackingAvailabilty Availability { get; }

    void UpdateJourneyTrackingData(JourneyTrackingParms parms);

    void StartMonitoringForArrival(List<GeofenceParms> geofences, Action<bool> hasArrivedAtSite);

    void StopMonitoringForArrival();

    void StartMonitoringForDeparture(List<GeofenceParms> geofences, Action<bool> hasDepartedFromSite);

    void StopMonitoringForDeparture();

    void ResetTrackedDistance();
  }
}
