/*
 * Loads the active host system's workflow configuration and spreads it across storage. The
 * "SecureStorage" section goes to secure storage and the "Preferences" section to preferences,
 * both scoped to the system id. Each section whose name starts with "Resources." goes to
 * preferences scoped to that section name. Old values are cleared before reading, so a reload
 * replaces the stored config rather than merging with it. The resource section names are saved
 * under "Workflow.Config.ResourceKeys" so that the next clear can find them, and the system's
 * theme is loaded last.
 */
using Elnobex.SmartFlow.Data;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Workflow;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Helpers
{
    public class WorkflowConfigLoader : IWorkflowConfigLoader
    {
        private const string SecureStorage = "SecureStorage";
        public const string Preferences = "Preferences";
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IWorkflowConfigReader _workflowConfigReader;
        private readonly ISecureStorageWrapper _secureStorageWrapper;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly IWorkflowThemeLoader _workflowThemeLoader;

        public WorkflowConfigLoader(IHostSystemProvider hostSystemProvider, IWorkflowConfigReader workflowConfigReader, ISecureStorageWrapper secureStorageWrapper, IPreferencesWrapper preferencesWrapper, IWorkflowThemeLoader workflowThemeLoader)
        {
            _hostSystemProvider = hostSystemProvider;
            _workflowConfigReader = workflowConfigReader;
            _secureStorageWrapper = secureStorageWrapper;
            _preferencesWrapper = preferencesWrapper;
            _workflowThemeLoader = workflowThemeLoader;
        }

        public async Task LoadConfig()
        {
            HostSystem system = _hostSystemProvider.GetActiveSystem();
            ClearConfig(system.Id);
            // A system without a WorkflowId uses the "melmemex" workflow.
            string workflowId = string.IsNullOrEmpty(system.WorkflowId)
                ? "melmemex"
                : system.WorkflowId;

            // If the reader returns null, the method stops after clearing, which leaves the system
            // with no stored config and no theme load.
            var dictionary = _workflowConfigReader.ReadWorkflowConfig(system.Id, workflowId);
            if (dictionary == null)
            {
                return;
            }

            await SaveSecureStorage(dictionary, system.Id);
            SavePreferences(dictionary, system.Id);
            SaveResources(dictionary);

            _workflowThemeLoader.LoadThemeForSystem(system.Id);
        }

        /// <summary>
        /// Clears the resource scopes listed by the previous SaveResources; when no list has been
        /// saved, the "[]" default yields nothing to clear.
        /// </summary>
        private void ClearConfig(string systemId)
        {
            _secureStorageWrapper.RemoveAll(systemId);
            var resourcesKeysJson = _preferencesWrapper.Get("Workflow.Config.ResourceKeys", "[]");
            var resourcesKeys = JsonConvert.DeserializeObject<List<string>>(resourcesKeysJson);
            foreach (var resourcesKey in resourcesKeys)
            {
                _preferencesWrapper.Clear(resourcesKey);
            }
            _preferencesWrapper.Clear(systemId);
        }

        /// <summary>
        /// Writes each secure entry in turn, awaiting each before the next; a missing section is
        /// skipped.
        /// </summary>
        private async Task SaveSecureStorage(IReadOnlyDictionary<string, Dictionary<string,string>> dictionary, string systemId)
        {
            if (!dictionary.ContainsKey(SecureStorage))
            {
                return;
            }

            var secureStorage = dictionary[SecureStorage];

            foreach (var key in secureStorage.Keys)
            {
                await _secureStorageWrapper.SetAsync(key, secureStorage[key], systemId);
            }
        }

        private void SavePreferences(IReadOnlyDictionary<string, Dictionary<string,string>> dictionary, string systemId)
        {
            if (!dictionary.ContainsKey(Preferences))
            {
                return;
            }

            var preferences = dictionary[Preferences];

            foreach (var key in preferences.Keys)
            {
                _preferencesWrapper.Set(key, preferences[key], systemId);
            }
        }

        /// <summary>
        /// Example: sections "Resources.en" and "Resources.de" store their entries under preference
        /// scopes of those names, and the saved key list holds both names. The prefix match is
        /// case-sensitive. The list is written even when empty, so a config without resources
        /// resets it to "[]".
        /// </summary>
        private void SaveResources(IReadOnlyDictionary<string, Dictionary<string,string>> dictionary)
        {
            var resourceKeys = new List<string>();
            var dictionaries = dictionary.Where(x => x.Key.StartsWith("Resources."));
            foreach (var o in dictionaries)
            {
                var resourceKey = o.Key;
                resourceKeys.Add(resourceKey);

                var resources = dictionary[resourceKey];

                foreach (var key in resources.Keys)
                {
                    _preferencesWrapper.Set(key, resources[key], resourceKey);
                }
            }
            
            var serialisedResourcesKeysList = JsonConvert.SerializeObject(resourceKeys);
            _preferencesWrapper.Set("Workflow.Config.ResourceKeys", serialisedResourcesKeysList);
        }
    }
}
