/*
 * JSON settings shared by save and restore. Type names are written where the runtime type differs
 * from the declared one, so task subclasses round-trip, and shared objects keep their references.
 */
using BackgroundTasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Elnobex.Mobile.BackgroundTasks
{
    internal class ProcessorSerializerSettings : JsonSerializerSettings
    {
        public ProcessorSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.Auto;
            Formatting = Formatting.Indented;
            PreserveReferencesHandling = PreserveReferencesHandling.Objects;
        }
    }
}
