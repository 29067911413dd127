/*
 * Reports arrival, departure and completion events for the session journey's current site visit
 * through one sender per instance. Each trigger reads journey, site and drop ids from
 * JourneyFlowData, so a current site visit must exist before any trigger is called.
 */
using System.Threading.Tasks;
using Elnobex.SmartFlow.Senders;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class SystemEventLogic : BaseLogic
    {
        private readonly SystemEventSender _systemEventSender;

        public JourneyFlowData JourneyFlowData { get; set; }

        public SystemEventLogic(BaseLogicParameters parameters) : base(parameters)
        {
            // Taken once from the session, but the public setter lets callers replace it before a
            // trigger runs.
            JourneyFlowData = App.TmcUserSession.JourneyFlowData;
            _systemEventSender = new SystemEventSender();
        }

        public Task<bool> TriggerSystemEventArrivalAsync()
        {
            // Depot sites get a different event code than other sites; departure splits the same
            // way.
            var systemIdentifier = JourneyFlowData.CurrentSiteVisit.Site.IsDepot ? "MAAD" : "MAAS";
            _systemEventSender.SendSystemEvent(systemIdentifier,
                JourneyFlowData.Journey.JourneyId,
                JourneyFlowData.CurrentSiteVisit.Site.Id,
                JourneyFlowData.CurrentSiteVisit.JourneyDropId);
            // Returns true whatever the sender did.
            return Task.FromResult(true);
        }
        public Task<bool> TriggerSystemEventDepartureAsync()
        {
            var systemIdentifier = JourneyFlowData.CurrentSiteVisit.Site.IsDepot ? "MDFD" : "MDFS";
            _systemEventSender.SendSystemEvent(systemIdentifier,
                JourneyFlowData.Journey.JourneyId,
                JourneyFlowData.CurrentSiteVisit.Site.Id,
                JourneyFlowData.CurrentSiteVisit.JourneyDropId);
            return Task.FromResult(true);
        }
        public Task<bool> TriggerSystemEventDeliveryCollectionCompleteAsync()
        {
            // This completion code is the same for depot and non-depot sites.
            _systemEventSender.SendSystemEvent("MDCO",
                JourneyFlowData.Journey.JourneyId,
                JourneyFlowData.CurrentSiteVisit.Site.Id,
                JourneyFlowData.CurrentSiteVisit.JourneyDropId);
            return Task.FromResult(true);
        }
    }
}
