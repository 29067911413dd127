/*
 * Holds the state of the journey flow and raises change notifications so that bound pages stay
 * current. Setting the current site visit also announces its consignments. Setting the current
 * consignment replaces the filtered details, which announces a new grouping, and setting the
 * current detail announces a new summary. The grouping, summary and clause codes are computed on
 * each read from services resolved through IoC, and are marked JsonIgnore so Newtonsoft does not
 * serialise them. The constructor creates the clause code and signature result containers once,
 * and the steps that fill them share these instances.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Views;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.ViewModels;
using Newtonsoft.Json;
using ClauseCode = Elnobex.SmartFlow.Data.Tmc.ClauseCode;

namespace Elnobex.SmartFlow
{
    /// <summary>
    /// The journey being driven and where the driver is in it: the current site visit,
    /// consignment and detail, and the results the journey's steps collect.
    /// </summary>
    public class JourneyFlowData : ObservableBase
    {
        private Journey _journey;
        private SiteVisit _currentSiteVisit;
        private SiteVisit _nextSiteVisit;
        private SiteVisit _currentJourneyInformationSiteVisit;
        private Consignment _currentConsignment;
        private Detail _currentDetail;
        /// <summary>
        /// Kept apart from the current consignment's own Details, so the list can be narrowed
        /// without changing the consignment.
        /// </summary>
        private List<Detail> _filteredDetails;

        public JourneyFlowData()
        {
            // Every result container and the selected list start non-null, so the steps can write
            // into them straight away.
            ClauseCodeResult = new ClauseCodeViewModel.ClauseCodeResultContainer();
            TrailerSealClauseCodeResult = new ClauseCodeViewModel.ClauseCodeResultContainer();
            ConfirmDeliverySignatureResult = new SignaturePageViewModel.SignatureResultContainer();
            ConfirmConsignmentSignatureResult = new SignaturePageViewModel.SignatureResultContainer();
            TrailerSealSignatureResult = new SignaturePageViewModel.SignatureResultContainer();
            SelectedConsignments = new List<Consignment>();

            // A consignment is rejected with the consignment level clause codes of its type.
            ConsignmentClauseCodesFilterOptions = new Dictionary<string, ClauseCodesFilterOptions>
            {
                { ConsignmentType.Delivery, new ClauseCodesFilterOptions { ClauseCodeLevel = ClauseCodeLevel.Consignment, ClauseGroupType = BusinessLogic.ClauseLogic.GetClauseGroupType(ConsignmentType.Delivery) } },
                { ConsignmentType.Collection, new ClauseCodesFilterOptions { ClauseCodeLevel = ClauseCodeLevel.Consignment, ClauseGroupType = BusinessLogic.ClauseLogic.GetClauseGroupType(ConsignmentType.Collection) } }
            };
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the containers and filter options exist
        /// before the journey is set.
        /// </summary>
        public JourneyFlowData(Journey journey) : this()
        {
            Journey = journey;
        }

        public Journey Journey
        {
            get => _journey;
            set => SetProperty(ref _journey, value);
        }

        public SiteVisit CurrentSiteVisit
        {
            get => _currentSiteVisit;
            set
            {
                SetProperty(ref _currentSiteVisit, value);
                // ObservableConsignments is read through the current site visit, so it is
                // announced here or bound lists would keep the old site's consignments.
                OnPropertyChanged(nameof(ObservableConsignments));
            }
        }

        public SiteVisit NextSiteVisit
        {
            get => _nextSiteVisit;
            set => SetProperty(ref _nextSiteVisit, value);
        }

        /// <summary>
        /// The site visit picked from the journey information list.
        /// </summary>
        public SiteVisit CurrentJourneyInformationSiteVisit
        {
            get => _currentJourneyInformationSiteVisit;
            set => SetProperty(ref _currentJourneyInformationSiteVisit, value);
        }

        public Consignment CurrentConsignment
        {
            get => _currentConsignment;
            set
            {
                SetProperty(ref _currentConsignment, value);
                // Resets the filter to all of the new consignment's details. A null consignment
                // gives null filtered details, which makes DetailGrouping empty.
                FilteredDetails = value?.Details;
            }
        }

        public Detail CurrentDetail
        {
            get => _currentDetail;
            set
            {
                SetProperty(ref _currentDetail, value);
                // DetailSummary is computed from CurrentDetail, so it is announced after every
                // change.
                OnPropertyChanged(nameof(DetailSummary));
            }
        }

        /// <summary>
        /// The details of the current consignment that the list shows: all of them, or those
        /// matching the driver's filter; not saved, since the current consignment sets it again.
        /// </summary>
        [JsonIgnore]
        public List<Detail> FilteredDetails
        {
            get => _filteredDetails;
            set
            {
                SetProperty(ref _filteredDetails, value);
                // Only assigning a list announces a new grouping; changing the list's contents in
                // place raises nothing, and ForceDetailSummaryRefresh then announces the grouping
                // again.
                OnPropertyChanged(nameof(DetailGrouping));
            }
        }

        /// <summary>
        /// The filtered details grouped by status, built again on every read.
        /// </summary>
        [JsonIgnore]
        public List<CollapsibleGroup<ConsignmentDetailsListViewModel, string>> DetailGrouping
        {
            get
            {
                // The builder needs all three, so if any is missing the result is an empty list
                // rather than null, and bindings always get a list.
                if (FilteredDetails == null || CurrentSiteVisit == null || CurrentConsignment == null)
                {
                    return new List<CollapsibleGroup<ConsignmentDetailsListViewModel, string>>();
                }

                // A fresh builder is resolved on each read, and its three inputs are set before
                // Build is called.
                var builder = IoC.ServiceLocator.Resolve<IGroupedDetailListViewModelBuilder>();
                builder.Details = FilteredDetails;
                builder.SiteVisit = CurrentSiteVisit;
                builder.Consignment = CurrentConsignment;
                return builder.Build();
            }
        }

        [JsonIgnore]
        public DetailSummaryViewModel DetailSummary => CurrentDetail == null
            ? null
            : IoC.ServiceLocator.Resolve<IDetailSummaryDirector>().Build(CurrentDetail, CurrentConsignment, CurrentSiteVisit);

        [JsonIgnore]
        public List<ObservableListViewModel<Consignment>> ObservableConsignments => CurrentSiteVisit?.ObservableConsignments;

        /// <summary>
        /// The clause codes the contract of the current consignment allows; empty when the
        /// journey names none for it.
        /// </summary>
        [JsonIgnore]
        public IList<ClauseCode> CurrentConsignmentClauseCodes
        {
            get
            {
                // Uses the first contract entry whose ContractId equals the current consignment's;
                // a journey or consignment without one gives no codes.
                var contractCodes = Journey?.ContractsClauseCodes?.FirstOrDefault(x => x.ContractId == CurrentConsignment?.ContractId)?.ClauseCodes;
                if (contractCodes == null || contractCodes.Count == 0)
                {
                    return new List<ClauseCode>();
                }

                // The full clause code definitions are stored per host system, so the active
                // system's Clauses document is read and narrowed to the codes the contract names.
                // A missing document gives an empty list.
                var hostSystemId = IoC.ServiceLocator.Resolve<IHostSystemProvider>().ActiveSystemId;
                var clauses = IoC.ServiceLocator.Resolve<ICouchbaseDataService>().Get<Clauses>(Clauses.KeyForId(hostSystemId));
                return clauses?.Codes?.Where(x => contractCodes.Contains(x.Code)).ToList() ?? new List<ClauseCode>();
            }
        }

        public Dictionary<string, ClauseCodesFilterOptions> ConsignmentClauseCodesFilterOptions { get; set; }

        public List<Consignment> SelectedConsignments { get; set; }

        public ClauseCodeViewModel.ClauseCodeResultContainer ClauseCodeResult { get; set; }

        public ClauseCodeViewModel.ClauseCodeResultContainer TrailerSealClauseCodeResult { get; set; }

        public SignaturePageViewModel.SignatureResultContainer ConfirmDeliverySignatureResult { get; set; }

        public SignaturePageViewModel.SignatureResultContainer ConfirmConsignmentSignatureResult { get; set; }

        public SignaturePageViewModel.SignatureResultContainer TrailerSealSignatureResult { get; set; }

        public DetailAcceptedQtyViewModel DetailAcceptedQty { get; set; }

        public DetailClauseQtyViewModel DetailClausedQty { get; set; }

        public SiteLocation AtFirstSiteCheckResult { get; set; }

        /// <summary>
        /// Lets callers raise a change for any property name, for example after editing an object
        /// in place.
        /// </summary>
        public void TriggerOnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Announces both computed views again, so that they are rebuilt on the next read after
        /// changes made inside the current detail or consignment.
        /// </summary>
        public void ForceDetailSummaryRefresh()
        {
            OnPropertyChanged(nameof(DetailSummary));
            OnPropertyChanged(nameof(DetailGrouping));
        }

        /// <summary>
        /// Tells the bound pages that the journey has changed under them.
        /// </summary>
        public void Refresh()
        {
            // DetailSummary and the clause codes are not announced here; ForceDetailSummaryRefresh
            // covers the summary.
            OnPropertyChanged(nameof(Journey));
            OnPropertyChanged(nameof(CurrentSiteVisit));
            OnPropertyChanged(nameof(NextSiteVisit));
            OnPropertyChanged(nameof(ObservableConsignments));
            OnPropertyChanged(nameof(DetailGrouping));
        }
    }
}
