namespace Elnobex.Mobile.Workflow.StepResults
{
    /// <summary>
    /// Jumps to the step with the given id.
    /// </summary>
    public class ChangeStepStepResult : StepResult
    {
        public ChangeStepStepResult(string stepId)
        {
            StepId = stepId;
        }

        public string StepId { get; set; }

        public override void ExecuteResult(IWorkflow workflow)
        {
            workflow.JumpToStep(StepId);
        }
    }
}
