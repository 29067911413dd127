// Stand-in for Mono.Android's Java.Lang peers (Object, Throwable and the boxed values): managed objects
// whose JNI handles are entries of the in-process handle table in Android.Runtime.JNIEnv.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	public class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		IntPtr handle;

		public Object()
		{
			handle = JNIEnv.Register(this);
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			this.handle = handle == IntPtr.Zero ? JNIEnv.Register(this) : handle;
			JNIEnv.Attach(this.handle, this);
		}

		private protected Object(IntPtr handle, bool attach)
		{
			this.handle = handle;
			if (attach)
				JNIEnv.Attach(handle, this);
		}

		public IntPtr Handle => handle;

		public virtual JniPeerMembers JniPeerMembers => null;

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual Type ThresholdType => GetType();

		public JniObjectReference PeerReference => new JniObjectReference(handle);

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			if (value == IntPtr.Zero)
				value = JNIEnv.Register(this);
			handle = value;
			JNIEnv.Attach(handle, this);
		}

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> JNIEnv.GetPeer<T>(handle);

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> JNIEnv.GetPeer<T>(handle);

		/// <summary>
		/// The type and ownership arguments are ignored in this stub; the peer found or built is
		/// always asked for as Java.Lang.Object.
		/// </summary>
		public static Object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type) => JNIEnv.GetPeer<Object>(handle);

		public static implicit operator Object(string value) => value == null ? null : new String(value);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposing releases nothing and the handle stays in the table, unlike Mono.Android, which
		/// frees the Java reference.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Gives the managed type's short name, not the result of Java's toString as Mono.Android
		/// does.
		/// </summary>
		public override string ToString() => GetType().Name;
	}

	public class String : Object
	{
		readonly string value;

		public String(string value) => this.value = value;

		public override string ToString() => value;
	}

	/// <summary>
	/// A Java exception: a System.Exception (so it can be thrown and caught) with a peer handle. The
	/// generated bindings reach that handle through a cast to Java.Lang.Object, which gives a peer of the
	/// same handle.
	/// </summary>
	public class Throwable : System.Exception, IJavaObject, IJavaPeerable
	{
		IntPtr handle;

		public Throwable() : this((string)null) { }

		public Throwable(string message) : base(message)
		{
			handle = JNIEnv.Register(this);
		}

		public Throwable(string message, Throwable cause) : base(message, cause)
		{
			handle = JNIEnv.Register(this);
		}

		public Throwable(IntPtr handle, JniHandleOwnership transfer)
		{
			this.handle = handle == IntPtr.Zero ? JNIEnv.Register(this) : handle;
			JNIEnv.Attach(this.handle, this);
		}

		public IntPtr Handle => handle;

		public virtual JniPeerMembers JniPeerMembers => null;

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual Type ThresholdType => GetType();

		public JniObjectReference PeerReference => new JniObjectReference(handle);

		public Throwable Cause => InnerException as Throwable;

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			if (value == IntPtr.Zero)
				value = JNIEnv.Register(this);
			handle = value;
			JNIEnv.Attach(handle, this);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// As with Object, disposing releases nothing here and the handle stays in the table.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}

	public class Exception : Throwable
	{
		public Exception() { }

		public Exception(string message) : base(message) { }

		public Exception(string message, Throwable cause) : base(message, cause) { }

		public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException() { }

		public RuntimeException(string message) : base(message) { }

		public RuntimeException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException(string message) : base(message) { }

		public IllegalStateException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException(string message) : base(message) { }

		public IllegalArgumentException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}

	public class NullPointerException : RuntimeException
	{
		public NullPointerException(string message) : base(message) { }

		public NullPointerException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}

	public sealed class Class : Object
	{
		public Class(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public string Name => JNIEnv.GetClassNameFromInstance(Handle);
	}

	public sealed class Integer : Object
	{
		public Integer(int value) => Value = value;

		public Integer(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public int Value { get; }

		public int IntValue() => Value;
	}

	public sealed class Long : Object
	{
		public Long(long value) => Value = value;

		public Long(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public long Value { get; }

		public long LongValue() => Value;
	}

	public sealed class Float : Object
	{
		public Float(float value) => Value = value;

		public Float(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public float Value { get; }

		public float FloatValue() => Value;
	}

	public sealed class Double : Object
	{
		public Double(double value) => Value = value;

		public Double(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public double Value { get; }

		public double DoubleValue() => Value;
	}

	public sealed class Boolean : Object
	{
		public Boolean(bool value) => Value = value;

		public Boolean(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public bool Value { get; }

		public bool BooleanValue() => Value;
	}

	public interface IRunnable : IJavaObject
	{
		void Run();
	}

	public sealed class Runnable : Object, IRunnable
	{
		readonly Action action;

		public Runnable(Action action) => this.action = action;

		public void Run() => action();
	}
}

namespace Java.Lang.Annotation
{
	public interface IAnnotation : IJavaObject
	{
	}
}
