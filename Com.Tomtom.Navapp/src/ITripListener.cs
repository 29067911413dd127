using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;

namespace Com.Tomtom.Navapp
{
    /// <summary>Listener interface which enables the reception of global trip change events.</summary>
    [Register("com/tomtom/navapp/Trip$Listener", "", "Com.Tomtom.Navapp.ITripListenerInvoker")]
    public interface ITripListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Notify the listener about trip activation.</summary>
        /// <param name="trip">newly active trip</param>
        [Register("onTripActive", "(Lcom/tomtom/navapp/Trip;)V", "GetOnTripActive_Lcom_tomtom_navapp_Trip_Handler:Com.Tomtom.Navapp.ITripListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnTripActive(ITrip trip);
    }
}
