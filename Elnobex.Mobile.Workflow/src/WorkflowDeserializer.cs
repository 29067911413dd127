using System;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// Reads a flow, from its definition or from a saved state, and links its steps back to it.
    /// </summary>
    public class WorkflowDeserializer
    {
        private readonly WorkflowDeserializerSettings _settings;

        public WorkflowDeserializer(WorkflowDeserializerSettings settings)
        {
            _settings = settings;
        }

        public Workflow DeserializeWorkflowFromJson(string json)
        {
            return DeserializeWorkflowFromJson(json, typeof(Workflow));
        }

        /// <summary>
        /// The type is used when the JSON names none.
        /// </summary>
        public Workflow DeserializeWorkflowFromJson(string json, Type type)
        {
            var workflow = (Workflow)JsonConvert.DeserializeObject(json, type, _settings);
            workflow?.AttachSteps();
            return workflow;
        }
    }
}
