/*
 * Converts loosely typed older records, read through dynamic, into lists of typed TaskResult and
 * ItemClause objects, copying fields one element at a time.
 */
using System.Collections.Generic;
using Elnobex.SmartFlow.Data.ClickAndCollect;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        private static List<TaskResult> MigrateTaskResult(dynamic oldTaskResults)
        {
            List<TaskResult> taskResults = new List<TaskResult>();
            
            // A null source yields an empty list rather than null, so callers always get a list to
            // assign.
            if (oldTaskResults == null) return taskResults;
            
            foreach (dynamic taskResult in oldTaskResults)
            {
                // Null entries are dropped, so the output may be shorter than the input.
                if (taskResult == null) continue;
                
                // Each field is looked up by name at run time and copied without conversion.
                taskResults.Add(new TaskResult
                {
                    TaskName = taskResult.TaskName,
                    TaskEndTime = taskResult.TaskEndTime,
                    TaskStartTime = taskResult.TaskStartTime,
                    Signature = taskResult.Signature,
                    Signatory = taskResult.Signatory,
                    Passed = taskResult.Passed
                });
            }

            return taskResults;
        }
        
        private static List<ItemClause> MigrateItemClauses(dynamic oldItemClauses)
        {
            List<ItemClause> itemClauses = new List<ItemClause>();
            
            if (oldItemClauses == null) return itemClauses;
            
            foreach (dynamic itemClause in oldItemClauses)
            {
                if (itemClause == null) continue;
                
                // A null ClauseCode still produces a ReasonCode, with null Code and Description,
                // because of the null-conditional reads.
                itemClauses.Add(new ItemClause
                {
                    ClauseCode = new ReasonCode{Code = itemClause.ClauseCode?.Code, Description = itemClause.ClauseCode?.Description},
                    Quantity = (double)itemClause.Quantity
                });
            }

            return itemClauses;
        }

    }
}
