using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='VehicleProfileModificationRestrictedListener']"
	[Register ("com/tomtom/navapp/VehicleProfileModificationRestrictedListener", "", "Com.Tomtom.Navapp.IVehicleProfileModificationRestrictedListenerInvoker")]
	public partial interface IVehicleProfileModificationRestrictedListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='VehicleProfileModificationRestrictedListener']/method[@name='onVehicleProfileModificationRestricted' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("onVehicleProfileModificationRestricted", "(Z)V", "GetOnVehicleProfileModificationRestricted_ZHandler:Com.Tomtom.Navapp.IVehicleProfileModificationRestrictedListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnVehicleProfileModificationRestricted (bool p0);

	}
}
