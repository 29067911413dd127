/*
 * An IPage that also exposes its current page, itself as an IPage.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Navigation
{
    public interface INavigationPage : IPage
    {
        IPage CurrentPage { get; }
    }
}
