/*
 * Provides distance, bearing and fix-comparison helpers built on GeoCoordinatePortable's
 * GeoCoordinate.GetDistanceTo, plus geofence checks over a list. The list checks build a new
 * IGeofence from each GeofenceParms through GetGeofenceInstance on every call. Each list check
 * stops at the first geofence that settles the answer. RadialGeofence calls back into the int
 * overload, so its distances are whole metres.
 */
using GeoCoordinatePortable;
using Elnobex.Mobile.Tracking.Geofence;
using Elnobex.Mobile.Tracking.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Tracking.Helpers
{
  public class LocationHelper
  {
    public enum LocationComparisonResult
    {
      ConfirmedMovement,
      ImprovedAccuracy
    }

    /// <summary>
    /// Returns 0 when either location is null instead of throwing.
    /// </summary>
    public double CalculateDistanceInMetres(LocationUpdate fromLocation, LocationUpdate toLocation)
    {
      double meters = 0;
      if (fromLocation != null && toLocation != null)
      {
        GeoCoordinate fromGeo = GetGeoCoordinate(fromLocation);
        GeoCoordinate toGeo = GetGeoCoordinate(toLocation);
        meters = fromGeo.GetDistanceTo(toGeo);
      }

      return meters;
    }

    /// <summary>
    /// The cast truncates toward zero, so 99.9 m becomes 99.
    /// </summary>
    public int CalculateDistanceInMetres(double fromLatitude, double fromLongitude, double toLatitude, double toLongitude)
    {
      var fromGeo = new GeoCoordinate(fromLatitude, fromLongitude);
      var toGeo = new GeoCoordinate(toLatitude, toLongitude);
      return (int)fromGeo.GetDistanceTo(toGeo);
    }

    private GeoCoordinate GetGeoCoordinate(LocationUpdate locationUpdate)
    {
      return new GeoCoordinate(locationUpdate.Latitude, locationUpdate.Longitude);
    }

    public bool CheckForMovement(LocationUpdate from, LocationUpdate to, int threshold)
    {
      double distance = CalculateDistanceInMetres(from, to);
      // Subtracts both accuracy radii so only movement beyond the combined uncertainty counts:
      // distance 120 with accuracies 30 and 20 leaves 70, which beats a threshold of 50; equality
      // is not enough.
      bool hasMoved = (distance - (from.AccuracyInMetres + to.AccuracyInMetres)) > threshold;
      return hasMoved;
    }

    public bool CheckForImprovedLocation(LocationUpdate from, LocationUpdate to)
    {
      var distance = CalculateDistanceInMetres(from, to);
      // True when the new error circle lies wholly inside the old one: old accuracy 50, new
      // accuracy 10 and distance 30 give 40 < 50.
      bool betterLocation = (to.AccuracyInMetres + distance) < from.AccuracyInMetres;
      return betterLocation;
    }

    public bool IsLocationDefinitelyOutside(LocationUpdate currentLocation, List<GeofenceParms> geofences)
    {
      // Definitely outside only if no geofence reports the location as potentially in; an empty
      // list gives true.
      foreach (var geofence in geofences)
      {
        IGeofence geofenceInstance = GetGeofenceInstance(geofence);
        var potentiallyIn = geofenceInstance.IsLocationPotentiallyIn(currentLocation);
        if (potentiallyIn)
        {
          return false;
        }
      }

      return true;
    }

    public bool IsLocationDefinitelyWithin(LocationUpdate currentLocation, List<GeofenceParms> geofences)
    {
      // Any single geofence definitely containing the location is enough; an empty list gives
      // false.
      foreach (var geofence in geofences)
      {
        IGeofence geofenceInstance = GetGeofenceInstance(geofence);
        var definitelyWithin = geofenceInstance.IsLocationDefinitelyWithin(currentLocation);
        if (definitelyWithin)
        {
          return true;
        }
      }

      return false;
    }

    public bool IsLocationCentreWithin(LocationUpdate currentLocation, List<GeofenceParms> geofences)
    {
      // True on the first geofence containing the centre; an empty list gives false.
      foreach (var geofence in geofences)
      {
        IGeofence geofenceInstance = GetGeofenceInstance(geofence);
        var centreWithin = geofenceInstance.IsLocationCentreWithin(currentLocation);
        if (centreWithin)
        {
          return true;
        }
      }

      return false;
    }

    public void ComputeDistanceAndBearing(
      double lat1,
      double lon1,
      double lat2,
      double lon2,
      double[] results)
    {
      // Needs at least one slot; results[0] gets the whole-metre distance, results[1] the bearing
      // if there is room, and any further slots are left untouched.
      if (results == null || results.Length < 1)
      {
        throw new ArgumentException("results is null or has length < 1");
      }

      results[0] = CalculateDistanceInMetres(lat1, lon1, lat2, lon2);
      if (results.Length > 1)
      {
        results[1] = DegreeBearing(lat1, lon1, lat2, lon2);
      }
    }

    private double DegreeBearing(double lat1, double lon1, double lat2, double lon2)
    {
      double dLon = ToRad(lon2 - lon1);
      // dPhi is the difference in Mercator-stretched latitude, so this is the constant-bearing
      // (rhumb line) course.
      double dPhi = Math.Log(Math.Tan((ToRad(lat2) / 2) + (Math.PI / 4)) / Math.Tan((ToRad(lat1) / 2) + (Math.PI / 4)));
      if (Math.Abs(dLon) > Math.PI)
      {
        // A longitude gap over 180° is taken the short way across the antimeridian: +200° becomes
        // -160°.
        dLon = dLon > 0 ? -(2 * Math.PI - dLon) : (2 * Math.PI + dLon);
      }

      return ToBearing(Math.Atan2(dLon, dPhi));
    }

    public double ToRad(double degrees)
    {
      return degrees * (Math.PI / 180);
    }

    public double ToDegrees(double radians)
    {
      return radians * 180 / Math.PI;
    }

    public double ToBearing(double radians)
    {
      // Maps Atan2's range onto [0, 360): -90° becomes 270°.
      return (ToDegrees(radians) + 360) % 360;
    }

    private IGeofence GetGeofenceInstance(GeofenceParms geofence)
    {
      // P builds a polygon and C a corridor; any other shape is radial, centred on the first
      // point.
      if (geofence.Shape == GeofenceShape.P)
      {
        return new PolygonGeofence(geofence.Points);
      }

      if (geofence.Shape == GeofenceShape.C)
      {
        return new CorridorGeofence(geofence.Points, geofence.RadiusInMeters);
      }

      return new RadialGeofence(geofence.RadiusInMeters, geofence.Points.FirstOrDefault());
    }
  }
}
