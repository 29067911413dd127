/*
 * Registers the "Core" localisation resource against the Strings resource type, while the page and
 * template registration hooks are left empty.
 */
using Elnobex.Mobile.Localisation;

namespace Elnobex.Mobile.Core
{
    public class Bootstrapper : IBootstrapper
    {
        public void RegisterPages(IPageFactory pageFactory)
        {
        }

        public void RegisterTemplates(IPageFactory pageFactory)
        {
        }

        public void RegisterResources(ILocalisationRegister register)
        {
            register.RegisterResource("Core", typeof(Resources.Strings));
        }
    }
}
