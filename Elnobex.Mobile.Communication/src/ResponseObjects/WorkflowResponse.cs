/*
 * Workflow returned by the workflow GET: id, version, description, minimum app version and
 * organisation, with the workflow, config and assets each carried as a JSON string.
 */
using System;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class WorkflowResponse
    {
        public string WorkflowId { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public string WorkflowJson { get; set; }
        public string MinimumAppVersion { get; set; }
        public string OrganisationId { get; set; }
        public string ConfigJson { get; set; }
        public string AssetsJson { get; set; }
    }
}
