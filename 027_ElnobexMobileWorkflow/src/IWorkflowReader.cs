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
    }
}
