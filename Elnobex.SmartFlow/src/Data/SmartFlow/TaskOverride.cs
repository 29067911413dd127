/*
 * Holds a task id with a completion override, converting the response object's completion by
 * numeric value through byte, not by name as TaskLocation does.
 */
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
	public class TaskOverride
	{
		public TaskOverride()
		{
		}

		public TaskOverride(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TaskOverride taskOverride)
		{
			if (taskOverride != null)
			{
				TaskId = taskOverride.TaskId;
				CompletionType =(CompletionType) ((byte) taskOverride.Completion);
			}
		}

		public int TaskId { get; set; }
		public CompletionType CompletionType { get; set; }
	}
}
