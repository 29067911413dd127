using Elnobex.Mobile.Device.IO;
using System.Reflection;

namespace Elnobex.Mobile.Workflow
{
    public interface IWorkflowReader
    {
        /// <summary>
        /// The settings control how the flow JSON is turned into a Workflow.
        /// </summary>
        Workflow ReadWorkflow(string workflowName, string path, Assembly assembly, WorkflowDeserializerSettings workflowDeserializerSettings);

        /// <summary>
        /// Puts a page definition in the workflow cache under its key and saves it, so the cache
        /// holds it again after a restart.
        /// </summary>
        void CachePageDefinition(string key, Core.Templates.PageDefinition pageDefinition);
    }
}
