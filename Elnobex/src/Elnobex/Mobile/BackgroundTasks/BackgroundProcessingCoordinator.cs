/*
 * Ties app lifecycle events to task processing. On start or resume in the foreground, it stops the
 * platform service and starts a thread-pool loop that calls the processor once every
 * ProcessingInterval. On sleep, it cancels that loop, stops the processor, saves its state and
 * starts the platform service. Resume swaps in the processor rebuilt from that saved state, so it
 * needs an earlier OnAppSleep. Without one, the restorer yields null and no loop starts.
 */
using BackgroundTasks;
using Elnobex.Mobile.BackgroundTasks.State;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using System;
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Forms;

namespace Elnobex.Mobile.BackgroundTasks
{
    public class BackgroundProcessingCoordinator
    {
        private const int DefaultProcessingIntervalMilliseconds = 1000;
        private readonly ILogger _logger;
        private readonly IBackgroundTaskService _service;
        /// <summary>
        /// Replaced each time a loop starts, so OnAppSleep cancels only the current loop.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly IProcessorStateSaver _stateSaver;
        private readonly IProcessorStateRestorer _stateRestorer;

        public BackgroundProcessingCoordinator(IBackgroundTaskService service, IBackgroundTaskProcessor processor,
            IProcessorStateSaver stateSaver, IProcessorStateRestorer stateRestorer)
        {
            // The logger comes from the service locator rather than through the constructor.
            _logger = ServiceLocator.Resolve<ILogger>();

            _service = service ?? throw new ArgumentNullException(nameof(service));
            Processor = processor ?? throw new ArgumentNullException(nameof(processor));
            _stateSaver = stateSaver ?? throw new ArgumentNullException(nameof(stateSaver));
            _stateRestorer = stateRestorer ?? throw new ArgumentNullException(nameof(stateRestorer));
            // The 1000 ms default is the wait before every RunTasks call.
            ProcessingInterval = TimeSpan.FromMilliseconds(DefaultProcessingIntervalMilliseconds);
        }

        /// <summary>
        /// Builds its own default collaborators, taking the service from the Xamarin.Forms
        /// DependencyService.
        /// </summary>
        public BackgroundProcessingCoordinator()
            : this(DependencyService.Get<IBackgroundTaskService>(), new BackgroundTaskProcessor(), 
                new ProcessorStateSaver(), new ProcessorStateRestorer())
        {
        }

        /// <summary>
        /// Read afresh on each loop pass, so a change applies from the next delay.
        /// </summary>
        public TimeSpan ProcessingInterval { get; set; }

        /// <summary>
        /// Privately settable because resume replaces it with the restored instance. That instance
        /// may be null.
        /// </summary>
        public IBackgroundTaskProcessor Processor { get; private set; }

        public void OnAppStart()
        {
            _logger.LogMessage(LogLevel.Debug, "OnAppStart");

            if (CheckAppIsInForeground())
            {
                StopBackgroundTaskService();
                Processor.StartProcessing();

                StartForegroundProcessingTask();
            }
        }

        public void OnAppResume()
        {
            _logger.LogMessage(LogLevel.Debug, "OnAppResume");

            if (CheckAppIsInForeground())
            {
                // The platform service is stopped before the processor is restored, so the two
                // don't both run tasks.
                StopBackgroundTaskService();
                RestoreProcessor();

                // Null when no state was stored or when deserialization failed.
                if (Processor != null)
                {
                    Processor.ResumeProcessing();
                    StartForegroundProcessingTask();
                }
            }
        }

        public void OnAppSleep()
        {
            // Cancel the loop first, then stop the processor, so any final loop pass finds it
            // Stopped and runs nothing.
            _cancellationTokenSource.Cancel();
            Processor?.StopProcessing();
            // Saved after stopping, so the stored State is Stopped; ResumeProcessing sets it back
            // to Running.
            SaveProcessorState();

            StartBackgroundTaskService();
        }

        private void StartForegroundProcessingTask()
        {
            // Fire and forget; the continuation only logs faults, because nothing awaits this
            // task.
            // Each run creates a new token source, so a cancel from OnAppSleep only ends the loop
            // that is running at that moment.
            var cancellationTokenSource = new CancellationTokenSource();
            _cancellationTokenSource = cancellationTokenSource;
            Task.Run(() => ProcessTasks(cancellationTokenSource)).ContinueWith(OnProcessingEnded);
        }

        private async Task ProcessTasks(CancellationTokenSource cancellationTokenSource)
        {
            _logger.LogMessage(LogLevel.Debug, "ProcessTasks");

            // The token is checked only before each delay, and the delay itself isn't cancellable.
            // A cancel just after a 1000 ms delay begins therefore still leads to one more
            // RunTasks call before the loop exits.
            while (!cancellationTokenSource.IsCancellationRequested)
            {
                await Task.Delay(ProcessingInterval);
                await Processor.RunTasks(ApplicationState.Foreground, cancellationTokenSource.Token);
            }
        }

        private void OnProcessingEnded(Task processingTask)
        {
            _logger.LogMessage(LogLevel.Debug, "OnProcessingEnded");

            // A cancelled loop ends normally rather than faulted, so only real failures are logged
            // here.
            if (processingTask.IsFaulted)
            {
                _logger.LogMessage(LogLevel.Error, "Exception in Background Processing Task");
                _logger.LogException(LogLevel.Error, processingTask.Exception);
            }
        }

        private void SaveProcessorState()
        {
            if (Processor != null)
                _stateSaver.SaveProcessorState(Processor);
        }

        private void RestoreProcessor()
        {
            Processor = _stateRestorer.RestoreProcessor();
        }

        private void StartBackgroundTaskService()
        {
            // A no-op when the platform has no background service.
            if (!_service.BackgroundServiceIsAvailable)
                return;

            _service.StartPolling();
        }

        private void StopBackgroundTaskService()
        {
            if (!_service.BackgroundServiceIsAvailable)
                return;

            _service.StopPolling();
        }

        private bool CheckAppIsInForeground()
        {
            // Foreground means the service doesn't report the app as backgrounded.
            return !_service.AppIsInBackground;
        }
    }
}
