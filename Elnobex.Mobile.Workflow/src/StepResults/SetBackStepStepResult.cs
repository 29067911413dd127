namespace Elnobex.Mobile.Workflow.StepResults
{
    /// <summary>
    /// Goes back to whichever step was active before the current one.
    /// </summary>
    public class SetBackStepStepResult : StepResult
    {
        public override void ExecuteResult(IWorkflow workflow)
        {
            workflow.SetBackStep(workflow.PreviousStep);
        }
    }
}
