using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Payment.Pages;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment
{
    /// <summary>
    /// Navigates the application's main navigation page. Calls may come from any thread, so each
    /// one is passed to the main thread.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private static INavigation Navigation => Application.Current.MainPage.Navigation;

        public Task PushAsync(ContentPage page)
        {
            return Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => Navigation.PushAsync(page));
        }

        public Task<Page> PopAsync()
        {
            return Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => Navigation.PopAsync());
        }

        /// <summary>
        /// The page becomes the only page on the stack, so the user cannot go back past it.
        /// </summary>
        public Task ReplaceRootAsync(ContentPage page)
        {
            return Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
            {
                var root = Navigation.NavigationStack.FirstOrDefault();
                if (root == null)
                {
                    await Navigation.PushAsync(page);
                    return;
                }

                Navigation.InsertPageBefore(page, root);
                await Navigation.PopToRootAsync();
            });
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButtonText)
        {
            return Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, cancelButtonText));
        }

        /// <summary>
        /// Shows the page as a modal and waits until it disappears; the result is the page's
        /// view model Completed flag.
        /// </summary>
        public async Task<bool> DisplayPageAndWaitForResultAsync(ContentPageWithResult page)
        {
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => Navigation.PushModalAsync(page)).ConfigureAwait(false);
            return await page.GetResultAsync().ConfigureAwait(false);
        }

        public void CompleteCurrentPageWithResult()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());
        }
    }
}
