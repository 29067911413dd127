/*
 * Wraps a Java object that implements the power-state callback interface so managed code can call
 * its six void methods through JNI, and gives Java a path back into managed implementations
 * through the static n_ marshalers. The constructor checks the handle against the interface class,
 * then keeps a global reference to the object's concrete runtime class; method IDs are looked up
 * on that class and the reference is released in Dispose. Each outgoing call looks up its
 * jmethodID on first use, caches it in a per-instance field, then calls CallVoidMethod on Handle.
 * Each Get...Handler builds its marshaling delegate once and caches it in a static field.
 */
using Android.Runtime;
using Java.Interop;
using System;
namespace Com.Calvarex.Sdk.Lib.Android.Powerstate
{
	/// <summary>
	/// DoNotGenerateAcw=true ties this type to the Java interface name without producing a Java
	/// callable wrapper for it.
	/// </summary>
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/powerstate/IPowerStateClientCallback", DoNotGenerateAcw=true)]
	internal class IPowerStateClientCallbackInvoker : global::Java.Lang.Object, IPowerStateClientCallback {
		/// <summary>
		/// Peer metadata keyed by the Java interface name; java_class_ref reads the interface's
		/// class handle from it for Validate.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/powerstate/IPowerStateClientCallback", typeof (IPowerStateClientCallbackInvoker));
		/// <summary>
		/// Global reference to the wrapped object's concrete class, not the interface. It is set
		/// once in the constructor and zeroed in Dispose, and every method ID in this class is
		/// looked up on it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer for handle; transfer says whether the peer takes over the JNI
		/// reference or leaves it with the caller.
		/// </summary>
		public static new IPowerStateClientCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IPowerStateClientCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor call, so a handle whose object does not implement the
		/// interface throws InvalidCastException before any peer is set up. The message names the
		/// object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.calvarex.sdk.lib.android.powerstate.IPowerStateClientCallback"));
			return handle;
		}

		/// <summary>
		/// The global class reference belongs to this instance and must be freed before base
		/// disposal. Zeroing it makes a second Dispose skip the delete instead of freeing the same
		/// reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference that is valid only in the current native frame.
		/// It is promoted to a global one so class_ref outlives the frame, and the local reference
		/// is freed at once.
		/// </summary>
		public IPowerStateClientCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static cache for the onError marshaling delegate; it stays null until the handler is
		/// first requested.
		/// </summary>
		static Delegate? cb_onError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate only on the first request. The cast fixes the native shape: env
		/// pointer, this pointer, one object reference, void return.
		/// </summary>
		static Delegate GetOnError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_Handler ()
		{
			if (cb_onError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_ == null)
				cb_onError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_);
			return cb_onError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_;
		}

		/// <summary>
		/// Java-to-managed path: looks up the managed peers for the Java receiver and the error
		/// argument without taking ownership of either reference, then dispatches to OnError. If
		/// native_p0 is a Java null, p0 is null and is passed on despite the null-forgiving
		/// operators.
		/// </summary>
		static void n_OnError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateError? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateError> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnError (p0!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache; it stays zero until OnError first runs on this instance.
		/// </summary>
		IntPtr id_onError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_;

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateClientCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.powerstate.IPowerStateError']]"
		[global::Android.Runtime.Register ("onError", "(Lcom/calvarex/sdk/lib/powerstate/IPowerStateError;)V", "GetOnError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_Handler")]
		public unsafe void OnError (global::Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateError p0)
		{
			// The lookup uses class_ref, the object's concrete class, so the ID matches the
			// implementation being called.
			if (id_onError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_ == IntPtr.Zero)
				id_onError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/calvarex/sdk/lib/powerstate/IPowerStateError;)V");
			// One-slot argument buffer on the stack. A null p0 is sent as a Java null reference.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_, __args);
		}

		/// <summary>
		/// Static cache for the onPowerStateChanged delegate; it follows the same pattern as
		/// onError, with an event argument.
		/// </summary>
		static Delegate? cb_onPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_;
