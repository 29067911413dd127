/*
 * Wraps two Java enum-like classes derived from AbstractEnum and declares two error interfaces.
 * MovingState and RestrictionState add no members here, so their only value is the inherited Id.
 * That Id is looked up against each class's own Java class through the _members table the class
 * reports. IDriverDistractionError and IPowerStateError are empty interfaces over IApiError,
 * giving errors from each API area a distinct managed type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Distraction
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.distraction']/class[@name='MovingState']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/distraction/MovingState", DoNotGenerateAcw=true)]
	public class MovingState : global::Com.Calvarex.Sdk.Lib.Common.AbstractEnum {
		/// <summary>
		/// Without this per-class table and the JniPeerMembers override, inherited calls such as Id
		/// would resolve getId against AbstractEnum's Java class instead.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/distraction/MovingState", typeof (MovingState));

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
		/// Protected and handle-based: instances come from the runtime wrapping Java values, not
		/// from new.
		/// </summary>
		protected MovingState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.distraction']/class[@name='RestrictionState']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/distraction/RestrictionState", DoNotGenerateAcw=true)]
	public class RestrictionState : global::Com.Calvarex.Sdk.Lib.Common.AbstractEnum {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/distraction/RestrictionState", typeof (RestrictionState));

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
		/// As with MovingState, transfer decides whether this peer owns the given reference.
		/// </summary>
		protected RestrictionState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.distraction']/interface[@name='IDriverDistractionError']"
	[Register ("com/calvarex/sdk/lib/distraction/IDriverDistractionError", "", "")]
	public interface IDriverDistractionError : global::Com.Calvarex.Sdk.Lib.Common.IApiError {
	}
}

namespace Com.Calvarex.Sdk.Lib.Powerstate
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.powerstate']/interface[@name='IPowerStateError']"
	[Register ("com/calvarex/sdk/lib/powerstate/IPowerStateError", "", "")]
	public interface IPowerStateError : global::Com.Calvarex.Sdk.Lib.Common.IApiError {
	}
}
