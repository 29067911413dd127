/*
 * Base task whose Run does nothing and completes at once. Subclasses override Run to do real work,
 * and the processor manages the Id, RunInterval and NextRun fields.
 */
using BackgroundTasks;
using Elnobex.Mobile.BackgroundTasks;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Elnobex.Mobile.BackgroundTasks
{
    public class BackgroundTask : IBackgroundTask
    {
        public string Id { get; set; }
        public TimeSpan RunInterval { get; set; }
        public DateTimeOffset NextRun { get; set; }

        public virtual async Task Run(ApplicationState appState, CancellationToken cancellationToken)
        {
            await Task.Delay(0);
        }
    }
}
