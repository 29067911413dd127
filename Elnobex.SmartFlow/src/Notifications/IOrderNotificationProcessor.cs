/*
 * Declares processing the order for a consignment reference, reporting the outcome as a bool.
 */
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Notifications
{
    public interface IOrderNotificationProcessor
    {
        Task<bool> ProcessOrderForReceivedNotificationAsync(string consignmentRef);
    }
}
