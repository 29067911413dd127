/*
 * The outcomes an activity can end with, with None as the default value.
 */
namespace Elnobex.SmartFlow.Workflows
{
    public enum ActivityCompletion
    {
        None,
        Passed,
        Failed,
        NotApplicable,
        PreviouslyCompleted
    }
}
