/*
 * Declares filling a TaskFlow with its steps according to a builder config.
 */
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ITaskFlowBuilder
    {
        void BuildSteps(TaskFlow taskFlow, TaskFlowBuilder.TaskFlowBuilderConfig config);
    }
}
