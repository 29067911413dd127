// Stand-in for the Android system itself (activity and service managers, broadcast and alarm delivery,
// notification shade, permission answers): the phone that AndroidHost runs inside its own process. The host
// sets its folders and listens to its events; the platform classes of this assembly call into it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Telephony;

namespace Android.Runtime
{
	public static class PhoneHost
	{
		static readonly object gate = new object();
		static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
		static readonly List<PendingIntent> pendingIntents = new List<PendingIntent>();
		static readonly List<Alarm> alarms = new List<Alarm>();
		static readonly Dictionary<string, Service> services = new Dictionary<string, Service>();
		static readonly List<(IServiceConnection Connection, Intent Intent)> bindings = new List<(IServiceConnection, Intent)>();
		static readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
		static readonly Dictionary<int, Notification> notifications = new Dictionary<int, Notification>();
		static readonly List<AlertDialog> dialogs = new List<AlertDialog>();
		static readonly List<Activity> activities = new List<Activity>();
		static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();
		static readonly HashSet<string> installedApps = new HashSet<string>();
		static Application application;
		static Timer alarmTimer;
		static int startId;

		/// <summary>The folder that holds the app's private data (files, cache, external storage).</summary>
		public static string AppDataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "elnobex-phone");

		/// <summary>The folder of the content providers of the other apps (SmartPOD): one JSON file per DataId.</summary>
		public static string ProviderDirectory { get; set; }

		/// <summary>The file that the Bluetooth printer writes the bytes it receives to.</summary>
		public static string PrinterOutputFile { get; set; }

		public static string PackageName { get; set; } = "com.elnobex.app";

		/// <summary>
		/// The permissions that the user has turned down once (Android names, e.g.
		/// android.permission.ACCESS_BACKGROUND_LOCATION); every other permission is granted. Asked again,
		/// the user refuses again, and Android then shows no more rationale for it.
		/// </summary>
		public static ISet<string> DeniedPermissions { get; } = new HashSet<string>();

		/// <summary>The assembly of the running app (its MainActivity's), for its name and version.</summary>
		public static Assembly AppAssembly { get; set; }

		public static event Action<Intent> BroadcastSent;

		public static event Action<Intent> ActivityStarted;

		public static event Action<Activity> ActivityFinished;

		public static event Action<int, Notification> NotificationPosted;

		public static event Action<AlertDialog> DialogShown;

		public static event Action<Exception> Crashed;

		public static Context ApplicationContext
		{
			get
			{
				lock (gate)
					return application ??= new Application();
			}
		}

		public static PackageManager PackageManager { get; } = new PackageManager();

		public static ContentResolver ContentResolver { get; } = new ContentResolver();

		public static LocationManager LocationManager => (LocationManager)GetSystemService(Context.LocationService);

		public static Activity CurrentActivity
		{
			get
			{
				lock (gate)
					return activities.LastOrDefault();
			}
		}

		public static IReadOnlyList<AlertDialog> Dialogs
		{
			get
			{
				lock (gate)
					return dialogs.ToList();
			}
		}

		public static IReadOnlyDictionary<int, Notification> Notifications
		{
			get
			{
				lock (gate)
					return new Dictionary<int, Notification>(notifications);
			}
		}

		public static IReadOnlyList<Service> RunningServices
		{
			get
			{
				lock (gate)
					return services.Values.ToList();
			}
		}

		/// <summary>Marks another app (SmartPOD, TomTom ...) as installed on the phone.</summary>
		public static void InstallApp(string packageName)
		{
			lock (gate)
				installedApps.Add(packageName);
		}

		public static bool IsAppInstalled(string packageName)
		{
			lock (gate)
				return packageName == PackageName || installedApps.Contains(packageName);
		}

		internal static Java.IO.File Folder(string relative)
		{
			var path = Path.Combine(AppDataDirectory, relative);
			Directory.CreateDirectory(path);
			return new Java.IO.File(path);
		}

