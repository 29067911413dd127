/*
 * Platform location source, initialised with PlatformTrackingParms, then started or stopped,
 * exposing its availability and listening state.
 */
using Elnobex.Mobile.Tracking.Models;

namespace Elnobex.Mobile.Tracking
{
  public interface IPlatformTracking
  {
    TrackingAvailabilty Availability { get; }

    bool IsListening { get; }

    void InitializeTracking(PlatformTrackingParms parms);

    void StartListening();

    void StopListening();

  }
}
