/*
 * Declares loading the workflow theme for the system with the given id.
 */
namespace Elnobex.SmartFlow.Helpers
{
    public interface IWorkflowThemeLoader
    {
        void LoadThemeForSystem(string systemId);
    }
}
