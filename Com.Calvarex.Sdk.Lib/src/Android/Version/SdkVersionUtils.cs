/*
 * Exposes a Java utility class whose static methods take an Android Context. They return the
 * library and platform SdkVersion values, check their compatibility with no return value, or
 * report compatibility as a bool. Each wrapper packs the Context into a one-slot JNI argument
 * buffer and calls the Java static method by name and signature through _members. It also keeps
 * the Context alive until the call returns. The constructors wrap or create a Java instance, but
 * the static methods need none.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;
using System;
using Com.Calvarex.Sdk.Lib.Version;

namespace Com.Calvarex.Sdk.Lib.Android.Version {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='SdkVersionUtils']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/version/SdkVersionUtils", DoNotGenerateAcw=true)]
	public sealed class SdkVersionUtils : global::Java.Lang.Object {
		/// <summary>
		/// Java class handle of the utility class, read from the shared _members table on each
		/// access.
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
		/// Internal, so only this assembly can wrap an existing Java instance. transfer decides who
		/// owns the reference.
		/// </summary>
		internal SdkVersionUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='SdkVersionUtils']/constructor[@name='SdkVersionUtils' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe SdkVersionUtils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already attached, so a second one is never
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Creates the Java object for the runtime type with its no-argument constructor,
				// takes over the local reference, then runs the constructor. There is nothing to
				// release, so the finally block is empty.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='SdkVersionUtils']/method[@name='checkLibVersionCompatibility' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("checkLibVersionCompatibility", "(Landroid/content/Context;)V", "")]
		public static unsafe void CheckLibVersionCompatibility (global::Android.Content.Context? context)
		{
			// Yields no value. A Java exception thrown by this call surfaces in managed code as an
			// exception.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as null. How that is handled depends on the
				// Java method.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.StaticMethods.InvokeVoidMethod ("checkLibVersionCompatibility.(Landroid/content/Context;)V", __args);
			} finally {
				// Keeps the Context reachable until the JNI call returns, so its handle is not
				// released while Java uses it.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='SdkVersionUtils']/method[@name='getLibVersion' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getLibVersion", "(Landroid/content/Context;)Lcom/calvarex/sdk/lib/version/SdkVersion;", "")]
		public static unsafe global::Com.Calvarex.Sdk.Lib.Version.SdkVersion? GetLibVersion (global::Android.Content.Context? context)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Calls the Java static getLibVersion through its JNI signature and receives a
				// local reference to the result.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getLibVersion.(Landroid/content/Context;)Lcom/calvarex/sdk/lib/version/SdkVersion;", __args);
				// The managed wrapper takes over that local reference. A null Java result becomes
				// null.
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Version.SdkVersion> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='SdkVersionUtils']/method[@name='getPlatformVersion' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getPlatformVersion", "(Landroid/content/Context;)Lcom/calvarex/sdk/lib/version/SdkVersion;", "")]
		public static unsafe global::Com.Calvarex.Sdk.Lib.Version.SdkVersion? GetPlatformVersion (global::Android.Content.Context? context)
		{
			// Same path as GetLibVersion, calling getPlatformVersion instead.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getPlatformVersion.(Landroid/content/Context;)Lcom/calvarex/sdk/lib/version/SdkVersion;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Version.SdkVersion> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.version']/class[@name='SdkVersionUtils']/method[@name='isLibVersionCompatibility' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("isLibVersionCompatibility", "(Landroid/content/Context;)Z", "")]
		public static unsafe bool IsLibVersionCompatibility (global::Android.Content.Context? context)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// The JNI boolean result is returned directly as a C# bool.
				return _members.StaticMethods.InvokeBooleanMethod ("isLibVersionCompatibility.(Landroid/content/Context;)Z", __args);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Binds the Java class name to this type. Every static and instance call above finds its
		/// Java method through this table.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/calvarex/sdk/lib/android/version/SdkVersionUtils", typeof (SdkVersionUtils));
	}
}
