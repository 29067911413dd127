using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>Wrapper around com.tomtom.navapp.Routeable which represents a route planning element.</summary>
    [Register("com/tomtom/navapp/Routeable", "", "Com.Tomtom.Navapp.IRouteableInvoker")]
    public interface IRouteable : IData, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Access to the associated address.</summary>
        /// <returns>Receiver of the associated address</returns>
        IAddress Address
        {
            // "()Lcom/tomtom/navapp/Address;" takes no arguments and returns a Java Address
            // object, which is surfaced here as IAddress.
            [Register("getAddress", "()Lcom/tomtom/navapp/Address;", "GetGetAddressHandler:Com.Tomtom.Navapp.IRouteableInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to the associated latitude coordinate.</summary>
        /// <returns>Latitude coordinate</returns>
        double Latitude
        {
            // The descriptor "()D" means a Java double with no arguments; changing the C# type
            // from double would break marshalling.
            [Register("getLatitude", "()D", "GetGetLatitudeHandler:Com.Tomtom.Navapp.IRouteableInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to the associated longitude coordinate.</summary>
        /// <returns>Longitude coordinate</returns>
        double Longitude
        {
            // Longitude is read as a double, the same way as Latitude, and pairs with the
            // longitude argument of MakeRouteable.
            [Register("getLongitude", "()D", "GetGetLongitudeHandler:Com.Tomtom.Navapp.IRouteableInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }
    }
}
