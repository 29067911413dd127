using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Printing.Resources;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing.Services
{
    /// <summary>
    /// Navigates within the application's NavigationPage and shows alerts over it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NavigationService : INavigationService
    {
        private static Page MainPage => Application.Current.MainPage;

        public Task PushAsync(ContentPage page)
        {
            return MainPage.Navigation.PushAsync(page);
        }

        public Task<Page> PopAsync()
        {
            return MainPage.Navigation.PopAsync();
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButtonText)
        {
            return MainPage.DisplayAlert(title, message, cancelButtonText);
        }

        public Task<bool> DisplayYesOrNoAlertAsync(string title, string message)
        {
            return MainPage.DisplayAlert(title, message, Strings.Yes, Strings.No);
        }

        /// <summary>
        /// An empty stack takes the page as its first page; otherwise the page goes in below the
        /// old root and the stack is popped down to it.
        /// </summary>
        public async Task ReplaceRootAsync(ContentPage page)
        {
            var navigation = MainPage.Navigation;
            if (!navigation.NavigationStack.Any())
            {
                await navigation.PushAsync(page);
                return;
            }

            navigation.InsertPageBefore(page, navigation.NavigationStack[0]);
            await navigation.PopToRootAsync(false);
        }
    }
}
