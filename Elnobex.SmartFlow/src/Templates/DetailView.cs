/*
 * A content view whose children come from compiled XAML, identified by a public layout key.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailView : ContentView
    {
        public const string LayoutId = "DetailView";

        public DetailView()
        {
            // Builds the XAML-defined children; without it the view stays empty.
            InitializeComponent();
        }
    }
}
