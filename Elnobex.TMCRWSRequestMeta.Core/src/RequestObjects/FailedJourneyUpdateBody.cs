/*
 * Request body reporting a failed journey update, with the time it was received, the drop id and
 * the site name.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class FailedJourneyUpdateBody
	{
		public DateTime ReceivedTime { get; set; }

		public string JourneyDropId { get; set; }

		public string SiteName { get; set; }
	}
}
