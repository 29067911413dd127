/*
 * A named step with its time window, stored as UTC times plus offsets, in a response.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class StepTiming
    {
        public string StepName { get; set; }

        public TimeWindow StepTimes { get; set; }

    }
}
