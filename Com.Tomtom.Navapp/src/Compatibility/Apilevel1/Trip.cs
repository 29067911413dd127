/*
 * Binds a Java trip interface that exposes only its destination. Destination data nests as trip,
 * then IRouteable, then IAddress, then JSONObject, and each step is a separate Java call.
 */
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/Trip", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripInvoker")]
	public partial interface ITrip : global::Com.Tomtom.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip']/method[@name='getDestination' and count(parameter)=0]"
		global::Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteable Destination {
			// Returns the Apilevel1 IRouteable, which is distinct from the Com.Tomtom.Navapp
			// IRouteable that ITripManager works with.
			[Register ("getDestination", "()Lcom/tomtom/navapp/compatibility/apilevel1/Routeable;", "GetGetDestinationHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

	}
}
