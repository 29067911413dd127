/*
 * Compiled XAML page that takes its view model through the constructor and uses it as the binding
 * source for its controls.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Printing.ViewModels;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Printing.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPrintPage
    {
        public TestPrintPage(TestPrintViewModel viewModel)
        {
            // Set before InitializeComponent, so the XAML bindings resolve against the view model
            // as soon as the controls are built.
            BindingContext = viewModel;
            InitializeComponent();
        }
    }
}
