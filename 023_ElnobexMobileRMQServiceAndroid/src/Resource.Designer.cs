#pragma warning disable 1591

namespace Elnobex.Mobile.RMQService.Android {
	/// <summary>
	///  Helper class to have fast access to android resources that are opaque to the dotnet language server.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		public partial class Style {
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
