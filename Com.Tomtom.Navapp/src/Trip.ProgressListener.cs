using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.ProgressListener']"
	[Register ("com/tomtom/navapp/Trip$ProgressListener", "", "Com.Tomtom.Navapp.ITripProgressListenerInvoker")]
	public partial interface ITripProgressListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.ProgressListener']/method[@name='onTripArrival' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.Trip']]"
		[Register ("onTripArrival", "(Lcom/tomtom/navapp/Trip;)V", "GetOnTripArrival_Lcom_tomtom_navapp_Trip_Handler:Com.Tomtom.Navapp.ITripProgressListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripArrival (global::Com.Tomtom.Navapp.ITrip p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Trip.ProgressListener']/method[@name='onTripProgress' and count(parameter)=3 and parameter[1][@type='com.tomtom.navapp.Trip'] and parameter[2][@type='long'] and parameter[3][@type='int']]"
		[Register ("onTripProgress", "(Lcom/tomtom/navapp/Trip;JI)V", "GetOnTripProgress_Lcom_tomtom_navapp_Trip_JIHandler:Com.Tomtom.Navapp.ITripProgressListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripProgress (global::Com.Tomtom.Navapp.ITrip p0, long p1, int p2);

	}
}
