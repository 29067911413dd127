/*
 * Turns a stream of location updates into motion state, travelled distance and tracking events.
 * Each update is checked for a usable fix and compared against reference locations to detect
 * movement and significant movement. Fixes are measured against a sticky location that moves only
 * when the device wanders beyond a set distance. Stopped and significantly stopped states come
 * from the time elapsed since the last significant movement, and arrival and departure callbacks
 * are raised from these transitions. The timer calls CheckForTimedReport on its own thread, so
 * location processing, timed reports and distance resets share one lock.
 */
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking.Enums;
using Elnobex.Mobile.Tracking.Helpers;
using Elnobex.Mobile.Tracking.Models;
using System;
namespace Elnobex.Mobile.Tracking
{
    internal class JourneyTrackingProcessor
    {
        private readonly ILogger _logger;
        private readonly JourneyTrackingParms _parms;
        private readonly IJourneyTrackingTimer _timer;
        private readonly LocationHelper _locationHelper = new LocationHelper();
        /// <summary>
        /// Set by each tracked update and cleared by each timed report, so a report can tell
        /// whether the location is fresh.
        /// </summary>
        private bool _isNewLocation;
        /// <summary>
        /// Start of the window used to decide stopped states. It is reset on the first sticky fix
        /// and on every significant movement.
        /// </summary>
        private DateTime _potentiallyStoppedTime;
        /// <summary>
        /// Total at which the last distance report fired. The next report fires once the total
        /// reaches this value plus the report frequency.
        /// </summary>
        private double _metresAtLastDistanceEvent;
        private readonly object _locationLock = new object();
        public JourneyTrackingProcessor(JourneyTrackingParms parms, IJourneyTrackingTimer timer)
        {
            _logger = ServiceLocator.Resolve<ILogger>();
            _parms = parms ?? throw new ArgumentNullException(nameof(parms));
            _timer = timer ?? throw new ArgumentNullException(nameof(timer));
            // Seeding from the parameters lets a new processor continue the saved total rather
            // than restart at zero.
            TotalDistanceInMetres = _parms.TotalDistanceInMetres;
        }
        internal double TotalDistanceInMetres { get; private set; }
        internal LocationUpdate CurrentLocation { get; private set; }
        internal LocationUpdate LastMovementLocation { get; private set; }
        internal LocationUpdate LastSignificantMovementLocation { get; private set; }
        internal LocationUpdate LastFixLocation { get; private set; }
        /// <summary>
        /// Anchor fix for distance. It moves only when a new fix is farther away than the wander
        /// limit.
        /// </summary>
        internal LocationUpdate StickyLocation { get; private set; }
        public void ProcessNewLocation(LocationUpdate locationUpdate)
        {
            lock (_locationLock)
            {
                var hasFix = locationUpdate.CheckLocationHasFix(_parms.MaxAccuraccyInMetres);
                // When location tracking is off, only the last fix is remembered, so motion state,
                // distance and events stay unchanged.
                if (!_parms.CheckTrackingLocations())
                {
                    if (hasFix)
                    {
                        SetLastFixLocation(locationUpdate);
                    }
                    return;
                }
                SetCurrentLocation(locationUpdate);
                CompareNewLocation(locationUpdate);
                ProcessFixLocation(locationUpdate, hasFix);
            }
        }
        private void CompareNewLocation(LocationUpdate locationUpdate)
        {
            // Comparison is skipped when neither motion events nor location saving is enabled. The
            // first compared update seeds both movement references.
            if (!_parms.CheckMotionEventsEnabled() && !_parms.SaveLocations)
            {
                return;
            }
            if (LastMovementLocation == null)
            {
                LastMovementLocation = locationUpdate;
                LastSignificantMovementLocation = locationUpdate;
                SaveLocation(LastSignificantMovementLocation);
            }
            else
            {
                CheckAndSaveLastLocation(locationUpdate);
            }
        }
        private void CheckAndSaveLastLocation(LocationUpdate locationUpdate)
        {
            // Any movement at all counts as moving, because the threshold is 0. Significant
            // movement needs the wander limit, for example 20 metres, measured against the last
            // significant location, and it reopens the stopped-time window.
            if (_locationHelper.CheckForMovement(locationUpdate, LastMovementLocation, 0))
            {
                LastMovementLocation = locationUpdate;
                OnMoving();
                if (_locationHelper.CheckForMovement(locationUpdate, LastSignificantMovementLocation, _parms.MaxLocationWanderInMetres))
                {
                    LastSignificantMovementLocation = locationUpdate;
                    _potentiallyStoppedTime = locationUpdate.Time;
                    OnSignificantlyMoving();
                    SaveLocation(LastSignificantMovementLocation);
                }
                else if (_locationHelper.CheckForImprovedLocation(LastSignificantMovementLocation, locationUpdate))
                {
                    // When an update is not far enough away to be significant, one the helper
                    // judges better replaces the reference without raising events. The movement
                    // reference below is handled the same way.
                    LastSignificantMovementLocation = locationUpdate;
                    SaveLocation(LastSignificantMovementLocation, true);
                }
            }
            else if (_locationHelper.CheckForImprovedLocation(LastMovementLocation, locationUpdate))
            {
                LastMovementLocation = locationUpdate;
            }
        }
        private void ProcessFixLocation(LocationUpdate locationUpdate, bool hasFix)
        {
            if (!hasFix)
            {
                return;
            }
            SetLastFixLocation(locationUpdate);
            // The first fix becomes the sticky anchor and opens the stopped-time window. No
            // distance is counted for it.
            if (StickyLocation == null)
            {
                SetStickyLocation(locationUpdate);
                _potentiallyStoppedTime = locationUpdate.Time;
                return;
            }
            var distanceTravelledInMetres = _locationHelper.CalculateDistanceInMetres(locationUpdate, StickyLocation);
            // With a 20 metre limit, a fix 15 metres from the anchor adds nothing and goes to the
            // stop checks. A fix 25 metres away adds 25 metres and becomes the new anchor. Drift
            // inside the limit is never counted.
            if (distanceTravelledInMetres > _parms.MaxLocationWanderInMetres)
            {
                IncreaseTotalDistance(distanceTravelledInMetres);
                SetStickyLocation(locationUpdate);
            }
            else
            {
                CheckIfStopped(locationUpdate);
            }
        }
        private void CheckIfStopped(LocationUpdate locationUpdate)
        {
            if (!_parms.CheckMotionEventsEnabled())
            {
                return;
            }
            if (MotionState != MotionState.Stopped)
            {
                ChangeMotionStateIfStopped(locationUpdate);
            }
            // Both states are timed from the same window start. With 60 and 300 seconds
            // configured, Stopped can follow 60 seconds after the last significant movement and
            // SignificantlyStopped 300 seconds after it. The significant event fires once, until
            // significant movement changes the state again.
            if (MotionState == MotionState.Stopped && SignificantMotionState != SignificantMotionState.SignificantlyStopped && _parms.CheckSignificantlyStoppedEnabled() && GetTimeSincePotentiallyStoppedInMs(locationUpdate.Time) >= _parms.SignificantlyStoppedDurationInSeconds * 1000)
            {
                OnSignificantlyStopped();
            }
        }
        private void ChangeMotionStateIfStopped(LocationUpdate locationUpdate)
        {
            var elapsedTimeInMs = GetTimeSincePotentiallyStoppedInMs(locationUpdate.Time);
            // Stopping needs both the elapsed time and a reported speed at or below the maximum.
            // Too little time, or too high a speed, only logs a message.
            if (elapsedTimeInMs >= _parms.StoppedDurationInSeconds * 1000)
            {
                var speed = locationUpdate.SpeedInMetresPerSecond;
                // Are we really going to be this slow, we fall off Speed quite a bit sometimes.
                if (speed <= _parms.MaxStoppedSpeedInMetresPerSecond)
                {
                    OnStopped();
                    SaveLocation(locationUpdate);
                    return;
                }
                _logger.LogMessage(LogLevel.Info, $"Going too fast to be stopped, speed in metres per second: {speed}");
            }
            else
            {
                _logger.LogMessage(LogLevel.Info, $"StoppedTimeDelta: {elapsedTimeInMs} is less than {_parms.StoppedDurationInSeconds * 1000}");
            }
        }
        private void OnMoving()
        {
            _logger.LogMessage(LogLevel.Info, "OnMoving");
            if (!_parms.CheckMotionEventsEnabled())
            {
                return;
            }
            if (MotionState != MotionState.Moving)
            {
                _logger.LogMessage(LogLevel.Info, "Started Moving");
                MotionState = MotionState.Moving;
            }
            // Departure is only checked while monitoring for departure. On success the strategy is
            // disabled before the callback, so the callback fires once.
            if (CurrentLocation == null || _parms.TrackingStrategyState != GeofenceStrategyState.MonitoringForDeparture)
            {
                return;
            }
            if (!HasDepartedSite())
            {
                return;
            }
            _parms.TrackingStrategyState = GeofenceStrategyState.Disabled;
            _parms.HasDepartedFromSite?.Invoke(true);
        }
        private bool HasDepartedSite()
        {
            _logger.LogMessage(LogLevel.Info, "HasDepartedSite");
            // Departure uses the helper's definitely-outside test on the latest update.
            return CurrentLocation != null && _locationHelper.IsLocationDefinitelyOutside(CurrentLocation, _parms.Geofences);
        }
        private void OnSignificantlyMoving()
        {
            _logger.LogMessage(LogLevel.Info, "OnSignificantlyMoving");
            // The event and the timer restart happen only on the transition into significant
            // movement. The delayed restart puts the next timed report a full interval after this
            // event.
            if (_parms.CheckMotionEventsEnabled() && SignificantMotionState != SignificantMotionState.SignificantlyMoving)
            {
                SignificantMotionState = SignificantMotionState.SignificantlyMoving;
                _parms.OnTrackingEvent?.Invoke(new TrackingEvent(EventCode.Moving, CurrentLocation, TotalDistanceInMetres));
                _timer.StartTimedUpdates(true, StickyLocation);
            }
        }
        private void OnStopped()
        {
            _logger.LogMessage(LogLevel.Info, $"{nameof(OnStopped)} TrackingStrategyState={_parms.TrackingStrategyState}");
            MotionState = MotionState.Stopped;
            // Arrival is only tested while monitoring for arrival. A positive result disables
            // monitoring before the callback, so the callback fires once.
            if (_parms.TrackingStrategyState != GeofenceStrategyState.MonitoringForArrival || !HasArrivedAtSite())
            {
                return;
            }
            _parms.TrackingStrategyState = GeofenceStrategyState.Disabled;
            _parms.HasArrivedAtSite?.Invoke(true);
        }
        /// <summary>
        /// The sticky anchor's centre is tried first. Otherwise the latest update gets a centre
        /// test when its accuracy is within the maximum, and the definitely-within test when it has
        /// no accuracy or a worse one. With a 50 metre maximum, a 30 metre reading is tested by its
        /// centre, and an 80 metre one must lie definitely inside.
        /// </summary>
        private bool HasArrivedAtSite()
        {
            _logger.LogMessage(LogLevel.Info, "HasArrivedAtSite");
            if (_locationHelper.IsLocationCentreWithin(StickyLocation, _parms.Geofences))
            {
                return true;
            }
            if (CurrentLocation == null)
            {
                return false;
            }
            return CurrentLocation.HasAccuracy && CurrentLocation.AccuracyInMetres <= _parms.MaxAccuraccyInMetres ? _locationHelper.IsLocationCentreWithin(CurrentLocation, _parms.Geofences) : _locationHelper.IsLocationDefinitelyWithin(CurrentLocation, _parms.Geofences);
        }
        private void OnSignificantlyStopped()
        {
            _logger.LogMessage(LogLevel.Info, "OnSignificantlyStopped");
            SignificantMotionState = SignificantMotionState.SignificantlyStopped;
            _parms.OnTrackingEvent?.Invoke(new TrackingEvent(EventCode.Stopped, CurrentLocation, TotalDistanceInMetres));
            _timer.StartTimedUpdates(true, StickyLocation);
        }
        private void SetCurrentLocation(LocationUpdate locationUpdate)
        {
            _isNewLocation = true;
            CurrentLocation = locationUpdate;
        }
        private void SetLastFixLocation(LocationUpdate locationUpdate)
        {
            LastFixLocation = locationUpdate;
        }
        private void SetStickyLocation(LocationUpdate locationUpdate)
        {
            StickyLocation = locationUpdate;
        }
        private void IncreaseTotalDistance(double metresMoved)
        {
            SetTotalDistance(TotalDistanceInMetres + metresMoved);
            // With a 1000 metre frequency and the last report at 0, reaching 1020 metres sends a
            // report and moves the threshold to 2020. The timer restarts so the next timed report
            // waits a full interval.
            if (!_parms.CheckDistanceReportsEnabled() || TotalDistanceInMetres < _metresAtLastDistanceEvent + _parms.DistanceReportFrequencyInMetres)
            {
                return;
            }
            _parms.OnTrackingEvent?.Invoke(new TrackingEvent(EventCode.DistanceLog, CurrentLocation, TotalDistanceInMetres));
            _metresAtLastDistanceEvent = TotalDistanceInMetres;
            _timer.StartTimedUpdates(true, StickyLocation);
        }
        private void SetTotalDistance(double totalDistanceInMetres)
        {
            TotalDistanceInMetres = totalDistanceInMetres;
            _parms.OnSaveTotalDistanceInMetres?.Invoke(totalDistanceInMetres);
        }
        private void SaveLocation(LocationUpdate locationUpdate, bool refineLocation = false)
        {
        }
        private double GetTimeSincePotentiallyStoppedInMs(DateTime newUpdateTime)
        {
            // The result is negative if the update's time is before the window start, and a
            // negative value never meets the stop durations.
            return (newUpdateTime - _potentiallyStoppedTime).TotalMilliseconds;
        }
        internal void CheckForTimedReport()
        {
            _logger.LogMessage(LogLevel.Info, "CheckForTimedReport");
            lock (_locationLock)
            {
                // No report is made until a tracked update has arrived.
                if (CurrentLocation == null)
                {
                    return;
                }
                var lastReportedTime = DateTime.UtcNow;
                // The report copies the latest position but stamps it with the current UTC time.
                // If no tracked update arrived since the previous report, accuracy is cleared so
                // the repeated position carries none.
                var timedReportTargetLocation = new LocationUpdate(CurrentLocation)
                {
                    Time = lastReportedTime
                };
                if (!_isNewLocation)
                {
                    timedReportTargetLocation.HasAccuracy = false;
                    timedReportTargetLocation.AccuracyInMetres = 0.0;
                }
                _isNewLocation = false;
                _parms.OnTrackingEvent?.Invoke(new TrackingEvent(EventCode.TimedReport, timedReportTargetLocation, TotalDistanceInMetres));
            }
        }
        /// <summary>
        /// Within this class, MotionState changes only in OnMoving and OnStopped, and
        /// SignificantMotionState only in the two significant handlers.
        /// </summary>
        public MotionState MotionState { get; set; }
        public SignificantMotionState SignificantMotionState { get; set; }
        /// <summary>
        /// The reset total is also handed to OnSaveTotalDistanceInMetres, so the persisted value
        /// starts again from zero.
        /// </summary>
        public void ResetTrackedDistance()
        {
            // Locked so a reset cannot interleave with an update that adds distance.
            lock (_locationLock)
            {
                SetTotalDistance(0);
                _metresAtLastDistanceEvent = 0;
            }
        }
    }
}
