using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>
    /// Listener interface to report a routeable resulting from a requested operation.
    /// </summary>
    [Register("com/tomtom/navapp/Routeable$Listener", "", "Com.Tomtom.Navapp.IRouteableListenerInvoker")]
    public interface IRouteableListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// Called when a routeable has been found as a result of the ' Routeable.getCategorySearchWaypoint' method.
        /// </summary>
        /// <param name="routeable">found routeable</param>
        [Register("onRoutable", "(Lcom/tomtom/navapp/Routeable;)V", "GetOnRoutable_Lcom_tomtom_navapp_Routeable_Handler:Com.Tomtom.Navapp.IRouteableListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnRoutable(IRouteable routeable);
    }
}
