/*
 * Runs the driver's journey workflow and the trigger actions its steps call. When the journey flow
 * starts, it binds each step's data and adds one child site flow for each outstanding site visit.
 * The trigger methods send activate, resume, pause, reset and complete requests. They also start
 * and stop geofence arrival and departure monitoring and pick up, swap or drop trailers. All of
 * them share the `JourneyFlowData` taken from the user session at construction.
 * `HandleJourneyUpdate` rebuilds the site step group on the main thread when the journey changes.
 * During journey acceptance, the driver card and step-completion handlers are attached and later
 * detached in matching pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.State;
using Elnobex.SmartFlow.VehiclePlatform;
using Elnobex.SmartFlow.Workflows;
using Xamarin.Essentials;
using Xamarin.Forms;
using Permissions = Xamarin.Essentials.Permissions;
using Device = Xamarin.Forms.Device;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace Elnobex.SmartFlow.BusinessLogic
{
    /// <summary>
    /// Holds per-journey state for the workflow and reads and writes the shared session
    /// (`App.TmcUserSession`) directly.
    /// </summary>
    public class JourneyLogic : BaseLogic
    {
        private readonly IFileHandler _fileHandler;
        private readonly IStatusCodeHelper _statusCodeHelper;
        private readonly IVehiclePlatformController _vehiclePlatformController;
        private readonly IVehiclePlatformConnectionHelper _vehiclePlatformConnectionHelper;
        private readonly ITrailerManagementSender _trailerManagementSender;
        /// <summary>
        /// The acceptance step whose `Completed` event is currently subscribed. It is kept so the
        /// handler can be removed on cancel, on step completion or on card removal.
        /// </summary>
        private Step _journeyAcceptanceStep;
        /// <summary>
        /// Read once in the constructor, so a later change to the preference has no effect on this
        /// instance.
        /// </summary>
        private readonly bool _trackingPollingEnabled;

        /// <summary>
        /// The same object the session held at construction; every trigger reads and writes the
        /// current site visit through it.
        /// </summary>
        public JourneyFlowData JourneyFlowData { get; set; }

        public JourneyLogic(IFileHandler fileHandler, IStatusCodeHelper statusCodeHelper, BaseLogicParameters parameters, IVehiclePlatformController vehiclePlatformController, IVehiclePlatformConnectionHelper vehiclePlatformConnectionHelper, ITrailerManagementSender trailerManagementSender) : base(parameters)
        {
            _fileHandler = fileHandler;
            _statusCodeHelper = statusCodeHelper;
            _vehiclePlatformController = vehiclePlatformController;
            _vehiclePlatformConnectionHelper = vehiclePlatformConnectionHelper;
            _trailerManagementSender = trailerManagementSender;
            // Captured by reference once. If the session's flow data is later replaced or set to
            // null, this instance keeps the old object.
            JourneyFlowData = App.TmcUserSession.JourneyFlowData;

            var systemId = HostSystemProvider.ActiveSystemId;
            // Defaults to false when the preference is not set for the active system.
            _trackingPollingEnabled = PreferencesWrapper.Get("Tracking.PollingEnabled", false, systemId);
        }

        /// <summary>
        /// Makes the journey's next site visit the current one before a site flow runs.
        /// </summary>
        public void OnSiteFlowStarting()
        {
            SetNextSiteVisit();
        }

        public void OnJourneyFlowStarting(WorkflowArgs workflowArgs)
        {
            // The cast assumes a `StandardJourneyFlow`; any other workflow type throws here.
            var journeyFlow = (StandardJourneyFlow)workflowArgs.Workflow;
            foreach (var step in journeyFlow.Steps)
            {
                // Only the site list step gets the journey itself, both in its config and as its
                // data source. Every other step shares the flow data object.
                if (step.ViewModelType == typeof(ViewModels.SiteListViewModel))
                {
                    ((ViewModels.SiteListViewModel.SiteListPageConfig)step.Config).Journey = journeyFlow.CurrentJourney;
                    step.DataSource = journeyFlow.CurrentJourney;
                }
                else
                {
                    step.DataSource = journeyFlow.JourneyFlowData;
                }
            }

            // The cast expects a `StepGroupStep`. If no step has this id, no site flows are added.
            var siteStepGroup = (StepGroupStep)journeyFlow.Steps.FirstOrDefault(x => x.Id == "SiteGroupStep");
            if (siteStepGroup != null)
            {
                var workflowBuilder = new WorkflowBuilder();
                // One child site flow is added per site visit still to do, in journey order, so the
                // step order follows the visit order; visits done before a pause get none.
                foreach (var siteVisit in journeyFlow.CurrentJourney.SiteVisits.Where(x => !x.PreviouslyComplete))
                {
                    var siteFlow = workflowBuilder.CreateStandardSiteFlow(journeyFlow, siteVisit);

                    // Each child step gets a single "Default" result and no Id, unlike steps built
                    // later by `BuildChildFlowStep`.
                    siteStepGroup.AddStep(new ChildFlowStep
                    {
                        ChildWorkflow = siteFlow,
                        Results = new Dictionary<string, Mobile.Workflow.StepResults.StepResult> { { "Default", new Mobile.Workflow.StepResults.StepResult() } }
                    });
                }
            }
        }

        public void OnJourneyFlowCompleted(WorkflowArgs workflowArgs)
        {
            // Completion only removes the update task and clears the session's flow data. Tracking
            // and the driver card handlers are left as they are.
            var journeyFlow = (JourneyFlow)workflowArgs.Workflow;
            // Remove Journey update task
            RemoveJourneyUpdateTask(journeyFlow);

            // Only the session reference is cleared; this instance's `JourneyFlowData` still
            // points at the old object.
            App.TmcUserSession.JourneyFlowData = null;
        }

        public void OnJourneyFlowCancelled(WorkflowArgs workflowArgs)
        {
            var journeyFlow = (JourneyFlow)workflowArgs.Workflow;

            // On cancel, tracking is stopped and both acceptance-time handlers are detached before
            // the update task is removed.
            StopTrackingIfRequired();

            _vehiclePlatformController.DriverCardChanged -= OnDriverCardChanged;
            if (_journeyAcceptanceStep != null)
            {
                _journeyAcceptanceStep.Completed -= OnJourneyAcceptanceStepComplete;
            }

            // Remove Journey update task
            RemoveJourneyUpdateTask(journeyFlow);
        }

        /// <summary>
        /// Does nothing when journey polling is disabled for this flow; otherwise removes the task
        /// by its fixed name.
        /// </summary>
        private void RemoveJourneyUpdateTask(JourneyFlow journeyFlow)
        {
            if (!journeyFlow.JourneyPollingEnabled)
            {
                return;
            }

            App.BackgroundProcessingCoordinator.Processor.RemoveTask("JourneyUpdateTask");
        }

        /// <summary>
        /// Returns true after pushing the permission rationale flow, even though the journey is
        /// then neither activated nor resumed. Otherwise it returns the result of resuming a paused
        /// journey or activating it.
        /// </summary>
        public async Task<bool> TriggerAcceptJourneyLogonDisclaimerAsync()
        {
            var permissionsWrapper = IoC.ServiceLocator.Resolve<IPermissionsWrapper>();

            // Ask for background location permission if it has been asked before or on iOS
            if (App.HasAskedForBackgroundLocationPermission || DeviceInfo.Platform == DevicePlatform.iOS)
            {
                await permissionsWrapper.RequestBackgroundLocationPermissionAsync();
            }

            // If background location is still required after any request, the rationale flow is
            // shown and the method stops here.
            if (await permissionsWrapper.IsBackgroundLocationPermissionRequiredAsync())
            {
                var permissionRationaleFlow = WorkflowReader.ReadWorkflow("PermissionRationaleFlow", HostSystemProvider.ActiveSystemId, Assembly.GetAssembly(GetType()), WorkflowHelper.DefaultWorkflowDeserializerSettings);
                App.PushWorkflow(permissionRationaleFlow, true);

                return true;
            }

            // With a vehicle platform in use, a missing "always" location permission is requested
            // again. The outcome is not checked and the method carries on regardless.
            var isVehiclePlatformEnabled = (_vehiclePlatformController.VehiclePlatformType != VehiclePlatformType.None);
            if (isVehiclePlatformEnabled && await permissionsWrapper.CheckStatusAsync<Permissions.LocationAlways>() != PermissionStatus.Granted)
            {
                await permissionsWrapper.RequestBackgroundLocationPermissionAsync(); 
            }

            // A paused journey is resumed rather than activated a second time.
            if (JourneyFlowData.Journey.Paused)
            {
                return await TriggerResumeJourneyAsync();
            }

            return await TriggerActivateJourneyAsync();
        }

        /// <summary>
        /// Always returns false after asking the app to cancel the current workflow.
        /// </summary>
        public async Task<bool> TriggerCancelJourneyFlowAsync()
        {
            App.CancelWorkflow();
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Returns false when activation was not sent, meaning the user gave up retrying. Tracking
        /// starts only when the polling preference is on, and then the next site visit becomes
        /// current.
        /// </summary>
        public async Task<bool> TriggerActivateJourneyAsync()
        {
            if (!await SendActivateJourneyAsync())
            {
                return false;
            }

            if (_trackingPollingEnabled)
            {
                StartTracking();
            }

            JourneyFlowData.CurrentSiteVisit = JourneyFlowData.Journey.GetNextSiteVisit;

            return true;
        }

        /// <summary>
        /// Repeats the activate request until it succeeds or the user declines to retry. Every
        /// failure is logged and turned into an alert message. For example, a timeout followed by
        /// Retry and then a success gives true after two sends.
        /// </summary>
        private async Task<bool> SendActivateJourneyAsync()
        {
            ActivateJourneySender sender = new ActivateJourneySender();

            bool retry;

            do
            {
                string alertMessage;

                try
                {
                    await sender.SendActivateJourney(JourneyFlowData.Journey);
                    return true;
                }
                catch(UnsuccessfulResponseException ex)
                {
                    Logger.LogException(LogLevel.Error, ex);

                    // The message comes from the server error code, but a 401 status replaces it
                    // with the unauthorized text.
                    alertMessage = _statusCodeHelper.GetErrorMessage(ex.ErrorCode);
                    if (ex.HttpStatusCode == HttpStatusCode.Unauthorized)
                    {
                        alertMessage = Strings.Unauthorized;
                    }
                }
                catch (TaskCanceledException ex)
                {
                    // A cancelled task, such as a timed-out request, is reported the same way as
                    // having no connection.
                    Logger.LogException(LogLevel.Error, ex);

                    alertMessage = Strings.ConnectionError;
                }
                catch (NoConnectionException ex)
                {
                    Logger.LogException(LogLevel.Error, ex);

                    alertMessage = Strings.ConnectionError;
                }
                catch(Exception ex)
                {
                    // Any other exception gets a generic message but still allows a retry.
                    Logger.LogException(LogLevel.Error, ex);

                    alertMessage = Strings.UnexpectedError;
                }

                // The alert's result decides the loop; when it is false the method falls through
                // and returns false.
                retry = await AlertService.DisplayAlert(string.Empty, alertMessage, Strings.Retry, Strings.OK);
            } while (retry);

            return false;
        }

        /// <summary>
        /// `GetNextSiteVisit` is a property of the journey; its value becomes the current visit.
        /// </summary>
        public void SetNextSiteVisit()
        {
            JourneyFlowData.CurrentSiteVisit = JourneyFlowData.Journey.GetNextSiteVisit;
        }

        /// <summary>
        /// Sends a destination change for the current visit and returns true whatever the send
        /// does.
        /// </summary>
        public Task<bool> TriggerSiteDestinationChangeForCurrentSiteVisitAsync()
        {
            var sender = new SiteDestinationChangeSender();
            sender.SendSiteDestinationChange(JourneyFlowData.Journey, JourneyFlowData.CurrentSiteVisit);

            return Task.FromResult(true);
        }

        /// <summary>
        /// When the journey has no next visit, the current visit is kept and nothing is sent. The
        /// method returns true in both cases.
        /// </summary>
        public Task<bool> TriggerSiteDestinationChangeForNextSiteVisitAsync()
        {
            var nextSiteVisit = JourneyFlowData.Journey.GetNextSiteVisit;

            if (nextSiteVisit != null)
            {
                JourneyFlowData.CurrentSiteVisit = nextSiteVisit;

                var sender = new SiteDestinationChangeSender();
                sender.SendSiteDestinationChange(JourneyFlowData.Journey, JourneyFlowData.CurrentSiteVisit);
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// The event data must be the id of the step to complete once arrival at the current
        /// visit's geofences is detected. `CurrentSiteVisit` must therefore be set before this
        /// runs.
        /// </summary>
        public Task<bool> TriggerStartMonitoringForAutoSiteArrivalAsync(EventTriggerArgs eventTriggerArgs)
        {
            var nextStepId = (string)eventTriggerArgs.EventData;
            var step = eventTriggerArgs.Workflow.FindStepById(nextStepId);
            TrackingController.StartMonitoringForArrival(JourneyFlowData.CurrentSiteVisit.Site.Geofences, async x => await DisableTrackingAndContinueAsync(step));

            return Task.FromResult(true);
        }

        public Task<bool> TriggerStopAutoSiteArrivalAsync()
        {
            StopMonitoringForAutoSiteArrival();

            return Task.FromResult(true);
        }

        /// <summary>
        /// Public so the same stop can be called outside the trigger path.
        /// </summary>
        public void StopMonitoringForAutoSiteArrival()
        {
            TrackingController.StopMonitoringForArrival();
        }

        /// <summary>
        /// Works like arrival monitoring, but completes the given step when the vehicle leaves the
        /// current site's geofences.
        /// </summary>
        public Task<bool> TriggerStartAutoSiteDepartureAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteGroupSiteStepId = (string)eventTriggerArgs.EventData;
            var step = eventTriggerArgs.Workflow.FindStepById(siteGroupSiteStepId);
            TrackingController.StartMonitoringForDeparture(JourneyFlowData.CurrentSiteVisit.Site.Geofences, async x => await DisableTrackingAndContinueAsync(step));

            return Task.FromResult(true);
        }

        /// <summary>
        /// Marks geofence tracking disabled in the session before completing the step with a true
        /// result. `ConfigureAwait(false)` keeps the continuation off the captured context.
        /// </summary>
        private async Task DisableTrackingAndContinueAsync(Step step)
        {
            App.TmcUserSession.GeofenceTrackingStatus = GeofenceTrackingStatus.Disabled;
            await step.CompleteStep(true).ConfigureAwait(false);
        }

        public Task<bool> TriggerStopAutoSiteDepartureAsync()
        {
            TrackingController.StopMonitoringForDeparture();

            return Task.FromResult(true);
        }

        /// <summary>
        /// Always makes the last site visit current, whichever visit was current before; `Last()`
        /// throws if the journey has no visits. The departure time is stamped only while it still
        /// holds `DateTime.MinValue`, so an existing time is kept.
        /// </summary>
        public Task<bool> TriggerCompleteJourneyAsync()
        {
            var sender = new CompleteJourneySender();
            JourneyFlowData.CurrentSiteVisit = JourneyFlowData.Journey.SiteVisits.Last();

            if (JourneyFlowData.CurrentSiteVisit.Atd == DateTime.MinValue)
            {
                JourneyFlowData.CurrentSiteVisit.Atd = DateTime.UtcNow;

                Logger.LogMessage(LogLevel.Debug, $"SiteVisit.Atd set: journeyId={JourneyFlowData.Journey.JourneyId}, journeyDropId={JourneyFlowData.CurrentSiteVisit.JourneyDropId}, atd={JourneyFlowData.CurrentSiteVisit.Atd}");
            }

            sender.SendCompleteJourney(JourneyFlowData.Journey, JourneyFlowData.CurrentSiteVisit);
            // Tracking is stopped after the completion send is issued.
            StopTrackingIfRequired();

            return Task.FromResult(true);
        }

        /// <summary>
        /// Deletes image files in two passes, first those on site visits and then those on
        /// consignments. Returns true regardless of the outcome.
        /// </summary>
        public Task<bool> TriggerDeleteJourneyImagesAsync()
        {
            var siteVisits = JourneyFlowData.Journey.SiteVisits;

            // Flattens visit-level paths, skipping visits whose list is null or empty.
            IEnumerable<string> collectionImagePaths = siteVisits
                .Where(x => x.ImagePaths != null && x.ImagePaths.Count > 0)
                .SelectMany(siteVisit => siteVisit.ImagePaths, (siteVisit, imagePath) => imagePath);
            DeleteImages(collectionImagePaths);

            // Skips visits with null consignments, then consignments whose path list is null or
            // empty. The tuples only carry values through to the final projection of paths.
            IEnumerable<string> consignmentImagePaths = siteVisits
                .Where(x => x.Consignments != null)
                .Select(siteVisit => (siteVisit, consignments: siteVisit.Consignments
                    .Where(x => x.ImagePaths != null && x.ImagePaths.Count > 0)))
                .SelectMany(x => x.consignments, (x, consignment) => (x.siteVisit, x.consignments, consignment))
                .SelectMany(x => x.consignment.ImagePaths, (x, imagePath) => imagePath);
            DeleteImages(consignmentImagePaths);

            return Task.FromResult(true);
        }

        /// <summary>
        /// The lazy queries are evaluated here, and each path is passed in turn to the file
        /// handler.
        /// </summary>
        private void DeleteImages(IEnumerable<string> imagePaths)
        {
            foreach (var imagePath in imagePaths)
            {
                _fileHandler.DeleteFile(imagePath);
            }
        }

        /// <summary>
        /// The workflow is cancelled only after a successful reset. On false the workflow stays
        /// where it is.
        /// </summary>
        public async Task<bool> TriggerResetJourneyAsync()
        {
            var sender = new ResetJourneySender();
            if (await sender.ResetJourneyAsync(JourneyFlowData.Journey))
            {
                App.CancelWorkflow();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tracking stops before the reset is sent, whatever the reset's result. Unlike
        /// `TriggerResetJourneyAsync`, this does not cancel the workflow.
        /// </summary>
        public async Task<bool> TriggerStopTrackingAndResetJourneyAsync()
        {
            StopTrackingIfRequired();

            var sender = new ResetJourneySender();
            return await sender.ResetJourneyAsync(JourneyFlowData.Journey);
        }

        /// <summary>
        /// Declining the confirmation returns false without sending anything. The workflow is
        /// cancelled only when the suspend request succeeds.
        /// </summary>
        public async Task<bool> TriggerPauseJourneyAsync()
        {
            if (await IoC.ServiceLocator.Resolve<IAlertService>().DisplayAlert(Strings.TitleConfirmJourneyPause, Strings.MessageConfirmJourneyPause, Strings.Confirm, Strings.Cancel))
            {
                var sender = new SuspendJourneySender();
                if (await sender.SuspendJourneyAsync(JourneyFlowData.Journey.JourneyId, true, true))
                {
                    App.CancelWorkflow();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the same suspend request as a pause, with the same arguments; only the
        /// confirmation wording differs.
        /// </summary>
        public async Task<bool> TriggerSwapDriverAsync()
        {
            if (await IoC.ServiceLocator.Resolve<IAlertService>().DisplayAlert(Strings.ConfirmDriverSwapTitle, Strings.ConfirmDriverSwapText, Strings.Confirm, Strings.Cancel))
            {
                var sender = new SuspendJourneySender();
                if (await sender.SuspendJourneyAsync(JourneyFlowData.Journey.JourneyId, true, true))
                {
                    App.CancelWorkflow();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// `IsActive` is set only after the server accepts the resume. After that it follows the
        /// same tracking and current-visit steps as activation.
        /// </summary>
        public async Task<bool> TriggerResumeJourneyAsync()
        {
            var sender = new ResumeJourneySender();
            if (!await sender.ResumeJourneyAsync(JourneyFlowData.Journey))
            {
                return false;
            }

            JourneyFlowData.Journey.IsActive = true;

            if (_trackingPollingEnabled)
            {
                StartTracking();
            }

            JourneyFlowData.CurrentSiteVisit = JourneyFlowData.Journey.GetNextSiteVisit;
            return true;
        }

        /// <summary>
        /// Resolves the tracking controller from the container on each call rather than using the
        /// `TrackingController` member.
        /// </summary>
        private void StartTracking()
        {
            var trackingController = IoC.ServiceLocator.Resolve<ITrackingController>();
            trackingController.StartTracking();
        }

        /// <summary>
        /// Checks the driver card only when the configured logon type is driver card and the
        /// session logged on with one. A missing card triggers the removal path. Otherwise the
        /// handlers are re-attached for the current step. It always starts platform state handling
        /// and returns true, even after the removal path.
        /// </summary>
        public async Task<bool> TriggerOnStartingJourneyAcceptanceAsync(WorkflowArgs workflowArgs)
        {
            var systemId = HostSystemProvider.ActiveSystemId;
            // Defaults to driver PIN. The value is lower-cased before it is compared with
            // `LogonType.DriverCard`.
            var logonType = PreferencesWrapper.Get("Workflow.Logon.Type", LogonType.DriverPin, systemId);
            // DriverCard check every step of journey acceptance 
            if (logonType.ToLowerInvariant().Equals(LogonType.DriverCard)
                && App.TmcUserSession.LoggedOnViaDriverCard)
            {
                if (!IsDriverCardInserted(App.TmcUserSession.Username))
                {
                    await OnDriverCardRemovedAsync();
                }
                else
                {
                    // Removing before adding keeps the handler attached once, even though this
                    // runs for every acceptance step.
                    _vehiclePlatformController.DriverCardChanged -= OnDriverCardChanged;
                    _vehiclePlatformController.DriverCardChanged += OnDriverCardChanged;
                    // The previous step's handler is detached before the current step replaces it.
                    if (_journeyAcceptanceStep != null)
                    {
                        _journeyAcceptanceStep.Completed -= OnJourneyAcceptanceStepComplete;
                    }
                    _journeyAcceptanceStep = workflowArgs.Workflow.CurrentStep;
                    _journeyAcceptanceStep.Completed += OnJourneyAcceptanceStepComplete;
                }
            }
            await TriggerStartPlatformStateChangedEventHandlingAsync();
            return true;
        }

        /// <summary>
        /// Shows the alert on the main thread, then stops tracking, resets the journey and returns
        /// to the start. The reset result is ignored, and the handlers are detached last.
        /// </summary>
        private async Task OnDriverCardRemovedAsync()
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await AlertService.DisplayOKAlert(Strings.DriverCardRemoved, Strings.DriverCardRemovedJourneyAcceptance);
            });
            await TriggerStopTrackingAndResetJourneyAsync();
            App.EndJourneyAndReturnToStartOnMainThread();
            if (_journeyAcceptanceStep != null)
            {
                _journeyAcceptanceStep.Completed -= OnJourneyAcceptanceStepComplete;
            }
            _vehiclePlatformController.DriverCardChanged -= OnDriverCardChanged;
        }

        /// <summary>
        /// As an async void event handler, any exception it throws does not reach the code that
        /// raised the event.
        /// </summary>
        private async void OnDriverCardChanged(object sender, EventArgs eventArgs)
        {
            if (!IsDriverCardInserted(App.TmcUserSession.Username))
            {
                await OnDriverCardRemovedAsync();
            }
        }

        /// <summary>
        /// Once the acceptance step completes, later card changes no longer reset the journey.
        /// </summary>
        private void OnJourneyAcceptanceStepComplete(object sender, EventArgs eventArgs)
        {
            _journeyAcceptanceStep.Completed -= OnJourneyAcceptanceStepComplete;
            _vehiclePlatformController.DriverCardChanged -= OnDriverCardChanged;
        }

        /// <summary>
        /// Matches the session username against card ids with an exact, case-sensitive `Equals`.
        /// </summary>
        private bool IsDriverCardInserted(string driverCardId)
        {
            return _vehiclePlatformController.DriverCards.Exists(x => x.CardId.Equals(driverCardId));
        }

        /// <summary>
        /// Always returns true after starting platform state event handling.
        /// </summary>
        public Task<bool> TriggerStartPlatformStateChangedEventHandlingAsync()
        {
            _vehiclePlatformConnectionHelper.StartPlatformStateChangedEventHandling();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Null arguments are ignored. The real work is posted to the main thread, so this returns
        /// before it runs, and exceptions there are logged and not rethrown.
        /// </summary>
        public void HandleJourneyUpdate(JourneyUpdateResult journeyUpdateResult, JourneyFlow workflow)
        {
            if (journeyUpdateResult == null || workflow == null)
            {
                return;
            }
            
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Runs first, so the current visit points at the object in the updated journey
                    // before any site flow is rebuilt.
                    SetCurrentSiteVisitGlobalObject(journeyUpdateResult);

                    // Expects a `SequentialStepGroupStep`; with no such step the update stops
                    // here.
                    var siteStepGroup = (SequentialStepGroupStep)workflow.Steps.Find(x => x.Id == "SiteGroupStep");
                    if (siteStepGroup == null)
                    {
                        return;
                    }

                    // Drops pending site steps and rebuilds the whole list if no started steps
                    // remain.
                    FindSiteFlowGroup(workflow, siteStepGroup);

                    // `FindLast` picks the last active child step if several are active.
                    var activeChildFlowStep = siteStepGroup.Steps.FindLast(x => x.Status == Step.StepStatus.Active);
                    // With no active step, missing steps are added and the group is restarted.
                    // `activeSiteFlow` is then null, so the update ends just below.
                    FindLastActiveSiteFlow(workflow, siteStepGroup, activeChildFlowStep);

                    var activeSiteFlow = (SiteFlow)((ChildFlowStep)activeChildFlowStep)?.ChildWorkflow;
                    if (activeSiteFlow == null)
                    {
                        return;
                    }

                    // If site arrival has happened, we'll ignore the added or updated sites
                    if (!activeSiteFlow.SiteVisit.HasArrived)
                    {
                        // If the active site is no longer part of the journey, set the journey update result to critical
                        if (JourneyFlowData.Journey.SiteVisits.FirstOrDefault(x => x.JourneyDropId == activeSiteFlow.SiteVisit.JourneyDropId) == null)
                        {
                            // Set on the caller's result object, so the caller sees the flag after
                            // the posted work runs.
                            journeyUpdateResult.IsCritical = true;
                        }

                        // Remove current site and start again, because route may have changed
                        siteStepGroup.Steps.Remove(activeChildFlowStep);
                        AddRemainingChildFlowSteps(siteStepGroup, workflow);

                        siteStepGroup.Start();
                    }
                    else
                    {
                        // After arrival the active site flow is left running, and only visits not
                        // yet in the group are appended.
                        AddRemainingChildFlowSteps(siteStepGroup, workflow);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(LogLevel.Error, e);
                }
            });
        }

        /// <summary>
        /// Acts only when no child step is active. It tops up missing steps, and if none is pending
        /// or active afterwards, the last visit becomes current.
        /// </summary>
        private void FindLastActiveSiteFlow(JourneyFlow workflow, SequentialStepGroupStep siteStepGroup, Step activeChildFlowStep)
        {
            if (activeChildFlowStep == null)
            {
                AddRemainingChildFlowSteps(siteStepGroup, workflow);

                if (!siteStepGroup.Steps.Any(x => x.Status == Step.StepStatus.Pending || x.Status == Step.StepStatus.Active))
                {
                    SiteVisit lastSiteVisit = JourneyFlowData.Journey.SiteVisits.Last();
                    JourneyFlowData.CurrentSiteVisit = lastSiteVisit;
                }

                siteStepGroup.Start();
            }
        }

        /// <summary>
        /// After pending steps are removed, an empty group means none has started. It is then
        /// rebuilt from every outstanding visit in journey order.
        /// </summary>
        private void FindSiteFlowGroup(JourneyFlow workflow, SequentialStepGroupStep siteStepGroup)
        {
            // Remove all NotStarted sites so we can update with sites from the JourneyUpdate
            siteStepGroup.Steps.RemoveAll(x => x.Status == Step.StepStatus.Pending);

            // If no sites have arrived yet then we can reset the journey with the sites from the JourneyUpdate
            if (siteStepGroup.Steps.Count == 0)
            {
                // Null child steps, which the bulk builder can produce, are skipped.
                foreach (var siteVisit in JourneyFlowData.Journey.SiteVisits.Where(x => !x.PreviouslyComplete))
                {
                    var childFlowStep = BuildChildFlowStep(workflow, siteVisit);

                    if (childFlowStep != null)
                    {
                        siteStepGroup.AddStep(childFlowStep);
                    }
                }
            }
        }

        /// <summary>
        /// `First` throws when no visit in the journey has the current drop id. In
        /// `HandleJourneyUpdate` that exception is caught and logged, ending that update.
        /// </summary>
        private void SetCurrentSiteVisitGlobalObject(JourneyUpdateResult journeyUpdateResult)
        {
            // Update current site visit with updated site visit in journey (global object)
            if (journeyUpdateResult.HasUpdatedCurrentSiteVisit)
            {
                int currentJourneyDropId = JourneyFlowData.CurrentSiteVisit.JourneyDropId;
                var updatedSiteVisitWithSameJourneyDropId = JourneyFlowData.Journey.SiteVisits.First(x => x.JourneyDropId == currentJourneyDropId);
                JourneyFlowData.CurrentSiteVisit = updatedSiteVisitWithSameJourneyDropId;
            }
        }

        /// <summary>
        /// Returns false when the current step carries no trailer area data. Requires
        /// `App.TmcUserSession.Trailer` to be set. On success the trailer is cleared from the step
        /// data, the session and the journey.
        /// </summary>
        public async Task<bool> TriggerDropTrailerAsync(EventTriggerArgs eventTriggerArgs)
        {
            var trailerAreaFlowData = (TrailerAreaFlowData)eventTriggerArgs.Workflow?.CurrentStep?.DataSource;
            if (trailerAreaFlowData == null)
            {
                return false;
            }

            // The tractor and journey ids are optional and passed as null when absent.
            var trailerReleaseSuccess = await _trailerManagementSender.DropTrailerAsync(App.TmcUserSession.Trailer.Id,
                App.TmcUserSession.Tractor?.Id, JourneyFlowData?.Journey?.JourneyId);
            if (trailerReleaseSuccess)
            {
                trailerAreaFlowData.Trailer = null;
                App.TmcUserSession.Trailer = null;
                if (JourneyFlowData?.Journey != null)
                {
                    JourneyFlowData.Journey.TrailerResource = null;
                }
            }

            return trailerReleaseSuccess;
        }

        /// <summary>
        /// A blank entered id shows an alert and returns false. No old trailer id is passed. A null
        /// resource returns false and leaves all state unchanged.
        /// </summary>
        public async Task<bool> TriggerPickupTrailerAsync(EventTriggerArgs eventTriggerArgs)
        {
            var trailerAreaFlowData = (TrailerAreaFlowData)eventTriggerArgs.Workflow?.CurrentStep?.DataSource;

            if (string.IsNullOrWhiteSpace(trailerAreaFlowData?.EnteredTrailerId))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.TrailerIdRequired);
                return false;
            }

            var trailerResource = await _trailerManagementSender.PickupTrailerAsync(oldTrailerId: null,
                trailerAreaFlowData.EnteredTrailerId, App.TmcUserSession.Tractor?.Id,
                JourneyFlowData?.Journey?.JourneyId, JourneyFlowData?.CurrentSiteVisit?.JourneyDropId);

            if (trailerResource == null)
            {
                return false;
            }

            trailerAreaFlowData.Trailer = trailerResource;
            App.TmcUserSession.Trailer = trailerResource;
            if (JourneyFlowData?.Journey != null)
            {
                JourneyFlowData.Journey.TrailerResource = trailerResource;
            }

            return true;
        }

        /// <summary>
        /// Same as pickup, but sends the current trailer's id as the one being replaced, so
        /// `trailerAreaFlowData.Trailer` must be set.
        /// </summary>
        public async Task<bool> TriggerSwapTrailerAsync(EventTriggerArgs eventTriggerArgs)
        {
            var trailerAreaFlowData = (TrailerAreaFlowData)eventTriggerArgs.Workflow?.CurrentStep?.DataSource;

            if (string.IsNullOrWhiteSpace(trailerAreaFlowData?.EnteredTrailerId))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.TrailerIdRequired);
                return false;
            }

            var trailerResource = await _trailerManagementSender.PickupTrailerAsync(trailerAreaFlowData.Trailer.Id,
                trailerAreaFlowData.EnteredTrailerId, App.TmcUserSession.Tractor?.Id,
                JourneyFlowData?.Journey?.JourneyId, JourneyFlowData?.CurrentSiteVisit?.JourneyDropId);

            if (trailerResource == null)
            {
                return false;
            }

            trailerAreaFlowData.Trailer = trailerResource;
            App.TmcUserSession.Trailer = trailerResource;
            if (JourneyFlowData?.Journey != null)
            {
                JourneyFlowData.Journey.TrailerResource = trailerResource;
            }

            return true;
        }

        /// <summary>
        /// Appends steps for outstanding visits whose drop id is not already in the group. Every
        /// existing step must wrap a `SiteFlow`, or the cast throws. For example, with drops 11 and
        /// 12 present and 11, 12 and 13 outstanding, only 13 is appended at the end.
        /// </summary>
        private void AddRemainingChildFlowSteps(SequentialStepGroupStep groupStep, JourneyFlow workflow)
        {
            // Add any missing steps, none for visits done before a pause
            foreach (var siteVisit in JourneyFlowData.Journey.SiteVisits.Where(x => !x.PreviouslyComplete))
            {
                if (!groupStep.Steps.Exists(x => ((SiteFlow)((ChildFlowStep)x).ChildWorkflow).SiteVisit.JourneyDropId == siteVisit.JourneyDropId))
                {
                    var childFlowStep = BuildChildFlowStep(workflow, siteVisit);

                    if (childFlowStep != null)
                    {
                        groupStep.AddStep(childFlowStep);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a standard site flow for a standard journey; otherwise the journey is treated as
        /// bulk delivery. Returns null when the bulk builder gives no flow.
        /// </summary>
        private ChildFlowStep BuildChildFlowStep(JourneyFlow journeyFlow, SiteVisit siteVisit)
        {
            var workflowBuilder = new WorkflowBuilder();
            if (journeyFlow is StandardJourneyFlow)
            {
                return new ChildFlowStep
                {
                    // Id is required to be the same as Steps added on workflow builder
                    Id = "SiteGroupStep",
                    ChildWorkflow = workflowBuilder.CreateStandardSiteFlow((StandardJourneyFlow)journeyFlow, siteVisit),
                    Results = new Dictionary<string, Mobile.Workflow.StepResults.StepResult> { { "Default", new Mobile.Workflow.StepResults.StepResult() } }
                };
            }

            // Any journey flow that is not standard must be a `BulkDeliveryFlow`, or this cast
            // throws.
            var bulkDeliverySiteFlow = workflowBuilder.CreateBulkDeliverySiteFlow((BulkDeliveryFlow)journeyFlow, siteVisit);

            if (bulkDeliverySiteFlow == null)
            {
                return null;
            }

            return new ChildFlowStep
            {
                // Id is required to be the same as Steps added on workflow builder
                Id = "SiteGroupStep",
                ChildWorkflow = bulkDeliverySiteFlow,
                Results = new Dictionary<string, Mobile.Workflow.StepResults.StepResult> { { "Default", new Mobile.Workflow.StepResults.StepResult() } }
            };
        }
    }
}
