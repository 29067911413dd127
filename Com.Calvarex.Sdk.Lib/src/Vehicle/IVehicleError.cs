/*
 * Binds the two Java types that carry vehicle data to C#. One is an error with a code, message and
 * topic; the other is a message with a timestamp, topic, validity and a value that can be read raw
 * or in one of several typed forms. These are the parameter types of
 * IVehicleClientCallback.OnError and HandleVehicleMessage. Their int Topic has the same type as
 * the topic ids passed to IVehicleFrontendService.RegisterForTopic, so a handler can compare
 * results against its subscriptions.
 */
using System;
using Android.Runtime;

namespace Com.Calvarex.Sdk.Lib.Vehicle
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleError']"
	[Register ("com/calvarex/sdk/lib/vehicle/IVehicleError", "", "Com.Calvarex.Sdk.Lib.Vehicle.IVehicleErrorInvoker")]
	public interface IVehicleError : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// IVehicleError declares its own ErrorCode and ErrorMessage instead of extending
		/// IApiError, so code written against IApiError does not accept an IVehicleError.
		/// </summary>
		int ErrorCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleError']/method[@name='getErrorCode' and count(parameter)=0]"
			[Register ("getErrorCode", "()I", "GetGetErrorCodeHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleErrorInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// The Java String from getErrorMessage is marshalled into a C# string.
		/// </summary>
		string ErrorMessage {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleError']/method[@name='getErrorMessage' and count(parameter)=0]"
			[Register ("getErrorMessage", "()Ljava/lang/String;", "GetGetErrorMessageHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleErrorInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This is an int of the same kind as IVehicleMessage.Topic and the ids given to
		/// RegisterForTopic, which lets an error be matched to a subscribed topic.
		/// </summary>
		int Topic {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleError']/method[@name='getTopic' and count(parameter)=0]"
			[Register ("getTopic", "()I", "GetGetTopicHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleErrorInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

	}
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']"
	[Register ("com/calvarex/sdk/lib/vehicle/IVehicleMessage", "", "Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker")]
	public interface IVehicleMessage : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// The descriptor ()J marks a Java long timestamp, and this binding defines neither its
		/// unit nor its clock.
		/// </summary>
		long Timestamp {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getTimestamp' and count(parameter)=0]"
			[Register ("getTimestamp", "()J", "GetGetTimestampHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This topic is compared against the ints passed to RegisterForTopic or RegisterForTopics.
		/// </summary>
		int Topic {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getTopic' and count(parameter)=0]"
			[Register ("getTopic", "()I", "GetGetTopicHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// Validity comes back as its own bound ValidState object and is read through a getter
		/// separate from the value getters below.
		/// </summary>
		global::Com.Calvarex.Sdk.Lib.Vehicle.ValidState ValidState {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValidState' and count(parameter)=0]"
			[Register ("getValidState", "()Lcom/calvarex/sdk/lib/vehicle/ValidState;", "GetGetValidStateHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// Because the declared type is java.lang.Object, the C# result is the generic
		/// Java.Lang.Object wrapper. A caller needs JavaCast, or one of the ValueAs getters, to
		/// reach a concrete type.
		/// </summary>
		global::Java.Lang.Object Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValue' and count(parameter)=0]"
			[Register ("getValue", "()Ljava/lang/Object;", "GetGetValueHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This returns a boxed java.lang.Double reference rather than a C# double. By type the
		/// result can be null, and it must be unwrapped, for example with DoubleValue().
		/// </summary>
		global::Java.Lang.Double ValueAsDouble {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValueAsDouble' and count(parameter)=0]"
			[Register ("getValueAsDouble", "()Ljava/lang/Double;", "GetGetValueAsDoubleHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This is a boxed java.lang.Float reference, unwrapped with FloatValue().
		/// </summary>
		global::Java.Lang.Float ValueAsFloat {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValueAsFloat' and count(parameter)=0]"
			[Register ("getValueAsFloat", "()Ljava/lang/Float;", "GetGetValueAsFloatHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This is a boxed java.lang.Integer reference, unwrapped with IntValue().
		/// </summary>
		global::Java.Lang.Integer ValueAsInteger {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValueAsInteger' and count(parameter)=0]"
			[Register ("getValueAsInteger", "()Ljava/lang/Integer;", "GetGetValueAsIntegerHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This is a boxed java.lang.Long reference, unwrapped with LongValue().
		/// </summary>
		global::Java.Lang.Long ValueAsLong {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValueAsLong' and count(parameter)=0]"
			[Register ("getValueAsLong", "()Ljava/lang/Long;", "GetGetValueAsLongHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// It uses the common OnOffState type, the same one that IPowerStateEvent returns for dock,
		/// ignition and power state.
		/// </summary>
		global::Com.Calvarex.Sdk.Lib.Common.OnOffState ValueAsOnOffState {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValueAsOnOffState' and count(parameter)=0]"
			[Register ("getValueAsOnOffState", "()Lcom/calvarex/sdk/lib/common/OnOffState;", "GetGetValueAsOnOffStateHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This returns the bound PtoState type from the vehicle package.
		/// </summary>
		global::Com.Calvarex.Sdk.Lib.Vehicle.PtoState ValueAsPtoState {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValueAsPtoState' and count(parameter)=0]"
			[Register ("getValueAsPtoState", "()Lcom/calvarex/sdk/lib/vehicle/PtoState;", "GetGetValueAsPtoStateHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// The Java String from getValueAsString is marshalled into a C# string.
		/// </summary>
		string ValueAsString {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.vehicle']/interface[@name='IVehicleMessage']/method[@name='getValueAsString' and count(parameter)=0]"
			[Register ("getValueAsString", "()Ljava/lang/String;", "GetGetValueAsStringHandler:Com.Calvarex.Sdk.Lib.Vehicle.IVehicleMessageInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

	}
}
