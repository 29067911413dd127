/*
 * Supplies the processor rebuilt from persisted state on resume.
 */
using BackgroundTasks;

namespace Elnobex.Mobile.BackgroundTasks.State
{
    public interface IProcessorStateRestorer
    {
        IBackgroundTaskProcessor RestoreProcessor();
    }
}
