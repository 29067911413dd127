/*
 * Declares downloading the workflow and loading its config, both for the active system.
 */
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IWorkflowHelper
    {
        Task DownloadWorkflowForActiveSystem();
        Task LoadWorkflowConfigForActiveSystem();
    }
}
