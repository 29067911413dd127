/*
 * Drives the app's navigation service through a stack of pages and the separate popup stack,
 * checking both after each step. The first test builds a stack of three pages, pops one, puts a
 * popup on top, pops it and goes back. The second test shows that a background tap closes only a
 * popup pushed with the default close setting. Both tests share the app and its popup stack
 * through the "Core" collection, and xUnit runs tests in one collection one after another. Each
 * test therefore ends with the popup stack empty, because the Single and Empty checks here would
 * fail on a popup left over from another test.
 */
using System.Linq;
using Elnobex.Mobile.Core.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Elnobex.Tests.Core
{
    [Collection("Core")]
    public class NavigationTests
    {
        private readonly CoreApp _core;

        public NavigationTests(CoreApp core)
        {
            _core = core;
        }

        [Fact]
        public void PagesArePushedAndPoppedAPopupShowsOnTopUntilPoppedAndBackLeavesThePage()
        {
            var navigation = _core.App.NavigationService;
            var root = new ContentPage { Title = "Root" };
            var details = new ContentPage { Title = "Details" };
            var more = new ContentPage { Title = "More" };
            var popup = new PopupPageBase();

            UI.Run(() => navigation.SetMainPage(root));
            UI.Run(() => navigation.Push(details));
            UI.Run(() => navigation.Push(more));
            UI.Run(() => navigation.Pop());
            // Pop removes only the top page, so root, details and more become root and details.
            Assert.Equal(new Page[] { root, details }, navigation.GetCurrentStack());

            UI.Run(() => navigation.PushPopup(popup));
            // The current stack counts the open popup as its top entry, while the popup also sits
            // alone on the popup navigation stack.
            Assert.Equal(new Page[] { root, details, popup }, navigation.GetCurrentStack());
            Assert.Same(popup, PopupNavigation.Instance.PopupStack.Single());

            UI.Run(() => navigation.PopPopup());
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            // With the popup already gone, GoBack leaves details and returns to root.
            UI.Run(() => navigation.GoBack());
            Assert.Equal(new Page[] { root }, navigation.GetCurrentStack());
        }

        [Fact]
        public void ATapOnAPopupsBackgroundClosesItOnlyWhenItWasPushedToCloseSo()
        {
            var navigation = _core.App.NavigationService;
            var closing = new PopupPageBase();
            var staying = new PopupPageBase();

            // Passing false turns off closing on a background tap for this popup, while the push
            // below uses the default.
            UI.Run(() => navigation.PushPopup(staying, false));
            UI.Run(() => navigation.PushPopup(closing));

            UI.Run(() => closing.SendBackgroundClick());
            UI.Run(() => staying.SendBackgroundClick());

            // The tap on the popup pushed with the default closed it, and the tap on the one
            // pushed with false left it open.
            Assert.Same(staying, PopupNavigation.Instance.PopupStack.Single());
            // Popping the remaining popup leaves the shared popup stack empty for the next test in
            // the collection.
            UI.Run(() => navigation.PopPopup());
        }
    }
}
