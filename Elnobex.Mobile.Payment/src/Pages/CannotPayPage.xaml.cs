/*
 * Xamarin.Forms page that receives its view model through the constructor, binds to it, then loads
 * the compiled XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CannotPayPage
    {
        public CannotPayPage(CannotPayViewModel cannotPayViewModel)
        {
            // Set before InitializeComponent, so XAML bindings resolve against this view model as
            // elements are created.
            BindingContext = cannotPayViewModel;
            InitializeComponent();
        }
    }
}
