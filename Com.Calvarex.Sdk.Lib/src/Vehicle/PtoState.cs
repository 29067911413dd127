/*
 * Wraps a Java class that pairs an int number with an OnOffState. The public constructor creates
 * the Java object in two stages through the shared peer members, while the protected constructor
 * wraps an object that already exists in Java. Both getters use virtual JNI dispatch, and each
 * handler and n_ callback pair lets Java reach an override in a managed subclass.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Vehicle
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='PtoState']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/vehicle/PtoState", DoNotGenerateAcw=true)]
	public class PtoState : global::Java.Lang.Object {
		/// <summary>
		/// Keyed by the Java class name. Every method lookup and the class handle come from this
		/// instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/vehicle/PtoState", typeof (PtoState));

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

		/// <summary>
		/// Used when the Java object already exists and only a managed wrapper is needed. The
		/// transfer flag says whether this wrapper takes over the given reference.
		/// </summary>
		protected PtoState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached callback delegate, built once by GetGetNumberHandler.
		/// </summary>
		static Delegate cb_getNumber;
#pragma warning disable 0169
		static Delegate GetGetNumberHandler ()
		{
			if (cb_getNumber == null)
				cb_getNumber = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNumber);
			return cb_getNumber;
		}

		/// <summary>
		/// Called from Java when getNumber is dispatched to a managed subclass. The peer lookup
		/// leaves Java's reference with Java.
		/// </summary>
		static int n_GetNumber (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.PtoState __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.PtoState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Number;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='PtoState']/constructor[@name='PtoState' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.calvarex.sdk.lib.common.OnOffState']]"
		[Register (".ctor", "(ILcom/calvarex/sdk/lib/common/OnOffState;)V", "")]
		public unsafe PtoState (int number, global::Com.Calvarex.Sdk.Lib.Common.OnOffState state) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle here means one was already assigned during base construction, so
			// the Java object exists and must not be created a second time.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two JNI arguments in signature order: the int, then the state's handle. A null
				// state is passed as IntPtr.Zero, so Java receives null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (number);
				__args [1] = new JniArgumentValue ((state == null) ? IntPtr.Zero : ((global::Java.Lang.Object) state).Handle);
				// StartCreateInstance allocates the Java object for GetType(), so a managed
				// subclass gets its own Java type. The handle is stored before
				// FinishCreateInstance runs the Java constructor with the same arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(ILcom/calvarex/sdk/lib/common/OnOffState;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(ILcom/calvarex/sdk/lib/common/OnOffState;)V", this, __args);
			} finally {
				// Keeps the state wrapper alive until the JNI calls finish, so its handle cannot
				// be released while Java still reads it.
				global::System.GC.KeepAlive (state);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='PtoState']/method[@name='getNumber' and count(parameter)=0]"
		public virtual unsafe int Number {
			[Register ("getNumber", "()I", "GetGetNumberHandler")]
			get {
				// The member ID joins the method name and the JNI signature, and the peer members
				// resolve the Java method from it.
				const string __id = "getNumber.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

		static Delegate cb_getState;
#pragma warning disable 0169
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetState);
			return cb_getState;
		}

		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.PtoState __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.PtoState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a new local reference so Java owns the OnOffState result.
			return JNIEnv.ToLocalJniHandle (__this.State);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/class[@name='PtoState']/method[@name='getState' and count(parameter)=0]"
		public virtual unsafe global::Com.Calvarex.Sdk.Lib.Common.OnOffState State {
			[Register ("getState", "()Lcom/calvarex/sdk/lib/common/OnOffState;", "GetGetStateHandler")]
			get {
				const string __id = "getState.()Lcom/calvarex/sdk/lib/common/OnOffState;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned local reference goes to the OnOffState wrapper, which releases it.
				// A null result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Common.OnOffState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
