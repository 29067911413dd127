using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Java.Lang;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>Wrapper around com.tomtom.navapp.NavAppClient which enables programmatic use of the Navigation Client application.</summary>
    [Register("com/tomtom/navapp/NavAppClient", "", "Com.Tomtom.Navapp.INavAppClientInvoker")]
    public interface INavAppClient : IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Access to debug functions like simulations of positions.</summary>
        /// <returns>Debug wrapper instance</returns>
        IDebug Debug
        {
            // The Register attribute binds this getter to the Java method getDebug with no
            // arguments; the third argument names the invoker handler and the assembly that holds
            // it, so renaming the invoker type or the assembly breaks the binding at runtime.
            [Register("getDebug", "()Lcom/tomtom/navapp/Debug;", "GetGetDebugHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to geocoder functions like address lookup or address validation.</summary>
        /// <returns>Geocoder wrapper instance</returns>
        IGeoCoder GeoCoder
        {
            // The JNI signature "()Lcom/tomtom/navapp/GeoCoder;" must match the Java return type
            // exactly, or the method lookup fails when the getter is first called.
            [Register("getGeoCoder", "()Lcom/tomtom/navapp/GeoCoder;", "GetGetGeoCoderHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to functions that query the native location manager.</summary>
        /// <returns>Location manager wrapper instance</returns>
        ILocationManager LocationManager
        {
            // The Java name and signature here identify getLocationManager; the C# property name
            // can change freely, but these strings cannot.
            [Register("getLocationManager", "()Lcom/tomtom/navapp/LocationManager;", "GetGetLocationManagerHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to trip event related functions.</summary>
        /// <returns>TripEventManager wrapper instance</returns>
        ITripEventManager TripEventManager
        {
            // Trip events are reached only through this manager, so adding, changing and removing
            // events all depend on this binding resolving.
            [Register("getTripEventManager", "()Lcom/tomtom/navapp/TripEventManager;", "GetGetTripEventManagerHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to trip related functions.</summary>
        /// <returns>Trip manager wrapper instance</returns>
        ITripManager TripManager
        {
            // The handler name follows the pattern Get plus the Java-derived method name plus
            // Handler, and must exist on INavAppClientInvoker in the named assembly.
            [Register("getTripManager", "()Lcom/tomtom/navapp/TripManager;", "GetGetTripManagerHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to utility functions.</summary>
        /// <returns>Utility wrapper instance</returns>
        IUtils Utils
        {
            // The same binding rule applies: the Java name, the descriptor and the handler string
            // must stay in step with one another.
            [Register("getUtils", "()Lcom/tomtom/navapp/Utils;", "GetGetUtilsHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Closes the connection to the Navigation Client service. No further API functions can be used.</summary>
        [Register("close", "()V", "GetCloseHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        void Close();

        /// <summary>Creates a helper in order to configure which network types can be used for updates.</summary>
        /// <returns>NDSMapUpdateNetworkType instance</returns>
        [Register("makeNetworkType", "()Lcom/tomtom/navapp/NDSMapUpdateNetworkType;", "GetMakeNetworkTypeHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        INDSMapUpdateNetworkType MakeNetworkType();

        /// <summary>
        /// Creates a routable element with given coordinates which is used for trip planning and for waypoint searches.
        /// </summary>
        /// <param name="latitude">latitude of the routable position</param>
        /// <param name="longitude">longitude of the routable position</param>
        /// <returns>Routable element wrapper instance</returns>
        [Register("makeRouteable", "(DD)Lcom/tomtom/navapp/Routeable;", "GetMakeRouteable_DDHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        IRouteable MakeRouteable(double latitude, double longitude);

        /// <summary>Creates a track for deferred tracking functions via frost.</summary>
        /// <returns>Track instance</returns>
        [Register("makeTrack", "()Lcom/tomtom/navapp/Track;", "GetMakeTrackHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        ITrack MakeTrack();

        /// <summary>Creates a VehicleProfile instance with default parameters.</summary>
        /// <returns>VehicleProfile instance initialized with default parameters</returns>
        [Register("makeVehicleProfile", "()Lcom/tomtom/navapp/VehicleProfile;", "GetMakeVehicleProfileHandler:Com.Tomtom.Navapp.INavAppClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
        IVehicleProfile MakeVehicleProfile();
    }

    /// <summary>Represents an error that is reported by the Navigation Client.</summary>
    [Register("com/tomtom/navapp/NavAppError", "", "Com.Tomtom.Navapp.INavAppErrorInvoker")]
    public interface INavAppError : IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>A message describing the error.</summary>
        /// <returns>The error message, which is never null.</returns>
        string ErrorMessage
        {
            // Callers may rely on this string never being null, unlike StackTraceString below.
            [Register("getErrorMessage", "()Ljava/lang/String;", "GetGetErrorMessageHandler:Com.Tomtom.Navapp.INavAppErrorInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>If the error was caused by an exception, this method returns its stack trace as a String.</summary>
        /// <returns>The stack trace that caused the error, or null if the error was not caused by an exception.</returns>
        string StackTraceString
        {
            // This returns null when the error did not come from an exception, so callers must
            // check before using it.
            [Register("getStackTraceString", "()Ljava/lang/String;", "GetGetStackTraceStringHandler:Com.Tomtom.Navapp.INavAppErrorInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }
    }
}
