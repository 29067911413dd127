using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='VehicleProfile.Listener']"
	[Register ("com/tomtom/navapp/VehicleProfile$Listener", "", "Com.Tomtom.Navapp.IVehicleProfileListenerInvoker")]
	public partial interface IVehicleProfileListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='VehicleProfile.Listener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.VehicleProfile.Error']]"
		[Register ("onError", "(Lcom/tomtom/navapp/VehicleProfile$Error;)V", "GetOnError_Lcom_tomtom_navapp_VehicleProfile_Error_Handler:Com.Tomtom.Navapp.IVehicleProfileListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnError (global::Com.Tomtom.Navapp.VehicleProfileError vehicleProfileError);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='VehicleProfile.Listener']/method[@name='onInfo' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.VehicleProfile']]"
		[Register ("onInfo", "(Lcom/tomtom/navapp/VehicleProfile;)V", "GetOnInfo_Lcom_tomtom_navapp_VehicleProfile_Handler:Com.Tomtom.Navapp.IVehicleProfileListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnInfo (global::Com.Tomtom.Navapp.IVehicleProfile vehicleProfile);

	}
}
