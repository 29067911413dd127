/*
 * Wraps the app's UI entry points: it queues actions on the main thread and lists the open pages.
 * The main page must be a NavigationPage, or the stack lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Notifications
{
    class AppWrapper : IAppWrapper
    {
        public void BeginInvokeOnMainThread(Action action)
        {
            MainThread.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// Returns a new list with the pushed pages first and the modal pages after them.
        /// </summary>
        public IList<Page> GetCurrentStack()
        {
            var allPages = GetPageNavigation().NavigationStack.ToList();
            allPages.AddRange(GetPageNavigation().ModalStack);
            return allPages;
        }

        private INavigation GetPageNavigation()
        {
            if (!(Application.Current.MainPage is NavigationPage mainPage))
            {
                throw new InvalidOperationException("Application.MainPage must be a NavigationPage");
            }

            return mainPage.Navigation;
        }
    }
}
