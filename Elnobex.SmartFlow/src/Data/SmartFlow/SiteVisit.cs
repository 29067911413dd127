/*
 * Models one stop on a route for the mobile client. The second constructor fills it from a service
 * response object: it copies the scalar fields and wraps each response consignment in a local
 * Consignment. Most other members are JSON-ignored derived properties for display, such as
 * formatted times, address text, status, colours and icons. The parameterless constructor resolves
 * the colour helper and navigation service and reads a per-system preference that the ShowPta,
 * ShowPtd and ShowDeliveryWindow flags consult. The consignment group and observable-list getters
 * fill backing fields that other members read, so expansion handling and the selection checks only
 * see data after those getters have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Views;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.IocContainer;
using Elnobex.SmartFlow.Comparers;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.VehicleNavigation;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class SiteVisit
    {
        /// <summary>
        /// Resolved once per instance from the service locator; supplies the status-based
        /// background and SVG tint colours.
        /// </summary>
        private readonly ISiteVisitColourHelper _siteVisitColourHelper;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Trimmed tokens from the "SiteVisit.ShowTimes" preference, or an empty array when it is
        /// unset, in which case every Show* flag is false.
        /// </summary>
        private readonly string[] _showTimesConfiguration;

        /// <summary>
        /// Replaced on every read of ConsignmentCollapsibleGroups; OnItemExpanded walks whatever
        /// list this field holds at the time.
        /// </summary>
        private List<CollapsibleGroup<Consignment, string>> _consignmentCollapsibleGroups;
        /// <summary>
        /// Built lazily by ObservableConsignments or assigned by its setter; the selection
        /// properties read this field directly, so they see null until one of those has run.
        /// </summary>
        private List<ObservableListViewModel<Consignment>> _observableConsignments;

        /// <summary>
        /// Needs ISiteVisitColourHelper, INavigationService, IPreferencesWrapper and
        /// IHostSystemProvider registered with the service locator, or construction fails.
        /// </summary>
        public SiteVisit()
        {
            _showTimesConfiguration = GetSiteVisitShowTimesConfiguration();
            _siteVisitColourHelper = IoC.ServiceLocator.Resolve<ISiteVisitColourHelper>();
            _navigationService = IoC.ServiceLocator.Resolve<INavigationService>();
        }

        /// <summary>
        /// Chains to this() so the dependencies and the show-times configuration are loaded even
        /// when the response is null.
        /// </summary>
        public SiteVisit(TMCRWSRequestMeta.Core.ResponseObjects.SiteVisit siteVisit) : this()
        {
            // On null input the instance keeps its defaults, so Site, Consignments and Notes stay
            // null and the derived properties take their empty branches.
            if (siteVisit == null)
            {
                return;
            }

            JourneyDropId = siteVisit.JourneyDropId;
            Pta = siteVisit.Pta;
            Ptd = siteVisit.Ptd;
            CallSequence = siteVisit.CallSequence;
            Site = new Site(siteVisit.Site);
            // Always yields a list, which is empty when the response carries no consignments.
            Consignments = GetConsignments(siteVisit.Consignments);
            TimeWindowStart = siteVisit.TimeWindowStart;
            TimeWindowEnd = siteVisit.TimeWindowEnd;
            Info1 = siteVisit.Info1;
            Info2 = siteVisit.Info2;
            Info3 = siteVisit.Info3;
            Info4 = siteVisit.Info4;
            Barcode = siteVisit.Barcode;
            // The response value is converted to the local nullable enum by its underlying number,
            // and null stays null.
            SignatureCapture = (SignatureCapture?)siteVisit.SignatureCapture;
            Notes = siteVisit.Notes;
            Eta = siteVisit.Eta;

            // UpdateType stays null when the response has none; otherwise it is mapped by numeric
            // value.
            if (siteVisit.UpdateType != null)
            {
                UpdateType = (SiteVisitUpdateType)(siteVisit.UpdateType.Value);
            }

            OnSiteTaskOverrides = TaskHelper.GetTaskOverrides(siteVisit.OnSiteTaskOverrides);
        }

        public int JourneyDropId { get; set; }

        public DateTime? Pta { get; set; }

        public DateTime? Ptd { get; set; }

        public int CallSequence { get; set; }

        public Site Site { get; set; }

        public List<Consignment> Consignments { get; set; }

        public DateTime? TimeWindowStart { get; set; }

        public DateTime? TimeWindowEnd { get; set; }

        public string Info1 { get; set; }

        public string Info2 { get; set; }

        public string Info3 { get; set; }

        public string Info4 { get; set; }

        public string Barcode { get; set; }

        public SiteVisitUpdateType? UpdateType { get; set; }

        public List<string> Notes { get; set; }

        public SignatureCapture? SignatureCapture { get; set; }

        public DateTime? Eta { get; set; }

        public string CollectionWindow { get; set; }

        public DeliveryStatus DeliveryStatus { get; set; }

        public bool PreviouslyComplete { get; set; }

        public List<TaskOverride> OnSiteTaskOverrides { get; set; }

        /// <summary>
        /// DateTime.MinValue stands for "not recorded" here; HasArrived, HasDeparted and Status all
        /// test against it.
        /// </summary>
        public DateTime Ata { get; set; }

        public DateTime Atd { get; set; }

        public int ActualCallSequence { get; set; }

        public Clause Clause { get; set; }

        public string Signatory { get; set; }

        public string Signature { get; set; }

        public List<string> ImagePaths { get; set; }

        public bool IsFirstSiteVisit { get; set; }

        public bool IsLastSiteVisit { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public bool HasConsignments => Consignments != null && Consignments.Count > 0;

        [Newtonsoft.Json.JsonIgnore]
        public bool HasNotes => Notes != null && Notes.Count > 0;

        [Newtonsoft.Json.JsonIgnore]
        public bool IsGoogleMapsAvailableForSiteLocation => _navigationService.IsGoogleMapsSupportedAsync().GetAwaiter().GetResult() && Site != null && Site.HasLatLong;

        [Newtonsoft.Json.JsonIgnore]
        public bool IsSatNavAvailableForSiteLocation => Site != null && Site.HasLatLong;

        [Newtonsoft.Json.JsonIgnore]
        public bool IsToolbarAvailable => HasNotes || HasConsignments || IsSatNavAvailableForSiteLocation;

        [Newtonsoft.Json.JsonIgnore]
        public bool HasNotesOrConsignments => HasNotes || HasConsignments;

        /// <summary>
        /// "All" turns on all three time flags; tokens are compared case-sensitively. For example,
        /// "PTA, TimeWindow" allows ShowPta and ShowDeliveryWindow but not ShowPtd, and each still
        /// needs its time to be set.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool ShowPta => (_showTimesConfiguration.Contains("All") || _showTimesConfiguration.Contains("PTA")) && Pta.HasValue;

        [Newtonsoft.Json.JsonIgnore]
        public bool ShowPtd => (_showTimesConfiguration.Contains("All") || _showTimesConfiguration.Contains("PTD")) && Ptd.HasValue;

        [Newtonsoft.Json.JsonIgnore]
        public bool ShowDeliveryWindow => (_showTimesConfiguration.Contains("All") || _showTimesConfiguration.Contains("TimeWindow")) && TimeWindowStart.HasValue;

        [Newtonsoft.Json.JsonIgnore]
        public string PtaFormated => DateHelper.DateAndTimeAsString(Pta);

        [Newtonsoft.Json.JsonIgnore]
        public string PtdFormated => DateHelper.DateAndTimeAsString(Ptd);

        [Newtonsoft.Json.JsonIgnore]
        public string PtaFormatedTime => DateHelper.TimeAsString(Pta);

        /// <summary>
        /// ?? binds tighter than ?:, so with no PTA time the result is the short label alone, or ""
        /// if that label is null.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string PtaFormatedAndLabel =>PtaFormatedTime != null ? Strings.PlannedArrivalTimeShort + " " + PtaFormatedTime : Strings.PlannedArrivalTimeShort ?? "";

        /// <summary>
        /// DeliveryWindowText always returns a string, so this yields the formatted PTA time, or ""
        /// when there is none.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string PtaFormatedTimelabel => DeliveryWindowText != null ? PtaFormatedTime ?? "" : Strings.PlannedArrivalTimeShort + " " + 0;

        [Newtonsoft.Json.JsonIgnore]
        public SiteVisitStatus Status
        {
            get
            {
                if (!string.IsNullOrEmpty(Clause?.Code))
                {
                    return SiteVisitStatus.Refused;
                }
                
                if (PreviouslyComplete)
                {
                    return SiteVisitStatus.PreviouslyComplete;
                }

                if (ActualCallSequence > 0 && Atd != DateTime.MinValue)
                {
                    return SiteVisitStatus.Complete;
                }

                return SiteVisitStatus.Outstanding;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string DeliveryWindowText
        {
            get
            {
                // Builds a single line: start date plus start–end times, or just the start date
                // when there is no end. The result is empty when there is no start, and the
                // "d"/"t" formats follow the current culture.
                StringBuilder sb = new StringBuilder();
                
                if (TimeWindowStart != null)
                {
                    if (TimeWindowEnd != null)
                    {
                        sb.AppendLine($"{TimeWindowStart.Value:d} {TimeWindowStart.Value:t} - {TimeWindowEnd.Value:t}");
                    }
                    else
                    {
                        sb.AppendLine($"{TimeWindowStart.Value:d}");
                    }
                }

                // TrimEnd strips the trailing CR/LF that AppendLine added, so callers get no final
                // blank line.
                return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
            }

        }

        /// <summary>
        /// Needs both start and end; otherwise it shows the label followed by " 0".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string DeliveryWindowTextAndLabel => TimeWindowStart.HasValue && TimeWindowEnd.HasValue ? $"{Strings.DeliveryWindow} {TimeWindowStart.Value:t} - {TimeWindowEnd.Value:t}" : Strings.DeliveryWindow + " " + "0";

        [Newtonsoft.Json.JsonIgnore]
        public string DeliveryWindowTimelabel => TimeWindowStart.HasValue && TimeWindowEnd.HasValue ? $"{TimeWindowStart.Value:t} - {TimeWindowEnd.Value:t}" : Strings.DeliveryWindow + " " + "0";

        [Newtonsoft.Json.JsonIgnore]
        public string ProductInformationText
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                if (Consignments != null)
                {
                    foreach (Consignment consignment in Consignments)
                    {
                        // Writes one line per detail reference, covering every detail of every
                        // consignment in list order.
                        foreach (var detail in consignment.Details)
                        {
                            sb.AppendLine(detail.CustomerDetailRef);
                        }
                    }
                }

                return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
            }

        }
		
		[Newtonsoft.Json.JsonIgnore]
        public string ProductInformationTextESL
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                if (Consignments != null)
                {
					
					foreach (Consignment consignment in Consignments)
                    {	
                        // Writes one line per consignment from Info12. A null value still appends
                        // an empty line, so blank lines can appear between entries, and only
                        // trailing ones are trimmed.
                        sb.AppendLine(consignment.Info12);
                    }					
                }

                return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
            }

        }
		
		[Newtonsoft.Json.JsonIgnore]
        public string FullSiteInformation
        {
            get
            {
                if (Site == null)
                {
                    return string.Empty;
                }

                StringBuilder sb = new StringBuilder();

                if (!string.IsNullOrEmpty(Site.Name))
                {
                    sb.AppendLine(Site.Name);
                }

                if (!string.IsNullOrEmpty(Site.Id))
                {
                    sb.AppendLine(Site.Id);
                }

                // A blank line separates the name/id block from the address. When the address is
                // empty, the final trim removes that blank line too.
                sb.AppendLine();
                sb.Append(SiteInformation);

                return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string SiteInformation
        {
            get
            {
                if (Site == null)
                {
                    return string.Empty;
                }

                StringBuilder sb = new StringBuilder();

                if (!string.IsNullOrEmpty(Site.Address1))
                {
                    sb.AppendLine(Site.Address1);
                }

                if (!string.IsNullOrEmpty(Site.Address2))
                {
                    sb.AppendLine(Site.Address2);
                }

                if (!string.IsNullOrEmpty(Site.City))
                {
                    sb.AppendLine(Site.City);
                }

                if (!string.IsNullOrEmpty(Site.County))
                {
                    sb.AppendLine(Site.County);
                }

                if (!string.IsNullOrEmpty(Site.PostCode))
                {
                    sb.AppendLine(Site.PostCode);
                }

                if (!string.IsNullOrEmpty(Site.Country))
                {
                    sb.AppendLine(Site.Country);
                }

                return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string SiteInformationCondensed
        {
            get
            {
                if (Site == null)
                {
                    return string.Empty;
                }

                var sb = new StringBuilder();

                // Produces up to three lines: street parts comma-joined, then locality parts, then
                // postcode. For example, Address1 "1 High St", Address2 "", City "Leeds", County
                // null, Country "UK", PostCode "LS1" gives "1 High St", "Leeds, UK" and "LS1".
                var addressLine1 = Join(new[] { Site.Address1, Site.Address2 });
                if (!string.IsNullOrWhiteSpace(addressLine1))
                {
                    sb.AppendLine(addressLine1);
                }
                
                var addressLine2 = Join(new[] { Site.City, Site.County, Site.Country });
                if (!string.IsNullOrWhiteSpace(addressLine2))
                {
                    sb.AppendLine(addressLine2);
                }

                if (!string.IsNullOrWhiteSpace(Site.PostCode))
                {
                    sb.AppendLine(Site.PostCode);
                }

                return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        /// <summary>
        /// Drops null and whitespace-only parts before joining, so there are no doubled or leading
        /// ", " separators.
        /// </summary>
        private static string Join(IEnumerable<string> strings)
        {
            return string.Join(", ", strings.Where(s => !string.IsNullOrWhiteSpace(s)));
        }

        [Newtonsoft.Json.JsonIgnore]
        public string SiteInstructions
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Skips null and empty notes; whitespace-only notes pass the IsNullOrEmpty check
                // and are kept.
                if (Notes != null)
                {
                    foreach (string note in Notes)
                    {
                        if (!string.IsNullOrEmpty(note))
                        {
                            sb.AppendLine(note);
                        }
                    }
                }

                return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
            }

        }

        [Newtonsoft.Json.JsonIgnore]
        public string SiteInstructionsCount => GetNotesCount();
        /// <summary>
        /// Counts every entry, including empty ones, and caps the badge text. For example, 12 notes
        /// gives "9+", and null Notes gives "0".
        /// </summary>
        private string GetNotesCount()
        {
            var count = Notes?.Count ?? 0;
            return count <= 9
                ? $"{count}"
                : "9+";
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool HasAnySiteInstructions
        {
            get
            {
                if (Notes != null)
                {
                    // A list holding only empty strings gives false here even though HasNotes is
                    // true.
                    return Notes.Any(x => !string.IsNullOrEmpty(x));
                }

                return false;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool HasArrived => Ata != DateTime.MinValue;

        [Newtonsoft.Json.JsonIgnore]
        public bool HasDeparted => Atd != DateTime.MinValue;

        [Newtonsoft.Json.JsonIgnore]
        public bool IsFirstOrLastSiteVisit => IsFirstSiteVisit || IsLastSiteVisit;

        /// <summary>
        /// Clauses are disallowed when there is no site, at depots, and at the first or last stop.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool ClauseAllowed => Site != null && !Site.IsDepot && !IsFirstOrLastSiteVisit;

        /// <summary>
        /// The cast gives null when the running application does not implement ISmartflowApp, and
        /// that null is passed to the helper as is.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Color StatusBackgroundColour => _siteVisitColourHelper.GetBackgroundColourBasedOnStatus(Xamarin.Forms.Application.Current as ISmartflowApp, this);

        [Newtonsoft.Json.JsonIgnore]
        public Color StatusForegroundColour
        {
            get
            {
                // Refused, and any status not listed, uses black text; the other listed statuses
                // use white.
                switch (Status)
                {
                    case SiteVisitStatus.Outstanding:
                    case SiteVisitStatus.Complete:
                    case SiteVisitStatus.PreviouslyComplete:
                        return Color.White;
                    case SiteVisitStatus.Refused:
                    default:
                        return Color.Black;
                }
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<CollapsibleGroup<Consignment, string>> ConsignmentCollapsibleGroups
        {
            get
            {
                // Each read builds new group objects, so collapse state does not carry over
                // between reads and callers should hold on to the list they get.
                _consignmentCollapsibleGroups = new List<CollapsibleGroup<Consignment, string>>();
                
                if (Consignments != null)
                {
                    foreach (var consignment in Consignments)
                    {
                        var item = new CollapsibleGroup<Consignment, string>(consignment.CustomerOrderRef)
                        {
                            consignment
                        };
                        // Each group holds exactly one consignment, keyed by its CustomerOrderRef,
                        // and is toggled once at creation.
                        item.ToggleCollapse();
                        // Expanding one group collapses the others, giving accordion behaviour
                        // across the list.
                        item.OnExpand = (CollapsibleGroup<Consignment, string> expandedItem) =>
                        {
                            OnItemExpanded(expandedItem);
                        };

                        _consignmentCollapsibleGroups.Add(item);
                    }
                }

                return _consignmentCollapsibleGroups;
            }
        }        

        private void OnItemExpanded(CollapsibleGroup<Consignment, string> item)
        {
            // Walks the list from the latest read, so a group from an earlier read collapses
            // groups of the newer list, not of its own.
            foreach (var i in _consignmentCollapsibleGroups)
            {
                // The reference check skips the group that was just expanded, and only open groups
                // are toggled so closed ones stay closed.
                if (i != item && !i.Collapsed)
                {
                    i.ToggleCollapse();
                }
            }
        }

        /// <summary>
        /// Returns an empty list rather than null when there are no consignments; output order
        /// follows Consignments.
        /// </summary>
        public IList<Elnobex.TMCRWSRequestMeta.Core.RequestObjects.PodPocConsignment> GetConsignmentRequestObjects()
        {
            var consignments = new List<Elnobex.TMCRWSRequestMeta.Core.RequestObjects.PodPocConsignment>();

            if (Consignments != null && Consignments.Count > 0)
            {
                foreach (var siteVisitConsignment in Consignments)
                {
                    consignments.Add(siteVisitConsignment.GetRequestObject());
                }
            }

            return consignments;
        }

        private List<Consignment> GetConsignments(List<TMCRWSRequestMeta.Core.ResponseObjects.Consignment> responseConsignments)
        {
            var consignments = new List<Consignment>();

            if (responseConsignments != null)
            {
                foreach (var responseConsignment in responseConsignments)
                {
                    consignments.Add(new Consignment(responseConsignment));
                }
            }

            return consignments;
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<ObservableListViewModel<Consignment>> ObservableConsignments
        {
            get
            {
                // Built once, and later reads reuse the same wrappers so their Selected flags
                // persist. Changes to Consignments after the first read are not reflected unless
                // the setter replaces the list.
                if (_observableConsignments == null)
                {
                    _observableConsignments = new List<ObservableListViewModel<Consignment>>();

                    // With no consignments, the empty list is cached and returned before sorting.
                    if ((Consignments?.Count ?? 0) == 0)
                    {
                        return _observableConsignments;
                    }

                    foreach (var consignment in Consignments)
                    {
                        _observableConsignments.Add(new ObservableListViewModel<Consignment>(consignment));
                    }
                }
                
                // The cached list is re-sorted in place on every read. List.Sort is not stable, so
                // consignments the comparer treats as equal may change relative order.
                var comparer = new ConsignmentStatusComparer();
                _observableConsignments.Sort(comparer);

                return _observableConsignments;
            }

            // Assigning null makes the next read rebuild the wrappers from Consignments.
            set { _observableConsignments = value; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool HasSelectedConsignmentsThatRequireImageOrSignature
        {
            get
            {
                // HasNoSelectedConsignments is true while the backing list is null, so this is
                // false until ObservableConsignments has been read or set.
                if (HasNoSelectedConsignments)
                {
                    return false;
                }

                if (_observableConsignments?.Count > 0)
                {
                    foreach (var consignment in _observableConsignments)
                    {
                        if (consignment.Selected)
                        {
                            // Returns on the first selected consignment that needs image capture
                            // or a signature.
                            if (consignment.BaseObject.ImageCaptureRequired || consignment.BaseObject.SignatureRequired)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool HasSelectedConsignmentsThatDoNotRequireImageOrSignature
        {
            get
            {
                // With no selection, both this flag and its counterpart are false; with any
                // selection, exactly one of them is true.
                if (HasNoSelectedConsignments)
                {
                    return false;
                }

                return !HasSelectedConsignmentsThatRequireImageOrSignature;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool HasNoSelectedConsignments => _observableConsignments?.Find(x => x.Selected) == null;

        [Newtonsoft.Json.JsonIgnore]
        public string SiteVisitImageSource 
        {
            get
            {
                // "D" and "C" are matched exactly. ?. makes the result nullable, and == true turns
                // a null Consignments into false.
                var has_Deliveries = Consignments?.Exists((Consignment consignment) => consignment.Type == "D") == true;
                var has_Collections = Consignments?.Exists((Consignment consignment) => consignment.Type == "C") == true;

                if (has_Collections && has_Deliveries)
                {
                   return "icon_parcel_multiple.svg";
                }
                else if(has_Deliveries)
                {
                   return "icon_parcel_delivery.svg"; 
                }
                else if(has_Collections)
                {
                   return "icon_parcel_collection.svg";
                }
                else if ((Site != null && Site.IsDepot) || IsFirstOrLastSiteVisit)
                {
                   return "icon_depot.svg";
                }
                else
                {
                    return "icon_parcel_multiple.svg";
                }
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<ITransformation> SiteVisitImageTransformations
        {
            get
            {
                
                // A null or empty hex colour from the helper means no tint, so the SVG keeps its
                // own colours.
                var hexColour = _siteVisitColourHelper.GetSvgImageColourHexCodeBasedOnStatus(Xamarin.Forms.Application.Current as ISmartflowApp, this);
                if (string.IsNullOrEmpty(hexColour))
                {
                    return new List<ITransformation>();
                }
                return new List<ITransformation>() 
                { 
                    new TintTransformation() 
                    { 
                        // EnableSolidColor makes the tint fill the image with the single status
                        // colour.
                        EnableSolidColor = true, 
                        HexColor = hexColour
                    } 
                };
            }
        }

        private string[] GetSiteVisitShowTimesConfiguration()
        {
            var preferencesHelper = IoC.ServiceLocator.Resolve<IPreferencesWrapper>();
            const string idKey = "SiteVisit.ShowTimes";

            // The preference is scoped by the active host system id, and an empty id is used when
            // no system is active.
            var systemId = IoC.ServiceLocator.Resolve<IHostSystemProvider>().GetActiveSystem()?.Id ?? string.Empty;
            var showTimesRaw = preferencesHelper.Get<string>(idKey, null, systemId);

            if (!string.IsNullOrEmpty(showTimesRaw))
            {
                // Splits on commas, drops empty pieces and trims each piece. For example, " All ,
                // ,PTA" gives "All", "" and "PTA", because the whitespace-only piece survives the
                // split and becomes empty after Trim.
                return showTimesRaw.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
            }

            return new string[] { };
        }
    }
}
