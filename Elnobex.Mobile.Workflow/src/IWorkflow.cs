/*
 * Contract for a running workflow. It moves through its steps with start, complete and cancel, and
 * tracks the current and previous step. It evaluates triggers and evaluations asynchronously, and
 * it holds timing metrics, event overrides and a data source. The step pointers and overrides
 * carry JsonProperty for Newtonsoft serialization.
 */
using Elnobex.Mobile.Workflow.Metrics;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Workflow
{
    public interface IWorkflow
    {
        string Name { get; }
        void StartFlow();
        void SetActiveStep(Step step);
        void SetBackStep(Step step);
        void AddStep(Step step);
        void CompleteFlow();
        void CancelFlow();
        List<Step> Steps { get; }
        Workflow.WorkflowStatus Status { get; }
        List<FlowTimingMetric> Timings { get; }
        void ExecuteOverride(string eventName);
        Task<bool> ExecuteEvaluation(Evaluation evaluation);
        Task<bool> ExecuteTrigger(EventTrigger trigger);
        Step FindStepById(string stepId);
        void JumpToStep(string stepId);
        object DataSource { get; set; }

        [JsonProperty]
        Step CurrentStep { get; }
        [JsonProperty]
        Step PreviousStep { get; set; }
        [JsonProperty]
        List<EventOverride> EventOverrides { get; set; }
    }
}
