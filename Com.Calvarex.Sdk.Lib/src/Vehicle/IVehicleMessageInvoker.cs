/*
 * Lets managed code use a Java object that implements the vehicle message interface when no
 * managed class backs it. The constructor checks the handle against the interface and keeps the
 * object's runtime class as a global reference. Each property getter looks up its Java method on
 * that class once, caches the method ID in an instance field, and calls it through JNI. The static
 * n_ callbacks run the other way, from Java into a managed implementation, and each handler method
 * builds its callback delegate once and then reuses it. Dispose releases the class reference and
 * then hands off to the base class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Vehicle
{

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']"
	[Register ("com/calvarex/sdk/lib/vehicle/IVehicleMessage", DoNotGenerateAcw=true)]
	internal class IVehicleMessageInvoker : global::Java.Lang.Object, global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage
	{
		/// <summary>
		/// Handle of the Java interface type itself, read from the shared peer members. Validate
		/// tests instances against it, whereas class_ref holds the instance's concrete class.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the base Java.Lang.Object the shared static peer members, so this wrapper resolves
		/// against the interface's Java type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Global reference to the wrapped object's concrete Java class. It is set in the
		/// constructor, and zero means it has been released. Method IDs are looked up on this
		/// class, so they resolve to the implementing class's methods.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The base class reads this and ThresholdType for this peer: the concrete class reference
		/// and the managed type registered in _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed peer for a handle. The transfer flag decides whether the caller's
		/// JNI reference is taken over or stays with the caller.
		/// </summary>
		public static global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (handle, transfer);
		}

		/// <summary>
		/// Runs as the argument to the base constructor, so a handle that does not implement the
		/// interface is rejected before any wrapper state exists. The InvalidCastException message
		/// names the actual Java class of the instance.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				             JNIEnv.GetClassNameFromInstance (handle), "com.calvarex.sdk.lib.vehicle.IVehicleMessage"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference at most once. It is zeroed after deletion, so a
		/// repeated Dispose skips the delete and still reaches base.Dispose.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs first through the base initializer. The object's class is then fetched as
		/// a local reference and promoted to a global one that outlives the current JNI call. The
		/// local reference is freed at once so it does not hold a slot in the JNI local table.
		/// </summary>
		public IVehicleMessageInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached callback delegate: null until GetGetTimestampHandler first runs, then the same
		/// instance for every later request.
		/// </summary>
		static Delegate cb_getTimestamp;
#pragma warning disable 0169
		static Delegate GetGetTimestampHandler ()
		{
			if (cb_getTimestamp == null)
				cb_getTimestamp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetTimestamp);
			return cb_getTimestamp;
		}

		/// <summary>
		/// Entry point for Java calling getTimestamp on a managed implementation. The peer is
		/// looked up with DoNotTransfer, so the reference Java passed in stays owned by Java. The
		/// long goes back without conversion.
		/// </summary>
		static long n_GetTimestamp (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Timestamp;
		}
#pragma warning restore 0169

		IntPtr id_getTimestamp;
		/// <summary>
		/// The method ID is zero until the first read, which looks it up on class_ref with
		/// signature ()J: no arguments and a long result. For example, a first read does the lookup
		/// and the call, and a second read skips straight to the call.
		/// </summary>
		public unsafe long Timestamp {
			get {
				if (id_getTimestamp == IntPtr.Zero)
					id_getTimestamp = JNIEnv.GetMethodID (class_ref, "getTimestamp", "()J");
				return JNIEnv.CallLongMethod (((global::Java.Lang.Object) this).Handle, id_getTimestamp);
			}
		}

		static Delegate cb_getTopic;
#pragma warning disable 0169
		static Delegate GetGetTopicHandler ()
		{
			if (cb_getTopic == null)
				cb_getTopic = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTopic);
			return cb_getTopic;
		}

		/// <summary>
		/// Same path as n_GetTimestamp, but it returns the int Topic.
		/// </summary>
		static int n_GetTopic (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Topic;
		}
#pragma warning restore 0169

		IntPtr id_getTopic;
		public unsafe int Topic {
			get {
				if (id_getTopic == IntPtr.Zero)
					id_getTopic = JNIEnv.GetMethodID (class_ref, "getTopic", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getTopic);
			}
		}

		static Delegate cb_getValidState;
#pragma warning disable 0169
		static Delegate GetGetValidStateHandler ()
		{
			if (cb_getValidState == null)
				cb_getValidState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValidState);
			return cb_getValidState;
		}

		/// <summary>
		/// Object results go back to Java as a new local reference to the returned wrapper's Java
		/// object, which the Java caller then owns.
		/// </summary>
		static IntPtr n_GetValidState (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ValidState);
		}
#pragma warning restore 0169

		IntPtr id_getValidState;
		public unsafe global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState ValidState {
			get {
				if (id_getValidState == IntPtr.Zero)
					id_getValidState = JNIEnv.GetMethodID (class_ref, "getValidState", "()Lcom/calvarex/sdk/lib/vehicle/ValidState;");
				// TransferLocalRef gives the local reference returned by CallObjectMethod to the
				// wrapper, which releases it, so repeated reads do not pile up references. A null
				// Java result yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValidState), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValue;
#pragma warning disable 0169
		static Delegate GetGetValueHandler ()
		{
			if (cb_getValue == null)
				cb_getValue = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValue);
			return cb_getValue;
		}

		static IntPtr n_GetValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Value);
		}
#pragma warning restore 0169

		IntPtr id_getValue;
		/// <summary>
		/// Returns the value as a general Java.Lang.Object. Each ValueAs property below calls its
		/// own Java getter, named with its own return type in the signature string, and no
		/// conversion happens on the managed side.
		/// </summary>
		public unsafe global::Java.Lang.Object Value {
			get {
				if (id_getValue == IntPtr.Zero)
					id_getValue = JNIEnv.GetMethodID (class_ref, "getValue", "()Ljava/lang/Object;");
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValue), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValueAsDouble;
#pragma warning disable 0169
		static Delegate GetGetValueAsDoubleHandler ()
		{
			if (cb_getValueAsDouble == null)
				cb_getValueAsDouble = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValueAsDouble);
			return cb_getValueAsDouble;
		}

		static IntPtr n_GetValueAsDouble (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ValueAsDouble);
		}
#pragma warning restore 0169

		IntPtr id_getValueAsDouble;
		/// <summary>
		/// Returns the Java.Lang.Double wrapper rather than a double, so a null from Java stays
		/// null instead of being unboxed.
		/// </summary>
		public unsafe global::Java.Lang.Double ValueAsDouble {
			get {
				if (id_getValueAsDouble == IntPtr.Zero)
					id_getValueAsDouble = JNIEnv.GetMethodID (class_ref, "getValueAsDouble", "()Ljava/lang/Double;");
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValueAsDouble), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValueAsFloat;
#pragma warning disable 0169
		static Delegate GetGetValueAsFloatHandler ()
		{
			if (cb_getValueAsFloat == null)
				cb_getValueAsFloat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValueAsFloat);
			return cb_getValueAsFloat;
		}

		static IntPtr n_GetValueAsFloat (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ValueAsFloat);
		}
#pragma warning restore 0169

		IntPtr id_getValueAsFloat;
		/// <summary>
		/// Float wrapper, with the same ownership and null handling as ValueAsDouble.
		/// </summary>
		public unsafe global::Java.Lang.Float ValueAsFloat {
			get {
				if (id_getValueAsFloat == IntPtr.Zero)
					id_getValueAsFloat = JNIEnv.GetMethodID (class_ref, "getValueAsFloat", "()Ljava/lang/Float;");
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValueAsFloat), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValueAsInteger;
#pragma warning disable 0169
		static Delegate GetGetValueAsIntegerHandler ()
		{
			if (cb_getValueAsInteger == null)
				cb_getValueAsInteger = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValueAsInteger);
			return cb_getValueAsInteger;
		}

		static IntPtr n_GetValueAsInteger (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ValueAsInteger);
		}
#pragma warning restore 0169

		IntPtr id_getValueAsInteger;
		/// <summary>
		/// Integer wrapper, with the same ownership and null handling as ValueAsDouble.
		/// </summary>
		public unsafe global::Java.Lang.Integer ValueAsInteger {
			get {
				if (id_getValueAsInteger == IntPtr.Zero)
					id_getValueAsInteger = JNIEnv.GetMethodID (class_ref, "getValueAsInteger", "()Ljava/lang/Integer;");
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValueAsInteger), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValueAsLong;
#pragma warning disable 0169
		static Delegate GetGetValueAsLongHandler ()
		{
			if (cb_getValueAsLong == null)
				cb_getValueAsLong = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValueAsLong);
			return cb_getValueAsLong;
		}

		static IntPtr n_GetValueAsLong (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ValueAsLong);
		}
#pragma warning restore 0169

		IntPtr id_getValueAsLong;
		/// <summary>
		/// Long wrapper, with the same ownership and null handling as ValueAsDouble.
		/// </summary>
		public unsafe global::Java.Lang.Long ValueAsLong {
			get {
				if (id_getValueAsLong == IntPtr.Zero)
					id_getValueAsLong = JNIEnv.GetMethodID (class_ref, "getValueAsLong", "()Ljava/lang/Long;");
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValueAsLong), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValueAsOnOffState;
#pragma warning disable 0169
		static Delegate GetGetValueAsOnOffStateHandler ()
		{
			if (cb_getValueAsOnOffState == null)
				cb_getValueAsOnOffState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValueAsOnOffState);
			return cb_getValueAsOnOffState;
		}

		static IntPtr n_GetValueAsOnOffState (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ValueAsOnOffState);
		}
#pragma warning restore 0169

		IntPtr id_getValueAsOnOffState;
		/// <summary>
		/// OnOffState lives in the common package, so the signature string must name that package
		/// and not the vehicle one, or GetMethodID finds no such method.
		/// </summary>
		public unsafe global::Com.Calvarex.Sdk.Lib.Common.OnOffState ValueAsOnOffState {
			get {
				if (id_getValueAsOnOffState == IntPtr.Zero)
					id_getValueAsOnOffState = JNIEnv.GetMethodID (class_ref, "getValueAsOnOffState", "()Lcom/calvarex/sdk/lib/common/OnOffState;");
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Common.OnOffState> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValueAsOnOffState), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValueAsPtoState;
#pragma warning disable 0169
		static Delegate GetGetValueAsPtoStateHandler ()
		{
			if (cb_getValueAsPtoState == null)
				cb_getValueAsPtoState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValueAsPtoState);
			return cb_getValueAsPtoState;
		}

		static IntPtr n_GetValueAsPtoState (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ValueAsPtoState);
		}
#pragma warning restore 0169

		IntPtr id_getValueAsPtoState;
		/// <summary>
		/// Returns a PtoState wrapper, which holds a number and an OnOffState.
		/// </summary>
		public unsafe global::Com.Calvarex.Sdk.Lib.Vehicle.PtoState ValueAsPtoState {
			get {
				if (id_getValueAsPtoState == IntPtr.Zero)
					id_getValueAsPtoState = JNIEnv.GetMethodID (class_ref, "getValueAsPtoState", "()Lcom/calvarex/sdk/lib/vehicle/PtoState;");
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.PtoState> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValueAsPtoState), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValueAsString;
#pragma warning disable 0169
		static Delegate GetGetValueAsStringHandler ()
		{
			if (cb_getValueAsString == null)
				cb_getValueAsString = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetValueAsString);
			return cb_getValueAsString;
		}

		static IntPtr n_GetValueAsString (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A string is a managed type here, so it goes back to Java as a newly created Java
			// string rather than as a peer handle.
			return JNIEnv.NewString (__this.ValueAsString);
		}
#pragma warning restore 0169

		IntPtr id_getValueAsString;
		public unsafe string ValueAsString {
			get {
				if (id_getValueAsString == IntPtr.Zero)
					id_getValueAsString = JNIEnv.GetMethodID (class_ref, "getValueAsString", "()Ljava/lang/String;");
				// GetString copies the Java string into a managed string. Because of
				// TransferLocalRef, it also frees the local reference it received.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getValueAsString), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Shared peer members keyed by the Java interface name. java_class_ref, JniPeerMembers and
		/// ThresholdType all read from this one instance.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/calvarex/sdk/lib/vehicle/IVehicleMessage", typeof (IVehicleMessageInvoker));
	}
}
