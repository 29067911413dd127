#pragma warning disable 1591

namespace Elnobex.SmartFlow.Droid {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120"), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
