/*
 * Internal contract for starting timed updates, optionally delayed and given a sticky location,
 * and stopping them.
 */
using Elnobex.Mobile.Tracking.Models;

namespace Elnobex.Mobile.Tracking
{
  internal interface IJourneyTrackingTimer
  {
    void StartTimedUpdates(bool delayStart, LocationUpdate stickyLocation);

    void StopTimedUpdates();
  }
}
