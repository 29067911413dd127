/*
 * Navigation over three kinds of stack: the regular stack through Push and Pop, the modal stack
 * through PushModal and PopModal, and popups through PushPopup and PopPopup with Rg.Plugins.Popup
 * pages. SetMainPage replaces the root page, and GetCurrentStack and GetModalStack return the
 * regular and the modal pages.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Navigation
{
    public interface INavigationService
    {
        void GoBack();
        Task Push(Page page);
        Task Push(Page page, bool animated);
        Task PushModal(Page page);
        Task PushModal(Page page, bool animated);
        Task PushPopup(PopupPage page);
        Task PushPopup(PopupPage page, bool popPopupOnBackgroundClick);
        Task PopPopup();
        Task Pop();
        Task Pop(int numberOfPages);
        Task PopModal();
        Task PopModal(bool animated);
        Task PopToRoot();
        void SetMainPage(Page page);
        IList<Page> GetCurrentStack();
        IReadOnlyList<Page> GetModalStack();
    }
}
