// Stand-in for the Java side of the libraries that a device of the phone provides (a vehicle unit's SDK):
// the host implements their methods, by JNI class and encoded member, and calls back into the app's
// managed implementations of their callback interfaces through the bindings' connectors, as Java does.
// A call to any other Java method answers as an idle peer does.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
	public static class JavaLibrary
	{
		/// <summary>A Java method: the instance called (zero for a static method) and its arguments, as JNI values.</summary>
		public delegate long Method(IntPtr self, long[] arguments);

		static readonly ConcurrentDictionary<string, Method> methods = new ConcurrentDictionary<string, Method>();

		/// <summary>Implements a method, e.g. ("com/maker/Client", "connect.(Landroid/content/Context;)V").</summary>
		public static void Implement(string jniClassName, string encodedMember, Method method)
			=> methods[jniClassName + "/" + encodedMember] = method;

		/// <summary>The library's class goes away with its device: its methods answer as an idle peer's again.</summary>
		public static void Forget(string jniClassName)
		{
			foreach (var key in methods.Keys.Where(k => k.StartsWith(jniClassName + "/", StringComparison.Ordinal)))
				methods.TryRemove(key, out _);
		}

		/// <summary>A new Java object of the bound type, with its managed peer.</summary>
		public static IntPtr NewObject(Type peerType) => JNIEnv.NewPeer(peerType);

		internal static unsafe long Invoke(JniPeerMembers members, string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
		{
			if (!methods.TryGetValue(members.JniPeerTypeName + "/" + encodedMember, out var method))
				return 0;
			var arguments = new long[CountParameters(encodedMember)];
			for (var i = 0; i < arguments.Length; i++)
				arguments[i] = parameters[i].Value;
			return method(self?.PeerReference.Handle ?? IntPtr.Zero, arguments);
		}

		static int CountParameters(string encodedMember)
		{
			var signature = encodedMember.Substring(encodedMember.IndexOf('(') + 1);
			var count = 0;
			for (var i = 0; signature[i] != ')'; i++)
			{
				while (signature[i] == '[')
					i++;
				if (signature[i] == 'L')
					i = signature.IndexOf(';', i);
				count++;
			}
			return count;
		}

		/// <summary>
		/// Calls javaMethodName of the bound interface on the Java object target, which the app implements, as
		/// Java calls it: through the native callback that the method's connector registers.
		/// </summary>
		public static void CallManaged(IntPtr target, Type boundInterface, string javaMethodName, params IntPtr[] arguments)
		{
			var register = boundInterface.GetMethods()
				.Select(m => m.GetCustomAttribute<RegisterAttribute>())
				.First(r => r != null && r.Name == javaMethodName);
			var connector = register.Connector.Split(':');
			var invoker = boundInterface.Assembly.GetType(connector[1].Split(',')[0].Trim(), true);
			var callback = (Delegate)invoker.GetMethod(connector[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
			callback.DynamicInvoke(new object[] { IntPtr.Zero, target }.Concat(arguments.Cast<object>()).ToArray());
		}
	}
}
