using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;

namespace Com.Tomtom.Navapp
{
    /// <summary>Listener interface which enables the reception of trip events after a query.</summary>
    [Register("com/tomtom/navapp/TripEvent$ListListener", "", "Com.Tomtom.Navapp.ITripEventListListenerInvoker")]
    public interface ITripEventListListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Notify the listener of the list of all trip events.</summary>
        /// <param name="tripEvents">trip events</param>
        [Register("onTripEvent", "(Ljava/util/List;)V", "GetOnTripEvent_Ljava_util_List_Handler:Com.Tomtom.Navapp.ITripEventListListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnTripEvent(IList<ITripEvent> tripEvents);
    }
}
