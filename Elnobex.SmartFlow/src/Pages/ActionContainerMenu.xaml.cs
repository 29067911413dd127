/*
 * Popup page that closes itself through the shared navigation service, whether the user taps
 * outside it or presses the hardware back button.
 */
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.IocContainer.IoC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionContainerMenu : PopupPageBase
    {
        private readonly INavigationService _navigationService;

        public ActionContainerMenu()
        {
            InitializeComponent();
            _navigationService = ServiceLocator.Resolve<INavigationService>();
        }

        protected override bool OnBackgroundClicked()
        {
            _navigationService.PopPopup();
            return true;
        }

        protected override bool OnBackButtonPressed()
        {
            // Reuses the background-tap handler so both gestures close the popup the same way;
            // returning true stops Xamarin.Forms' default back navigation.
            OnBackgroundClicked();
            return true;
        }
    }
}
