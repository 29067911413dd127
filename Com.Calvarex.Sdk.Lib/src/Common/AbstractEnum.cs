/*
 * Wraps a Java base class for enum-like values that carry an integer id, plus one subclass with
 * two static instances. AbstractEnum.Id reads getId from the Java object. OnOffState inherits Id
 * and adds On and Off, each read from a Java static field on every access. Each class keeps its
 * own _members table and reports it through JniPeerMembers, so a call made on a subclass object
 * resolves against the subclass's Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Common
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.common']/class[@name='AbstractEnum']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/common/AbstractEnum", DoNotGenerateAcw=true)]
	public abstract class AbstractEnum : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/common/AbstractEnum", typeof (AbstractEnum));

		/// <summary>
		/// Raw JNI handle of the AbstractEnum Java class, for code in this assembly that needs the
		/// class itself.
		/// </summary>
		internal static IntPtr class_ref {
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

		protected AbstractEnum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.common']/class[@name='AbstractEnum']/method[@name='getId' and count(parameter)=0]"
		public virtual unsafe int Id {
			[Register ("getId", "()I", "")]
			get {
				const string __id = "getId.()I";
				// Calls getId through JNI with no arguments; because subclasses override
				// JniPeerMembers, the method is looked up on the object's own Java class, so a
				// Java override of getId applies.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.common']/class[@name='OnOffState']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/common/OnOffState", DoNotGenerateAcw=true)]
	public class OnOffState : global::Com.Calvarex.Sdk.Lib.Common.AbstractEnum {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/common/OnOffState", typeof (OnOffState));

		/// <summary>
		/// new hides the base class_ref, so OnOffState.class_ref returns the OnOffState Java class
		/// and not AbstractEnum's.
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

		protected OnOffState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("ON")]
		public static global::Com.Calvarex.Sdk.Lib.Common.OnOffState On {
			get {
				const string __id = "ON.Lcom/calvarex/sdk/lib/common/OnOffState;";
				// The field id pairs the Java field name with its JNI type; GetObjectValue returns
				// a local reference that GetObject then takes over.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Common.OnOffState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("OFF")]
		public static global::Com.Calvarex.Sdk.Lib.Common.OnOffState Off {
			get {
				const string __id = "OFF.Lcom/calvarex/sdk/lib/common/OnOffState;";
				// Reads the OFF field the same way as On; no managed copy is kept between reads.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Common.OnOffState> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
