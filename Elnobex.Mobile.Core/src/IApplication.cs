/*
 * Exposes the application's navigation page and resource dictionary; AlertService reads
 * NavigationPage on every alert.
 */
using Elnobex.Mobile.Core.Navigation;
using Xamarin.Forms;
using Elnobex.Mobile.IocContainer;

namespace Elnobex.Mobile.Core
{
    public interface IApplication
    {
        INavigationPage NavigationPage { get; }
        ResourceDictionary Resources { get; }
    }
}
