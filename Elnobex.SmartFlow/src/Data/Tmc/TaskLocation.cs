/*
 * Gives a task's completion type and its sequence number within one phase.
 */
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Data.Tmc
{
    public class TaskLocation
    {
        public CompletionType Completion { get; set; }
        public short Sequence { get; set; }
    }
}
