using System;
using Android.Runtime;

/// <summary>
/// Native callback shape for a Java method with signature
/// (DDILcom/tomtom/navapp/Routeable$ListListener;)V, such as getRouteableFromLocation. The name
/// encodes the parameters in order: two pointers (the JNI environment and the Java receiver), two
/// doubles, an int and an object reference, with the part after the underscore giving the return
/// type, here void. The object argument arrives as a raw JNI handle rather than a managed wrapper,
/// so the handler has to convert it before use, and it only stays valid during the call. Reordering
/// or retyping any parameter breaks the match with the Java method's JNI signature at run time, not
/// at compile time.
/// </summary>
internal delegate void _JniMarshal_PPDDIL_V (IntPtr jnienv, IntPtr klass, double p0, double p1, int p2, IntPtr p3);
/// <summary>
/// Shape for the startTripDemo signature (SZLcom/tomtom/navapp/Debug$TripDemoListener;)V. The
/// letters map as follows: S is a Java short, passed as a 16-bit C# short; Z is a Java boolean,
/// passed as bool; L is the listener, passed as a raw handle. The return is void. Both delegates
/// are declared outside the namespace, so they can be shared by any binding type in this assembly
/// that has the same native shape.
/// </summary>
internal delegate void _JniMarshal_PPSZL_V (IntPtr jnienv, IntPtr klass, short p0, bool p1, IntPtr p2);

