/*
 * Wraps a Java object that implements the distraction client callback interface so managed code
 * can call it like a managed instance. The constructor first validates the handle against the
 * interface class. It then holds a global reference to the object's runtime class in `class_ref`,
 * and the four forwarding methods resolve their JNI method IDs lazily against that class. The
 * static `n_` methods run the other way: they turn a Java call into a call on the managed
 * implementation found for the native `this` handle. `Dispose` releases the class reference that
 * the constructor took.
 */
using System;
using Android.Runtime;

namespace Com.Calvarex.Sdk.Lib.Android.Distraction {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/interface[@name='IDriverDistractionClientCallback']"
	[Register ("com/calvarex/sdk/lib/android/distraction/IDriverDistractionClientCallback", DoNotGenerateAcw=true)]
	internal class IDriverDistractionClientCallbackInvoker : global::Java.Lang.Object, IDriverDistractionClientCallback {

		/// <summary>
		/// Peer metadata bound to the Java interface name; `java_class_ref` and `ThresholdType`
		/// both read from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/distraction/IDriverDistractionClientCallback", typeof (IDriverDistractionClientCallbackInvoker));

		/// <summary>
		/// Handle of the interface class itself, used only by `Validate` to test incoming objects;
		/// it is distinct from the per-instance `class_ref`.
		/// </summary>
		static nint java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the runtime class of the wrapped object captured in the constructor, not the
		/// interface class held by `_members`.
		/// </summary>
		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference owned by this instance, created in the constructor and deleted in
		/// `Dispose`; every method ID below is looked up on it, so it must be non-zero before any
		/// forwarding call.
		/// </summary>
		nint class_ref;

		/// <summary>
		/// Returns the managed peer for `handle`; `transfer` says whether the caller's JNI
		/// reference is handed over or left with the caller.
		/// </summary>
		public static new IDriverDistractionClientCallback GetObject (nint handle, JniHandleOwnership transfer)
		{
			return GetObject<IDriverDistractionClientCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument, so an object of the wrong Java type throws
		/// `InvalidCastException` (naming its actual class) before the base class takes ownership
		/// of the handle.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.calvarex.sdk.lib.android.distraction.IDriverDistractionClientCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after deletion means a second `Dispose` skips the delete instead of freeing
			// the same global reference twice; the object handle itself is released afterwards by
			// the base class.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IDriverDistractionClientCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// `GetObjectClass` yields a local reference valid only in the current JNI frame; it is
			// promoted to a global reference so it survives across calls, and the local is deleted
			// so it does not pile up in the frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static cache for the delegate wrapping `n_OnDriverDistractionClientConnected`; it is
		/// built on first request and reused afterwards.
		/// </summary>
		static Delegate cb_onDriverDistractionClientConnected;
#pragma warning disable 0169
		static Delegate GetOnDriverDistractionClientConnectedHandler ()
		{
			if (cb_onDriverDistractionClientConnected == null)
				cb_onDriverDistractionClientConnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnDriverDistractionClientConnected);
			return cb_onDriverDistractionClientConnected;
		}

		/// <summary>
		/// Entry point called from Java; `DoNotTransfer` leaves ownership of `native__this` with
		/// the Java caller, and the call goes to whatever managed object implements the interface.
		/// </summary>
		static void n_OnDriverDistractionClientConnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDriverDistractionClientConnected ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the JNI method ID; zero means it has not been resolved yet.
		/// </summary>
		IntPtr id_onDriverDistractionClientConnected;
		public void OnDriverDistractionClientConnected ()
		{
			// The ID is resolved once, against the object's runtime class, using the no-argument
			// void signature.
			if (id_onDriverDistractionClientConnected == IntPtr.Zero)
				id_onDriverDistractionClientConnected = JNIEnv.GetMethodID (class_ref, "onDriverDistractionClientConnected", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_onDriverDistractionClientConnected);
		}

		static Delegate cb_onDriverDistractionClientDisconnected;
#pragma warning disable 0169
		static Delegate GetOnDriverDistractionClientDisconnectedHandler ()
		{
			if (cb_onDriverDistractionClientDisconnected == null)
				cb_onDriverDistractionClientDisconnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnDriverDistractionClientDisconnected);
			return cb_onDriverDistractionClientDisconnected;
		}

		static void n_OnDriverDistractionClientDisconnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDriverDistractionClientDisconnected ();
		}
#pragma warning restore 0169

		IntPtr id_onDriverDistractionClientDisconnected;
		public void OnDriverDistractionClientDisconnected ()
		{
			if (id_onDriverDistractionClientDisconnected == IntPtr.Zero)
				id_onDriverDistractionClientDisconnected = JNIEnv.GetMethodID (class_ref, "onDriverDistractionClientDisconnected", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_onDriverDistractionClientDisconnected);
		}

		static Delegate cb_onDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_;
#pragma warning disable 0169
		static Delegate GetOnDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_Handler ()
		{
			if (cb_onDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_ == null)
				cb_onDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_);
			return cb_onDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_;
		}

		/// <summary>
		/// The event argument is wrapped without taking ownership, as with `native__this`, before
		/// being handed to the managed implementation.
		/// </summary>
		static void n_OnDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionEvent> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDriverDistractionEvent (p0);
		}
#pragma warning restore 0169

		IntPtr id_onDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_;
		public unsafe void OnDriverDistractionEvent (global::Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionEvent? p0)
		{
			if (id_onDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_ == IntPtr.Zero)
				id_onDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_ = JNIEnv.GetMethodID (class_ref, "onDriverDistractionEvent", "(Lcom/calvarex/sdk/lib/distraction/IDriverDistractionEvent;)V");
			// A one-slot argument array on the stack, valid only for this call; a null `p0` is
			// sent as a zero handle, which Java receives as null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_, __args);
		}

		static Delegate cb_onError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_;
#pragma warning disable 0169
		static Delegate GetOnError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_Handler ()
		{
			if (cb_onError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_ == null)
				cb_onError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_);
			return cb_onError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_;
		}

		/// <summary>
		/// Same path as the event callback, except that the argument is wrapped as the error type
		/// and routed to `OnError`.
		/// </summary>
		static void n_OnError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallback __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionError> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnError (p0);
		}
#pragma warning restore 0169

		IntPtr id_onError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_;
		public unsafe void OnError (global::Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionError? p0)
		{
			if (id_onError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_ == IntPtr.Zero)
				id_onError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/calvarex/sdk/lib/distraction/IDriverDistractionError;)V");
			// Uses the same single-argument marshalling as `OnDriverDistractionEvent`: the error's
			// handle, or zero for null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_, __args);
		}

	}
}
