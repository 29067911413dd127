/*
 * A page's alert and action-sheet calls behind an interface, matching the Xamarin.Forms Page
 * signatures, so services such as AlertService can show dialogs.
 */
using System.Threading.Tasks;

namespace Elnobex.Mobile.Core.Pages
{
    public interface IPage
    {
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }
}
