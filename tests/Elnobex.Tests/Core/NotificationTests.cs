/*
 * Checks that the notification service passes notifications to its registered handler through the
 * toolbar badge, and that a duplicate takes the place of an earlier notification. A recording
 * handler is given to Init, and three notifications are queued, two of which share type and
 * target. The badge command then runs repeatedly. The handler must receive only the later
 * duplicate and the notification with the other target, and the badge must leave the toolbar.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Notifications;
using Elnobex.Mobile.IocContainer.IoC;
using Xamarin.Forms;
using Xunit;

namespace Elnobex.Tests.Core
{
    [Collection("Core")]
    public class NotificationTests
    {
        private readonly CoreApp _core;

        public NotificationTests(CoreApp core)
        {
            _core = core;
        }

        [Fact]
        public void ANotificationReachesItsHandlerAndADuplicateReplacesTheOneBefore()
        {
            var service = ServiceLocator.Resolve<INotificationService>();
            var handler = new Handler();
            service.Init(handler);
            var first = new Notification { NotificationType = "Order", NotificationTarget = "C100" };
            var duplicate = new Notification { NotificationType = "Order", NotificationTarget = "C100" };
            var other = new Notification { NotificationType = "Order", NotificationTarget = "C200" };

            UI.Run(() =>
            {
                // Clearing first keeps notifications left by earlier tests in the shared
                // collection out of what the handler receives.
                service.RemoveNotifications();
                service.AddNotification(first);
                // Same type and target as first, so it takes the place of first: only its Id is
                // expected at the end, not first's.
                service.AddNotification(duplicate);
                service.AddNotification(other);
            });
            // The badge is looked up on the current page of the main NavigationPage, and Single
            // fails if there is none or more than one.
            var badge = ((NavigationPage)_core.App.MainPage).CurrentPage.ToolbarItems.OfType<NotificationToolBaritem>().Single();

            // The driver taps the badge until the notifications are all opened, and once more.
            for (var i = 0; i < 3; i++)
                UI.Run(() => badge.Command.Execute(null));

            // Both sides are sorted by Id, so the order in which the badge opens the notifications
            // does not matter.
            Assert.Equal(new[] { duplicate.Id, other.Id }.OrderBy(id => id), handler.Handled.Select(n => n.Id).OrderBy(id => id));
            // Once every notification has been opened, the badge is no longer among the toolbar
            // items.
            Assert.DoesNotContain(((NavigationPage)_core.App.MainPage).CurrentPage.ToolbarItems, item => item is NotificationToolBaritem);
        }

        /// <summary>
        /// Records each notification it receives and returns a completed task, so handling finishes
        /// inside each command call.
        /// </summary>
        private class Handler : INotificationHandler
        {
            public List<Notification> Handled { get; } = new List<Notification>();

            public Task HandleNotification(Notification notification)
            {
                Handled.Add(notification);
                return Task.CompletedTask;
            }
        }
    }
}
