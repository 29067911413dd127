/*
 * Declares building one workflow step from a task definition, its results, a next step id and a
 * back result.
 */
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ICombinedActivitiesStepBuilder
    {
        Step Build(TaskDefinition taskDefinition, TaskResultContainer taskResultContainer, string nextStepId, StepResult backResult);
    }
}
