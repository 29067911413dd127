// Stand-in for Mono.Android's Android.Runtime: JNI glue of generated bindings (handles are entries of an
// in-process table, since no Java VM runs here), the Register/GeneratedEnum attributes and the resource
// designer support.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Java.Interop;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		DoNotRegister = 16,
		TransferGlobalRef = 2,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Interface | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) => Name = name;

		public RegisterAttribute(string name, string signature, string connector)
		{
			Name = name;
			Signature = signature;
			Connector = connector;
		}

		public string Name { get; }

		public string Signature { get; set; }

		public string Connector { get; set; }

		public bool DoNotGenerateAcw { get; set; }

		public int ApiSince { get; set; }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }

		public bool Conditional { get; set; }
	}

	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute(string fullName) => FullName = fullName;

		public string FullName { get; }

		public bool IsApplication { get; set; }
	}

	/// <summary>
	/// Library resource ids are fixed at build time here (one process, no aapt), so updating them to the
	/// application's values has nothing to change.
	/// </summary>
	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
		{
		}

		public XAPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface) : base(jniPeerTypeName, managedPeerType)
		{
		}
	}

	public readonly struct JValue
	{
		readonly long value;

		public JValue(IntPtr value) => this.value = (long)value;

		public JValue(bool value) => this.value = value ? 1 : 0;

		public JValue(int value) => this.value = value;

		public JValue(long value) => this.value = value;

		public JValue(float value) => this.value = BitConverter.DoubleToInt64Bits(value);

		public JValue(double value) => this.value = BitConverter.DoubleToInt64Bits(value);

		public JValue(IJavaObject value) => this.value = value == null ? 0 : (long)value.Handle;

		public static JValue Zero => default;
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// Returns the delegate unchanged in this stub, while Mono.Android wraps it so that a
		/// managed exception thrown from a Java callback is caught and passed on to the Java side.
		/// </summary>
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	/// <summary>
	/// The JNI environment over the in-process handle table: a handle names a managed peer, a string, an
	/// array or a class. Method ids name nothing that can run, so calls through them answer as an idle
	/// Java object does.
	/// </summary>
	public static class JNIEnv
	{
		static long next = 0x1000;
		static readonly ConcurrentDictionary<IntPtr, object> table = new ConcurrentDictionary<IntPtr, object>();
		static readonly ConcurrentDictionary<string, IntPtr> classes = new ConcurrentDictionary<string, IntPtr>();
		static readonly ConcurrentDictionary<(IntPtr, string), IntPtr> fields = new ConcurrentDictionary<(IntPtr, string), IntPtr>();

		/// <summary>
		/// Always IntPtr.Zero here, where Mono.Android gives the current thread's JNIEnv pointer.
		/// </summary>
		public static IntPtr Handle => IntPtr.Zero;

		internal static IntPtr Register(object value)
		{
			var handle = (IntPtr)Interlocked.Increment(ref next);
			if (value != null)
				table[handle] = value;
			return handle;
		}

		internal static void Attach(IntPtr handle, object value)
		{
			if (handle != IntPtr.Zero && value != null)
				table[handle] = value;
		}

		internal static IntPtr RegisterClass(string name) => classes.GetOrAdd(name, n => Register(new JavaClassName(n)));

		internal static IntPtr GetField(IntPtr owner, string name) => fields.TryGetValue((owner, name), out var v) ? v : IntPtr.Zero;

		internal static void SetField(IntPtr owner, string name, IntPtr value) => fields[(owner, name)] = value;

		internal static T GetPeer<T>(IntPtr handle) where T : class
		{
			if (handle == IntPtr.Zero)
				return null;
			if (table.TryGetValue(handle, out var value))
			{
				if (value is T peer)
					return peer;
				if (value is string s && typeof(T).IsAssignableFrom(typeof(Java.Lang.String)))
					return new Java.Lang.String(s) as T;
			}
			var type = typeof(T);
			if (type.IsInterface)
			{
				var invoker = type.Assembly.GetType(type.FullName + "Invoker");
				if (invoker != null)
					type = invoker;
			}
			if (type.IsAbstract || type.IsInterface)
				return null;
			var ctor = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
				new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
			return ctor?.Invoke(new object[] { handle, JniHandleOwnership.DoNotTransfer }) as T;
		}

		/// <summary>
		/// A new Java object of the peer type, with its managed peer: what a static factory or an enum
		/// constant of a Java class answers.
		/// </summary>
		internal static IntPtr NewPeer(Type peerType)
		{
			var handle = Register(null);
			var ctor = peerType.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
				new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
			if (ctor == null || peerType.IsAbstract)
				return IntPtr.Zero;
			ctor.Invoke(new object[] { handle, JniHandleOwnership.DoNotTransfer });
			return handle;
		}

		/// <summary>
		/// Method ids are always IntPtr.Zero in this stub, whereas Mono.Android looks the method up
		/// and throws when it does not exist.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;

		public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;

		/// <summary>
		/// Any name gets a class handle here, registered on first use, whereas Mono.Android throws
		/// when the class cannot be found.
		/// </summary>
		public static IntPtr FindClass(string classname) => RegisterClass(classname);

		/// <summary>
		/// Every Call*Method below runs nothing and gives no result, a zero handle, 0 or false,
		/// whereas Mono.Android invokes the Java method.
		/// </summary>
		public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod) { }

		public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { }

		public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue[] parms) { }

		public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;

		public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;

		public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod) => 0;

		public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => 0;

		public static unsafe long CallLongMethod(IntPtr jobject, IntPtr jmethod) => 0;

		public static unsafe long CallLongMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => 0;

		public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => false;

		public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => false;

		/// <summary>
		/// Names the class after the managed type's full name, not after the Java class of the
		/// object as Mono.Android does.
		/// </summary>
		public static IntPtr GetObjectClass(IntPtr jobject)
			=> table.TryGetValue(jobject, out var v) && v != null ? RegisterClass(v.GetType().FullName) : IntPtr.Zero;

		public static string GetClassNameFromInstance(IntPtr jobject)
		{
			if (!table.TryGetValue(jobject, out var v) || v == null)
				return null;
			if (v is JavaClassName c)
				return c.Name;
			return GetJniName(v.GetType());
		}

		static string GetJniName(Type type)
		{
			foreach (RegisterAttribute a in type.GetCustomAttributes(typeof(RegisterAttribute), true))
				return a.Name;
			return type.FullName?.Replace('.', '/');
		}

		public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass)
		{
			if (!table.TryGetValue(jobject, out var v) || v == null || !table.TryGetValue(jclass, out var c) || !(c is JavaClassName name))
				return false;
			for (var t = v.GetType(); t != null; t = t.BaseType)
			{
				if (GetJniName(t) == name.Name)
					return true;
			}
			foreach (var i in v.GetType().GetInterfaces())
			{
				if (GetJniName(i) == name.Name)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gives back the same handle and keeps no reference, while JNI makes a new global
		/// reference; the two deletes below release nothing.
		/// </summary>
		public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;

		public static void DeleteGlobalRef(IntPtr jobject) { }

		public static void DeleteLocalRef(IntPtr jobject) { }

		public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;

		public static IntPtr ToJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;

		public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : Register(text);

		/// <summary>
		/// The ownership argument is ignored here, while Mono.Android deletes a transferred
		/// reference after reading the string.
		/// </summary>
		public static string GetString(IntPtr value, JniHandleOwnership transfer)
			=> value != IntPtr.Zero && table.TryGetValue(value, out var v) ? v?.ToString() : null;

		public static IntPtr NewArray(int[] array) => array == null ? IntPtr.Zero : Register(array.Clone());

		public static IntPtr NewArray(string[] array) => array == null ? IntPtr.Zero : Register(array.Clone());

		public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : Register(array.Clone());

		public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
			=> array_ptr != IntPtr.Zero && table.TryGetValue(array_ptr, out var v) ? (Array)((Array)v).Clone() : null;

		public static T[] GetArray<T>(IntPtr array_ptr)
			=> array_ptr != IntPtr.Zero && table.TryGetValue(array_ptr, out var v) ? (T[])((Array)v).Clone() : null;

		public static void CopyArray(IntPtr src, int[] dest)
		{
			if (src != IntPtr.Zero && table.TryGetValue(src, out var v) && v is int[] a)
				Array.Copy(a, dest, Math.Min(a.Length, dest.Length));
		}

		public static void CopyArray(int[] src, IntPtr dest)
		{
			if (dest != IntPtr.Zero && table.TryGetValue(dest, out var v) && v is int[] a)
				Array.Copy(src, a, Math.Min(a.Length, src.Length));
		}

		public static int GetArrayLength(IntPtr array_ptr)
			=> array_ptr != IntPtr.Zero && table.TryGetValue(array_ptr, out var v) && v is Array a ? a.Length : 0;

		sealed class JavaClassName
		{
			public JavaClassName(string name) => Name = name;

			public string Name { get; }

			public override string ToString() => Name;
		}
	}
}
