#pragma warning disable 1591

namespace Elnobex.Mobile.Localisation.Droid {
	
	
	/// <summary>
	///  Resource used by the application.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.0.0.73")]
	public partial class Resource {
		
		/// <summary>
		///  Style class, which contains all the styles
		/// </summary>
		public partial class Style {
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
