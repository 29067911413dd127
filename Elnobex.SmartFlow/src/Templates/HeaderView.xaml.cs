/*
 * Content view whose layout is defined in its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderView : ContentView
	{
        public const string LayoutId = "HeaderView";

        public HeaderView ()
		{
			InitializeComponent ();
		}
    }
}
