/*
 * Wraps a Java object that implements the TripEvent interface so managed code can read its
 * attributes, length and offset through JNI. The constructor first checks the handle's class, then
 * keeps a global reference to the object's runtime class. Each property looks up its Java method
 * ID against that class on first read and calls it on the wrapped handle. The static n_ methods go
 * the other way: JNI passes them a Java object, they find its managed ITripEvent and return the
 * matching property. Dispose releases the cached class reference before the base disposal runs.
 */
using System;

using Android.Runtime;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/TripEvent", DoNotGenerateAcw=true)]
	internal class ITripEventInvoker : global::Java.Lang.Object, global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent {
		/// <summary>
		/// Binds the Java type name to this class; both java_class_ref and JniPeerMembers read from
		/// this single static instance.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/compatibility/apilevel1/TripEvent", typeof (ITripEventInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns the per-instance runtime class in class_ref, not the interface class held in
			// java_class_ref.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference set by the constructor and reset to zero by Dispose; every method ID
		/// lookup below resolves against it.
		/// </summary>
		IntPtr class_ref;

		public static global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Validate runs inside the base constructor call, so a handle whose object is not a
			// TripEvent throws InvalidCastException before the wrapper takes ownership of it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.tomtom.navapp.compatibility.apilevel1.TripEvent"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check together with the reset below means a second Dispose call does not
			// delete the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITripEventInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is only valid in the current JNI frame,
			// so it is promoted to a global reference for later property reads and then released.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getAttributes;
#pragma warning disable 0169
		static Delegate GetGetAttributesHandler ()
		{
			// The delegate is built on first request and kept in a static field, so every later
			// request gets the same instance and it stays reachable.
			if (cb_getAttributes == null)
				cb_getAttributes = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAttributes);
			return cb_getAttributes;
		}

		static IntPtr n_GetAttributes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent __this = global::Java.Lang.Object.GetObject<global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed JSONObject into a local JNI reference that is handed back to
			// the Java caller.
			return JNIEnv.ToLocalJniHandle (__this.Attributes);
		}
#pragma warning restore 0169

		IntPtr id_getAttributes;
		public global::Org.Json.JSONObject Attributes {
			get {
				// The method ID is looked up once per wrapper on first read and then reused; the
				// lookup needs a live class_ref, so it must not run after Dispose.
				if (id_getAttributes == IntPtr.Zero)
					id_getAttributes = JNIEnv.GetMethodID (class_ref, "getAttributes", "()Lorg/json/JSONObject;");
				// TransferLocalRef makes the returned wrapper take ownership of the local
				// reference from CallObjectMethod.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getAttributes), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLength;
#pragma warning disable 0169
		static Delegate GetGetLengthHandler ()
		{
			if (cb_getLength == null)
				cb_getLength = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLength);
			return cb_getLength;
		}

		static int n_GetLength (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the incoming reference owned by the JNI caller.
			global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent __this = global::Java.Lang.Object.GetObject<global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Length;
		}
#pragma warning restore 0169

		IntPtr id_getLength;
		public unsafe int Length {
			get {
				if (id_getLength == IntPtr.Zero)
					id_getLength = JNIEnv.GetMethodID (class_ref, "getLength", "()I");
				// The Java int is returned unchanged, with no range check or conversion.
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getLength);
			}
		}

		static Delegate cb_getOffset;
#pragma warning disable 0169
		static Delegate GetGetOffsetHandler ()
		{
			if (cb_getOffset == null)
				cb_getOffset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetOffset);
			return cb_getOffset;
		}

		static int n_GetOffset (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent __this = global::Java.Lang.Object.GetObject<global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Offset;
		}
#pragma warning restore 0169

		IntPtr id_getOffset;
		public unsafe int Offset {
			get {
				if (id_getOffset == IntPtr.Zero)
					id_getOffset = JNIEnv.GetMethodID (class_ref, "getOffset", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getOffset);
			}
		}

	}
}
