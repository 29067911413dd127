/*
 * Journey update contract: process updates into a result, request the whole journey, apply one
 * site visit update against a given result, and fail an update for a site visit, reported as a
 * bool. The SiteVisit alias selects the app's data type.
 */
using System.Threading.Tasks;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using SiteVisit = Elnobex.SmartFlow.Data.SmartFlow.SiteVisit;

namespace Elnobex.SmartFlow
{
    public interface IJourneyUpdate
    {
        Task<JourneyUpdateResult> Process();
        Task<Data.SmartFlow.Journey> RequestFullJourneyUpdate();
        SiteVisitUpdate ProcessSiteVisitUpdate(SiteVisit updatedSiteVisit, JourneyUpdateResult journeyUpdateResult);
        Task<bool> FailJourneyUpdateForSiteVisit(TMCRWSRequestMeta.Core.ResponseObjects.JourneyUpdate ju, SiteVisit siteVisit);
    }
}
