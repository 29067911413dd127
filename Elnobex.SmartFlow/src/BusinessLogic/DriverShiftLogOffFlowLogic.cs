/*
 * Reports whether a driver shift log-off workflow's task result container is marked complete.
 */
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class DriverShiftLogOffFlowLogic
    {
        public bool EvaluationTaskStepComplete(WorkflowArgs workflowArgs)
        {
            // The workflow must be a DriverShiftLogOffFlow or the cast throws, and a null result
            // container yields false.
            return ((DriverShiftLogOffFlow)workflowArgs.Workflow).TaskResultContainer?.Complete ?? false;
        }
    }
}
