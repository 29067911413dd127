/*
 * Holds settings and callbacks for journey tracking, with internal checks that work out which
 * features are on. A feature counts as enabled when its duration or frequency is above zero. The
 * save flags are fixed at false and CanSendTrackingData at true, so those never change the
 * outcome.
 */
using Elnobex.Mobile.Tracking.Enums;
using System;
using System.Collections.Generic;

namespace Elnobex.Mobile.Tracking.Models
{
  public class JourneyTrackingParms
  {
    /// <summary>
    /// Fixed false, so saving locations never turns tracking on through CheckTrackingLocations.
    /// </summary>
    public bool SaveLocations => false;

    public bool SaveDistances => false;

    public int GPSMonitorFrequencyInSeconds { get; set; }

    public double MaxStoppedSpeedInMetresPerSecond { get; set; }

    public int StoppedDurationInSeconds { get; set; }

    public int SignificantlyStoppedDurationInSeconds { get; set; }

    public int MaxAccuraccyInMetres { get; set; }

    public int MaxLocationWanderInMetres { get; set; }

    public int TimedReportFrequencyInSeconds { get; set; }

    public int DistanceReportFrequencyInMetres { get; set; }

    /// <summary>
    /// Fixed true, so the timed and distance report checks depend only on their frequencies.
    /// </summary>
    private bool CanSendTrackingData => true;

    public List<GeofenceParms> Geofences { get; set; }

    public GeofenceStrategyState TrackingStrategyState { get; set; }

    public LocationCriteria LocationCriteria { get; set; }

    public Action OnTrackingInitialized { get; set; }

    public Action OnTrackingStatusChanged { get; set; }

    public Action<TrackingEvent> OnTrackingEvent { get; set; }

    public Action<bool> HasArrivedAtSite { get; set; }

    public Action<bool> HasDepartedFromSite { get; set; }

    public double TotalDistanceInMetres { get; set; }

    public Action<double> OnSaveTotalDistanceInMetres { get; set; }

    /// <summary>
    /// True when any feature needs locations; with both save flags false this reduces to a positive
    /// stopped duration, timed-report frequency or distance-report frequency, so all three at zero
    /// gives false.
    /// </summary>
    internal bool CheckTrackingLocations()
    {
      return SaveLocations
             || CheckMotionEventsEnabled()
             || CheckTimedReportsEnabled()
             || CheckDistanceReportsEnabled()
             || CheckSavingDistances();
    }

    internal bool CheckSignificantlyStoppedEnabled()
    {
      // A zero or negative duration turns this check off.
      return SignificantlyStoppedDurationInSeconds > 0;
    }

    internal bool CheckMotionEventsEnabled()
    {
      // Motion events depend on StoppedDurationInSeconds alone.
      return StoppedDurationInSeconds > 0;
    }

    internal bool CheckDistanceReportsEnabled()
    {
      return CanSendTrackingData && DistanceReportFrequencyInMetres > 0;
    }

    internal bool CheckTimedReportsEnabled()
    {
      return CanSendTrackingData && TimedReportFrequencyInSeconds > 0;
    }

    private bool CheckSavingDistances()
    {
      return SaveDistances;
    }
  }
}
