using System;
using Elnobex.Mobile.Logging;
using Newtonsoft.Json;
using System.Globalization;

namespace Elnobex.Mobile.Workflow.Converters
{
    /// <summary>
    /// This converter only reads JSON. String values that begin with "Resource." are swapped for
    /// localized text, and every other value is passed through unchanged.
    /// </summary>
    public class ResourceStringConverter : JsonConverter<string>
    {
        private readonly IWorkflowResourceManager _workflowResourceManager;
        private readonly CultureInfo _cultureInfo;

        public ResourceStringConverter(IWorkflowResourceManager workflowResourceManager)
        {
            _workflowResourceManager = workflowResourceManager;
        }

        /// <summary>
        /// When a culture is given, every lookup uses it. Otherwise the resource manager's default
        /// lookup is used.
        /// </summary>
        public ResourceStringConverter(IWorkflowResourceManager workflowResourceManager, CultureInfo cultureInfo) : this(workflowResourceManager)
        {
            _cultureInfo = cultureInfo;
        }

        public override string ReadJson(JsonReader reader, Type objectType, string existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            string resourceName = Convert.ToString(reader.Value);

            string value = resourceName;

            if (!string.IsNullOrWhiteSpace(resourceName) && resourceName.StartsWith("Resource."))
            {
                // Replace removes every occurrence of "Resource.", not just the leading one. For
                // example, "Resource.A.Resource.B" looks up "A.B".
                string lookupResource = resourceName.Replace("Resource.", "");

                if (_cultureInfo != null)
                {
                    value = _workflowResourceManager.GetString(lookupResource, _cultureInfo);
                }
                else
                {
                    value = _workflowResourceManager.GetString(lookupResource);
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    // Don't cause an exception here if resource isn't found, just have it default to the 
                    // lookup value... this way you can see clearly in the UI what went wrong rather than an exception
                    // which could be a problem in live or just a problem at that UI element, rather than the entire page
                    value = resourceName;
                }
            }

            return value;
        }

        /// <summary>
        /// Writing is not supported, so serializing with this converter throws.
        /// </summary>
        public override void WriteJson(JsonWriter writer, string value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
