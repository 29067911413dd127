/*
 * Binds the abstract Java class com/tomtom/navapp/internals/ServiceClient so managed code can both
 * call into it and subclass it. Calls from C# to Close, Init, RegisterClientRequestCallback and
 * ServiceRequest go through _members to the Java methods. Calls from Java to those methods, and to
 * the abstract getServiceIntent, come back through the registered connector methods. Each
 * connector builds a cached delegate around a static n_ method that finds the managed object and
 * calls its virtual member. The protected properties read and write Java instance fields on every
 * access instead of keeping values in C#.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Tomtom.Navapp;
using Com.Tomtom.Navapp.Internals;
using Com.Tomtom.Navui.Api;
using Java.Interop;
using Java.Util.Concurrent.Atomic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Text;

namespace Com.Tomtom.Navapp.Internals
{
    [global::Android.Runtime.Register("com/tomtom/navapp/internals/ServiceClient", DoNotGenerateAcw = true)]
    public abstract class ServiceClient : global::Java.Lang.Object, IRequestClient
    {

        /// <summary>
        /// A subclass must supply this; the connector name in the Register attribute lets Java
        /// calls to getServiceIntent reach the managed override.
        /// </summary>
        protected abstract global::Android.Content.Intent ServiceIntent
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']/method[@name='getServiceIntent' and count(parameter)=0]"
            [Register("getServiceIntent", "()Landroid/content/Intent;", "GetGetServiceIntentHandler")]
            get;
        }

        /// <summary>
        /// Reads and writes the Java field mClosed on every access. A get wraps the same
        /// AtomicBoolean object Java holds, so changing its value from C# changes what Java sees.
        /// </summary>
        [Register("mClosed")]
        protected Java.Util.Concurrent.Atomic.AtomicBoolean MClosed
        {
            get
            {
                return global::Java.Lang.Object.GetObject<Java.Util.Concurrent.Atomic.AtomicBoolean>(_members.InstanceFields.GetObjectValue("mClosed.Ljava/util/concurrent/atomic/AtomicBoolean;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // The value becomes a temporary local reference for the JNI set call. The Java
                // field keeps its own reference, so the temporary one is deleted in finally
                // whether or not the set succeeds.
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mClosed.Ljava/util/concurrent/atomic/AtomicBoolean;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        [Register("mContext")]
        protected Android.Content.Context MContext
        {
            get
            {
                // TransferLocalRef lets the returned Context wrapper own and release the local
                // reference produced by the field read.
                return global::Java.Lang.Object.GetObject<Android.Content.Context>(_members.InstanceFields.GetObjectValue("mContext.Landroid/content/Context;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mContext.Landroid/content/Context;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        [Register("TAG")]
        protected string Tag
        {
            get
            {
                // GetString copies the Java string into a managed string and, with
                // TransferLocalRef, releases the local reference from the field read.
                return JNIEnv.GetString(_members.InstanceFields.GetObjectValue("TAG.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // Each set creates a new Java string from value and stores it in the TAG instance
                // field of this object.
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    _members.InstanceFields.SetValue("TAG.Ljava/lang/String;", this, new JniObjectReference(native_value));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used to wrap an existing Java object, including by ServiceClientInvoker.
        /// </summary>
        protected ServiceClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Keyed to the Java class name; every field, method and constructor lookup below goes
        /// through this table.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/tomtom/navapp/internals/ServiceClient", typeof(ServiceClient));

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']/constructor[@name='ServiceClient' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.tomtom.navapp.ErrorCallback'] and parameter[3][@type='java.lang.String']]"
        [Register(".ctor", "(Landroid/content/Context;Lcom/tomtom/navapp/ErrorCallback;Ljava/lang/String;)V", "")]
        public unsafe ServiceClient(Android.Content.Context context, IErrorCallback errorCallback, string logTag) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle already present means Java created this object and is binding its managed
            // counterpart, so no second Java object is made.
            if (Handle != IntPtr.Zero)
                return;

            IntPtr native_logTag = JNIEnv.NewString(logTag);
            try
            {
                // Argument order must follow the constructor signature: context, error callback,
                // then the log tag string.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
                // errorCallback is an interface cast to Java.Lang.Object for its handle, so its
                // implementation must derive from Java.Lang.Object.
                __args[1] = new JniArgumentValue((errorCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object)errorCallback).Handle);
                __args[2] = new JniArgumentValue(native_logTag);
                // GetType() makes a managed subclass create an instance of its own Java class,
                // which is what routes Java-side calls to its overrides.
                var __r = _members.InstanceMethods.StartCreateInstance("(Landroid/content/Context;Lcom/tomtom/navapp/ErrorCallback;Ljava/lang/String;)V", this.GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                // The handle is set before the Java constructor runs here, so virtual calls Java
                // makes during construction already find this managed object.
                _members.InstanceMethods.FinishCreateInstance("(Landroid/content/Context;Lcom/tomtom/navapp/ErrorCallback;Ljava/lang/String;)V", this, __args);
            }
            finally
            {
                // The finally block releases the temporary tag string and keeps both wrappers
                // alive even when the constructor throws.
                JNIEnv.DeleteLocalRef(native_logTag);
                GC.KeepAlive(context);
                GC.KeepAlive(errorCallback);
            }
        }

        /// <summary>
        /// Delegate for the getServiceIntent connector, created on first request and reused
        /// afterwards.
        /// </summary>
        static Delegate cb_getServiceIntent;
        static Delegate GetGetServiceIntentHandler()
        {
            // JNINativeWrapper.CreateDelegate wraps n_GetServiceIntent so a managed exception
            // thrown inside it is passed to Java rather than crossing the JNI boundary unhandled.
            if (cb_getServiceIntent == null)
                cb_getServiceIntent = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetServiceIntent);
            return cb_getServiceIntent;
        }

        static IntPtr n_GetServiceIntent(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the JNI caller owns native__this; the lookup yields the
            // managed object bound to that Java object.
            Com.Tomtom.Navapp.Internals.ServiceClient __this = global::Java.Lang.Object.GetObject<Com.Tomtom.Navapp.Internals.ServiceClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns a new local reference to the Intent for Java to own; a null ServiceIntent
            // gives Java a null reference.
            return JNIEnv.ToLocalJniHandle(__this.ServiceIntent);
        }

        static Delegate cb_close;
        static Delegate GetCloseHandler()
        {
            if (cb_close == null)
                cb_close = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Close);
            return cb_close;
        }

        static void n_Close(IntPtr jnienv, IntPtr native__this)
        {
            Com.Tomtom.Navapp.Internals.ServiceClient __this = global::Java.Lang.Object.GetObject<Com.Tomtom.Navapp.Internals.ServiceClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Calls the virtual Close, so a managed subclass override runs when Java calls close
            // on its object.
            __this.Close();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']/method[@name='close' and count(parameter)=0]"
        [Register("close", "()V", "GetCloseHandler")]
        public virtual unsafe void Close()
        {
            // When a managed override calls base.Close, this must reach the Java implementation
            // instead of dispatching back to the override. InvokeVirtualVoidMethod chooses
            // non-virtual dispatch for subclass types for that reason.
            _members.InstanceMethods.InvokeVirtualVoidMethod("close.()V", this, null);
        }

        static Delegate cb_init;
        static Delegate GetInitHandler()
        {
            if (cb_init == null)
                cb_init = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_Init);
            return cb_init;
        }

        static void n_Init(IntPtr jnienv, IntPtr native__this)
        {
            Com.Tomtom.Navapp.Internals.ServiceClient __this = global::Java.Lang.Object.GetObject<Com.Tomtom.Navapp.Internals.ServiceClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Java calls to init arrive here and run the managed Init, or a subclass override of
            // it.
            __this.Init();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']/method[@name='init' and count(parameter)=0]"
        [Register("init", "()V", "GetInitHandler")]
        public virtual unsafe void Init()
        {
            // Uses the same dispatch rule as Close.
            _members.InstanceMethods.InvokeVirtualVoidMethod("init.()V", this, null);
        }

        static Delegate cb_registerClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_;
        static Delegate GetRegisterClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_Handler()
        {
            if (cb_registerClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_ == null)
                cb_registerClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_RegisterClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_);
            return cb_registerClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_;
        }

        static void n_RegisterClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_(IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
        {
            Com.Tomtom.Navapp.Internals.ServiceClient __this = global::Java.Lang.Object.GetObject<Com.Tomtom.Navapp.Internals.ServiceClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The callback is wrapped without taking ownership, since the JNI caller still owns
            // native__callback.
            global::Com.Tomtom.Navapp.Internals.IRequestClientClientRequestCallback __callback = global::Java.Lang.Object.GetObject<global::Com.Tomtom.Navapp.Internals.IRequestClientClientRequestCallback>(native__callback, JniHandleOwnership.DoNotTransfer);
            __this.RegisterClientRequestCallback(__callback);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']/method[@name='registerClientRequestCallback' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.internals.RequestClient.ClientRequestCallback']]"
        [Register("registerClientRequestCallback", "(Lcom/tomtom/navapp/internals/RequestClient$ClientRequestCallback;)V", "GetRegisterClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_Handler")]
        public virtual unsafe void RegisterClientRequestCallback(IRequestClientClientRequestCallback callback)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null callback reaches Java as a null reference; nothing is checked on the
                // managed side.
                __args[0] = new JniArgumentValue((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object)callback).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod("registerClientRequestCallback.(Lcom/tomtom/navapp/internals/RequestClient$ClientRequestCallback;)V", this, __args);
            }
            finally
            {
                GC.KeepAlive(callback);
            }
        }

        static Delegate cb_serviceRequest_Lcom_tomtom_navui_api_ApiMessage_;
        static Delegate GetServiceRequest_Lcom_tomtom_navui_api_ApiMessage_Handler()
        {
            if (cb_serviceRequest_Lcom_tomtom_navui_api_ApiMessage_ == null)
                cb_serviceRequest_Lcom_tomtom_navui_api_ApiMessage_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_ServiceRequest_Lcom_tomtom_navui_api_ApiMessage_);
            return cb_serviceRequest_Lcom_tomtom_navui_api_ApiMessage_;
        }

        static void n_ServiceRequest_Lcom_tomtom_navui_api_ApiMessage_(IntPtr jnienv, IntPtr native__this, IntPtr native_request)
        {
            Com.Tomtom.Navapp.Internals.ServiceClient __this = global::Java.Lang.Object.GetObject<Com.Tomtom.Navapp.Internals.ServiceClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The request is wrapped with DoNotTransfer because the reference belongs to the JNI
            // caller.
            global::Com.Tomtom.Navui.Api.ApiMessage __request = global::Java.Lang.Object.GetObject<Com.Tomtom.Navui.Api.ApiMessage>(native_request, JniHandleOwnership.DoNotTransfer);
            __this.ServiceRequest(__request);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ServiceClient']/method[@name='serviceRequest' and count(parameter)=1 and parameter[1][@type='com.tomtom.navui.api.ApiMessage']]"
        [Register("serviceRequest", "(Lcom/tomtom/navui/api/ApiMessage;)V", "GetServiceRequest_Lcom_tomtom_navui_api_ApiMessage_Handler")]
        public virtual unsafe void ServiceRequest(global::Com.Tomtom.Navui.Api.ApiMessage request)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object)request).Handle);
                // Same virtual versus non-virtual dispatch as Close, with the request handle as
                // the only argument.
                _members.InstanceMethods.InvokeVirtualVoidMethod("serviceRequest.(Lcom/tomtom/navui/api/ApiMessage;)V", this, __args);
            }
            finally
            {
                GC.KeepAlive(request);
            }
        }
    }
}
