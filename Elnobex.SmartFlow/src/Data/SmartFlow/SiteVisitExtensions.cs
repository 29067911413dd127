using System.Collections.Generic;
using System.Linq;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public static class SiteVisitExtensions
    {
        /// <summary>
        /// The site visit with this drop id; null when the list has none.
        /// </summary>
        public static SiteVisit GetSiteVisitByJourneyDropId(this IEnumerable<SiteVisit> siteVisits, int journeyDropId)
        {
            return siteVisits?.FirstOrDefault(x => x.JourneyDropId == journeyDropId);
        }
    }
}
