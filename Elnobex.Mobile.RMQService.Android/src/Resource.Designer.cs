#pragma warning disable 1591

namespace Elnobex.Mobile.RMQService.Android {
	/// <summary>
	///  Helper class to have fast access to android resources that are opaque to the dotnet language server.
	/// </summary>
	public partial class Resource {
		public partial class Style {
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