namespace Com.Tomtom.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Address']"
	[Register ("com/tomtom/navapp/Address", "", "Com.Tomtom.Navapp.IAddressInvoker")]
	public interface IAddress : global::Com.Tomtom.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Address']/method[@name='getAddress' and count(parameter)=0]"
		global::Org.Json.JSONObject Address {
			// The registration holds three strings that are matched by text at run time. The first
			// is the Java method name. The second is the JNI signature, which must equal the Java
			// declaration exactly: no parameters, returning org.json.JSONObject. The third is the
			// connector, given as "handler method:invoker type, assembly". Renaming
			// GetGetAddressHandler, IAddressInvoker or the assembly without updating this string
			// fails only when the Java side binds the method, not at compile time. The other
			// Register attributes in this file follow the same three-part pattern. Overloads that
			// share a Java name, such as the two getAttributeInt forms, are told apart only by
			// their signature and handler names.
			[Register ("getAddress", "()Lorg/json/JSONObject;", "GetGetAddressHandler:Com.Tomtom.Navapp.IAddressInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug']"
	[Register ("com/tomtom/navapp/Debug", "", "Com.Tomtom.Navapp.IDebugInvoker")]
	public interface IDebug : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {	
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug']/method[@name='clearCurrentLocation' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Debug.CurrentLocationListener']]"
		[Register ("clearCurrentLocation", "(Lcom/tomtom/navapp/Debug$CurrentLocationListener;)V", "GetClearCurrentLocation_Lcom_tomtom_navapp_Debug_CurrentLocationListener_Handler:Com.Tomtom.Navapp.IDebugInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void ClearCurrentLocation (global::Com.Tomtom.Navapp.IDebugCurrentLocationListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug']/method[@name='registerInstructionListener' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Debug.InstructionListener']]"
		[Register ("registerInstructionListener", "(Lcom/tomtom/navapp/Debug$InstructionListener;)V", "GetRegisterInstructionListener_Lcom_tomtom_navapp_Debug_InstructionListener_Handler:Com.Tomtom.Navapp.IDebugInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void RegisterInstructionListener (global::Com.Tomtom.Navapp.IDebugInstructionListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug']/method[@name='setCurrentLocation' and count(parameter)=2 and parameter[1][@type='com.tomtom.navapp.Routeable'] and parameter[2][@type='com.tomtom.navapp.Debug.CurrentLocationListener']]"
		[Register ("setCurrentLocation", "(Lcom/tomtom/navapp/Routeable;Lcom/tomtom/navapp/Debug$CurrentLocationListener;)V", "GetSetCurrentLocation_Lcom_tomtom_navapp_Routeable_Lcom_tomtom_navapp_Debug_CurrentLocationListener_Handler:Com.Tomtom.Navapp.IDebugInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetCurrentLocation (global::Com.Tomtom.Navapp.IRouteable p0, global::Com.Tomtom.Navapp.IDebugCurrentLocationListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug']/method[@name='startTripDemo' and count(parameter)=3 and parameter[1][@type='short'] and parameter[2][@type='boolean'] and parameter[3][@type='com.tomtom.navapp.Debug.TripDemoListener']]"
		[Register ("startTripDemo", "(SZLcom/tomtom/navapp/Debug$TripDemoListener;)V", "GetStartTripDemo_SZLcom_tomtom_navapp_Debug_TripDemoListener_Handler:Com.Tomtom.Navapp.IDebugInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void StartTripDemo (short p0, bool p1, global::Com.Tomtom.Navapp.IDebugTripDemoListener p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug']/method[@name='stopTripDemo' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Debug.TripDemoListener']]"
		[Register ("stopTripDemo", "(Lcom/tomtom/navapp/Debug$TripDemoListener;)V", "GetStopTripDemo_Lcom_tomtom_navapp_Debug_TripDemoListener_Handler:Com.Tomtom.Navapp.IDebugInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void StopTripDemo (global::Com.Tomtom.Navapp.IDebugTripDemoListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug']/method[@name='unregisterInstructionListener' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Debug.InstructionListener']]"
		[Register ("unregisterInstructionListener", "(Lcom/tomtom/navapp/Debug$InstructionListener;)V", "GetUnregisterInstructionListener_Lcom_tomtom_navapp_Debug_InstructionListener_Handler:Com.Tomtom.Navapp.IDebugInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void UnregisterInstructionListener (global::Com.Tomtom.Navapp.IDebugInstructionListener p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug.CurrentLocationListener']"
	[Register ("com/tomtom/navapp/Debug$CurrentLocationListener", "", "Com.Tomtom.Navapp.IDebugCurrentLocationListenerInvoker")]
	public interface IDebugCurrentLocationListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug.CurrentLocationListener']/method[@name='onCurrentLocationResult' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Debug.CurrentLocationResult']]"
		[Register ("onCurrentLocationResult", "(Lcom/tomtom/navapp/Debug$CurrentLocationResult;)V", "GetOnCurrentLocationResult_Lcom_tomtom_navapp_Debug_CurrentLocationResult_Handler:Com.Tomtom.Navapp.IDebugCurrentLocationListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnCurrentLocationResult (global::Com.Tomtom.Navapp.DebugCurrentLocationResult p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug.InstructionListener']"
	[Register ("com/tomtom/navapp/Debug$InstructionListener", "", "Com.Tomtom.Navapp.IDebugInstructionListenerInvoker")]
	public interface IDebugInstructionListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug.InstructionListener']/method[@name='onInstruction' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("onInstruction", "(Lorg/json/JSONObject;)V", "GetOnInstruction_Lorg_json_JSONObject_Handler:Com.Tomtom.Navapp.IDebugInstructionListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnInstruction (global::Org.Json.JSONObject p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug.TripDemoListener']"
	[Register ("com/tomtom/navapp/Debug$TripDemoListener", "", "Com.Tomtom.Navapp.IDebugTripDemoListenerInvoker")]
	public interface IDebugTripDemoListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Debug.TripDemoListener']/method[@name='onTripDemoResult' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Debug.TripDemoResult']]"
		[Register ("onTripDemoResult", "(Lcom/tomtom/navapp/Debug$TripDemoResult;)V", "GetOnTripDemoResult_Lcom_tomtom_navapp_Debug_TripDemoResult_Handler:Com.Tomtom.Navapp.IDebugTripDemoListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripDemoResult (global::Com.Tomtom.Navapp.DebugTripDemoResult p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='ErrorCallback']"
	[Register ("com/tomtom/navapp/ErrorCallback", "", "Com.Tomtom.Navapp.IErrorCallbackInvoker")]
	public interface IErrorCallback : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='ErrorCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.NavAppError']]"
		[Register ("onError", "(Lcom/tomtom/navapp/NavAppError;)V", "GetOnError_Lcom_tomtom_navapp_NavAppError_Handler:Com.Tomtom.Navapp.IErrorCallbackInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnError (global::Com.Tomtom.Navapp.INavAppError navAppError);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='GeoCoder']"
	[Register ("com/tomtom/navapp/GeoCoder", "", "Com.Tomtom.Navapp.IGeoCoderInvoker")]
	public interface IGeoCoder : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='GeoCoder']/method[@name='getRouteableFromLocation' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='int'] and parameter[4][@type='com.tomtom.navapp.Routeable.ListListener']]"
		[Register ("getRouteableFromLocation", "(DDILcom/tomtom/navapp/Routeable$ListListener;)V", "GetGetRouteableFromLocation_DDILcom_tomtom_navapp_Routeable_ListListener_Handler:Com.Tomtom.Navapp.IGeoCoderInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetRouteableFromLocation (double p0, double p1, int p2, global::Com.Tomtom.Navapp.IRouteableListListener p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='GeoCoder']/method[@name='getRouteableFromLocationName' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='com.tomtom.navapp.Routeable.ListListener']]"
		[Register ("getRouteableFromLocationName", "(Ljava/lang/String;ILcom/tomtom/navapp/Routeable$ListListener;)V", "GetGetRouteableFromLocationName_Ljava_lang_String_ILcom_tomtom_navapp_Routeable_ListListener_Handler:Com.Tomtom.Navapp.IGeoCoderInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetRouteableFromLocationName (string p0, int p1, global::Com.Tomtom.Navapp.IRouteableListListener p2);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']"
	[Register ("com/tomtom/navapp/Info", "", "Com.Tomtom.Navapp.IInfoInvoker")]
	public interface IInfo : global::Com.Tomtom.Navapp.Internals.IData {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeBoolean' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeBoolean", "(Ljava/lang/String;)Z", "GetGetAttributeBoolean_Ljava_lang_String_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		bool GetAttributeBoolean (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("getAttributeBoolean", "(Ljava/lang/String;Z)Z", "GetGetAttributeBoolean_Ljava_lang_String_ZHandler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		bool GetAttributeBoolean (string p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeDouble' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeDouble", "(Ljava/lang/String;)D", "GetGetAttributeDouble_Ljava_lang_String_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		double GetAttributeDouble (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeDouble' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double']]"
		[Register ("getAttributeDouble", "(Ljava/lang/String;D)D", "GetGetAttributeDouble_Ljava_lang_String_DHandler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		double GetAttributeDouble (string p0, double p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeInt' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeInt", "(Ljava/lang/String;)I", "GetGetAttributeInt_Ljava_lang_String_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		int GetAttributeInt (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeInt' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("getAttributeInt", "(Ljava/lang/String;I)I", "GetGetAttributeInt_Ljava_lang_String_IHandler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		int GetAttributeInt (string p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeJSONArray' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeJSONArray", "(Ljava/lang/String;)Lorg/json/JSONArray;", "GetGetAttributeJSONArray_Ljava_lang_String_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		global::Org.Json.JSONArray GetAttributeJSONArray (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeJSONArray' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONArray']]"
		[Register ("getAttributeJSONArray", "(Ljava/lang/String;Lorg/json/JSONArray;)Lorg/json/JSONArray;", "GetGetAttributeJSONArray_Ljava_lang_String_Lorg_json_JSONArray_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		global::Org.Json.JSONArray GetAttributeJSONArray (string p0, global::Org.Json.JSONArray p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeLong' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeLong", "(Ljava/lang/String;)J", "GetGetAttributeLong_Ljava_lang_String_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		long GetAttributeLong (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeLong' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("getAttributeLong", "(Ljava/lang/String;J)J", "GetGetAttributeLong_Ljava_lang_String_JHandler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		long GetAttributeLong (string p0, long p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAttributeString", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetAttributeString_Ljava_lang_String_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		string GetAttributeString (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='getAttributeString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("getAttributeString", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetAttributeString_Ljava_lang_String_Ljava_lang_String_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		string GetAttributeString (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='setAttributeBoolean' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("setAttributeBoolean", "(Ljava/lang/String;Z)V", "GetSetAttributeBoolean_Ljava_lang_String_ZHandler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetAttributeBoolean (string p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='setAttributeDouble' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='double']]"
		[Register ("setAttributeDouble", "(Ljava/lang/String;D)V", "GetSetAttributeDouble_Ljava_lang_String_DHandler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetAttributeDouble (string p0, double p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='setAttributeInt' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("setAttributeInt", "(Ljava/lang/String;I)V", "GetSetAttributeInt_Ljava_lang_String_IHandler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetAttributeInt (string p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='setAttributeJSONArray' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONArray']]"
		[Register ("setAttributeJSONArray", "(Ljava/lang/String;Lorg/json/JSONArray;)V", "GetSetAttributeJSONArray_Ljava_lang_String_Lorg_json_JSONArray_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetAttributeJSONArray (string p0, global::Org.Json.JSONArray p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='setAttributeLong' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("setAttributeLong", "(Ljava/lang/String;J)V", "GetSetAttributeLong_Ljava_lang_String_JHandler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetAttributeLong (string p0, long p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Info']/method[@name='setAttributeString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("setAttributeString", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSetAttributeString_Ljava_lang_String_Ljava_lang_String_Handler:Com.Tomtom.Navapp.IInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetAttributeString (string p0, string p1);
	}
}
