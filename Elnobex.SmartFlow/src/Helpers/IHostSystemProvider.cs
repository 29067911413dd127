/*
 * Declares where callers find the active host system, its id and its service connection.
 */
using Elnobex.SmartFlow.Data;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IHostSystemProvider
    {
        HostSystem GetActiveSystem();
        string ActiveSystemId { get; }
        ServiceConnection ActiveServiceConnection { get; }
    }
}
