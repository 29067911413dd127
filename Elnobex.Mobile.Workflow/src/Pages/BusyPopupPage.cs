using Xamarin.Forms;

namespace Elnobex.Mobile.Workflow.Pages
{
    /// <summary>
    /// Covers the step's page while it completes, so nothing can be tapped twice.
    /// </summary>
    public class BusyPopupPage : ContentPage
    {
        public BusyPopupPage()
        {
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.3);
            Content = new ActivityIndicator
            {
                IsRunning = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
