using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Routeable.ListListener']"
	[Register ("com/tomtom/navapp/compatibility/apilevel1/Routeable$ListListener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteableListListenerInvoker")]
	public partial interface IRouteableListListener : global::Com.Tomtom.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Routeable.ListListener']/method[@name='onRoutable' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.tomtom.navapp.compatibility.apilevel1.Routeable&gt;']]"
		[Register ("onRoutable", "(Ljava/util/List;)V", "GetOnRoutable_Ljava_util_List_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteableListListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnRoutable (global::System.Collections.Generic.IList<global::Com.Tomtom.Navapp.Compatibility.Apilevel1.IRouteable> p0);

	}
}
