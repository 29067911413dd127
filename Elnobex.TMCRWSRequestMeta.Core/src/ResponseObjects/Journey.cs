/*
 * Journey as read from logon responses. It carries route ids, start and end times, resources, site
 * visits (current and previous), clause codes per contract, notes, a paused flag and
 * start-of-journey task overrides.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class Journey
    {
        public int JourneyId { get; set; }
        public string RouteId { get; set; }

        /// <summary>
        /// This is written as "routeClassID" and not the camel-cased "routeClassId".
        /// </summary>
        [JsonProperty("routeClassID")]
        public int RouteClassId { get; set; }
        public string JourneyAlias { get; set; }
        /// <summary>
        /// StartTime and EndTime are not nullable, so a missing value becomes DateTime.MinValue.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public List<Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.Resource> Resources { get; set; }
        public List<SiteVisit> SiteVisits { get; set; }
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public JourneyUpdateType UpdateType { get; set; }
        /// <summary>
        /// A plain int that is 0 when absent.
        /// </summary>
        public int LateSiteVisitToleranceInMinutes { get; set; }
        public List<ContractClauseCodes> ContractsClauseCodes { get; set; }
        public List<string> Notes { get; set; }
        public List<SiteVisit> PreviousSiteVisits { get; set; }
        public bool Paused { get; set; }
        public List<TaskOverride> StartOfJourneyTaskOverrides { get; set; }
    }
}
