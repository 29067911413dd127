/*
 * Geofence for a site, made of a one-character shape code, a radius in metres and a list of
 * points.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	[DebuggerNonUserCode]
	public class Geofence
	{
		public char Shape { get; set; }
		public int RadiusInMetres { get; set; }
		public List<GeofencePoint> Points { get; set; }
	}
}
