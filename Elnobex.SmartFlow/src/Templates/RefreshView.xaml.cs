/*
 * Code-behind for a compiled XAML content view, excluded from code coverage measurement.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class RefreshView : ContentView
    {
        public const string LayoutId = "RefreshView";

        public RefreshView()
        {
            // Loads the compiled markup into this view.
            InitializeComponent();
        }
    }
}
