using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='MapInfo.Listener']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/MapInfo$Listener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.IMapInfoListenerInvoker")]
	public partial interface IMapInfoListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='MapInfo.Listener']/method[@name='onMapInfo' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.MapInfo']]"
		[Register ("onMapInfo", "(Lcom/tomtom/navapp/compatibility/apilevel1/MapInfo;)V", "GetOnMapInfo_Lcom_tomtom_navapp_compatibility_apilevel1_MapInfo_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.IMapInfoListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnMapInfo (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.IMapInfo p0);

	}
}
