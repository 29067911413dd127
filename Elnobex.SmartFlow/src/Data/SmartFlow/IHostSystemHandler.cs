/*
 * Tests a host system asynchronously and handles an updated host system.
 */
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public interface IHostSystemHandler
    {
        Task<bool> TestSystem(HostSystem system);
        void HandleUpdatedSystem(HostSystem newSystem);
    }
}
