/*
 * Concrete subclass the runtime uses to wrap a Java ServiceClient object that has no managed class
 * of its own, since the abstract ServiceClient cannot be instantiated. It shares the Java class
 * name with ServiceClient but keeps its own _members keyed to this type. It implements
 * ServiceIntent by calling the Java getServiceIntent through that table.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using Android.Runtime;
using Java.Interop;

// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']"
namespace Com.Tomtom.Navapp.Internals
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/ServiceClient", DoNotGenerateAcw=true)]
	internal class ServiceClientInvoker : ServiceClient {
		public ServiceClientInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Keyed to ServiceClientInvoker so ThresholdType reports this type while the Java class
		/// stays ServiceClient.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/internals/ServiceClient", typeof (ServiceClientInvoker));

		protected override unsafe global::Android.Content.Intent ServiceIntent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']/method[@name='getServiceIntent' and count(parameter)=0]"
			[Register ("getServiceIntent", "()Landroid/content/Intent;", "GetGetServiceIntentHandler")]
			get {
				// InvokeAbstractObjectMethod dispatches virtually, so the Java object's own
				// getServiceIntent runs. The new Intent wrapper owns the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getServiceIntent.()Landroid/content/Intent;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
