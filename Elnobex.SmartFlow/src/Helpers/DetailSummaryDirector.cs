/*
 * Builds a detail summary view model by running three collaborators in sequence. The status
 * calculator turns the detail, consignment and site visit into a status, and the transformation
 * builder turns that status into image transformations. The view model builder then combines the
 * inputs, the transformations and the active system's clause codes. All three are injected
 * instances configured through properties or With calls, so each Build overwrites what the
 * previous call set.
 */
using FFImageLoading.Work;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.ViewModels;
using System.Collections.Generic;
using ClauseCode = Elnobex.SmartFlow.Data.Tmc.ClauseCode;

namespace Elnobex.SmartFlow.Helpers
{
    public class DetailSummaryDirector : IDetailSummaryDirector
    {
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IStatusTransformationBuilder _statusTransformationBuilder;
        private readonly IDetailStatusCalculator _detailStatusCalculator;
        private readonly IDetailSummaryViewModelBuilder _detailSummaryViewModelBuilder;

        public DetailSummaryDirector(
            IHostSystemProvider hostSystemProvider,
            IStatusTransformationBuilder statusTransformationBuilder,
            IDetailStatusCalculator detailStatusCalculator,
            IDetailSummaryViewModelBuilder detailSummaryViewModelBuilder
            )
        {
            _hostSystemProvider = hostSystemProvider;
            _statusTransformationBuilder = statusTransformationBuilder;
            _detailStatusCalculator = detailStatusCalculator;
            _detailSummaryViewModelBuilder = detailSummaryViewModelBuilder;
        }

        public DetailSummaryViewModel Build(Detail detail, Consignment consignment, SiteVisit siteVisit)
        {
            // The calculator reads its inputs from these properties, so they are assigned before
            // CalculateStatus.
            _detailStatusCalculator.Detail = detail;
            _detailStatusCalculator.Consignment = consignment;
            _detailStatusCalculator.SiteVisit = siteVisit;

            ConsignmentDetailStatus status = _detailStatusCalculator.CalculateStatus();

            _statusTransformationBuilder.WithConsignmentDetailStatus(status);

            List<ITransformation> imageTransformations = _statusTransformationBuilder.Build();

            _detailSummaryViewModelBuilder.WithConsignmentDetail(detail);
            _detailSummaryViewModelBuilder.WithSiteVisit(siteVisit);
            _detailSummaryViewModelBuilder.WithConsignment(consignment);
            _detailSummaryViewModelBuilder.WithImageTransformations(imageTransformations);

            // The data service is resolved from the service locator on each call rather than
            // injected.
            var dataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            // Loads the Clauses document keyed by the active system id, and a missing document or
            // null code list gives an empty list, so the builder always receives a list.
            List<ClauseCode> clauses = dataService.Get<Clauses>(EntityBase<Clauses>.KeyForId(_hostSystemProvider.ActiveSystemId))?.Codes ?? new List<ClauseCode>();

            _detailSummaryViewModelBuilder.WithClauseCodes(clauses);

            return _detailSummaryViewModelBuilder.Build();
        }
    }
}
