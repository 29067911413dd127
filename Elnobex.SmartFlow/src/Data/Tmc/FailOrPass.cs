/*
 * Pass/fail settings for an activity: visibility, whether not-applicable is allowed, the clause
 * groups used on failure and on pass, and a pass-critical flag.
 */
namespace Elnobex.SmartFlow.Data.Tmc
{
    public class FailOrPass
    {
        public bool Visible { get; set; }
        public bool AllowNa { get; set; }
        public string ClauseGroupForFailure { get; set; }
        public string ClauseGroupForPass { get; set; }
        public bool PassCritical { get; set; }
    }
}
