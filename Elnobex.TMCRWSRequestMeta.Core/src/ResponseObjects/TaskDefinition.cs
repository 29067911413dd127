/*
 * Task definition sent at logon. It holds vehicle-check settings, signature capture, a time
 * classification and its activities. It also has one TaskLocation for each point in a shift or
 * journey, each giving a completion type and a sequence.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class TaskDefinition
    {
        public int Id { get; set; }
        public bool VehicleCheckDriverDependant { get; set; }
        /// <summary>
        /// A short, so the expiry is at most 32767 hours.
        /// </summary>
        public short VehicleCheckExpiryTimeInHours { get; set; }
        public bool IncludeInOnSiteSummary { get; set; }
        /// <summary>
        /// A byte rather than a bool, so it can hold any value from 0 to 255.
        /// </summary>
        public byte CaptureSignature { get; set; }
        public bool VehicleCheck { get; set; }
        public bool RecordAgainstVehicle { get; set; }
        /// <summary>
        /// Each TaskLocation stays null when the response omits that point.
        /// </summary>
        public TaskLocation OnConsignment { get; set; }
        public TaskLocation StartOfVehicleUsage { get; set; }
        public TaskLocation EndOfShift { get; set; }
        public TaskLocation EndOfJourney { get; set; }
        public TaskLocation OnSite { get; set; }
        public TaskLocation BetweenSites { get; set; }
        public TaskLocation StartOfJourney { get; set; }
        public TaskLocation OnShiftNonJourney { get; set; }
        public TaskLocation StartOfShift { get; set; }
        /// <summary>
        /// A single-character code.
        /// </summary>
        public char TimeClassification { get; set; }
        public string Name { get; set; }
        public bool CombineActivities { get; set; }
        /// <summary>
        /// The activities this task contains, each defined by an ActivityDefinition.
        /// </summary>
        public List<ActivityDefinition> Activities { get; set; }
    }
}
