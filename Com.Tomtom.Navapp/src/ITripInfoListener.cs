using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>
    /// Listener interface which enables the reception of advanced info for waypoints on an established route.
    /// </summary>
    [Register("com/tomtom/navapp/Trip$InfoListener", "", "Com.Tomtom.Navapp.ITripInfoListenerInvoker")]
    public interface ITripInfoListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Notify listener of occurred error.</summary>
        /// <param name="requestError">error description</param>
        [Register("onError", "(Lcom/tomtom/navapp/Trip$RequestError;)V", "GetOnError_Lcom_tomtom_navapp_Trip_RequestError_Handler:Com.Tomtom.Navapp.ITripInfoListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnError(TripRequestError requestError);

        /// <summary>Notify listener about available waypoint infos.</summary>
        /// <param name="trip">resulting trip</param>
        /// <param name="info">list of waypoint infos</param>
        [Register("onInfo", "(Lcom/tomtom/navapp/Trip;Ljava/util/List;)V", "GetOnInfo_Lcom_tomtom_navapp_Trip_Ljava_util_List_Handler:Com.Tomtom.Navapp.ITripInfoListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnInfo(ITrip trip, IList<IRouteableInfo> info);
    }
}
