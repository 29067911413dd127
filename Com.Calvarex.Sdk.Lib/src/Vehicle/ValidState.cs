/*
 * Wraps a Java class derived from AbstractEnum with three named static instances, ERROR, NA and
 * VALID, each paired with an int constant, plus a static GetFor lookup by int. Each named property
 * reads its Java static field through the shared peer members on every access and wraps the
 * result, with nothing cached on the managed side. The int values are C# constants, so they are
 * copied into calling assemblies at build time and change there only after those assemblies are
 * rebuilt.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Vehicle
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='ValidState']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/vehicle/ValidState", DoNotGenerateAcw=true)]
	public class ValidState : global::Com.Calvarex.Sdk.Lib.Common.AbstractEnum {
		/// <summary>
		/// Keyed by the Java class name. The static fields, the static method and the class handle
		/// all resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/vehicle/ValidState", typeof (ValidState));

		/// <summary>
		/// The new modifier hides the inherited class_ref, so this type's class_ref gives the
		/// ValidState class handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Wraps an existing Java instance. The transfer flag decides who owns the given reference.
		/// </summary>
		protected ValidState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='ValidState']/field[@name='ERROR']"
		[Register ("ERROR")]
		public static global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState Error {
			get {
				const string __id = "ERROR.Lcom/calvarex/sdk/lib/vehicle/ValidState;";
				// Reads the Java static field on each call. The local reference it returns goes to
				// the wrapper, which releases it.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='ValidState']/field[@name='ID_ERROR']"
		[Register ("ID_ERROR")]
		public const int IdError = (int) 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='ValidState']/field[@name='NA']"
		[Register ("NA")]
		public static global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState Na {
			get {
				// Same per-access read as Error, for the NA field.
				const string __id = "NA.Lcom/calvarex/sdk/lib/vehicle/ValidState;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='ValidState']/field[@name='ID_NA']"
		[Register ("ID_NA")]
		public const int IdNa = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='ValidState']/field[@name='VALID']"
		[Register ("VALID")]
		public static global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState Valid {
			get {
				// Same per-access read as Error, for the VALID field.
				const string __id = "VALID.Lcom/calvarex/sdk/lib/vehicle/ValidState;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='ValidState']/field[@name='ID_VALID']"
		[Register ("ID_VALID")]
		public const int IdValid = (int) 1;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='ValidState']/method[@name='getFor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getFor", "(I)Lcom/calvarex/sdk/lib/vehicle/ValidState;", "")]
		public static unsafe global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState GetFor (int state)
		{
			// Passes one int argument to the Java static method getFor, so the mapping from int to
			// instance is made on the Java side.
			const string __id = "getFor.(I)Lcom/calvarex/sdk/lib/vehicle/ValidState;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (state);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The result's local reference goes to the returned wrapper. A null Java result gives
			// null.
			return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
