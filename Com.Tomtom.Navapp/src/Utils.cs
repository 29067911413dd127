using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Utils']"
	[Register ("com/tomtom/navapp/Utils", "", "Com.Tomtom.Navapp.IUtilsInvoker")]
	public partial interface IUtils : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Utils']/method[@name='getMapInfo' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.MapInfo.Listener']]"
		[Register ("getMapInfo", "(Lcom/tomtom/navapp/MapInfo$Listener;)V", "GetGetMapInfo_Lcom_tomtom_navapp_MapInfo_Listener_Handler:Com.Tomtom.Navapp.IUtilsInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetMapInfo (global::Com.Tomtom.Navapp.IMapInfoListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Utils']/method[@name='getNDSMapUpdateNetworkTypes' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.NDSMapUpdateNetworkType.Listener']]"
		[Register ("getNDSMapUpdateNetworkTypes", "(Lcom/tomtom/navapp/NDSMapUpdateNetworkType$Listener;)V", "GetGetNDSMapUpdateNetworkTypes_Lcom_tomtom_navapp_NDSMapUpdateNetworkType_Listener_Handler:Com.Tomtom.Navapp.IUtilsInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetNDSMapUpdateNetworkTypes (global::Com.Tomtom.Navapp.INDSMapUpdateNetworkTypeListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Utils']/method[@name='getVehicleProfile' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.VehicleProfile.Listener']]"
		[Register ("getVehicleProfile", "(Lcom/tomtom/navapp/VehicleProfile$Listener;)V", "GetGetVehicleProfile_Lcom_tomtom_navapp_VehicleProfile_Listener_Handler:Com.Tomtom.Navapp.IUtilsInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetVehicleProfile (global::Com.Tomtom.Navapp.IVehicleProfileListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Utils']/method[@name='isVehicleProfileModificationRestricted' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.VehicleProfileModificationRestrictedListener']]"
		[Register ("isVehicleProfileModificationRestricted", "(Lcom/tomtom/navapp/VehicleProfileModificationRestrictedListener;)V", "GetIsVehicleProfileModificationRestricted_Lcom_tomtom_navapp_VehicleProfileModificationRestrictedListener_Handler:Com.Tomtom.Navapp.IUtilsInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void IsVehicleProfileModificationRestricted (global::Com.Tomtom.Navapp.IVehicleProfileModificationRestrictedListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Utils']/method[@name='setNDSMapUpdateNetworkTypes' and count(parameter)=2 and parameter[1][@type='com.tomtom.navapp.NDSMapUpdateNetworkType'] and parameter[2][@type='com.tomtom.navapp.NDSMapUpdateNetworkType.Listener']]"
		[Register ("setNDSMapUpdateNetworkTypes", "(Lcom/tomtom/navapp/NDSMapUpdateNetworkType;Lcom/tomtom/navapp/NDSMapUpdateNetworkType$Listener;)V", "GetSetNDSMapUpdateNetworkTypes_Lcom_tomtom_navapp_NDSMapUpdateNetworkType_Lcom_tomtom_navapp_NDSMapUpdateNetworkType_Listener_Handler:Com.Tomtom.Navapp.IUtilsInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetNDSMapUpdateNetworkTypes (global::Com.Tomtom.Navapp.INDSMapUpdateNetworkType p0, global::Com.Tomtom.Navapp.INDSMapUpdateNetworkTypeListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Utils']/method[@name='setVehicleProfile' and count(parameter)=2 and parameter[1][@type='com.tomtom.navapp.VehicleProfile'] and parameter[2][@type='com.tomtom.navapp.VehicleProfile.Listener']]"
		[Register ("setVehicleProfile", "(Lcom/tomtom/navapp/VehicleProfile;Lcom/tomtom/navapp/VehicleProfile$Listener;)V", "GetSetVehicleProfile_Lcom_tomtom_navapp_VehicleProfile_Lcom_tomtom_navapp_VehicleProfile_Listener_Handler:Com.Tomtom.Navapp.IUtilsInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetVehicleProfile (global::Com.Tomtom.Navapp.IVehicleProfile p0, global::Com.Tomtom.Navapp.IVehicleProfileListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp']/interface[@name='Utils']/method[@name='setVehicleProfileModificationRestricted' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='com.tomtom.navapp.VehicleProfileModificationRestrictedListener']]"
		[Register ("setVehicleProfileModificationRestricted", "(ZLcom/tomtom/navapp/VehicleProfileModificationRestrictedListener;)V", "GetSetVehicleProfileModificationRestricted_ZLcom_tomtom_navapp_VehicleProfileModificationRestrictedListener_Handler:Com.Tomtom.Navapp.IUtilsInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetVehicleProfileModificationRestricted (bool p0, global::Com.Tomtom.Navapp.IVehicleProfileModificationRestrictedListener p1);

	}
}
