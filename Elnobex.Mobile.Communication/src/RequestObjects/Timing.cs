/*
 * A named step and its time window, sent in StepTimings lists.
 */
namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class Timing
    {
        public string StepName { get; set; }
        public TimeWindow StepTimes { get; set; }
    }
}
