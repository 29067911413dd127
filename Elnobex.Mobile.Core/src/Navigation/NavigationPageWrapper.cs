/*
 * Adapts a Xamarin.Forms NavigationPage to INavigationPage. CurrentPage builds a new PageWrapper
 * on each read, so it reflects the page on top at that moment.
 */
using Elnobex.Mobile.Core.Pages;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Navigation
{
    [ExcludeFromCodeCoverage]
    public class NavigationPageWrapper : PageWrapper, INavigationPage
    {
        private readonly NavigationPage _navigationPage;

        public NavigationPageWrapper(NavigationPage navigationPage) : base(navigationPage)
        {
            _navigationPage = navigationPage;
        }

        public IPage CurrentPage => new PageWrapper(_navigationPage.CurrentPage);
    }
}
