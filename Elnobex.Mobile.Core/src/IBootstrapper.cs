/*
 * Registration hooks: pages and templates go into the given IPageFactory, and localised resources
 * into the ILocalisationRegister.
 */
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Localisation;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core
{
    public interface IBootstrapper
    {
        void RegisterPages(IPageFactory pageFactory);
        void RegisterTemplates(IPageFactory pageFactory);
        void RegisterResources(ILocalisationRegister register);
    }
}
