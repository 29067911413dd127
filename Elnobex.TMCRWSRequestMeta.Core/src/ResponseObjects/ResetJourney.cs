/*
 * Journey reset record with the journey id, a time, whether only to log off, and whether the
 * journey was paused before.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	public class ResetJourney
	{
		public string JourneyId { get; set; }

		public DateTime DateTime { get; set; }

		public bool JustLogOff { get; set; }

		public bool JourneyPreviouslyPaused { get; set; }
	}
}
