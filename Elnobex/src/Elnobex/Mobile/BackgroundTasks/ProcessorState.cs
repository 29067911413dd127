/*
 * Processor run flag. Stopped, the default, keeps RunTasks idle.
 */
namespace Elnobex.Mobile.BackgroundTasks
{
    public enum ProcessorState { Stopped, Running }
}
