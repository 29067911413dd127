/*
 * Lets managed code call a Java object that implements the power-state service interface through
 * JNI. It also supplies the callbacks that let Java call into a managed implementation of the same
 * interface. Construction checks the handle's Java class, then keeps a global reference to the
 * object's concrete class, which Dispose later releases. Each outgoing method looks up its Java
 * method ID against that class on first use, packs its arguments into a stack array of JValue and
 * invokes the method on the wrapped handle. Each incoming n_ stub turns raw JNI handles into
 * managed wrappers and forwards to the interface method; its delegate is built once and cached in
 * a static field.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Calvarex.Sdk.Lib.Android.Powerstate
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService", DoNotGenerateAcw=true)]
	internal class IPowerStateFrontendServiceInvoker : global::Java.Lang.Object, global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService {

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, set in the constructor and
		/// cleared in Dispose. Every method ID below is resolved against it, so methods must not be
		/// called after Dispose has zeroed it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed wrapper for a JNI handle, typed as the interface. The transfer value
		/// states whether ownership of the reference moves to the wrapper or stays with the caller.
		/// The new modifier hides the base GetObject so callers get the interface type directly.
		/// </summary>
		public static new IPowerStateFrontendService? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base constructor's argument, so the type check happens before the base
		/// stores the handle. The handle passes through unchanged when the Java object is an
		/// instance of the interface.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// java_class_ref is the interface class taken from _members, not class_ref, which is
			// not yet set at this point. The exception message names the object's real Java class
			// to show which type failed the conversion.
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.calvarex.sdk.lib.android.powerstate.IPowerStateFrontendService"));
			return handle;
		}

		/// <summary>
		/// Releases only the class reference this wrapper owns, then lets the base release the
		/// object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing the field makes a repeated Dispose skip the delete instead of freeing the
			// same global reference twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IPowerStateFrontendServiceInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference, valid only within the current JNI frame, to
			// the object's concrete class. That class can be any class implementing the interface.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			// Promoting it to a global reference keeps the class usable on later calls, after the
			// local frame ends.
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			// The local reference is not needed once the global copy exists; deleting it frees its
			// slot in the local reference table.
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static peer-member table shared by all instances; it ties the Java interface name to
		/// this managed type and is the source of both java_class_ref and ThresholdType.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService", typeof (IPowerStateFrontendServiceInvoker));

		/// <summary>
		/// Handle of the Java interface class itself, used by Validate for the instance check.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Exposes the shared member table in place of the base class's own.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		/// <summary>
		/// Supplies the concrete class captured in the constructor as this wrapper's class handle,
		/// rather than the interface class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed peer type recorded in _members, which is this invoker type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of registerPowerStateEventListener. It
		/// stays null until its handler getter first runs and is then reused by every instance.
		/// </summary>
		static Delegate? cb_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once by wrapping the n_ stub with JNINativeWrapper.CreateDelegate.
		/// The cast picks the delegate type whose shape matches the stub: three IntPtr parameters
		/// and a void return.
		/// </summary>
		static Delegate GetRegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Entry point when Java invokes the method on a managed implementation. jnienv is the JNI
		/// environment, native__this the receiving object and native_p0 the listener argument.
		/// </summary>
		static void n_RegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer leaves the incoming references owned by the Java caller, so the
			// wrappers do not delete them. The null-forgiving operator assumes the receiver maps
			// to a managed object.
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// A zero native_p0 yields a null listener, which is forwarded unchanged.
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.RegisterPowerStateEventListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the Java method ID. Zero means it has not been looked up yet, so
		/// only the first call pays for GetMethodID and later calls reuse the value.
		/// </summary>
		IntPtr id_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		public unsafe void RegisterPowerStateEventListener (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0)
		{
			// The signature string must match the Java declaration exactly: one interface-typed
			// object parameter and a V, or void, return. A mismatch finds no method.
			if (id_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == IntPtr.Zero)
				id_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNIEnv.GetMethodID (class_ref, "registerPowerStateEventListener", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V");
			// One JValue slot per Java parameter, allocated on the stack and valid only for this
			// call.
			JValue* __args = stackalloc JValue [1];
			// A null listener becomes IntPtr.Zero, which Java receives as null. A non-null
			// listener is cast to Java.Lang.Object for its handle, so an implementation not
			// derived from that class throws InvalidCastException here.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Dispatches on the wrapped object's own handle, so the concrete Java class's
			// implementation runs.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of registerRTCWakeupAction, built on first
		/// request.
		/// </summary>
		static Delegate? cb_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy caching as the other handlers. The delegate type here carries four IntPtr
		/// parameters because the Java method takes both a listener and a PendingIntent.
		/// </summary>
		static Delegate GetRegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ == null)
				cb_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_RegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_);
			return cb_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// Both object arguments are mapped with DoNotTransfer, and either becomes null when Java
		/// passes null.
		/// </summary>
		static void n_RegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.App.PendingIntent? p1 = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.RegisterRTCWakeupAction (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache for registerRTCWakeupAction; zero means not yet resolved.
		/// </summary>
		IntPtr id_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
		public unsafe void RegisterRTCWakeupAction (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0, global::Android.App.PendingIntent? p1)
		{
			// The signature lists two object parameters, the listener interface and
			// android.app.PendingIntent, plus a void return, which is why two JValue slots follow.
			if (id_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ == IntPtr.Zero)
				id_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ = JNIEnv.GetMethodID (class_ref, "registerRTCWakeupAction", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V");
			// Two slots, matching the two parameters in the signature.
			JValue* __args = stackalloc JValue [2];
			// Slot order must follow the signature: slot 0 holds the listener and slot 1 the
			// PendingIntent. Swapping them would hand Java objects of the wrong type.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_, __args);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of registerSuspendVeto.
		/// </summary>
		static Delegate? cb_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
#pragma warning disable 0169
		/// <summary>
		/// Same single-parameter delegate shape as the power-state listener handler.
		/// </summary>
		static Delegate GetRegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Maps the receiver and listener as in the other stubs, then forwards to
		/// RegisterSuspendVeto.
		/// </summary>
		static void n_RegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.RegisterSuspendVeto (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache for registerSuspendVeto.
		/// </summary>
		IntPtr id_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		/// <summary>
		/// Same call sequence as RegisterPowerStateEventListener, with its own cached ID and Java
		/// method name.
		/// </summary>
		public unsafe void RegisterSuspendVeto (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0)
		{
			if (id_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == IntPtr.Zero)
				id_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNIEnv.GetMethodID (class_ref, "registerSuspendVeto", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of unregisterAll.
		/// </summary>
		static Delegate? cb_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
#pragma warning disable 0169
		/// <summary>
		/// Built once from the single-listener stub shape.
		/// </summary>
		static Delegate GetUnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Forwards the possibly null listener to UnregisterAll.
		/// </summary>
		static void n_UnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.UnregisterAll (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache for unregisterAll.
		/// </summary>
		IntPtr id_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		/// <summary>
		/// Takes one listener, passed to Java as its handle or as null.
		/// </summary>
		public unsafe void UnregisterAll (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0)
		{
			if (id_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == IntPtr.Zero)
				id_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNIEnv.GetMethodID (class_ref, "unregisterAll", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of unregisterPowerStateEventListener.
		/// </summary>
		static Delegate? cb_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
#pragma warning disable 0169
		static Delegate GetUnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Forwards the possibly null listener to UnregisterPowerStateEventListener.
		/// </summary>
		static void n_UnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.UnregisterPowerStateEventListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache for unregisterPowerStateEventListener.
		/// </summary>
		IntPtr id_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		/// <summary>
		/// Mirrors RegisterPowerStateEventListener, differing only in the Java method name looked
		/// up.
		/// </summary>
		public unsafe void UnregisterPowerStateEventListener (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0)
		{
			if (id_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == IntPtr.Zero)
				id_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNIEnv.GetMethodID (class_ref, "unregisterPowerStateEventListener", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_, __args);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of unregisterRTCWakeupAction.
		/// </summary>
		static Delegate? cb_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
#pragma warning disable 0169
		/// <summary>
		/// Uses the four-parameter delegate shape because this method also takes a PendingIntent.
		/// </summary>
		static Delegate GetUnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ == null)
				cb_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_UnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_);
			return cb_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// Maps both object arguments without taking ownership and forwards them in signature
		/// order.
		/// </summary>
		static void n_UnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.App.PendingIntent? p1 = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.UnregisterRTCWakeupAction (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache for unregisterRTCWakeupAction.
		/// </summary>
		IntPtr id_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
		/// <summary>
		/// Mirrors RegisterRTCWakeupAction: same two-parameter signature and slot order, different
		/// Java method name.
		/// </summary>
		public unsafe void UnregisterRTCWakeupAction (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0, global::Android.App.PendingIntent? p1)
		{
			if (id_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ == IntPtr.Zero)
				id_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ = JNIEnv.GetMethodID (class_ref, "unregisterRTCWakeupAction", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_, __args);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of unregisterSuspendVeto.
		/// </summary>
		static Delegate? cb_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
#pragma warning disable 0169
		static Delegate GetUnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Forwards the possibly null listener to UnregisterSuspendVeto.
		/// </summary>
		static void n_UnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.UnregisterSuspendVeto (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache for unregisterSuspendVeto.
		/// </summary>
		IntPtr id_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		/// <summary>
		/// Mirrors RegisterSuspendVeto with its own cached ID and Java method name.
		/// </summary>
		public unsafe void UnregisterSuspendVeto (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0)
		{
			if (id_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == IntPtr.Zero)
				id_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNIEnv.GetMethodID (class_ref, "unregisterSuspendVeto", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_, __args);
		}

		/// <summary>
		/// Cached delegate for asBinder, which takes no arguments and returns an object.
		/// </summary>
		static Delegate? cb_asBinder;
#pragma warning disable 0169
		/// <summary>
		/// The delegate type has only the environment and receiver parameters and returns an IntPtr
		/// handle.
		/// </summary>
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// Unlike the void stubs, this stub must hand a value back to Java.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The managed result is converted to a new local JNI handle, which is the form Java
			// expects for a returned object reference.
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache for asBinder.
		/// </summary>
		IntPtr id_asBinder;
		public unsafe global::Android.OS.IBinder? AsBinder ()
		{
			// The signature has no parameters and returns android.os.IBinder, so no JValue array
			// is needed.
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			// CallObjectMethod returns a local reference. TransferLocalRef hands it to the
			// resulting wrapper, which takes over releasing it, so this method must not delete it
			// itself.
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_asBinder), JniHandleOwnership.TransferLocalRef);
		}

	}
}
