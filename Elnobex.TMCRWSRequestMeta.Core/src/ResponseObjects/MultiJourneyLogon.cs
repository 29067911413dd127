/*
 * Logon response covering several journeys, with clause codes and their version, the journeys, and
 * the ids of deleted journeys.
 */
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public class MultiJourneyLogon
	{
		public string ClauseCodeVersion { get; set; }
		public IList<ResponseObjects.ClauseCode> ClauseCodes { get; set; }
		public IList<Journey> Journeys { get; set; }
		public IList<int> DeletedJourneyIDs { get; set; }
	}
}
