/*
 * Registers the device services with the IoC container: device info and the file handler come from
 * the Xamarin.Forms DependencyService, and connectivity info uses the shared
 * Xamarin.Essentials-based class.
 */
namespace Elnobex.Mobile.Device
{
    using System.Diagnostics.CodeAnalysis;
    using DeviceInformation;
    using IocContainer.IoC;
    using IO;
    using Xamarin.Forms;

    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultDeviceBindings(this IContainer container)
        {
            // DependencyService.Get runs here, once, when the bindings are added, and that single
            // object is bound as a constant.
            container.BindToConstant(DependencyService.Get<IDeviceInfo>());
            // The lambda delays the lookup until the container calls it, and NewInstance asks
            // DependencyService for a new handler instead of a shared one.
            container.BindTo<IFileHandler>(() => DependencyService.Get<IFileHandler>(DependencyFetchTarget.NewInstance));
            container.BindTo<IConnectivityInfo, ConnectivityInfo>();
        }
    }
}
