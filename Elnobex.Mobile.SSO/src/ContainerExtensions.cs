using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.SSO.Model;

namespace Elnobex.Mobile.SSO
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        /// <summary>
        /// Both are made anew for each resolution, with their config and data service passed as
        /// named arguments.
        /// </summary>
        public static void AddDefaultSsoBindings(this IContainer container)
        {
            container.BindTo<ISsoService, SsoService>();
            container.BindTo<ISsoAuthTokensDataService, SsoAuthTokensDataService>();
        }
    }
}
