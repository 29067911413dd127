#pragma warning disable 1591

namespace Elnobex.Mobile.Core.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.0.0.73")]
	public partial class Resource
	{
		
		public partial class Style
		{
			
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
