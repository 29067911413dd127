/*
 * Binds a Java interface for one trip event: a JSONObject of attributes plus two int values,
 * Length and Offset. Instances arrive in bulk as an IList through
 * ITripEventListListener.OnTripEvent.
 */
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/TripEvent", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventInvoker")]
	public partial interface ITripEvent : global::Com.Tomtom.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent']/method[@name='getAttributes' and count(parameter)=0]"
		global::Org.Json.JSONObject Attributes {
			// Attributes come back as an untyped JSONObject, so the Java side, not this binding,
			// decides which keys exist.
			[Register ("getAttributes", "()Lorg/json/JSONObject;", "GetGetAttributesHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent']/method[@name='getLength' and count(parameter)=0]"
		int Length {
			[Register ("getLength", "()I", "GetGetLengthHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent']/method[@name='getOffset' and count(parameter)=0]"
		int Offset {
			[Register ("getOffset", "()I", "GetGetOffsetHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

	}
}
