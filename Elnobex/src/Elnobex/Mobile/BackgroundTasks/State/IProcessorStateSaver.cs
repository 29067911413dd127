/*
 * Persists a processor's state so it can be rebuilt later.
 */
using BackgroundTasks;

namespace Elnobex.Mobile.BackgroundTasks.State
{
    public interface IProcessorStateSaver
    {
        void SaveProcessorState(IBackgroundTaskProcessor processor);
    }
}
