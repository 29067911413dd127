/*
 * Three containment tests for a location: centre only, possibly inside allowing for accuracy, and
 * definitely inside.
 */
using Elnobex.Mobile.Tracking.Models;

namespace Elnobex.Mobile.Tracking.Geofence
{
  public interface IGeofence
  {
    bool IsLocationCentreWithin(LocationUpdate locationUpdate);

    bool IsLocationPotentiallyIn(LocationUpdate locationUpdate);

    bool IsLocationDefinitelyWithin(LocationUpdate locationUpdate);
  }
}
