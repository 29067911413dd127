/*
 * Shape codes: LocationHelper builds polygons for P, corridors for C, otherwise radial.
 */
namespace Elnobex.Mobile.Tracking.Models
{
  public enum GeofenceShape
  {
    R,
    P,
    C
  }
}
