/*
 * Supplies the trigger and evaluation callbacks that a site-visit workflow calls. Trigger methods
 * return a Task<bool> that lets the workflow continue or stop, and evaluation methods return the
 * bools it branches on. Nearly all of them read and change the shared JourneyFlowData of the
 * current session: the current site visit, captured signature and clause results, the trailer
 * seals, and a cached at-first-site location result. On departure, a captured signature is copied
 * onto the visit, then times and call sequence are stamped, consignment images are sent, and
 * POD/POC follows. The trailer-seal steps run as reset, validate, then send, and the seal check
 * ends by sending a pass or a fail clause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Utils;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking.Helpers;
using Elnobex.Mobile.Tracking.Models;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data.Mappers;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.VehicleNavigation;
using Elnobex.SmartFlow.Workflows;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class SiteVisitLogic : BaseLogic
    {
        /// <summary>
        /// Used only by TriggerShowSiteLocationAsync to open the device map application.
        /// </summary>
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Used for every trailer-seal upload, both plain seals and the pass or fail clause.
        /// </summary>
        private readonly ITmcClient _tmcClient;
        /// <summary>
        /// Supplies the UTC timestamp sent with each trailer-seal upload, in place of
        /// DateTime.UtcNow.
        /// </summary>
        private readonly IDateTimeProvider _dateTimeProvider;
        /// <summary>
        /// Used only to look up the task named "Take 5".
        /// </summary>
        private readonly ITaskHelper _taskHelper;

        /// <summary>
        /// Re-read on every access, so each method sees the session's current data rather than a
        /// copy taken at construction. It is null when App or its session is null; only the methods
        /// that use ?. fall back to false in that case.
        /// </summary>
        protected JourneyFlowData JourneyFlowData => App?.TmcUserSession?.JourneyFlowData;
        /// <summary>
        /// The four services are resolved once here; JourneyLogic is instead resolved on each call
        /// to TriggerStartSiteVisitAsync.
        /// </summary>
        public SiteVisitLogic(BaseLogicParameters parameters) : base(parameters)
        {
            _navigationService = IoC.ServiceLocator.Resolve<INavigationService>();
            _tmcClient = IoC.ServiceLocator.Resolve<ITmcClient>();
            _dateTimeProvider = IoC.ServiceLocator.Resolve<IDateTimeProvider>();
            _taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
        }

        /// <summary>
        /// Passes JourneyLogic's result straight through to the workflow.
        /// </summary>
        public async Task<bool> TriggerStartSiteVisitAsync()
        {
            var journeyLogic = IoC.ServiceLocator.Resolve<JourneyLogic>();

            return await journeyLogic.TriggerSiteDestinationChangeForNextSiteVisitAsync();
        }

        public Task<bool> TriggerSiteArrivalAsync()
        {
            // Arrival is recorded by SiteVisitHelper against the current visit and journey; this
            // trigger always lets the workflow continue.
            SiteVisitHelper.Arrive(JourneyFlowData.CurrentSiteVisit, JourneyFlowData.Journey);
            return Task.FromResult(true);
        }

        public async Task<bool> TriggerSiteDepartureAsync()
        {
            // A captured delivery signature is copied onto the visit before departure, so it is
            // already on the visit when PerformSiteDeparture sends POD/POC.
            if (JourneyFlowData.ConfirmDeliverySignatureResult != null)
            {
                var signatureResult = JourneyFlowData.ConfirmDeliverySignatureResult;

                JourneyFlowData.CurrentSiteVisit.Signatory = signatureResult.PrintedName;
                // A null or zero-length image leaves the visit's existing Signature unchanged,
                // while the printed name is always copied.
                if (signatureResult.SignatureImage is { Length: > 0 })
                {
                    JourneyFlowData.CurrentSiteVisit.Signature = Convert.ToBase64String(signatureResult.SignatureImage);
                }

                // Clearing after the copy stops the same signature being applied to a later site
                // visit.
                signatureResult.Clear();
            }

            // Passes false, so a normal departure always sends POD/POC.
            await PerformSiteDeparture(false);
            return true;
        }

        /// <summary>
        /// Collects the consignments marked Selected into a new list and clears their flags, so the
        /// next selection starts empty. For example, with three consignments where items 0 and 2
        /// are selected, the list holds those two base objects and all three end up unselected. A
        /// null or empty collection still produces an empty list, never null.
        /// </summary>
        public async Task<bool> TriggerPrepareSelectedConsignmentsAsync()
        {
            var selectedConsignments = new List<Consignment>();

            var observableConsignments = JourneyFlowData.ObservableConsignments;

            if (observableConsignments?.Count > 0)
            {
                for (var i = 0; i < observableConsignments.Count; i++)
                {
                    var observableConsignment = observableConsignments[i];

                    if (observableConsignment.Selected)
                    {
                        observableConsignment.Selected = false;
                        selectedConsignments.Add(observableConsignment.BaseObject);
                    }
                }
            }

            JourneyFlowData.SelectedConsignments = selectedConsignments;

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Stamps departure on the current visit, sends its consignment images, then optionally
        /// sends POD/POC; it always returns true.
        /// </summary>
        public async Task<bool> PerformSiteDeparture(bool skipPodPoc)
        {
            // DateTime.MinValue means arrival was never recorded, so arrival is set to now, just
            // before departure is stamped.
            if (JourneyFlowData.CurrentSiteVisit.Ata == DateTime.MinValue)
            {
                JourneyFlowData.CurrentSiteVisit.Ata = DateTime.UtcNow;
                Logger.LogMessage(LogLevel.Info, $"SiteVisit.Ata set: journeyId={JourneyFlowData.Journey.JourneyId}, journeyDropId={JourneyFlowData.CurrentSiteVisit.JourneyDropId}, ata={JourneyFlowData.CurrentSiteVisit.Ata}");
            }

            // A sequence of 0 means none has been assigned yet. It becomes one more than the last
            // departed visit, for example 3 becomes 4, or 1 when no visit has departed. A sequence
            // that is already set is kept.
            if (JourneyFlowData.CurrentSiteVisit.ActualCallSequence == 0)
            {
                var lastDepartedSiteVisit = JourneyFlowData.Journey.GetLastDepartedSiteVisit;
                JourneyFlowData.CurrentSiteVisit.ActualCallSequence = lastDepartedSiteVisit != null ? lastDepartedSiteVisit.ActualCallSequence + 1 : 1;
            }

            JourneyFlowData.CurrentSiteVisit.Atd = DateTime.UtcNow;
            Logger.LogMessage(LogLevel.Info, $"SiteVisit.Atd set: journeyId={JourneyFlowData.Journey.JourneyId}, journeyDropId={JourneyFlowData.CurrentSiteVisit.JourneyDropId}, atd={JourneyFlowData.CurrentSiteVisit.Atd}");

            // Images are sent, and awaited, before POD/POC is sent.
            await SendConsignmentImagesIfRequired();

            // Passing true skips POD/POC entirely; TriggerSiteDepartureAsync always passes false.
            if (!skipPodPoc)
            {
                var podPocSender = new PodPocSender();
                podPocSender.SendPodPoc(JourneyFlowData.Journey, JourneyFlowData.CurrentSiteVisit);
            }

            return true;
        }

        /// <summary>
        /// Sends each consignment's images one at a time, awaiting each before the next. When the
        /// visit has no consignments, it returns without creating a sender.
        /// </summary>
        private async Task SendConsignmentImagesIfRequired()
        {
            var consignments = JourneyFlowData.CurrentSiteVisit.Consignments;

            if (consignments == null || consignments.Count == 0)
            {
                return;
            }

            var consignmentImagesSender = new ConsignmentImagesSender();

            foreach (var consignment in consignments)
            {
                await consignmentImagesSender.SendConsignmentImages(JourneyFlowData.Journey.JourneyId, JourneyFlowData.CurrentSiteVisit.JourneyDropId, consignment);
            }
        }

        public Task<bool> TriggerSiteClauseAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = eventTriggerArgs.Workflow;
            // The cast throws InvalidCastException if the workflow is not a SiteFlow.
            var siteFlow = (SiteFlow)workflow;

            SendClausedSitePodPocAsync(siteFlow.SiteVisitClauseCodeResult);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Records a clause-coded visit as a no-delivery call and sends POD/POC; it runs
        /// synchronously and returns nothing. Unlike PerformSiteDeparture, it overwrites arrival,
        /// departure and call sequence unconditionally and sends no consignment images.
        /// </summary>
        public void SendClausedSitePodPocAsync(ClauseCodeViewModel.ClauseCodeResultContainer clauseCodeResultContainer)
        {
            // Read before any stamping on the current visit, and used below to derive the call
            // sequence as last departed plus one, or 1.
            var lastDepartedSiteVisit = JourneyFlowData.Journey.GetLastDepartedSiteVisit;

            JourneyFlowData.CurrentSiteVisit.Ata = DateTime.UtcNow;
            JourneyFlowData.CurrentSiteVisit.Atd = DateTime.UtcNow;

            Logger.LogMessage(LogLevel.Info, $"SiteVisit.Ata set: journeyId={JourneyFlowData.Journey.JourneyId}, journeyDropId={JourneyFlowData.CurrentSiteVisit.JourneyDropId}, ata={JourneyFlowData.CurrentSiteVisit.Ata}");
            Logger.LogMessage(LogLevel.Info, $"SiteVisit.Atd set: journeyId={JourneyFlowData.Journey.JourneyId}, journeyDropId={JourneyFlowData.CurrentSiteVisit.JourneyDropId}, atd={JourneyFlowData.CurrentSiteVisit.Atd}");

            JourneyFlowData.CurrentSiteVisit.ActualCallSequence = lastDepartedSiteVisit != null ? lastDepartedSiteVisit.ActualCallSequence + 1 : 1;
            JourneyFlowData.CurrentSiteVisit.DeliveryStatus = DeliveryStatus.NoDelivery;

            // The ?. makes a null container behave like a blank code, and in both cases any
            // existing Clause on the visit is left as it is.
            if (!string.IsNullOrWhiteSpace(clauseCodeResultContainer?.ClauseCode))
            {
                JourneyFlowData.CurrentSiteVisit.Clause = new Clause
                {
                    Code = clauseCodeResultContainer.ClauseCode
                };

                // A sub-code is stored only when a code was stored and the sub-code is also
                // non-blank.
                if (!string.IsNullOrWhiteSpace(clauseCodeResultContainer.SubClauseCode))
                {
                    JourneyFlowData.CurrentSiteVisit.Clause.SubCode = clauseCodeResultContainer.SubClauseCode;
                }
            }

            var podPocSender = new PodPocSender();
            podPocSender.SendPodPoc(JourneyFlowData.Journey, JourneyFlowData.CurrentSiteVisit);
        }

        public async Task<bool> TriggerAreAllConsignmentsCompleteAsync()
        {
            // A null Consignments list compares as not true, so a visit without consignments
            // counts as complete.
            if (JourneyFlowData.CurrentSiteVisit.Consignments?.Any(x => x.Status == ConsignmentStatus.Outstanding) == true)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.OutstandingConsignments);
                return false;
            }

            return true;
        }
        public async Task<bool> TriggerShowSiteLocationAsync(EventTriggerArgs eventTriggerArgs)
        {
            // An EventData of "CurrentJourneyInformationSiteVisit", in any letter case, selects
            // that visit's site. Null or any other string selects the current visit's site, and a
            // non-string EventData makes the cast throw.
            var siteLocation = ((string)eventTriggerArgs.EventData ?? "").Equals("CurrentJourneyInformationSiteVisit", StringComparison.InvariantCultureIgnoreCase) ?
                JourneyFlowData.CurrentJourneyInformationSiteVisit.Site : JourneyFlowData.CurrentSiteVisit.Site;

            var location = new Location
            {
                Latitude = Convert.ToDouble(siteLocation.Latitude),
                Longitude = Convert.ToDouble(siteLocation.Longitude)
            };
            // In Xamarin.Essentials, NavigationMode.None opens the map at the location without
            // starting turn-by-turn directions.
            var options = new MapLaunchOptions
            {
                Name = siteLocation.Name,
                NavigationMode = NavigationMode.None
            };

            await _navigationService.LaunchSatNavApplicationAsync(location, options);

            // Should return task result as false to prevent the workflow continuing.
            return false;
        }

        /// <summary>
        /// Replaces the visit's ImagePaths only when the current step's data source is a
        /// List&lt;string&gt;; otherwise the paths stay as they were, and the workflow continues
        /// either way.
        /// </summary>
        public Task<bool> TriggerConfirmSiteVisitImagesAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = eventTriggerArgs.Workflow;

            if (workflow.CurrentStep.DataSource is not List<string> selectedImages)
            {
                return Task.FromResult(true);
            }

            JourneyFlowData.CurrentSiteVisit.ImagePaths = selectedImages;

            return Task.FromResult(true);
        }

        public bool EvaluationCheckClauseResult(WorkflowArgs workflowArgs)
        {
            // Whitespace-only codes count as present here, although SendClausedSitePodPocAsync
            // only stores a Clause for a non-blank code.
            return !string.IsNullOrEmpty(((SiteFlow)workflowArgs.Workflow).SiteVisitClauseCodeResult?.ClauseCode);
        }

        public bool EvaluationCheckForConsignmentsResult()
        {
            // Any null along the chain gives false, as does an empty list.
            return JourneyFlowData?.CurrentSiteVisit?.Consignments?.Any() ?? false;
        }

        /// <summary>
        /// Reads the SiteFlow's own SiteVisit, not JourneyFlowData.CurrentSiteVisit.
        /// </summary>
        public bool EvaluationCheckIfCurrentSiteVisitIsTheStartDepot(WorkflowArgs workflowArgs)
        {
            return ((SiteFlow)workflowArgs.Workflow).SiteVisit.IsFirstSiteVisit;
        }

        public bool EvaluationCheckIfCurrentSiteVisitIsTheLastSiteVisit(WorkflowArgs workflowArgs)
        {
            return ((SiteFlow)workflowArgs.Workflow).SiteVisit.IsLastSiteVisit;
        }

        public bool EvaluationCheckIfCurrentSiteVisitIsNotFirstOrLast(WorkflowArgs workflowArgs)
        {
            // Used to determine if the current site visit should be prepared.
            var siteVisit = ((SiteFlow)workflowArgs.Workflow).SiteVisit;
            return !siteVisit.IsFirstSiteVisit && !siteVisit.IsLastSiteVisit;
        }

        /// <summary>
        /// Method to ascertain whether the journey has been paused or not
        /// </summary>
        /// <returns></returns>
        public bool EvaluationCheckIfJourneyPaused()
        {
            // Returns false when JourneyFlowData is null.
            return JourneyFlowData?.Journey.Paused ?? false;
        }

        /// <summary>
        /// Reads the capture-signature setting for the active host system. A missing or blank value
        /// gives Never, a value that Enum.TryParse accepts gives that member, and any other value
        /// throws ConfigEnumParseException. TryParse is case-sensitive here and also accepts
        /// numeric strings.
        /// </summary>
        private SignatureCapture? GetSiteVisitDepartureCaptureSignatureConfiguration()
        {
            var activeSystemId = HostSystemProvider.ActiveSystemId;
            var configValue = PreferencesWrapper.Get<string>("SiteVisit.Departure.CaptureSignature", null, activeSystemId);
            if (!string.IsNullOrWhiteSpace(configValue))
            {
                if (Enum.TryParse(configValue, out SignatureCapture result))
                {
                    return result;
                }

                throw new ConfigEnumParseException("SiteVisit.Departure.CaptureSignature", configValue, typeof(SignatureCapture));
            }

            return SignatureCapture.Never;
        }

        public bool EvaluationCheckIfDepartureSignatureRequired()
        {
            // The visit's own setting wins; the configured value is consulted only when the
            // visit's setting is null.
            var visitCaptureSignature = JourneyFlowData.CurrentSiteVisit.SignatureCapture ??
                                        GetSiteVisitDepartureCaptureSignatureConfiguration();

            if (visitCaptureSignature != null)
            {
                switch (visitCaptureSignature)
                {
                    case SignatureCapture.Never:
                        return false;

                    case SignatureCapture.Always:
                        return true;

                    // Sums accepted quantity over every detail of every consignment. For example,
                    // totals of 0 and 2 give 2 > 0, so a signature is required. A null
                    // Consignments list gives a null sum, which compares as false.
                    case SignatureCapture.IfAnyQtyAccepted:
                        return JourneyFlowData.CurrentSiteVisit.Consignments?.Sum(consignment => 
                            consignment.Details.Sum(detail => 
                                detail.GetAcceptedQty)) > 0;

                    // Same as above but sums ActualQty. Any enum member not listed here falls
                    // through to false.
                    case SignatureCapture.IfHasActual:
                        return JourneyFlowData.CurrentSiteVisit.Consignments?.Sum(consignment => 
                            consignment.Details.Sum(detail => 
                                detail.ActualQty)) > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the device is inside the first site's geofences and caches the answer in
        /// AtFirstSiteCheckResult for EvaluationCheckIfCurrentLocationKnown. The cache is reset to
        /// Unknown first, so a site without geofences, a null location, or an exception raised
        /// before the result is set all leave it Unknown and return false.
        /// </summary>
        public async Task<bool> EvaluationCheckIfCurrentLocationIsAtFirstSite(WorkflowArgs workflowArgs)
        {
            var siteFlow = (SiteFlow)workflowArgs.Workflow;
            var siteVisit = siteFlow.SiteVisit;

            var hasGeofences = siteVisit.Site.Geofences?.Any() ?? false;

            // Clear any cached result
            JourneyFlowData.AtFirstSiteCheckResult = SiteLocation.Unknown;

            // Can't evaluate if we don't have any geofences for the 1st site
            if (!hasGeofences)
            {
                Logger.LogMessage(LogLevel.Info, $"EvaluationCheckIfCurrentLocationIsAtFirstSite site {siteVisit.Site.Id} has no geofences");
                return false;
            }

            try
            {
                var eventId = Logger.StartTimedEvent();

                // Requests high accuracy with a five-second timeout; the token is created
                // uncancelled and is never cancelled.
                var location = await IoC.ServiceLocator.Resolve<IGeolocationWrapper>().GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.High, TimeSpan.FromSeconds(5)), new System.Threading.CancellationToken(false));
                
                if (location != null)
                {
                    // Convert to Tracking library types
                    var geofenceParmsList = new GeofenceMapper().Map(siteVisit.Site.Geofences);
                    var locationUpdate = new LocationMapper().Map(location);

                    var isLocationDefinitelyWithin = new LocationHelper().IsLocationDefinitelyWithin(locationUpdate, geofenceParmsList);

                    // AtFirstSite only when the helper reports the location definitely within the
                    // mapped geofences; every other answer is recorded as NotAtFirstSite.
                    JourneyFlowData.AtFirstSiteCheckResult = isLocationDefinitelyWithin ? SiteLocation.AtFirstSite : SiteLocation.NotAtFirstSite;

                    Logger.LogMessage(LogLevel.Info,$"{nameof(EvaluationCheckIfCurrentLocationIsAtFirstSite)} GetLocationAsync latitude={location.Latitude} longitude={location.Longitude} accuracy={location.Accuracy} timestamp={location.Timestamp} withinGeofence={JourneyFlowData.AtFirstSiteCheckResult == SiteLocation.AtFirstSite}");
                }

                // The timed event is completed only on the non-exception path.
                Logger.CompleteTimedEvent(eventId, "Processing", new Dictionary<string, object> { { "Method", "SiteVisitLogic.EvaluationCheckIfCurrentLocationIsAtFirstSite" } });
            }
            catch (Exception e)
            {
                Logger.LogException(LogLevel.Error, e);
                return false;
            }

            return JourneyFlowData.AtFirstSiteCheckResult == SiteLocation.AtFirstSite;
        }

        public bool EvaluationCheckIfCurrentLocationKnown()
        {
            // True after any completed location check, whether or not the device was at the site.
            return JourneyFlowData.AtFirstSiteCheckResult != SiteLocation.Unknown;
        }

        public bool EvaluationCheckIfCurrentSiteVisitHasNotes()
        {
            return JourneyFlowData.CurrentSiteVisit.HasNotes;
        }

        public bool EvaluationCheckIfNextSiteVisitHasNotes(WorkflowArgs workflowArgs)
        {
            // For the last visit, this returns false without consulting NextSiteVisit; a null
            // NextSiteVisit also gives false.
            if (EvaluationCheckIfCurrentSiteVisitIsTheLastSiteVisit(workflowArgs))
            {
                return false;
            }

            return JourneyFlowData.NextSiteVisit?.HasNotes ?? false;
        }

        public bool EvaluationCheckIfCurrentSiteVisitHasConsignments()
        {
            return JourneyFlowData.CurrentSiteVisit.HasConsignments;
        }

        /// <summary>
        /// The trailer needs secure doors, and this is not the last visit. At the first visit, the
        /// trailer must also have no seals yet. For example, at the first visit with secure doors
        /// and existing seals it returns false, and with no seals it returns true.
        /// </summary>
        public bool EvaluationCheckIfTrailerSealCaptureShouldBeShown()
        {
            var trailerResource = JourneyFlowData.Journey.TrailerResource;
            if (trailerResource == null)
            {
                return false;
            }

            var isFirstSiteVisit = JourneyFlowData.CurrentSiteVisit.IsFirstSiteVisit;
            var isLastSiteVisit = JourneyFlowData.CurrentSiteVisit.IsLastSiteVisit;
            // Only show the trailer seal capture if:
            // 1. The trailer has secure doors
            // AND
            // 2. Not the start site, unless the trailer has no seals yet
            // AND
            // 3. Not the end depot

            return trailerResource.HasSecureDoors && (!isFirstSiteVisit || !trailerResource.HasTrailerSeals) && !isLastSiteVisit;
        }

        public bool EvaluationCheckIfTrailerSealCaptureIsAllowedAtEndDepot()
        {
            var trailerResource = JourneyFlowData.Journey.TrailerResource;
            if (trailerResource == null)
            {
                return false;
            }
            // A null trailer resource has already returned false above.
            var isLastSiteVisit = JourneyFlowData.CurrentSiteVisit.IsLastSiteVisit;

            //To show the seal capture page at end depot, the trailer needs secure doors.
            return trailerResource.HasSecureDoors && isLastSiteVisit;
        }

        public Task<bool> TriggerResetTrailerSealsForEntryAsync(EventTriggerArgs eventTriggerArgs)
        {
            // Reused trailer resource has default trailer seals
            // Ensure these aren't used by resetting them

            JourneyFlowData.Journey.TrailerResource.TrailerSeal1 = string.Empty;
            JourneyFlowData.Journey.TrailerResource.TrailerSeal2 = string.Empty;
            JourneyFlowData.Journey.TrailerResource.TrailerSeal3 = string.Empty;

            // Also clears any earlier seal signature, so it cannot be sent with the new seals.
            JourneyFlowData.TrailerSealSignatureResult.Clear();

            return Task.FromResult(true);
        }
        
        /// <summary>
        /// Checks the trimmed values without writing them back. At least one seal must be
        /// non-empty, and each entered seal must be 4 to 8 characters after trimming. For example,
        /// " 12345 " passes with 5, "123" fails, and "123456789" fails. A whitespace-only seal
        /// counts as not entered.
        /// </summary>
        public async Task<bool> TriggerValidateTrailerSealsAsync(EventTriggerArgs eventTriggerArgs)
        {
            var seal1 = JourneyFlowData.Journey.TrailerResource.TrailerSeal1?.Trim() ?? string.Empty;
            var seal2 = JourneyFlowData.Journey.TrailerResource.TrailerSeal2?.Trim() ?? string.Empty;
            var seal3 = JourneyFlowData.Journey.TrailerResource.TrailerSeal3?.Trim() ?? string.Empty;

            // At least one seal is required, and each entered seal must be 4-8 characters long
            if (string.IsNullOrWhiteSpace(seal1) && string.IsNullOrWhiteSpace(seal2) && string.IsNullOrWhiteSpace(seal3))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.SealRequiredValidationError);
                return false;
            }

            if ((!string.IsNullOrWhiteSpace(seal1) && (seal1.Length < 4 || seal1.Length > 8)) ||
                (!string.IsNullOrWhiteSpace(seal2) && (seal2.Length < 4 || seal2.Length > 8)) ||
                (!string.IsNullOrWhiteSpace(seal3) && (seal3.Length < 4 || seal3.Length > 8)))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidSealLength);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the trimmed seals, with an empty seal sent as null, along with the journey, the
        /// drop, the printed name and a Base64 signature image.
        /// </summary>
        public async Task<bool> TriggerSendTrailerSealsAsync(EventTriggerArgs eventTriggerArgs)
        {
            var seal1 = JourneyFlowData.Journey.TrailerResource.TrailerSeal1?.Trim() ?? string.Empty;
            var seal2 = JourneyFlowData.Journey.TrailerResource.TrailerSeal2?.Trim() ?? string.Empty;
            var seal3 = JourneyFlowData.Journey.TrailerResource.TrailerSeal3?.Trim() ?? string.Empty;

            // Apply the seals and send to the server
            await _tmcClient.InsertTrailerSealsAsync(
                JourneyFlowData.Journey.TrailerResource.Id,
                JourneyFlowData.Journey.JourneyId,
                _dateTimeProvider.GetCurrentDateTimeOffsetUtc().UtcDateTime,
                new TMCRWSRequestMeta.Core.ResponseObjects.TrailerSeals
                {
                    TrailerSeal1 = seal1.Length > 0 ? seal1 : null,
                    TrailerSeal2 = seal2.Length > 0 ? seal2 : null,
                    TrailerSeal3 = seal3.Length > 0 ? seal3 : null,
                },
                JourneyFlowData.CurrentSiteVisit.JourneyDropId,
                JourneyFlowData.TrailerSealSignatureResult.PrintedName,
                Convert.ToBase64String(JourneyFlowData.TrailerSealSignatureResult.SignatureImage));
            
            // Runs only if the upload call did not throw, so a failed send keeps the signature in
            // place for a retry.
            JourneyFlowData.TrailerSealSignatureResult.Clear();

            return true;
        }

        public bool EvaluationCheckIfTrailerSealCheckShouldBeShown()
        {
            // Only show the check if the trailer resource has secure doors and trailerseal capability.
            // Otherwise, if not configured, the page can't be shown due to the inability to validate seals and manually enter if necessary.
            var trailerResource = JourneyFlowData?.Journey?.TrailerResource;

            // Null-safe along the whole chain, so a missing journey or trailer gives false.
            return trailerResource != null && trailerResource.HasSecureDoors && trailerResource.HasTrailerSeals;
        }

        public async Task<bool> TriggerSendTrailerSealsCheckPassAsync(EventTriggerArgs eventTriggerArgs)
        {
            // Two drop ids are sent: the current visit's, and the one SiteVisitHelper picks for
            // where the seals were captured.
            var dropIdForSeals = SiteVisitHelper.GetJourneyDropIdForCapturedSeals(JourneyFlowData.Journey, JourneyFlowData.CurrentSiteVisit);

            await _tmcClient.InsertTrailerSealsClauseAsync(
                JourneyFlowData.Journey.TrailerResource.Id,
                JourneyFlowData.Journey.JourneyId,
                _dateTimeProvider.GetCurrentDateTimeOffsetUtc().UtcDateTime,
                null, // No clause = good
                JourneyFlowData.CurrentSiteVisit.JourneyDropId,
                dropIdForSeals,
                JourneyFlowData.TrailerSealSignatureResult.PrintedName,
                Convert.ToBase64String(JourneyFlowData.TrailerSealSignatureResult.SignatureImage));

            JourneyFlowData.TrailerSealSignatureResult.Clear();

            return true;
        }

        /// <summary>
        /// Builds the clause from TrailerSealClauseCodeResult, which
        /// OnTrailerSealCheckFailClauseSelectionStarting resets before each selection begins.
        /// </summary>
        public async Task<bool> TriggerSendTrailerSealsCheckFailAsync(EventTriggerArgs eventTriggerArgs)
        {
            var dropIdForSeals = SiteVisitHelper.GetJourneyDropIdForCapturedSeals(JourneyFlowData.Journey, JourneyFlowData.CurrentSiteVisit);

            var clause = new TMCRWSRequestMeta.Core.RequestObjects.Clause
            {
                Code = JourneyFlowData.TrailerSealClauseCodeResult.ClauseCode,
                SubCode = JourneyFlowData.TrailerSealClauseCodeResult.SubClauseCode
            };

            await _tmcClient.InsertTrailerSealsClauseAsync(
                JourneyFlowData.Journey.TrailerResource.Id,
                JourneyFlowData.Journey.JourneyId,
                _dateTimeProvider.GetCurrentDateTimeOffsetUtc().UtcDateTime,
                clause,
                JourneyFlowData.CurrentSiteVisit.JourneyDropId,
                dropIdForSeals,
                JourneyFlowData.TrailerSealSignatureResult.PrintedName,
                Convert.ToBase64String(JourneyFlowData.TrailerSealSignatureResult.SignatureImage)
            );

            // As with the pass path, the signature is cleared only after the upload call completes
            // without throwing.
            JourneyFlowData.TrailerSealSignatureResult.Clear();

            return true;
        }

        public void OnTrailerSealCheckFailClauseSelectionStarting()
        {
            // Resetting here means a clause from an earlier check cannot carry into this
            // selection.
            JourneyFlowData.TrailerSealClauseCodeResult.Reset();
        }

        public bool EvaluationCheckIfTake5PromptShouldBeShown()
        {
            // True when the task helper finds a task named exactly "Take 5".
            return _taskHelper.GetTaskFromName("Take 5") != null;
        }
    }
}
