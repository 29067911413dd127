/*
 * Code-behind for the printer pairing page, which receives its view model through the constructor
 * and binds the compiled XAML to it.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Printing.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Printing.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PairPrinterPage
    {
        public PairPrinterPage(PairPrinterViewModel viewModel)
        {
            // Set before InitializeComponent, so the bindings created while loading the XAML
            // already see this view model.
            BindingContext = viewModel;
            InitializeComponent();
        }
    }
}
