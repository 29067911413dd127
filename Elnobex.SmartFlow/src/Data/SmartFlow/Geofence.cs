using System.Collections.Generic;
using System.Linq;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// An area around a site: a circle of RadiusInMetres ('C') or a polygon of Points ('P').
    /// </summary>
    public class Geofence
    {
        public Geofence()
        {
        }

        public Geofence(TMCRWSRequestMeta.Core.ResponseObjects.Geofence geofence)
        {
            if (geofence == null)
            {
                return;
            }

            Shape = geofence.Shape;
            RadiusInMetres = geofence.RadiusInMetres;
            Points = geofence.Points?.Select(x => new GeofencePoint { Latitude = x.Latitude, Longitude = x.Longitude }).ToList();
        }

        public char Shape { get; set; }
        public int RadiusInMetres { get; set; }
        public List<GeofencePoint> Points { get; set; }
    }
}
