namespace Elnobex.SmartFlow
{
    public class WorkflowStartup : IWorkflowStartup
    {
    }
}
