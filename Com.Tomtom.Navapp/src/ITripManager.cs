/*
 * Binds the Java trip manager, through which managed code plans, cancels and inspects trips and
 * subscribes to trip updates. No method returns a value; each takes a listener type as its last
 * parameter, so results have to come back through callbacks such as
 * ITripPlanListener.OnTripPlanResult. The trip, routeable and listener types here are the
 * Com.Tomtom.Navapp ones, not the Compatibility.Apilevel1 types that share their short names. Four
 * kinds of listener have register and unregister pairs.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;



namespace Com.Tomtom.Navapp {

	[global::Android.Runtime.Register ("com/tomtom/navapp/TripManager", "", "Com.Tomtom.Navapp.ITripManagerInvoker")]
	public partial interface ITripManager : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {

		/// <summary>
		/// cancelTrip takes a Trip$PlanListener, so any outcome reaches OnTripPlanResult(ITrip,
		/// TripPlanResult), the same callback that the PlanTrip overloads use.
		/// </summary>
		[global::Android.Runtime.Register ("cancelTrip", "(Lcom/tomtom/navapp/Trip;Lcom/tomtom/navapp/Trip$PlanListener;)V", "GetCancelTrip_Lcom_tomtom_navapp_Trip_Lcom_tomtom_navapp_Trip_PlanListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void CancelTrip (global::Com.Tomtom.Navapp.ITrip p0, global::Com.Tomtom.Navapp.ITripPlanListener p1);

		/// <summary>
		/// Takes only the listener; the $ in Trip$AlternativeSpeedLimitListener marks a nested Java
		/// type, which is flattened here to ITripAlternativeSpeedLimitListener.
		/// </summary>
		[global::Android.Runtime.Register ("clearAlternativeSpeedLimit", "(Lcom/tomtom/navapp/Trip$AlternativeSpeedLimitListener;)V", "GetClearAlternativeSpeedLimit_Lcom_tomtom_navapp_Trip_AlternativeSpeedLimitListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void ClearAlternativeSpeedLimit (global::Com.Tomtom.Navapp.ITripAlternativeSpeedLimitListener p0);

		/// <summary>
		/// Uses the same ITripListener type as RegisterTripListener, so one listener object can be
		/// passed to both calls.
		/// </summary>
		[global::Android.Runtime.Register ("getActiveTrip", "(Lcom/tomtom/navapp/Trip$Listener;)V", "GetGetActiveTrip_Lcom_tomtom_navapp_Trip_Listener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetActiveTrip (global::Com.Tomtom.Navapp.ITripListener p0);

		/// <summary>
		/// Asks for a trip's destination; the reply comes through IRouteableListener rather than as
		/// a return value, because every method here is void.
		/// </summary>
		[global::Android.Runtime.Register ("getDestination", "(Lcom/tomtom/navapp/Trip;Lcom/tomtom/navapp/Routeable$Listener;)V", "GetGetDestination_Lcom_tomtom_navapp_Trip_Lcom_tomtom_navapp_Routeable_Listener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetDestination (global::Com.Tomtom.Navapp.ITrip p0, global::Com.Tomtom.Navapp.IRouteableListener p1);

		/// <summary>
		/// Needs both the trip and one of its waypoints as an IRouteable, and the ETA goes to a
		/// Trip$EtaListener.
		/// </summary>
		[global::Android.Runtime.Register ("getWaypointEta", "(Lcom/tomtom/navapp/Trip;Lcom/tomtom/navapp/Routeable;Lcom/tomtom/navapp/Trip$EtaListener;)V", "GetGetWaypointEta_Lcom_tomtom_navapp_Trip_Lcom_tomtom_navapp_Routeable_Lcom_tomtom_navapp_Trip_EtaListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetWaypointEta (global::Com.Tomtom.Navapp.ITrip p0, global::Com.Tomtom.Navapp.IRouteable p1, global::Com.Tomtom.Navapp.ITripEtaListener p2);

		/// <summary>
		/// Results reach ITripWaypointsListListener, which has OnWaypointsResult(ITrip,
		/// IList&lt;IRouteable&gt;) for success and OnError(TripRequestError) for failure.
		/// </summary>
		[global::Android.Runtime.Register ("getWaypoints", "(Lcom/tomtom/navapp/Trip;Lcom/tomtom/navapp/Trip$WaypointsListListener;)V", "GetGetWaypoints_Lcom_tomtom_navapp_Trip_Lcom_tomtom_navapp_Trip_WaypointsListListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void GetWaypoints (global::Com.Tomtom.Navapp.ITrip p0, global::Com.Tomtom.Navapp.ITripWaypointsListListener p1);

		/// <summary>
		/// This is the simplest planTrip overload, taking a destination and a listener; four Java
		/// overloads share the name planTrip and differ only in their JNI descriptors.
		/// </summary>
		[global::Android.Runtime.Register ("planTrip", "(Lcom/tomtom/navapp/Routeable;Lcom/tomtom/navapp/Trip$PlanListener;)V", "GetPlanTrip_Lcom_tomtom_navapp_Routeable_Lcom_tomtom_navapp_Trip_PlanListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void PlanTrip (global::Com.Tomtom.Navapp.IRouteable p0, global::Com.Tomtom.Navapp.ITripPlanListener p1);

		/// <summary>
		/// Adds a list of IRouteable; the descriptor shows a raw Ljava/util/List; because Java
		/// generics are erased, so only the C# signature constrains the element type.
		/// </summary>
		[global::Android.Runtime.Register ("planTrip", "(Lcom/tomtom/navapp/Routeable;Ljava/util/List;Lcom/tomtom/navapp/Trip$PlanListener;)V", "GetPlanTrip_Lcom_tomtom_navapp_Routeable_Ljava_util_List_Lcom_tomtom_navapp_Trip_PlanListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void PlanTrip (global::Com.Tomtom.Navapp.IRouteable p0, global::System.Collections.Generic.IList<global::Com.Tomtom.Navapp.IRouteable> p1, global::Com.Tomtom.Navapp.ITripPlanListener p2);

		/// <summary>
		/// The descriptor fixes the argument order as Routeable, List, JSONObject, then
		/// PlanListener, and the parameters p0 to p3 follow it.
		/// </summary>
		[global::Android.Runtime.Register ("planTrip", "(Lcom/tomtom/navapp/Routeable;Ljava/util/List;Lorg/json/JSONObject;Lcom/tomtom/navapp/Trip$PlanListener;)V", "GetPlanTrip_Lcom_tomtom_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_tomtom_navapp_Trip_PlanListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void PlanTrip (global::Com.Tomtom.Navapp.IRouteable p0, global::System.Collections.Generic.IList<global::Com.Tomtom.Navapp.IRouteable> p1, global::Org.Json.JSONObject p2, global::Com.Tomtom.Navapp.ITripPlanListener p3);

		/// <summary>
		/// Plans from an ITrack instead of a Routeable, again with a JSONObject, and shares the
		/// PlanListener callback with the other overloads.
		/// </summary>
		[global::Android.Runtime.Register ("planTrip", "(Lcom/tomtom/navapp/Track;Lorg/json/JSONObject;Lcom/tomtom/navapp/Trip$PlanListener;)V", "GetPlanTrip_Lcom_tomtom_navapp_Track_Lorg_json_JSONObject_Lcom_tomtom_navapp_Trip_PlanListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void PlanTrip (global::Com.Tomtom.Navapp.ITrack p0, global::Org.Json.JSONObject p1, global::Com.Tomtom.Navapp.ITripPlanListener p2);

		/// <summary>
		/// Starts a trip-listener subscription; pass the same listener to UnregisterTripListener to
		/// end it.
		/// </summary>
		[global::Android.Runtime.Register ("registerTripListener", "(Lcom/tomtom/navapp/Trip$Listener;)V", "GetRegisterTripListener_Lcom_tomtom_navapp_Trip_Listener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void RegisterTripListener (global::Com.Tomtom.Navapp.ITripListener p0);

		/// <summary>
		/// Registers an ITripProgressListener, whose callbacks are OnTripProgress(ITrip, long, int)
		/// and OnTripArrival(ITrip); UnregisterTripProgressListener undoes it.
		/// </summary>
		[global::Android.Runtime.Register ("registerTripProgressListener", "(Lcom/tomtom/navapp/Trip$ProgressListener;)V", "GetRegisterTripProgressListener_Lcom_tomtom_navapp_Trip_ProgressListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void RegisterTripProgressListener (global::Com.Tomtom.Navapp.ITripProgressListener p0);

		/// <summary>
		/// The arrival listener is a Trip$InfoListener, the same type
		/// RegisterWaypointsEtaChangeListener takes, so one object can be passed to both.
		/// </summary>
		[global::Android.Runtime.Register ("registerWaypointsArrivalListener", "(Lcom/tomtom/navapp/Trip$InfoListener;)V", "GetRegisterWaypointsArrivalListener_Lcom_tomtom_navapp_Trip_InfoListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void RegisterWaypointsArrivalListener (global::Com.Tomtom.Navapp.ITripInfoListener p0);

		/// <summary>
		/// This is the only register call that also takes a trip, while its unregister counterpart
		/// takes just the listener, so keep the listener object to undo it.
		/// </summary>
		[global::Android.Runtime.Register ("registerWaypointsEtaChangeListener", "(Lcom/tomtom/navapp/Trip;Lcom/tomtom/navapp/Trip$InfoListener;)V", "GetRegisterWaypointsEtaChangeListener_Lcom_tomtom_navapp_Trip_Lcom_tomtom_navapp_Trip_InfoListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void RegisterWaypointsEtaChangeListener (global::Com.Tomtom.Navapp.ITrip p0, global::Com.Tomtom.Navapp.ITripInfoListener p1);

		/// <summary>
		/// Removes one IRouteable from a trip; ITripWaypointRemovedListener answers with
		/// OnWaypointRemoved(IRouteable) or OnError(TripRequestError).
		/// </summary>
		[global::Android.Runtime.Register ("removeWaypoint", "(Lcom/tomtom/navapp/Trip;Lcom/tomtom/navapp/Routeable;Lcom/tomtom/navapp/Trip$WaypointRemovedListener;)V", "GetRemoveWaypoint_Lcom_tomtom_navapp_Trip_Lcom_tomtom_navapp_Routeable_Lcom_tomtom_navapp_Trip_WaypointRemovedListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void RemoveWaypoint (global::Com.Tomtom.Navapp.ITrip p0, global::Com.Tomtom.Navapp.IRouteable p1, global::Com.Tomtom.Navapp.ITripWaypointRemovedListener p2);

		/// <summary>
		/// The descriptor maps p0 to a Java int and p1 to a Java String; shape and luminance are
		/// bound as classes rather than interfaces, and results go to the listener type that
		/// ClearAlternativeSpeedLimit also takes.
		/// </summary>
		[global::Android.Runtime.Register ("setAlternativeSpeedLimit", "(ILjava/lang/String;Lcom/tomtom/navapp/Trip$SpeedShieldShape;Lcom/tomtom/navapp/Trip$SpeedShieldLuminance;Lcom/tomtom/navapp/Trip$AlternativeSpeedLimitListener;)V", "GetSetAlternativeSpeedLimit_ILjava_lang_String_Lcom_tomtom_navapp_Trip_SpeedShieldShape_Lcom_tomtom_navapp_Trip_SpeedShieldLuminance_Lcom_tomtom_navapp_Trip_AlternativeSpeedLimitListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void SetAlternativeSpeedLimit (int p0, string p1, global::Com.Tomtom.Navapp.TripSpeedShieldShape p2, global::Com.Tomtom.Navapp.TripSpeedShieldLuminance p3, global::Com.Tomtom.Navapp.ITripAlternativeSpeedLimitListener p4);

		/// <summary>
		/// Ends the subscription started by RegisterTripListener and takes the listener only.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterTripListener", "(Lcom/tomtom/navapp/Trip$Listener;)V", "GetUnregisterTripListener_Lcom_tomtom_navapp_Trip_Listener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void UnregisterTripListener (global::Com.Tomtom.Navapp.ITripListener p0);

		/// <summary>
		/// Counterpart of RegisterTripProgressListener, taking the same ITripProgressListener type.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterTripProgressListener", "(Lcom/tomtom/navapp/Trip$ProgressListener;)V", "GetUnregisterTripProgressListener_Lcom_tomtom_navapp_Trip_ProgressListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void UnregisterTripProgressListener (global::Com.Tomtom.Navapp.ITripProgressListener p0);

		/// <summary>
		/// Counterpart of RegisterWaypointsArrivalListener; its ITripInfoListener type is also used
		/// for ETA-change registration.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterWaypointsArrivalListener", "(Lcom/tomtom/navapp/Trip$InfoListener;)V", "GetUnregisterWaypointsArrivalListener_Lcom_tomtom_navapp_Trip_InfoListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void UnregisterWaypointsArrivalListener (global::Com.Tomtom.Navapp.ITripInfoListener p0);

		/// <summary>
		/// Unlike its register call, this takes no trip parameter, so the trip given at
		/// registration is not passed here.
		/// </summary>
		[global::Android.Runtime.Register ("unregisterWaypointsEtaChangeListener", "(Lcom/tomtom/navapp/Trip$InfoListener;)V", "GetUnregisterWaypointsEtaChangeListener_Lcom_tomtom_navapp_Trip_InfoListener_Handler:Com.Tomtom.Navapp.ITripManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void UnregisterWaypointsEtaChangeListener (global::Com.Tomtom.Navapp.ITripInfoListener p0);

	}
}
