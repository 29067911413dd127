/*
 * Holds one geofence's shape, a radius in metres and a list of points.
 */
using System.Collections.Generic;
namespace Elnobex.Mobile.Tracking.Models
{
    public class GeofenceParms
    {
        public GeofenceShape Shape { get; set; }
        public int RadiusInMeters { get; set; }
        public List<GeofencePoint> Points { get; set; }
    }
}
