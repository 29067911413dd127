/*
 * Tracks how long the user has gone without touching the screen and raises
 * MaxInactivityPeriodElapsed once that reaches a configured period. Start subscribes to global
 * touches, sets or restores the last-interaction timestamp and evaluates. Touches only move the
 * timestamp forward, while one Timeout is armed for the remaining time and re-evaluates when it
 * fires. Once the period has passed the event is raised, later touches are ignored and no timer is
 * armed until Start runs again. The timestamp is persisted as a single InactivityState record
 * through the Couchbase data service.
 */
using System;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.GlobalTouchService;
using Elnobex.Mobile.Core.Utils;
using Elnobex.Mobile.Logging;

namespace Elnobex.Mobile.Core.InactivityService
{
    public class InactivityService : IInactivityService
    {
        public InactivityService(ITimeout timeout, IGlobalTouchService globalTouchService, ICouchbaseDataService couchbaseDataService, ILogger logger, IDateTimeProvider dateTimeProvider)
        {
            _timeout = timeout;
            _globalTouchService = globalTouchService;
            _couchbaseDataService = couchbaseDataService;
            _logger = logger;
            _dateTimeProvider = dateTimeProvider;
        }

        public event EventHandler MaxInactivityPeriodElapsed;

        /// <summary>
        /// Start may be called again while running: it resets the elapsed flag, replaces the period
        /// and re-arms the timer, since Timeout.Start cancels any pending delay.
        /// </summary>
        public void Start(TimeSpan maxInactivityPeriod, bool restoreState)
        {
            _maxInactivityPeriodElapsed = false;
            _maxInactivityPeriod = maxInactivityPeriod;

            _logger.LogMessage(LogLevel.Trace, $"Start maxInactivityPeriod=[{_maxInactivityPeriod}] restoreState=[{restoreState}]");

            // The flag keeps repeated Start calls from subscribing the same handler more than
            // once.
            if (!_isSubscribedToGlobalTouchEvent)
            {
                _globalTouchService.Subscribe(OnGlobalTouchEvent);
                _isSubscribedToGlobalTouchEvent = true;
            }

            if (restoreState)
            {
                RestoreState();

                // With no known interaction, the period starts now.
                if (_lastInteractionUtc == default)
                {
                    UpdateLastInteractionTimestamp();
                }
            }
            else
            {
                UpdateLastInteractionTimestamp();
            }

            EvaluateInactivityPeriod();
        }

        public void Stop(bool clearState)
        {
            _logger.LogMessage(LogLevel.Trace, $"Stop");

            // Cancelling first ensures no pending callback re-evaluates after the service has
            // stopped.
            _timeout.Cancel();
            _globalTouchService.Unsubscribe(OnGlobalTouchEvent);
            _isSubscribedToGlobalTouchEvent = false;
            _maxInactivityPeriodElapsed = false;

            // A cleared state persists the default timestamp. A later Start that restores it waits
            // the full period from that Start.
            if (clearState)
            {
                _lastInteractionUtc = default;
                SaveState();
            }
        }

        public void SaveState()
        {
            _logger.LogMessage(LogLevel.Trace, $"SaveState _lastInteractionUtc=[{_lastInteractionUtc}]");

            // Only the first stored record is used, or a new one is created, so there is at most
            // one record written by this method.
            var inactivityState = _couchbaseDataService.GetAll<InactivityState>().FirstOrDefault() ?? new InactivityState();
            inactivityState.LastInteractionUtc = _lastInteractionUtc;
            _couchbaseDataService.Save(inactivityState);
        }

        private void RestoreState()
        {
            var inactivityState = _couchbaseDataService.GetAll<InactivityState>().FirstOrDefault();

            if (inactivityState != null)
            {
                _lastInteractionUtc = inactivityState.LastInteractionUtc;

                _logger.LogMessage(LogLevel.Trace, $"RestoreState _lastInteractionUtc=[{_lastInteractionUtc}]");
            }
            else
            {
                // With no stored record, the default timestamp makes Start begin the period from
                // now.
                _lastInteractionUtc = default;
            }
        }

