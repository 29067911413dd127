using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Routeable.Listener']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/Routeable$Listener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteableListenerInvoker")]
	public partial interface IRouteableListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Routeable.Listener']/method[@name='onRoutable' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.Routeable']]"
		[Register ("onRoutable", "(Lcom/tomtom/navapp/compatibility/apilevel1/Routeable;)V", "GetOnRoutable_Lcom_tomtom_navapp_compatibility_apilevel1_Routeable_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteableListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnRoutable (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteable p0);

	}
}
