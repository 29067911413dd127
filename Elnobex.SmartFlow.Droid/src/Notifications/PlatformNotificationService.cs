using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Elnobex.SmartFlow.Droid.Notifications;
using Elnobex.SmartFlow.Notifications;
using Xamarin.Forms;

[assembly: Dependency(typeof(PlatformNotificationService))]

namespace Elnobex.SmartFlow.Droid.Notifications
{
    /// <summary>
    /// Shows notifications in the phone's notification shade. A tap on one brings MainActivity back
    /// with the notification's title, text and user info in its intent, and MainActivity hands that
    /// intent to Open.
    /// </summary>
    public class PlatformNotificationService : IPlatformNotificationService
    {
        private const string ChannelId = "SmartFlowNotifications";
        private const string ExtraTitle = "Notification.Title";
        private const string ExtraText = "Notification.Text";
        private const string UserInfoPrefix = nameof(NotificationDefinition.UserInfo) + ".";

        public event EventHandler NotificationReceived;

        private static Context Context => Android.App.Application.Context;

        private static NotificationManager NotificationManager => NotificationManager.FromContext(Context);

        public void Initialize()
        {
            NotificationManager.CreateNotificationChannel(new NotificationChannel(ChannelId, "SmartFlow", NotificationImportance.High));
        }

        public void ShowNotification(NotificationDefinition notification)
        {
            var intent = new Intent(Context, typeof(MainActivity))
                .PutExtra(ExtraTitle, notification.Title)
                .PutExtra(ExtraText, notification.Text);
            // The user info keys already start with "UserInfo.", so they mark the intent as a notification's.
            foreach (var userInfo in notification.UserInfo)
            {
                intent.PutExtra(userInfo.Key, userInfo.Value);
            }

            using var builder = new NotificationCompat.Builder(Context, ChannelId);
            NotificationManager.Notify(notification.Id, builder.SetSmallIcon(2131165340)
                .SetContentTitle(notification.Title)
                .SetContentText(notification.Text)
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(Context, notification.Id, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable))
                .Build());
        }

        public void Cancel(int id)
        {
            NotificationManager.Cancel(id);
        }

        public void CancelAll()
        {
            NotificationManager.CancelAll();
        }

        /// <summary>
        /// Raises NotificationReceived for the intent of a tapped notification; other intents are
        /// left alone.
        /// </summary>
        public void Open(Intent intent)
        {
            var keys = intent?.Extras?.KeySet().Where(x => x.StartsWith(UserInfoPrefix)).ToList();
            if (keys == null || !keys.Any())
            {
                return;
            }

            NotificationReceived?.Invoke(this, new NotificationEventArgs
            {
                Title = intent.GetStringExtra(ExtraTitle),
                Text = intent.GetStringExtra(ExtraText),
                UserInfo = keys.ToDictionary(x => x, intent.GetStringExtra)
            });
        }
    }
}
