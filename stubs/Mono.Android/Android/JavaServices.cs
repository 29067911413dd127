// Stand-in for the Java classes that other software on the phone provides to an app through its SDK (a device
// maker's service): the phone answers their instance methods. A class with no answer here behaves as an idle
// Java object does (void, false, 0 or null).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
	public static class JavaServices
	{
		/// <summary>
		/// By JNI type name: the answer to a method called on the class (with no object) or on an object of it,
		/// given the method's name, the object and its arguments (objects, bools and numbers). An answer that is
		/// a type is a new object of that class.
		/// </summary>
		public static readonly ConcurrentDictionary<string, Func<string, IJavaPeerable, object[], object>> Classes
			= new ConcurrentDictionary<string, Func<string, IJavaPeerable, object[], object>>();

		internal static unsafe object Call(JniPeerMembers members, string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
		{
			if (!Classes.TryGetValue(members.JniPeerTypeName, out var answer))
				return null;
			// "name.(signature)return": one argument a parameter type of the signature.
			var dot = encodedMember.IndexOf('.');
			var arguments = new List<object>();
			for (var i = encodedMember.IndexOf('(') + 1; encodedMember[i] != ')'; i++)
			{
				var value = parameters[arguments.Count].Value;
				var array = encodedMember[i] == '[';
				while (encodedMember[i] == '[')
					i++;
				if (encodedMember[i] == 'L')
					i = encodedMember.IndexOf(';', i);
				arguments.Add(array || encodedMember[i] == ';' ? JNIEnv.GetPeer<object>((IntPtr)value) : encodedMember[i] == 'Z' ? value != 0 : (object)value);
			}
			return answer(encodedMember.Substring(0, dot), self, arguments.ToArray());
		}

		internal static JniObjectReference Reference(object answer)
			=> new JniObjectReference(answer is Type type ? JNIEnv.NewPeer(type) : (answer as IJavaPeerable)?.PeerReference.Handle ?? IntPtr.Zero);
	}
}
