/*
 * Tests locations against a corridor. The corridor is an open path of points widened by a fixed
 * radius, checked through BaseGeofence's segment distance test with the closing edge left out.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Tracking.Models;

namespace Elnobex.Mobile.Tracking.Geofence
{
  public class CorridorGeofence : BaseGeofence, IGeofence
  {
    private readonly int _radiusInMetres;

    public CorridorGeofence(List<GeofencePoint> geofencePoints, int radiusInMetres)
    {
      _radiusInMetres = radiusInMetres;
      SetPoints(geofencePoints);
    }

    public bool IsLocationCentreWithin(LocationUpdate locationUpdate)
    {
      if (!GeofencePoints.Any())
      {
        return false;
      }

      var geofenceLocation = GetPointFor(locationUpdate);
      return IsAnyPartWithinDistance(geofenceLocation, _radiusInMetres, false);
    }

    public bool IsLocationPotentiallyIn(LocationUpdate locationUpdate)
    {
      if (!GeofencePoints.Any())
      {
        return false;
      }

      if (!locationUpdate.HasAccuracy)
      {
        // Without an accuracy the location can't be ruled out, so it counts as potentially in.
        return true;
      }

      var geofenceLocation = GetPointFor(locationUpdate);
      // Widens the corridor by the accuracy: with radius 50 and accuracy 20, a centre within 70 of
      // the path qualifies.
      if (IsAnyPartWithinDistance(geofenceLocation, _radiusInMetres + locationUpdate.AccuracyInMetres, false))
      {
        return true;
      }

      return false;
    }

    public bool IsLocationDefinitelyWithin(LocationUpdate locationUpdate)
    {
      if (!GeofencePoints.Any() || !locationUpdate.HasAccuracy)
      {
        return false;
      }

      // An error circle wider than the corridor radius can never fit inside it.
      if (locationUpdate.AccuracyInMetres > _radiusInMetres)
      {
        return false;
      }

      var geofenceLocation = GetPointFor(locationUpdate);
      // Narrows the corridor by the accuracy: radius 50 and accuracy 20 need the centre within 30
      // of the path.
      if (IsAnyPartWithinDistance(geofenceLocation, _radiusInMetres - locationUpdate.AccuracyInMetres, false))
      {
        return true;
      }

      return false;
    }
  }
}
