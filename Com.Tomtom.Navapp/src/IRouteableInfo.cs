using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>
    /// Wrapper around com.tomtom.navapp.RouteableInfo encapsulating additional info about a routable element.
    /// </summary>
    [Register("com/tomtom/navapp/RouteableInfo", "", "Com.Tomtom.Navapp.IRouteableInfoInvoker")]
    public interface IRouteableInfo : IInfo, IData, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Access to the associated routeable.</summary>
        /// <returns>Associated routeable</returns>
        IRouteable Routeable
        {
            // This links the extra info back to its routeable, so waypoint results from OnInfo can
            // be matched to the coordinates they describe.
            [Register("getRouteable", "()Lcom/tomtom/navapp/Routeable;", "GetGetRouteableHandler:Com.Tomtom.Navapp.IRouteableInfoInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }
    }
}
