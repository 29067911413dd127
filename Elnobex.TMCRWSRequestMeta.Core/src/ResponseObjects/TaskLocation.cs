/*
 * Completion type and sequence for a task at one point in a shift or journey.
 */
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class TaskLocation
    {
        public CompletionType Completion { get; set; }
        public short Sequence { get; set; }
    }
}
