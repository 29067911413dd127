/*
 * Code-behind for a compiled XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OnShiftMenuPage : Elnobex.Mobile.Core.Pages.ContentPageBase
	{
		public OnShiftMenuPage ()
		{
			InitializeComponent ();
		}
	}
}
