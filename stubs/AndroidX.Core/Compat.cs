// Stand-in for Xamarin.AndroidX.Core: the compat helpers (ActivityCompat, ContextCompat, NotificationCompat)
// over the platform calls of the phone's Mono.Android stand-in.
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
			=> activity.RequestPermissions(permissions, requestCode);

		/// <summary>
		/// Always false in this stub; AndroidX gives true once the user has turned the permission
		/// down but may still be asked.
		/// </summary>
		public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;

		/// <summary>
		/// Finishes only this activity; AndroidX also finishes the activities below it in the task
		/// that share its affinity.
		/// </summary>
		public static void FinishAffinity(Activity activity) => activity.Finish();
	}

	public static class NotificationCompat
	{
		public const int PriorityMin = -2;
		public const int PriorityLow = -1;
		public const int PriorityDefault = 0;
		public const int PriorityHigh = 1;
		public const int PriorityMax = 2;
		public const string CategoryService = "service";

		public class Builder : Java.Lang.Object
		{
			readonly Notification.Builder builder;

			public Builder(Context context, string channelId) => builder = new Notification.Builder(context, channelId);

			public Builder SetContentTitle(string title)
			{
				builder.SetContentTitle(title);
				return this;
			}

			public Builder SetContentText(string text)
			{
				builder.SetContentText(text);
				return this;
			}

			public Builder SetSmallIcon(int icon)
			{
				builder.SetSmallIcon(icon);
				return this;
			}

			public Builder SetOngoing(bool ongoing)
			{
				builder.SetOngoing(ongoing);
				return this;
			}

			public Builder SetAutoCancel(bool autoCancel)
			{
				builder.SetAutoCancel(autoCancel);
				return this;
			}

			public Builder SetContentIntent(PendingIntent intent)
			{
				builder.SetContentIntent(intent);
				return this;
			}

			/// <summary>
			/// Ignored in this stub; AndroidX sets the notification's priority.
			/// </summary>
			public Builder SetPriority(int priority) => this;

			public Builder SetCategory(string category) => this;

			public Notification Build() => builder.Build();
		}
	}

	public sealed class NotificationManagerCompat
	{
		readonly NotificationManager manager;

		NotificationManagerCompat(NotificationManager manager) => this.manager = manager;

		public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat(NotificationManager.FromContext(context));

		public void Notify(int id, Notification notification) => manager.Notify(id, notification);

		public void Cancel(int id) => manager.Cancel(id);
	}
}

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public const int ReceiverVisibleToInstantApps = 1;
		public const int ReceiverExported = 2;
		public const int ReceiverNotExported = 4;

		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);

		public static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter, int flags)
			=> context.RegisterReceiver(receiver, filter, (ReceiverFlags)flags);

		public static void StartForegroundService(Context context, Intent intent) => context.StartForegroundService(intent);
	}
}
