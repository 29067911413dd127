/*
 * Declares one awaitable call that loads the workflow configuration.
 */
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IWorkflowConfigLoader
    {
        Task LoadConfig();
    }
}
