/*
 * Describes a task. It holds one TaskLocation for each phase of a shift, journey or vehicle use,
 * along with vehicle check settings and the list of activities. The constructor sets Activities to
 * an empty list, so a new definition can be added to without a null check.
 */
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Data.Tmc
{
    public class TaskDefinition
    {
        public TaskDefinition()
        {
            Activities = new List<ActivityDefinition>();
        }

        public char TimeClassification { get; set; }

        public TaskLocation StartOfShift { get; set; }
        public TaskLocation OnShiftNonJourney { get; set; }
        public TaskLocation StartOfJourney { get; set; }
        public TaskLocation BetweenSites { get; set; }
        public TaskLocation OnSite { get; set; }
        public TaskLocation EndOfJourney { get; set; }
        public TaskLocation EndOfShift { get; set; }

        public TaskLocation StartOfVehicleUsage { get; set; }
        public TaskLocation OnConsignment { get; set; }

        public bool RecordAgainstVehicle { get; set; }

        public bool VehicleCheck { get; set; }

        public byte CaptureSignature { get; set; }

        public bool IncludeInOnSiteSummary { get; set; }

        public short VehicleCheckExpiryTimeInHours { get; set; }

        public bool VehicleCheckDriverDependant { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public List<ActivityDefinition> Activities { get; set; }

        public bool CombineActivities { get; set; }
    }
}
