/*
 * Runs a cancellable background loop that calls the report callback at a fixed interval after an
 * initial delay. Each start cancels the previous loop and creates a new cancellation source, so
 * once pending delays finish only the latest loop keeps reporting. Nothing starts when timed
 * reports are disabled in the parameters.
 */
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
namespace Elnobex.Mobile.Tracking
{
    internal class JourneyTrackingTimer : IJourneyTrackingTimer
    {
        private readonly ILogger _logger;
        private readonly JourneyTrackingParms _journeyTrackingParms;
        private readonly Action _onTimedReportRequested;
        private CancellationTokenSource _cancellationTokenSource;
        public JourneyTrackingTimer(JourneyTrackingParms journeyTrackingParms, Action onTimedReportRequested)
        {
            _logger = ServiceLocator.Resolve<ILogger>();
            _journeyTrackingParms = journeyTrackingParms ?? throw new ArgumentNullException(nameof(journeyTrackingParms));
            _onTimedReportRequested = onTimedReportRequested ?? throw new ArgumentNullException(nameof(onTimedReportRequested));
        }
        public void StartTimedUpdates(bool delayStart, LocationUpdate stickyLocation)
        {
            _logger.LogMessage(LogLevel.Info, "StartTimedUpdates");
            if (!_journeyTrackingParms.CheckTimedReportsEnabled())
            {
                return;
            }
            StopTimedUpdates();
            var initialDelayInSeconds = GetInitialDelayInSeconds(delayStart, stickyLocation);
            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;
            Task.Run(() => GetTimerTask(initialDelayInSeconds, _journeyTrackingParms.TimedReportFrequencyInSeconds, cancellationToken), cancellationToken);
        }
        private int GetInitialDelayInSeconds(bool delayStart, LocationUpdate stickyLocation)
        {
            // A delayed start waits a full report interval. Otherwise the first report comes after
            // 1 second if a sticky fix exists, and after 10 seconds if not. With a 120 second
            // frequency, the delays are 120, 1 or 10 seconds.
            return delayStart ? _journeyTrackingParms.TimedReportFrequencyInSeconds : stickyLocation != null ? 1 : 10;
        }
        public void StopTimedUpdates()
        {
            _logger.LogMessage(LogLevel.Info, "StopTimedUpdates");
            _cancellationTokenSource?.Cancel();
        }
        private async Task GetTimerTask(int initialDelayInSeconds, int intervalInSeconds, CancellationToken cancellationToken)
        {
            try
            {
                // The delays are not given the token, so a cancellation is noticed only when a
                // delay ends. The loop then exits before reporting again.
                await Task.Delay(TimeSpan.FromSeconds(initialDelayInSeconds));
                while (!cancellationToken.IsCancellationRequested)
                {
                    _onTimedReportRequested?.Invoke();
                    await Task.Delay(TimeSpan.FromSeconds(intervalInSeconds));
                }
            }
            catch (TaskCanceledException)
            {
                // Do nothing.
            }
            catch (Exception e)
            {
                // Any other failure, including one thrown by the callback, ends the loop after it
                // is logged.
                _logger.LogException(Logging.LogLevel.Error, e);
            }
        }
    }
}
