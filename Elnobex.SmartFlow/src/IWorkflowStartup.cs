/*
 * Contract with a single Start method for workflow startup.
 */
namespace Elnobex.SmartFlow
{
    public interface IWorkflowStartup
    {
        void Start();
    }
}
