// Stand-in for Mono.Android's Android.Content and Android.Content.PM: Context with its system services,
// Intent and its extras, broadcasts, services, and the ContentResolver that reads the other apps' content
// providers (a folder of JSON files that the host names).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string AlarmService = "alarm";
		public const string NotificationService = "notification";
		public const string PowerService = "power";
		public const string LocationService = "location";
		public const string TelephonyService = "phone";
		public const string BluetoothService = "bluetooth";
		public const string ConnectivityService = "connectivity";
		public const string VibratorService = "vibrator";
		public const string ActivityService = "activity";
		public const string InputMethodService = "input_method";
		public const string WifiService = "wifi";

		public virtual Context ApplicationContext => Application.Context;

		public virtual string PackageName => PhoneHost.PackageName;

		public virtual PackageManager PackageManager => PhoneHost.PackageManager;

		public virtual ContentResolver ContentResolver => PhoneHost.ContentResolver;

		public virtual Java.IO.File FilesDir => PhoneHost.Folder("files");

		public virtual Java.IO.File CacheDir => PhoneHost.Folder("cache");

		public virtual Java.IO.File GetExternalFilesDir(string type)
			=> PhoneHost.Folder(type == null ? "external/files" : "external/files/" + type);

		public virtual Java.IO.File[] GetExternalMediaDirs() => new[] { PhoneHost.Folder("external/media") };

		public virtual Java.Lang.Object GetSystemService(string name) => PhoneHost.GetSystemService(name);

		public virtual Permission CheckSelfPermission(string permission) => PhoneHost.CheckPermission(permission);

		/// <summary>
		/// Always returns null; Android returns the current sticky broadcast that matches the
		/// filter, so a state read that way comes back null here.
		/// </summary>
		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			PhoneHost.RegisterReceiver(receiver, filter);
			return null;
		}

		/// <summary>
		/// The flags are dropped here; on Android they decide whether other apps may send to the
		/// receiver.
		/// </summary>
		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags) => RegisterReceiver(receiver, filter);

		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ActivityFlags flags) => RegisterReceiver(receiver, filter);

		public virtual void UnregisterReceiver(BroadcastReceiver receiver) => PhoneHost.UnregisterReceiver(receiver);

		public virtual void SendBroadcast(Intent intent) => PhoneHost.SendBroadcast(intent);

		public virtual ComponentName StartService(Intent service) => PhoneHost.StartService(service);

		public virtual ComponentName StartForegroundService(Intent service) => PhoneHost.StartService(service);

		public virtual bool StopService(Intent service) => PhoneHost.StopService(service);

		public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => PhoneHost.BindService(service, conn, flags);

		public virtual void UnbindService(IServiceConnection conn) => PhoneHost.UnbindService(conn);

		public virtual void StartActivity(Intent intent) => PhoneHost.StartActivity(intent, this);

		/// <summary>
		/// Gives the resource id as decimal text, so 42 gives "42", where Android looks up the
		/// app's string resource.
		/// </summary>
		public virtual string GetString(int resId) => resId.ToString();
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper() { }

		public ContextWrapper(Context baseContext) => BaseContext = baseContext;

		public Context BaseContext { get; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		protected BroadcastReceiver() { }

		protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; } = true;

		public bool Exported { get; set; }

		public string Name { get; set; }

		public string Label { get; set; }

		public string Permission { get; set; }
	}

	[Flags]
	public enum ReceiverFlags
	{
		VisibleToInstantApps = 1,
		Exported = 2,
		NotExported = 4,
	}

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTop = 0x04000000,
		ReorderToFront = 0x00020000,
		ClearTask = 0x00008000,
		GrantReadUriPermission = 1,
		GrantWriteUriPermission = 2,
		IncludeStoppedPackages = 0x20,
	}

	[Flags]
	public enum Bind
	{
		AutoCreate = 1,
		DebugUnbind = 2,
		NotForeground = 4,
		AboveClient = 8,
		Important = 64,
	}

	public interface IServiceConnection : IJavaObject
	{
		void OnServiceConnected(ComponentName name, IBinder service);

		void OnServiceDisconnected(ComponentName name);
	}

	public interface IDialogInterface : IJavaObject
	{
		void Cancel();

		void Dismiss();
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) => Which = which;

		public int Which { get; }
	}

	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName(string pkg, string cls)
		{
			PackageName = pkg;
			ClassName = cls;
		}

		public ComponentName(Context context, Type type) : this(context?.PackageName ?? PhoneHost.PackageName, type.FullName)
		{
			ManagedType = type;
		}

		public ComponentName(Context context, string cls) : this(context?.PackageName ?? PhoneHost.PackageName, cls) { }

		public string PackageName { get; }

		public string ClassName { get; }

		public string ShortClassName => ClassName.StartsWith(PackageName + ".") ? ClassName.Substring(PackageName.Length) : ClassName;

		internal Type ManagedType { get; }

		public string FlattenToString() => PackageName + "/" + ClassName;

		public static ComponentName UnflattenFromString(string str)
		{
			var i = str?.IndexOf('/') ?? -1;
			if (i < 0)
				return null;
			var cls = str.Substring(i + 1);
			var pkg = str.Substring(0, i);
			return new ComponentName(pkg, cls.StartsWith(".") ? pkg + cls : cls);
		}

		public override string ToString() => "ComponentInfo{" + FlattenToString() + "}";
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";

		readonly List<string> categories = new List<string>();

		public Intent() { }

		public Intent(string action) => Action = action;

		public Intent(string action, Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context packageContext, Type type) => Component = new ComponentName(packageContext, type);

		public Intent(string action, Net.Uri uri, Context packageContext, Type type) : this(packageContext, type)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Intent o)
		{
			if (o == null)
				return;
			Action = o.Action;
			Data = o.Data;
			Component = o.Component;
			Package = o.Package;
			Flags = o.Flags;
			categories.AddRange(o.categories);
			if (o.Extras != null)
				Extras = new Bundle(o.Extras);
		}

		public string Action { get; set; }

		public Net.Uri Data { get; set; }

		public string DataString => Data?.ToString();

		public ComponentName Component { get; set; }

		public string Package { get; set; }

		public ActivityFlags Flags { get; set; }

		public Bundle Extras { get; private set; }

		public ICollection<string> Categories => categories;

		Bundle EnsureExtras() => Extras ??= new Bundle();

		public Intent SetAction(string action)
		{
			Action = action;
			return this;
		}

		public Intent SetData(Net.Uri data)
		{
			Data = data;
			return this;
		}

		public Intent SetPackage(string packageName)
		{
			Package = packageName;
			return this;
		}

		public Intent SetClass(Context packageContext, Type type)
		{
			Component = new ComponentName(packageContext, type);
			return this;
		}

		public Intent SetClassName(string packageName, string className)
		{
			Component = new ComponentName(packageName, className);
			return this;
		}

		public Intent SetComponent(ComponentName component)
		{
			Component = component;
			return this;
		}

		public Intent SetFlags(ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent AddCategory(string category)
		{
			categories.Add(category);
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			EnsureExtras().PutString(name, value);
			return this;
		}

		public Intent PutExtra(string name, bool value)
		{
			EnsureExtras().PutBoolean(name, value);
			return this;
		}

		public Intent PutExtra(string name, int value)
		{
			EnsureExtras().PutInt(name, value);
			return this;
		}

		public Intent PutExtra(string name, long value)
		{
			EnsureExtras().PutLong(name, value);
			return this;
		}

		public Intent PutExtra(string name, double value)
		{
			EnsureExtras().PutDouble(name, value);
			return this;
		}

		public Intent PutExtra(string name, string[] value)
		{
			EnsureExtras().PutStringArray(name, value);
			return this;
		}

		public Intent PutExtras(Bundle extras)
		{
			if (extras != null)
			{
				foreach (var key in extras.KeySet().ToList())
					PutRaw(key, extras.Get(key));
			}
			return this;
		}

		void PutRaw(string key, object value)
		{
			switch (value)
			{
				case bool b: EnsureExtras().PutBoolean(key, b); break;
				case int i: EnsureExtras().PutInt(key, i); break;
				case long l: EnsureExtras().PutLong(key, l); break;
				case double d: EnsureExtras().PutDouble(key, d); break;
				case string[] a: EnsureExtras().PutStringArray(key, a); break;
				// Any other type is stored as its ToString text, with null kept as null, so a
				// value that Android would keep typed comes back only through the string getters.
				default: EnsureExtras().PutString(key, value?.ToString()); break;
			}
		}

		public bool HasExtra(string name) => Extras?.ContainsKey(name) == true;

		public string GetStringExtra(string name) => Extras?.GetString(name);

		public bool GetBooleanExtra(string name, bool defaultValue) => Extras == null ? defaultValue : Extras.GetBoolean(name, defaultValue);

		public int GetIntExtra(string name, int defaultValue) => Extras == null ? defaultValue : Extras.GetInt(name, defaultValue);

		public long GetLongExtra(string name, long defaultValue) => Extras == null ? defaultValue : Extras.GetLong(name, defaultValue);

		public double GetDoubleExtra(string name, double defaultValue) => Extras == null ? defaultValue : Extras.GetDouble(name, defaultValue);

		public string[] GetStringArrayExtra(string name) => Extras?.GetStringArray(name);

		/// <summary>Same action, data, component and categories: the test Android uses to match PendingIntents.</summary>
		public bool FilterEquals(Intent other)
			=> other != null && Action == other.Action && Data?.ToString() == other.Data?.ToString()
				&& Component?.FlattenToString() == other.Component?.FlattenToString() && Package == other.Package
				&& categories.SequenceEqual(other.categories);

		public override string ToString()
		{
			var parts = new List<string>();
			if (Action != null) parts.Add("act=" + Action);
			if (Data != null) parts.Add("dat=" + Data);
			if (Component != null) parts.Add("cmp=" + Component.FlattenToString());
			if (Extras != null && !Extras.IsEmpty) parts.Add("extras=" + string.Join(",", Extras.KeySet()));
			return "Intent { " + string.Join(" ", parts) + " }";
		}
	}

	public class IntentFilter : Java.Lang.Object
	{
		readonly List<string> actions = new List<string>();
		readonly List<string> categories = new List<string>();

		public IntentFilter() { }

		public IntentFilter(string action) => actions.Add(action);

		public void AddAction(string action) => actions.Add(action);

		public void AddCategory(string category) => categories.Add(category);

		public bool HasAction(string action) => actions.Contains(action);

		public bool MatchAction(string action) => action != null && actions.Contains(action);

		public int CountActions() => actions.Count;

		public string GetAction(int index) => actions[index];
	}

	public sealed class ContentValues : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void Put(string key, string value) => values[key] = value;

		public void Put(string key, int value) => values[key] = value;

		public void Put(string key, long value) => values[key] = value;

		public void Put(string key, bool value) => values[key] = value;

		public void Put(string key, double value) => values[key] = value;

		public string GetAsString(string key) => values.TryGetValue(key, out var v) ? v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : null;

		public bool ContainsKey(string key) => values.ContainsKey(key);

		public ICollection<string> KeySet() => values.Keys;

		public int Size() => values.Count;

		internal IReadOnlyDictionary<string, object> Values => values;
	}

	/// <summary>
	/// Reaches the other apps' content providers. On this phone each provider is a folder of JSON files
	/// (PhoneHost.ProviderDirectory): content://authority/.../id is the file id.json, a row with one column
	/// "value" holding the file's text. Inserted rows are appended, one JSON object a line, to the file
	/// named by the uri's last segment with ".jsonl". With no provider folder the provider's app is not
	/// installed, and queries answer null as Android does.
	/// </summary>
	public class ContentResolver : Java.Lang.Object
	{
		internal ContentResolver() { }

		string FileFor(Net.Uri uri, string extension)
		{
			var folder = PhoneHost.ProviderDirectory;
			if (string.IsNullOrEmpty(folder) || uri == null || !string.Equals(uri.Scheme, "content", StringComparison.OrdinalIgnoreCase))
				return null;
			var id = uri.LastPathSegment;
			if (string.IsNullOrEmpty(id))
				return null;
			foreach (var c in System.IO.Path.GetInvalidFileNameChars())
				id = id.Replace(c, '_');
			System.IO.Directory.CreateDirectory(folder);
			return System.IO.Path.Combine(folder, id + extension);
		}

		/// <summary>
		/// Projection, selection, its arguments and sort order are ignored: the cursor always has
		/// the one column "value" and zero or one row, whatever a real provider would filter or
		/// sort.
		/// </summary>
		public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			var file = FileFor(uri, ".json");
			if (file == null)
				return null;
			var rows = new List<string[]>();
			if (System.IO.File.Exists(file))
				rows.Add(new[] { System.IO.File.ReadAllText(file) });
			return new MatrixCursor(new[] { "value" }, rows);
		}

		public Net.Uri Insert(Net.Uri uri, ContentValues values)
		{
			var file = FileFor(uri, ".jsonl");
			if (file == null)
				return null;
			// Every value is written as a JSON string through GetAsString, numbers and booleans
			// included, so a reader gets "5" rather than 5.
			var line = "{" + string.Join(",", values.Values.Select(kv => Quote(kv.Key) + ":" + Quote(values.GetAsString(kv.Key)))) + "}";
			lock (this)
			{
				System.IO.File.AppendAllText(file, line + Environment.NewLine);
				var count = System.IO.File.ReadAllLines(file).Length;
				return Net.Uri.Parse(uri + "/" + count);
			}
		}

		/// <summary>
		/// The where clause is ignored and only the "value" column is written; a uri whose file
		/// does not exist yet updates nothing and returns 0.
		/// </summary>
		public int Update(Net.Uri uri, ContentValues values, string where, string[] selectionArgs)
		{
			var file = FileFor(uri, ".json");
			if (file == null || !System.IO.File.Exists(file) || !values.ContainsKey("value"))
				return 0;
			System.IO.File.WriteAllText(file, values.GetAsString("value"));
			return 1;
		}

		/// <summary>
		/// The where clause is ignored; one file is one row, so the count is 1 or 0.
		/// </summary>
		public int Delete(Net.Uri uri, string where, string[] selectionArgs)
		{
			var file = FileFor(uri, ".json");
			if (file == null || !System.IO.File.Exists(file))
				return 0;
			System.IO.File.Delete(file);
			return 1;
		}

		static string Quote(string s)
		{
			if (s == null)
				return "null";
			var sb = new System.Text.StringBuilder("\"");
			foreach (var c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}

		sealed class MatrixCursor : Java.Lang.Object, ICursor
		{
			readonly string[] columns;
			readonly List<string[]> rows;
			int position = -1;

			public MatrixCursor(string[] columns, List<string[]> rows)
			{
				this.columns = columns;
				this.rows = rows;
			}

			public int Count => rows.Count;

			public int Position => position;

			public bool IsClosed { get; private set; }

			public string[] GetColumnNames() => columns;

			public int ColumnCount => columns.Length;

			public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

			public bool MoveToFirst() => MoveToPosition(0);

			public bool MoveToNext() => MoveToPosition(position + 1);

			public bool MoveToPosition(int p)
			{
				position = Math.Max(-1, Math.Min(p, rows.Count));
				return position >= 0 && position < rows.Count;
			}

			public string GetString(int columnIndex)
			{
				if (position < 0 || position >= rows.Count || columnIndex < 0 || columnIndex >= columns.Length)
					throw new Java.Lang.IllegalStateException("Couldn't read row " + position + ", col " + columnIndex + " from CursorWindow.");
				return rows[position][columnIndex];
			}

			public int GetInt(int columnIndex) => int.TryParse(GetString(columnIndex), out var v) ? v : 0;

			public long GetLong(int columnIndex) => long.TryParse(GetString(columnIndex), out var v) ? v : 0;

			public void Close() => IsClosed = true;
		}
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	[Flags]
	public enum ConfigChanges
	{
		Mcc = 1,
		Mnc = 2,
		Locale = 4,
		Touchscreen = 8,
		Keyboard = 16,
		KeyboardHidden = 32,
		Navigation = 64,
		Orientation = 128,
		ScreenLayout = 256,
		UiMode = 512,
		ScreenSize = 1024,
		SmallestScreenSize = 2048,
		Density = 4096,
		LayoutDirection = 8192,
		FontScale = 1073741824,
	}

	[Flags]
	public enum ForegroundService
	{
		TypeManifest = -1,
		TypeNone = 0,
		TypeDataSync = 1,
		TypeMediaPlayback = 2,
		TypePhoneCall = 4,
		TypeLocation = 8,
		TypeConnectedDevice = 16,
		TypeMediaProjection = 32,
		TypeCamera = 64,
		TypeMicrophone = 128,
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
		User = 2,
		Behind = 3,
		Sensor = 4,
		Nosensor = 5,
	}

	public sealed class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; internal set; }

		public string VersionName { get; internal set; }

		public long LongVersionCode { get; internal set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		public const string FeatureLocation = "android.hardware.location";
		public const string FeatureLocationGps = "android.hardware.location.gps";
		public const string FeatureLocationNetwork = "android.hardware.location.network";
		public const string FeatureBluetooth = "android.hardware.bluetooth";
		public const string FeatureCamera = "android.hardware.camera";
		public const string FeatureTelephony = "android.hardware.telephony";

		internal PackageManager() { }

		/// <summary>The phone has GPS, Bluetooth, a camera and telephony.</summary>
		public bool HasSystemFeature(string name)
			=> name == FeatureLocation || name == FeatureLocationGps || name == FeatureLocationNetwork || name == FeatureBluetooth
				|| name == FeatureCamera || name == FeatureTelephony;

		/// <summary>
		/// The package name is ignored, so this answers for this app's own permissions whatever
		/// package is asked about.
		/// </summary>
		public Permission CheckPermission(string permName, string packageName) => PhoneHost.CheckPermission(permName);

		/// <summary>
		/// Any package name, installed or not, gets this app's own version here instead of
		/// Android's NameNotFoundException, and flags are ignored. Version 2.3.4 gives VersionName
		/// "2.3.4" and LongVersionCode 2*10000 + 3*100 + 4 = 20304.
		/// </summary>
		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			var asm = PhoneHost.AppAssembly;
			var version = asm?.GetName().Version ?? new Version(1, 0);
			return new PackageInfo { PackageName = packageName, VersionName = version.ToString(3), LongVersionCode = version.Major * 10000 + version.Minor * 100 + Math.Max(0, version.Build) };
		}

		public Intent GetLaunchIntentForPackage(string packageName) => PhoneHost.IsAppInstalled(packageName) ? new Intent(Intent.ActionMain).SetPackage(packageName) : null;
	}
}

namespace Android.Database
{
	public interface ICursor : IJavaObject
	{
		int Count { get; }

		int Position { get; }

		bool IsClosed { get; }

		int ColumnCount { get; }

		string[] GetColumnNames();

		int GetColumnIndex(string columnName);

		bool MoveToFirst();

		bool MoveToNext();

		bool MoveToPosition(int position);

		string GetString(int columnIndex);

		int GetInt(int columnIndex);

		long GetLong(int columnIndex);

		void Close();
	}
}
