/*
 * Declares the managed face of a Java listener interface that, unlike the client callback, derives
 * from Android.OS.IInterface, the binder interface type. It receives parcelable error and event
 * objects. Calls from Java are routed through the Invoker type named in the Register attributes to
 * any managed implementation.
 */
namespace Com.Calvarex.Sdk.Lib.Android.Powerstate {

	/// <summary>Java interface wrapper for com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener.</summary>
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/android/powerstate/IPowerStateFrontendListener", "", "Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListenerInvoker")]
	public interface IPowerStateFrontendListener : global::Android.OS.IInterface
	{

		/// <summary>
		/// Here the argument is the parcelable error class rather than the plain error interface,
		/// so implementing code receives that concrete wrapper type.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(Lcom/calvarex/sdk/lib/android/powerstate/ParcelablePowerStateError;)V", "GetOnError_Lcom_calvarex_sdk_lib_android_powerstate_ParcelablePowerStateError_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListenerInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnError (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.ParcelablePowerStateError p0);

		[global::Android.Runtime.Register ("onPowerStateChanged", "(Lcom/calvarex/sdk/lib/android/powerstate/ParcelablePowerStateEvent;)V", "GetOnPowerStateChanged_Lcom_calvarex_sdk_lib_android_powerstate_ParcelablePowerStateEvent_Handler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListenerInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnPowerStateChanged (global::Com.Calvarex.Sdk.Lib.Android.Powerstate.ParcelablePowerStateEvent p0);

		/// <summary>
		/// Suspend and wakeup take no arguments, matching the ()V signature.
		/// </summary>
		[global::Android.Runtime.Register ("onSuspend", "()V", "GetOnSuspendHandler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListenerInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnSuspend ();

		[global::Android.Runtime.Register ("onWakeup", "()V", "GetOnWakeupHandler:Com.Calvarex.Sdk.Lib.Android.Powerstate.IPowerStateFrontendListenerInvoker, Elnobex.Smartflow.Android.Calvarex")]
		void OnWakeup ();

	}
}
