namespace Elnobex.Mobile.Workflow.StepResults
{
    /// <summary>
    /// Cancels the flow. As a back result the user is asked first, with CancelWorkflowText or the
    /// default question, unless CancelWorkflowWithoutConfirmation is set.
    /// </summary>
    public class CancelFlowStepResult : StepResult
    {
        public string CancelWorkflowText { get; set; }

        public bool CancelWorkflowWithoutConfirmation { get; set; }

        public override void ExecuteResult(IWorkflow workflow)
        {
            workflow.CancelFlow();
        }
    }
}
