/*
 * Binds a Java location interface: a point given as two double coordinates, plus an IAddress whose
 * content is itself a JSONObject, so reaching address data takes two getter calls.
 * ITrip.Destination in this namespace returns this type.
 */
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Routeable']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/Routeable", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteableInvoker")]
	public partial interface IRouteable : global::Com.Tomtom.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Routeable']/method[@name='getAddress' and count(parameter)=0]"
		global::Com.Tomtom.Navapp.Compatibility.Apilevel1.IAddress Address {
			// Returns the Apilevel1 IAddress rather than a JSONObject, and the descriptor's return
			// type must match the Java name registered on IAddress.
			[Register ("getAddress", "()Lcom/tomtom/navapp/compatibility/apilevel1/Address;", "GetGetAddressHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteableInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Routeable']/method[@name='getLatitude' and count(parameter)=0]"
		double Latitude {
			// The descriptor ()D maps the Java double return directly to a C# double.
			[Register ("getLatitude", "()D", "GetGetLatitudeHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteableInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Routeable']/method[@name='getLongitude' and count(parameter)=0]"
		double Longitude {
			// Uses the same ()D mapping as Latitude, but the two are separate Java calls, so
			// reading both takes two round trips.
			[Register ("getLongitude", "()D", "GetGetLongitudeHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteableInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

	}
}
