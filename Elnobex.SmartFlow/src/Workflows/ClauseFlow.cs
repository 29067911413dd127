/*
 * Declares a workflow with step ids for clause selection, image capture and quantity confirmation,
 * plus a settable CompleteAction callback; it adds no steps itself.
 */
using System;
using Elnobex.Mobile.Workflow;

namespace Elnobex.SmartFlow.Workflows
{
    public class ClauseFlow : WorkflowBase
    {
        public static class StepIds
        {
            public const string ClauseSelectionStepId = "ClauseSelection";
            public const string CaptureImagesForClauseStepId = "CaptureImagesForClause";
            public const string ConfirmClauseQuantityStepId = "ConfirmClauseQuantity";
        }

        public ClauseFlow()
        {
        }

        public Action CompleteAction { get; set; }
    }
}
