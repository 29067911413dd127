/*
 * Binds the Java listener stub, a Binder subclass, so managed code can subclass it and receive
 * distraction changes and errors. Java-to-managed calls arrive through the static `n_` methods.
 * Their handler getters are named in the `Register` attributes, and each resolves the managed peer
 * and calls the virtual or abstract member. Managed-to-Java calls (`AsBinder`, `AsInterface`,
 * `OnTransact`) pass arguments as raw handles through the shared `_members` table. They keep
 * managed arguments reachable until the Java call returns. The internal invoker subclass supplies
 * concrete overrides that forward the two abstract callbacks back into Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Android.Distraction {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/class[@name='IDriverDistractionFrontEndListener.Stub']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/distraction/IDriverDistractionFrontEndListener$Stub", DoNotGenerateAcw=true)]
	public abstract class DriverDistractionFrontEndListenerStub : global::Android.OS.Binder, global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionFrontEndListener, global::Android.OS.IInterface {

		/// <summary>
		/// Peer metadata for the Java stub class; it supplies the constructor, instance-method and
		/// static-method tables used below.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/distraction/IDriverDistractionFrontEndListener$Stub", typeof (DriverDistractionFrontEndListenerStub));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Fixed to the stub class, unlike the invoker in the callback file, which uses the wrapped
		/// object's runtime class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; no new Java instance is created.
		/// </summary>
		protected DriverDistractionFrontEndListenerStub (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/class[@name='IDriverDistractionFrontEndListener.Stub']/constructor[@name='IDriverDistractionFrontEndListener.Stub' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DriverDistractionFrontEndListenerStub () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the base class has already attached a Java object, so
			// creating another would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			try {


				// The Java object is created for the concrete managed type, so subclasses get
				// their matching Java class. The local reference is handed to this peer before
				// `FinishCreateInstance` runs the no-argument constructor.
				var o = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}


		/// <summary>
		/// Static cache for the delegate wrapping `n_AsBinder`, created on first request.
		/// </summary>
		static Delegate cb_asBinder;
#pragma warning disable 0169
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// Called from Java; the managed result is converted to a new local JNI handle, which the
		/// Java caller receives as the return value.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Invokes `asBinder` virtually on the Java side, and `TransferLocalRef` makes the returned
		/// wrapper own and release the local reference.
		/// </summary>
		[global::Android.Runtime.Register ("asBinder", "()Landroid/os/IBinder;", "GetAsBinderHandler")]
		public virtual unsafe global::Android.OS.IBinder? AsBinder ()
		{
			const string __id = "asBinder.()Landroid/os/IBinder;";

			try {

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/class[@name='IDriverDistractionFrontEndListener.Stub']/method[@name='asInterface' and count(parameter)=1 and parameter[1][@type='android.os.IBinder']]"
		[Register ("asInterface", "(Landroid/os/IBinder;)Lcom/calvarex/sdk/lib/android/distraction/IDriverDistractionFrontEndListener;", "")]
		public static unsafe global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionFrontEndListener? AsInterface (global::Android.OS.IBinder? obj)
		{
			// Static call into Java's `asInterface`; a null binder is passed as a zero handle.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("asInterface.(Landroid/os/IBinder;)Lcom/calvarex/sdk/lib/android/distraction/IDriverDistractionFrontEndListener;", __args);
				// The returned local reference is owned by the resulting wrapper, so it is
				// released together with that wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionFrontEndListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef) ?? default!;
			} finally {
				// Keeps `obj` reachable until Java returns, so its handle cannot be released
				// mid-call.
				GC.KeepAlive (obj);
			}
		}


		static Delegate cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I;
#pragma warning disable 0169
		static Delegate GetOnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I == null)
				cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILLI_Z) n_OnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I);
			return cb_onTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I;
		}

		/// <summary>
		/// Java-to-managed dispatch for `onTransact`; `data` and `reply` are wrapped without
		/// ownership and may be null, and the `!` on `reply` only suppresses the nullability
		/// warning.
		/// </summary>
		static bool n_OnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, int code, IntPtr native_data, IntPtr native_reply, int flags)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.OS.Parcel? data = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_data, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Parcel? reply = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_reply, JniHandleOwnership.DoNotTransfer);
			bool __result = __this.OnTransact (code, data, reply!, flags);
			return __result;
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("onTransact", "(ILandroid/os/Parcel;Landroid/os/Parcel;I)Z", "GetOnTransact_ILandroid_os_Parcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe bool OnTransact (int code, global::Android.OS.Parcel? data, global::Android.OS.Parcel? reply, int flags)
		{
			const string __id = "onTransact.(ILandroid/os/Parcel;Landroid/os/Parcel;I)Z";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (code);
				__args [1] = new JniArgumentValue ((data == null) ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				__args [2] = new JniArgumentValue ((reply == null) ? IntPtr.Zero : ((global::Java.Lang.Object) reply).Handle);
				__args [3] = new JniArgumentValue (flags);

				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Both parcels stay reachable until the Java call has returned, so their handles
				// stay valid while Java reads `data` and writes `reply`.
				GC.KeepAlive (data);
				GC.KeepAlive (reply);
			}
		}


		static Delegate cb_onDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_;
#pragma warning disable 0169
		static Delegate GetOnDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_Handler ()
		{
			if (cb_onDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_ == null)
				cb_onDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_);
			return cb_onDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_;
		}

		/// <summary>
		/// Resolves this stub's peer and the event argument without taking ownership of either,
		/// then calls the subclass's `OnDriverDistractionChanged`.
		/// </summary>
		static void n_OnDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.ParcelableDriverDistractionEvent> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDriverDistractionChanged (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Subclasses supply this; Java reaches it through the handler named in the attribute.
		/// </summary>
		[global::Android.Runtime.Register ("onDriverDistractionChanged", "(Lcom/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionEvent;)V", "GetOnDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_Handler")]
		public abstract void OnDriverDistractionChanged (global::Com.Calvarex.Sdk.Lib.Android.Distraction.ParcelableDriverDistractionEvent? p0);

		static Delegate cb_onError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_;
#pragma warning disable 0169
		static Delegate GetOnError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_Handler ()
		{
			if (cb_onError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_ == null)
				cb_onError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_);
			return cb_onError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_;
		}

		/// <summary>
		/// Same path as the change callback, with the argument wrapped as the error type and routed
		/// to `OnError`.
		/// </summary>
		static void n_OnError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStub __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStub> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Distraction.ParcelableDriverDistractionError> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnError (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Subclasses supply this as well; it is reached from Java the same way as
		/// `OnDriverDistractionChanged`.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(Lcom/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionError;)V", "GetOnError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_Handler")]
		public abstract void OnError (global::Com.Calvarex.Sdk.Lib.Android.Distraction.ParcelableDriverDistractionError? p0);

	}

	/// <summary>
	/// Concrete subclass used when a Java stub object needs a managed wrapper but no managed
	/// subclass exists for it; its overrides call back into Java rather than handling events in
	/// managed code.
	/// </summary>
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/distraction/IDriverDistractionFrontEndListener$Stub", DoNotGenerateAcw=true)]
	internal class DriverDistractionFrontEndListenerStubInvoker : DriverDistractionFrontEndListenerStub {

		/// <summary>
		/// Separate metadata so `ThresholdType` reports the invoker type while the bound Java class
		/// stays the same stub.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/distraction/IDriverDistractionFrontEndListener$Stub", typeof (DriverDistractionFrontEndListenerStubInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps an existing handle; it never creates a Java object.
		/// </summary>
		public DriverDistractionFrontEndListenerStubInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}



		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/class[@name='IDriverDistractionFrontEndListener.Stub']/method[@name='onDriverDistractionChanged' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.distraction.ParcelableDriverDistractionEvent']]"
		[Register ("onDriverDistractionChanged", "(Lcom/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionEvent;)V", "GetOnDriverDistractionChanged_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionEvent_Handler")]
		public override unsafe void OnDriverDistractionChanged (global::Com.Calvarex.Sdk.Lib.Android.Distraction.ParcelableDriverDistractionEvent? p0)
		{
			const string __id = "onDriverDistractionChanged.(Lcom/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionEvent;)V";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			
				// `InvokeAbstractVoidMethod` runs the Java object's own implementation of the
				// abstract method.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the event wrapper alive until Java returns, so the handle stored in the
				// argument stays valid.
				GC.KeepAlive (p0);
			}

		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/class[@name='IDriverDistractionFrontEndListener.Stub']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.distraction.ParcelableDriverDistractionError']]"
		[Register ("onError", "(Lcom/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionError;)V", "GetOnError_Lcom_calvarex_sdk_lib_android_distraction_ParcelableDriverDistractionError_Handler")]
		public override unsafe void OnError (global::Com.Calvarex.Sdk.Lib.Android.Distraction.ParcelableDriverDistractionError? p0)
		{
			const string __id = "onError.(Lcom/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionError;)V";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			
				// Forwards the error to the Java object's own `onError` implementation, with a
				// null error passed as a zero handle.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the error wrapper reachable until the Java call returns, so its handle
				// stays valid for that call.
				GC.KeepAlive (p0);
			}

		}

	}
}
