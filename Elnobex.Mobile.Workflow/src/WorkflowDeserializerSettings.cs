using System.Globalization;
using System.Reflection;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Workflow.Converters;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// How flow JSON becomes objects: "$type" names the class wherever it differs from the declared
    /// one, and "Resource." strings are looked up in the app's resources.
    /// </summary>
    public class WorkflowDeserializerSettings : JsonSerializerSettings
    {
        public static WorkflowDeserializerSettings Create(string resourceBaseName, Assembly resourceAssembly, IPreferencesWrapper preferencesWrapper, CultureInfo cultureInfo)
        {
            var settings = new WorkflowDeserializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects
            };
            settings.Converters.Add(new ResourceStringConverter(new WorkflowResourceManager(resourceBaseName, resourceAssembly, preferencesWrapper), cultureInfo));
            return settings;
        }
    }
}
