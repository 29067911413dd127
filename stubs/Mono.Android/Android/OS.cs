// Stand-in for Mono.Android's Android.OS: the one UI thread (Looper/Handler), Bundle, Build, SystemClock,
// PowerManager and Binder of the phone that AndroidHost runs in this process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.Content;
using Android.Runtime;

namespace Android.OS
{
	public enum BuildVersionCodes
	{
		Base = 1,
		Kitkat = 19,
		Lollipop = 21,
		M = 23,
		N = 24,
		O = 26,
		OMr1 = 27,
		P = 28,
		Q = 29,
		R = 30,
		S = 31,
		SV2 = 32,
		Tiramisu = 33,
		UpsideDownCake = 34,
	}

	public static class Build
	{
		/// <summary>The maker and model of the phone; the host may set others (a scanner handset, say).</summary>
		public static string Manufacturer { get; set; } = "Generic";

		public static string Model { get; set; } = "Generic";

		public static class VERSION
		{
			/// <summary>The API level of the phone; the host may set another.</summary>
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;

			public static string Release => ((int)SdkInt - 20).ToString();
		}
	}

	public static class SystemClock
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static long advancedMs;

		/// <summary>Milliseconds since boot: time passed plus any time the host has moved the clock on.</summary>
		public static long ElapsedRealtime() => clock.ElapsedMilliseconds + Interlocked.Read(ref advancedMs);

		/// <summary>
		/// Equal to ElapsedRealtime here; on Android, uptime leaves out time spent in deep sleep.
		/// </summary>
		public static long UptimeMillis() => ElapsedRealtime();

