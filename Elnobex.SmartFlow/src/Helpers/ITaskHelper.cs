/*
 * Declares lookups into task definitions: a task found by name, and then either its first activity
 * or an activity found by name.
 */
using Elnobex.SmartFlow.Data.Tmc;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ITaskHelper
    {
        TaskDefinition GetTaskFromName(string taskName);
        ActivityDefinition GetFirstActivityFromTask(TaskDefinition taskDefinition);
        ActivityDefinition GetActivityByNameFromTask(string activityName, TaskDefinition taskDefinition);
    }
}
