/*
 * Shows the cheque payment screen; its compiled XAML binds to a view model the caller supplies.
 */
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChequePaymentPage : ContentPage
    {
        public ChequePaymentPage(ChequePaymentViewModel chequePaymentViewModel)
        {
            // Set before the XAML loads, so its bindings already resolve against this view model.
            BindingContext = chequePaymentViewModel;
            InitializeComponent();
        }
    }
}
