using Android.Runtime;

namespace Com.Calvarex.Sdk.Lib.Android.Vehicle
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']"
	[Register ("com/calvarex/sdk/lib/android/vehicle/IVehicleClientCallback", "", "Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker")]
	public interface IVehicleClientCallback : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']/method[@name='handleVehicleMessage' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.vehicle.IVehicleMessage']]"
		[Register ("handleVehicleMessage", "(Lcom/calvarex/sdk/lib/vehicle/IVehicleMessage;)V", "GetHandleVehicleMessage_Lcom_calvarex_sdk_lib_vehicle_IVehicleMessage_Handler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void HandleVehicleMessage (global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessage vehicleMessage);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.vehicle.IVehicleError']]"
		[Register ("onError", "(Lcom/calvarex/sdk/lib/vehicle/IVehicleError;)V", "GetOnError_Lcom_calvarex_sdk_lib_vehicle_IVehicleError_Handler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnError (global::Com.Calvarex.Sdk.Lib.Vehicle.IVehicleError vehicleError);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']/method[@name='onVehicleClientConnected' and count(parameter)=0]"
		[Register ("onVehicleClientConnected", "()V", "GetOnVehicleClientConnectedHandler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnVehicleClientConnected ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleClientCallback']/method[@name='onVehicleClientDisconnected' and count(parameter)=0]"
		[Register ("onVehicleClientDisconnected", "()V", "GetOnVehicleClientDisconnectedHandler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnVehicleClientDisconnected ();

	}
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleFrontendListener']"
	[Register ("com/calvarex/sdk/lib/android/vehicle/IVehicleFrontendListener", "", "Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendListenerInvoker")]
	public interface IVehicleFrontendListener : global::Android.OS.IInterface
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleFrontendListener']/method[@name='handleVehicleMessage' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.vehicle.ParcelableVehicleMessage']]"
		[Register ("handleVehicleMessage", "(Lcom/calvarex/sdk/lib/android/vehicle/ParcelableVehicleMessage;)V", "GetHandleVehicleMessage_Lcom_calvarex_sdk_lib_android_vehicle_ParcelableVehicleMessage_Handler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendListenerInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void HandleVehicleMessage (global::Com.Calvarex.Sdk.Lib.Android.Vehicle.ParcelableVehicleMessage p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleFrontendListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.vehicle.ParcelableVehicleError']]"
		[Register ("onError", "(Lcom/calvarex/sdk/lib/android/vehicle/ParcelableVehicleError;)V", "GetOnError_Lcom_calvarex_sdk_lib_android_vehicle_ParcelableVehicleError_Handler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendListenerInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnError (global::Com.Calvarex.Sdk.Lib.Android.Vehicle.ParcelableVehicleError p0);

	}
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleFrontendService']"
	[Register ("com/calvarex/sdk/lib/android/vehicle/IVehicleFrontendService", "", "Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendServiceInvoker")]
	public interface IVehicleFrontendService : global::Android.OS.IInterface
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleFrontendService']/method[@name='registerForTopics' and count(parameter)=2 and parameter[1][@type='com.calvarex.sdk.lib.android.vehicle.IVehicleFrontendListener'] and parameter[2][@type='int[]']]"
		[Register ("registerForTopics", "(Lcom/calvarex/sdk/lib/android/vehicle/IVehicleFrontendListener;[I)V", "GetRegisterForTopics_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleFrontendListener_arrayIHandler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void RegisterForTopics (global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendListener p0, int[] p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleFrontendService']/method[@name='registerForTopic' and count(parameter)=2 and parameter[1][@type='com.calvarex.sdk.lib.android.vehicle.IVehicleFrontendListener'] and parameter[2][@type='int']]"
		[Register ("registerForTopic", "(Lcom/calvarex/sdk/lib/android/vehicle/IVehicleFrontendListener;I)V", "GetRegisterForTopic_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleFrontendListener_IHandler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void RegisterForTopic (global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendListener p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleFrontendService']/method[@name='unregisterFromAllTopics' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.vehicle.IVehicleFrontendListener']]"
		[Register ("unregisterFromAllTopics", "(Lcom/calvarex/sdk/lib/android/vehicle/IVehicleFrontendListener;)V", "GetUnregisterFromAllTopics_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleFrontendListener_Handler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void UnregisterFromAllTopics (global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.vehicle']/interface[@name='IVehicleFrontendService']/method[@name='unregisterFromTopic' and count(parameter)=2 and parameter[1][@type='com.calvarex.sdk.lib.android.vehicle.IVehicleFrontendListener'] and parameter[2][@type='int']]"
		[Register ("unregisterFromTopic", "(Lcom/calvarex/sdk/lib/android/vehicle/IVehicleFrontendListener;I)V", "GetUnregisterFromTopic_Lcom_calvarex_sdk_lib_android_vehicle_IVehicleFrontendListener_IHandler:Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void UnregisterFromTopic (global::Com.Calvarex.Sdk.Lib.Android.Vehicle.IVehicleFrontendListener p0, int p1);

	}
}
