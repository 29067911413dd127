/*
 * Shows the card selection screen, with its XAML compiled ahead of time and bound to a view model
 * supplied by the caller.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardSelectionPage : ContentPage
    {
        public CardSelectionPage(CardSelectionViewModel cardSelectionViewModel)
        {
            // The context is set before the XAML is loaded, so bindings created during loading
            // resolve straight against the view model.
            BindingContext = cardSelectionViewModel;
            InitializeComponent();
        }
    }
}
