/*
 * Declares the .NET bindings for the Java navigation app's location and map-information
 * interfaces. Each Register attribute ties a C# interface to a Java type name and names an invoker
 * class that wraps Java objects implementing it. Each method's Register attribute carries the Java
 * method name, its JNI signature and a connector string; the Android runtime uses the connector to
 * find the handler that routes a Java call into a managed implementation. Callers reach the
 * location manager through ILocationManager, passing managed objects that implement the listener
 * interfaces. Java then calls those listeners back with results such as a display-location result,
 * a MapInfo object or a network type. The listener interfaces all extend ICallback, and
 * ILocationManager extends IJavaObject and IDisposable. GetCurrentLocation,
 * RegisterCurrentLocationListener and UnregisterCurrentLocationListener all take the same
 * IRouteableListener type, so one listener implementation can be passed to all three.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Object = Java.Lang.Object;

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='LocationManager']"
	[Register ("com/tomtom/navapp/LocationManager", "", "Com.Tomtom.Navapp.ILocationManagerInvoker")]
	public interface ILocationManager : IJavaObject, IDisposable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='LocationManager']/method[@name='displayLocation' and count(parameter)=3 and parameter[1][@type='com.tomtom.navapp.Routeable'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.tomtom.navapp.LocationManager.DisplayLocationListener']]"
		[Register ("displayLocation", "(Lcom/tomtom/navapp/Routeable;Ljava/lang/String;Lcom/tomtom/navapp/LocationManager$DisplayLocationListener;)V", "GetDisplayLocation_Lcom_tomtom_navapp_Routeable_Ljava_lang_String_Lcom_tomtom_navapp_LocationManager_DisplayLocationListener_Handler:Com.Tomtom.Navapp.ILocationManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		unsafe void DisplayLocation (IRouteable p0, string p1, ILocationManagerDisplayLocationListener p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='LocationManager']/method[@name='getCurrentLocation' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Routeable.Listener']]"
		[Register ("getCurrentLocation", "(Lcom/tomtom/navapp/Routeable$Listener;)V", "GetGetCurrentLocation_Lcom_tomtom_navapp_Routeable_Listener_Handler:Com.Tomtom.Navapp.ILocationManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		unsafe void GetCurrentLocation (IRouteableListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='LocationManager']/method[@name='registerCurrentLocationListener' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Routeable.Listener']]"
		[Register ("registerCurrentLocationListener", "(Lcom/tomtom/navapp/Routeable$Listener;)V", "GetRegisterCurrentLocationListener_Lcom_tomtom_navapp_Routeable_Listener_Handler:Com.Tomtom.Navapp.ILocationManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		unsafe void RegisterCurrentLocationListener (IRouteableListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='LocationManager']/method[@name='unregisterCurrentLocationListener' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Routeable.Listener']]"
		[Register ("unregisterCurrentLocationListener", "(Lcom/tomtom/navapp/Routeable$Listener;)V", "GetUnregisterCurrentLocationListener_Lcom_tomtom_navapp_Routeable_Listener_Handler:Com.Tomtom.Navapp.ILocationManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		unsafe void UnregisterCurrentLocationListener (IRouteableListener p0);

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='LocationManager.DisplayLocationListener']"
	[Register ("com/tomtom/navapp/LocationManager$DisplayLocationListener", "", "Com.Tomtom.Navapp.ILocationManagerDisplayLocationListenerInvoker")]
	public interface ILocationManagerDisplayLocationListener : ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='LocationManager.DisplayLocationListener']/method[@name='onDisplayLocationResult' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.LocationManager.DisplayLocationResult']]"
		[Register ("onDisplayLocationResult", "(Lcom/tomtom/navapp/LocationManager$DisplayLocationResult;)V", "GetOnDisplayLocationResult_Lcom_tomtom_navapp_LocationManager_DisplayLocationResult_Handler:Com.Tomtom.Navapp.ILocationManagerDisplayLocationListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		unsafe void OnDisplayLocationResult (LocationManagerDisplayLocationResult p0);

	}
}

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='MapInfo']"
	[Register ("com/tomtom/navapp/MapInfo", "", "Com.Tomtom.Navapp.IMapInfoInvoker")]
	public interface IMapInfo : global::Com.Tomtom.Navapp.Internals.IData {

		/// <summary>
		/// Only a getter is declared, so the property binds only to Java's getMapInfo, whose
		/// signature "()Lorg/json/JSONObject;" takes no arguments and returns a Java JSON object.
		/// The value comes back as an Org.Json.JSONObject wrapper around that Java object, not as a
		/// parsed .NET structure. Fields are therefore read through the wrapper's own accessors,
		/// and each read goes back across JNI. The property may share the name MapInfo with the
		/// Java type because the C# interface is named IMapInfo.
		/// </summary>
		global::Org.Json.JSONObject MapInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='MapInfo']/method[@name='getMapInfo' and count(parameter)=0]"
			[Register ("getMapInfo", "()Lorg/json/JSONObject;", "GetGetMapInfoHandler:Com.Tomtom.Navapp.IMapInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")] get;
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='MapInfo.Listener']"
	[Register ("com/tomtom/navapp/MapInfo$Listener", "", "Com.Tomtom.Navapp.IMapInfoListenerInvoker")]
	public interface IMapInfoListener : ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='MapInfo.Listener']/method[@name='onMapInfo' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.MapInfo']]"
		[Register ("onMapInfo", "(Lcom/tomtom/navapp/MapInfo;)V", "GetOnMapInfo_Lcom_tomtom_navapp_MapInfo_Handler:Com.Tomtom.Navapp.IMapInfoListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		unsafe void OnMapInfo (IMapInfo p0);

	}
}

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='NDSMapUpdateNetworkType.Listener']"
	[Register ("com/tomtom/navapp/NDSMapUpdateNetworkType$Listener", "", "Com.Tomtom.Navapp.INDSMapUpdateNetworkTypeListenerInvoker")]
	public interface INDSMapUpdateNetworkTypeListener : ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='NDSMapUpdateNetworkType.Listener']/method[@name='onNetworkType' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.NDSMapUpdateNetworkType']]"
		[Register ("onNetworkType", "(Lcom/tomtom/navapp/NDSMapUpdateNetworkType;)V", "GetOnNetworkType_Lcom_tomtom_navapp_NDSMapUpdateNetworkType_Handler:Com.Tomtom.Navapp.INDSMapUpdateNetworkTypeListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		unsafe void OnNetworkType (INDSMapUpdateNetworkType p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='NDSMapUpdateNetworkType.Listener']/method[@name='onNetworkTypeError' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.NDSMapUpdateNetworkType.NetworkTypeError']]"
		[Register ("onNetworkTypeError", "(Lcom/tomtom/navapp/NDSMapUpdateNetworkType$NetworkTypeError;)V", "GetOnNetworkTypeError_Lcom_tomtom_navapp_NDSMapUpdateNetworkType_NetworkTypeError_Handler:Com.Tomtom.Navapp.INDSMapUpdateNetworkTypeListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		unsafe void OnNetworkTypeError (NDSMapUpdateNetworkTypeNetworkTypeError p0);

	}
}
