/*
 * Registers DataService as the single shared IDataService in the container, so every resolution of
 * IDataService gets the same instance.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.IocContainer.IoC;

namespace Elnobex.Mobile.Data.Realm
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultDataBindings(this IContainer container)
        {
            container.BindToSingleton<IDataService, DataService>();
        }
    }
}
