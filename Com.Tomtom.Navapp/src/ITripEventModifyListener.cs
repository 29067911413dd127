using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;

namespace Com.Tomtom.Navapp
{
    /// <summary>Listener interface which enables the reception of errors after trip event modification requests.</summary>
    [Register("com/tomtom/navapp/TripEvent$ModifyListener", "", "Com.Tomtom.Navapp.ITripEventModifyListenerInvoker")]
    public interface ITripEventModifyListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Notify the listener of an event, that all events have been successfully removed</summary>
        [Register("onAllElementsRemoved", "()V", "GetOnAllElementsRemovedHandler:Com.Tomtom.Navapp.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnAllElementsRemoved();

        /// <summary>Notify the listener of an event, that a trip event has been successfully added</summary>
        /// <param name="tripEvent">added trip event</param>
        [Register("onElementAdded", "(Lcom/tomtom/navapp/TripEvent;)V", "GetOnElementAdded_Lcom_tomtom_navapp_TripEvent_Handler:Com.Tomtom.Navapp.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnElementAdded(ITripEvent tripEvent);

        /// <summary>Notify the listener of an event, that a trip event has been successfully modified</summary>
        /// <param name="tripEvent">modified trip event</param>
        [Register("onElementModified", "(Lcom/tomtom/navapp/TripEvent;)V", "GetOnElementModified_Lcom_tomtom_navapp_TripEvent_Handler:Com.Tomtom.Navapp.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnElementModified(ITripEvent tripEvent);

        /// <summary>Notify the listener of an event, that a trip event has been successfully removed</summary>
        /// <param name="tripEvent">removed trip event</param>
        [Register("onElementRemoved", "(Lcom/tomtom/navapp/TripEvent;)V", "GetOnElementRemoved_Lcom_tomtom_navapp_TripEvent_Handler:Com.Tomtom.Navapp.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnElementRemoved(ITripEvent tripEvent);

        /// <summary>Notify the listener that a trip event modification request failed</summary>
        /// <param name="result">error description</param>
        [Register("onModifyError", "(Lcom/tomtom/navapp/TripEvent$ModifyResult;)V", "GetOnModifyError_Lcom_tomtom_navapp_TripEvent_ModifyResult_Handler:Com.Tomtom.Navapp.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnModifyError(TripEventModifyResult result);
    }
}
