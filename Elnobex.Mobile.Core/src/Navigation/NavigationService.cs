/*
 * Wraps Xamarin.Forms navigation on Application.Current.MainPage: pushing and popping normal,
 * modal and popup pages, and replacing the root page. Each operation fetches the INavigation
 * afresh through GetPageNavigation, so it acts on whichever main page is current at call time.
 * Popups are also recorded in PopupStack, which the class keeps itself, and GetCurrentStack merges
 * that list after the navigation and modal stacks. A main page must be set, through SetMainPage or
 * otherwise, before the other calls, because GetPageNavigation throws when MainPage is null.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Core.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Navigation
{
    [ExcludeFromCodeCoverage]
    public class NavigationService : INavigationService
    {
        protected readonly ILogger Logger;

        /// <summary>
        /// Popups pushed through this service, oldest first. Only PushPopup adds to it and only
        /// PopPopup removes from it.
        /// </summary>
        private IList<Page> PopupStack { get; }

        private const string EmptyPageNameString = "EmptyPage";

        public NavigationService(ILogger logger)
        {
            Logger = logger;
            PopupStack = new List<Page>();
        }

        public void GoBack()
        {
            Logger.LogMessage(LogLevel.Debug, "Going back to previous page");

            // A modal page on screen takes precedence over the navigation stack. GoBack starts the
            // pop without waiting for it to finish.
            if (GetPageNavigation().ModalStack.Any())
            {
                GetPageNavigation().PopModalAsync();
            }
            else
            {
                GetPageNavigation().PopAsync();
            }
        }

        public async Task PushPopup(PopupPage page)
        {
            await PushPopup(page, true);
        }

        public async Task PushPopup(PopupPage page, bool popPopupOnBackgroundClick)
        {
            // The page is recorded before it is shown, so PopPopup has an entry to remove once a
            // background tap fires.
            PopupStack.Add(page);

            if (popPopupOnBackgroundClick)
            {
                // Each background tap runs PopPopup, which removes the last entry of PopupStack
                // and pops the top popup.
                page.BackgroundClicked += async (object d, EventArgs e) =>
                {
                    await PopPopup();
                };
            }
            else
            {
                // Without the handler, the popup also ignores taps on its background.
                page.CloseWhenBackgroundIsClicked = false;
            }

            Logger.LogMessage(LogLevel.Debug, $"Pushing popup page - {GetPageName(page)}");

            await GetPageNavigation().PushPopupAsync(page);
        }

        public async Task Push(Page page)
        {
            await Push(page, true);
        }

        public async Task Push(Page page, bool animated)
        {
            Logger.LogMessage(LogLevel.Debug, $"Pushing page - {GetPageName(page)}");
            await GetPageNavigation().PushAsync(page, animated);
        }

        public async Task PushModal(Page page)
        {
            await PushModal(page, true);
        }

        public async Task PushModal(Page page, bool animated)
        {
            Logger.LogMessage(LogLevel.Debug, $"Pushing modal page - {GetPageName(page)}");
            await GetPageNavigation().PushModalAsync(page, animated);
        }

        public async Task Pop()
        {
            Logger.LogMessage(LogLevel.Debug, $"Popping page - {GetTopPageName()}");
            await GetPageNavigation().PopAsync();
        }

        public async Task Pop(int numberOfPages)
        {
            Logger.LogMessage(LogLevel.Debug, $"Popping {numberOfPages} page/s");
            var navigation = GetPageNavigation();

            // Removes the page just under the top numberOfPages - 1 times, then pops the top with
            // animation. Example: on stack A,B,C,D a value of 3 removes C, then B, and the pop
            // leaves A. Any value of 1 or less pops one page.
            for (var i = 1; i < numberOfPages; i++)
            {
                navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
            }

            await navigation.PopAsync();
        }

        public async Task PopModal()
        {
            await PopModal(true);
        }

        public async Task PopModal(bool animated)
        {
            Logger.LogMessage(LogLevel.Debug, $"Popping modal page - {GetTopPageName()}");
            await GetPageNavigation().PopModalAsync(animated);
        }

        public async Task PopToRoot()
        {
            Logger.LogMessage(LogLevel.Debug, "Pop to root");
            await GetPageNavigation().PopToRootAsync();
        }

        public async Task PopPopup()
        {
            // Nothing is popped when no popup was pushed through this service.
            if (!PopupStack.Any())
            {
                return;
            }

            PopupStack.RemoveAt(PopupStack.Count - 1);

            // The logged name is read from the top of the navigation stack.
            Logger.LogMessage(LogLevel.Debug, $"Popping popup page - {GetTopPageName()}");
            await GetPageNavigation().PopPopupAsync();
        }

        public virtual void SetMainPage(Page page)
        {
            Logger.LogMessage(LogLevel.Debug, $"Setting main page - {GetPageName(page)}");

            // If MainPage is already a NavigationPage, it is reused: the new page is inserted
            // below the old root, and PopToRootAsync, started without waiting, leaves it as the
            // only page.
            var navigationPage = Application.Current.MainPage as NavigationPage;
            if (navigationPage == null)
            {
                CreateMainPage(page);
                return;
            }

            var oldRoot = navigationPage.RootPage;
            navigationPage.Navigation.InsertPageBefore(page, oldRoot);
            navigationPage.Navigation.PopToRootAsync(false);
        }

        private static void CreateMainPage(Page page)
        {
            var navigationPage = new NavigationPage(page);
            // The bar colour follows the "ColourPrimary" resource, so it changes if that resource
            // is replaced.
            navigationPage.SetDynamicResource(NavigationPage.BarBackgroundColorProperty, "ColourPrimary");
            navigationPage.BarTextColor = Color.White;

            // Pages that leave the stack, one at a time or all at once through pop to root, get
            // CleanUp called when they derive from ContentPageBase. Only navigation pages built
            // here have these handlers.
            navigationPage.Popped += (sender, args) =>
            {
                if (args.Page is ContentPageBase contentPage)
                {
                    contentPage.CleanUp();
                }
            };
            navigationPage.PoppedToRoot += (sender, args) =>
            {
                foreach (var poppedPage in ((PoppedToRootEventArgs)args).PoppedPages)
                {
                    if (poppedPage is ContentPageBase contentPage)
                    {
                        contentPage.CleanUp();
                    }
                }
            };

            Application.Current.MainPage = navigationPage;
        }

        protected static INavigation GetPageNavigation()
        {
            // Only a null MainPage throws; the Navigation of any page type is returned.
            var currentPage = Application.Current.MainPage ?? throw new InvalidOperationException($"{nameof(Application)}.{nameof(Application.Current.MainPage)} must be a {nameof(NavigationPage)}");
            return currentPage.Navigation;
        }

        private static Page GetTopNavigationPage()
        {
            var navigation = GetPageNavigation();
            // Expects at least one page on the navigation stack.
            return navigation.NavigationStack[navigation.NavigationStack.Count - 1];
        }

        public IList<Page> GetCurrentStack()
        {
            // Order is the navigation stack from bottom to top, then the modal pages, then the
            // tracked popups.
            var pages = GetPageNavigation().NavigationStack.ToList();
            pages.AddRange(GetPageNavigation().ModalStack);
            pages.AddRange(PopupStack);
            return pages;
        }

        public IReadOnlyList<Page> GetModalStack()
        {
            return GetPageNavigation().ModalStack;
        }

        private static string GetPageName(Page page)
        {
            var pageName = page.GetType().Name;

            // Pages of type EmptyPage are named in logs by their Title instead.
            return pageName == EmptyPageNameString ? page.Title : pageName;
        }

        private static string GetTopPageName()
        {
            var pageName = GetTopNavigationPage().GetType().Name;

            return pageName == EmptyPageNameString ? GetTopNavigationPage().Title : pageName;
        }
    }
}
