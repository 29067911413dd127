/*
 * Gives C# read access to a Java driver-distraction event through two getters. Each getter is
 * mapped by its Register attribute to a no-argument Java method, and its result comes back as a
 * bound Java type rather than a C# primitive.
 */
using Android.Runtime;

namespace Com.Calvarex.Sdk.Lib.Distraction
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.distraction']/interface[@name='IDriverDistractionEvent']"
	[Register ("com/calvarex/sdk/lib/distraction/IDriverDistractionEvent", "", "Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionEventInvoker")]
	public interface IDriverDistractionEvent : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
		/// <summary>
		/// The descriptor ()Lcom/.../MovingState; returns the Java MovingState object wrapped in
		/// its bound C# type.
		/// </summary>
		global::Com.Calvarex.Sdk.Lib.Distraction.MovingState Moving {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.distraction']/interface[@name='IDriverDistractionEvent']/method[@name='getMoving' and count(parameter)=0]"
			[Register ("getMoving", "()Lcom/calvarex/sdk/lib/distraction/MovingState;", "GetGetMovingHandler:Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionEventInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// This works like Moving, but through getRestriction, and yields the bound
		/// RestrictionState wrapper.
		/// </summary>
		global::Com.Calvarex.Sdk.Lib.Distraction.RestrictionState Restriction {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.distraction']/interface[@name='IDriverDistractionEvent']/method[@name='getRestriction' and count(parameter)=0]"
			[Register ("getRestriction", "()Lcom/calvarex/sdk/lib/distraction/RestrictionState;", "GetGetRestrictionHandler:Com.Calvarex.Sdk.Lib.Distraction.IDriverDistractionEventInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

	}
}
