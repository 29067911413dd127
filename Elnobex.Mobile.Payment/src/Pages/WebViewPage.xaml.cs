/*
 * Displays a Xamarin.Forms page whose XAML bindings draw on the view model handed in by its
 * caller.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage(WebViewPageViewModel webViewPageViewModel)
        {
            // Set before InitializeComponent, so the XAML elements already have this view model as
            // their binding context when they are built.
            BindingContext = webViewPageViewModel;

            InitializeComponent();
        }
    }
}
