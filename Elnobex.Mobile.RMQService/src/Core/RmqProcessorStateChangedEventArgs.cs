/*
 * Carries the processor state reported by a state change event, fixed at construction.
 */
namespace Elnobex.Mobile.RMQService.Core
{
    public class RmqProcessorStateChangedEventArgs
    {
        public RmqProcessorState State { get; }

        public RmqProcessorStateChangedEventArgs(RmqProcessorState state)
        {
            State = state;
        }
    }
}
