using Android.Runtime;

namespace Com.Calvarex.Sdk.Lib.Android.Powerstate
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']"
	[Register ("com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendService", "", "Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendServiceInvoker")]
	public interface IPowerStateFrontendService : global::Android.OS.IInterface
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']/method[@name='registerPowerStateEventListener' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.powerstate.IPowerStateFrontendListener']]"
		[Register ("registerPowerStateEventListener", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetRegisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void RegisterPowerStateEventListener (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']/method[@name='registerRTCWakeupAction' and count(parameter)=2 and parameter[1][@type='com.calvarex.sdk.lib.android.powerstate.IPowerStateFrontendListener'] and parameter[2][@type='android.app.PendingIntent']]"
		[Register ("registerRTCWakeupAction", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V", "GetRegisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void RegisterRTCWakeupAction (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0, global::Android.App.PendingIntent p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']/method[@name='registerSuspendVeto' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.powerstate.IPowerStateFrontendListener']]"
		[Register ("registerSuspendVeto", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetRegisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void RegisterSuspendVeto (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']/method[@name='unregisterAll' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.powerstate.IPowerStateFrontendListener']]"
		[Register ("unregisterAll", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterAll_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void UnregisterAll (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']/method[@name='unregisterPowerStateEventListener' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.powerstate.IPowerStateFrontendListener']]"
		[Register ("unregisterPowerStateEventListener", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterPowerStateEventListener_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void UnregisterPowerStateEventListener (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']/method[@name='unregisterRTCWakeupAction' and count(parameter)=2 and parameter[1][@type='com.calvarex.sdk.lib.android.powerstate.IPowerStateFrontendListener'] and parameter[2][@type='android.app.PendingIntent']]"
		[Register ("unregisterRTCWakeupAction", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;Landroid/app/PendingIntent;)V", "GetUnregisterRTCWakeupAction_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Landroid_app_PendingIntent_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void UnregisterRTCWakeupAction (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0, global::Android.App.PendingIntent p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.android.powerstate']/interface[@name='IPowerStateFrontendService']/method[@name='unregisterSuspendVeto' and count(parameter)=1 and parameter[1][@type='com.calvarex.sdk.lib.android.powerstate.IPowerStateFrontendListener']]"
		[Register ("unregisterSuspendVeto", "(Lcom/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener;)V", "GetUnregisterSuspendVeto_Lcom_calvarex_sdk_lib_android_powerstate_IPowerStateFrontendListener_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendServiceInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void UnregisterSuspendVeto (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListener p0);

	}
}
