/*
 * Handles the alarm broadcast by queuing work on a thread-pool thread. Under a partial wake lock,
 * that work restores a saved processor, resumes it, runs its tasks in the background application
 * state, stops it and saves its state again. The _wakeLock field links AcquireWakeLock to
 * ReleaseWakeLock, which runs in the finally block so it follows every path.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using BackgroundTasks;
using Elnobex.Mobile.BackgroundTasks.State;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;

namespace Elnobex.Mobile.BackgroundTasks.Droid
{
    [BroadcastReceiver]
    public class AlarmReceiver : BroadcastReceiver
    {
        private readonly ILogger _logger;
        private PowerManager.WakeLock _wakeLock;
        public AlarmReceiver()
        {
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        public override void OnReceive(Context context, Intent intent)
        {
            _logger.LogMessage(LogLevel.Trace, nameof(OnReceive));
            // OnReceive returns at once, so the broadcast callback is not blocked while the tasks
            // run.
            ThreadPool.QueueUserWorkItem(x => Process());
        }

        private void Process()
        {
            // The lock is taken before the try so the finally always releases what was taken; if
            // PowerManager is null, no lock is held and the release does nothing.
            AcquireWakeLock();

            try
            {
                var processor = new ProcessorStateRestorer().RestoreProcessor();

                // A null restore means there is nothing to run; the finally still releases the
                // wake lock.
                if (processor == null)
                    return;

                processor.ResumeProcessing();

                var cancellationTokenSource = new CancellationTokenSource();
                // Wait blocks this pool thread until the tasks finish; nothing here ever cancels
                // the token source.
                processor.RunTasks(ApplicationState.Background, cancellationTokenSource.Token).Wait();
                processor.StopProcessing();

                // This is required so that memory state reflects the tasks executed.  This should also be a lot
                // quicker than relying on stopping the processor alone to persist the state.
                new ProcessorStateSaver().SaveProcessorState(processor);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so none escapes the pool thread.
                _logger.LogException(LogLevel.Error, ex);
            }
            finally
            {
                ReleaseWakeLock();
            }
        }

        private void AcquireWakeLock()
        {
            var pm = PowerManager.FromContext(Application.Context);
            _wakeLock = pm?.NewWakeLock(WakeLockFlags.Partial, "BackgroundTask");
            _wakeLock?.Acquire();
        }

        private void ReleaseWakeLock()
        {
            _wakeLock?.Release();
            _wakeLock?.Dispose();
        }

    }
}
