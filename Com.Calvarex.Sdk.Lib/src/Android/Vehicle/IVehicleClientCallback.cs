/*
 * Connects a Java callback interface for vehicle messages, errors, and client connect and
 * disconnect events to .NET, in both directions. Managed classes implement IVehicleClientCallback.
 * When Java calls one of the interface methods on such an object, the runtime gets a delegate from
 * the handler method named in that method's Register attribute, and the static n_ method behind
 * that delegate finds the managed peer and calls it. When Java passes a callback object into
 * managed code, IVehicleClientCallbackInvoker wraps its handle and forwards each interface call to
 * Java through JNI. It uses a class reference captured at construction and method IDs it looks up
 * on first use.
 */
using Android.Runtime;
using System;
using Com.Calvarex.Sdk.Lib.Vehicle;

namespace Com.Calvarex.Sdk.Lib.Android.Vehicle {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']"
	[Register ("com/calvarex/sdk/lib/android/vehicle/IVehicleClientCallback", "", "Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker")]
	public partial interface IVehicleClientCallback : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']/method[@name='handleVehicleMessage' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.vehicle.IVehicleMessage']]"
		[Register ("handleVehicleMessage", "(Lcom/calvarex/sdk/lib/vehicle/IVehicleMessage;)V", "GetHandleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_Handler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void HandleVehicleMessage (global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage? vehicleMessage);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.vehicle.IVehicleError']]"
		[Register ("onError", "(Lcom/calvarex/sdk/lib/vehicle/IVehicleError;)V", "GetOnError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_Handler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnError (global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleError? vehicleError);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']/method[@name='onVehicleClientConnected' and count(parameter)=0]"
		[Register ("onVehicleClientConnected", "()V", "GetOnVehicleClientConnectedHandler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnVehicleClientConnected ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']/method[@name='onVehicleClientDisconnected' and count(parameter)=0]"
		[Register ("onVehicleClientDisconnected", "()V", "GetOnVehicleClientDisconnectedHandler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnVehicleClientDisconnected ();

	}

	/// <summary>
	/// Managed proxy for a Java object that already implements the callback interface.
	/// DoNotGenerateAcw stops the build from creating a Java wrapper class for this type.
	/// </summary>
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/vehicle/IVehicleClientCallback", DoNotGenerateAcw=true)]
	internal class IVehicleClientCallbackInvoker : global::Java.Lang.Object, IVehicleClientCallback {
		/// <summary>
		/// Shared JNI metadata keyed by the interface's Java name. java_class_ref and
		/// JniPeerMembers read from it, but per-instance method lookups go through class_ref
		/// instead.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/calvarex/sdk/lib/android/vehicle/IVehicleClientCallback", typeof (IVehicleClientCallbackInvoker));

		/// <summary>
		/// Handle of the interface class itself. Only Validate uses it, to check that a handle
		/// implements the interface.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Returns the concrete runtime class captured in the constructor, not the interface
			// class, so after Dispose this is IntPtr.Zero.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's own Java class, owned by this instance. It is
		/// created in the constructor, released in Dispose, and used for every method ID lookup
		/// below.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the existing managed peer for the handle or creates one. transfer decides
		/// whether the incoming JNI reference is taken over.
		/// </summary>
		public static new IVehicleClientCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IVehicleClientCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor argument, so a handle of the wrong type throws
		/// InvalidCastException before any peer is set up. The message names both the actual Java
		/// class and the expected interface.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				              JNIEnv.GetClassNameFromInstance (handle), "com.calvarex.sdk.lib.android.vehicle.IVehicleClientCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference at most once and zeroes the field, so a repeated
		/// Dispose does not delete it twice. The base then releases the object handle.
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
		/// It is promoted to a global reference for later calls, and the local one is freed at
		/// once.
		/// </summary>
		public IVehicleClientCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Delegate for the handleVehicleMessage entry point, built on the first request and reused
		/// after that.
		/// </summary>
		static Delegate? cb_handleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of HandleVehicleMessage. The runtime calls it to get the
		/// native entry point Java uses to reach a managed implementation.
		/// </summary>
		static Delegate GetHandleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_Handler ()
		{
			if (cb_handleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_ == null)
				cb_handleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_HandleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_);
			return cb_handleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_;
		}

		/// <summary>
		/// Java-to-managed entry point. DoNotTransfer leaves both JNI references owned by the
		/// caller. The `!` assumes native__this maps to a managed peer. A null message handle
		/// arrives as a null message.
		/// </summary>
		static void n_HandleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_vehicleMessage)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage? vehicleMessage = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (native_vehicleMessage, JniHandleOwnership.DoNotTransfer);
			__this.HandleVehicleMessage (vehicleMessage);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID, zero until the first call. It is resolved against class_ref, so it is only
		/// meaningful while that reference is held.
		/// </summary>
		IntPtr id_handleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_;
		/// <summary>
		/// Managed-to-Java direction: resolves the method ID once, packs the argument into a
		/// one-slot stack buffer, and calls the Java method on the wrapped object.
		/// </summary>
		public unsafe void HandleVehicleMessage (global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage? vehicleMessage)
		{
			if (id_handleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_ == IntPtr.Zero)
				id_handleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_ = JNIEnv.GetMethodID (class_ref, "handleVehicleMessage", "(Lcom/calvarex/sdk/lib/vehicle/IVehicleMessage;)V");
			JValue* __args = stackalloc JValue [1];
			// A null message is sent as a Java null. Any other argument must derive from
			// Java.Lang.Object, or the cast throws InvalidCastException.
			__args [0] = new JValue (vehicleMessage == null ? IntPtr.Zero : ((global::Java.Lang.Object) vehicleMessage).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_handleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_, __args);
		}

		static Delegate? cb_onError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_;
#pragma warning disable 0169
		static Delegate GetOnError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_Handler ()
		{
			if (cb_onError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_ == null)
				cb_onError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_);
			return cb_onError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_;
		}

		/// <summary>
		/// Same path as the message entry point: the Java error is mapped to its managed
		/// IVehicleError peer, or null, and passed to the managed OnError.
		/// </summary>
		static void n_OnError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_vehicleError)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleError? vehicleError = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleError> (native_vehicleError, JniHandleOwnership.DoNotTransfer);
			__this.OnError (vehicleError);
		}
#pragma warning restore 0169

		IntPtr id_onError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_;
		/// <summary>
		/// Mirrors HandleVehicleMessage with the onError signature. A null error reaches Java as
		/// null.
		/// </summary>
		public unsafe void OnError (global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleError? vehicleError)
		{
			if (id_onError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_ == IntPtr.Zero)
				id_onError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/calvarex/sdk/lib/vehicle/IVehicleError;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (vehicleError == null ? IntPtr.Zero : ((global::Java.Lang.Object) vehicleError).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_, __args);
		}

		static Delegate? cb_onVehicleClientConnected;
#pragma warning disable 0169
		/// <summary>
		/// The connect and disconnect callbacks take no argument, so their delegates use the
		/// two-pointer marshal shape instead of the three-pointer one used above.
		/// </summary>
		static Delegate GetOnVehicleClientConnectedHandler ()
		{
			if (cb_onVehicleClientConnected == null)
				cb_onVehicleClientConnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnVehicleClientConnected);
			return cb_onVehicleClientConnected;
		}

		/// <summary>
		/// Only the receiver handle needs mapping before the managed OnVehicleClientConnected is
		/// called.
		/// </summary>
		static void n_OnVehicleClientConnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnVehicleClientConnected ();
		}
#pragma warning restore 0169

		IntPtr id_onVehicleClientConnected;
		/// <summary>
		/// With no arguments, CallVoidMethod is called without an argument buffer, after the method
		/// ID is resolved on first use.
		/// </summary>
		public unsafe void OnVehicleClientConnected ()
		{
			if (id_onVehicleClientConnected == IntPtr.Zero)
				id_onVehicleClientConnected = JNIEnv.GetMethodID (class_ref, "onVehicleClientConnected", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_onVehicleClientConnected);
		}

		static Delegate? cb_onVehicleClientDisconnected;
#pragma warning disable 0169
		static Delegate GetOnVehicleClientDisconnectedHandler ()
		{
			if (cb_onVehicleClientDisconnected == null)
				cb_onVehicleClientDisconnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnVehicleClientDisconnected);
			return cb_onVehicleClientDisconnected;
		}

		/// <summary>
		/// Forwards Java's disconnect notification to the managed implementation found for
		/// native__this.
		/// </summary>
		static void n_OnVehicleClientDisconnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnVehicleClientDisconnected ();
		}
#pragma warning restore 0169

		IntPtr id_onVehicleClientDisconnected;
		/// <summary>
		/// Resolves the method ID on first use and calls onVehicleClientDisconnected on the wrapped
		/// Java object.
		/// </summary>
		public unsafe void OnVehicleClientDisconnected ()
		{
			if (id_onVehicleClientDisconnected == IntPtr.Zero)
				id_onVehicleClientDisconnected = JNIEnv.GetMethodID (class_ref, "onVehicleClientDisconnected", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_onVehicleClientDisconnected);
		}
	}

}
