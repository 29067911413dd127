/*
 * Declares a fluent builder for a detail summary view model: each With call supplies one input and
 * returns the concrete builder so calls can chain, and Build produces the view model.
 */
using System.Collections.Generic;
using FFImageLoading.Work;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.ViewModels;
using ClauseCode = Elnobex.SmartFlow.Data.Tmc.ClauseCode;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IDetailSummaryViewModelBuilder
    {
        DetailSummaryViewModelBuilder WithConsignmentDetail(Detail detail);
        DetailSummaryViewModelBuilder WithSiteVisit(SiteVisit siteVisit);
        DetailSummaryViewModelBuilder WithConsignment(Consignment consignment);
        DetailSummaryViewModelBuilder WithClauseCodes(IList<ClauseCode> clauseCodes);
        DetailSummaryViewModelBuilder WithImageTransformations(IList<ITransformation> transformations);
        DetailSummaryViewModel Build();
    }
}
