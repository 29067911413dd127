using System;

namespace Elnobex.Mobile.Workflow.Metrics
{
    /// <summary>
    /// When a step of the flow ran, named after the step.
    /// </summary>
    public class FlowTimingMetric
    {
        public string Name { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }
    }
}
