using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.WaypointRemovedListener']"
	[Register ("com/tomtom/navapp/Trip$WaypointRemovedListener", "", "Com.Tomtom.Navapp.ITripWaypointRemovedListenerInvoker")]
	public partial interface ITripWaypointRemovedListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.WaypointRemovedListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Trip.RequestError']]"
		[Register ("onError", "(Lcom/tomtom/navapp/Trip$RequestError;)V", "GetOnError_Lcom_tomtom_navapp_Trip_RequestError_Handler:Com.Tomtom.Navapp.ITripWaypointRemovedListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnError (global::Com.Tomtom.Navapp.TripRequestError p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.WaypointRemovedListener']/method[@name='onWaypointRemoved' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Routeable']]"
		[Register ("onWaypointRemoved", "(Lcom/tomtom/navapp/Routeable;)V", "GetOnWaypointRemoved_Lcom_tomtom_navapp_Routeable_Handler:Com.Tomtom.Navapp.ITripWaypointRemovedListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnWaypointRemoved (global::Com.Tomtom.Navapp.IRouteable p0);

	}
}
