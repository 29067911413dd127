/*
 * Reports that a workflow could not be found. The workflow name is kept only in the message text
 * and not as a separate property.
 */
using System;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class WorkflowNotFoundException : Exception
    {
        public WorkflowNotFoundException(string workflowName) : base($"Cannot find workflow {workflowName}")
        {
        }

        protected WorkflowNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
