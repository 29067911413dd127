/*
 * Ends the whole flow when executed, whichever step took this result.
 */
namespace Elnobex.Mobile.Workflow.StepResults
{
    public class CompleteFlowStepResult : StepResult
    {
        public override void ExecuteResult(IWorkflow workflow)
        {
            workflow.CompleteFlow();
        }
    }
}
