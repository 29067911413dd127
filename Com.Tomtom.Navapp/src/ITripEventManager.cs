using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>Wrapper around com.tomtom.navapp.TripEventManager which enables access to trip event related functions.</summary>
    [Register("com/tomtom/navapp/TripEventManager", "", "Com.Tomtom.Navapp.ITripEventManagerInvoker")]
    public interface ITripEventManager : IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// Adds a trip event to the list of all trip events with given offset, length and arbitrary event information and returns if adding was successful.
        /// </summary>
        /// <param name="offset">lengths in meters</param>
        /// <param name="length">length of section in meters</param>
        /// <param name="attributes">event information</param>
        /// <param name="modifyListener">listener interface to receive the result</param>
        [Register("addEvent", "(IILorg/json/JSONObject;Lcom/tomtom/navapp/TripEvent$ModifyListener;)V", "GetAddEvent_IILorg_json_JSONObject_Lcom_tomtom_navapp_TripEvent_ModifyListener_Handler:Com.Tomtom.Navapp.ITripEventManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void AddEvent(int offset, int length, JSONObject attributes, ITripEventModifyListener modifyListener);

        /// <summary>Request all trip events</summary>
        /// <param name="listener">listener interface to receive the result</param>
        [Register("getAllEvents", "(Lcom/tomtom/navapp/TripEvent$ListListener;)V", "GetGetAllEvents_Lcom_tomtom_navapp_TripEvent_ListListener_Handler:Com.Tomtom.Navapp.ITripEventManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void GetAllEvents(ITripEventListListener listener);

        /// <summary>
        /// Modifies a trip event in the list of all trip events by re-defining the offset, length and arbitrary event information of the event.
        /// </summary>
        /// <param name="tripEvent">event to modify</param>
        /// <param name="offset">new offset to start of event section in meters</param>
        /// <param name="length">new length of section in meters</param>
        /// <param name="attributes">new event information</param>
        /// <param name="modifyListener">listener interface to receive the result</param>
        [Register("modifyEvent", "(Lcom/tomtom/navapp/TripEvent;IILorg/json/JSONObject;Lcom/tomtom/navapp/TripEvent$ModifyListener;)V", "GetModifyEvent_Lcom_tomtom_navapp_TripEvent_IILorg_json_JSONObject_Lcom_tomtom_navapp_TripEvent_ModifyListener_Handler:Com.Tomtom.Navapp.ITripEventManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void ModifyEvent(ITripEvent tripEvent, int offset, int length, JSONObject attributes, ITripEventModifyListener modifyListener);

        /// <summary>Registers a listener which is notified about changes to trip events</summary>
        /// <param name="listener">listener to register</param>
        [Register("registerTripEventListener", "(Lcom/tomtom/navapp/TripEvent$Listener;)V", "GetRegisterTripEventListener_Lcom_tomtom_navapp_TripEvent_Listener_Handler:Com.Tomtom.Navapp.ITripEventManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void RegisterTripEventListener(ITripEventListener listener);

        /// <summary>
        /// Removes all trip events from the list of all trip events and returns if removing was successful.
        /// </summary>
        /// <param name="modifyListener">listener interface to receive the result</param>
        [Register("removeAllEvents", "(Lcom/tomtom/navapp/TripEvent$ModifyListener;)V", "GetRemoveAllEvents_Lcom_tomtom_navapp_TripEvent_ModifyListener_Handler:Com.Tomtom.Navapp.ITripEventManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void RemoveAllEvents(ITripEventModifyListener modifyListener);

        /// <summary>
        /// Removes a trip event from the list of all trip events and returns if removing was successful.
        /// </summary>
        /// <param name="tripEvent">event to remove</param>
        /// <param name="modifyListener">listener interface to receive the result</param>
        [Register("removeEvent", "(Lcom/tomtom/navapp/TripEvent;Lcom/tomtom/navapp/TripEvent$ModifyListener;)V", "GetRemoveEvent_Lcom_tomtom_navapp_TripEvent_Lcom_tomtom_navapp_TripEvent_ModifyListener_Handler:Com.Tomtom.Navapp.ITripEventManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void RemoveEvent(ITripEvent tripEvent, ITripEventModifyListener modifyListener);

        /// <summary>Unregisters a listener which is notified about changes to trip events</summary>
        /// <param name="listener">listener to unregister</param>
        [Register("unregisterTripEventListener", "(Lcom/tomtom/navapp/TripEvent$Listener;)V", "GetUnregisterTripEventListener_Lcom_tomtom_navapp_TripEvent_Listener_Handler:Com.Tomtom.Navapp.ITripEventManagerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void UnregisterTripEventListener(ITripEventListener listener);
    }
}
