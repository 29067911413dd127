/*
 * Holds the microservice login session, with site ids and order flow data stored as plain strings.
 */
namespace Elnobex.SmartFlow.Data.State
{
    public class MicroServiceUserSessionState
    {
        public string Username { get; set; }
        public string UsersFullName { get; set; }
        public bool AllOrdersDownloadedFromBackend { get; set; }
        public string SiteIds { get; set; }
        public string OrderFlowDataJson { get; set; }
    }
}
