/*
 * JSON body for the consignment status-update and complete calls: the consignment's identity and
 * status, the completion time with its offset, the signature, containers with items, task results,
 * step timings and the assigned user.
 */
using System;
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class CompleteOrder
    {
        public string ConsignmentReference { get; set; }
        public string OrganisationId { get; set; }
        public string Status { get; set; }
        public DateTimeOffset CompletedDateTime { get; set; }
        public string Signatory { get; set; }
        public string Signature { get; set; }
        public List<ContainerEntity> Containers { get; set; }
        public List<TaskResultEntity> Tasks { get; set; }
        public List<Timing> StepTimings { get; set; }
        public string AssignedToUser { get; set; }
    }
}
