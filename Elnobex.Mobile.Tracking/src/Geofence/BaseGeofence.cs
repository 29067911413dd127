/*
 * Provides shared geometry for shape geofences. SetPoints stores the boundary points and projects
 * each one into a flat Point, using its east and north offsets from the first point. GetPointFor
 * projects a location the same way, so the location and the outline sit in one plane.
 * IsAnyPartWithinDistance then walks the projected segments, using ClosestPointOnLineSegment and
 * squared distances, to test whether a location lies within a given distance of the outline.
 * SetPoints must run before the checks return anything useful.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Tracking.Models;

namespace Elnobex.Mobile.Tracking.Geofence
{
  public class BaseGeofence
  {
    internal List<GeofencePoint> GeofencePoints { get; set; } = new List<GeofencePoint>();

    internal List<Point> Points { get; set; } = new List<Point>();

    /// <summary>
    /// Calls First(), which throws on an empty list, so callers check GeofencePoints before calling
    /// this.
    /// </summary>
    protected Point GetPointFor(LocationUpdate location)
    {
      var first = GeofencePoints.First();
      var distanceEast = first.DistanceEastTo(location);
      var distanceNorth = first.DistanceNorthTo(location);
      return new Point(distanceEast, distanceNorth);
    }

    protected void SetPoints(List<GeofencePoint> geofencePoints)
    {
      // An empty list keeps the earlier points, so a geofence built from one leaves both lists
      // empty and every check returns false.
      if (!geofencePoints.Any())
      {
        return;
      }

      GeofencePoints = geofencePoints;
      Points = new List<Point>();
      var first = GeofencePoints.First();
      foreach (var point in GeofencePoints)
      {
        var distanceEast = first.DistanceEastTo(point);
        var distanceNorth = first.DistanceNorthTo(point);
        Points.Add(new Point(distanceEast, distanceNorth));
      }
    }

    /// <summary>
    /// Treats the points as a closed ring, starting from the last point, so the closing edge is
    /// included; an open path, such as a corridor's, starts from the first point and has none.
    /// </summary>
    protected bool IsAnyPartWithinDistance(Point point, double accuracyInMeters, bool isClosedRing = true)
    {
      if (!Points.Any())
      {
        return false;
      }

      // Squares the limit so each segment is compared by squared distance, with no square root.
      var accuracySquared = Math.Pow(accuracyInMeters, 2);
      // For an open path the first segment runs from the first point to itself, which reduces to
      // the distance from that point.
      var last = isClosedRing ? Points.Last() : Points.First();
      foreach (var current in Points)
      {
        var nearestPoint = ClosestPointOnLineSegment(point, last, current);
        var distance = DistanceSquared(point, nearestPoint);
        if (distance <= accuracySquared)
        {
          return true;
        }

        last = current;
      }

      return false;
    }

    private Point ClosestPointOnLineSegment(Point p, Point v, Point w)
    {
      var lengthSquared = DistanceSquared(v, w);
      // Segments with a squared length under 0.001 collapse to v, which avoids dividing by zero.
      if (Math.Abs(lengthSquared) < 0.001)
      {
        return v;
      }

      // t is p's projection onto the segment as a fraction of its length, clamped to v below 0 and
      // to w above 1; e.g. v (0,0), w (10,0) and p (4,3) give t 0.4 and the point (4,0).
      var t = (((p.X - v.X) * (w.X - v.X)) + ((p.Y - v.Y) * (w.Y - v.Y))) / lengthSquared;
      if (t < 0)
      {
        return v;
      }

      if (t > 1)
      {
        return w;
      }

      return new Point(v.X + (t * (w.X - v.X)), v.Y + (t * (w.Y - v.Y)));
    }

    private double DistanceSquared(Point v, Point w)
    {
      return Math.Pow(v.X - w.X, 2) + Math.Pow(v.Y - w.Y, 2);
    }
  }
}
