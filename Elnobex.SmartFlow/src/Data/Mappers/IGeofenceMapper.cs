/*
 * Internal mapper that turns a read-only geofence collection into a list of GeofenceParms.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Tracking.Models;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Data.Mappers
{
    internal interface IGeofenceMapper
    {
        List<GeofenceParms> Map(IReadOnlyCollection<Geofence> geofences);
    }
}
