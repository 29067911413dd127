/*
 * Wraps a journey tracking controller and feeds it tracking settings read per active system from
 * preferences. StartTracking builds the parameters and callbacks and initializes the controller,
 * and listening begins only when the OnTrackingInitalised callback fires. Timed, stopped, moving
 * and distance events come back through OnTrackingEvent. Each is turned into a TrackedEvent and
 * sent to the TMC client on a background task. The running odometer is saved back to preferences
 * through a callback, so it carries over between starts. ClearTrackingData and StopTracking reset
 * it, and the geofence methods act only while the controller is listening.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking;
using Elnobex.Mobile.Tracking.Models;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data.Mappers;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.State;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow.Helpers
{
    public class AppTrackingController : ITrackingController
    {
        /// <summary>
        /// Sent as the DeviceType of every TrackedEvent this class builds.
        /// </summary>
        private const string DeviceType = "Smartphone";
        private readonly ILogger _logger;
        private readonly ISmartflowApp _app;

        private readonly IJourneyTrackingController _journeyTrackingController;
        private readonly ITmcClient _tmcClient;

        private readonly IBatteryHelper _batteryHelper;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly IIosBackgroundProcessor _iosBackgroundProcessor;
        private readonly IHostSystemProvider _hostSystemProvider;

        public AppTrackingController(
            IJourneyTrackingController journeyTrackingController,
            ISmartflowApp app,
            ITmcClient client,
            IBatteryHelper batteryHelper,
            IDeviceInfo deviceInfo,
            IPreferencesWrapper preferencesWrapper,
            IIosBackgroundProcessor iosBackgroundProcessor)
        {
            // The logger and the host system provider come from the service locator rather than
            // the constructor, and unlike the injected services they are not null-checked.
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _app = app ?? throw new ArgumentNullException(nameof(app));
            _journeyTrackingController = journeyTrackingController ?? throw new ArgumentNullException(nameof(journeyTrackingController));
            _tmcClient = client ?? throw new ArgumentNullException(nameof(client));
            _batteryHelper = batteryHelper ?? throw new ArgumentNullException(nameof(batteryHelper));
            _deviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            _preferencesWrapper = preferencesWrapper ?? throw new ArgumentNullException(nameof(preferencesWrapper));
            _iosBackgroundProcessor = iosBackgroundProcessor ?? throw new ArgumentNullException(nameof(iosBackgroundProcessor));
            _hostSystemProvider = IoC.ServiceLocator.Resolve<IHostSystemProvider>();
        }

        /// <summary>
        /// Each of these settings is read from preferences on every access, keyed by the current
        /// SystemId, so a changed preference applies at its next read. An unset numeric setting
        /// gives 0.
        /// </summary>
        private int TimedReportFrequencyInSeconds => _preferencesWrapper.Get("Tracking.TimedReportFrequencyInSeconds", 0, SystemId);        
        private int MaximumAccuracyInMetres => _preferencesWrapper.Get("Tracking.MaximumAccuracyInMetres", 0, SystemId);
        private int GpsMonitorFrequencyInSeconds => _preferencesWrapper.Get("Tracking.GPSMonitorFrequencyInSeconds", 0, SystemId);
        private int StoppedDurationInSeconds => _preferencesWrapper.Get("Tracking.StoppedDurationInSeconds", 0, SystemId);
        private int SignificantlyStoppedDurationInSeconds => _preferencesWrapper.Get("Tracking.SignificantlyStoppedDurationInSeconds", 0, SystemId);
        private int MaxLocationWanderInMetres => _preferencesWrapper.Get("Tracking.MaxLocationWanderInMetres", 0, SystemId);
        /// <summary>
        /// Stored as a double and truncated toward zero, so a stored 2.7 gives 2 metres per second.
        /// </summary>
        private int MaxStoppedSpeedInMetresPerSecond => (int)_preferencesWrapper.Get("Tracking.MaxStoppedSpeedInMetresPerSecond", 0d, SystemId);
        private int DistanceReportFrequencyInMetres => _preferencesWrapper.Get("Tracking.DistanceReportFrequencyInMetres", 0, SystemId);
        /// <summary>
        /// These Android location settings are used only by GetLocationCriteria, and only when
        /// UseLocationCriteria is true.
        /// </summary>
        private bool GPSLocationAndroidUseLocationCriteria => _preferencesWrapper.Get("GPSLocation.Android.UseLocationCriteria", false, SystemId);
        private LocationCriteria.Accuracy GPSLocationAndroidLocationAccuracy => _preferencesWrapper.Get("GPSLocation.Android.LocationAccuracy", LocationCriteria.Accuracy.High, SystemId);
        private bool GPSLocationAndroidAltitudeRequired => _preferencesWrapper.Get("GPSLocation.Android.AltitudeRequired", false, SystemId);
        private LocationCriteria.Accuracy GPSLocationAndroidBearingAccuracy => _preferencesWrapper.Get("GPSLocation.Android.BearingAccuracy", LocationCriteria.Accuracy.NoRequirement, SystemId);
        private bool GPSLocationAndroidBearingRequired => _preferencesWrapper.Get("GPSLocation.Android.BearingRequired", false, SystemId);
        private bool GPSLocationAndroidCostAllowed => _preferencesWrapper.Get("GPSLocation.Android.CostAllowed", false, SystemId);
        private LocationCriteria.Accuracy GPSLocationAndroidHorizontalAccuracy => _preferencesWrapper.Get("GPSLocation.Android.HorizontalAccuracy", LocationCriteria.Accuracy.NoRequirement, SystemId);
        private LocationCriteria.Power GPSLocationAndroidPowerRequirement => _preferencesWrapper.Get("GPSLocation.Android.PowerRequirement", LocationCriteria.Power.NoRequirement, SystemId);
        private LocationCriteria.Accuracy GPSLocationAndroidSpeedAccuracy => _preferencesWrapper.Get("GPSLocation.Android.SpeedAccuracy", LocationCriteria.Accuracy.NoRequirement, SystemId);
        private bool GPSLocationAndroidSpeedRequired => _preferencesWrapper.Get("GPSLocation.Android.SpeedRequired", false, SystemId);
        private LocationCriteria.Accuracy GPSLocationAndroidVerticalAccuracy => _preferencesWrapper.Get("GPSLocation.Android.VerticalAccuracy", LocationCriteria.Accuracy.NoRequirement, SystemId);

        /// <summary>
        /// Falls back to an empty string when there is no active system, and that value still
        /// serves as the preferences key.
        /// </summary>
        private string SystemId => _hostSystemProvider.GetActiveSystem()?.Id ?? string.Empty;

        /// <summary>
        /// Set only from the result of StartListening and cleared in the finally block of
        /// StopTracking.
        /// </summary>
        public bool IsTracking { get; private set; }

        public void StartTracking()
        {
            _logger.LogMessage(LogLevel.Info, nameof(StartTracking)); 

            // Any exception is logged and swallowed; the assignment is then skipped, so IsTracking
            // keeps its previous value.
            try
            {
                IsTracking = StartListening();
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
            }
        }

        private bool StartListening()
        {
            _logger.LogMessage(LogLevel.Info, nameof(StartListening));

            var currentWorkflowId = _hostSystemProvider.GetActiveSystem()?.WorkflowId ?? string.Empty;

            // The comparison ignores case, so a workflow id of "CNC" also turns tracking off.
            if (currentWorkflowId.ToLowerInvariant() == "cnc")
            {
                return false;
            }
            // A zero frequency, which is also the default when the setting is unset, leaves
            // tracking off.
            if (TimedReportFrequencyInSeconds == 0)
            {
                return false;
            }

            // An already listening controller counts as started and is not re-initialized, so
            // changed settings are not passed on until it stops.
            if (_journeyTrackingController.IsListening)
            {
                return true;
            }

            var journeyTrackingParms = GetJourneyTrackingParms();

            // This reports only that initialization began; StartListening on the controller is
            // called later from OnTrackingInitalised.
            var started = _journeyTrackingController.InitializeTracking(journeyTrackingParms);                        

            return started;
        }

        private JourneyTrackingParms GetJourneyTrackingParms()
        {
            // The settings are taken as they stand at start. TotalDistanceInMetres is seeded from
            // the saved value, so the odometer resumes from the last saved total rather than from
            // 0.
            return new JourneyTrackingParms
            {
                OnTrackingEvent = OnTrackingEvent,
                OnTrackingStatusChanged = OnStatusChanged,
                OnTrackingInitialized = OnTrackingInitalised,
                GPSMonitorFrequencyInSeconds = GpsMonitorFrequencyInSeconds,
                StoppedDurationInSeconds = StoppedDurationInSeconds,
                SignificantlyStoppedDurationInSeconds = SignificantlyStoppedDurationInSeconds,
                MaxAccuraccyInMetres = MaximumAccuracyInMetres,
                MaxLocationWanderInMetres = MaxLocationWanderInMetres,
                MaxStoppedSpeedInMetresPerSecond = MaxStoppedSpeedInMetresPerSecond,
                DistanceReportFrequencyInMetres = DistanceReportFrequencyInMetres,
                TimedReportFrequencyInSeconds = TimedReportFrequencyInSeconds,
                TotalDistanceInMetres = _preferencesWrapper.Get("Tracking.TotalDistanceInMetres", 0d, SystemId),
                OnSaveTotalDistanceInMetres = OnSaveTotalDistanceInMetres,
                LocationCriteria = GetLocationCriteria()
            };
        }

        private LocationCriteria GetLocationCriteria()
        {
            // Returns null when UseLocationCriteria is false, so no Android criteria are passed to
            // the controller.
            return !GPSLocationAndroidUseLocationCriteria ? null : new LocationCriteria
            {
                LocationAccuracy = GPSLocationAndroidLocationAccuracy,
                AltitudeRequired = GPSLocationAndroidAltitudeRequired,
                BearingAccuracy = GPSLocationAndroidBearingAccuracy,
                BearingRequired = GPSLocationAndroidBearingRequired,
                CostAllowed = GPSLocationAndroidCostAllowed,
                HorizontalAccuracy = GPSLocationAndroidHorizontalAccuracy,
                PowerRequirement = GPSLocationAndroidPowerRequirement,
                SpeedAccuracy = GPSLocationAndroidSpeedAccuracy,
                SpeedRequired = GPSLocationAndroidSpeedRequired,
                VerticalAccuracy = GPSLocationAndroidVerticalAccuracy
            };
        }

        private void OnSaveTotalDistanceInMetres(double totalDistanceInMetres)
        {
            // Written with the invariant culture so the decimal separator is always a dot,
            // whatever the device locale, when it is read back as a double in
            // GetJourneyTrackingParms.
            _preferencesWrapper.Set("Tracking.TotalDistanceInMetres", totalDistanceInMetres.ToString(CultureInfo.InvariantCulture), SystemId);
        }

        /// <summary>
        /// Runs once the controller reports it is initialized, and this is the step that starts
        /// listening.
        /// </summary>
        private void OnTrackingInitalised() { _journeyTrackingController.StartListening(); }
        
        /// <summary>
        /// An event code outside the four handled here throws ArgumentOutOfRangeException back to
        /// whoever invoked this callback.
        /// </summary>
        private void OnTrackingEvent(TrackingEvent trackingEvent)
        {
            switch (trackingEvent.EventCode)                
            {
                case EventCode.TimedReport:
                case EventCode.Stopped:
                    SendTrackingEvent(trackingEvent);
                    break;
                case EventCode.Moving:
                case EventCode.DistanceLog:
                    SendTrackingEvent(trackingEvent);
                    // Moving and distance reports also give queued background work a chance to
                    // run.
                    _iosBackgroundProcessor.ProcessTasks();
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Unknown EventCode: {trackingEvent.EventCode}");
            }            
        }

        private void SendTrackingEvent(TrackingEvent trackingEvent)
        {
            _logger.LogMessage(LogLevel.Info, nameof(SendTrackingEvent));
            // Fire-and-forget: the callback returns at once and is not told of failures, which
            // SendTrackingEventAsync logs instead.
            Task.Run(async () => await SendTrackingEventAsync(trackingEvent));
        }

        private async Task SendTrackingEventAsync(TrackingEvent trackingEvent)
        {
            _logger.LogMessage(LogLevel.Info, nameof(SendTrackingEventAsync));

            try
            {
                var locationUpdate = trackingEvent.LocationUpdate;
                // Battery level is the 0–1 charge fraction scaled and truncated to a byte, so
                // 0.875 becomes 87. GpsFix depends on the configured maximum accuracy. Course is
                // truncated to a whole number.
                var trackedEvent = new TrackedEvent
                {
                    EventDateTime = locationUpdate.Time,
                    EventCode = (int)trackingEvent.EventCode,
                    DeviceId = _deviceInfo.DeviceId(),
                    DeviceType = DeviceType,
                    TrackerBatteryPercent = (byte)(_batteryHelper.ChargeLevel * 100),
                    GpsFix = locationUpdate.CheckLocationHasFix(MaximumAccuracyInMetres),
                    Latitude = locationUpdate.Latitude,
                    Longitude = locationUpdate.Longitude,
                    SpeedInMetresPerSecond = (float)locationUpdate.SpeedInMetresPerSecond,
                    Course = (int)locationUpdate.Course,
                    Hacc = (float)locationUpdate.AccuracyInMetres,
                    OdometerInMetres = trackingEvent.TotalDistanceInMeters
                };
                // The device id goes both as an argument and inside the event itself.
                await _tmcClient.SendProcessTrackedEvent(trackedEvent.DeviceId, trackedEvent);
            }
            catch (Exception exc)
            {
                _logger.LogException(LogLevel.Error, exc);
            }
        } 
        
        private void OnStatusChanged()
        {
        }

        /// <summary>
        /// Data is cleared and listening stopped only if tracking was on, but IsTracking ends false
        /// in every case, even after an exception.
        /// </summary>
        public void StopTracking()
        {
            _logger.LogMessage(LogLevel.Info, nameof(StopTracking));
            try
            {
                if (IsTracking)
                {
                    // Clearing comes before stopping, so the controller's distance and the saved
                    // total are both reset while the controller may still be listening.
                    ClearTrackingData();

                    if (_journeyTrackingController.IsListening)
                    {
                        _journeyTrackingController.StopListening();
                    }
                }
            }
            catch (Exception exc)
            {
                _logger.LogException(LogLevel.Error, exc);
            }
            finally
            {
                IsTracking = false;
            }
        }

        /// <summary>
        /// Does nothing unless the controller is listening and the mapping yields at least one
        /// geofence. The session status changes only after monitoring is handed to the controller.
        /// </summary>
        public void StartMonitoringForArrival(List<Geofence> geofences, Action<bool> hasArrivedAtSite)
        {
            if (_journeyTrackingController.IsListening)
            {
                var geoFences = ConvertGeofences(geofences);

                if (geoFences.Any())
                {
                    _journeyTrackingController.StartMonitoringForArrival(geoFences, hasArrivedAtSite);

                    _app.TmcUserSession.GeofenceTrackingStatus = GeofenceTrackingStatus.MonitoringForArrival;
                }
            }
        }

        /// <summary>
        /// Also sets the session status to Disabled, but only while the controller is listening;
        /// otherwise the status is left as it was.
        /// </summary>
        public void StopMonitoringForArrival()
        {
            if (_journeyTrackingController.IsListening)
            {
                _journeyTrackingController.StopMonitoringForArrival();

                _app.TmcUserSession.GeofenceTrackingStatus = GeofenceTrackingStatus.Disabled;
            }
        }

        /// <summary>
        /// Works like StartMonitoringForArrival but for departure, with the same listening and
        /// non-empty preconditions.
        /// </summary>
        public void StartMonitoringForDeparture(List<Geofence> geofences, Action<bool> hasDepartedFromSite)
        {
            if (_journeyTrackingController.IsListening)
            {
                var geoFences = ConvertGeofences(geofences);

                if (geoFences.Any())
                {
                    _journeyTrackingController.StartMonitoringForDeparture(geoFences, hasDepartedFromSite);

                    _app.TmcUserSession.GeofenceTrackingStatus = GeofenceTrackingStatus.MonitoringForDeparture;
                }
            }
        }

        public void StopMonitoringForDeparture()
        {
            if (_journeyTrackingController.IsListening)
            {
                _journeyTrackingController.StopMonitoringForDeparture();

                _app.TmcUserSession.GeofenceTrackingStatus = GeofenceTrackingStatus.Disabled;
            }
        }

        /// <summary>
        /// A new mapper is made on each call and no state is kept between calls.
        /// </summary>
        private List<GeofenceParms> ConvertGeofences(List<Geofence> geofences)
        {
            var geofenceMapper = new GeofenceMapper();

            return geofenceMapper.Map(geofences);
        }

        /// <summary>
        /// Public as well as used by StopTracking. Once the saved key is removed, the next start
        /// reads the default 0d and the odometer restarts from zero.
        /// </summary>
        public void ClearTrackingData()
        {
            _journeyTrackingController.ResetTrackedDistance();

            _preferencesWrapper.Remove("Tracking.TotalDistanceInMetres", SystemId);
        }
    }
}
