/*
 * Saves the app's session to a single AppState document in the local document store and rebuilds
 * the session from it on launch. SaveState takes a snapshot of the locale, login status, vehicle,
 * both user sessions and any ongoing journey or order workflow. SetJourneyState runs before
 * SetOrderState, so order values override journey values when both are present. RestoreState reads
 * the document back, applies locale, theme, vehicle and cached page definitions, and then, for a
 * logged-in status, restores app and session values and resumes the saved workflow by its type
 * name. When the user is logged out or resuming throws, it instead picks a host system (from the
 * settings file, the provisioning page or the first stored one) and starts the default workflow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.State;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.RmqService;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.VehiclePlatform;
using Elnobex.SmartFlow.Workflows;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.State
{
    public class StateManager : IStateManager
    {
        #region Dependencies
        private readonly ILogger _logger;
        private readonly ISmartflowApp _app;
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly ITrackingController _trackingController;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly ILocalisation _localisation;
        private readonly IWorkflowThemeLoader _workflowThemeLoader;
        private readonly ISettingsFileReader _settingsFileReader;
        private readonly IWorkflowStartup _workflowStartup;
        private readonly IVehiclePlatformController _vehiclePlatformController;
        private readonly IVehiclePlatformConnectionHelper _vehiclePlatformConnectionHelper;
        #endregion

        private readonly IWorkflowCache _workflowCache;
        private readonly WorkflowSerializer _workflowSerializer;
        private readonly WorkflowDeserializer _workflowDeserializer;

        /// <summary>
        /// Reference preservation is used only when writing the order flow data in SetOrderState,
        /// so shared objects in that graph are written once with $id/$ref markers.
        /// RestoreOrderValues reads it back without these settings.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        /// <summary>
        /// Read again on every access and keyed by the active host system id, defaulting to false.
        /// StartTrackingIfRequired returns early when it is false.
        /// </summary>
        private bool TrackingPollingEnabled =>
            _preferencesWrapper.Get("Tracking.PollingEnabled", false, _hostSystemProvider.ActiveSystemId);

        #region Constructor

        public StateManager(
            ISmartflowApp app,
            ICouchbaseDataService couchbaseDataService,
            ITrackingController trackingController,
            IHostSystemProvider hostSystemProvider,
            IPreferencesWrapper preferencesWrapper,
            ILocalisation localisation,
            IWorkflowThemeLoader workflowThemeLoader,
            ISettingsFileReader settingsFileReader,
            IWorkflowStartup workflowStartup,
            IVehiclePlatformController vehiclePlatformController,
            IVehiclePlatformConnectionHelper vehiclePlatformConnectionHelper)
        {
            // The logger and the workflow cache come from the service locator, so both must be
            // registered before a StateManager is built. Every injected dependency throws
            // ArgumentNullException when null.
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _app = app ?? throw new ArgumentNullException(nameof(app));
            _couchbaseDataService = couchbaseDataService ?? throw new ArgumentNullException(nameof(couchbaseDataService));
            _trackingController = trackingController ?? throw new ArgumentNullException(nameof(trackingController));
            _hostSystemProvider = hostSystemProvider ?? throw new ArgumentNullException(nameof(hostSystemProvider));
            _preferencesWrapper = preferencesWrapper ?? throw new ArgumentNullException(nameof(preferencesWrapper));
            _localisation = localisation ?? throw new ArgumentNullException(nameof(localisation));
            _workflowThemeLoader = workflowThemeLoader ?? throw new ArgumentNullException(nameof(workflowThemeLoader));
            _settingsFileReader = settingsFileReader ?? throw new ArgumentNullException(nameof(settingsFileReader));
            _workflowStartup = workflowStartup ?? throw new ArgumentNullException(nameof(workflowStartup));
            _vehiclePlatformController = vehiclePlatformController ?? throw new ArgumentNullException(nameof(vehiclePlatformController));
            _vehiclePlatformConnectionHelper = vehiclePlatformConnectionHelper ?? throw new ArgumentNullException(nameof(vehiclePlatformConnectionHelper));

            _workflowSerializer = new WorkflowSerializer();
            // Uses the same shared deserializer settings that RestorePageDefinitions uses for
            // cached page definitions.
            _workflowDeserializer = new WorkflowDeserializer(WorkflowHelper.DefaultWorkflowDeserializerSettings);
            _jsonSerializerSettings = new JsonSerializerSettings
            {
                PreserveReferencesHandling = PreserveReferencesHandling.Objects
            };

            _workflowCache = IoC.ServiceLocator.Resolve<IWorkflowCache>();
        }

        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Builds a fresh AppState from live app values and overwrites the stored one. The status
        /// starts as on-shift or logged-out from IsLoggedIn, and the two Set calls may raise it to
        /// a journey or order status. There is no catch, so a failed save propagates to the caller
        /// after the timed event is completed.
        /// </summary>
        public void SaveState()
        {
            _logger.LogTraceMessage();

            var guid = _logger.StartTimedEvent();
            try
            {
                // Build app state
                var state = new Data.State.AppState
                {
                    CurrentCulture = _localisation.CurrentLocale.Name,
                    Status = _app.IsLoggedIn ? AppStateStatus.LoggedInOnShift : AppStateStatus.LoggedOut,
                    HaulierId = _app.HaulierId,                    
                    HasAskedForBackgroundLocationPermission = _app.HasAskedForBackgroundLocationPermission,
                    IsTracking = _trackingController.IsTracking,
                    VehiclePlatformState = _vehiclePlatformController.VehiclePlatformState,
                    VehicleState = GetVehicleState(),
                    TmcUserSessionState = GetTmcUserSessionState(),
                    MicroServiceUserSessionState = GetMicroServiceUserSessionState()
                };

                // Set ongoing versions (this will also update the app state status if something is going on)
                SetJourneyState(state);
                // Runs after SetJourneyState. When an OrderFlow is current or last on the stack,
                // its status, workflow JSON and type replace any journey values written just
                // above.
                SetOrderState(state);
            
                // Save state to Couchbase
                _couchbaseDataService.Save(state);
            }
            finally
            {
                _logger.CompleteTimedEvent(guid, "Processing", new Dictionary<string, object>
                {
                    { "Method", "StateManager.SaveState" }
                });
            }
        }
        public void RestoreState()
        {
            _logger.LogTraceMessage();

            Data.State.AppState state = null;

            try
            {
                // Any read error is logged and treated like a missing document, so startup
                // continues with a new, empty AppState.
                state = _couchbaseDataService.Get<Data.State.AppState>(Data.State.AppState.KeyForId("AppState"));
            }
            catch (Exception exception)
            {
                _logger.LogException(LogLevel.Error, exception);
            }

            if (state == null)
            {
                state = new Data.State.AppState();
            }

            try
            {
                // A null saved culture falls back to the default locale. An unknown culture name
                // throws in the CultureInfo constructor, which is logged as a warning, and
                // SetLocale is not called.
                var culture = new CultureInfo(state.CurrentCulture ?? _localisation.DefaultLocale.Name);
                _localisation.SetLocale(culture);
            }
            catch (Exception exception)
            {
                _logger.LogException(LogLevel.Warning, exception);
            }

            // The theme for the active system is loaded before any page is shown on either the
            // resume path or the default path.
            _workflowThemeLoader.LoadThemeForSystem(_hostSystemProvider.ActiveSystemId);

            // Restore vehicle first; worst case vehicle id is null again, causing issues later
            RestoreVehicleValues(state);
            // Fills the workflow cache from stored page definitions before any workflow below is
            // deserialized or started.
            RestorePageDefinitions();

            try
            {
                // Only non-logged-out states try to resume. Any exception in this block, including
                // from session restore or workflow deserialization, clears IsLoggedIn and falls
                // through to the default startup path below.
                if (state.Status != AppStateStatus.LoggedOut)
                {
                    InitializeVehiclePlatformIfRequired(state);
                    RestoreAppValues(state);
                    RestoreSessionValues(state);

                    // Follow through with logged in state
                    switch (state.Status)
                    {
                        // On shift, no workflow is deserialized. Logon completion handles
                        // navigation, and tracking may restart, but geofences are skipped because
                        // the status is not a journey status.
                        case AppStateStatus.LoggedInOnShift:
                            // Skip launching workflow, just set the app state
                            ShowLoggedOnPage();
                            StartTrackingIfRequired(state.Status, state.IsTracking, _app.CurrentWorkflow);
                            break;
                        // RestoreJourneyValues sets the app's workflow first, so
                        // _app.CurrentWorkflow handed to tracking is the journey flow just
                        // restored.
                        case AppStateStatus.LoggedInOnJourney:
                            RestoreJourneyValues(state);
                            StartTrackingIfRequired(state.Status, state.IsTracking, _app.CurrentWorkflow);
                            break;
                        // Order state restores only the order workflow; tracking is not restarted
                        // on this path.
                        case AppStateStatus.LoggedInOnOrder:
                            RestoreOrderValues(state);
                            break;
                    }

                    // Ensure the rmq connection is alive
                    if (state.Status != AppStateStatus.LoggedOut)
                        IoC.ServiceLocator.Resolve<IRmqServiceController>().StartService();

                    // Returning here skips all host-system selection and default workflow startup
                    // below.
                    return;
                }
            }
            catch (Exception exception)
            {
                // Marks the user logged out so the app reflects the fallback to the default path,
                // whatever values were already partly restored.
                _app.IsLoggedIn = false;
                _logger.LogException(LogLevel.Error, exception);
            }
            
            _logger.LogTraceMessage("Setting Default Page");

            // Set here as well because RestoreAppValues, which also sets it, does not run on this
            // path.
            _app.UserIsSubcontractor = _settingsFileReader.IsSubContractor;

            // With no stored host systems, a system in the settings file is added with no
            // completion callback. Without one, the provisioning page is shown. In both cases no
            // workflow is started here.
            var systems = _couchbaseDataService.GetAll<HostSystem>().ToList();
            if (!systems.Any())
            {
                var settingsFile = _settingsFileReader.ReadSettingsFile();
                if (settingsFile?.System != null)
                {
                    AddHostSystemFromSystemSetting(settingsFile.System, null);
                }
                else
                {
                    ShowSystemProvisioningPage();
                }
                return;
            }

            // If no system is active, the first one GetAll returns is marked active and saved. For
            // example, two stored systems that are both inactive leave the first one active.
            if (!systems.Any(x => x.IsActive))
            {
                var firstSystem = systems.First();
                firstSystem.IsActive = true;
                _couchbaseDataService.Save(firstSystem);
            }

            // True means the settings file led to an add or update, which runs StartWorkflow when
            // the details view model's save completes. False means there was nothing to apply, so
            // the workflow starts immediately.
            if (UpdateHostSystemFromSettingsFileIfRequired(StartWorkflow))
            {
                return;
            }
            
            StartWorkflow();
        }

        /// <summary>
        /// Wrapped as a method so it can be passed as the completion Action above.
        /// </summary>
        private void StartWorkflow()
        {
            _workflowStartup.Start();
        }
        #endregion Public Methods

        #region Private Methods

        #region Save State

        /// <summary>
        /// A null vehicle gives a null VehicleState, which RestoreVehicleValues treats as nothing
        /// to restore, leaving _app.Vehicle as it was.
        /// </summary>
        private Data.State.VehicleState GetVehicleState()
        {
            if (_app.Vehicle == null) return null;

            return new Data.State.VehicleState
            {
                VehicleId = _app.Vehicle.VehicleId,
                VehicleProfileName = _app.Vehicle.VehicleProfileName,
                HeightInMetres = _app.Vehicle.HeightInMetres,
                LengthInMetres = _app.Vehicle.LengthInMetres,
                WeightInKg = _app.Vehicle.WeightInKg,
                WidthInMetres = _app.Vehicle.WidthInMetres,
            };
        }

        /// <summary>
        /// Each TMC object is stored as its own JSON string, and RestoreTmcUserSessionValues
        /// deserializes each into its own type. The lifted comparison makes null LoginFlowData give
        /// null rather than throw, and an empty journey list also gives null, so restore then
        /// leaves LoginFlowData alone.
        /// </summary>
        private TmcUserSessionState GetTmcUserSessionState()
        {
            if (_app.TmcUserSession == null) return null;

            var availableJourneysJson = _app.TmcUserSession.LoginFlowData?.AvailableJourneys.Count > 0
                ? JsonConvert.SerializeObject(_app.TmcUserSession.LoginFlowData.AvailableJourneys)
                : null;

            return new TmcUserSessionState
            {
                Username = _app.TmcUserSession.Username,
                DriverJson = JsonConvert.SerializeObject(_app.TmcUserSession.Driver),
                PlannedVehicleJson = JsonConvert.SerializeObject(_app.TmcUserSession.PlannedVehicle),
                TractorJson = JsonConvert.SerializeObject(_app.TmcUserSession.Tractor),
                TrailerJson = JsonConvert.SerializeObject(_app.TmcUserSession.Trailer),
                GeofenceTrackingStatus = _app.TmcUserSession.GeofenceTrackingStatus,
                LoggedOnViaDriverCard = _app.TmcUserSession.LoggedOnViaDriverCard,
                AvailableJourneysJson = availableJourneysJson
            };
        }

        /// <summary>
        /// Site ids are stored as one comma-joined string that the restore side splits again. For
        /// example, ids "12" and "40" become "12,40" and come back as a two-item list.
        /// </summary>
        private Data.State.MicroServiceUserSessionState GetMicroServiceUserSessionState()
        {
            if (_app.MicroServiceUserSession == null) return null;

            return new Data.State.MicroServiceUserSessionState
            {
                Username = _app.MicroServiceUserSession.Username,
                UsersFullName = _app.MicroServiceUserSession.UsersFullName,
                AllOrdersDownloadedFromBackend = _app.MicroServiceUserSession.AllOrdersDownloadedFromBackend,
                SiteIds = _app.MicroServiceUserSession.SiteIds != null ? string.Join(",",_app.MicroServiceUserSession.SiteIds) : string.Empty
            };
        }

        /// <summary>
        /// Uses the current workflow if it is a JourneyFlow, otherwise the last workflow on the
        /// stack. A journey flow with no CurrentJourney counts as none and clears the saved
        /// workflow fields. The type is saved via Type.ToString, and restore resolves it with
        /// Type.GetType, so the type must be resolvable from that name.
        /// </summary>
        private void SetJourneyState(Data.State.AppState state)
        {
            JourneyFlow journeyFlow = null;

            if (_app.CurrentWorkflow != null)
            {
                if (_app.CurrentWorkflow is JourneyFlow flow)
                {
                    journeyFlow = flow;
                }
                else if (_app.WorkflowStack.Count > 0 && _app.WorkflowStack.Last() is JourneyFlow)
                {
                    journeyFlow = (JourneyFlow)_app.WorkflowStack.Last();
                }
            }

            if (journeyFlow?.CurrentJourney == null)
            {
                // No ongoing JourneyFlow
                state.CurrentWorkflowJson = null;
                state.CurrentWorkflowType = null;
                return;
            }

            // Journey Flow Ongoing
            state.Status = AppStateStatus.LoggedInOnJourney;
            state.CurrentWorkflowJson = _workflowSerializer.SerializeWorkflowToJson(journeyFlow);
            state.CurrentWorkflowType = journeyFlow.GetType().ToString();
        }

        /// <summary>
        /// Acts only when an OrderFlow is current or last on the stack. It writes into the
        /// MicroServiceUserSessionState built earlier, so it relies on _app.MicroServiceUserSession
        /// being set whenever an order flow is active.
        /// </summary>
        private void SetOrderState(Data.State.AppState state)
        {
            if (_app.CurrentWorkflow != null)
            {
                if (_app.CurrentWorkflow is OrderFlow ||
                    _app.WorkflowStack.Count > 0 && _app.WorkflowStack.Last() is OrderFlow)
                {
                    state.Status = AppStateStatus.LoggedInOnOrder;
                    // The current workflow is preferred over the stack entry, matching the
                    // condition just above.
                    var orderFlow = _app.CurrentWorkflow is OrderFlow ? _app.CurrentWorkflow : _app.WorkflowStack.Last();
                    state.CurrentWorkflowJson = _workflowSerializer.SerializeWorkflowToJson(orderFlow);
                    state.CurrentWorkflowType = orderFlow.GetType().ToString();
                    var json = JsonConvert.SerializeObject(_app.MicroServiceUserSession.OrderFlowData,
                        _jsonSerializerSettings);
                    state.MicroServiceUserSessionState.OrderFlowDataJson = json;
                }
            }
        }

        #endregion

        #region Restore State

        /// <summary>
        /// The platform starts only when the saved platform state was neither NoPlatformExists nor
        /// Stopped. A VehiclePlatformException is logged as a warning so restoring continues; other
        /// exception types reach RestoreState's catch and abort the resume.
        /// </summary>
        private void InitializeVehiclePlatformIfRequired(Data.State.AppState state)
        {
            try
            {
                if (state.VehiclePlatformState != VehiclePlatformState.NoPlatformExists && state.VehiclePlatformState != VehiclePlatformState.Stopped)
                {
                    _logger.LogTraceMessage("Initialize Vehicle Platform");
                    _vehiclePlatformController.Init();
                    _vehiclePlatformConnectionHelper.StartPlatformStateChangedEventHandling();
                }
            }
            catch (VehiclePlatformException exception)
            {
                _logger.LogException(LogLevel.Warning, exception);
            }
        }

        /// <summary>
        /// Tracking restarts only when the polling preference is on and tracking was on at save
        /// time. Geofence monitoring is restored only for the journey status. Any failure is logged
        /// as a warning without stopping the restore.
        /// </summary>
        private void StartTrackingIfRequired(AppStateStatus status, bool isTracking, IWorkflow workflow)
        {
            try
            {
                if (!TrackingPollingEnabled || !isTracking)
                    return;

                _trackingController.StartTracking();
                if (status != AppStateStatus.LoggedInOnJourney)
                    return;

                RestoreGeofenceTracking(workflow);

            }
            catch (Exception exception)
            {
                _logger.LogException(LogLevel.Warning, exception);
            }
        }

        /// <summary>
        /// The caller only runs this for non-logged-out states, so IsLoggedIn becomes true. The
        /// subcontractor flag always comes from the settings file, not from saved state.
        /// </summary>
        private void RestoreAppValues(Data.State.AppState state)
        {
            _app.IsLoggedIn = state.Status != AppStateStatus.LoggedOut;
            _app.HaulierId = state.HaulierId;
            _app.HasAskedForBackgroundLocationPermission = state.HasAskedForBackgroundLocationPermission;
            _app.UserIsSubcontractor = _settingsFileReader.IsSubContractor;
        }

        /// <summary>
        /// Records with a null value are skipped. Each other record is deserialized into a
        /// PageDefinition and cached under the record's Id, replacing any existing entry for that
        /// key.
        /// </summary>
        private void RestorePageDefinitions()
        {
            foreach (var pageDef in _couchbaseDataService.GetAll<WorkflowCacheItem>())
            {
                if (pageDef.ItemValue == null) continue;
                var pd = JsonConvert.DeserializeObject<PageDefinition>(pageDef.ItemValue, WorkflowHelper.DefaultWorkflowDeserializerSettings);
                _workflowCache.Set(pageDef.Id, pd);
            }
        }

        /// <summary>
        /// Copies the saved dimensions and profile into a new Vehicle, mirroring the fields written
        /// by GetVehicleState.
        /// </summary>
        private void RestoreVehicleValues(Data.State.AppState state)
        {
            if (state.VehicleState == null) return;

            _app.Vehicle = new Vehicle
            {
                VehicleId = state.VehicleState.VehicleId,
                VehicleProfileName = state.VehicleState.VehicleProfileName,
                HeightInMetres = state.VehicleState.HeightInMetres,
                LengthInMetres = state.VehicleState.LengthInMetres,
                WeightInKg = state.VehicleState.WeightInKg,
                WidthInMetres = state.VehicleState.WidthInMetres
            };
        }

        /// <summary>
        /// Both methods write into session objects that already exist on _app. They also read the
        /// saved session states without null checks, so these must all be present for a logged-in
        /// state.
        /// </summary>
        private void RestoreSessionValues(Data.State.AppState state)
        {
            RestoreTmcUserSessionValues(state);
            RestoreMicroServiceUserSessionValues(state);
        }

        private void RestoreTmcUserSessionValues(Data.State.AppState state)
        {
            // Values are assigned onto the existing session object rather than replacing it, so
            // other properties on it are left unchanged.
            _app.TmcUserSession.Username = state.TmcUserSessionState.Username;
            _app.TmcUserSession.Driver = JsonConvert.DeserializeObject<DriverLogon>(state.TmcUserSessionState.DriverJson);
            _app.TmcUserSession.PlannedVehicle = JsonConvert.DeserializeObject<Resource>(state.TmcUserSessionState.PlannedVehicleJson);
            _app.TmcUserSession.Tractor = JsonConvert.DeserializeObject<Data.SmartFlow.Resource>(state.TmcUserSessionState.TractorJson);
            _app.TmcUserSession.Trailer = JsonConvert.DeserializeObject<Data.SmartFlow.Resource>(state.TmcUserSessionState.TrailerJson);
            _app.TmcUserSession.GeofenceTrackingStatus = state.TmcUserSessionState.GeofenceTrackingStatus;
            _app.TmcUserSession.LoggedOnViaDriverCard = state.TmcUserSessionState.LoggedOnViaDriverCard;

            // LoginFlowData is replaced only when journeys were saved. Otherwise the session keeps
            // whatever LoginFlowData it already had.
            if (!string.IsNullOrWhiteSpace(state.TmcUserSessionState.AvailableJourneysJson))
            {
                var availableJourneys = JsonConvert.DeserializeObject<IList<Data.SmartFlow.Journey>>(state.TmcUserSessionState.AvailableJourneysJson);
                _app.TmcUserSession.LoginFlowData = new LoginFlowData {AvailableJourneys = availableJourneys}; 
            }
        }

        private void RestoreMicroServiceUserSessionValues(Data.State.AppState state)
        {
            _app.MicroServiceUserSession.Username = state.MicroServiceUserSessionState.Username;
            _app.MicroServiceUserSession.UsersFullName = state.MicroServiceUserSessionState.UsersFullName;
            _app.MicroServiceUserSession.AllOrdersDownloadedFromBackend = state.MicroServiceUserSessionState.AllOrdersDownloadedFromBackend;
            _app.MicroServiceUserSession.SiteIds = state.MicroServiceUserSessionState.SiteIds?.Split(',').ToList();
        }

        /// <summary>
        /// A placeholder JourneyFlowData with an empty Journey is set before the workflow is
        /// deserialized. It is then replaced by the deserialized flow's own JourneyFlowData, so
        /// later code and logging see the saved journey.
        /// </summary>
        private void RestoreJourneyValues(Data.State.AppState state)
        {
            _app.TmcUserSession.JourneyFlowData = new JourneyFlowData(new Data.SmartFlow.Journey());
            var t = Type.GetType(state.CurrentWorkflowType);
            var workflow = _workflowDeserializer.DeserializeWorkflowFromJson(state.CurrentWorkflowJson, t);
            _app.TmcUserSession.JourneyFlowData = ((JourneyFlow)workflow).JourneyFlowData;

            _logger.LogTraceMessage("Restored state for JourneyFlow");
            // Logs the saved progress of each site visit in the restored journey.
            foreach (var siteVisit in _app.TmcUserSession.JourneyFlowData.Journey.SiteVisits)
            {
                _logger.LogTraceMessage(
                    $"State for SiteVisit: " +
                    $"journeyId={_app.TmcUserSession.JourneyFlowData.Journey.JourneyId}, " +
                    $"journeyDropId={siteVisit.JourneyDropId}, " +
                    $"actualCallSequence={siteVisit.ActualCallSequence}, " +
                    $"ata={siteVisit.Ata}, " +
                    $"atd={siteVisit.Atd}");
            }

            ((JourneyFlow)workflow).OnResume();
            // OnResume runs on the deserialized flow before it becomes the app's workflow.
            // StartTrackingIfRequired later reads it back through _app.CurrentWorkflow.
            _app.SetWorkflow(workflow, false);
        }

        /// <summary>
        /// The saved Order is replaced by the stored order record with the same Number, so the flow
        /// works on current stored data; if none matches, Order becomes null. Every step then gets
        /// the order flow data as its DataSource before the workflow is set on the app.
        /// </summary>
        private void RestoreOrderValues(Data.State.AppState state)
        {
            _app.MicroServiceUserSession.OrderFlowData = JsonConvert.DeserializeObject<OrderFlowData>(state.MicroServiceUserSessionState.OrderFlowDataJson);
            if (_app.MicroServiceUserSession.OrderFlowData?.Order != null)
            {
                _app.MicroServiceUserSession.OrderFlowData.Order = _couchbaseDataService.GetAll<Data.ClickAndCollect.Order>().FirstOrDefault(x => x.Number == _app.MicroServiceUserSession.OrderFlowData.Order.Number);
            }
            var t = Type.GetType(state.CurrentWorkflowType);
            var workflow = _workflowDeserializer.DeserializeWorkflowFromJson(state.CurrentWorkflowJson, t);
            foreach (var step in workflow.Steps)
            {
                step.DataSource = _app.MicroServiceUserSession.OrderFlowData;
            }
            _app.SetWorkflow(workflow, false);
        }

        /// <summary>
        /// Only two statuses are acted on, and only when the current step id matches. For example,
        /// MonitoringForArrival while the current step is "DepartSite" starts nothing; other
        /// statuses do nothing.
        /// </summary>
        private void RestoreGeofenceTracking(IWorkflow workflow)
        {
            switch (_app.TmcUserSession.GeofenceTrackingStatus)
            {
                case GeofenceTrackingStatus.MonitoringForArrival:
                    if (workflow?.CurrentStep?.Id == "InTransitStep")
                    {
                        StartMonitoringForGeofence(workflow, nameof(JourneyLogic.TriggerStartMonitoringForAutoSiteArrivalAsync));
                    }
                    break;

                case GeofenceTrackingStatus.MonitoringForDeparture:
                    if (workflow?.CurrentStep?.Id == "DepartSite")
                    {
                        StartMonitoringForGeofence(workflow, nameof(JourneyLogic.TriggerStartAutoSiteDepartureAsync));
                    }
                    break;
            }
        }

        /// <summary>
        /// The trigger's event data is the current step id, and its handler is the named
        /// JourneyLogic method.
        /// </summary>
        private static void StartMonitoringForGeofence(IWorkflow workflow, string triggerMethodName)
        {
            var trigger = new EventTrigger
            {
                EventData = workflow.CurrentStep.Id,
                EventHandler = new Mobile.Workflow.MethodInfo
                {
                    DeclaringType = typeof(JourneyLogic),
                    MethodName = triggerMethodName
                }
            };

            // The trigger runs in the flow that holds the step (the site flow inside the journey),
            // where the step is found by its id. The async trigger runs until its first await on
            // this thread; the rest is not waited for, and its errors are not seen here.
            var task = new Task(async () => await workflow.CurrentStep.Workflow.ExecuteTrigger(trigger));
            task.RunSynchronously();
        }
        /// <summary>
        /// Returns true only when it hands off to the system details save, which invokes
        /// onUpdateComplete afterwards. It returns false when the settings file has no system or
        /// matches the stored one. Names are matched ignoring case, and SingleOrDefault throws if
        /// two stored systems share that name.
        /// </summary>
        public bool UpdateHostSystemFromSettingsFileIfRequired(Action onUpdateComplete)
        {
            var settingsFile = _settingsFileReader.ReadSettingsFile();

            if (settingsFile?.System == null)
            {
                return false;
            }

            var existingHostSystem =
                _couchbaseDataService.GetAll<HostSystem>().SingleOrDefault(x =>
                    x.Name.Equals(settingsFile.System.Name, StringComparison.OrdinalIgnoreCase));

            if (existingHostSystem == null)
            {
                AddHostSystemFromSystemSetting(settingsFile.System, onUpdateComplete);
                return true;
            }

            // A system without a stored connection record is compared against the default
            // connection.
            var serviceConnection = _couchbaseDataService.Get<ServiceConnection>(ServiceConnection.KeyForId(existingHostSystem.Id)) ??
                                    ServiceConnection.DefaultServiceConnection;

            // is the settings file the same as the existing system?
            if (serviceConnection.Environment.ToString() == settingsFile.System.MupEnvironment &&
                existingHostSystem.TmcBaseUrl == settingsFile.System.TmcUrl &&
                existingHostSystem.WorkflowId == settingsFile.System.WorkflowId)
            {
                // Environment name, TMC URL and workflow id must all match exactly, with
                // case-sensitive comparison, for nothing to happen; any difference triggers the
                // update.
                return false;
            }

            UpdateHostSystemFromSystemSettings(existingHostSystem, settingsFile.System, onUpdateComplete);
            return true;
        }

        /// <summary>
        /// MupEnvironment must equal an enum member name, since Enum.Parse is case-sensitive here
        /// and throws otherwise. Single throws unless exactly one connection has that environment.
        /// The details page becomes the main page, and the callback is set before the save command
        /// is executed in code, so the save can invoke it.
        /// </summary>
        private void AddHostSystemFromSystemSetting(SystemSettings systemSettings, Action onUpdateComplete)
        {
            var environment = (ServiceConnectionEnvironment)Enum.Parse(typeof(ServiceConnectionEnvironment),
                systemSettings.MupEnvironment);

            var systemDetailsViewModel = (SystemDetailsViewModel) IoC.ServiceLocator.Resolve(typeof(SystemDetailsViewModel));
            systemDetailsViewModel.Name = systemSettings.Name;
            systemDetailsViewModel.WorkflowId = systemSettings.WorkflowId;
            systemDetailsViewModel.Url = systemSettings.TmcUrl;
            systemDetailsViewModel.SelectedServiceConnection = systemDetailsViewModel.ServiceConnections.Single(x => x.Environment == environment);

            var systemDetailsPage = _app.GetPage(systemDetailsViewModel);
            IoC.ServiceLocator.Resolve<INavigationService>().SetMainPage(systemDetailsPage);

            systemDetailsViewModel.OnSaveComplete = onUpdateComplete;
            systemDetailsViewModel.SaveCommand.Execute(null);
        }

        /// <summary>
        /// Same flow as adding, but SetSystem loads the existing record first, so its name and
        /// other fields are kept and only workflow id, URL and connection change.
        /// </summary>
        private void UpdateHostSystemFromSystemSettings(HostSystem hostSystem, SystemSettings systemSettings, Action onUpdateComplete)
        {
            var environment = (ServiceConnectionEnvironment)Enum.Parse(typeof(ServiceConnectionEnvironment),
                systemSettings.MupEnvironment);

            var systemDetailsViewModel = (SystemDetailsViewModel)IoC.ServiceLocator.Resolve(typeof(SystemDetailsViewModel));

            systemDetailsViewModel.SetSystem(hostSystem);
            systemDetailsViewModel.WorkflowId = systemSettings.WorkflowId;
            systemDetailsViewModel.Url = systemSettings.TmcUrl;
            systemDetailsViewModel.SelectedServiceConnection = systemDetailsViewModel.ServiceConnections.Single(x => x.Environment == environment);

            var systemDetailsPage = _app.GetPage(systemDetailsViewModel);
            IoC.ServiceLocator.Resolve<INavigationService>().SetMainPage(systemDetailsPage);

            systemDetailsViewModel.OnSaveComplete = onUpdateComplete;
            systemDetailsViewModel.SaveCommand.Execute(null);
        }

        /// <summary>
        /// Used only when no host system is stored and the settings file has none to add.
        /// </summary>
        private void ShowSystemProvisioningPage()
        {
            var systemProvisioningViewModel =
                (SystemProvisioningViewModel) IoC.ServiceLocator.Resolve(typeof(SystemProvisioningViewModel));
            var systemProvisioningPage = _app.GetPage(systemProvisioningViewModel);
            IoC.ServiceLocator.Resolve<INavigationService>().SetMainPage(systemProvisioningPage);
        }

        /// <summary>
        /// Completing logon, including its navigation, is left to the resolved LogOnNavigator.
        /// </summary>
        private void ShowLoggedOnPage()
        {
            IoC.ServiceLocator.Resolve<LogOnNavigator>().CompleteLogon();
        }

        #endregion

        #endregion
    }
}
