/*
 * Tests locations against a circle of RadiusInMeters around Centre, using LocationHelper's
 * whole-metre distance and widening or narrowing the test by the reported accuracy.
 */
using Elnobex.Mobile.Tracking.Helpers;
using Elnobex.Mobile.Tracking.Models;

namespace Elnobex.Mobile.Tracking.Geofence
{
  public class RadialGeofence : IGeofence
  {
    public int RadiusInMeters { get; set; }

    public GeofencePoint Centre { get; set; }

    private readonly LocationHelper _locationHelper = new LocationHelper();

    public RadialGeofence(int radiusInMetres, GeofencePoint centre)
    {
      RadiusInMeters = radiusInMetres;
      Centre = centre;
    }

    public bool IsLocationCentreWithin(LocationUpdate locationUpdate)
    {
      return CalculateDistanceFromCentre(locationUpdate) <= RadiusInMeters;
    }

    public bool IsLocationDefinitelyWithin(LocationUpdate locationUpdate)
    {
      if (!locationUpdate.HasAccuracy)
      {
        return false;
      }

      // The far side of the error circle must stay within the radius: with radius 100 and distance
      // 70, accuracy 25 passes (95) but accuracy 40 fails (110).
      return (CalculateDistanceFromCentre(locationUpdate) + locationUpdate.AccuracyInMetres) <= RadiusInMeters;
    }

    public bool IsLocationPotentiallyIn(LocationUpdate locationUpdate)
    {
      if (!locationUpdate.HasAccuracy)
      {
        return true;
      }

      // The error circle only has to reach the boundary: distance 70 with accuracy 40 passes,
      // since 70 ≤ 140.
      return CalculateDistanceFromCentre(locationUpdate) <= (RadiusInMeters + locationUpdate.AccuracyInMetres);
    }

    /// <summary>
    /// The distance is truncated to whole metres, so 100.9 m counts as 100 and passes a 100 m
    /// radius.
    /// </summary>
    private int CalculateDistanceFromCentre(LocationUpdate location)
    {
      return _locationHelper.CalculateDistanceInMetres(Centre.Latitude, Centre.Longitude, location.Latitude, location.Longitude);
    }
  }
}
