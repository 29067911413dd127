/*
 * Connects a platform location source to a processor and a timer to drive journey tracking.
 * InitializeTracking gives the platform three callbacks. Location updates then go to the
 * processor, status changes start or stop the timer, and each timer tick asks the processor for a
 * timed report. StartListening builds a fresh timer and processor from the current parameters, so
 * it must run before the platform delivers locations. The processor and timer share the parameter
 * object by reference, so the geofence monitoring methods change their behaviour in place. Most
 * calls are wrapped in a timed log event that records listening state and availability.
 */
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking.Enums;
using Elnobex.Mobile.Tracking.Models;
using System;
using System.Collections.Generic;
namespace Elnobex.Mobile.Tracking
{
    public class JourneyTrackingController : IJourneyTrackingController
    {
        private readonly ILogger _logger;
        private readonly IPlatformTracking _platformTracking;
        private JourneyTrackingParms _parms;
        private JourneyTrackingProcessor _processor;
        private JourneyTrackingTimer _timer;
        /// <summary>
        /// The parameterless path resolves the platform tracker from the service locator. The other
        /// constructor takes it directly and throws on null.
        /// </summary>
        public JourneyTrackingController() : this(ServiceLocator.Resolve<IPlatformTracking>())
        {
        }
        public JourneyTrackingController(IPlatformTracking platformTracking)
        {
            _logger = ServiceLocator.Resolve<ILogger>();
            _platformTracking = platformTracking ?? throw new ArgumentNullException(nameof(platformTracking));
        }
        public bool IsListening => _platformTracking.IsListening;
        public TrackingAvailabilty Availability => _platformTracking.Availability;
        /// <summary>
        /// Stores the parameters and registers the callbacks with the platform. The result is true
        /// only if the platform reports it is listening once its own initialisation returns. The
        /// monitoring frequency is converted from seconds to milliseconds, so 5 seconds becomes
        /// 5000. A minimum distance of 0 lets every update through regardless of distance.
        /// </summary>
        public bool InitializeTracking(JourneyTrackingParms parms)
        {
            _parms = parms;
            Guid id = _logger.StartTimedEvent();
            var platformParms = new PlatformTrackingParms(
                _parms.LocationCriteria,
                _parms.GPSMonitorFrequencyInSeconds * 1000, // listenerMinTimeInMS
                0, // listenerMinDistanceInMeters,
                OnTrackingInitialized, // Action onLocationTrackingInitialized,
                OnLocationUpdate, // Action<LocationUpdate> onLocationUpdate,
                OnStatusChanged); // Action onStatusChanged,
            _platformTracking.InitializeTracking(platformParms);
            _logger.CompleteTimedEvent(id, "InitializeTracking", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
            if (!_platformTracking.IsListening)
            {
                return false;
            }
            return true;
        }
        private void OnTrackingInitialized()
        {
            Guid id = _logger.StartTimedEvent();
            _parms.OnTrackingInitialized?.Invoke();
            _logger.CompleteTimedEvent(id, "OnTrackingInitialized", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
        }
        /// <summary>
        /// Only replaces the stored reference. An existing processor and timer keep the object they
        /// were built with until the next StartListening creates new ones.
        /// </summary>
        public void UpdateJourneyTrackingData(JourneyTrackingParms parms)
        {
            _parms = parms;
        }
        public void StartListening()
        {
            Guid id = _logger.StartTimedEvent();
            if (IsListening)
            {
                return;
            }
            // Stops the previous timer loop before replacing it. The old loop's callback reads the
            // current processor field, so without this it would keep firing alongside the new
            // loop.
            _timer?.StopTimedUpdates();
            _timer = new JourneyTrackingTimer(_parms, OnTimedReportRequested);
            // A new processor takes its starting total distance from the parameters and has no
            // sticky location yet.
            _processor = new JourneyTrackingProcessor(_parms, _timer);
            _platformTracking.StartListening();
            // A fresh processor has no sticky location, so the first timed report comes after 10
            // seconds.
            _timer.StartTimedUpdates(false, _processor.StickyLocation);
            _logger.CompleteTimedEvent(id, "StartListening", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
        }
        /// <summary>
        /// Depends on StartListening having created the processor.
        /// </summary>
        private void OnLocationUpdate(LocationUpdate locationUpdate)
        {
            _processor.ProcessNewLocation(locationUpdate);
        }
        public void StopListening()
        {
            if (!IsListening)
            {
                return;
            }
            Guid id = _logger.StartTimedEvent();
            _platformTracking.StopListening();
            _timer.StopTimedUpdates();
            _logger.CompleteTimedEvent(id, "StopListening", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
        }
        private void OnStatusChanged()
        {
            // The caller is told of every status change, even when not listening. The timer is
            // only touched while listening.
            _parms.OnTrackingStatusChanged?.Invoke();
            if (!IsListening)
            {
                return;
            }
            Guid id = _logger.StartTimedEvent();
            // Timed reports stop for any availability other than Available or
            // AvailableForegroundOnly. Otherwise they restart, after 1 second if the processor
            // already has a sticky fix and after 10 seconds if not.
            if (Availability != TrackingAvailabilty.Available && Availability != TrackingAvailabilty.AvailableForegroundOnly)
            {
                _timer.StopTimedUpdates();
            }
            else
            {
                _timer.StartTimedUpdates(false, _processor.StickyLocation);
            }
            _logger.CompleteTimedEvent(id, "OnStatusChanged", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
        }
        private void OnTimedReportRequested()
        {
            _processor.CheckForTimedReport();
        }
        /// <summary>
        /// Arrival and departure callbacks are mutually exclusive. This clears the departure
        /// callback, installs the geofences and arms arrival detection. The processor checks for
        /// arrival when motion stops and disables monitoring after one positive result. Nothing
        /// changes if no parameters have been stored yet.
        /// </summary>
        public void StartMonitoringForArrival(List<GeofenceParms> geofences, Action<bool> hasArrivedAtSite)
        {
            Guid id = _logger.StartTimedEvent();
            if (_parms != null)
            {
                _parms.HasDepartedFromSite = null;
                _parms.Geofences = geofences;
                _parms.TrackingStrategyState = GeofenceStrategyState.MonitoringForArrival;
                _parms.HasArrivedAtSite = hasArrivedAtSite;
            }
            _logger.CompleteTimedEvent(id, "StartMonitoringForArrival", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
        }
        /// <summary>
        /// Mirror of arrival monitoring. The processor checks for departure on each movement and
        /// fires the callback once, after which the state is Disabled.
        /// </summary>
        public void StartMonitoringForDeparture(List<GeofenceParms> geofences, Action<bool> hasDepartedFromSite)
        {
            Guid id = _logger.StartTimedEvent();
            if (_parms != null)
            {
                _parms.HasArrivedAtSite = null;
                _parms.Geofences = geofences;
                _parms.TrackingStrategyState = GeofenceStrategyState.MonitoringForDeparture;
                _parms.HasDepartedFromSite = hasDepartedFromSite;
            }
            _logger.CompleteTimedEvent(id, "StartMonitoringForDeparture", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
        }
        /// <summary>
        /// Clears the geofences and disables the strategy whichever mode was active. Only the
        /// arrival callback is cleared.
        /// </summary>
        public void StopMonitoringForArrival()
        {
            Guid id = _logger.StartTimedEvent();
            if (_parms != null)
            {
                _parms.HasArrivedAtSite = null;
                _parms.Geofences = null;
                _parms.TrackingStrategyState = GeofenceStrategyState.Disabled;
            }
            _logger.CompleteTimedEvent(id, "StopMonitoringForArrival", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
        }
        /// <summary>
        /// Same as stopping arrival monitoring, except that only the departure callback is cleared.
        /// </summary>
        public void StopMonitoringForDeparture()
        {
            Guid id = _logger.StartTimedEvent();
            if (_parms != null)
            {
                _parms.HasDepartedFromSite = null;
                _parms.Geofences = null;
                _parms.TrackingStrategyState = GeofenceStrategyState.Disabled;
            }
            _logger.CompleteTimedEvent(id, "StopMonitoringForDeparture", new Dictionary<string, object>
            {
                ["TrackingStatus"] = _platformTracking.IsListening ? "Running" : "Stopped",
                ["Availability"] = Availability
            });
        }
        /// <summary>
        /// Requires a processor, so StartListening must have run first.
        /// </summary>
        public void ResetTrackedDistance()
        {
            _processor.ResetTrackedDistance();
        }
    }
}
