// Stand-in for the smaller Mono.Android namespaces the Droid folders use: Android.Net.Uri, the telephony
// manager, Android.Manifest permission names, Android.Util.Log and the Views/Widget namespaces.
using System;
using Android.Runtime;

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		readonly string text;

		Uri(string text) => this.text = text;

		public static Uri Parse(string uriString) => new Uri(uriString ?? throw new Java.Lang.NullPointerException("uriString"));

		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

		public string Scheme
		{
			get
			{
				var i = text.IndexOf(':');
				return i > 0 ? text.Substring(0, i) : null;
			}
		}

		public string Authority
		{
			get
			{
				var rest = AfterScheme;
				if (!rest.StartsWith("//"))
					return null;
				rest = rest.Substring(2);
				var end = rest.IndexOfAny(new[] { '/', '?', '#' });
				return end < 0 ? rest : rest.Substring(0, end);
			}
		}

		/// <summary>
		/// This is the whole authority here, with port and user info included; Android's Host
		/// leaves both out.
		/// </summary>
		public string Host => Authority;

		/// <summary>
		/// The path comes back still percent-encoded here, while Android's Path decodes it; only
		/// LastPathSegment is decoded.
		/// </summary>
		public string Path
		{
			get
			{
				var rest = AfterScheme;
				if (rest.StartsWith("//"))
				{
					rest = rest.Substring(2);
					var slash = rest.IndexOf('/');
					rest = slash < 0 ? string.Empty : rest.Substring(slash);
				}
				var end = rest.IndexOfAny(new[] { '?', '#' });
				return end < 0 ? rest : rest.Substring(0, end);
			}
		}

		public System.Collections.Generic.IList<string> PathSegments
			=> Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

		public string LastPathSegment
		{
			get
			{
				var segments = PathSegments;
				return segments.Count == 0 ? null : System.Uri.UnescapeDataString(segments[segments.Count - 1]);
			}
		}

		string AfterScheme
		{
			get
			{
				var i = text.IndexOf(':');
				return i > 0 ? text.Substring(i + 1) : text;
			}
		}

		public override string ToString() => text;
	}
}

namespace Android.Telephony
{
	/// <summary>The phone has a SIM slot with no readable IMEI (apps are not let read it since Android 10).</summary>
	public sealed class TelephonyManager : Java.Lang.Object
	{
		internal TelephonyManager() { }

		public string DeviceId => throw new Java.Lang.SecurityException("getDeviceId: The user does not meet the requirements to access device identifiers.");

		public string GetImei(int slotIndex) => throw new Java.Lang.SecurityException("getImeiForSlot: The user does not meet the requirements to access device identifiers.");

		/// <summary>
		/// A fixed name here; Android gives the registered network operator's name.
		/// </summary>
		public string NetworkOperatorName => "Carrier";
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
			public const string Bluetooth = "android.permission.BLUETOOTH";
			public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
			public const string BluetoothPrivileged = "android.permission.BLUETOOTH_PRIVILEGED";
			public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
			public const string BluetoothScan = "android.permission.BLUETOOTH_SCAN";
			public const string Camera = "android.permission.CAMERA";
			public const string Internet = "android.permission.INTERNET";
			public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
			public const string WakeLock = "android.permission.WAKE_LOCK";
			public const string ForegroundService = "android.permission.FOREGROUND_SERVICE";
			public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
		}
	}
}

namespace Android.Util
{
	public static class Log
	{
		public static int Debug(string tag, string msg) => Write("D", tag, msg);

		public static int Info(string tag, string msg) => Write("I", tag, msg);

		public static int Warn(string tag, string msg) => Write("W", tag, msg);

		public static int Error(string tag, string msg) => Write("E", tag, msg);

		static int Write(string level, string tag, string msg)
		{
			System.Diagnostics.Debug.WriteLine(level + "/" + tag + ": " + msg);
			return msg?.Length ?? 0;
		}
	}
}

namespace Android.Views
{
	/// <summary>
	/// An empty class here, with none of Android's view members; Toast below is empty too.
	/// </summary>
	public class View : Java.Lang.Object
	{
	}
}

namespace Android.Widget
{
	public class Toast : Java.Lang.Object
	{
	}
}
