using System;
using Android.Runtime;
using Com.Tomtom.Navapp.Internals;
using Java.Interop;
using Org.Json;

namespace Com.Tomtom.Navapp
{
    /// <summary>Wrapper around com.tomtom.navapp.TripEvent encapsulating extra information about important events during an active trip.</summary>
    [Register("com/tomtom/navapp/TripEvent", "", "Com.Tomtom.Navapp.ITripEventInvoker")]
    public interface ITripEvent : IData, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>Access to arbitrary event information.</summary>
        /// <returns>Access to arbitrary event information</returns>
        JSONObject Attributes
        {
            // The attributes are a raw JSONObject carrying whatever information was supplied to
            // AddEvent or ModifyEvent; no schema is imposed here.
            [Register("getAttributes", "()Lorg/json/JSONObject;", "GetGetAttributesHandler:Com.Tomtom.Navapp.ITripEventInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to the length of the event section of the route.</summary>
        /// <returns>Section length in meters</returns>
        int Length
        {
            // The descriptor "()I" is a Java int, in meters. For example, an offset of 500 with a
            // length of 200 covers the route from 500 m to 700 m.
            [Register("getLength", "()I", "GetGetLengthHandler:Com.Tomtom.Navapp.ITripEventInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }

        /// <summary>Access to the offset to the start of the event section of the route.</summary>
        /// <returns>Section offset in meters</returns>
        int Offset
        {
            // The offset is measured in meters to the start of the event section and is set by the
            // offset argument of AddEvent or ModifyEvent.
            [Register("getOffset", "()I", "GetGetOffsetHandler:Com.Tomtom.Navapp.ITripEventInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
            get;
        }
    }
}
