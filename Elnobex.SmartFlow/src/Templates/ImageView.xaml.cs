/*
 * Content view whose layout lives in compiled XAML; the constructor builds it on creation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageView : ContentView
	{
        public const string LayoutId = "ImageView";

        public ImageView ()
		{
			InitializeComponent ();
		}
    }
}
