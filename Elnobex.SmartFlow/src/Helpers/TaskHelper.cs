/*
 * Looks up task and activity definitions for the active host system and converts task overrides
 * from the response type to the app's data type. Task definitions come from one Couchbase document
 * whose key is derived from the active system id. Name matches ignore case under the current
 * culture. The lookups return null when the document, the list or a match is missing.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;
using TaskDefinition = Elnobex.SmartFlow.Data.Tmc.TaskDefinition;

namespace Elnobex.SmartFlow.Helpers
{
    public class TaskHelper : ITaskHelper
    {
        public const char DefaultTimeClassification = 'W';
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly ICouchbaseDataService _couchbaseDataService;

        public TaskHelper(IHostSystemProvider hostSystemProvider, ICouchbaseDataService couchbaseDataService)
        {
            _hostSystemProvider = hostSystemProvider ?? throw new ArgumentNullException(nameof(hostSystemProvider));
            _couchbaseDataService = couchbaseDataService ?? throw new ArgumentNullException(nameof(couchbaseDataService));
        }

        /// <summary>
        /// Returns the first definition whose name matches; the null-conditionals give null when no
        /// document exists for the active system or it has no Definitions list.
        /// </summary>
        public TaskDefinition GetTaskFromName(string taskName)
        {
            List<TaskDefinition> definitions = _couchbaseDataService.Get<TaskDefinitions>(TaskDefinitions.KeyForId(_hostSystemProvider.ActiveSystemId))?.Definitions;
            return definitions?.FirstOrDefault(x => x.Name.Equals(taskName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// A null task, null list or empty list gives null; otherwise the first activity in list
        /// order.
        /// </summary>
        public ActivityDefinition GetFirstActivityFromTask(TaskDefinition taskDefinition)
        {
            ActivityDefinition firstActivityDefinition = null;
            if (taskDefinition != null
                && taskDefinition.Activities != null
                && taskDefinition.Activities.Any())
            {
                firstActivityDefinition = taskDefinition.Activities.First();
            }
            return firstActivityDefinition;
        }

        /// <summary>
        /// Uses the same guards as GetFirstActivityFromTask, then returns the first activity whose
        /// name matches activityName ignoring case, or null when none does.
        /// </summary>
        public ActivityDefinition GetActivityByNameFromTask(string activityName, TaskDefinition taskDefinition)
        {
            ActivityDefinition firstActivityDefinition = null;

            if (taskDefinition != null && taskDefinition.Activities != null && taskDefinition.Activities.Any())
            {
                firstActivityDefinition =
                    taskDefinition?.Activities.FirstOrDefault(
                        x => x.Name.Equals(activityName, StringComparison.CurrentCultureIgnoreCase));
            }

            return firstActivityDefinition;
        }

        /// <summary>
        /// Always returns a new list: empty for null input, otherwise one converted override per
        /// response entry, in the same order.
        /// </summary>
        public static List<Data.SmartFlow.TaskOverride> GetTaskOverrides(
            List<TMCRWSRequestMeta.Core.ResponseObjects.TaskOverride> responseTaskOverrides)
        {
            List<Data.SmartFlow.TaskOverride> convertedOverrides = new List<Data.SmartFlow.TaskOverride>();

            if (responseTaskOverrides != null)
            {
                foreach (TMCRWSRequestMeta.Core.ResponseObjects.TaskOverride taskOverride in responseTaskOverrides)
                {
                    convertedOverrides.Add(new Data.SmartFlow.TaskOverride(taskOverride));
                }
            }

            return convertedOverrides;
        }
    }
}
