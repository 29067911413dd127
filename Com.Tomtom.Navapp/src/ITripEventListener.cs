using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;

namespace Com.Tomtom.Navapp
{
    /// <summary>Listener interface which enables the reception of changes to trip events.</summary>
    [Register("com/tomtom/navapp/TripEvent$Listener", "", "Com.Tomtom.Navapp.ITripEventListenerInvoker")]
    public interface ITripEventListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Notify the listener about all events being removed</summary>
        [Register("onAllEventsRemoved", "()V", "GetOnAllEventsRemovedHandler:Com.Tomtom.Navapp.ITripEventListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnAllEventsRemoved();

        /// <summary>Notify the listener about a specific event being removed</summary>
        /// <param name="tripEvent">removed trip event</param>
        [Register("onEventRemoved", "(Lcom/tomtom/navapp/TripEvent;)V", "GetOnEventRemoved_Lcom_tomtom_navapp_TripEvent_Handler:Com.Tomtom.Navapp.ITripEventListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnEventRemoved(ITripEvent tripEvent);
    }
}
