/*
 * Content view backed by build-time compiled XAML, with a constant string that identifies its
 * layout.
 */
using Elnobex.Mobile.Core.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FourLineFrame : ContentView
    {
        public const string LayoutId = "FourLineFrame";

        public FourLineFrame()
        {
            // Builds the child elements declared in the XAML.
            InitializeComponent();
        }
    }
}
