/*
 * Logon record that combines string identifiers for the driver, vehicle units and route with
 * integer journey IDs and two ID lists. No member carries a JsonProperty attribute.
 */
using System;
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class JourneyLogon
    {
        public string DriverId { get; set; }

        public string TrailerId { get; set; }

        public string TractorId { get; set; }

        /// <summary>
        /// CurrentJourneyId and JourneyId are separate non-nullable ints, and either one reads 0
        /// when unset.
        /// </summary>
        public int CurrentJourneyId { get; set; }
        public JourneyDevice Device { get; set; }

        public IList<int> ExistingJourneyIds { get; set; }

        public IList<int> RecentlyCompletedJourneyIds { get; set; }

        /// <summary>
        /// Nullable, so an absent flag stays distinct from false.
        /// </summary>
        public bool? ReturnExistingJourneys { get; set; }

        public DateTime? LogonTime { get; set; }

        public string RouteId { get; set; }

        public int JourneyId { get; set; }
    }
}