		internal static Java.Lang.Object GetSystemService(string name)
		{
			lock (gate)
			{
				if (systemServices.TryGetValue(name, out var service))
					return service;
				switch (name)
				{
					case Context.AlarmService: service = new AlarmManager(); break;
					case Context.NotificationService: service = new NotificationManager(); break;
					case Context.PowerService: service = new PowerManager(); break;
					case Context.LocationService: service = new LocationManager(); break;
					case Context.TelephonyService: service = new TelephonyManager(); break;
					case Context.BluetoothService: service = new BluetoothManager(); break;
					default: return null;
				}
				systemServices[name] = service;
				return service;
			}
		}

		static readonly HashSet<string> refusedAgain = new HashSet<string>();

		internal static Permission CheckPermission(string permission) => DeniedPermissions.Contains(permission) ? Permission.Denied : Permission.Granted;

		internal static bool ShouldShowRationale(string permission) => DeniedPermissions.Contains(permission) && !refusedAgain.Contains(permission);

		/// <summary>The user's answer when the app asks for a permission.</summary>
		public static Permission AskUser(string permission)
		{
			var answer = CheckPermission(permission);
			if (answer == Permission.Denied)
				refusedAgain.Add(permission);
			return answer;
		}

		// The UI thread

		/// <summary>Runs the action on the UI thread, after what is queued there already.</summary>
		public static void Post(Action action) => Looper.MainLooper.Post(action);

		public static bool IsMainThread => Looper.MainLooper.IsCurrentThread;

