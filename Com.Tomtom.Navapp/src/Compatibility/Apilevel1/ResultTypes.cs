/*
 * Wraps three Java result classes for a compatibility package; they are nested in Trip and
 * TripEvent, hence the '$' in their JNI names. They expose no members beyond peer plumbing. Each
 * holds a Java reference, names its Java class in _members, and is built by the runtime from an
 * existing handle. Classes with the same managed names exist in the parent namespace for different
 * Java classes, so the namespace decides which Java class a reference is wrapped as.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/class[@name='Trip$PlanResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/compatibility/apilevel1/Trip$PlanResult", DoNotGenerateAcw=true)]
	public class TripPlanResult : global::Java.Lang.Object {
		/// <summary>
		/// JNI writes a nested class as Outer$Inner; the managed name TripPlanResult drops the
		/// separator, but this string must keep it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/compatibility/apilevel1/Trip$PlanResult", typeof (TripPlanResult));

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
		/// transfer decides whether this peer takes over, copies or leaves the given reference.
		/// </summary>
		protected TripPlanResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/class[@name='Trip$SpeedLimitResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/compatibility/apilevel1/Trip$SpeedLimitResult", DoNotGenerateAcw=true)]
	public class TripSpeedLimitResult : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/compatibility/apilevel1/Trip$SpeedLimitResult", typeof (TripSpeedLimitResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected TripSpeedLimitResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/class[@name='TripEvent$ModifyResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/compatibility/apilevel1/TripEvent$ModifyResult", DoNotGenerateAcw=true)]
	public class TripEventModifyResult : global::Java.Lang.Object {
		/// <summary>
		/// Nested in TripEvent, unlike the two classes above, which are nested in Trip.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/compatibility/apilevel1/TripEvent$ModifyResult", typeof (TripEventModifyResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected TripEventModifyResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
