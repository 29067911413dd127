/*
 * Up to three trailer seal strings, the UTC time they were sealed and an audit id. Resource and
 * InsertTrailerSealsBody both use it.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	public class TrailerSeals
	{
		public string TrailerSeal1 { get; set; }

		public string TrailerSeal2 { get; set; }

		public string TrailerSeal3 { get; set; }

		public DateTime SealDateTimeUtc { get; set; }

		public int VehicleSealAuditId { get; set; }
	}
}
