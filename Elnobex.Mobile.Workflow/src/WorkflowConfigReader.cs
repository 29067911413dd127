using System.Collections.Generic;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow.IO;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// Reads "config.json" from the system's folder. The file holds one entry per supported
    /// system, each a set of sections ("Preferences", "SecureStorage", "Resources.*") of settings;
    /// the entry named "" is the default.
    /// </summary>
    public class WorkflowConfigReader : IWorkflowConfigReader
    {
        private const string ConfigFileName = "config.json";

        private readonly IJsonFileReader _jsonFileReader;

        public WorkflowConfigReader(IWorkflowCache workflowCache, IFileHandler fileHandler, ILogger logger)
        {
            _jsonFileReader = new JsonFileReader(workflowCache, fileHandler, logger);
        }

        /// <summary>
        /// Gives null when there is no config or it has no entry for supportedSystem.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> ReadWorkflowConfig(string path, string supportedSystem = "")
        {
            // Without a downloaded config, the one shipped with the app is read.
            var appAssembly = Xamarin.Forms.Application.Current?.GetType().Assembly ?? typeof(WorkflowConfigReader).Assembly;
            var json = _jsonFileReader.ReadJson(path, ConfigFileName, appAssembly);
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }

            var config = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(json);
            return config.TryGetValue(supportedSystem ?? string.Empty, out var sections) ? sections : null;
        }
    }
}
