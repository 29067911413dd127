/*
 * Consignment as the consignment API returns it, alone or inside ConsignmentList. The constructor
 * fills every nested object and list, so a newly constructed instance has empty collections and
 * non-null PlannedTime, Source and Destination. Times come as a UTC DateTime plus a separate
 * offset in minutes, not as the DateTimeOffset values that request bodies use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    [ExcludeFromCodeCoverage]
    public class Consignment
    {
        public Consignment()
        {
            Containers = new List<Container>();
            PlannedTime = new PlannedTime();
            Source = new Source();
            Destination = new Destination();
            Tasks = new List<Task>();
            StepTimings = new List<StepTiming>();
        }

        public string ConsignmentReference { get; set; }
        public string OrganisationId { get; set; }
        public PlannedTime PlannedTime { get; set; }
        public Source Source { get; set; }
        public Destination Destination { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public List<Container> Containers { get; set; }
        /// <summary>
        /// The completion time is carried as a UTC instant and a separate offset in minutes, the
        /// two parts that a DateTimeOffset holds in one value.
        /// </summary>
        public DateTime CompletedDateTimeInUtc { get; set; }
        public int CompletedDateTimeOffsetInMinutes { get; set; }
        public string Signatory { get; set; }
        public string Signature { get; set; }
        public List<Task> Tasks { get; set; }
        public List<StepTiming> StepTimings { get; set; }
        public string AssignedToUser { get; set; }

        public bool CompletedAsOrderedInFull{ get; set; }
        public bool CompletedAsPlannedInFull { get; set; }

        public DateTime CollectionRequestDateTimeUtc { get; set; }

        public DateTime CollectionRequestEscalatedDateTimeUtc { get; set; }
    }
}
