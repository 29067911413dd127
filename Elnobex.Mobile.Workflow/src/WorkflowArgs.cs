namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// Handed to override and evaluation handlers: the flow they run for.
    /// </summary>
    public class WorkflowArgs
    {
        public IWorkflow Workflow { get; set; }
    }
}
