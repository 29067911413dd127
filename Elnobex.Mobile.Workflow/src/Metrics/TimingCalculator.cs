using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Workflow.Metrics
{
    /// <summary>
    /// One timing per name, from the earliest start to the latest end, so a step visited twice
    /// spans both visits.
    /// </summary>
    public class TimingCalculator
    {
        public Dictionary<string, FlowTimingResult> GetTimings(IWorkflow workflow)
        {
            return workflow.Timings
                .Where(x => !string.IsNullOrEmpty(x.Name))
                .GroupBy(x => x.Name)
                .ToDictionary(x => x.Key, x => new FlowTimingResult { Start = x.Min(m => m.Start), End = x.Max(m => m.End) });
        }
    }
}
