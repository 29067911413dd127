/*
 * Abstract base for journey logon workflows, adding no members to WorkflowBase.
 */
namespace Elnobex.SmartFlow.Workflows
{
    public abstract class JourneyLogonFlow : WorkflowBase
    {
    }
}