#pragma warning disable 0169
		static Delegate GetOnPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_Handler ()
		{
			if (cb_onPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_ == null)
				cb_onPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_);
			return cb_onPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_;
		}

		/// <summary>
		/// Resolves the receiver and the event peer without taking ownership, then forwards to
		/// OnPowerStateChanged. A Java null event arrives as null.
		/// </summary>
		static void n_OnPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEvent? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEvent> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnPowerStateChanged (p0!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero until OnPowerStateChanged first runs on this instance.
		/// </summary>
		IntPtr id_onPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_;

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateClientCallback']/method[@name='onPowerStateChanged' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.powerstate.IPowerStateEvent']]"
		[global::Android.Runtime.Register ("onPowerStateChanged", "(Lcom/calvarex/sdk/lib/powerstate/IPowerStateEvent;)V", "GetOnPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_Handler")]
		public unsafe void OnPowerStateChanged (global::Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEvent p0)
		{
			if (id_onPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_ == IntPtr.Zero)
				id_onPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_ = JNIEnv.GetMethodID (class_ref, "onPowerStateChanged", "(Lcom/calvarex/sdk/lib/powerstate/IPowerStateEvent;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_, __args);
		}

		/// <summary>
		/// The no-argument callbacks from here on use the _JniMarshal_PP_V shape, which carries
		/// only the env and this pointers.
		/// </summary>
		static Delegate? cb_onPowerStateClientConnected;
#pragma warning disable 0169
		static Delegate GetOnPowerStateClientConnectedHandler ()
		{
			if (cb_onPowerStateClientConnected == null)
				cb_onPowerStateClientConnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnPowerStateClientConnected);
			return cb_onPowerStateClientConnected;
		}

		/// <summary>
		/// Forwards Java's onPowerStateClientConnected to the managed implementation behind
		/// native__this.
		/// </summary>
		static void n_OnPowerStateClientConnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnPowerStateClientConnected ();
		}
#pragma warning restore 0169

		IntPtr id_onPowerStateClientConnected;
		/// <summary>
		/// No argument buffer is needed; the method ID is looked up with signature ()V and cached
		/// on first use.
		/// </summary>
		public void OnPowerStateClientConnected ()
		{
			if (id_onPowerStateClientConnected == IntPtr.Zero)
				id_onPowerStateClientConnected = JNIEnv.GetMethodID (class_ref, "onPowerStateClientConnected", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onPowerStateClientConnected);
		}

		static Delegate? cb_onPowerStateClientDisconnected;
#pragma warning disable 0169
		static Delegate GetOnPowerStateClientDisconnectedHandler ()
		{
			if (cb_onPowerStateClientDisconnected == null)
				cb_onPowerStateClientDisconnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnPowerStateClientDisconnected);
			return cb_onPowerStateClientDisconnected;
		}

		/// <summary>
		/// Forwards Java's onPowerStateClientDisconnected to the managed implementation.
		/// </summary>
		static void n_OnPowerStateClientDisconnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnPowerStateClientDisconnected ();
		}
#pragma warning restore 0169

		IntPtr id_onPowerStateClientDisconnected;
		/// <summary>
		/// Same lookup-then-call sequence as OnPowerStateClientConnected, for the disconnect
		/// notification.
		/// </summary>
		public void OnPowerStateClientDisconnected ()
		{
			if (id_onPowerStateClientDisconnected == IntPtr.Zero)
				id_onPowerStateClientDisconnected = JNIEnv.GetMethodID (class_ref, "onPowerStateClientDisconnected", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onPowerStateClientDisconnected);
		}

		static Delegate? cb_onSuspend;
#pragma warning disable 0169
		static Delegate GetOnSuspendHandler ()
		{
			if (cb_onSuspend == null)
				cb_onSuspend = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnSuspend);
			return cb_onSuspend;
		}

		/// <summary>
		/// Forwards Java's onSuspend to the managed implementation behind native__this.
		/// </summary>
		static void n_OnSuspend (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnSuspend ();
		}
#pragma warning restore 0169

		IntPtr id_onSuspend;
		/// <summary>
		/// Looks up the onSuspend ID on first use, then calls it on the wrapped object.
		/// </summary>
		public void OnSuspend ()
		{
			if (id_onSuspend == IntPtr.Zero)
				id_onSuspend = JNIEnv.GetMethodID (class_ref, "onSuspend", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onSuspend);
		}

		static Delegate? cb_onWakeup;
#pragma warning disable 0169
		static Delegate GetOnWakeupHandler ()
		{
			if (cb_onWakeup == null)
				cb_onWakeup = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnWakeup);
			return cb_onWakeup;
		}

		/// <summary>
		/// Forwards Java's onWakeup to the managed implementation.
		/// </summary>
		static void n_OnWakeup (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnWakeup ();
		}
#pragma warning restore 0169

		IntPtr id_onWakeup;
		/// <summary>
		/// Looks up the onWakeup ID on first use, then calls it on the wrapped object.
		/// </summary>
		public void OnWakeup ()
		{
			if (id_onWakeup == IntPtr.Zero)
				id_onWakeup = JNIEnv.GetMethodID (class_ref, "onWakeup", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onWakeup);
		}

		/// <summary>
		/// Class handle of the interface itself, as opposed to class_ref. In this class only
		/// Validate reads it, for the instance-of check.
		/// </summary>
		static IntPtr java_class_ref {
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
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
