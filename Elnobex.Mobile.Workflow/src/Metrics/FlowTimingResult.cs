/*
 * A named step's overall span, from earliest start to latest end.
 */
using System;

namespace Elnobex.Mobile.Workflow.Metrics
{
    public class FlowTimingResult
    {
        public DateTime Start { get; set; }

        public DateTime End { get; set; }
    }
}
