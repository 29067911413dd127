using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.AlternativeSpeedLimitListener']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/Trip$AlternativeSpeedLimitListener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripAlternativeSpeedLimitListenerInvoker")]
	public partial interface ITripAlternativeSpeedLimitListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.AlternativeSpeedLimitListener']/method[@name='onTripSpeedLimitResult' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.Trip.SpeedLimitResult']]"
		[Register ("onTripSpeedLimitResult", "(Lcom/tomtom/navapp/compatibility/apilevel1/Trip$SpeedLimitResult;)V", "GetOnTripSpeedLimitResult_Lcom_tomtom_navapp_compatibility_apilevel1_Trip_SpeedLimitResult_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripAlternativeSpeedLimitListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripSpeedLimitResult (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.TripSpeedLimitResult p0);

	}
}
