/*
 * Builds a workflow Step for an activity definition from its result container, the id of the
 * following step and a back result.
 */
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IActivityStepBuilder
    {
        Step Build(ActivityDefinition activity, ActivityResultContainer resultContainer, string nextStepId, StepResult backResult);
    }
}
