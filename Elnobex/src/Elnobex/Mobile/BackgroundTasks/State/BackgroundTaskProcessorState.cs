/*
 * Stored entity holding the processor serialized as JSON text.
 */
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.Mobile.BackgroundTasks.State
{
    public class BackgroundTaskProcessorState : EntityBase<BackgroundTaskProcessorState>
    {
        public string Json { get; set; }
    }
}
