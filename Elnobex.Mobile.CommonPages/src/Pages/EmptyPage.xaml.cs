/*
 * Remembers the page's vertical scroll offset in its EmptyPageViewModel: every scroll event stores
 * the offset, and on appearing the page jumps back to it if the view model requests restoring and
 * the offset is positive.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.CommonPages.ViewModels;
using System.Diagnostics.CodeAnalysis;
namespace Elnobex.Mobile.CommonPages.Pages
{ [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyPage : ContentPageBase
    {
        public EmptyPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var vm = BindingContext as EmptyPageViewModel;

            if (vm != null)
                if (vm.RestoreVerticalScrollPositionOnAppearing && vm.VerticalScrollPosition > 0)
                {
                    // Jumps without animation; the returned task is not awaited, so OnAppearing
                    // returns first.
                    RootScrollView.ScrollToAsync(0, vm.VerticalScrollPosition, false);
                }
        }

        private void RootScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            var vm = BindingContext as EmptyPageViewModel;
            if (vm != null)
                vm.VerticalScrollPosition = (int)e.ScrollY;
        }
    }
}
