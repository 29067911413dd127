/*
 * Declares .NET interfaces that mirror Java interfaces of a navigation client library, so C# code
 * can implement its callbacks and call Java objects that implement them. Each Register attribute
 * pairs a member with its Java name and JNI signature; for example
 * "(Lcom/tomtom/navapp/compatibility/apilevel1/Trip;JI)V" takes a trip object, a long and an int,
 * and returns void. The third argument names the Invoker type and the handler getter that the
 * runtime uses to route calls across the boundary. Requests carry an ApiMessage to
 * RequestClient.ServiceRequest or IApiSession.Request, and results come back through OnReply,
 * Reply or the error callbacks. The trip listeners share the ICallback base, and IApiType and
 * ISuppressWarnings extend IAnnotation, so their Value methods read an annotation element.
 */
namespace Com.Tomtom.Navapp.Compatibility.Apilevel1 {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.Listener']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/compatibility/apilevel1/TripEvent$Listener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventListenerInvoker")]
	public interface ITripEventListener : global::Com.Tomtom.Navapp.Internals.ICallback, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.Listener']/method[@name='onAllEventsRemoved' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onAllEventsRemoved", "()V", "GetOnAllEventsRemovedHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnAllEventsRemoved ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.Listener']/method[@name='onEventRemoved' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.TripEvent']]"
		[global::Android.Runtime.Register ("onEventRemoved", "(Lcom/tomtom/navapp/compatibility/apilevel1/TripEvent;)V", "GetOnEventRemoved_Lcom_tomtom_navapp_compatibility_apilevel1_TripEvent_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnEventRemoved (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent p0);
		
	}
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.ModifyListener']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/compatibility/apilevel1/TripEvent$ModifyListener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventModifyListenerInvoker")]
	public interface ITripEventModifyListener : global::Com.Tomtom.Navapp.Internals.ICallback, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.ModifyListener']/method[@name='onAllElementsRemoved' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onAllElementsRemoved", "()V", "GetOnAllElementsRemovedHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnAllElementsRemoved ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.ModifyListener']/method[@name='onElementAdded' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.TripEvent']]"
		[global::Android.Runtime.Register ("onElementAdded", "(Lcom/tomtom/navapp/compatibility/apilevel1/TripEvent;)V", "GetOnElementAdded_Lcom_tomtom_navapp_compatibility_apilevel1_TripEvent_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnElementAdded (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.ModifyListener']/method[@name='onElementModified' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.TripEvent']]"
		[global::Android.Runtime.Register ("onElementModified", "(Lcom/tomtom/navapp/compatibility/apilevel1/TripEvent;)V", "GetOnElementModified_Lcom_tomtom_navapp_compatibility_apilevel1_TripEvent_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnElementModified (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.ModifyListener']/method[@name='onElementRemoved' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.TripEvent']]"
		[global::Android.Runtime.Register ("onElementRemoved", "(Lcom/tomtom/navapp/compatibility/apilevel1/TripEvent;)V", "GetOnElementRemoved_Lcom_tomtom_navapp_compatibility_apilevel1_TripEvent_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnElementRemoved (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEvent p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='TripEvent.ModifyListener']/method[@name='onModifyError' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.TripEvent.ModifyResult']]"
		[global::Android.Runtime.Register ("onModifyError", "(Lcom/tomtom/navapp/compatibility/apilevel1/TripEvent$ModifyResult;)V", "GetOnModifyError_Lcom_tomtom_navapp_compatibility_apilevel1_TripEvent_ModifyResult_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripEventModifyListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnModifyError (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.TripEventModifyResult p0);
		
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.Listener']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/compatibility/apilevel1/Trip$Listener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripListenerInvoker")]
	public interface ITripListener : global::Com.Tomtom.Navapp.Internals.ICallback, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.Listener']/method[@name='onTripActive' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.Trip']]"
		[global::Android.Runtime.Register ("onTripActive", "(Lcom/tomtom/navapp/compatibility/apilevel1/Trip;)V", "GetOnTripActive_Lcom_tomtom_navapp_compatibility_apilevel1_Trip_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripActive (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITrip p0);
		
	}
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.PlanListener']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/compatibility/apilevel1/Trip$PlanListener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripPlanListenerInvoker")]
	public interface ITripPlanListener : global::Com.Tomtom.Navapp.Internals.ICallback, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.PlanListener']/method[@name='onTripPlanResult' and count(parameter)=2 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.Trip'] and parameter[2][@type='com.tomtom.navapp.compatibility.apilevel1.Trip.PlanResult']]"
		[global::Android.Runtime.Register ("onTripPlanResult", "(Lcom/tomtom/navapp/compatibility/apilevel1/Trip;Lcom/tomtom/navapp/compatibility/apilevel1/Trip$PlanResult;)V", "GetOnTripPlanResult_Lcom_tomtom_navapp_compatibility_apilevel1_Trip_Lcom_tomtom_navapp_compatibility_apilevel1_Trip_PlanResult_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripPlanListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripPlanResult (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITrip p0, global::Com.Tomtom.Navapp.Compatibility.Apilevel1.TripPlanResult p1);
		
	}
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.ProgressListener']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/compatibility/apilevel1/Trip$ProgressListener", "", "Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripProgressListenerInvoker")]
	public interface ITripProgressListener : global::Com.Tomtom.Navapp.Internals.ICallback, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.ProgressListener']/method[@name='onTripArrival' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.Trip']]"
		[global::Android.Runtime.Register ("onTripArrival", "(Lcom/tomtom/navapp/compatibility/apilevel1/Trip;)V", "GetOnTripArrival_Lcom_tomtom_navapp_compatibility_apilevel1_Trip_Handler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripProgressListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripArrival (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITrip p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.compatibility.apilevel1']/interface[@name='Trip.ProgressListener']/method[@name='onTripProgress' and count(parameter)=3 and parameter[1][@type='com.tomtom.navapp.compatibility.apilevel1.Trip'] and parameter[2][@type='long'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("onTripProgress", "(Lcom/tomtom/navapp/compatibility/apilevel1/Trip;JI)V", "GetOnTripProgress_Lcom_tomtom_navapp_compatibility_apilevel1_Trip_JIHandler:Com.Tomtom.Navapp.Compatibility.Apilevel1.ITripProgressListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnTripProgress (global::Com.Tomtom.Navapp.Compatibility.Apilevel1.ITrip p0, long p1, int p2);
		
	}
}
namespace Com.Tomtom.Navapp.Internals {
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='ApiType']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/ApiType", "", "Com.Tomtom.Navapp.Internals.IApiTypeInvoker")]
	public interface IApiType : global::Java.Lang.Annotation.IAnnotation, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='ApiType']/method[@name='value' and count(parameter)=0]"
		[global::Android.Runtime.Register ("value", "()Lcom/tomtom/navapp/internals/ApiType$Type;", "GetValueHandler:Com.Tomtom.Navapp.Internals.IApiTypeInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		global::Com.Tomtom.Navapp.Internals.ApiTypeType Value ();
		
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='ProxyCallbackListener']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/ProxyCallbackListener", "", "Com.Tomtom.Navapp.Internals.IProxyCallbackListenerInvoker")]
	public interface IProxyCallbackListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='ProxyCallbackListener']/method[@name='onReady' and count(parameter)=1 and parameter[1][@type='com.tomtom.navui.api.ApiMessage']]"
		[global::Android.Runtime.Register ("onReady", "(Lcom/tomtom/navui/api/ApiMessage;)V", "GetOnReady_Lcom_tomtom_navui_api_ApiMessage_Handler:Com.Tomtom.Navapp.Internals.IProxyCallbackListenerInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnReady (global::Com.Tomtom.Navui.Api.ApiMessage p0);
		
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='RequestClient']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/RequestClient", "", "Com.Tomtom.Navapp.Internals.IRequestClientInvoker")]
	public interface IRequestClient : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='RequestClient']/method[@name='close' and count(parameter)=0]"
		[global::Android.Runtime.Register ("close", "()V", "GetCloseHandler:Com.Tomtom.Navapp.Internals.IRequestClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void Close ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='RequestClient']/method[@name='init' and count(parameter)=0]"
		[global::Android.Runtime.Register ("init", "()V", "GetInitHandler:Com.Tomtom.Navapp.Internals.IRequestClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void Init ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='RequestClient']/method[@name='registerClientRequestCallback' and count(parameter)=1 and parameter[1][@type='com.tomtom.navapp.internals.RequestClient.ClientRequestCallback']]"
		[global::Android.Runtime.Register ("registerClientRequestCallback", "(Lcom/tomtom/navapp/internals/RequestClient$ClientRequestCallback;)V", "GetRegisterClientRequestCallback_Lcom_tomtom_navapp_internals_RequestClient_ClientRequestCallback_Handler:Com.Tomtom.Navapp.Internals.IRequestClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void RegisterClientRequestCallback (global::Com.Tomtom.Navapp.Internals.IRequestClientClientRequestCallback p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='RequestClient']/method[@name='serviceRequest' and count(parameter)=1 and parameter[1][@type='com.tomtom.navui.api.ApiMessage']]"
		[global::Android.Runtime.Register ("serviceRequest", "(Lcom/tomtom/navui/api/ApiMessage;)V", "GetServiceRequest_Lcom_tomtom_navui_api_ApiMessage_Handler:Com.Tomtom.Navapp.Internals.IRequestClientInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void ServiceRequest (global::Com.Tomtom.Navui.Api.ApiMessage p0);
		
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='RequestClient.ClientRequestCallback']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/RequestClient$ClientRequestCallback", "", "Com.Tomtom.Navapp.Internals.IRequestClientClientRequestCallbackInvoker")]
	public interface IRequestClientClientRequestCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='RequestClient.ClientRequestCallback']/method[@name='onError' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onError", "()V", "GetOnErrorHandler:Com.Tomtom.Navapp.Internals.IRequestClientClientRequestCallbackInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnError ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navapp.internals']/interface[@name='RequestClient.ClientRequestCallback']/method[@name='onReply' and count(parameter)=1 and parameter[1][@type='com.tomtom.navui.api.ApiMessage']]"
		[global::Android.Runtime.Register ("onReply", "(Lcom/tomtom/navui/api/ApiMessage;)V", "GetOnReply_Lcom_tomtom_navui_api_ApiMessage_Handler:Com.Tomtom.Navapp.Internals.IRequestClientClientRequestCallbackInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnReply (global::Com.Tomtom.Navui.Api.ApiMessage p0);
		
	}
}
namespace Com.Tomtom.Navui.Api {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiService']"
	[global::Android.Runtime.Register ("com/tomtom/navui/api/IApiService", "", "Com.Tomtom.Navui.Api.IApiServiceInvoker")]
	public interface IApiService : global::Android.OS.IInterface, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		/// <summary>
		/// The Java getSession() takes no arguments, so it appears here as a read-only property
		/// whose getter is registered with the signature "()Lcom/tomtom/navui/api/IApiSession;".
		/// The Java overload getSession(int) cannot be a property because it takes a parameter, so
		/// it appears below as GetSession2. Both members register the same Java name, "getSession",
		/// and only their JNI signatures, "()" and "(I)", tell the two apart. Renaming either C#
		/// member leaves the Java side unchanged, but each handler getter named in the attribute
		/// must still exist on IApiServiceInvoker.
		/// </summary>
		global::Com.Tomtom.Navui.Api.IApiSession Session {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiService']/method[@name='getSession' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSession", "()Lcom/tomtom/navui/api/IApiSession;", "GetGetSessionHandler:Com.Tomtom.Navui.Api.IApiServiceInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")] get;
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiService']/method[@name='getSession' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getSession", "(I)Lcom/tomtom/navui/api/IApiSession;", "GetGetSession2_IHandler:Com.Tomtom.Navui.Api.IApiServiceInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		global::Com.Tomtom.Navui.Api.IApiSession GetSession2 (int p0);
		
	}
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiServiceCallback']"
	[global::Android.Runtime.Register ("com/tomtom/navui/api/IApiServiceCallback", "", "Com.Tomtom.Navui.Api.IApiServiceCallbackInvoker")]
	public interface IApiServiceCallback : global::Android.OS.IInterface, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiServiceCallback']/method[@name='internalReply' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.tomtom.navui.api.ApiMessage']]"
		[global::Android.Runtime.Register ("internalReply", "(ILcom/tomtom/navui/api/ApiMessage;)V", "GetInternalReply_ILcom_tomtom_navui_api_ApiMessage_Handler:Com.Tomtom.Navui.Api.IApiServiceCallbackInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void InternalReply (int p0, global::Com.Tomtom.Navui.Api.ApiMessage p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiServiceCallback']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("onError", "(II)V", "GetOnError_IIHandler:Com.Tomtom.Navui.Api.IApiServiceCallbackInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnError (int p0, int p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiServiceCallback']/method[@name='onException' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.tomtom.navui.api.ApiException']]"
		[global::Android.Runtime.Register ("onException", "(ILcom/tomtom/navui/api/ApiException;)V", "GetOnException_ILcom_tomtom_navui_api_ApiException_Handler:Com.Tomtom.Navui.Api.IApiServiceCallbackInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void OnException (int p0, global::Com.Tomtom.Navui.Api.ApiException p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiServiceCallback']/method[@name='reply' and count(parameter)=1 and parameter[1][@type='com.tomtom.navui.api.ApiMessage']]"
		[global::Android.Runtime.Register ("reply", "(Lcom/tomtom/navui/api/ApiMessage;)V", "GetReply_Lcom_tomtom_navui_api_ApiMessage_Handler:Com.Tomtom.Navui.Api.IApiServiceCallbackInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void Reply (global::Com.Tomtom.Navui.Api.ApiMessage p0);
		
	}
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiSession']"
	[global::Android.Runtime.Register ("com/tomtom/navui/api/IApiSession", "", "Com.Tomtom.Navui.Api.IApiSessionInvoker")]
	public interface IApiSession : global::Android.OS.IInterface, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		/// <summary>
		/// The Java getApiLevel() appears here as a read-only property, registered with the
		/// signature "()I". The JNI code "I" is a 32-bit Java int, which matches the C# int, so the
		/// value needs no conversion. An implementer must still provide this getter, because the
		/// Register attribute ties Java getApiLevel calls to it through the GetGetApiLevelHandler
		/// entry on IApiSessionInvoker.
		/// </summary>
		int ApiLevel {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiSession']/method[@name='getApiLevel' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getApiLevel", "()I", "GetGetApiLevelHandler:Com.Tomtom.Navui.Api.IApiSessionInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")] get;
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiSession']/method[@name='addCallback' and count(parameter)=1 and parameter[1][@type='com.tomtom.navui.api.IApiServiceCallback']]"
		[global::Android.Runtime.Register ("addCallback", "(Lcom/tomtom/navui/api/IApiServiceCallback;)V", "GetAddCallback_Lcom_tomtom_navui_api_IApiServiceCallback_Handler:Com.Tomtom.Navui.Api.IApiSessionInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void AddCallback (global::Com.Tomtom.Navui.Api.IApiServiceCallback p0);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiSession']/method[@name='close' and count(parameter)=0]"
		[global::Android.Runtime.Register ("close", "()V", "GetCloseHandler:Com.Tomtom.Navui.Api.IApiSessionInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void Close ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiSession']/method[@name='internalRequest' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.tomtom.navui.api.ApiMessage']]"
		[global::Android.Runtime.Register ("internalRequest", "(ILcom/tomtom/navui/api/ApiMessage;)V", "GetInternalRequest_ILcom_tomtom_navui_api_ApiMessage_Handler:Com.Tomtom.Navui.Api.IApiSessionInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void InternalRequest (int p0, global::Com.Tomtom.Navui.Api.ApiMessage p1);
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api']/interface[@name='IApiSession']/method[@name='request' and count(parameter)=1 and parameter[1][@type='com.tomtom.navui.api.ApiMessage']]"
		[global::Android.Runtime.Register ("request", "(Lcom/tomtom/navui/api/ApiMessage;)V", "GetRequest_Lcom_tomtom_navui_api_ApiMessage_Handler:Com.Tomtom.Navui.Api.IApiSessionInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		void Request (global::Com.Tomtom.Navui.Api.ApiMessage p0);
		
	}
}
namespace Com.Tomtom.Navui.Api.Util {
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.tomtom.navui.api.util']/interface[@name='SuppressWarnings']"
	[global::Android.Runtime.Register ("com/tomtom/navui/api/util/SuppressWarnings", "", "Com.Tomtom.Navui.Api.Util.ISuppressWarningsInvoker")]
	public interface ISuppressWarnings : global::Java.Lang.Annotation.IAnnotation, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.tomtom.navui.api.util']/interface[@name='SuppressWarnings']/method[@name='value' and count(parameter)=0]"
		[global::Android.Runtime.Register ("value", "()[Ljava/lang/String;", "GetValueHandler:Com.Tomtom.Navui.Api.Util.ISuppressWarningsInvoker, Elnobex.SmartFlow.Android.TomTomNavigation")]
		string[] Value ();
		
	}
}
