/*
 * Binds the default workflow, reader, config reader and cache implementations to their interfaces,
 * so the container can resolve each of them.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.IocContainer.IoC;

namespace Elnobex.Mobile.Workflow
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultWorkflowBindings(this IContainer container)
        {
            container.BindTo<IWorkflow, Workflow>();
            container.BindTo<IWorkflowReader, WorkflowReader>();

            container.BindTo<IWorkflowConfigReader, WorkflowConfigReader>();
            container.BindTo<IWorkflowCache, WorkflowCache>();
        }
    }
}
