/*
 * Registers the background-task pieces with the IoC container. The platform task service comes
 * from the Xamarin.Forms DependencyService and is bound as a singleton, while the processor and
 * the state saver and restorer are bound by type.
 */
using Elnobex.Mobile.BackgroundTasks;
using Elnobex.Mobile.BackgroundTasks.State;
using Elnobex.Mobile.IocContainer.IoC;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace BackgroundTasks
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultBackgroundTasksBindings(this IContainer container)
        {
            container.BindToSingleton(() => DependencyService.Get<IBackgroundTaskService>());
            container.BindTo<IBackgroundTaskProcessor, BackgroundTaskProcessor>();
            container.BindTo<IProcessorStateSaver, ProcessorStateSaver>();
            container.BindTo<IProcessorStateRestorer, ProcessorStateRestorer>();
        }
    }
}
