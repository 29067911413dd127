/*
 * Content view whose XAML is compiled at build time; the constructor loads that markup into the
 * view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GridView : ContentView
    {
        public const string LayoutId = "GridView";

        public GridView()
        {
            InitializeComponent();
        }
    }
}