        private void OnGlobalTouchEvent(object sender, EventArgs e)
        {
            // After the event has been raised, touches no longer reset the clock, so the elapsed
            // state holds until the next Start.
            if (!_maxInactivityPeriodElapsed)
            {
                UpdateLastInteractionTimestamp();
            }
        }

        private void UpdateLastInteractionTimestamp()
        {
            _lastInteractionUtc = _dateTimeProvider.GetCurrentDateTimeOffsetUtc();

            _logger.LogMessage(LogLevel.Trace, $"UpdateLastInteractionTimestamp _lastInteractionUtc=[{_lastInteractionUtc}]");
        }

        private TimeSpan CalculateTimeoutDuration()
        {
            // Without a known interaction, the full period is waited.
            if (_lastInteractionUtc == default)
            {
                return _maxInactivityPeriod;
            }

            var timeSinceLastInteraction = CalculateTimeSinceLastInteraction();

            if (timeSinceLastInteraction >= _maxInactivityPeriod)
            {
                return TimeSpan.Zero;
            }

            // With a 10-minute period and 4 minutes since the last touch, the timer is armed for 6
            // minutes. The result never goes below zero, because Task.Delay rejects negative
            // delays.
            return _maxInactivityPeriod - timeSinceLastInteraction;
        }

        private TimeSpan CalculateTimeSinceLastInteraction()
        {
            var currentDateTimeOffsetUtc = _dateTimeProvider.GetCurrentDateTimeOffsetUtc();

            // A last interaction later than now, such as after the clock is set back, returns
            // MaxValue so the period counts as elapsed.
            if (_lastInteractionUtc > currentDateTimeOffsetUtc)
            {
                return TimeSpan.MaxValue;
            }

            return currentDateTimeOffsetUtc - _lastInteractionUtc;
        }

        private bool IsMaxInactivityPeriodElapsed()
        {
            // An unknown timestamp or a zero period never counts as elapsed, so evaluation arms
            // the timer instead of raising the event.
            if (_lastInteractionUtc == default || _maxInactivityPeriod == default)
            {
                return false;
            }

            return CalculateTimeSinceLastInteraction() >= _maxInactivityPeriod;
        }

        private void OnTimeoutElapsed()
        {
            _logger.LogMessage(LogLevel.Trace, "Inactivity timeout elapsed, evaluating inactivity period");

            EvaluateInactivityPeriod(); 
        }

        private void EvaluateInactivityPeriod()
        {
            if (IsMaxInactivityPeriodElapsed())
            {
                _logger.LogMessage(LogLevel.Trace, "Maximum inactivity period has elapsed, triggering MaxInactivityPeriodElapsed event");

                _maxInactivityPeriodElapsed = true;

                // The flag is set before raising, so touches arriving from handlers during the
                // event are already ignored; returning here leaves no timer running.
                RaiseMaxInactivityPeriodElapsedEvent();
                return;
            }

            var timeoutDuration = CalculateTimeoutDuration();

            // Touches do not restart the timer. With a 5-minute period and a touch at minute 3,
            // the timer still fires at minute 5, finds 2 minutes of inactivity and re-arms for the
            // remaining 3.
            _timeout.Start(timeoutDuration, OnTimeoutElapsed);

            _logger.LogMessage(LogLevel.Trace, $"Inactivity timeout started with timeoutDuration=[{timeoutDuration}]");
        }

        private void RaiseMaxInactivityPeriodElapsedEvent()
        {
            MaxInactivityPeriodElapsed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Mutable state shared by Start, Stop, the touch handler and the timer callback; a default
        /// timestamp means no interaction is known.
        /// </summary>
        private TimeSpan _maxInactivityPeriod;
        private DateTimeOffset _lastInteractionUtc;
        private bool _isSubscribedToGlobalTouchEvent;
        private bool _maxInactivityPeriodElapsed;

        private readonly ITimeout _timeout;
        private readonly IGlobalTouchService _globalTouchService;
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly ILogger _logger;
        private readonly IDateTimeProvider _dateTimeProvider;
    }
}
