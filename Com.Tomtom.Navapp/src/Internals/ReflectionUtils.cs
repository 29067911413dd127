/*
 * Exposes the Java class com/tomtom/navapp/internals/ReflectionUtils to managed code through one
 * static boolean field, a no-argument constructor and a set of static methods. Every member goes
 * through the shared _members table, which finds Java fields and methods by "name.signature"
 * strings and makes the JNI call. Each static wrapper packs its arguments into a JNI argument
 * array on the stack, turning null references into a zero handle, and makes the call. In a finally
 * block it keeps the managed arguments alive and frees any temporary Java strings it made.
 * Returned Java objects are wrapped as managed objects that take over the JNI local reference.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using Android.Runtime;
using Java.Interop;

// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']"
namespace Com.Tomtom.Navapp.Internals
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/ReflectionUtils", DoNotGenerateAcw=true)]
	public class ReflectionUtils : global::Java.Lang.Object {
		
		/// <summary>
		/// Backed directly by the Java static field, so each get and set is a JNI field access. No
		/// value is held on the managed side, and changes made from Java are seen at once.
		/// </summary>
		[Register ("DEBUG_DATA_OBJECT_COMPARISON")]
		public static bool DebugDataObjectComparison {
			get {
				// The ".Z" suffix is the JNI type signature for boolean and must match the Java
				// field's declared type for the field lookup to succeed.
				return _members.StaticFields.GetBooleanValue ("DEBUG_DATA_OBJECT_COMPARISON.Z");
			}
			set {
				// The bool is written straight into the Java static field, so it affects every
				// Java caller that reads DEBUG_DATA_OBJECT_COMPARISON.
				_members.StaticFields.SetValue ("DEBUG_DATA_OBJECT_COMPARISON.Z", value);
			}
		}
		
		/// <summary>
		/// JNI handle of the Java class itself, taken from _members and shared by all instances.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the Java.Lang.Object base which Java class and
		/// managed type this wrapper binds, so calls from a managed subclass can be told apart from
		/// calls on this class.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer says whether this wrapper
		/// takes over the given JNI reference.
		/// </summary>
		protected ReflectionUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		
		/// <summary>
		/// One table per type, keyed to the Java class name; every field, method and constructor
		/// lookup in this class goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/internals/ReflectionUtils", typeof (ReflectionUtils));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/constructor[@name='ReflectionUtils' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ReflectionUtils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already bound to this instance, as when
			// Java created it first, so creating another would give one managed object two Java
			// objects.
			if (Handle != IntPtr.Zero)
				return;
		
			// The Java object is allocated using the runtime type, so a managed subclass gets an
			// instance of its own Java class rather than of ReflectionUtils.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle,  JniHandleOwnership.TransferLocalRef);
			// SetHandle has bound the handle before this runs the Java constructor, so any
			// callback Java makes during construction finds this managed object.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='addNewUidToDataObject' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.internals.DataObjectInvocationHandler']]"
		[Register ("addNewUidToDataObject", "(Lcom/tomtom/navapp/internals/DataObjectInvocationHandler;)V", "")]
		public static unsafe void AddNewUidToDataObject (global::Com.Tomtom.Navapp.Internals.DataObjectInvocationHandler handler)
		{
			try {
				// The slot count must equal the number of parameters in the JNI signature used
				// below; stack allocation avoids a heap array per call.
				var __a = stackalloc JniArgumentValue [1];
				// A null handler is passed to Java as a null reference rather than rejected here.
				__a [0] = new JniArgumentValue (handler == null ? IntPtr.Zero : ((global::Java.Lang.Object) handler).Handle);
				_members.StaticMethods.InvokeVoidMethod ("addNewUidToDataObject.(Lcom/tomtom/navapp/internals/DataObjectInvocationHandler;)V", __a);
			} finally {
				// Keeps the managed wrapper reachable until the Java call returns, so its
				// finalizer cannot release the Java reference whose raw handle was copied into the
				// argument array.
				GC.KeepAlive (handler);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='clientNeedApiFiltering' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("clientNeedApiFiltering", "(I)Z", "")]
		public static unsafe bool ClientNeedApiFiltering (int clientApiLevel)
		{
			var __a = stackalloc JniArgumentValue [1];
			// The int is passed by value as a JNI int with no range check, so any value, negative
			// ones included, reaches Java unchanged.
			__a [0] = new JniArgumentValue (clientApiLevel);
			return _members.StaticMethods.InvokeBooleanMethod ("clientNeedApiFiltering.(I)Z", __a);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='clientSupportsNewProtocol' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("clientSupportsNewProtocol", "(I)Z", "")]
		public static unsafe bool ClientSupportsNewProtocol (int clientApiLevel)
		{
			var __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (clientApiLevel);
			// Same calling pattern as ClientNeedApiFiltering; only the target Java method differs.
			return _members.StaticMethods.InvokeBooleanMethod ("clientSupportsNewProtocol.(I)Z", __a);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='compareTwoDataObjects' and count(parameter)=2 and parameter[1][@type='com.tomtom.navapp.internals.Data'] and parameter[2][@type='com.tomtom.navapp.internals.Data']]"
		[Register ("compareTwoDataObjects", "(Lcom/tomtom/navapp/internals/Data;Lcom/tomtom/navapp/internals/Data;)Z", "")]
		public static unsafe bool CompareTwoDataObjects (global::Com.Tomtom.Navapp.Internals.IData? obj1, global::Com.Tomtom.Navapp.Internals.IData? obj2)
		{
			try {
				var __a = stackalloc JniArgumentValue [2];
				// Each IData argument is cast to Java.Lang.Object to get its handle, so an IData
				// implementation that is not a Java.Lang.Object throws InvalidCastException here;
				// null arguments go to Java as null.
				__a [0] = new JniArgumentValue (obj1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj1).Handle);
				__a [1] = new JniArgumentValue (obj2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj2).Handle);
				return _members.StaticMethods.InvokeBooleanMethod ("compareTwoDataObjects.(Lcom/tomtom/navapp/internals/Data;Lcom/tomtom/navapp/internals/Data;)Z", __a);
			} finally {
				GC.KeepAlive (obj1);
				GC.KeepAlive (obj2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='createExceptionForInvokeError' and count(parameter)=2 and parameter[1][@type='java.lang.Throwable'] and parameter[2][@type='org.json.JSONObject']]"
		[Register ("createExceptionForInvokeError", "(Ljava/lang/Throwable;Lorg/json/JSONObject;)Ljava/lang/RuntimeException;", "")]
		public static unsafe global::Java.Lang.RuntimeException? CreateExceptionForInvokeError (global::Java.Lang.Throwable? throwable, global::Org.Json.JSONObject? json)
		{
			try {
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (throwable == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) throwable).Handle);
				__a [1] = new JniArgumentValue (json == null ? IntPtr.Zero : ((global::Java.Lang.Object) json).Handle);
				// The Java method returns a local reference to a RuntimeException, or a zero
				// handle for null.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createExceptionForInvokeError.(Ljava/lang/Throwable;Lorg/json/JSONObject;)Ljava/lang/RuntimeException;", __a);
				// TransferLocalRef hands that local reference to the new wrapper, which releases
				// it; a zero handle gives null, hence the nullable return type.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.RuntimeException> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (throwable);
				GC.KeepAlive (json);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='createExceptionForInvokeError' and count(parameter)=3 and parameter[1][@type='java.lang.Throwable'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='java.lang.String']]"
		[Register ("createExceptionForInvokeError", "(Ljava/lang/Throwable;Lorg/json/JSONObject;Ljava/lang/String;)Ljava/lang/RuntimeException;", "")]
		public static unsafe global::Java.Lang.RuntimeException? CreateExceptionForInvokeError (global::Java.Lang.Throwable? throwable, global::Org.Json.JSONObject? json, string? calledClass)
		{
			// The managed string is copied into a new Java string held by a local reference.
			// Without the delete in finally, that reference would stay alive until the current JNI
			// frame ends, and repeated calls on one thread could fill the local reference table.
			IntPtr native_calledClass = JNIEnv.NewString (calledClass);
			try {
				var __a = stackalloc JniArgumentValue [3];
				__a [0] = new JniArgumentValue (throwable == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) throwable).Handle);
				__a [1] = new JniArgumentValue (json == null ? IntPtr.Zero : ((global::Java.Lang.Object) json).Handle);
				__a [2] = new JniArgumentValue (native_calledClass);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createExceptionForInvokeError.(Ljava/lang/Throwable;Lorg/json/JSONObject;Ljava/lang/String;)Ljava/lang/RuntimeException;", __a);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.RuntimeException> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even when the Java call throws, so the temporary string is released on
				// every path.
				JNIEnv.DeleteLocalRef (native_calledClass);
				GC.KeepAlive (throwable);
				GC.KeepAlive (json);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='createRuntimeExceptionFromClass' and count(parameter)=2 and parameter[1][@type='java.lang.Class<? extends java.lang.RuntimeException>'] and parameter[2][@type='java.lang.String']]"
		[Register ("createRuntimeExceptionFromClass", "(Ljava/lang/Class;Ljava/lang/String;)Ljava/lang/RuntimeException;", "")]
		public static unsafe global::Java.Lang.RuntimeException? CreateRuntimeExceptionFromClass (global::Java.Lang.Class? exceptionClass, string? msg)
		{
			// As in CreateExceptionForInvokeError, msg becomes a temporary Java string whose local
			// reference is deleted in finally.
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				var __a = stackalloc JniArgumentValue [2];
				// exceptionClass is a plain Java.Lang.Class here; the Java side declares Class<?
				// extends RuntimeException>, but no such bound is checked on the managed side.
				__a [0] = new JniArgumentValue (exceptionClass == null ? IntPtr.Zero : ((global::Java.Lang.Object) exceptionClass).Handle);
				__a [1] = new JniArgumentValue (native_msg);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createRuntimeExceptionFromClass.(Ljava/lang/Class;Ljava/lang/String;)Ljava/lang/RuntimeException;", __a);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.RuntimeException> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_msg);
				GC.KeepAlive (exceptionClass);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='filterOutNewAPIs' and count(parameter)=2 and parameter[1][@type='java.lang.Class'] and parameter[2][@type='java.lang.Object']]"
		[Register ("filterOutNewAPIs", "(Ljava/lang/Class;Ljava/lang/Object;)V", "")]
		public static unsafe void FilterOutNewAPIs (global::Java.Lang.Class? dataTypeClass, global::Java.Lang.Object? paramObj)
		{
			try {
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (dataTypeClass == null ? IntPtr.Zero : ((global::Java.Lang.Object) dataTypeClass).Handle);
				__a [1] = new JniArgumentValue (paramObj == null ? IntPtr.Zero : ((global::Java.Lang.Object) paramObj).Handle);
				// JNI passes a reference, so whatever the Java method does acts on the object
				// behind paramObj itself, not on a copy.
				_members.StaticMethods.InvokeVoidMethod ("filterOutNewAPIs.(Ljava/lang/Class;Ljava/lang/Object;)V", __a);
			} finally {
				GC.KeepAlive (dataTypeClass);
				GC.KeepAlive (paramObj);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='getRequestId' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("getRequestId", "(Lorg/json/JSONObject;)I", "")]
		public static unsafe int GetRequestId (global::Org.Json.JSONObject? json)
		{
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (json == null ? IntPtr.Zero : ((global::Java.Lang.Object) json).Handle);
				// The Java int result is returned unchanged; this wrapper adds no handling of its
				// own.
				return _members.StaticMethods.InvokeInt32Method ("getRequestId.(Lorg/json/JSONObject;)I", __a);
			} finally {
				GC.KeepAlive (json);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='isInternalException' and count(parameter)=1 and parameter[1][@type='java.lang.Class']]"
		[Register ("isInternalException", "(Ljava/lang/Class;)Z", "")]
		public static unsafe bool IsInternalException (global::Java.Lang.Class? clz)
		{
			try {
				var __a = stackalloc JniArgumentValue [1];
				// clz goes to Java as a Class reference, or null when clz is null.
				__a [0] = new JniArgumentValue (clz == null ? IntPtr.Zero : ((global::Java.Lang.Object) clz).Handle);
				return _members.StaticMethods.InvokeBooleanMethod ("isInternalException.(Ljava/lang/Class;)Z", __a);
			} finally {
				GC.KeepAlive (clz);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='ReflectionUtils']/method[@name='setUidToDataObject' and count(parameter)=2 and parameter[1][@type='com.tomtom.navapp.internals.DataObjectInvocationHandler'] and parameter[2][@type='int']]"
		[Register ("setUidToDataObject", "(Lcom/tomtom/navapp/internals/DataObjectInvocationHandler;I)V", "")]
		public static unsafe void SetUidToDataObject (global::Com.Tomtom.Navapp.Internals.DataObjectInvocationHandler handler, int uid)
		{
			try {
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (handler == null ? IntPtr.Zero : ((global::Java.Lang.Object) handler).Handle);
				// The handler handle and uid must stay in this order to match the "(L...;I)V"
				// signature.
				__a [1] = new JniArgumentValue (uid);
				_members.StaticMethods.InvokeVoidMethod ("setUidToDataObject.(Lcom/tomtom/navapp/internals/DataObjectInvocationHandler;I)V", __a);
			} finally {
				GC.KeepAlive (handler);
			}
		}
	}
}
