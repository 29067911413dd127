/*
 * Request body recording a clause against trailer seals captured on a journey.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class InsertTrailerSealsClauseBody
	{
		public int JourneyId { get; set; }

		public DateTime SealClauseCapturedDateUtc { get; set; }

		public Clause TrailerSealsClause { get; set; }

		public int? JourneyDropId { get; set; } = null;

		/// <summary>
		/// Unlike the nullable JourneyDropId above, this is a plain int, so it sends 0 if it is
		/// never set.
		/// </summary>
		public int JourneyDropIdForCapturedSeal { get; set; }

		public string Signatory { get; set; } = null;

		public string Signature { get; set; } = null;
	}
}
