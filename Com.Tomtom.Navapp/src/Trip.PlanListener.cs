using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.PlanListener']"
	[Register ("com/tomtom/navapp/Trip$PlanListener", "", "Com.Tomtom.Navapp.ITripPlanListenerInvoker")]
	public partial interface ITripPlanListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.PlanListener']/method[@name='onTripPlanResult' and count(parameter)=2 and parameter[1][@type='com.tomtom.navapp.Trip'] and parameter[2][@type='com.tomtom.navapp.Trip.PlanResult']]"
		[Register ("onTripPlanResult", "(Lcom/tomtom/navapp/Trip;Lcom/tomtom/navapp/Trip$PlanResult;)V", "GetOnTripPlanResult_Lcom_tomtom_navapp_Trip_Lcom_tomtom_navapp_Trip_PlanResult_Handler:Com.Tomtom.Navapp.ITripPlanListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripPlanResult (global::Com.Tomtom.Navapp.ITrip p0, global::Com.Tomtom.Navapp.TripPlanResult p1);

	}
}
