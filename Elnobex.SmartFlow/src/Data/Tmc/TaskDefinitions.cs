/*
 * Wraps the list of task definitions so the whole set is stored as one Couchbase entity.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.SmartFlow.Data.Tmc
{
    public class TaskDefinitions : EntityBase<TaskDefinitions>
    {
        public List<TaskDefinition> Definitions { get; set; }
    }
}
