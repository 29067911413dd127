using Newtonsoft.Json;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// Writes a running flow, with its steps, results and where it is, so it can be read back by
    /// WorkflowDeserializer. Objects met twice, such as the current step, are written once and
    /// referenced after that. Nulls are left out: they read back as null, not as the empty text
    /// that the reader's resource string converter makes of them.
    /// </summary>
    public class WorkflowSerializer
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            NullValueHandling = NullValueHandling.Ignore
        };

        public string SerializeWorkflowToJson(Workflow workflow)
        {
            return JsonConvert.SerializeObject(workflow, typeof(Workflow), Settings);
        }
    }
}
