/*
 * One point of a geofence polygon, with optional coordinates.
 */
namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class GeofencePoint
    {
        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }
    }
}
