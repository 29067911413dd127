/*
 * Exposes a Java singleton that starts and stops the SDK to C#. Instance calls the static
 * getInstance and wraps the reference it returns. IsInitialized, Init and Terminate then forward
 * to the Java methods of that object. Each call finds its Java member in the shared _members table
 * by the name-and-signature string in __id. The class is sealed and its only constructor is
 * internal, so code elsewhere gets an object from Instance or from the runtime wrapping a Java
 * reference, not with new.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Android.Common
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.common']/class[@name='SDKInitializer']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/common/SDKInitializer", DoNotGenerateAcw=true)]
	public sealed class SDKInitializer : global::Java.Lang.Object {
		/// <summary>
		/// Ties this managed type to the Java class by its JNI name; the three overrides below all
		/// hand out this one table, so member lookups resolve against that class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/common/SDKInitializer", typeof (SDKInitializer));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal SDKInitializer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public static unsafe global::Com.Calvarex.Sdk.Lib.Android.Common.SDKInitializer Instance {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.common']/class[@name='SDKInitializer']/method[@name='getInstance' and count(parameter)=0]"
			[Register ("getInstance", "()Lcom/calvarex/sdk/lib/android/common/SDKInitializer;", "")]
			get {
				const string __id = "getInstance.()Lcom/calvarex/sdk/lib/android/common/SDKInitializer;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// TransferLocalRef lets the new wrapper take over the JNI local reference the call
				// returned; a zero handle (a Java null) yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Common.SDKInitializer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe bool IsInitialized {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.common']/class[@name='SDKInitializer']/method[@name='isInitialized' and count(parameter)=0]"
			[Register ("isInitialized", "()Z", "")]
			get {
				const string __id = "isInitialized.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.common']/class[@name='SDKInitializer']/method[@name='init' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("init", "(Landroid/content/Context;)V", "")]
		public unsafe void Init (global::Android.Content.Context? context)
		{
			const string __id = "init.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context reaches Java as a null reference (IntPtr.Zero); otherwise the raw
				// JNI handle of the context is the single argument.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps context reachable until the Java call returns, so it cannot be collected,
				// and its handle released, while init still uses it.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.common']/class[@name='SDKInitializer']/method[@name='terminate' and count(parameter)=0]"
		[Register ("terminate", "()V", "")]
		public unsafe void Terminate ()
		{
			const string __id = "terminate.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	}
}
