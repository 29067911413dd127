/*
 * Declares workflow downloads: a plain one, and one for a given host system that can delete old
 * files and returns a bool.
 */
using System.Threading.Tasks;
using Elnobex.SmartFlow.Data;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IWorkflowDownloader
    {
        Task DownloadWorkflow();
        Task<bool> DownloadWorkflow(HostSystem system, bool deleteOldWorkflowFiles = false);
    }
}
