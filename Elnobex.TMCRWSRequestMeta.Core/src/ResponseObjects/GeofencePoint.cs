/*
 * One latitude and longitude pair of a geofence. Either value may be null.
 */
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	[DebuggerNonUserCode]
	public class GeofencePoint
	{
		public decimal? Latitude { get; set; }

		public decimal? Longitude { get; set; }
	}
}
