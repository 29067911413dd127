/*
 * Records the outcome of one named task, including its signatory, signature, pass flag, and start
 * and end times.
 */
using System;
namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class TaskResult
    {
        public string TaskName { get; set; }

        public string Signatory { get; set; }

        public string Signature { get; set; }

        public bool Passed { get; set; }
        
        public DateTimeOffset TaskStartTime { get; set; }

        public DateTimeOffset TaskEndTime { get; set; }
    }
}
