/*
 * Gives managed code a peer for the Java exception class VehicleClientException, so it can be
 * created here or wrap an existing Java instance. The four public constructors mirror the Java
 * ones and share one sequence: call base with a zero handle, return early if a handle is already
 * set, and otherwise create the Java object. StartCreateInstance allocates it for this.GetType(),
 * SetHandle binds the new local reference to this peer, and FinishCreateInstance runs the matching
 * Java constructor. Java strings built from managed arguments are released in finally blocks.
 */
using Android.Runtime;
using Java.Interop;
using System;
namespace Com.Calvarex.Sdk.Lib.Android.Vehicle
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClientException']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/vehicle/VehicleClientException", DoNotGenerateAcw=true)]
	public class VehicleClientException : global::Java.Lang.Exception {
		/// <summary>
		/// Peer metadata keyed by the Java class name; every constructor uses it to create the Java
		/// object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/vehicle/VehicleClientException", typeof (VehicleClientException));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java exception reference instead of creating a new Java object.
		/// </summary>
		protected VehicleClientException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClientException']/constructor[@name='VehicleClientException' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe VehicleClientException () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java side exists, so creating another object
			// would produce a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference o;
				// Passing the runtime type lets a managed subclass be created as its own Java
				// class, not as the base exception.
				o = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClientException']/constructor[@name='VehicleClientException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe VehicleClientException (string? detailMessage) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The Java string is a local reference that this constructor owns; the finally block
			// frees it once construction ends or fails.
			IntPtr native_detailMessage = JNIEnv.NewString (detailMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_detailMessage);
				JniObjectReference o;
				o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_detailMessage);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClientException']/constructor[@name='VehicleClientException' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Throwable']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public unsafe VehicleClientException (string? detailMessage, global::Java.Lang.Throwable? throwable) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same sequence as the message-only constructor, with a cause added. A null throwable
			// is sent as a Java null.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_detailMessage = JNIEnv.NewString (detailMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_detailMessage);
				__args [1] = new JniArgumentValue ((throwable == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) throwable).Handle);
				JniObjectReference o;
				o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/Throwable;)V", this.GetType (), __args);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/Throwable;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_detailMessage);
				// Keeps the cause's managed peer alive until the Java constructor has read its
				// handle.
				global::System.GC.KeepAlive (throwable);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClientException']/constructor[@name='VehicleClientException' and count(parameter)=1 and parameter[1][@type='java.lang.Throwable']]"
		[Register (".ctor", "(Ljava/lang/Throwable;)V", "")]
		public unsafe VehicleClientException (global::Java.Lang.Throwable? throwable) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The cause-only constructor creates no string, so finally only has to keep throwable
			// alive.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((throwable == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) throwable).Handle);
				JniObjectReference o;
				o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/Throwable;)V", this.GetType (), __args);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/Throwable;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (throwable);
			}
		}
	}
}
