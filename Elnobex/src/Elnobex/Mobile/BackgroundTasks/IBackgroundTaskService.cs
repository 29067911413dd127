/*
 * Platform hook that reports availability and background status, with polling switched on and off
 * by the coordinator.
 */
namespace Elnobex.Mobile.BackgroundTasks
{
    public interface IBackgroundTaskService
    {
        bool BackgroundServiceIsAvailable { get; }
        bool AppIsInBackground { get; }

        void StartPolling();
        void StopPolling();
    }
}
