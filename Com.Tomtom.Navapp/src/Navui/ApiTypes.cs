/*
 * Binds two Java classes from the com.tomtom.navui.api package as managed peers for
 * Xamarin.Android: a message object and an exception. Each class keeps one static JniPeerMembers
 * for its Java class. The overridden JniPeerMembers, ThresholdClass and ThresholdType hand that
 * object to the Java.Interop runtime, so method lookups and type checks resolve against that
 * class. With DoNotGenerateAcw no Java wrapper is generated, and the only constructor shown wraps
 * an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navui.Api
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navui.api']/class[@name='ApiMessage']"
	[global::Android.Runtime.Register ("com/tomtom/navui/api/ApiMessage", DoNotGenerateAcw=true)]
	public class ApiMessage : global::Java.Lang.Object {
		/// <summary>
		/// Built once per class from the JNI class name and shared by every instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navui/api/ApiMessage", typeof (ApiMessage));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ApiMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navui.api']/class[@name='ApiException']"
	[global::Android.Runtime.Register ("com/tomtom/navui/api/ApiException", DoNotGenerateAcw=true)]
	public class ApiException : global::Java.Lang.Exception {
		/// <summary>
		/// Same pattern as ApiMessage, for the exception type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navui/api/ApiException", typeof (ApiException));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ApiException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