		internal static void Advance(TimeSpan by) => Interlocked.Add(ref advancedMs, (long)by.TotalMilliseconds);
	}

	public sealed class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Bundle() { }

		public Bundle(Bundle other)
		{
			if (other != null)
			{
				foreach (var kv in other.values)
					values[kv.Key] = kv.Value;
			}
		}

		public ICollection<string> KeySet() => values.Keys;

		public bool ContainsKey(string key) => values.ContainsKey(key);

		public object Get(string key) => values.TryGetValue(key, out var v) ? v : null;

		public void PutString(string key, string value) => values[key] = value;

		public void PutInt(string key, int value) => values[key] = value;

		public void PutLong(string key, long value) => values[key] = value;

		public void PutBoolean(string key, bool value) => values[key] = value;

		public void PutDouble(string key, double value) => values[key] = value;

		public void PutStringArray(string key, string[] value) => values[key] = value;

		/// <summary>
		/// Any stored value is turned into text here; Android returns null when the key holds no
		/// string.
		/// </summary>
		public string GetString(string key) => Get(key)?.ToString();

		public string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v != null ? v.ToString() : defaultValue;

		public bool GetBoolean(string key) => GetBoolean(key, false);

		public bool GetBoolean(string key, bool defaultValue)
		{
			switch (Get(key))
			{
				case bool b: return b;
				case string s when bool.TryParse(s, out var p): return p;
				default: return defaultValue;
			}
		}

		/// <summary>
		/// Longs are cast down and numeric strings are parsed here, so "42" gives 42; Android
		/// returns the default for a value of another type.
		/// </summary>
		public int GetInt(string key, int defaultValue = 0)
		{
			switch (Get(key))
			{
				case int i: return i;
				case long l: return (int)l;
				case string s when int.TryParse(s, out var p): return p;
				default: return defaultValue;
			}
		}

		public long GetLong(string key, long defaultValue = 0)
		{
			switch (Get(key))
			{
				case long l: return l;
				case int i: return i;
				case string s when long.TryParse(s, out var p): return p;
				default: return defaultValue;
			}
		}

		public double GetDouble(string key, double defaultValue = 0)
		{
			switch (Get(key))
			{
				case double d: return d;
				case string s when double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var p): return p;
				default: return defaultValue;
			}
		}

		public string[] GetStringArray(string key)
		{
			switch (Get(key))
			{
				case string[] a: return a;
				case string s: return s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				default: return null;
			}
		}

		public bool IsEmpty => values.Count == 0;

		public int Size() => values.Count;
	}

	/// <summary>
	/// The message loop of a thread. The phone has one: the UI thread, started the first time it is asked
	/// for. Work posted to it runs there in order, and async continuations of code running there come back
	/// to it.
	/// </summary>
	public sealed class Looper : Java.Lang.Object
	{
		static readonly Lazy<Looper> main = new Lazy<Looper>(() => new Looper());
		readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		readonly Thread thread;
		int busy;
		long lastWork;

		Looper()
		{
			thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			thread.Start();
		}

		public static Looper MainLooper => main.Value;

		public static Looper MyLooper() => main.IsValueCreated && Thread.CurrentThread == main.Value.thread ? main.Value : null;

		public bool IsCurrentThread => Thread.CurrentThread == thread;

		internal void Post(Action action)
		{
			Interlocked.Exchange(ref lastWork, Stopwatch.GetTimestamp());
			queue.Add(action);
		}

		/// <summary>True when nothing is queued or running and nothing has been posted for the given time.</summary>
		internal bool IsIdleFor(TimeSpan quiet)
			=> queue.Count == 0 && Volatile.Read(ref busy) == 0
				&& Stopwatch.GetTimestamp() - Interlocked.Read(ref lastWork) >= quiet.TotalSeconds * Stopwatch.Frequency;

		void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
			foreach (var action in queue.GetConsumingEnumerable())
			{
				Interlocked.Exchange(ref busy, 1);
				try
				{
					action();
				}
				catch (Exception ex)
				{
					// The loop goes on after reporting; on Android, an uncaught exception on the
					// main thread ends the app's process.
					PhoneHost.ReportCrash(ex);
				}
				finally
				{
					Interlocked.Exchange(ref lastWork, Stopwatch.GetTimestamp());
					Interlocked.Exchange(ref busy, 0);
				}
			}
		}

		sealed class LooperSynchronizationContext : SynchronizationContext
		{
			readonly Looper looper;

			public LooperSynchronizationContext(Looper looper) => this.looper = looper;

			public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

			public override void Send(SendOrPostCallback d, object state)
			{
				if (looper.IsCurrentThread)
				{
					d(state);
					return;
				}
				using (var done = new ManualResetEventSlim())
				{
					looper.Post(() =>
					{
						try { d(state); }
						finally { done.Set(); }
					});
					done.Wait();
				}
			}

			public override SynchronizationContext CreateCopy() => this;
		}
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;

		public Handler() : this(Looper.MainLooper) { }

		public Handler(Looper looper) => this.looper = looper ?? Looper.MainLooper;

		public Looper Looper => looper;

		public bool Post(Action action)
		{
			looper.Post(action);
			return true;
		}

		public bool Post(Java.Lang.IRunnable runnable) => Post(runnable.Run);

		/// <summary>
		/// The delay is measured in real time by a timer, so moving SystemClock on does not bring
		/// the work forward.
		/// </summary>
		public bool PostDelayed(Action action, long delayMillis)
		{
			var timer = default(Timer);
			timer = new Timer(_ =>
			{
				timer.Dispose();
				looper.Post(action);
			}, null, Math.Max(0, delayMillis), Timeout.Infinite);
			return true;
		}
	}

	public interface IInterface : IJavaObject
	{
		IBinder AsBinder();
	}

	public interface IBinder : IJavaObject
	{
		bool IsBinderAlive { get; }
	}

	public class Binder : Java.Lang.Object, IBinder
	{
		public Binder() { }

		protected Binder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool IsBinderAlive => true;

		/// <summary>
		/// Empty here; Android keeps the owner so that the binder's local interface can be looked
		/// up.
		/// </summary>
		public void AttachInterface(IInterface owner, string descriptor) { }

		protected virtual bool OnTransact(int code, Parcel data, Parcel reply, int flags) => false;
	}

	public sealed class Parcel : Java.Lang.Object
	{
		readonly List<object> values = new List<object>();
		int position;

		public static Parcel Obtain() => new Parcel();

		public void WriteInterfaceToken(string token) => values.Add(token);

		/// <summary>
		/// Only skips the token here; Android throws a SecurityException when the token does not
		/// match.
		/// </summary>
		public void EnforceInterface(string token) => position++;

		public void WriteString(string value) => values.Add(value);

		public void WriteInt(int value) => values.Add(value);

		public string ReadString() => position < values.Count ? values[position++] as string : null;

		public int ReadInt() => position < values.Count && values[position++] is int i ? i : 0;

		public void WriteNoException() { }

		public void ReadException() { }

		public void Recycle() => values.Clear();
	}

	[Flags]
	public enum WakeLockFlags
	{
		Partial = 1,
		ScreenDim = 6,
		ScreenBright = 10,
		Full = 26,
		AcquireCausesWakeup = 268435456,
		OnAfterRelease = 536870912,
	}

	public sealed class PowerManager : Java.Lang.Object
	{
		int heldLocks;

		internal PowerManager() { }

		public static PowerManager FromContext(Context context) => (PowerManager)context.GetSystemService(Context.PowerService);

		public bool IsInteractive => true;

		/// <summary>How many wake locks the app holds now.</summary>
		public int HeldWakeLocks => Volatile.Read(ref heldLocks);

		public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(this, tag);

		public sealed class WakeLock : Java.Lang.Object
		{
			readonly PowerManager owner;
			int count;

			internal WakeLock(PowerManager owner, string tag)
			{
				this.owner = owner;
				Tag = tag;
			}

			public string Tag { get; }

			public bool IsHeld => Volatile.Read(ref count) > 0;

			public void Acquire()
			{
				Interlocked.Increment(ref count);
				Interlocked.Increment(ref owner.heldLocks);
			}

			/// <summary>
			/// The timeout is ignored: the lock stays held until released, while Android releases
			/// it after the timeout.
			/// </summary>
			public void Acquire(long timeout) => Acquire();

			public void Release()
			{
				if (Interlocked.Decrement(ref count) < 0)
				{
					Interlocked.Increment(ref count);
					throw new Java.Lang.RuntimeException("WakeLock under-locked " + Tag);
				}
				Interlocked.Decrement(ref owner.heldLocks);
			}
		}
	}
}
