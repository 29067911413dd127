/*
 * Lets managed code call a Java IPowerStateFrontendService$Stub object through JNI when only its
 * Java handle is known. Each override packs its listener argument, plus a PendingIntent for the
 * wake-up actions, into a stack-allocated JNI argument array and turns a null argument into a null
 * handle. The shared static _members table then invokes the Java method by name and signature on
 * this object. Each method keeps its managed arguments reachable until the Java call returns.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Android.Powerstate {
	/// <summary>
	/// Binds this type to the existing Java Stub class. DoNotGenerateAcw means no Java wrapper
	/// class is produced for it, so the Java type must already exist at run time.
	/// </summary>
	[Register ("com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService$Stub", DoNotGenerateAcw = true)]
	internal class PowerStateFrontendServiceStubInvoker : PowerStateFrontendServiceStub {
		/// <summary>
		/// Wraps a Java object that already exists. The transfer value tells the base class how to
		/// treat the incoming JNI reference, so passing the wrong ownership can leak the reference
		/// or release it early.
		/// </summary>
		public PowerStateFrontendServiceStubInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		/// <summary>
		/// A single static table for the class caches method lookups by name and signature. Its
		/// class string must match the Java class exactly, or every invocation below fails to
		/// resolve.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService$Stub", typeof (PowerStateFrontendServiceStubInvoker));

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns the static table so the base class resolves members against the Stub class.
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed peer type from the same table, which keeps this property
			// consistent with JniPeerMembers.
			get { return _members.ManagedPeerType; }
		}

		/// <java-name>registerPowerStateEventListener</java-name>
		[Register ("registerPowerStateEventListener", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetRegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public override unsafe void RegisterPowerStateEventListener (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0)
		{
			// The try/finally pairs the call with GC.KeepAlive, so p0 cannot be collected, and its
			// Java reference released, while Java is still using the handle read from it.
			try {
				 JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener becomes IntPtr.Zero, which Java receives as null. A non-null
				// listener must be a Java.Lang.Object, or the cast throws InvalidCastException
				// before any Java call is made.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The key joins the method name and JNI signature with a dot and must match the
				// Java declaration. The call dispatches on the Java object, so a Java subclass's
				// override runs.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("registerPowerStateEventListener.(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <java-name>registerRTCWakeupAction</java-name>
		[Register ("registerRTCWakeupAction", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V", "GetRegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler")]
		public override unsafe void RegisterRTCWakeupAction (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0, global::Android.App.PendingIntent? p1)
		{
			try {
				 // The two slots follow the Java parameter order, listener first and PendingIntent
				 // second. Swapping them would pass handles of the wrong types to Java.
				 JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The PendingIntent follows the same null-to-zero rule as the listener.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("registerRTCWakeupAction.(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V", this, __args);
			} finally {
				// Both arguments are kept alive, since Java reads both handles during the call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		/// <java-name>registerSuspendVeto</java-name>
		[Register ("registerSuspendVeto", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetRegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public override unsafe void RegisterSuspendVeto (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0)
		{
			try {
				 JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Uses the same single-argument pattern as registering an event listener; only the
				// method key differs.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("registerSuspendVeto.(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <java-name>unregisterAll</java-name>
		[Register ("unregisterAll", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public override unsafe void UnregisterAll (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0)
		{
			try {
				 JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// unregisterAll takes the listener as its one argument, with the same null
				// handling as the other methods.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("unregisterAll.(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <java-name>unregisterPowerStateEventListener</java-name>
		[Register ("unregisterPowerStateEventListener", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public override unsafe void UnregisterPowerStateEventListener (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0)
		{
			try {
				 JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Mirrors the register call, using the same signature with the unregister name.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("unregisterPowerStateEventListener.(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <java-name>unregisterRTCWakeupAction</java-name>
		[Register ("unregisterRTCWakeupAction", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V", "GetUnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler")]
		public override unsafe void UnregisterRTCWakeupAction (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0, global::Android.App.PendingIntent? p1)
		{
			try {
				 JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// Takes the listener and PendingIntent in the same order as
				// RegisterRTCWakeupAction.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("unregisterRTCWakeupAction.(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		/// <java-name>unregisterSuspendVeto</java-name>
		[Register ("unregisterSuspendVeto", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler")]
		public override unsafe void UnregisterSuspendVeto (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener? p0)
		{
			try {
				 JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Mirrors RegisterSuspendVeto, with the same argument layout and keep-alive.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("unregisterSuspendVeto.(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

	}
}
