/*
 * Models a Java power-state snapshot as five read-only properties. Each getter is bound by
 * Register to a Java getter on the peer object that an implementer wraps through IJavaObject and
 * IJavaPeerable. Dock, ignition and power state share the OnOffState type from the common package,
 * so code that reads them can treat all three the same way.
 */
using Android.Runtime;

namespace Com.Calvarex.Sdk.Lib.Powerstate
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.powerstate']/interface[@name='IPowerStateEvent']"
	[Register ("com/calvarex/sdk/lib/powerstate/IPowerStateEvent", "", "Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEventInvoker")]
	public interface IPowerStateEvent : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
		int BatteryLevel {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.powerstate']/interface[@name='IPowerStateEvent']/method[@name='getBatteryLevel' and count(parameter)=0]"
			[Register ("getBatteryLevel", "()I", "GetGetBatteryLevelHandler:Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEventInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This returns the bound OnOffState object through getDockState, and it is the same type
		/// used by IgnitionState, PowerState and IVehicleMessage.ValueAsOnOffState.
		/// </summary>
		global::Com.Calvarex.Sdk.Lib.Common.OnOffState DockState {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.powerstate']/interface[@name='IPowerStateEvent']/method[@name='getDockState' and count(parameter)=0]"
			[Register ("getDockState", "()Lcom/calvarex/sdk/lib/common/OnOffState;", "GetGetDockStateHandler:Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEventInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This is read through getIgnitionState and has the same OnOffState shape as DockState.
		/// </summary>
		global::Com.Calvarex.Sdk.Lib.Common.OnOffState IgnitionState {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.powerstate']/interface[@name='IPowerStateEvent']/method[@name='getIgnitionState' and count(parameter)=0]"
			[Register ("getIgnitionState", "()Lcom/calvarex/sdk/lib/common/OnOffState;", "GetGetIgnitionStateHandler:Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEventInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		global::Com.Calvarex.Sdk.Lib.Common.OnOffState PowerState {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.powerstate']/interface[@name='IPowerStateEvent']/method[@name='getPowerState' and count(parameter)=0]"
			[Register ("getPowerState", "()Lcom/calvarex/sdk/lib/common/OnOffState;", "GetGetPowerStateHandler:Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEventInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// The descriptor ()J marks a Java long, read into a 64-bit C# long, so values beyond the
		/// int range are kept intact. Its unit is not fixed by this binding.
		/// </summary>
		long Timestamp {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.powerstate']/interface[@name='IPowerStateEvent']/method[@name='getTimestamp' and count(parameter)=0]"
			[Register ("getTimestamp", "()J", "GetGetTimestampHandler:Com.Calvarex.Sdk.Lib.Powerstate.IPowerStateEventInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

	}
}
