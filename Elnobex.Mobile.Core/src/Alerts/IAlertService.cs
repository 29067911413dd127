/*
 * Modal alert calls for callers that only hold an interface; the Task<bool> results pass on what
 * the page's alert returns.
 */
using System.Threading.Tasks;

namespace Elnobex.Mobile.Core.Alerts
{
    public interface IAlertService
    {
        Task DisplayOKAlert(string title, string message);
        Task<bool> DisplayYesNoAlert(string title, string message);
        Task<bool> DisplayAreYouSureAlert(string title);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
    }
}