		/// <summary>Runs the action on the UI thread and waits for it to end; its exception is thrown here.</summary>
		public static void RunOnMainThread(Action action)
		{
			if (IsMainThread)
			{
				action();
				return;
			}
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(() =>
				{
					try { action(); }
					catch (Exception ex) { error = ex; }
					finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>
		/// Waits until the UI thread has had nothing to do for the quiet time, or the timeout has passed;
		/// true when it went quiet.
		/// </summary>
		public static bool WaitForIdle(TimeSpan quiet, TimeSpan timeout)
		{
			var until = DateTime.UtcNow + timeout;
			while (DateTime.UtcNow < until)
			{
				if (Looper.MainLooper.IsIdleFor(quiet))
					return true;
				Thread.Sleep(10);
			}
			return false;
		}

		/// <summary>Runs another component's callback; its failure is that component's crash, not the caller's.</summary>
		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				ReportCrash(ex);
			}
		}

		internal static void ReportCrash(Exception ex)
		{
			var handler = Crashed;
			if (handler != null)
				handler(ex);
			else
				Console.Error.WriteLine("Unhandled exception on the UI thread: " + ex);
		}

		// Activities

		/// <summary>
		/// Starts an activity of the app as the launcher (or another app) does: creates it with the intent,
		/// then runs OnCreate, OnStart and OnResume on the UI thread.
		/// </summary>
		public static Activity LaunchActivity(Type activityType, Intent intent)
		{
			Activity activity = null;
			RunOnMainThread(() =>
			{
				activity = (Activity)Activator.CreateInstance(activityType);
				activity.Intent = intent ?? new Intent(ApplicationContext, activityType);
				if (activity.Intent.Component == null)
					activity.Intent.SetClass(ApplicationContext, activityType);
				AppAssembly ??= activityType.Assembly;
				var previous = CurrentActivity;
				lock (gate)
					activities.Add(activity);
				Guard(() => previous?.PerformPause());
				activity.PerformCreate(null);
				if (activity.IsFinishing)
					return;
				activity.PerformStart();
				activity.PerformResume();
				Guard(() => previous?.PerformStop());
			});
			return activity;
		}

		/// <summary>
		/// The app's process is stopped (force stop, or the host quits): its activities, services,
		/// receivers, alarms, dialogs and notifications go with it, with no lifecycle calls.
		/// </summary>
		public static void KillApp()
		{
			lock (gate)
			{
				activities.Clear();
				services.Clear();
				bindings.Clear();
				receivers.Clear();
				pendingIntents.Clear();
				alarms.Clear();
				dialogs.Clear();
				notifications.Clear();
				channels.Clear();
			}
		}

		/// <summary>The user leaves the app (home button): the current activity is paused and stopped.</summary>
		public static void SendToBackground()
		{
			RunOnMainThread(() =>
			{
				var activity = CurrentActivity;
				activity?.PerformPause();
				activity?.PerformStop();
			});
		}

		/// <summary>The user comes back to the app: the current activity restarts and resumes.</summary>
		public static void BringToForeground()
		{
			RunOnMainThread(() =>
			{
				var activity = CurrentActivity;
				if (activity == null)
					return;
				activity.PerformStart();
				activity.PerformResume();
			});
		}

		internal static void FinishActivity(Activity activity)
		{
			bool wasCurrent;
			lock (gate)
			{
				wasCurrent = activities.LastOrDefault() == activity;
				if (!activities.Remove(activity))
					return;
			}
			if (wasCurrent)
				activity.PerformPause();
			activity.PerformStop();
			activity.PerformDestroy();
			ActivityFinished?.Invoke(activity);
			var next = CurrentActivity;
			if (wasCurrent && next != null)
			{
				next.PerformStart();
				next.PerformResume();
			}
		}

		internal static void StartActivity(Intent intent, Context from)
		{
			var type = intent.Component?.ManagedType;
			if (type != null && typeof(Activity).IsAssignableFrom(type))
			{
				Post(() =>
				{
					// A single-top activity that is in front gets the intent instead of a new instance.
					var current = CurrentActivity;
					if (current != null && current.GetType() == type
						&& (intent.Flags.HasFlag(ActivityFlags.SingleTop) || type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop))
					{
						current.PerformPause();
						current.PerformNewIntent(intent);
						current.PerformResume();
					}
					else
						LaunchActivity(type, intent);
				});
				return;
			}
			ActivityStarted?.Invoke(intent);
		}

		internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
		{
			var results = permissions.Select(AskUser).ToArray();
			Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
		}

		// Dialogs

		internal static void ShowDialog(AlertDialog dialog)
		{
			lock (gate)
			{
				if (!dialogs.Contains(dialog))
					dialogs.Add(dialog);
			}
			DialogShown?.Invoke(dialog);
		}

		internal static void DismissDialog(AlertDialog dialog)
		{
			lock (gate)
				dialogs.Remove(dialog);
		}

		// Broadcasts

		internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (gate)
				receivers.Add((receiver, filter));
		}

		internal static void UnregisterReceiver(BroadcastReceiver receiver)
		{
			lock (gate)
			{
				if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
					throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
			}
		}

		/// <summary>An app broadcast: delivered to the app's receivers and seen by the other apps and devices.</summary>
		internal static void SendBroadcast(Intent intent)
		{
			DeliverBroadcast(intent);
			BroadcastSent?.Invoke(intent);
		}

