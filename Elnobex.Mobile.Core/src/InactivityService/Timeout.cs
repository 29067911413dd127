/*
 * One-shot timer that runs a callback after a delay, cancellable through a CancellationTokenSource
 * held in a field. Start cancels and disposes any earlier source, creates a new one and launches a
 * task that awaits the delay before invoking the callback. Cancellation ends the wait silently;
 * other errors are logged and not rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;

namespace Elnobex.Mobile.Core.InactivityService
{
    public class Timeout : ITimeout
    {
        public Timeout(ILogger logger)
        {
            _logger = logger;
        }

        public void Start(TimeSpan delay, Action onTimeoutElapsed)
        {
            // Only one timeout is pending at a time, since each Start cancels the previous one
            // before arming the next.
            Cancel();

            _logger.LogMessage(LogLevel.Trace, "Starting timeout");

            _cancellationTokenSource = new CancellationTokenSource();

            // The callback runs from the started task after the delay, not on the thread that
            // called Start.
            Task.Factory.StartNew(() => DelayAndExecute(delay, onTimeoutElapsed, _cancellationTokenSource.Token), _cancellationTokenSource.Token);
        }

        public void Cancel()
        {
            if (_cancellationTokenSource != null)
            {
                _logger.LogMessage(LogLevel.Trace, "Cancelling Timeout");

                _cancellationTokenSource.Cancel();
                // The source is disposed and nulled, so a second Cancel or a later Start finds
                // nothing to cancel.
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }

        private async Task DelayAndExecute(TimeSpan delay, Action onTimeoutElapsed, CancellationToken cancellationToken)
        {
            try
            {
                _logger.LogMessage(LogLevel.Trace, $"Beginning timeout with delay=[{delay}]");

                // Cancelling the token makes this await throw TaskCanceledException, which the
                // empty handler below swallows, so the callback is skipped.
                await Task.Delay(delay, cancellationToken);

                _logger.LogMessage(LogLevel.Trace, "Delay complete, invoking timeout action");

                onTimeoutElapsed();
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception e)
            {
                // Any other exception, including one thrown by the callback itself, is only
                // logged.
                _logger.LogException(LogLevel.Error, e);
            }
        }

        private CancellationTokenSource _cancellationTokenSource;

        private readonly ILogger _logger;
    }
}
