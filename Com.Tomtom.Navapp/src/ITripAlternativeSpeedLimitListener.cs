using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;

namespace Com.Tomtom.Navapp
{
    /// <summary>Listener interface which enables the reception of the alternative speed limit</summary>
    [Register("com/tomtom/navapp/Trip$AlternativeSpeedLimitListener", "", "Com.Tomtom.Navapp.ITripAlternativeSpeedLimitListenerInvoker")]
    public interface ITripAlternativeSpeedLimitListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Notify the listener of the alternative speed limit</summary>
        /// <param name="result">resulting alternative speed limit</param>
        [Register("onTripSpeedLimitResult", "(Lcom/tomtom/navapp/Trip$SpeedLimitResult;)V", "GetOnTripSpeedLimitResult_Lcom_tomtom_navapp_Trip_SpeedLimitResult_Handler:Com.Tomtom.Navapp.ITripAlternativeSpeedLimitListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnTripSpeedLimitResult(TripSpeedLimitResult result);
    }
}
