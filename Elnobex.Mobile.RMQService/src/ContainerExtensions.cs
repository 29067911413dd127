/*
 * Registers the queue's default container bindings. The message, data store and archive service
 * are type mappings; the queue service and processor are singletons.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.RMQService.Core;
using Elnobex.Mobile.RMQService.Services;
using Xamarin.Forms;

namespace Elnobex.Mobile.RMQService
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultRmqServiceBindings(this IContainer container)
        {
            container.BindTo<IRmqMessage, RmqMessage>();
            container.BindTo<IRmqData, RmqDataStore>();
            container.BindTo<IArchiveService, ArchiveService>();

            // Each factory resolves the platform implementation registered with the Xamarin.Forms
            // DependencyService.
            container.BindToSingleton(() => DependencyService.Get<IRmqService>());
            container.BindToSingleton(() => DependencyService.Get<IRmqProcessor>());
        }
    }
}
