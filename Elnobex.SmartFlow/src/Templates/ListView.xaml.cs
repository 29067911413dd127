/*
 * Content view built from compiled XAML; it derives from ContentView, so it is not the
 * Xamarin.Forms list control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListView : ContentView
	{
        public const string LayoutId = "ListView";

        public ListView ()
		{
			InitializeComponent ();
		}
    }
}
