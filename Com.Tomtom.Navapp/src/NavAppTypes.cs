/*
 * Declares three Java interfaces and wraps eleven Java classes of the navigation API. Each of
 * those classes is nested inside another Java type, such as Trip, VehicleProfile, Debug,
 * LocationManager or NDSMapUpdateNetworkType. Only IVehicleProfile has members: string and long
 * attribute accessors keyed by name. Every class here has only peer plumbing: a _members table
 * naming its Java class, three overrides that report that table, and a protected handle
 * constructor. Instances therefore appear only when the runtime wraps references from Java.
 * TripPlanResult, TripSpeedLimitResult and TripEventModifyResult share their managed names with
 * classes in a compatibility namespace but map to different Java classes.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='NDSMapUpdateNetworkType']"
	[Register ("com/tomtom/navapp/NDSMapUpdateNetworkType", "", "")]
	public interface INDSMapUpdateNetworkType : IJavaObject, IDisposable, IJavaPeerable {
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='VehicleProfile']"
	[Register ("com/tomtom/navapp/VehicleProfile", "", "")]
	public interface IVehicleProfile : IJavaObject, IDisposable, IJavaPeerable {
		/// <summary>
		/// The attribute name goes in p0 and the value comes back as a Java string; the long getter
		/// below takes the same kind of key but returns a JNI long (J).
		/// </summary>
		[Register ("getAttributeString", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		string GetAttributeString (string p0);

		/// <summary>
		/// A JNI long maps to a C# long with the same 64-bit range.
		/// </summary>
		[Register ("getAttributeLong", "(Ljava/lang/String;)J", "")]
		long GetAttributeLong (string p0);

		/// <summary>
		/// p0 is the attribute name and p1 its new value; the setters mirror the getters one for
		/// one, string with string and long with long.
		/// </summary>
		[Register ("setAttributeString", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		void SetAttributeString (string p0, string p1);

		/// <summary>
		/// Like the other three members, this one has an empty connector string, so no handler type
		/// is named for calls arriving from Java.
		/// </summary>
		[Register ("setAttributeLong", "(Ljava/lang/String;J)V", "")]
		void SetAttributeLong (string p0, long p1);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Track']"
	[Register ("com/tomtom/navapp/Track", "", "")]
	public interface ITrack : IJavaObject, IDisposable, IJavaPeerable {
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='Trip$RequestError']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/Trip$RequestError", DoNotGenerateAcw=true)]
	public class TripRequestError : global::Java.Lang.Object {
		/// <summary>
		/// Java name Trip$RequestError, the error type nested in Trip, flattened here to
		/// TripRequestError.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/Trip$RequestError", typeof (TripRequestError));

		/// <summary>
		/// Returns the per-class table, so the base Java.Lang.Object performs lookups against
		/// Trip$RequestError.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report this class's JNI handle and managed type; the
		/// runtime compares them with the object's actual type to choose between virtual and
		/// non-virtual Java calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected handle constructor: the runtime uses it when Java hands back a
		/// Trip$RequestError, and subclasses can chain to it.
		/// </summary>
		protected TripRequestError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='VehicleProfile$Error']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/VehicleProfile$Error", DoNotGenerateAcw=true)]
	public class VehicleProfileError : global::Java.Lang.Object {
		/// <summary>
		/// The nested Java class is just Error; the managed name carries the VehicleProfile prefix,
		/// which keeps it apart from the other error types in this namespace.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/VehicleProfile$Error", typeof (VehicleProfileError));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected VehicleProfileError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='Trip$SpeedShield$Shape']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/Trip$SpeedShield$Shape", DoNotGenerateAcw=true)]
	public class TripSpeedShieldShape : global::Java.Lang.Object {
		/// <summary>
		/// Two levels of nesting, Trip$SpeedShield$Shape, so the JNI name has two '$' separators
		/// while the managed name joins all three parts.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/Trip$SpeedShield$Shape", typeof (TripSpeedShieldShape));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected TripSpeedShieldShape (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='Trip$SpeedShield$Luminance']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/Trip$SpeedShield$Luminance", DoNotGenerateAcw=true)]
	public class TripSpeedShieldLuminance : global::Java.Lang.Object {
		/// <summary>
		/// Same double nesting as Shape, under Trip$SpeedShield.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/Trip$SpeedShield$Luminance", typeof (TripSpeedShieldLuminance));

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
		/// Like Shape, built only from a Java reference.
		/// </summary>
		protected TripSpeedShieldLuminance (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='Trip$PlanResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/Trip$PlanResult", DoNotGenerateAcw=true)]
	public class TripPlanResult : global::Java.Lang.Object {
		/// <summary>
		/// Names the Trip$PlanResult of this package, not the compatibility package's class with
		/// the same managed name; a reference is wrapped according to the type GetObject is asked
		/// for.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/Trip$PlanResult", typeof (TripPlanResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected TripPlanResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='Trip$SpeedLimitResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/Trip$SpeedLimitResult", DoNotGenerateAcw=true)]
	public class TripSpeedLimitResult : global::Java.Lang.Object {
		/// <summary>
		/// Same split as TripPlanResult: this table names the Trip$SpeedLimitResult of this
		/// package.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/Trip$SpeedLimitResult", typeof (TripSpeedLimitResult));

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

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='TripEvent$ModifyResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/TripEvent$ModifyResult", DoNotGenerateAcw=true)]
	public class TripEventModifyResult : global::Java.Lang.Object {
		/// <summary>
		/// Nested in TripEvent, not Trip.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/TripEvent$ModifyResult", typeof (TripEventModifyResult));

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

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='Debug$TripDemoResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/Debug$TripDemoResult", DoNotGenerateAcw=true)]
	public class DebugTripDemoResult : global::Java.Lang.Object {
		/// <summary>
		/// Debug$TripDemoResult; like the other result types here, it has no readable members on
		/// the managed side.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/Debug$TripDemoResult", typeof (DebugTripDemoResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected DebugTripDemoResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='Debug$CurrentLocationResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/Debug$CurrentLocationResult", DoNotGenerateAcw=true)]
	public class DebugCurrentLocationResult : global::Java.Lang.Object {
		/// <summary>
		/// Nested in Debug alongside TripDemoResult.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/Debug$CurrentLocationResult", typeof (DebugCurrentLocationResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected DebugCurrentLocationResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='LocationManager$DisplayLocationResult']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/LocationManager$DisplayLocationResult", DoNotGenerateAcw=true)]
	public class LocationManagerDisplayLocationResult : global::Java.Lang.Object {
		/// <summary>
		/// Nested in LocationManager; the managed name joins the outer and inner names.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/LocationManager$DisplayLocationResult", typeof (LocationManagerDisplayLocationResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected LocationManagerDisplayLocationResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp']/class[@name='NDSMapUpdateNetworkType$NetworkTypeError']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/NDSMapUpdateNetworkType$NetworkTypeError", DoNotGenerateAcw=true)]
	public class NDSMapUpdateNetworkTypeNetworkTypeError : global::Java.Lang.Object {
		/// <summary>
		/// NetworkTypeError is nested inside NDSMapUpdateNetworkType, which is declared above as an
		/// interface; Java lets an interface hold a nested class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/NDSMapUpdateNetworkType$NetworkTypeError", typeof (NDSMapUpdateNetworkTypeNetworkTypeError));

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
		/// Protected constructor only, as with every class in this file.
		/// </summary>
		protected NDSMapUpdateNetworkTypeNetworkTypeError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
