using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>Listener interface which enables the reception of ETA information.</summary>
    [Register("com/tomtom/navapp/Trip$EtaListener", "", "Com.Tomtom.Navapp.ITripEtaListenerInvoker")]
    public interface ITripEtaListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Notify listener of occurred error.</summary>
        /// <param name="requestError">request error</param>
        [Register("onError", "(Lcom/tomtom/navapp/Trip$RequestError;)V", "GetOnError_Lcom_tomtom_navapp_Trip_RequestError_Handler:Com.Tomtom.Navapp.ITripEtaListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnError(TripRequestError requestError);

        /// <summary>Notify listener of available ETA information.</summary>
        /// <param name="trip">trip instance</param>
        /// <param name="routeable">routeable instance</param>
        /// <param name="etaInformation">ETA information</param>
        [Register("onEta", "(Lcom/tomtom/navapp/Trip;Lcom/tomtom/navapp/Routeable;Lorg/json/JSONObject;)V", "GetOnEta_Lcom_tomtom_navapp_Trip_Lcom_tomtom_navapp_Routeable_Lorg_json_JSONObject_Handler:Com.Tomtom.Navapp.ITripEtaListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnEta(ITrip trip, IRouteable routeable, JSONObject etaInformation);
    }
}
