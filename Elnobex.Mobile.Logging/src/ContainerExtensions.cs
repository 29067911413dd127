/*
 * Registers the logging services in the container: Logger as the singleton behind ILogger, plus
 * the platform's remote and file loggers, each resolved once from DependencyService.
 */
using Elnobex.Mobile.IocContainer.IoC;
using Xamarin.Forms;

namespace Elnobex.Mobile.Logging
{
    public static class ContainerExtensions
    {
        public static void AddDefaultLoggingBindings(this IContainer container)
        {
            container.BindToSingleton<ILogger, Logger>();
            container.BindToConstant(DependencyService.Get<IRemoteLogger>());
            container.BindToConstant(DependencyService.Get<IFileLogger>());
        }
    }
}
