/*
 * Wraps a Java exception that carries two SdkVersion values, a library version and a platform
 * version, so managed code can create, throw and inspect it. The public constructors build a new
 * Java instance by JNI signature and attach it to this peer. The protected constructor wraps an
 * instance that already exists. LibVersion and PlatformVersion read their values through virtual
 * Java getters, and the n_ methods with their handler getters let Java reach a managed override of
 * those properties. All JNI access goes through the _members table declared at the end.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Com.Calvarex.Sdk.Lib.Version;

namespace Com.Calvarex.Sdk.Lib.Android.Version {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='InvalidVersionException']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/version/InvalidVersionException", DoNotGenerateAcw=true)]
	public class InvalidVersionException : global::Java.Lang.Exception {
		/// <summary>
		/// Java class handle for this exception type, read from _members on each access.
		/// </summary>
		internal static new IntPtr class_ref {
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
		/// Lets the runtime wrap a Java exception object that already exists, such as one thrown
		/// from Java. transfer says who owns the reference.
		/// </summary>
		protected InvalidVersionException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Delegates for the getter entry points. The Get...Handler methods below create them on
		/// first request.
		/// </summary>
		static Delegate cb_getLibVersion;
		static Delegate cb_getPlatformVersion;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='InvalidVersionException']/constructor[@name='InvalidVersionException' and count(parameter)=2 and parameter[1][@type='com.calvarex.sdk.lib.version.SdkVersion'] and parameter[2][@type='com.calvarex.sdk.lib.version.SdkVersion']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/calvarex/sdk/lib/version/SdkVersion;Lcom/calvarex/sdk/lib/version/SdkVersion;)V", "")]
		public unsafe InvalidVersionException (global::Com.Calvarex.Sdk.Lib.Version.SdkVersion libVersion, global::Com.Calvarex.Sdk.Lib.Version.SdkVersion platformVersion) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already attached, the constructor returns without creating a
			// second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null version is passed as Java null. Otherwise the value must derive from
				// Java.Lang.Object, or the cast throws.
				__args [0] = new JniArgumentValue ((libVersion == null) ? IntPtr.Zero : ((global::Java.Lang.Object) libVersion).Handle);
				__args [1] = new JniArgumentValue ((platformVersion == null) ? IntPtr.Zero : ((global::Java.Lang.Object) platformVersion).Handle);
				// StartCreateInstance allocates the Java object for the runtime type, so a managed
				// subclass maps to its own Java class. SetHandle then takes over the returned
				// local reference, and FinishCreateInstance runs the Java constructor with the
				// same arguments. This links the peer before that constructor runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/calvarex/sdk/lib/version/SdkVersion;Lcom/calvarex/sdk/lib/version/SdkVersion;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/calvarex/sdk/lib/version/SdkVersion;Lcom/calvarex/sdk/lib/version/SdkVersion;)V", this, __args);
			} finally {
				// Keeps both arguments reachable until the JNI calls return, so their handles stay
				// valid while Java reads them.
				global::System.GC.KeepAlive (libVersion);
				global::System.GC.KeepAlive (platformVersion);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='InvalidVersionException']/constructor[@name='InvalidVersionException' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.calvarex.sdk.lib.version.SdkVersion'] and parameter[3][@type='com.calvarex.sdk.lib.version.SdkVersion']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Lcom/calvarex/sdk/lib/version/SdkVersion;Lcom/calvarex/sdk/lib/version/SdkVersion;)V", "")]
		public unsafe InvalidVersionException (string message, global::Com.Calvarex.Sdk.Lib.Version.SdkVersion libVersion, global::Com.Calvarex.Sdk.Lib.Version.SdkVersion platformVersion) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Copies the message into a new Java string. Its local reference is freed in the
			// finally block whether construction succeeds or throws.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_message);
				__args [1] = new JniArgumentValue ((libVersion == null) ? IntPtr.Zero : ((global::Java.Lang.Object) libVersion).Handle);
				__args [2] = new JniArgumentValue ((platformVersion == null) ? IntPtr.Zero : ((global::Java.Lang.Object) platformVersion).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Lcom/calvarex/sdk/lib/version/SdkVersion;Lcom/calvarex/sdk/lib/version/SdkVersion;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Lcom/calvarex/sdk/lib/version/SdkVersion;Lcom/calvarex/sdk/lib/version/SdkVersion;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (libVersion);
				global::System.GC.KeepAlive (platformVersion);
			}
		}

#pragma warning disable 0169
		static Delegate GetGetLibVersionHandler ()
		{
			if (cb_getLibVersion == null)
				cb_getLibVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLibVersion);
			return cb_getLibVersion;
		}

		/// <summary>
		/// Called from Java when getLibVersion runs on an object backed by a managed subclass. It
		/// reads the managed, possibly overridden, LibVersion and returns it as a new local
		/// reference.
		/// </summary>
		static IntPtr n_GetLibVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Version.InvalidVersionException __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Version.InvalidVersionException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.LibVersion);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetGetPlatformVersionHandler ()
		{
			if (cb_getPlatformVersion == null)
				cb_getPlatformVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPlatformVersion);
			return cb_getPlatformVersion;
		}

		/// <summary>
		/// Same path as n_GetLibVersion, returning the managed PlatformVersion instead.
		/// </summary>
		static IntPtr n_GetPlatformVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Version.InvalidVersionException __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Version.InvalidVersionException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.PlatformVersion);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='InvalidVersionException']/method[@name='getLibVersion' and count(parameter)=0]"
		public virtual unsafe global::Com.Calvarex.Sdk.Lib.Version.SdkVersion? LibVersion {
			// The handler name tells the runtime which method supplies the native delegate when a
			// managed subclass overrides this getter.
			[Register ("getLibVersion", "()Lcom/calvarex/sdk/lib/version/SdkVersion;", "GetGetLibVersionHandler")]
			get {
				const string __id = "getLibVersion.()Lcom/calvarex/sdk/lib/version/SdkVersion;";
			
				// Invoked virtually, so an override of getLibVersion on the Java object is the
				// code that runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Takes over the returned local reference. A null Java result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Version.SdkVersion> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='InvalidVersionException']/method[@name='getPlatformVersion' and count(parameter)=0]"
		public virtual unsafe global::Com.Calvarex.Sdk.Lib.Version.SdkVersion? PlatformVersion {
			[Register ("getPlatformVersion", "()Lcom/calvarex/sdk/lib/version/SdkVersion;", "GetGetPlatformVersionHandler")]
			get {
				const string __id = "getPlatformVersion.()Lcom/calvarex/sdk/lib/version/SdkVersion;";
			
				// Same as LibVersion, with the getPlatformVersion signature.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Version.SdkVersion> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Maps the Java class name to this managed type. Every constructor and getter call in the
		/// class resolves its Java method through this table.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/calvarex/sdk/lib/android/version/InvalidVersionException", typeof (InvalidVersionException));
	}
}
