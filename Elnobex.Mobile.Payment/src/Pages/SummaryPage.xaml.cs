/*
 * Shows a page bound to the injected SummaryViewModel and asks it to refresh from the payment
 * model each time the page appears.
 */
using Elnobex.Mobile.Payment.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SummaryPage
    {
        private readonly SummaryViewModel _summaryViewModel;

        public SummaryPage(SummaryViewModel summaryViewModel)
        {
            // Set before InitializeComponent so XAML bindings find the view model when they are
            // first created.
            BindingContext = _summaryViewModel = summaryViewModel;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _summaryViewModel.UpdateFromPaymentModel();
        }
    }
}
