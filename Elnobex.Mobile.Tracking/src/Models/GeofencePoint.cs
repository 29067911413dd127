/*
 * Gives signed east-west and north-south distances in metres from a geofence point to another
 * point or location, built on the helper's ComputeDistanceAndBearing.
 */
using Elnobex.Mobile.Tracking.Helpers;
namespace Elnobex.Mobile.Tracking.Models
{
    public class GeofencePoint
    {
        private readonly LocationHelper locationHelper = new LocationHelper();
        public GeofencePoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        internal double DistanceEastTo(GeofencePoint geofencePoint)
        {
            return DistanceEastTo(geofencePoint.Latitude, geofencePoint.Longitude);
        }
        internal double DistanceEastTo(LocationUpdate location)
        {
            return DistanceEastTo(location.Latitude, location.Longitude);
        }
        /// <summary>
        /// Measures the east-west gap along this point's latitude and along the other point's, and
        /// keeps the larger. Index 0 of the results is read as the distance and index 1 as the
        /// bearing. A bearing from 0 to 180 degrees keeps the value positive, and any other bearing
        /// makes it negative.
        /// </summary>
        internal double DistanceEastTo(double otherLatitude, double otherLongitude)
        {
            var results = new double[2];
            locationHelper.ComputeDistanceAndBearing(Latitude, Longitude, Latitude, otherLongitude, results);
            double totalDistance = results[0];
            double bearing = results[1];
            locationHelper.ComputeDistanceAndBearing(otherLatitude, Longitude, otherLatitude, otherLongitude, results);
            double newDistance = results[0];
            double newBearing = results[1];
            if (newDistance > totalDistance)
            {
                totalDistance = newDistance;
                bearing = newBearing;
            }
            if (bearing < 0 || bearing > 180)
            {
                totalDistance = -totalDistance;
            }
            return totalDistance;
        }
        internal double DistanceNorthTo(GeofencePoint geofencePoint)
        {
            return DistanceNorthTo(geofencePoint.Latitude, geofencePoint.Longitude);
        }
        internal double DistanceNorthTo(LocationUpdate location)
        {
            return DistanceNorthTo(location.Latitude, location.Longitude);
        }
        /// <summary>
        /// Measures along this point's meridian only, so longitude plays no part. A bearing
        /// strictly between 90 and 270 degrees negates the distance, so a point due south comes
        /// back negative.
        /// </summary>
        internal double DistanceNorthTo(double otherLatitude, double otherLongitude)
        {
            var results = new double[2];
            locationHelper.ComputeDistanceAndBearing(Latitude, Longitude, otherLatitude, Longitude, results);
            double totalDistance = results[0];
            double bearing = results[1];
            if (bearing > 90 && bearing < 270)
            {
                totalDistance = -totalDistance;
            }
            return totalDistance;
        }
    }
}
