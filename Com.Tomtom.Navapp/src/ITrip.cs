using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>Wrapper around com.tomtom.navapp.Trip which represents an active trip.</summary>
    [Register("com/tomtom/navapp/Trip", "", "Com.Tomtom.Navapp.ITripInvoker")]
    public interface ITrip : IData, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Access to the associated destination routable.</summary>
        /// <returns>Destination routable instance</returns>
        IRouteable Destination
        {
            // The destination is returned as a routeable, so its Latitude, Longitude and Address
            // come through the IRouteable bindings.
            [Register("getDestination", "()Lcom/tomtom/navapp/Routeable;", "GetGetDestinationHandler:Com.Tomtom.Navapp.ITripInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }
    }
}
