/*
 * Declares one awaitable call that logs the driver off.
 */
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ILogoffNavigator
    {
        Task LogOffAsync();
    }
}
