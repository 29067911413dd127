/*
 * Converts tracking geofences into `GeofenceParms` by mapping the shape character to
 * `GeofenceShape` and copying the radius and points. A null or empty input gives an empty list
 * rather than null, and points lacking either coordinate are dropped.
 */
using Elnobex.Mobile.Tracking.Models;
using System.Collections.Generic;
using System.Linq;
using Elnobex.SmartFlow.Data.SmartFlow;

#nullable enable
namespace Elnobex.SmartFlow.Data.Mappers
{
    internal class GeofenceMapper : IGeofenceMapper
    {
        public List<GeofenceParms> Map(IReadOnlyCollection<Geofence> geofences)
        {
            var geofenceParms = new List<GeofenceParms>();

            if (geofences == null || geofences.Count == 0)
            {
                return geofenceParms;
            }

            // `Select` is deferred, so the conversions actually run inside the following
            // `AddRange`.
            var items = geofences.Select(g => new GeofenceParms
            {
                Shape = ConvertShape(g.Shape),
                RadiusInMeters = g.RadiusInMetres,
                Points = ConvertPoints(g.Points)
            });

            geofenceParms.AddRange(items);

            return geofenceParms;
        }

        private static GeofenceShape ConvertShape(char shape)
        {
            switch (shape)
            {
                // The codes are case-sensitive: 'P' means polygon, and 'C' (circle) and any other
                // character, including lower case, map to a radial fence.
                case 'P':
                    return GeofenceShape.P;

                default:
                    return GeofenceShape.R;
            }
        }

        private static List<Mobile.Tracking.Models.GeofencePoint> ConvertPoints(IReadOnlyCollection<Data.SmartFlow.GeofencePoint>? points)
        {
            var geofencePoints = new List<Mobile.Tracking.Models.GeofencePoint>();

            if (points == null || points.Count == 0)
            {
                return geofencePoints;
            }

            // A point with a null latitude or longitude is skipped, so a polygon can end up with
            // fewer points than it was given; the `!` only silences the nullable warning after
            // that filter.
            geofencePoints.AddRange(points
                .Where(p => p.Latitude != null && p.Longitude != null)
                .Select(p => new Mobile.Tracking.Models.GeofencePoint((double)p.Latitude!, (double)p.Longitude!)));

            return geofencePoints;
        }
    }
}
