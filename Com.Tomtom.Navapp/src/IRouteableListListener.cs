using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>
    /// Listener interface which reports a list of routeables resulting from a requested operation.
    /// </summary>
    [Register("com/tomtom/navapp/Routeable$ListListener", "", "Com.Tomtom.Navapp.IRouteableListListenerInvoker")]
    public interface IRouteableListListener : ICallback, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// Called when routeables have been found as a result of the ' Routeable.getNearbyWaypoints' method.
        /// </summary>
        /// <param name="routeables">list of found routeables</param>
        [Register("onRoutable", "(Ljava/util/List;)V", "GetOnRoutable_Ljava_util_List_Handler:Com.Tomtom.Navapp.IRouteableListListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void OnRoutable(IList<IRouteable> routeables);
    }
}
