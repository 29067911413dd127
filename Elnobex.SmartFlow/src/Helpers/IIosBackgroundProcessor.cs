/*
 * Declares one awaitable call that processes the pending iOS background tasks.
 */
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IIosBackgroundProcessor
    {
        Task ProcessTasks();
    }
}
