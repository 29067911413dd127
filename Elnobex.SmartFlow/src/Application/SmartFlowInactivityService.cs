/*
 * Wraps the core inactivity service with settings read from preferences under the active system's
 * id. It re-raises the core service's elapsed event as MaxInactivityPeriodExpired, with this
 * object as sender. The settings are read on each access, so a change of active system takes
 * effect at the next start without rebuilding the service.
 */
using System;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.InactivityService;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.Application
{
    /// <summary>
    /// Runs the core inactivity timer with the active system's settings: Inactivity.Enabled turns
    /// it on and Inactivity.TimeoutInMinutes sets the period.
    /// </summary>
    public class SmartFlowInactivityService : ISmartFlowInactivityService
    {
        private const string EnabledKey = "Inactivity.Enabled";
        private const string TimeoutKey = "Inactivity.TimeoutInMinutes";

        private readonly IInactivityService _inactivityService;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly ILogger _logger;

        public SmartFlowInactivityService(IInactivityService inactivityService, IPreferencesWrapper preferencesWrapper, IHostSystemProvider hostSystemProvider, ILogger logger)
        {
            _inactivityService = inactivityService;
            _preferencesWrapper = preferencesWrapper;
            _hostSystemProvider = hostSystemProvider;
            _logger = logger;

            // Subscribed once for the service's lifetime; the event args pass through unchanged.
            _inactivityService.MaxInactivityPeriodElapsed += (sender, e) => MaxInactivityPeriodExpired?.Invoke(this, e);
        }

        public event EventHandler MaxInactivityPeriodExpired;

        /// <summary>
        /// A period of zero or less leaves the service off even when it is enabled.
        /// </summary>
        public bool IsInactivityServiceEnabled =>
            _preferencesWrapper.Get(EnabledKey, false, _hostSystemProvider.ActiveSystemId) && InactivityTimeoutValueInMinutes > 0;

        /// <summary>
        /// Defaults to 0 when unset, which makes IsInactivityServiceEnabled false.
        /// </summary>
        public int InactivityTimeoutValueInMinutes => _preferencesWrapper.Get(TimeoutKey, 0, _hostSystemProvider.ActiveSystemId);

        public void StartInactivityService(bool restoreState)
        {
            // The log records the timeout as read at this moment, before Start reads it again.
            _logger.LogMessage(LogLevel.Info, $"{nameof(StartInactivityService)} restoreState={restoreState}, timeoutInMinutes={InactivityTimeoutValueInMinutes}");
            // Start does not check IsInactivityServiceEnabled. A timeout of 15 is passed as
            // 00:15:00, and an unset timeout as TimeSpan.Zero.
            _inactivityService.Start(TimeSpan.FromMinutes(InactivityTimeoutValueInMinutes), restoreState);
        }

        public void StopInactivityService(bool clearState)
        {
            _logger.LogMessage(LogLevel.Info, $"{nameof(StopInactivityService)} clearState={clearState}");
            _inactivityService.Stop(clearState);
        }

        public void SaveState()
        {
            _inactivityService.SaveState();
        }
    }
}
