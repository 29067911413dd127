/*
 * Xamarin.Forms page built from compiled XAML, whose bindings read from the view model handed to
 * its constructor.
 */
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnderOverpaymentClausePage : ContentPageWithResult
    {
        public UnderOverpaymentClausePage(UnderOverpaymentClauseViewModel underOverpaymentClauseViewModel)
        {
            // Set before InitializeComponent, so bindings created from the XAML find the view
            // model already in place.
            BindingContext = underOverpaymentClauseViewModel;
            InitializeComponent();
        }
    }
}
