using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.ListListener']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/TripEvent$ListListener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventListListenerInvoker")]
	public partial interface ITripEventListListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.ListListener']/method[@name='onTripEvent' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.tomtom.navapp.compatibility.apilevel1.TripEvent&gt;']]"
		[Register ("onTripEvent", "(Ljava/util/List;)V", "GetOnTripEvent_Ljava_util_List_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventListListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripEvent (global::System.Collections.Generic.IList<global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent> p0);

	}
}
