/*
 * Body of the consignment update POST: identity, status, containers, step timings and assigned
 * user, with no completion time, signature or task results.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class UpdateOrder
    {
        public string ConsignmentReference { get; set; }
        public string OrganisationId { get; set; }
        public string Status { get; set; }
        public List<ContainerEntity> Containers { get; set; }
        public List<Timing> StepTimings { get; set; }
        public string AssignedToUser { get; set; }
    }
}
