/*
 * Logon response for a single journey, with clause codes, their version string and the full
 * Journey.
 */
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public class JourneyLogonResponse
	{
		public string ClauseCodeVersion { get; set; }
		public IList<ResponseObjects.ClauseCode> ClauseCodes { get; set; }
		public ResponseObjects.Journey Journey { get; set; }
	}
}
