using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.SmartFlow.Helpers;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// The app's own copy of a back office journey, with its site visits in call order and the
    /// vehicles it runs with.
    /// </summary>
    public class Journey
    {
        public Journey()
        {
            SiteVisits = new List<SiteVisit>();
            Resources = new List<Resource>();
            Notes = new List<string>();
            StartOfJourneyTaskOverrides = new List<TaskOverride>();
            ContractsClauseCodes = new List<ContractClauseCodes>();
        }

        public Journey(TMCRWSRequestMeta.Core.ResponseObjects.Journey journey) : this()
        {
            if (journey == null)
            {
                return;
            }

            JourneyId = journey.JourneyId;
            RouteId = journey.RouteId;
            RouteClassId = journey.RouteClassId;
            JourneyAlias = journey.JourneyAlias;
            StartTime = journey.StartTime;
            EndTime = journey.EndTime;
            Info1 = journey.Info1;
            Info2 = journey.Info2;
            UpdateType = (JourneyUpdateType)journey.UpdateType;
            LateSiteVisitToleranceInMinutes = journey.LateSiteVisitToleranceInMinutes;
            Notes = journey.Notes ?? new List<string>();
            ContractsClauseCodes = journey.ContractsClauseCodes ?? new List<ContractClauseCodes>();
            Paused = journey.Paused;
            StartOfJourneyTaskOverrides = TaskHelper.GetTaskOverrides(journey.StartOfJourneyTaskOverrides);

            if (journey.Resources != null)
            {
                Resources = journey.Resources.Select(x => new Resource(x)).ToList();
            }

            TractorResource = Resources.FirstOrDefault(x => !x.IsTrailer);
            TrailerResource = Resources.FirstOrDefault(x => x.IsTrailer);

            // Site visits already completed on an earlier visit of the journey come first and are
            // marked as previously complete.
            if (journey.PreviousSiteVisits != null)
            {
                SiteVisits.AddRange(journey.PreviousSiteVisits.Select(x => new SiteVisit(x) { PreviouslyComplete = true }));
            }

            if (journey.SiteVisits != null)
            {
                SiteVisits.AddRange(journey.SiteVisits.Select(x => new SiteVisit(x)));
            }

            SiteVisits = SiteVisits.OrderBy(x => x.CallSequence).ThenBy(x => x.Pta).ToList();
            RefreshFirstAndLastSiteVisits();
        }

        public int JourneyId { get; set; }

        public string RouteId { get; set; }

        public int RouteClassId { get; set; }

        public string JourneyAlias { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string Info1 { get; set; }

        public string Info2 { get; set; }

        public JourneyUpdateType UpdateType { get; set; }

        public int LateSiteVisitToleranceInMinutes { get; set; }

        public List<string> Notes { get; set; }

        /// <summary>
        /// The clause codes each contract allows.
        /// </summary>
        public List<ContractClauseCodes> ContractsClauseCodes { get; set; }

        public bool Paused { get; set; }

        /// <summary>
        /// Set once the journey has been activated on departure.
        /// </summary>
        public bool IsActive { get; set; }

        public List<TaskOverride> StartOfJourneyTaskOverrides { get; set; }

        public List<Resource> Resources { get; set; }

        public Resource TractorResource { get; set; }

        /// <summary>
        /// Null once the trailer has been dropped.
        /// </summary>
        public Resource TrailerResource { get; set; }

        public List<SiteVisit> SiteVisits { get; set; }

        /// <summary>
        /// The tractor and the trailer the journey runs with now.
        /// </summary>
        [JsonIgnore]
        public List<Resource> VehicleResources => new[] { TractorResource, TrailerResource }.Where(x => x != null).ToList();

        /// <summary>
        /// The first site visit in call order that is still outstanding; null when every one is
        /// done.
        /// </summary>
        [JsonIgnore]
        public SiteVisit GetNextSiteVisit => SiteVisits?.FirstOrDefault(x => x.Status == SiteVisitStatus.Outstanding);

        /// <summary>
        /// The departed site visit with the highest actual call sequence; null before the first
        /// departure.
        /// </summary>
        [JsonIgnore]
        public SiteVisit GetLastDepartedSiteVisit => SiteVisits?.Where(x => x.HasDeparted && x.ActualCallSequence > 0).OrderBy(x => x.ActualCallSequence).LastOrDefault();

        public void RefreshFirstAndLastSiteVisits()
        {
            for (var i = 0; i < SiteVisits.Count; i++)
            {
                SiteVisits[i].IsFirstSiteVisit = i == 0;
                SiteVisits[i].IsLastSiteVisit = i == SiteVisits.Count - 1;
            }
        }

        /// <summary>
        /// The notes of each site visit that has any, headed by the site name. Completed site
        /// visits are left out unless includeCompleted is true.
        /// </summary>
        public IList<KeyValuePair<string, IList<string>>> GetNotesList(bool includeCompleted)
        {
            return SiteVisits
                .Where(x => x.HasAnySiteInstructions && (includeCompleted || x.Status == SiteVisitStatus.Outstanding))
                .Select(x => new KeyValuePair<string, IList<string>>(x.Site?.Name, x.Notes.Where(note => !string.IsNullOrEmpty(note)).ToList()))
                .ToList();
        }

        public bool CheckIfSiteVisitsHaveNotes(bool includeCompleted)
        {
            return GetNotesList(includeCompleted).Any();
        }
    }
}
