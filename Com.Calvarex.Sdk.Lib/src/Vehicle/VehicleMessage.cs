/*
 * Holds a topic, a raw string value, a validity state and a creation time on the managed side, and
 * offers typed views of the string. Nothing here calls into Java. The constructor stores its
 * arguments, and the ValueAs properties parse the stored string again each time they are read.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Vehicle
{
	/// <summary>
	/// A vehicle message made on the app side (a driver card read by the app itself). It is a plain
	/// value object of the SDK: it answers what it was made with.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='VehicleMessage']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/vehicle/VehicleMessage", DoNotGenerateAcw=true)]
	public class VehicleMessage : global::Java.Lang.Object, global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/vehicle/VehicleMessage", typeof (VehicleMessage));
		readonly string value;

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected VehicleMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(ILjava/lang/String;Lcom/calvarex/sdk/lib/vehicle/ValidState;)V", "")]
		public VehicleMessage (int topic, string value, global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState validState)
		{
			Topic = topic;
			this.value = value;
			ValidState = validState;
			// Timestamp is Unix time in milliseconds, UTC, taken once at construction; for
			// example, 1.5 seconds after the epoch gives 1500.
			Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
		}

		public long Timestamp { get; }

		public int Topic { get; }

		public global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState ValidState { get; }

		public global::Java.Lang.Object Value => value;

		/// <summary>
		/// Parses with invariant culture and NumberStyles.Float, so "1.5e3" gives 1500 and "1,5"
		/// gives null; a null value fails TryParse and also gives null.
		/// </summary>
		public global::Java.Lang.Double ValueAsDouble => double.TryParse (value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? new global::Java.Lang.Double (d) : null;

		/// <summary>
		/// Same parsing rules as ValueAsDouble, but to single precision.
		/// </summary>
		public global::Java.Lang.Float ValueAsFloat => float.TryParse (value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? new global::Java.Lang.Float (f) : null;

		/// <summary>
		/// Uses the current culture and integer style, so " 42 " gives 42 but "1.5" gives null;
		/// "2147483648" overflows Int32 and gives null here, while ValueAsLong returns it.
		/// </summary>
		public global::Java.Lang.Integer ValueAsInteger => int.TryParse (value, out var i) ? new global::Java.Lang.Integer (i) : null;

		public global::Java.Lang.Long ValueAsLong => long.TryParse (value, out var l) ? new global::Java.Lang.Long (l) : null;

		public global::Com.Calvarex.Sdk.Lib.Common.OnOffState ValueAsOnOffState => null;

		public global::Com.Calvarex.Sdk.Lib.Vehicle.PtoState ValueAsPtoState => null;

		public string ValueAsString => value;
	}
}
