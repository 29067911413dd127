/*
 * Contract for a recurring task: an Id, the RunInterval between runs, the NextRun due time the
 * processor checks, and the Run work itself.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.BackgroundTasks;

namespace BackgroundTasks
{
    public interface IBackgroundTask
    {
        string Id { get; set; }
        TimeSpan RunInterval { get; set; }
        DateTimeOffset NextRun { get; set; }
        Task Run(ApplicationState appState, CancellationToken cancellationToken);
    }
}
