/*
 * Runs the saved background task processor for a limited time while the app is in the background.
 * The processor state is restored, started, run under a 25 second cancellation and saved again
 * afterwards. Every failure is logged and swallowed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.BackgroundTasks;
using Elnobex.Mobile.BackgroundTasks.State;
using Elnobex.Mobile.Logging;

namespace Elnobex.SmartFlow.Helpers
{
    public class IosBackgroundProcessor : IIosBackgroundProcessor
    {
        private readonly ILogger _logger;
        private readonly IBackgroundTaskService _backgroundTaskService;

        public IosBackgroundProcessor(
            ILogger logger,
            IBackgroundTaskService backgroundTaskService,
            IProcessorStateRestorer restorer,
            IProcessorStateSaver saver)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _backgroundTaskService = backgroundTaskService ?? throw new ArgumentNullException(nameof(backgroundTaskService));
        }

        public async Task ProcessTasks()
        {
            _logger.LogMessage(LogLevel.Debug, "ProcessTasks");

            try
            {
                if (!_backgroundTaskService.AppIsInBackground)
                {
                    return;
                }

                var restorer = new ProcessorStateRestorer();

                var processor = restorer.RestoreProcessor();
                // No restorable processor means there is no work to resume.
                if (processor == null)
                {
                    return;
                }

                processor.StartProcessing();

                var cancelSource = new CancellationTokenSource();
                // 25000 milliseconds limits the run to 25 seconds before the token is cancelled.
                cancelSource.CancelAfter(25000);

                await processor
                    .RunTasks(ApplicationState.Background, cancelSource.Token);
                // Saved only after RunTasks completes; if it throws, the catch logs the error and
                // the state is not saved.
                new ProcessorStateSaver().SaveProcessorState(processor);
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }
        }
    }
}
