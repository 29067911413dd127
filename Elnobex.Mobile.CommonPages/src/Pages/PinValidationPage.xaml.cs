/*
 * Code-behind for a compiled XAML page that asks its bound view model to validate the PIN once an
 * entry fires Completed.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class PinValidationPage : ContentPageBase
    {
        public PinValidationPage()
        {
            InitializeComponent();
        }

        private async void Entry_Completed(object sender, System.EventArgs e)
        {
            // Any binding context other than a PinValidationViewModel makes the event a no-op.
            if (BindingContext is PinValidationViewModel viewModel)
            {
                await viewModel.ValidatePin();
            }
        }
    }
}
