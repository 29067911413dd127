/*
 * Declares to C# the Java callback interfaces of the driver-distraction API and its event and
 * error parcel types, plus two power-state parcel types. Events flow from Java into an
 * implementation of IDriverDistractionClientCallback or IDriverDistractionFrontEndListener, and
 * the event and error objects travel as arguments. The four parcel classes have no managed members
 * of their own. Each holds a Java reference and ties itself to its Java class through a per-class
 * _members table. They are obtained only by wrapping objects that Java hands over.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Android.Distraction
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/interface[@name='IDriverDistractionClientCallback']"
	[Register ("com/calvarex/sdk/lib/android/distraction/IDriverDistractionClientCallback", "", "Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallbackInvoker")]
	public interface IDriverDistractionClientCallback : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// The connector string after the signature names the invoker type and handler method the
		/// runtime uses to route the Java onDriverDistractionClientConnected call to a managed
		/// implementation; renaming that type or method breaks the lookup.
		/// </summary>
		[Register ("onDriverDistractionClientConnected", "()V", "GetOnDriverDistractionClientConnectedHandler:Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnDriverDistractionClientConnected ();

		[Register ("onDriverDistractionClientDisconnected", "()V", "GetOnDriverDistractionClientDisconnectedHandler:Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnDriverDistractionClientDisconnected ();

		/// <summary>
		/// The event arrives as the distraction-package interface type, not as the
		/// ParcelableDriverDistractionEvent the front-end listener receives; p0 may be null.
		/// </summary>
		[Register ("onDriverDistractionEvent", "(Lcom/calvarex/sdk/lib/distraction/IDriverDistractionEvent;)V", "GetOnDriverDistractionEvent_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionEvent_Handler:Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnDriverDistractionEvent (global::Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionEvent? p0);

		/// <summary>
		/// Shares its name with the listener's OnError but takes IDriverDistractionError, so a
		/// class implementing both interfaces gets two separate overloads.
		/// </summary>
		[Register ("onError", "(Lcom/calvarex/sdk/lib/distraction/IDriverDistractionError;)V", "GetOnError_Lcom_calvarex_sdk_lib_distraction_IDriverDistractionError_Handler:Com.Calvarex.Sdk.Lib.Android.Distraction.IDriverDistractionClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnError (global::Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionError? p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/interface[@name='IDriverDistractionFrontEndListener']"
	[Register ("com/calvarex/sdk/lib/android/distraction/IDriverDistractionFrontEndListener", "", "Com.Calvarex.Sdk.Lib.Android.Distraction.DriverDistractionFrontEndListenerStubInvoker")]
	public interface IDriverDistractionFrontEndListener : global::Android.OS.IInterface {
		/// <summary>
		/// These members carry empty connector strings, so no handler type is named for calls
		/// arriving from Java; the interface extends Android.OS.IInterface instead of listing
		/// IJavaObject and IJavaPeerable itself.
		/// </summary>
		[Register ("onDriverDistractionChanged", "(Lcom/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionEvent;)V", "")]
		void OnDriverDistractionChanged (global::Com.Calvarex.Sdk.Lib.Android.Distraction.ParcelableDriverDistractionEvent? p0);

		[Register ("onError", "(Lcom/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionError;)V", "")]
		void OnError (global::Com.Calvarex.Sdk.Lib.Android.Distraction.ParcelableDriverDistractionError? p0);
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/class[@name='ParcelableDriverDistractionEvent']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionEvent", DoNotGenerateAcw=true)]
	public class ParcelableDriverDistractionEvent : global::Java.Lang.Object {
		/// <summary>
		/// Keyed by the JNI class name; if the Java class is renamed or moved, this string must
		/// change with it or lookups through this table fail.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionEvent", typeof (ParcelableDriverDistractionEvent));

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
		/// The only constructor is protected and takes a Java handle, so managed code does not
		/// create these events; the runtime builds one when it wraps an event passed from Java.
		/// </summary>
		protected ParcelableDriverDistractionEvent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.distraction']/class[@name='ParcelableDriverDistractionError']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionError", DoNotGenerateAcw=true)]
	public class ParcelableDriverDistractionError : global::Java.Lang.Object {
		/// <summary>
		/// Same layout as the event class: the table names the Java error class, and the overrides
		/// below report it so calls are dispatched against that class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/distraction/ParcelableDriverDistractionError", typeof (ParcelableDriverDistractionError));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ParcelableDriverDistractionError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Calvarex.Sdk.Lib.Android.Powerstate
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/class[@name='ParcelablePowerStateEvent']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/powerstate/ParcelablePowerStateEvent", DoNotGenerateAcw=true)]
	public class ParcelablePowerStateEvent : global::Java.Lang.Object {
		/// <summary>
		/// The power-state types sit in their own namespace but follow the same peer layout; their
		/// Java classes live in the powerstate package named in this string.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/powerstate/ParcelablePowerStateEvent", typeof (ParcelablePowerStateEvent));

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
		/// Reached only when the runtime wraps a Java reference, as with the other parcel types.
		/// </summary>
		protected ParcelablePowerStateEvent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/class[@name='ParcelablePowerStateError']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/powerstate/ParcelablePowerStateError", DoNotGenerateAcw=true)]
	public class ParcelablePowerStateError : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/powerstate/ParcelablePowerStateError", typeof (ParcelablePowerStateError));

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
		/// Takes over, copies or leaves the given reference depending on transfer.
		/// </summary>
		protected ParcelablePowerStateError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
