/*
 * Overrides how the task with the given id completes, for a journey, site visit or consignment.
 */
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class TaskOverride
    {
        public int TaskId { get; set; }
        public CompletionType Completion { get; set; }
    }
}
