/*
 * Code-behind for a compiled XAML error page whose bindings read from the view model passed to its
 * constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPage
    {
        public ErrorPage(ErrorPageViewModel errorPageViewModel)
        {
            // Set before InitializeComponent, so the elements the XAML creates inherit this view
            // model as their binding context.
            BindingContext = errorPageViewModel;
            
            InitializeComponent();
        }
    }
}
