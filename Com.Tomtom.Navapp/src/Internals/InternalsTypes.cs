/*
 * Declares two Java interfaces with no members and wraps two Java classes with no members of their
 * own. The interfaces list IJavaObject, IDisposable and IJavaPeerable, so anything implementing
 * them carries a Java handle and can be disposed. Their Register attributes name no invoker type.
 * The two classes map to their Java classes through _members and are created only from existing
 * Java references.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Internals
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='Callback']"
	[Register ("com/tomtom/navapp/internals/Callback", "", "")]
	public interface ICallback : IJavaObject, IDisposable, IJavaPeerable {
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='Data']"
	[Register ("com/tomtom/navapp/internals/Data", "", "")]
	public interface IData : IJavaObject, IDisposable, IJavaPeerable {
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='DataObjectInvocationHandler']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/DataObjectInvocationHandler", DoNotGenerateAcw=true)]
	public class DataObjectInvocationHandler : global::Java.Lang.Object {
		/// <summary>
		/// Names the Java class so the overrides below resolve members against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/internals/DataObjectInvocationHandler", typeof (DataObjectInvocationHandler));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// No public constructor: the runtime calls this one when it wraps a Java reference.
		/// </summary>
		protected DataObjectInvocationHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ApiType$Type']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/ApiType$Type", DoNotGenerateAcw=true)]
	public class ApiTypeType : global::Java.Lang.Object {
		/// <summary>
		/// ApiType$Type is a class nested in ApiType; the managed name ApiTypeType joins the two
		/// names.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/internals/ApiType$Type", typeof (ApiTypeType));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ApiTypeType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
