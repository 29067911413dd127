/*
 * Chooses toolbar items for the current workflow step. Tags on the current step take precedence,
 * and the workflow's tags are used only when the step has none. Either set is filtered down to the
 * tags this builder knows, of which there is one, "TrailerArea". Each matching tag produces a
 * newly built item on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Workflow;
using Xamarin.Forms;
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow.Helpers
{
    public class ToolbarBuilder
    {
        private readonly ISmartflowApp _smartflowApp;
        private readonly string[] _availableToolbarTags;

        public ToolbarBuilder(ISmartflowApp smartflowApp)
        {
            _smartflowApp = smartflowApp;
            _availableToolbarTags = BuildAvailableToolbarTags();
        }

        public IList<ToolbarItem> GetToolbarItems(IWorkflow workflow)
        {
            string[] currentStepToolbarTags = workflow?.CurrentStep?.ToolbarTags;
            // The step's workflow is cast to WorkflowBase to read its tags; a workflow of any
            // other type throws InvalidCastException here.
            string[] currentWorkflowToolbarTags = workflow?.CurrentStep != null ? ((WorkflowBase)workflow.CurrentStep.Workflow).ToolbarTags : null;
            string[] validToolbarTags = RetrieveValidToolbarTags(currentStepToolbarTags, currentWorkflowToolbarTags);

            List<ToolbarItem> toolbarItems = new List<ToolbarItem>();

            if (!validToolbarTags.Any())
            {
                return toolbarItems;
            }

            foreach (string validToolbarTag in validToolbarTags)
            {
                if (validToolbarTag == "TrailerArea")
                {
                    toolbarItems.Add(BuildTrailerAreaToolbarItem());
                }
            }

            return toolbarItems;
        }

        private static string[] BuildAvailableToolbarTags()
        {
            return new[]
            {
                "TrailerArea"
            };
        }

        /// <summary>
        /// Example: step tags ["TrailerArea","Other"] give ["TrailerArea"], and empty step tags
        /// with workflow tags ["TrailerArea"] also give ["TrailerArea"]. Step tags ["Other"] give
        /// nothing, even when the workflow has "TrailerArea", because a non-empty step list is
        /// never combined with the workflow's.
        /// </summary>
        private string[] RetrieveValidToolbarTags(IReadOnlyCollection<string> stepToolbarTags, IReadOnlyCollection<string> workflowToolbarTags)
        {
            if ((stepToolbarTags == null || stepToolbarTags.Any() == false)
                && (workflowToolbarTags == null || workflowToolbarTags.Any() == false))
            {
                return Array.Empty<string>();
            }

            if (stepToolbarTags != null && stepToolbarTags.Any())
            {
                return stepToolbarTags.Intersect(_availableToolbarTags).ToArray();
            }

            return workflowToolbarTags.Intersect(_availableToolbarTags).ToArray();
        }

        private ToolbarItem BuildTrailerAreaToolbarItem()
        {
            return new TrailerAreaToolbarItem(_smartflowApp);
        }
    }
}
