/*
 * Contract for the component that holds tasks and runs the due ones when asked. The coordinator
 * starts, stops and resumes it as the app's lifecycle changes.
 */
using Elnobex.Mobile.BackgroundTasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BackgroundTasks
{
    public interface IBackgroundTaskProcessor
    {
        void AddTask(IBackgroundTask task);
        void StartProcessing();
        void StopProcessing();
        void ResumeProcessing();
        Task RunTasks(ApplicationState appState, CancellationToken cancellationToken);
        void RemoveTask(string taskId);
        IReadOnlyList<IBackgroundTask> Tasks { get; }
    }
}
