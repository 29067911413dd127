/*
 * Lets C# call a static Java factory that builds a client object from a context and an error
 * callback, and wraps the result as INavAppClient. The class is sealed with an internal
 * constructor, so Make is used statically.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='NavAppClientFactory']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/NavAppClientFactory", DoNotGenerateAcw=true)]
	public sealed class NavAppClientFactory : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/NavAppClientFactory", typeof (NavAppClientFactory));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal NavAppClientFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='NavAppClientFactory']/method[@name='make' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.tomtom.navapp.ErrorCallback']]"
		[Register ("make", "(Landroid/content/Context;Lcom/tomtom/navapp/ErrorCallback;)Lcom/tomtom/navapp/NavAppClient;", "")]
		public static unsafe global::Com.Tomtom.Navapp.INavAppClient? Make (global::Android.Content.Context? context, global::Com.Tomtom.Navapp.IErrorCallback? errorCallback)
		{
			const string __id = "make.(Landroid/content/Context;Lcom/tomtom/navapp/ErrorCallback;)Lcom/tomtom/navapp/NavAppClient;";
			try {
				// Two argument slots on the stack, in the order of the JNI signature, context
				// first and then errorCallback; a null argument becomes a Java null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((errorCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) errorCallback).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// GetObject takes over the returned local reference and wraps it as the interface
				// type; a null result from Java gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Tomtom.Navapp.INavAppClient> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both arguments stay reachable until make returns, so neither can be collected,
				// and its handle released, while Java uses it.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (errorCallback);
			}
		}
	}
}
