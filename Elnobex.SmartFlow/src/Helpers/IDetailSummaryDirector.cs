/*
 * Declares one call that builds a detail summary view model from its three inputs.
 */
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IDetailSummaryDirector
    {
        DetailSummaryViewModel Build(Detail detail, Consignment consignment, SiteVisit siteVisit);
    }
}
