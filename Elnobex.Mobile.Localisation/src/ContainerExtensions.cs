/*
 * Binds the platform's ILocalise, fetched once from Xamarin's DependencyService, as a container
 * constant, and binds LocalisationRegister as the singleton ILocalisationRegister.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Elnobex.Mobile.IocContainer.IoC;

namespace Elnobex.Mobile.Localisation
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultLocalisationBindings(this IContainer container)
        {
            container.BindToConstant(DependencyService.Get<ILocalise>());
            container.BindToSingleton<ILocalisationRegister, LocalisationRegister>();
        }
    }
}
