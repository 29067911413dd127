/*
 * Logon request that carries lists of existing and recently completed journey IDs, the current
 * journey ID, the device, the tractor and the trailer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class MultiJourneyLogonBody
    {
        public JourneyDevice Device { get; set; }
        public Tractor Tractor { get; set; }
        public string TrailerId { get; set; }

        public DateTime? LogonTime { get; set; }

        public IList<int> ExistingJourneyIDs { get; set; }

        public IList<int> RecentlyCompletedJourneyIDs { get; set; }
        
        /// <summary>
        /// Only this member has an explicit key, currentJourneyID. The two lists have no attribute
        /// and keep their C# names, which end in IDs.
        /// </summary>
        [JsonProperty("currentJourneyID")]
        public int CurrentJourneyId { get; set; }

        /// <summary>
        /// Nullable, so an omitted flag stays distinct from false.
        /// </summary>
        public bool? ReturnExistingJourneys { get; set; }
    }
}
