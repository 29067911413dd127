/*
 * Navigation contract that pushes and pops pages, replaces the root page, and shows either a
 * one-button alert or a yes/no alert that returns the answer.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing.Services
{
    public interface INavigationService
    {
        Task PushAsync(ContentPage page);

        Task<Page> PopAsync();

        Task DisplayAlertAsync(string title, string message, string cancelButtonText);

        Task<bool> DisplayYesOrNoAlertAsync(string title, string message);

        Task ReplaceRootAsync(ContentPage page);
    }
}
