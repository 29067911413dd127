// Stand-in for Mono.Android's Android.App: Application, Activity and Service lifecycles, AlarmManager and
// PendingIntent, notifications and dialogs, run by the phone (PhoneHost) on its one UI thread.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	public class Application : ContextWrapper
	{
		public Application() { }

		protected Application(IntPtr javaReference, JniHandleOwnership transfer) { }

		/// <summary>The application's context, the same object the whole process sees.</summary>
		public static Context Context => PhoneHost.ApplicationContext;

		public virtual void OnCreate() { }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1,
		FirstUser = 1,
	}

	public partial class Activity : ContextWrapper
	{
		public Intent Intent { get; set; }

		public Application Application => (Application)Application.Context;

		public bool IsFinishing { get; private set; }

		public bool IsDestroyed { get; private set; }

		public Result ResultCode { get; private set; } = Result.Canceled;

		public Intent ResultData { get; private set; }

		public int ThemeResId { get; private set; }

		public virtual void SetTheme(int resid) => ThemeResId = resid;

		public virtual void SetContentView(int layoutResID) { }

		protected virtual void OnCreate(Bundle savedInstanceState) { }

		protected virtual void OnStart() { }

		protected virtual void OnResume() { }

		protected virtual void OnPause() { }

		protected virtual void OnStop() { }

		protected virtual void OnDestroy() { }

		protected virtual void OnRestart() { }

		protected virtual void OnNewIntent(Intent intent) { }

		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

		public virtual void OnBackPressed() => Finish();

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

		public void SetResult(Result resultCode) => SetResult(resultCode, null);

		public void SetResult(Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		/// <summary>Closes the activity: the phone pauses, stops and destroys it on the UI thread.</summary>
		public virtual void Finish()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			PhoneHost.Post(() => PhoneHost.FinishActivity(this));
		}

		/// <summary>The phone answers runtime permission requests as its user does: granted, unless turned down.</summary>
		public void RequestPermissions(string[] permissions, int requestCode) => PhoneHost.RequestPermissions(this, permissions, requestCode);

		public bool ShouldShowRequestPermissionRationale(string permission) => PhoneHost.ShouldShowRationale(permission);

		public void RunOnUiThread(Action action) => PhoneHost.Post(action);

		/// <summary>
		/// The request code is dropped here, while Android hands it back to OnActivityResult.
		/// </summary>
		public virtual void StartActivityForResult(Intent intent, int requestCode) => PhoneHost.StartActivity(intent, this);

		internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

		internal void PerformStart() => OnStart();

		internal void PerformResume() => OnResume();

		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

		internal void PerformPause() => OnPause();

		internal void PerformStop() => OnStop();

		internal void PerformDestroy()
		{
			OnDestroy();
			IsDestroyed = true;
		}

		internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
	}

	public enum StartCommandResult
	{
		StickyCompatibility = 0,
		Sticky = 1,
		NotSticky = 2,
		RedeliverIntent = 3,
	}

	[Flags]
	public enum StartCommandFlags
	{
		Redelivery = 1,
		Retry = 2,
	}

	[Flags]
	public enum StopForegroundFlags
	{
		Remove = 1,
		Detach = 2,
	}

	public abstract class Service : ContextWrapper
	{
		protected Service() { }

		protected Service(IntPtr javaReference, JniHandleOwnership transfer) { }

		public Application Application => (Application)Application.Context;

		public virtual void OnCreate() { }

		public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

		public abstract IBinder OnBind(Intent intent);

		public virtual bool OnUnbind(Intent intent) => false;

		public virtual void OnDestroy() { }

		/// <summary>True while the service shows its foreground notification.</summary>
		public bool IsForeground { get; private set; }

		public void StartForeground(int id, Notification notification)
		{
			IsForeground = true;
			PhoneHost.Notify(id, notification);
		}

		/// <summary>
		/// The service type is ignored here, while Android requires it to match the types declared
		/// in the manifest.
		/// </summary>
		public void StartForeground(int id, Notification notification, [GeneratedEnum] ForegroundService foregroundServiceType) => StartForeground(id, notification);

		/// <summary>
		/// The argument is ignored and no notification is cancelled here. Android removes the
		/// notification when removeNotification is true.
		/// </summary>
		public void StopForeground(bool removeNotification) => IsForeground = false;

		public void StopForeground(StopForegroundFlags flags) => IsForeground = false;

		public void StopSelf() => PhoneHost.StopService(this);

		/// <summary>
		/// This stops the service whatever the start id. Android stops it only when the id is that
		/// of the latest start.
		/// </summary>
		public void StopSelf(int startId) => StopSelf();
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }

		public string Theme { get; set; }

		public bool MainLauncher { get; set; }

		public string Name { get; set; }

		public string Icon { get; set; }

		public bool Exported { get; set; }

		public bool NoHistory { get; set; }

		public LaunchMode LaunchMode { get; set; }

		public ScreenOrientation ScreenOrientation { get; set; }

		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Name { get; set; }

		public bool Enabled { get; set; } = true;

		public bool Exported { get; set; }

		public string Permission { get; set; }

		public string Process { get; set; }

		public ForegroundService ForegroundServiceType { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) => Actions = actions;

		public string[] Actions { get; }

		public string[] Categories { get; set; }

		public string DataScheme { get; set; }

		public string DataHost { get; set; }

		public int Priority { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }

		public string Icon { get; set; }

		public bool Debuggable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class UsesPermissionAttribute : Attribute
	{
		public UsesPermissionAttribute() { }

		public UsesPermissionAttribute(string name) => Name = name;

		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute(string name) => Name = name;

		public string Name { get; }

		public string Value { get; set; }

		public string Resource { get; set; }
	}

	public enum AlarmType
	{
		RtcWakeup = 0,
		Rtc = 1,
		ElapsedRealtimeWakeup = 2,
		ElapsedRealtime = 3,
	}

	[Flags]
	public enum PendingIntentFlags
	{
		Mutable = 33554432,
		Immutable = 67108864,
		UpdateCurrent = 134217728,
		CancelCurrent = 268435456,
		NoCreate = 536870912,
		OneShot = 1073741824,
	}

	/// <summary>
	/// A token for an Intent that the phone sends later for the app (an alarm, a notification tap). Two
	/// requests for the same kind, request code and matching intent give the same PendingIntent.
	/// </summary>
	public sealed class PendingIntent : Java.Lang.Object
	{
		internal enum Kind { Activity, Broadcast, Service }

		internal PendingIntent(Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			TargetKind = kind;
			RequestCode = requestCode;
			Intent = intent;
			Flags = flags;
		}

		internal Kind TargetKind { get; }

		internal int RequestCode { get; }

		internal Intent Intent { get; set; }

		internal PendingIntentFlags Flags { get; }

		public string CreatorPackage => PhoneHost.PackageName;

		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
			=> PhoneHost.GetPendingIntent(Kind.Broadcast, requestCode, intent, flags);

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
			=> PhoneHost.GetPendingIntent(Kind.Activity, requestCode, intent, flags);

		public static PendingIntent GetService(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
			=> PhoneHost.GetPendingIntent(Kind.Service, requestCode, intent, flags);

		/// <summary>
		/// This gives a plain service PendingIntent, while Android starts its target as a
		/// foreground service.
		/// </summary>
		public static PendingIntent GetForegroundService(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
			=> PhoneHost.GetPendingIntent(Kind.Service, requestCode, intent, flags);

		public void Send() => PhoneHost.Send(this);

		public void Cancel() => PhoneHost.CancelPendingIntent(this);

		public override string ToString() => "PendingIntent{" + TargetKind + " " + Intent + "}";
	}

	/// <summary>Schedules PendingIntents against the phone's clocks; a due alarm sends its intent.</summary>
	public sealed class AlarmManager : Java.Lang.Object
	{
		internal AlarmManager() { }

		/// <summary>
		/// Every setter here passes the time and interval on unchanged, with nothing to tell exact,
		/// inexact and idle-allowed alarms apart. Android treats these differently.
		/// </summary>
		public void Set([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation)
			=> PhoneHost.SetAlarm(type, triggerAtMillis, 0, operation);

		public void SetExact([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation)
			=> PhoneHost.SetAlarm(type, triggerAtMillis, 0, operation);

		public void SetAndAllowWhileIdle([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation)
			=> PhoneHost.SetAlarm(type, triggerAtMillis, 0, operation);

		public void SetExactAndAllowWhileIdle([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation)
			=> PhoneHost.SetAlarm(type, triggerAtMillis, 0, operation);

		public void SetRepeating([GeneratedEnum] AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
			=> PhoneHost.SetAlarm(type, triggerAtMillis, intervalMillis, operation);

		public void SetInexactRepeating([GeneratedEnum] AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
			=> PhoneHost.SetAlarm(type, triggerAtMillis, intervalMillis, operation);

		public void Cancel(PendingIntent operation) => PhoneHost.CancelAlarm(operation);
	}

	public enum NotificationImportance
	{
		Unspecified = -1000,
		None = 0,
		Min = 1,
		Low = 2,
		Default = 3,
		High = 4,
		Max = 5,
	}

	public sealed class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel(string id, string name, [GeneratedEnum] NotificationImportance importance)
		{
			Id = id;
			Name = name;
			Importance = importance;
		}

		public NotificationChannel(string id, Java.Lang.ICharSequence name, [GeneratedEnum] NotificationImportance importance) : this(id, name?.ToString(), importance) { }

		public string Id { get; }

		public string Name { get; set; }

		public string Description { get; set; }

		public NotificationImportance Importance { get; set; }
	}

	public class Notification : Java.Lang.Object
	{
		public string ChannelId { get; internal set; }

		public string Title { get; internal set; }

		public string Text { get; internal set; }

		public int SmallIcon { get; internal set; }

		public bool Ongoing { get; internal set; }

		public bool AutoCancel { get; internal set; }

		public PendingIntent ContentIntent { get; set; }

		public override string ToString() => (Title + " " + Text).Trim();

		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new Notification();

			public Builder(Context context, string channelId) => notification.ChannelId = channelId;

			public Builder SetContentTitle(string title)
			{
				notification.Title = title;
				return this;
			}

			public Builder SetContentText(string text)
			{
				notification.Text = text;
				return this;
			}

			public Builder SetSmallIcon(int icon)
			{
				notification.SmallIcon = icon;
				return this;
			}

			public Builder SetOngoing(bool ongoing)
			{
				notification.Ongoing = ongoing;
				return this;
			}

			public Builder SetAutoCancel(bool autoCancel)
			{
				notification.AutoCancel = autoCancel;
				return this;
			}

			public Builder SetContentIntent(PendingIntent intent)
			{
				notification.ContentIntent = intent;
				return this;
			}

			/// <summary>
			/// This returns the same Notification on every call, so later setter calls change
			/// notifications already built. Android builds a new one each time.
			/// </summary>
			public Notification Build() => notification;
		}
	}

	/// <summary>The phone's notification shade: what is posted is kept and shown by the host.</summary>
	public sealed class NotificationManager : Java.Lang.Object
	{
		internal NotificationManager() { }

		public static NotificationManager FromContext(Context context) => (NotificationManager)context.GetSystemService(Context.NotificationService);

		public void CreateNotificationChannel(NotificationChannel channel) => PhoneHost.AddChannel(channel);

		public NotificationChannel GetNotificationChannel(string channelId) => PhoneHost.GetChannel(channelId);

		public void Notify(int id, Notification notification) => PhoneHost.Notify(id, notification);

		public void Cancel(int id) => PhoneHost.CancelNotification(id);

		public void CancelAll() => PhoneHost.CancelAllNotifications();
	}

	/// <summary>A native dialog; the host shows it on screen and a tap on one of its buttons answers it.</summary>
	public class AlertDialog : Java.Lang.Object, IDialogInterface
	{
		internal AlertDialog() { }

		public string Title { get; internal set; }

		public string Message { get; internal set; }

		public bool Cancelable { get; internal set; } = true;

		public bool IsShowing { get; private set; }

		internal List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new List<(string, int, EventHandler<DialogClickEventArgs>)>();

		/// <summary>The dialog's button texts, in the order a phone lays them out.</summary>
		public IEnumerable<string> ButtonTexts
		{
			get
			{
				foreach (var b in Buttons)
					yield return b.Text;
			}
		}

		public void Show()
		{
			IsShowing = true;
			PhoneHost.ShowDialog(this);
		}

		public void Dismiss()
		{
			IsShowing = false;
			PhoneHost.DismissDialog(this);
		}

		public void Cancel() => Dismiss();

		/// <summary>Presses the button with this text; false when the dialog has none.</summary>
		public bool Press(string text)
		{
			foreach (var b in Buttons)
			{
				if (string.Equals(b.Text, text, StringComparison.OrdinalIgnoreCase))
				{
					Dismiss();
					b.Handler?.Invoke(this, new DialogClickEventArgs(b.Which));
					return true;
				}
			}
			return false;
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog = new AlertDialog();

			public Builder(Context context) { }

			public Builder SetTitle(string title)
			{
				dialog.Title = title;
				return this;
			}

			public Builder SetMessage(string message)
			{
				dialog.Message = message;
				return this;
			}

			public Builder SetCancelable(bool cancelable)
			{
				dialog.Cancelable = cancelable;
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Buttons.Add((text, -1, handler));
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Buttons.Add((text, -2, handler));
				return this;
			}

			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Buttons.Add((text, -3, handler));
				return this;
			}

			/// <summary>
			/// This returns the one dialog this builder fills on every call, while Android creates
			/// a new dialog each time.
			/// </summary>
			public AlertDialog Create() => dialog;

			public AlertDialog Show()
			{
				dialog.Show();
				return dialog;
			}
		}
	}
}

namespace Java.Lang
{
	public interface ICharSequence : Android.Runtime.IJavaObject
	{
	}
}
