/*
 * Binds a Java interface whose single read-only member returns an address as an org.json
 * JSONObject. The Register attribute links it to the Java type and names the invoker class that
 * wraps Java instances for managed code.
 */
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Address']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/Address", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.IAddressInvoker")]
	public partial interface IAddress : global::Com.Tomtom.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Address']/method[@name='getAddress' and count(parameter)=0]"
		global::Org.Json.JSONObject Address {
			// The descriptor ()Lorg/json/JSONObject; means no arguments and a JSONObject result,
			// which this getter exposes as Java getAddress.
			[Register ("getAddress", "()Lorg/json/JSONObject;", "GetGetAddressHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.IAddressInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
			get;
		}

	}
}
