/*
 * Loads a named flow and moves every step's page definition, including those inside groups, into
 * the shared cache and the Couchbase store. ReadWorkflow names the flow after the file when its
 * JSON gives no name, and only then caches the pages, so the keys carry the final name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow.IO;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// Reads "{workflowName}.json" through the JSON file reader (cache, then the system's folder,
    /// then the assembly's resources). Each step's page definition is moved into the workflow cache
    /// under "{path}::{workflowName}::{stepId}" and saved, so a saved flow stays small and its pages
    /// can be found again after a restart.
    /// </summary>
    public class WorkflowReader : IWorkflowReader
    {
        /// <summary>
        /// Auto writes "$type" wherever the runtime type differs from the declared one, so a
        /// derived page definition reads back as its own type.
        /// </summary>
        private static readonly JsonSerializerSettings PageDefinitionSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto
        };

        private readonly IJsonFileReader _jsonFileReader;
        private readonly IWorkflowCache _workflowCache;
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly ILogger _logger;

        public WorkflowReader(IWorkflowCache workflowCache, IFileHandler fileHandler, ICouchbaseDataService couchbaseDataService, ILogger logger)
        {
            _jsonFileReader = new JsonFileReader(workflowCache, fileHandler, logger);
            _workflowCache = workflowCache;
            _couchbaseDataService = couchbaseDataService;
            _logger = logger;
        }

        /// <summary>
        /// Gives null when no source has the flow.
        /// </summary>
        public Workflow ReadWorkflow(string workflowName, string path, Assembly assembly, WorkflowDeserializerSettings workflowDeserializerSettings)
        {
            _logger.LogMessage(LogLevel.Info, $"ReadWorkflow workflowName={workflowName} path={path}");

            // The file name is the flow's name plus ".json", and blank or whitespace-only text
            // counts as not found.
            var json = _jsonFileReader.ReadJson(path, workflowName + ".json", assembly);
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }

            var workflow = new WorkflowDeserializer(workflowDeserializerSettings).DeserializeWorkflowFromJson(json);
            if (string.IsNullOrWhiteSpace(workflow.Name))
            {
                workflow.Name = workflowName;
            }

            CachePageDefinitions(path, workflow.Name, workflow.Steps);

            return workflow;
        }

        private void CachePageDefinitions(string path, string workflowName, IEnumerable<Step> steps)
        {
            foreach (var step in steps)
            {
                // A group's children are cached first. The group then falls through, and its own
                // definition is handled like any other step's.
                if (step is StepGroupStep groupStep)
                {
                    CachePageDefinitions(path, workflowName, groupStep.Steps);
                }

                if (step.PageDefinition == null)
                {
                    continue;
                }

                // For path "p", flow "Orders" and step "s1", the key is "p::Orders::s1". A step
                // inside a group gets the same form, without the group's id.
                CachePageDefinition(path + "::" + workflowName + "::" + step.Id, step.PageDefinition);

                // Once cached, the definition is dropped from the step, so later code must look it
                // up by key rather than read it off the step.
                step.PageDefinition = null;
            }
        }

        public void CachePageDefinition(string key, PageDefinition pageDefinition)
        {
            // The definition goes into the in-memory cache for this run and, serialized with type
            // names, into the Couchbase store for reloading after a restart.
            _workflowCache.Set(key, pageDefinition);
            _couchbaseDataService.Save(new WorkflowCacheItem
            {
                Id = key,
                Key = WorkflowCacheItem.KeyForId(key),
                ItemValue = JsonConvert.SerializeObject(pageDefinition, PageDefinitionSettings)
            });
        }
    }
}
