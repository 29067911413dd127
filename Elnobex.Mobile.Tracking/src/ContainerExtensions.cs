/*
 * Registers tracking services. The platform tracker comes from Xamarin.Forms DependencyService as
 * a new instance, and IPermissionsLogger maps to PermissionsLogger.
 */
using Elnobex.Mobile.IocContainer.IoC;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
namespace Elnobex.Mobile.Tracking
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultTrackingBindings(this IContainer container)
        {
            container.BindTo(() => DependencyService.Get<IPlatformTracking>(DependencyFetchTarget.NewInstance));
            container.BindTo<IPermissionsLogger, PermissionsLogger>();
        }
    }
}
