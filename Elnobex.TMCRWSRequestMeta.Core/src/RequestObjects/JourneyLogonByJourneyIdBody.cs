/*
 * Request body for logging on to a journey by its id. It names the device, driver, tractor and
 * trailer.
 */
using System;
using RequestObjects = Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class JourneyLogonByJourneyIdBody
	{
		public RequestObjects.JourneyDevice Device { get; set; }

		public RequestObjects.Driver Driver { get; set; }

		public RequestObjects.Tractor Tractor { get; set; }

		public string JourneyId { get; set; }

		public string TrailerId { get; set; }

		/// <summary>
		/// Nullable, so an unset logon time is sent as JSON null. A set value uses Microsoft date
		/// format.
		/// </summary>
		public DateTime? LogonTime { get; set; }
	}
}
