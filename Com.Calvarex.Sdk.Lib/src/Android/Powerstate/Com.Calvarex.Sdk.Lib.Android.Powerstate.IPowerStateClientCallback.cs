/*
 * Declares the managed face of a Java callback interface for power-state client events. Calls from
 * Java reach managed implementations through the Invoker type named in each Register attribute,
 * and arrive at these six methods. Error and state-change notifications carry Java interface
 * objects. Connection, suspend and wakeup notifications carry no arguments.
 */
namespace Com.Calvarex.Sdk.Lib.Android.Powerstate {

	/// <summary>Java interface wrapper for com/calvarex/sdk/lib/android/powerstate/IPowerStateClientCallback.</summary>
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/powerstate/IPowerStateClientCallback", "", "Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallbackInvoker")]
	public interface IPowerStateClientCallback : global::Android.Runtime.IJavaObject
	{

		/// <summary>
		/// The JNI signature (L...;)V means one object argument and a void return. The third string
		/// names the static handler getter and the assembly where the runtime looks it up.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(Lcom/calvarex/sdk/lib/powerstate/IPowerStateError;)V", "GetOnError_Lcom_calvarex_sdk_lib_powerstate_IPowerStateError_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnError (global::Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateError p0);

		[global::Android.Runtime.Register ("onPowerStateChanged", "(Lcom/calvarex/sdk/lib/powerstate/IPowerStateEvent;)V", "GetOnPowerStateChanged_Lcom_calvarex_sdk_lib_powerstate_IPowerStateEvent_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnPowerStateChanged (global::Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEvent p0);

		/// <summary>
		/// Signature ()V marks a no-argument void callback, so its native handler needs only the
		/// JNI environment and receiver handles.
		/// </summary>
		[global::Android.Runtime.Register ("onPowerStateClientConnected", "()V", "GetOnPowerStateClientConnectedHandler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnPowerStateClientConnected ();

		[global::Android.Runtime.Register ("onPowerStateClientDisconnected", "()V", "GetOnPowerStateClientDisconnectedHandler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnPowerStateClientDisconnected ();

		[global::Android.Runtime.Register ("onSuspend", "()V", "GetOnSuspendHandler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnSuspend ();

		[global::Android.Runtime.Register ("onWakeup", "()V", "GetOnWakeupHandler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateClientCallbackInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnWakeup ();

	}
}
