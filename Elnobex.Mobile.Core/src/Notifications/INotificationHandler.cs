/*
 * Handler given to INotificationService.Init; HandleNotification processes one Notification
 * asynchronously.
 */
using System.Threading.Tasks;

namespace Elnobex.Mobile.Core.Notifications
{
    public interface INotificationHandler
    {
        Task HandleNotification(Notification notification);
    }
}