		/// <summary>
		/// A broadcast from outside the app (a device, another app, the alarm): each matching receiver's
		/// OnReceive runs on the UI thread. An intent naming its receiver class creates that receiver, as a
		/// manifest-declared receiver is.
		/// </summary>
		public static void DeliverBroadcast(Intent intent)
		{
			var type = intent.Component?.ManagedType;
			if (type != null)
			{
				if (typeof(BroadcastReceiver).IsAssignableFrom(type))
					Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(ApplicationContext, intent));
				return;
			}
			List<BroadcastReceiver> targets;
			lock (gate)
				targets = receivers.Where(r => r.Filter.MatchAction(intent.Action)).Select(r => r.Receiver).ToList();
			foreach (var receiver in targets)
				Post(() => receiver.OnReceive(ApplicationContext, intent));
		}

		// Services

		static string Key(Intent intent) => intent.Component?.ManagedType?.FullName ?? intent.Component?.ClassName;

		static Service EnsureService(Intent intent)
		{
			var type = intent.Component?.ManagedType;
			if (type == null || !typeof(Service).IsAssignableFrom(type))
				return null;
			Service service;
			bool created = false;
			lock (gate)
			{
				if (!services.TryGetValue(type.FullName, out service))
				{
					service = (Service)Activator.CreateInstance(type);
					services[type.FullName] = service;
					created = true;
				}
			}
			if (created)
				service.OnCreate();
			return service;
		}

		internal static ComponentName StartService(Intent intent)
		{
			if (intent.Component?.ManagedType == null)
				return null;
			Post(() =>
			{
				var service = EnsureService(intent);
				service?.OnStartCommand(intent, 0, Interlocked.Increment(ref startId));
			});
			return intent.Component;
		}

		internal static bool StopService(Intent intent)
		{
			Service service;
			lock (gate)
			{
				var key = Key(intent);
				if (key == null || !services.TryGetValue(key, out service))
					return false;
			}
			Post(() => StopService(service));
			return true;
		}

		internal static void StopService(Service service)
		{
			bool removed;
			lock (gate)
			{
				var key = services.FirstOrDefault(kv => kv.Value == service).Key;
				removed = key != null && services.Remove(key);
			}
			if (removed)
			{
				service.StopForeground(true);
				service.OnDestroy();
			}
		}

		internal static bool BindService(Intent intent, IServiceConnection connection, Bind flags)
		{
			if (intent.Component?.ManagedType == null)
				return false;
			lock (gate)
				bindings.Add((connection, intent));
			Post(() =>
			{
				Service service;
				lock (gate)
					services.TryGetValue(Key(intent), out service);
				if (service == null && flags.HasFlag(Bind.AutoCreate))
					service = EnsureService(intent);
				if (service == null)
					return;
				var binder = service.OnBind(intent);
				if (binder != null)
					connection.OnServiceConnected(intent.Component, binder);
			});
			return true;
		}

		internal static void UnbindService(IServiceConnection connection)
		{
			lock (gate)
			{
				if (bindings.RemoveAll(b => b.Connection == connection) == 0)
					throw new Java.Lang.IllegalArgumentException("Service not registered: " + connection);
			}
		}

		// Pending intents and alarms

		internal static PendingIntent GetPendingIntent(PendingIntent.Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			lock (gate)
			{
				var existing = pendingIntents.FirstOrDefault(p => p.TargetKind == kind && p.RequestCode == requestCode && p.Intent.FilterEquals(intent));
				if (flags.HasFlag(PendingIntentFlags.NoCreate))
					return existing;
				if (existing != null && flags.HasFlag(PendingIntentFlags.CancelCurrent))
				{
					pendingIntents.Remove(existing);
					existing = null;
				}
				if (existing != null)
				{
					if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
						existing.Intent = new Intent(intent);
					return existing;
				}
				var created = new PendingIntent(kind, requestCode, new Intent(intent), flags);
				pendingIntents.Add(created);
				return created;
			}
		}

		internal static void CancelPendingIntent(PendingIntent pendingIntent)
		{
			lock (gate)
			{
				pendingIntents.Remove(pendingIntent);
				alarms.RemoveAll(a => a.Operation == pendingIntent);
			}
		}

		internal static void Send(PendingIntent pendingIntent)
		{
			var intent = new Intent(pendingIntent.Intent);
			switch (pendingIntent.TargetKind)
			{
				case PendingIntent.Kind.Broadcast:
					DeliverBroadcast(intent);
					break;
				case PendingIntent.Kind.Service:
					StartService(intent);
					break;
				default:
					StartActivity(intent, ApplicationContext);
					break;
			}
			if (pendingIntent.Flags.HasFlag(PendingIntentFlags.OneShot))
				CancelPendingIntent(pendingIntent);
		}

		sealed class Alarm
		{
			public AlarmType Type;
			public long TriggerAt;
			public long Interval;
			public PendingIntent Operation;
		}

		static long Now(AlarmType type)
			=> type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + AdvancedMs : SystemClock.ElapsedRealtime();

		static long AdvancedMs;

		internal static void SetAlarm(AlarmType type, long triggerAt, long interval, PendingIntent operation)
		{
			if (operation == null)
				throw new Java.Lang.IllegalArgumentException("operation");
			lock (gate)
			{
				alarms.RemoveAll(a => a.Operation == operation);
				alarms.Add(new Alarm { Type = type, TriggerAt = triggerAt, Interval = interval, Operation = operation });
				alarmTimer ??= new Timer(_ => FireDueAlarms(), null, 250, 250);
			}
		}

		internal static void CancelAlarm(PendingIntent operation)
		{
			if (operation == null)
				throw new Java.Lang.NullPointerException("cancel() called with a null PendingIntent");
			lock (gate)
				alarms.RemoveAll(a => a.Operation == operation);
		}

		/// <summary>How many alarms are set now.</summary>
		public static int AlarmCount
		{
			get
			{
				lock (gate)
					return alarms.Count;
			}
		}

		/// <summary>Moves the phone's clocks on (time passes while the app waits) and fires the alarms now due.</summary>
		public static void AdvanceClock(TimeSpan by)
		{
			SystemClock.Advance(by);
			Interlocked.Add(ref AdvancedMs, (long)by.TotalMilliseconds);
			FireDueAlarms();
		}

		static void FireDueAlarms()
		{
			var due = new List<PendingIntent>();
			lock (gate)
			{
				foreach (var alarm in alarms.ToList())
				{
					if (Now(alarm.Type) < alarm.TriggerAt)
						continue;
					due.Add(alarm.Operation);
					if (alarm.Interval > 0)
					{
						var now = Now(alarm.Type);
						while (alarm.TriggerAt <= now)
							alarm.TriggerAt += alarm.Interval;
					}
					else
						alarms.Remove(alarm);
				}
			}
			foreach (var operation in due)
				Send(operation);
		}

		// Notifications

		internal static void AddChannel(NotificationChannel channel)
		{
			lock (gate)
				channels[channel.Id] = channel;
		}

		internal static NotificationChannel GetChannel(string id)
		{
			lock (gate)
				return channels.TryGetValue(id ?? string.Empty, out var c) ? c : null;
		}

		internal static void Notify(int id, Notification notification)
		{
			lock (gate)
				notifications[id] = notification;
			NotificationPosted?.Invoke(id, notification);
		}

		/// <summary>
		/// The user taps the notification in the shade that shows this text: it is sent, and taken away when it
		/// cancels itself. Answers false when no notification shows it.
		/// </summary>
		public static bool OpenNotification(string text)
		{
			KeyValuePair<int, Notification> shown;
			lock (gate)
				shown = notifications.FirstOrDefault(n => n.Value.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
			if (shown.Value == null)
				return false;
			if (shown.Value.AutoCancel)
				CancelNotification(shown.Key);
			if (shown.Value.ContentIntent != null)
				Send(shown.Value.ContentIntent);
			return true;
		}

		internal static void CancelNotification(int id)
		{
			lock (gate)
				notifications.Remove(id);
		}

		internal static void CancelAllNotifications()
		{
			lock (gate)
				notifications.Clear();
		}

		// Devices

		/// <summary>The phone's hardware scan key was pressed over this barcode; the scanner device that owns the key reads it.</summary>
		public static void PressScanTrigger(string barcode) => ScanTriggered?.Invoke(barcode);

		public static event Action<string> ScanTriggered;

		/// <summary>A GPS fix: the location manager hands it to the app's listeners.</summary>
		public static void SetLocation(double latitude, double longitude, float accuracy = 5, float speed = 0, float bearing = 0)
			=> LocationManager.Report(new Location(LocationManager.GpsProvider)
			{
				Latitude = latitude,
				Longitude = longitude,
				Accuracy = accuracy,
				Speed = speed,
				Bearing = bearing,
				Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			});
	}
}
