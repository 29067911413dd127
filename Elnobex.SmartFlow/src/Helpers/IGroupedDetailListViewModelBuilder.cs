/*
 * Declares a builder that takes the details, site visit and consignment through settable
 * properties, then groups them into collapsible list groups keyed by string.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core.Views;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IGroupedDetailListViewModelBuilder
    {
        List<Detail> Details { get; set; }
        SiteVisit SiteVisit { get; set; }
        Consignment Consignment { get; set; }
        List<CollapsibleGroup<ConsignmentDetailsListViewModel, string>> Build();
    }
}
