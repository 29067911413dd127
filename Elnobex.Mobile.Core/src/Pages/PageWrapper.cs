/*
 * Adapts a Xamarin.Forms page to IPage by forwarding each alert and action-sheet call unchanged to
 * the wrapped page. It returns the page's task, so callers can await the user's choice without
 * holding a Page.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Pages
{
    [ExcludeFromCodeCoverage]
    public class PageWrapper : IPage
    {
        private readonly Page _page;
        public PageWrapper(Page page)
        {
            _page = page;
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {

            return _page.DisplayAlert(title, message, cancel);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return _page.DisplayAlert(title, message, accept, cancel);
        }

        /// <summary>
        /// The task's result is the text of the button the user picked.
        /// </summary>
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return _page.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
