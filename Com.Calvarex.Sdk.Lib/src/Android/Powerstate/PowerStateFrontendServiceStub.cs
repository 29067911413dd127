/*
 * Exposes a Java binder stub class to managed code as an abstract Binder, so a managed subclass
 * can act as the service object that Java code receives and calls. Calls from managed code into
 * Java go through _members, which holds the JNI class name and the lookups for its constructor and
 * methods. Calls from Java into a managed subclass go the other way: each Register attribute names
 * a handler getter that builds and caches a delegate, and that delegate's static n_ method finds
 * the managed peer and calls the virtual or abstract member. The seven abstract register and
 * unregister members have no body here, so every concrete subclass must supply them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Android.Powerstate {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService.Stub']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService$Stub", DoNotGenerateAcw=true)]
	public abstract class PowerStateFrontendServiceStub : global::Android.OS.Binder, global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService
	{
		/// <summary>
		/// Binds this type to the nested Java Stub class. The class handle, the peer type and every
		/// instance and static method lookup below come from here, so the JNI class name must match
		/// the Java side exactly or lookups fail at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService$Stub", typeof (PowerStateFrontendServiceStub));

		/// <summary>
		/// Raw JNI class handle of the Java stub class, taken from the peer type that _members
		/// resolves.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType give the base binding the Java class and managed
			// type where this binding sits, so calls on managed subclasses can be told apart from
			// calls on this type.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java instance that already exists; transfer says whether
		/// this peer takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected PowerStateFrontendServiceStub (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates the Java object for a new managed instance by running the Java no-argument
		/// constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PowerStateFrontendServiceStub () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A handle is already set when the runtime is building this managed peer for a Java
			// object that already exists, so the constructor keeps that handle and creates
			// nothing.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passing the runtime type rather than this class lets a subclass with its own Java
			// wrapper class get an instance of that class, so Java calls on the object reach the
			// subclass's overrides.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The peer takes the new local reference and owns it from here on, and it is tied to
			// the Java object before the Java constructor is finished below.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor with no arguments on the object created above, which
			// completes the pairing of managed peer and Java object.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Callback delegates that JNI uses as native method bodies, one per overridable Java
		/// method. Each starts null and is filled on first request by its Get...Handler method,
		/// then reused; the static field also keeps the delegate reachable while Java may still
		/// call it.
		/// </summary>
		static Delegate cb_asBinder;
		static Delegate cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I;
		static Delegate cb_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		static Delegate cb_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
		static Delegate cb_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		static Delegate cb_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		static Delegate cb_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		static Delegate cb_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
		static Delegate cb_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute on AsBinder; the runtime asks it for
		/// the native callback when it registers a managed subclass with Java.
		/// </summary>
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// Runs when Java calls asBinder on a managed subclass. It looks up the managed peer
		/// without taking over the caller's reference, calls the virtual AsBinder and returns its
		/// result as a new local JNI reference.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("asBinder", "()Landroid/os/IBinder;", "GetAsBinderHandler")]
		public virtual unsafe global::Android.OS.IBinder? AsBinder ()
		{
			// Invokes Java asBinder through a virtual call on this object. The binding runtime
			// uses the peer type in _members to choose between a virtual and a non-virtual call,
			// so an override that calls base does not loop back into itself.
			const string __id = "asBinder.()Landroid/os/IBinder;";
			
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The returned local reference is handed to the wrapper (TransferLocalRef), so it is
			// not leaked; a null Java result comes back as null.
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService.Stub']/method[@name='asInterface' and count(parameter)=1 and parameter[1][@type='android.os.IBinder']]"
		[global::Android.Runtime.Register ("asInterface", "(Landroid/os/IBinder;)Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService;", "")]
		public static unsafe global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService AsInterface (global::Android.OS.IBinder? obj)
		{
			// Static Java call that turns a binder into the service interface. The argument array
			// lives on the stack, so each call makes no heap allocation.
			const string __id = "asInterface.(Landroid/os/IBinder;)Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null binder is sent to Java as a zero handle, that is, a null reference.
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The wrapper returned here owns the result reference.
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendService> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps the binder wrapper reachable until the Java call returns, so a collection
				// during the call cannot release the handle Java is using.
				GC.KeepAlive (obj);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached callback for onTransact. It is built on first request from the (env, this, int,
		/// ref, ref, int) to bool marshaling delegate.
		/// </summary>
		static Delegate GetOnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I == null)
				cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILLI_Z) n_OnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I);
			return cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I;
		}

		/// <summary>
		/// Entry point when Java calls onTransact on a managed subclass. The code and flags pass
		/// through unchanged, and both parcels are wrapped with DoNotTransfer because the Java
		/// caller still owns those references.
		/// </summary>
		static bool n_OnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, int code, IntPtr native_data, IntPtr native_reply, int flags)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.OS.Parcel data = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_data, JniHandleOwnership.DoNotTransfer)!;
			global::Android.OS.Parcel reply = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_reply, JniHandleOwnership.DoNotTransfer)!;
			// The bool from the managed override, or from the base method that calls back into
			// Java, becomes the JNI return value.
			bool __result = __this.OnTransact (code, data, reply, flags);
			return __result;
		}
#pragma warning restore 0169

		/// <summary>
		/// Overridable managed form of onTransact. The base implementation sends all four values to
		/// the Java class's onTransact and returns its result.
		/// </summary>
		[global::Android.Runtime.Register ("onTransact", "(ILandroid/os/Parcel;Landroid/os/Parcel;I)Z", "GetOnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe bool OnTransact (int code, global::Android.OS.Parcel? data, global::Android.OS.Parcel? reply, int flags)
		{
			const string __id = "onTransact.(ILandroid/os/Parcel;Landroid/os/Parcel;I)Z";
			try {
				// The argument order must match the JNI signature (I, Parcel, Parcel, I): code,
				// data, reply, flags.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (code);
				// A null parcel is sent as a zero handle. The same holds for reply below.
				__args [1] = new JniArgumentValue ((data == null) ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				__args [2] = new JniArgumentValue ((reply == null) ? IntPtr.Zero : ((global::Java.Lang.Object) reply).Handle);
				__args [3] = new JniArgumentValue (flags);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Both parcel wrappers stay alive until the Java call finishes, so their handles
				// remain valid for the whole call.
				GC.KeepAlive (data);
				GC.KeepAlive (reply);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Lazily built callback for registerPowerStateEventListener, using the marshaling delegate
		/// for (env, this, one reference) returning void.
		/// </summary>
		static Delegate GetRegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_registerPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Called from Java. The listener reference is wrapped without taking ownership, and the
		/// call is forwarded to the subclass override.
		/// </summary>
		static void n_RegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetObject yields null for a null Java reference, so an override can get null here
			// even though the parameter is not marked nullable.
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.RegisterPowerStateEventListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Abstract, so Java calls reach only the subclass override, through the connector named in
		/// this attribute. Every concrete subclass must implement it.
		/// </summary>
		[global::Android.Runtime.Register ("registerPowerStateEventListener", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetRegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public abstract void RegisterPowerStateEventListener (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

#pragma warning disable 0169
		/// <summary>
		/// Same caching pattern with a two-reference signature, for the listener and the
		/// PendingIntent.
		/// </summary>
		static Delegate GetRegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ == null)
				cb_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_RegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_);
			return cb_registerRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// Both references are wrapped without ownership before the override runs. p0 and p1 keep
		/// the order of the Java signature: listener first, PendingIntent second.
		/// </summary>
		static void n_RegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// A null PendingIntent from Java also arrives as null.
			global::Android.App.PendingIntent p1 = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.RegisterRTCWakeupAction (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Subclasses receive the listener together with the PendingIntent that Java passed
		/// alongside it.
		/// </summary>
		[global::Android.Runtime.Register ("registerRTCWakeupAction", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V", "GetRegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler")]
		public abstract void RegisterRTCWakeupAction (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0, global::Android.App.PendingIntent p1);

#pragma warning disable 0169
		/// <summary>
		/// Callback for registerSuspendVeto, built once and reused after that.
		/// </summary>
		static Delegate GetRegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_registerSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Forwards a Java registerSuspendVeto call to the managed override after wrapping the
		/// listener without ownership.
		/// </summary>
		static void n_RegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.RegisterSuspendVeto (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Must be overridden. No managed base implementation exists to fall back on.
		/// </summary>
		[global::Android.Runtime.Register ("registerSuspendVeto", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetRegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public abstract void RegisterSuspendVeto (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

#pragma warning disable 0169
		/// <summary>
		/// Callback for unregisterAll; it shares the one-reference void signature with the other
		/// single-listener methods.
		/// </summary>
		static Delegate GetUnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_unregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Forwards Java's unregisterAll with the wrapped listener. Whatever the override does
		/// decides what is removed.
		/// </summary>
		static void n_UnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterAll (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Abstract member that each subclass defines for the listener it is given.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterAll", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public abstract void UnregisterAll (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

#pragma warning disable 0169
		/// <summary>
		/// Callback for unregisterPowerStateEventListener, created on first use.
		/// </summary>
		static Delegate GetUnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_unregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Wraps the listener without taking the caller's reference and calls the subclass
		/// override.
		/// </summary>
		static void n_UnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterPowerStateEventListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Counterpart to RegisterPowerStateEventListener, reached from Java through the n_ method
		/// above.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterPowerStateEventListener", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public abstract void UnregisterPowerStateEventListener (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

#pragma warning disable 0169
		/// <summary>
		/// Callback for unregisterRTCWakeupAction, using the same two-reference signature as its
		/// register counterpart.
		/// </summary>
		static Delegate GetUnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler ()
		{
			if (cb_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ == null)
				cb_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_UnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_);
			return cb_unregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_;
		}

		/// <summary>
		/// Wraps listener and PendingIntent without ownership, in signature order, then calls the
		/// override.
		/// </summary>
		static void n_UnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.App.PendingIntent p1 = global::Java.Lang.Object.GetObject<global::Android.App.PendingIntent> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterRTCWakeupAction (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Counterpart to RegisterRTCWakeupAction. It takes the same pair of arguments in the same
		/// order.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterRTCWakeupAction", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V", "GetUnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler")]
		public abstract void UnregisterRTCWakeupAction (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0, global::Android.App.PendingIntent p1);

#pragma warning disable 0169
		/// <summary>
		/// Callback for unregisterSuspendVeto; the first request stores it and later requests
		/// return it.
		/// </summary>
		static Delegate GetUnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler ()
		{
			if (cb_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ == null)
				cb_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_);
			return cb_unregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_;
		}

		/// <summary>
		/// Forwards a Java unregisterSuspendVeto call to the subclass with the wrapped listener.
		/// </summary>
		static void n_UnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.PowerStateFrontendServiceStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterSuspendVeto (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Counterpart to RegisterSuspendVeto, which every concrete subclass must also implement.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterSuspendVeto", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public abstract void UnregisterSuspendVeto (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

	}
}
