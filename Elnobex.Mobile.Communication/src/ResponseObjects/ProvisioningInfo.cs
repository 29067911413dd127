/*
 * Provisioning details, fetched by code or sent to be stored: organisation, workflow, and the TMC
 * system's name and URL.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class ProvisioningInfo
    {
        public string OrganisationId { get; set; }
        public string WorkflowId { get; set; }
        public string TmcSystemName { get; set; }
        public string TmcSystemUrl { get; set; }
    }
}
