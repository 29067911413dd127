/*
 * Hosts a card payment web view for a view model that it keeps as the binding context and
 * initializes whenever that context is set. Web view navigation, completion and SSL error events
 * are handed to the view model, which alone decides whether a navigation is cancelled.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Loaded through a string path")]
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorldpayCardPaymentPage : ContentPage
    {
        private WorldpayCardPaymentViewModel _cardPaymentViewModel;

        public WorldpayCardPaymentPage(WorldpayCardPaymentViewModel cardPaymentViewModel)
        {
            // Assigning the context here fires OnBindingContextChanged, so the view model is
            // cached and initialized before the XAML is loaded.
            BindingContext = cardPaymentViewModel;
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _cardPaymentViewModel = BindingContext as WorldpayCardPaymentViewModel;
            _cardPaymentViewModel?.Initialize();
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Only a true answer cancels the load; otherwise the web view proceeds.
            if (_cardPaymentViewModel.ShouldAbortWebViewNavigating(e.Url))
            {
                e.Cancel = true;
            }
        }
        
        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            _cardPaymentViewModel.WebViewNavigated(e.Url, e.Result);
        }

        private void WebView_SslError(object sender, SslErrorEventArgs e)
        {
            _cardPaymentViewModel.SslError(e.Url, e.PrimaryError);
        }
    }
}
