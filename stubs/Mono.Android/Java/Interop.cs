// Stand-in for Java.Interop, the peer-member glue that generated Xamarin bindings call. There is no Java VM
// behind it: a created instance is a fresh handle of the in-process table, a call to a Java method whose
// library is absent answers as an idle peer does (void, false, 0, null).
using System;
using Android.Runtime;

namespace Java.Interop
{
	public interface IJavaPeerable : IDisposable
	{
		JniObjectReference PeerReference { get; }
	}

	public readonly struct JniObjectReference
	{
		public JniObjectReference(IntPtr handle) => Handle = handle;

		public IntPtr Handle { get; }

		public bool IsValid => Handle != IntPtr.Zero;
	}

	public readonly struct JniArgumentValue
	{
		readonly long value;

		public JniArgumentValue(IntPtr value) => this.value = (long)value;

		public JniArgumentValue(bool value) => this.value = value ? 1 : 0;

		public JniArgumentValue(sbyte value) => this.value = value;

		public JniArgumentValue(char value) => this.value = value;

		public JniArgumentValue(short value) => this.value = value;

		public JniArgumentValue(int value) => this.value = value;

		public JniArgumentValue(long value) => this.value = value;

		public JniArgumentValue(float value) => this.value = BitConverter.DoubleToInt64Bits(value);

		public JniArgumentValue(double value) => this.value = BitConverter.DoubleToInt64Bits(value);

		public JniArgumentValue(JniObjectReference value) => this.value = (long)value.Handle;

		internal long Value => value;
	}

	public sealed class JniType
	{
		public JniType(string name)
		{
			Name = name;
			PeerReference = new JniObjectReference(JNIEnv.RegisterClass(name));
		}

		public string Name { get; }

		public JniObjectReference PeerReference { get; }
	}

	public class JniPeerMembers
	{
		JniType type;

		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			InstanceMethods = new JniInstanceMethods(this);
			StaticMethods = new JniStaticMethods(this);
			InstanceFields = new JniInstanceFields(this);
			StaticFields = new JniStaticFields(this);
		}

		public string JniPeerTypeName { get; }

		public Type ManagedPeerType { get; }

		public JniType JniPeerType => type ??= new JniType(JniPeerTypeName);

		public JniInstanceMethods InstanceMethods { get; }

		public JniStaticMethods StaticMethods { get; }

		public JniInstanceFields InstanceFields { get; }

		public JniStaticFields StaticFields { get; }

		public sealed class JniInstanceMethods
		{
			readonly JniPeerMembers members;

			internal JniInstanceMethods(JniPeerMembers members) => this.members = members;

			public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
				=> new JniObjectReference(JNIEnv.Register(null));

			public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
			{
			}

			public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
				=> JavaLibrary.Invoke(members, encodedMember, self, parameters);

			public unsafe void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }

			public unsafe void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }

			public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
				=> JavaLibrary.Invoke(members, encodedMember, self, parameters) != 0;

			public unsafe bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;

			public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
				=> (int)JavaLibrary.Invoke(members, encodedMember, self, parameters);

			public unsafe int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;

			public unsafe long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;

			public unsafe long InvokeAbstractInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;

			public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;

			public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;

			public unsafe JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
		}

		public sealed class JniStaticMethods
		{
			readonly JniPeerMembers members;

			internal JniStaticMethods(JniPeerMembers members) => this.members = members;

			public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) { }

			public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => false;

			public unsafe int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => 0;

			public unsafe long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters) => 0;

			/// <summary>
			/// A no-argument static method that answers its own class (getInstance) answers the class's
			/// one instance; any other answers null.
			/// </summary>
			public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
			{
				var implemented = JavaLibrary.Invoke(members, encodedMember, null, parameters);
				if (implemented != 0)
					return new JniObjectReference((IntPtr)implemented);
				if (!encodedMember.EndsWith(".()L" + members.JniPeerTypeName + ";"))
					return default;
				lock (members)
				{
					var key = members.JniPeerType.PeerReference.Handle;
					var instance = JNIEnv.GetField(key, "<instance>");
					if (instance == IntPtr.Zero)
					{
						instance = JNIEnv.NewPeer(members.ManagedPeerType);
						JNIEnv.SetField(key, "<instance>", instance);
					}
					return new JniObjectReference(instance);
				}
			}
		}

		public sealed class JniInstanceFields
		{
			readonly JniPeerMembers members;

			internal JniInstanceFields(JniPeerMembers members) => this.members = members;

			public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
				=> new JniObjectReference(JNIEnv.GetField(self.PeerReference.Handle, encodedMember));

			public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
				=> JNIEnv.SetField(self.PeerReference.Handle, encodedMember, value.Handle);

			public int GetInt32Value(string encodedMember, IJavaPeerable self) => (int)JNIEnv.GetField(self.PeerReference.Handle, encodedMember);

			public void SetValue(string encodedMember, IJavaPeerable self, int value) => JNIEnv.SetField(self.PeerReference.Handle, encodedMember, (IntPtr)value);
		}

		public sealed class JniStaticFields
		{
			readonly JniPeerMembers members;

			internal JniStaticFields(JniPeerMembers members) => this.members = members;

			IntPtr Key => members.JniPeerType.PeerReference.Handle;

			/// <summary>A static field of the class's own type (an enum constant) holds its own instance.</summary>
			public JniObjectReference GetObjectValue(string encodedMember)
			{
				lock (members)
				{
					var value = JNIEnv.GetField(Key, encodedMember);
					if (value == IntPtr.Zero && encodedMember.EndsWith(".L" + members.JniPeerTypeName + ";"))
					{
						value = JNIEnv.NewPeer(members.ManagedPeerType);
						JNIEnv.SetField(Key, encodedMember, value);
					}
					return new JniObjectReference(value);
				}
			}

			public bool GetBooleanValue(string encodedMember) => JNIEnv.GetField(Key, encodedMember) != IntPtr.Zero;

			public int GetInt32Value(string encodedMember) => (int)JNIEnv.GetField(Key, encodedMember);

			public void SetValue(string encodedMember, bool value) => JNIEnv.SetField(Key, encodedMember, value ? (IntPtr)1 : IntPtr.Zero);

			public void SetValue(string encodedMember, int value) => JNIEnv.SetField(Key, encodedMember, (IntPtr)value);

			public void SetValue(string encodedMember, JniObjectReference value) => JNIEnv.SetField(Key, encodedMember, value.Handle);
		}
	}
}
