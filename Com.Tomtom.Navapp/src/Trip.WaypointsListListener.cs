using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.WaypointsListListener']"
	[Register ("com/tomtom/navapp/Trip$WaypointsListListener", "", "Com.Tomtom.Navapp.ITripWaypointsListListenerInvoker")]
	public partial interface ITripWaypointsListListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.WaypointsListListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Trip.RequestError']]"
		[Register ("onError", "(Lcom/tomtom/navapp/Trip$RequestError;)V", "GetOnError_Lcom_tomtom_navapp_Trip_RequestError_Handler:Com.Tomtom.Navapp.ITripWaypointsListListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnError (global::Com.Tomtom.Navapp.TripRequestError p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.WaypointsListListener']/method[@name='onWaypointsResult' and count(parameter)=2 and parameter[1][@type='com.tomtom.navapp.Trip'] and parameter[2][@type='java.util.List&lt;com.tomtom.navapp.Routeable&gt;']]"
		[Register ("onWaypointsResult", "(Lcom/tomtom/navapp/Trip;Ljava/util/List;)V", "GetOnWaypointsResult_Lcom_tomtom_navapp_Trip_Ljava_util_List_Handler:Com.Tomtom.Navapp.ITripWaypointsListListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnWaypointsResult (global::Com.Tomtom.Navapp.ITrip p0, global::System.Collections.Generic.IList<global::Com.Tomtom.Navapp.IRouteable> p1);

	}
}
