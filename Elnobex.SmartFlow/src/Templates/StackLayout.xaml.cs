/*
 * Code-behind for a compiled XAML content view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StackLayout : ContentView
    {
        public const string LayoutId = "StackLayout";

        public StackLayout()
        {
            InitializeComponent();
        }
    }
}
