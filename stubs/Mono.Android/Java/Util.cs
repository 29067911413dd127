// Stand-in for Mono.Android's Java.IO, Java.Util and Java.Net classes the Droid folders call.
using System;
using System.Threading;
using Android.Runtime;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);

		public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child)) { }

		public string AbsolutePath { get; }

		/// <summary>
		/// Gives the full path, as the constructor stores GetFullPath; Java's getPath returns the
		/// path as given.
		/// </summary>
		public string Path => AbsolutePath;

		public string Name => System.IO.Path.GetFileName(AbsolutePath);

		public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);

		public bool IsDirectory => System.IO.Directory.Exists(AbsolutePath);

		public bool Mkdirs()
		{
			if (Exists())
				return false;
			// A failure to create throws a .NET exception here, while Java's mkdirs returns false.
			System.IO.Directory.CreateDirectory(AbsolutePath);
			return true;
		}

		public override string ToString() => AbsolutePath;
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException() { }

		public IOException(string message) : base(message) { }

		public IOException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}
}

namespace Java.Lang
{
	public class SecurityException : RuntimeException
	{
		public SecurityException(string message) : base(message) { }

		public SecurityException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}
}

namespace Java.Util
{
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid value;

		UUID(Guid value) => this.value = value;

		public static UUID RandomUUID() => new UUID(Guid.NewGuid());

		/// <summary>
		/// A malformed string throws FormatException here, where Java throws
		/// IllegalArgumentException.
		/// </summary>
		public static UUID FromString(string name) => new UUID(Guid.Parse(name));

		public override string ToString() => value.ToString("D");
	}
}

namespace Java.Util.Concurrent.Atomic
{
	public class AtomicBoolean : Java.Lang.Object
	{
		int value;

		public AtomicBoolean() { }

		public AtomicBoolean(bool initialValue) => value = initialValue ? 1 : 0;

		public AtomicBoolean(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public bool Get() => Volatile.Read(ref value) != 0;

		public void Set(bool newValue) => Volatile.Write(ref value, newValue ? 1 : 0);

		public bool CompareAndSet(bool expect, bool update)
			=> Interlocked.CompareExchange(ref value, update ? 1 : 0, expect ? 1 : 0) == (expect ? 1 : 0);
	}
}

namespace Java.Net
{
	/// <summary>The phone's network interfaces. Since Android 6 apps read 02:00:00:00:00:00 as every MAC address.</summary>
	public sealed class NetworkInterface : Java.Lang.Object
	{
		NetworkInterface(string name) => Name = name;

		public string Name { get; }

		public static NetworkInterface GetByName(string name) => name == "wlan0" || name == "lo" ? new NetworkInterface(name) : null;

		public byte[] GetHardwareAddress() => Name == "lo" ? null : new byte[] { 0x02, 0, 0, 0, 0, 0 };
	}
}
