/*
 * Binds the Java VehicleClient class, which is reached as a singleton through the static INSTANCE
 * field. Every managed call (isConnected, connect, disconnect and the topic registration methods)
 * forwards straight to Java through _members.InstanceMethods, using a "name.signature" key. No
 * call order is enforced on the managed side. Each method also has a static delegate cache, a
 * Get...Handler and an n_ marshaler, so Java calls on a managed subclass reach its overrides.
 */
using Android.Runtime;
using Java.Interop;
using System;
namespace Com.Calvarex.Sdk.Lib.Android.Vehicle
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClient']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/vehicle/VehicleClient", DoNotGenerateAcw=true)]
	public class VehicleClient : global::Java.Lang.Object {


		// Metadata.xml XPath field reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClient']/field[@name='INSTANCE']"
		[global::Android.Runtime.Register ("INSTANCE")]
		public static global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient Instance {
			// Reads the static field on every access. GetObjectValue returns a local reference,
			// and TransferLocalRef hands it to the peer lookup so the reference is not leaked.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient> (_members.StaticFields.GetObjectValue ("INSTANCE.Lcom/calvarex/sdk/lib/android/vehicle/VehicleClient;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Peer metadata keyed by the Java class name; all field reads and method calls in this
		/// class go through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/android/vehicle/VehicleClient", typeof (VehicleClient));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps an existing Java reference; with no public constructor, managed code gets an
		/// instance from Instance.
		/// </summary>
		protected VehicleClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		/// <summary>
		/// Static cache for the isConnected marshaling delegate, built on first request.
		/// </summary>
		static Delegate cb_isConnected;
		static Delegate GetIsConnectedHandler ()
		{
			if (cb_isConnected == null)
				cb_isConnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsConnected);
			return cb_isConnected;
		}

		/// <summary>
		/// Lets Java read isConnected from a managed subclass: it resolves the peer without taking
		/// ownership and returns its IsConnected value.
		/// </summary>
		static bool n_IsConnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsConnected;
			return __ret;
		}

		public virtual unsafe bool IsConnected {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClient']/method[@name='isConnected' and count(parameter)=0]"
			[Register ("isConnected", "()Z", "GetIsConnectedHandler")]
			get {
				// Virtual dispatch, so an override in a Java subclass answers. The arguments are
				// null because the method takes none.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isConnected.()Z", this, null);
			}
		}

		/// <summary>
		/// Static cache for the connect marshaling delegate; the _JniMarshal_PPLL_V shape carries
		/// two object references.
		/// </summary>
		static Delegate cb_connect_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleClientCallback_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetConnect_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleClientCallback_Landroid_content_Context_Handler ()
		{
			if (cb_connect_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleClientCallback_Landroid_content_Context_ == null)
				cb_connect_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleClientCallback_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Connect_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleClientCallback_Landroid_content_Context_);
			return cb_connect_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleClientCallback_Landroid_content_Context_;
		}

		/// <summary>
		/// Resolves the receiver, callback and context peers without taking ownership. A Java null
		/// for either argument reaches Connect as null.
		/// </summary>
		static void n_Connect_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleClientCallback_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback, IntPtr native_context)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback? callback = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback> (native__callback, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			__this.Connect (callback!, context!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClient']/method[@name='connect' and count(parameter)=2 and parameter[1][@type='com.calvarex.sdk.lib.android.vehicle.IVehicleClientCallback'] and parameter[2][@type='android.content.Context']]"
		[Register ("connect", "(Lcom/calvarex/sdk/lib/android/vehicle/IVehicleClientCallback;Landroid/content/Context;)V", "GetConnect_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleClientCallback_Landroid_content_Context_Handler")]
		public virtual unsafe void Connect (global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallback? callback, global::Android.Content.Context? context)
		{
			// A null callback or context is sent as a Java null. KeepAlive in finally keeps both
			// managed peers, and so their handles, alive until the Java call has returned or
			// thrown.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				__args [1] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("connect.(Lcom/calvarex/sdk/lib/android/vehicle/IVehicleClientCallback;Landroid/content/Context;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (callback);
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Static cache for the disconnect marshaling delegate.
		/// </summary>
		static Delegate cb_disconnect;
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
			return cb_disconnect;
		}

		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Disconnect ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClient']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public virtual unsafe void Disconnect ()
		{
			// No arguments, so null is passed as the argument pointer.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("disconnect.()V", this, null);
		}

		/// <summary>
		/// Static cache for the registerForTopics delegate; the array travels as a single object
		/// reference.
		/// </summary>
		static Delegate cb_registerForTopics_arrayI;
#pragma warning disable 0169
		static Delegate GetRegisterForTopics_arrayIHandler ()
		{
			if (cb_registerForTopics_arrayI == null)
				cb_registerForTopics_arrayI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RegisterForTopics_arrayI);
			return cb_registerForTopics_arrayI;
		}

		/// <summary>
		/// Copies the Java int[] into a new managed array, runs RegisterForTopics, then copies the
		/// array back so any changes made by a managed override show up in the Java caller's array.
		/// A Java null gives null topics and no copy-back.
		/// </summary>
		static void n_RegisterForTopics_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_topics)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int[] topics = (int[]?) JNIEnv.GetArray (native_topics, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.RegisterForTopics (topics!);
			if (topics != null)
				JNIEnv.CopyArray (topics, native_topics);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClient']/method[@name='registerForTopics' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("registerForTopics", "([I)V", "GetRegisterForTopics_arrayIHandler")]
		public virtual unsafe void RegisterForTopics (params int[]? topics)
		{
			// Copies topics into a new Java int[]. For example, RegisterForTopics(1, 2, 3) builds
			// a managed int[3] through params, copies it to Java, and after the call copies the
			// Java contents back into the same managed array.
			IntPtr native_topics = JNIEnv.NewArray (topics);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_topics);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("registerForTopics.([I)V", this, __args);
			} finally {
				// The copy-back and the local reference release happen only when topics is
				// non-null, even if the Java call throws.
				if (topics != null) {
					JNIEnv.CopyArray (native_topics, topics);
					JNIEnv.DeleteLocalRef (native_topics);
				}
				global::System.GC.KeepAlive (topics);
			}
		}

		/// <summary>
		/// Static cache for the unregisterFromAllTopics delegate.
		/// </summary>
		static Delegate cb_unregisterFromAllTopics;
		static Delegate GetUnregisterFromAllTopicsHandler ()
		{
			if (cb_unregisterFromAllTopics == null)
				cb_unregisterFromAllTopics = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_UnregisterFromAllTopics);
			return cb_unregisterFromAllTopics;
		}

		/// <summary>
		/// Forwards Java's unregisterFromAllTopics to the managed instance.
		/// </summary>
		static void n_UnregisterFromAllTopics (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterFromAllTopics ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClient']/method[@name='unregisterFromAllTopics' and count(parameter)=0]"
		[Register ("unregisterFromAllTopics", "()V", "GetUnregisterFromAllTopicsHandler")]
		public virtual unsafe void UnregisterFromAllTopics ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("unregisterFromAllTopics.()V", this, null);
		}

		/// <summary>
		/// Static cache for the unregisterFromTopic delegate; the _JniMarshal_PPI_V shape passes
		/// the topic as a plain int.
		/// </summary>
		static Delegate cb_unregisterFromTopic_I;
		static Delegate GetUnregisterFromTopic_IHandler ()
		{
			if (cb_unregisterFromTopic_I == null)
				cb_unregisterFromTopic_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_UnregisterFromTopic_I);
			return cb_unregisterFromTopic_I;
		}

		/// <summary>
		/// The int arrives by value, so it needs no conversion or cleanup.
		/// </summary>
		static void n_UnregisterFromTopic_I (IntPtr jnienv, IntPtr native__this, int topic)
		{
			global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient __this = global::Java.Lang.Object.GetObject<global::Com.Calvarex.Sdk.Lib.Android.Vehicle.VehicleClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterFromTopic (topic);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/class[@name='VehicleClient']/method[@name='unregisterFromTopic' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("unregisterFromTopic", "(I)V", "GetUnregisterFromTopic_IHandler")]
		public virtual unsafe void UnregisterFromTopic (int topic)
		{
			// A primitive argument holds no references, so there is nothing to keep alive or free
			// afterwards.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (topic);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("unregisterFromTopic.(I)V", this, __args);
		}

	}
}
