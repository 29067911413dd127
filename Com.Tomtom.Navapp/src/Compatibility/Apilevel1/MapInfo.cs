/*
 * Binds a Java interface that exposes map information only as one org.json JSONObject, so callers
 * must read its keys themselves because no typed fields are declared.
 */
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='MapInfo']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/MapInfo", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.IMapInfoInvoker")]
	public partial interface IMapInfo : global::Com.Tomtom.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='MapInfo']/method[@name='getMapInfo' and count(parameter)=0]"
		global::Org.Json.JSONObject MapInfo {
			// Java getMapInfo takes no arguments and returns a JSONObject, per its descriptor; the
			// connector string names the invoker handler behind this getter.
			[Register ("getMapInfo", "()Lorg/json/JSONObject;", "GetGetMapInfoHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.IMapInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

	}
}
