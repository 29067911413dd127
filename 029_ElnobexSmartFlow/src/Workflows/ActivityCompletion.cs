namespace Elnobex.SmartFlow.Workflows
{
    public enum ActivityCompletion
    {
        NotApplicable,
        Passed,
        Failed,
        PreviouslyCompleted
    }
}
