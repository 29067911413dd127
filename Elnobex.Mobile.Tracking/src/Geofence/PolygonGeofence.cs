/*
 * Tests locations against a closed polygon. Containment of the centre uses an even-odd crossing
 * count on raw latitude and longitude. Closeness to the edge uses BaseGeofence's projected segment
 * check on the closed ring. Together they decide whether the accuracy circle is wholly inside the
 * polygon or reaches it.
 */
using Elnobex.Mobile.Tracking.Models;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Tracking.Geofence
{
  public class PolygonGeofence : BaseGeofence, IGeofence
  {
    public PolygonGeofence(List<GeofencePoint> points)
    {
      SetPoints(points);
    }

    public bool IsLocationCentreWithin(LocationUpdate locationUpdate)
    {
      if (!GeofencePoints.Any())
      {
        return false;
      }

      return IsPointInside(new GeofencePoint(locationUpdate.Latitude, locationUpdate.Longitude));
    }

    public bool IsLocationDefinitelyWithin(LocationUpdate locationUpdate)
    {
      if (!GeofencePoints.Any() || !locationUpdate.HasAccuracy)
      {
        return false;
      }

      if (!IsPointInside(new GeofencePoint(locationUpdate.Latitude, locationUpdate.Longitude)))
      {
        return false;
      }

      // With the centre inside, no edge within the accuracy radius means the whole error circle
      // lies inside, while any edge that close returns false.
      var geofenceLocation = GetPointFor(locationUpdate);
      if (IsAnyPartWithinDistance(geofenceLocation, locationUpdate.AccuracyInMetres))
      {
        return false;
      }

      return true;
    }

    public bool IsLocationPotentiallyIn(LocationUpdate locationUpdate)
    {
      if (!GeofencePoints.Any())
      {
        return false;
      }

      if (!locationUpdate.HasAccuracy)
      {
        return true;
      }

      // A centre inside is enough; otherwise an edge within the accuracy radius means the error
      // circle overlaps the polygon.
      if (IsPointInside(new GeofencePoint(locationUpdate.Latitude, locationUpdate.Longitude)))
      {
        return true;
      }

      var geofenceLocation = GetPointFor(locationUpdate);
      if (IsAnyPartWithinDistance(geofenceLocation, locationUpdate.AccuracyInMetres))
      {
        return true;
      }

      return false;
    }

    private bool IsPointInside(GeofencePoint point)
    {
      if (!GeofencePoints.Any())
      {
        return false;
      }

      // Starting from the last point makes the first edge the closing one.
      var last = GeofencePoints.Last();
      var result = false;
      for (int i = 0; i < GeofencePoints.Count; i++)
      {
        var current = GeofencePoints[i];
        // Takes edges whose latitude span covers the point's latitude, finds each edge's longitude
        // at that latitude, and flips the result when it is lower than the point's; an odd number
        // of flips means inside.
        if (current.Latitude <= point.Latitude && last.Latitude >= point.Latitude || last.Latitude <= point.Latitude && current.Latitude >= point.Latitude)
        {
          if (current.Longitude + (point.Latitude - current.Latitude) / (last.Latitude - current.Latitude) * (last.Longitude - current.Longitude) < point.Longitude)
          {
            result = !result;
          }
        }

        last = current;
      }

      return result;
    }
  }
}
