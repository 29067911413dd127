/*
 * Contract for sending device logs asynchronously, with a description.
 */
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Services
{
    public interface IDeviceLogsService
    {
        Task SendDeviceLogs(string logsDescription);
    }
}
