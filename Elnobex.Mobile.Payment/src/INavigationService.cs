/*
 * Navigation contract: push, pop, replacing the root, alerts, and result pages that are awaited
 * until the current page completes with a bool.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using Elnobex.Mobile.Payment.Pages;
using Elnobex.Mobile.Payment.Model;

namespace Elnobex.Mobile.Payment
{
    public interface INavigationService
    {
        Task PushAsync(ContentPage page);

        Task<Page> PopAsync();

        Task ReplaceRootAsync(ContentPage page);

        Task DisplayAlertAsync(string title, string message, string cancelButtonText);

        Task<bool> DisplayPageAndWaitForResultAsync(ContentPageWithResult page);

        void CompleteCurrentPageWithResult();
    }
}
